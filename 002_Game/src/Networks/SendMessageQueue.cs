/*
 * Collects outgoing packets behind a lock and hands them over in batches; HjTcpNetwork moves the
 * whole batch out each update and sends it outside the lock.
 */
using System.Collections.Generic;

namespace Networks
{
    /// <summary>
    /// 发送队列：主线程放入，发送时整批取出
    /// </summary>
    public class SendMessageQueue : ISendMessageQueue
    {
        private readonly List<byte[]> _list = new List<byte[]>();

        public void Add(byte[] o)
        {
            lock (_list)
            {
                _list.Add(o);
            }
        }

        /// <summary>
        /// 把队列里的数据移到 byteList 末尾，队列清空
        /// </summary>
        public void MoveTo(List<byte[]> byteList)
        {
            lock (_list)
            {
                // Copy and clear happen under one lock, so a packet added concurrently lands in
                // either this batch or the next and is never lost or sent twice.
                byteList.AddRange(_list);
                _list.Clear();
            }
        }

        public bool Empty()
        {
            lock (_list)
            {
                return _list.Count == 0;
            }
        }

        public void Dispose()
        {
            lock (_list)
            {
                _list.Clear();
            }
        }
    }
}
