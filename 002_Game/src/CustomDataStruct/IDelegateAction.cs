/*
 * Disposable invoker contract with generic overloads for zero to three arguments, whose types are
 * chosen per call.
 */
using System;

namespace CustomDataStruct
{ 
    public interface IDelegateAction : IDisposable
    {
        void Invoke();
        void Invoke<J>(J arg1);
        void Invoke<J, K>(J arg1, K arg2);
        void Invoke<J, K, M>(J arg1, K arg2, M arg3);
    }
}
