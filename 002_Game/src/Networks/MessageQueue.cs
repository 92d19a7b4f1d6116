/*
 * A locked FIFO of parsed packets shared between the receive thread, which enqueues in
 * OnReceiveData, and the main thread, which dequeues in UpdateNetwork; each call takes the same
 * lock and is atomic, but Empty followed by Dequeue is not.
 */
using System.Collections.Generic;

namespace Networks
{
    /// <summary>
    /// 接收队列：接收线程放入，主线程取出
    /// </summary>
    public class MessageQueue : IMessageQueue
    {
        private readonly Queue<Message> _queue = new Queue<Message>();

        public void Enqueue(Message o)
        {
            lock (_queue)
            {
                _queue.Enqueue(o);
            }
        }

        /// <summary>
        /// 取出一个包，队列为空时返回 null
        /// </summary>
        public Message Dequeue()
        {
            lock (_queue)
            {
                // Returning null instead of throwing lets the caller loop until null.
                return _queue.Count > 0 ? _queue.Dequeue() : null;
            }
        }

        public bool Empty()
        {
            lock (_queue)
            {
                return _queue.Count == 0;
            }
        }

        public void Dispose()
        {
            lock (_queue)
            {
                _queue.Clear();
            }
        }
    }
}
