// Stand-in for UnityEngine.AssetBundle (named by the code only as a type).
namespace UnityEngine
{
    public class AssetBundle : Object
    {
    }
}
