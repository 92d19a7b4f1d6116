// Stand-in for UnityEngine.ScriptableObject: an engine object holding data (base of the render pipeline's features).
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }
}
