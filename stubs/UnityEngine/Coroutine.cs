// Stand-in for UnityEngine.Coroutine: a running coroutine of a MonoBehaviour; the player loop steps it
// through its yield instructions (null, WaitForSeconds, WaitForEndOfFrame, CustomYieldInstruction,
// AsyncOperation, another Coroutine, a nested IEnumerator).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private object _waitFor;
        private int _yieldFrame;
        private float _resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            _stack.Push(routine);
        }

        internal MonoBehaviour Owner { get; private set; }

        internal bool IsDone { get; private set; }

        internal bool WaitsForEndOfFrame { get { return _waitFor is WaitForEndOfFrame; } }

        internal void Stop()
        {
            IsDone = true;
            _stack.Clear();
            _waitFor = null;
        }

        /// <summary>True when what the coroutine last yielded lets it go on now.</summary>
        internal bool CanResume(bool endOfFrame)
        {
            if (IsDone) return false;
            object w = _waitFor;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w is WaitForSeconds) return Time.time >= _resumeAt;
            if (w is CustomYieldInstruction custom) return !custom.keepWaiting;
            if (w is Coroutine other) return other.IsDone;
            if (w is AsyncOperation op) return op.isDone;
            return Time.frameCount > _yieldFrame;
        }

        /// <summary>Runs the coroutine to its next yield.</summary>
        internal void Step()
        {
            while (_stack.Count > 0)
            {
                IEnumerator top = _stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (!more)
                {
                    _stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    _stack.Push(nested);
                    continue;
                }
                _waitFor = y;
                _yieldFrame = Time.frameCount;
                if (y is WaitForSeconds wait) _resumeAt = Time.time + wait.Seconds;
                return;
            }
            IsDone = true;
            _waitFor = null;
        }
    }
}
