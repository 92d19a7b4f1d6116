// Stand-in for UnityEngine.WaitForEndOfFrame: a coroutine goes on at the end of the current frame.
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
