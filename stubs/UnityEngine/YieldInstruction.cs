// Stand-in for UnityEngine.YieldInstruction: the base of what a coroutine may yield.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
