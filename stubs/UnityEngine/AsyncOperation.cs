// Stand-in for UnityEngine.AsyncOperation: an operation a coroutine can wait on; done when its work ends.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        private bool _isDone;

        public virtual bool isDone { get { return _isDone; } }

        public virtual float progress { get { return isDone ? 1f : 0f; } }

        /// <summary>Called when the operation ends (a scene load: once the scene is active, before that frame's Updates).</summary>
        public event System.Action<AsyncOperation> completed;

        /// <summary>Ends the operation (the work behind it is finished).</summary>
        public void Complete()
        {
            _isDone = true;
            completed?.Invoke(this);
        }
    }
}
