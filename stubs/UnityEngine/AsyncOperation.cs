// Stand-in for UnityEngine.AsyncOperation: an operation a coroutine can wait on; done when its work ends.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        private bool _isDone;

        public virtual bool isDone { get { return _isDone; } }

        public virtual float progress { get { return isDone ? 1f : 0f; } }

        /// <summary>Raised when the operation ends (as Unity's completed event).</summary>
        public event System.Action<AsyncOperation> completed;

        /// <summary>Ends the operation (the work behind it is finished).</summary>
        public void Complete()
        {
            _isDone = true;
            completed?.Invoke(this);
        }
    }
}
