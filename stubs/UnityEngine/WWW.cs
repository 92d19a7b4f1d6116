// Stand-in for UnityEngine.WWW (named by the code only as a type): a web request a coroutine waits on.
namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        public bool isDone { get; protected set; }

        public override bool keepWaiting { get { return !isDone; } }
    }
}
