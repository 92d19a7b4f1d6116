// Stand-in for UnityEngine.CanvasGroup (named by the code only as a type).
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
    }
}
