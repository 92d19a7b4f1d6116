/*
 * Disposable contract that collects byte arrays, with MoveTo taking a caller-supplied list and an
 * Empty check.
 */
using System.Collections.Generic;
using System;

namespace Networks
{
    public interface ISendMessageQueue : IDisposable
    {
        void Add(byte[] o);
        void MoveTo(List<byte[]> byteList);
        bool Empty();
    }
}
