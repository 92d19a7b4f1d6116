/*
 * Disposable queue contract for Message objects, with enqueue, dequeue and an emptiness check.
 */
using System;

namespace Networks
{
    public interface IMessageQueue : IDisposable
    {
        void Enqueue(Message o);
        Message Dequeue();
        bool Empty();
    }
}
