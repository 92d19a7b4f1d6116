/*
 * Runs one TCP connection whose background work never calls game code directly: the connect
 * callback and the receive thread only post events into a locked queue and complete packets into
 * the receive queue, and UpdateNetwork drains both on the calling thread. Each Socket object
 * serves as the connection's identity, so callbacks and receive threads of a socket that was since
 * replaced or closed compare it with _socket and drop their results. SetHostPort must be called
 * before Connect, and the receive buffer size caps the header plus body of any single packet.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

namespace Networks
{
    /// <summary>
    /// TCP 客户端。包格式：消息号(2 字节) + 包体长度(2 字节) + 2 个保留字节 + 包体，整数为网络字节序。
    /// 连接和接收在后台线程进行，UpdateNetwork 在主线程发出回调、发送队列里的数据，并把收到的整包交给 ReceivePkgHandle。
    /// </summary>
    public class HjTcpNetwork
    {
        /// <summary>
        /// 包头长度
        /// </summary>
        public const int HEAD_SIZE = 6;

        /// <summary>
        /// One connection outcome posted from a background thread or a failed send; error is only
        /// read for Close, and msg carries exception text or a reason.
        /// </summary>
        private class NetworkEvent
        {
            public EnumNetworkEventType type;
            public EnumSocketError error;
            public string msg;
        }

        private readonly int _sendBufferSize;
        private readonly int _receiveBufferSize;
        private string _host;
        private int _port;
        private Socket _socket;
        private Thread _receiveThread;
        /// <summary>
        /// Written by the connect callback on a worker thread and read by IsConnect on the main
        /// thread, hence volatile; it goes CLOSED to CONNECTING in Connect, to CONNECTED once the
        /// current socket connects, and back to CLOSED in CloseSocket or on a failed connect.
        /// </summary>
        private volatile EnumSocketState _state = EnumSocketState.CLOSED;
        private readonly IMessageQueue _receiveQueue = new MessageQueue();
        private readonly ISendMessageQueue _sendQueue = new SendMessageQueue();
        /// <summary>
        /// Scratch list reused each update: the send queue's contents are moved here, sent in order
        /// and cleared, so the queue's lock is not held while Send blocks.
        /// </summary>
        private readonly List<byte[]> _sendList = new List<byte[]>();
        /// <summary>
        /// Guarded by its own lock; filled by AddEvent from any thread and drained only in
        /// UpdateNetwork, so OnConnect and OnConnectFailed only run inside UpdateNetwork.
        /// </summary>
        private readonly Queue<NetworkEvent> _events = new Queue<NetworkEvent>();

        /// <summary>
        /// 未拼成整包的接收数据
        /// </summary>
        private byte[] _streamBuffer;
        /// <summary>
        /// Count of valid bytes at the start of _streamBuffer; reset on every connect and close so
        /// a partial packet from an old connection is dropped.
        /// </summary>
        private int _streamLength;

        private byte _byBa;
        private byte _bySe;
        private byte _byCh;

        /// <summary>
        /// 连接成功
        /// </summary>
        public Action OnConnect;

        /// <summary>
        /// 连接失败（原因）
        /// </summary>
        public Action<string> OnConnectFailed;

        /// <summary>
        /// 连接关闭（错误码，原因）
        /// </summary>
        public Action<EnumSocketError, string> OnClosed;

        /// <summary>
        /// 收到整包（包体，消息号，包体长度）
        /// </summary>
        public Action<byte[], int, int> ReceivePkgHandle;

        /// <param name="sendBufferSize">socket 发送缓冲大小</param>
        /// <param name="receiveBufferSize">接收缓冲大小，也是单个包的上限</param>
        public HjTcpNetwork(int sendBufferSize, int receiveBufferSize)
        {
            _sendBufferSize = sendBufferSize;
            _receiveBufferSize = receiveBufferSize;
            _streamBuffer = new byte[receiveBufferSize];
        }

        /// <summary>
        /// 设置服务器地址
        /// </summary>
        public void SetHostPort(string host, int port)
        {
            _host = host;
            _port = port;
        }

        /// <summary>
        /// 保存登录返回的连接参数
        /// </summary>
        public void SetParam(byte byBa, byte bySe, byte byCh)
        {
            _byBa = byBa;
            _bySe = bySe;
            _byCh = byCh;
        }

        /// <summary>
        /// 是否已连接
        /// </summary>
        public bool IsConnect()
        {
            return _state == EnumSocketState.CONNECTED;
        }

        /// <summary>
        /// 连接服务器；已有连接时先断开它（以 ERROR_4 通知）
        /// </summary>
        public void Connect()
        {
            // An existing socket is torn down first, and OnClosed fires with ERROR_4 on the
            // caller's thread before the new attempt starts.
            if (_socket != null)
            {
                CloseSocket();
                Notify(EnumSocketError.ERROR_4, "重新连接");
            }
            _streamLength = 0;
            _state = EnumSocketState.CONNECTING;
            Socket socket = new Socket(SocketType.Stream, ProtocolType.Tcp);
            socket.SendBufferSize = _sendBufferSize;
            socket.ReceiveBufferSize = _receiveBufferSize;
            socket.NoDelay = true;
            // _socket is set before BeginConnect so OnConnectCallback, running on another thread,
            // can compare its own socket against it.
            _socket = socket;
            try
            {
                socket.BeginConnect(_host, _port, OnConnectCallback, socket);
            }
            catch (Exception e)
            {
                // A synchronous failure is queued rather than raised, so OnConnectFailed reaches
                // the caller on the next UpdateNetwork, the same as an asynchronous failure.
                _socket = null;
                _state = EnumSocketState.CLOSED;
                AddEvent(EnumNetworkEventType.ConnectFail, EnumSocketError.NORMAL, e.Message);
            }
        }

        /// <summary>
        /// 放入发送队列，下次 UpdateNetwork 时发出；isLog 为 true 时记一条调试日志
        /// </summary>
        public void SendMessage(byte[] data, bool isLog)
        {
            if (isLog)
            {
                LGame.Logger.LogDebug($"[HjTcpNetwork]发送 {data.Length} 字节");
            }
            _sendQueue.Add(data);
        }

        /// <summary>
        /// 把录制的接收数据当作收到的数据处理
        /// </summary>
        public void RecodeDoReceive(byte[] data)
        {
            OnReceiveData(data, data.Length);
        }

        /// <summary>
        /// 每帧调用：发出连接事件回调、发送数据、处理收到的包
        /// </summary>
        public void UpdateNetwork()
        {
            // Each event is dequeued under the lock but handled outside it, so a callback that
            // calls Close, or a background thread posting a new event, does not block on _events;
            // events posted during the loop are handled in the same call.
            while (true)
            {
                NetworkEvent e;
                lock (_events)
                {
                    if (_events.Count == 0)
                    {
                        break;
                    }
                    e = _events.Dequeue();
                }
                switch (e.type)
                {
                    case EnumNetworkEventType.Connect:
                        OnConnect?.Invoke();
                        break;
                    case EnumNetworkEventType.ConnectFail:
                        OnConnectFailed?.Invoke(e.msg);
                        break;
                    case EnumNetworkEventType.Close:
                        // The socket is shut down here on the main thread, and OnClosed is raised
                        // with the event's error code even when no socket remains.
                        if (_socket != null)
                        {
                            CloseSocket();
                        }
                        Notify(e.error, e.msg);
                        break;
                }
            }

            if (IsConnect() && !_sendQueue.Empty())
            {
                _sendQueue.MoveTo(_sendList);
                try
                {
                    // A send error stops the batch at that packet; the rest is discarded by the
                    // Clear below, and the queued Close event with ERROR_3 is handled on the next
                    // UpdateNetwork, because this call's event loop has already run.
                    for (int i = 0; i < _sendList.Count; i++)
                    {
                        _socket.Send(_sendList[i]);
                    }
                }
                catch (Exception e)
                {
                    AddEvent(EnumNetworkEventType.Close, EnumSocketError.ERROR_3, e.Message);
                }
                _sendList.Clear();
            }

            Message message;
            // A handler that pauses the hall's data handling (a scene or the season tables loading) leaves the rest
            // of the messages queued until it resumes
            while (!MonoSingleton<HallConnector>.Instance.isPause && (message = _receiveQueue.Dequeue()) != null)
            {
                // message.body.Length equals the header's body length, since OnReceiveData sizes
                // the body array from it.
                ReceivePkgHandle?.Invoke(message.body, message.msgId, message.body.Length);
            }
        }

        /// <summary>
        /// 关闭连接
        /// </summary>
        /// <param name="isNotify">是否通知 OnClosed（错误码 NORMAL）</param>
        public void Close(bool isNotify)
        {
            // Read before CloseSocket nulls _socket, so OnClosed fires only when a connection or
            // an attempt existed.
            bool hadSocket = _socket != null;
            CloseSocket();
            // Pending sends, undelivered packets and unhandled events are dropped, so events
            // queued by the old connection are not delivered later.
            _sendQueue.Dispose();
            _receiveQueue.Dispose();
            lock (_events)
            {
                _events.Clear();
            }
            if (hadSocket && isNotify)
            {
                Notify(EnumSocketError.NORMAL, "主动关闭");
            }
        }

        private void Notify(EnumSocketError error, string msg)
        {
            OnClosed?.Invoke(error, msg);
        }

        /// <summary>
        /// _socket is cleared before the old socket closes, so when closing makes a blocked Receive
        /// or a pending EndConnect throw, the background code sees a different socket and posts
        /// nothing.
        /// </summary>
        private void CloseSocket()
        {
            Socket socket = _socket;
            _socket = null;
            _state = EnumSocketState.CLOSED;
            _streamLength = 0;
            if (socket != null)
            {
                try
                {
                    // Shutdown can throw on a socket the peer already dropped; the catch lets
                    // Close still run.
                    if (socket.Connected)
                    {
                        socket.Shutdown(SocketShutdown.Both);
                    }
                }
                catch (Exception)
                {
                }
                socket.Close();
            }
        }

        private void AddEvent(EnumNetworkEventType type, EnumSocketError error, string msg)
        {
            lock (_events)
            {
                _events.Enqueue(new NetworkEvent { type = type, error = error, msg = msg });
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread when the asynchronous connect completes.
        /// </summary>
        private void OnConnectCallback(IAsyncResult ar)
        {
            Socket socket = (Socket)ar.AsyncState;
            try
            {
                socket.EndConnect(ar);
            }
            catch (Exception e)
            {
                // A failure is reported only for the current socket; a socket replaced or closed
                // in the meantime fails without an event.
                if (socket == _socket)
                {
                    _socket = null;
                    _state = EnumSocketState.CLOSED;
                    AddEvent(EnumNetworkEventType.ConnectFail, EnumSocketError.NORMAL, e.Message);
                }
                return;
            }
            if (socket != _socket)
            {
                return;
            }
            // The state becomes CONNECTED before the Connect event is queued, so the UpdateNetwork
            // that raises OnConnect can already send.
            _state = EnumSocketState.CONNECTED;
            AddEvent(EnumNetworkEventType.Connect, EnumSocketError.NORMAL, null);
            // One receive thread per connection, bound to this socket; IsBackground keeps it from
            // holding the process open on exit.
            _receiveThread = new Thread(() => ReceiveLoop(socket));
            _receiveThread.IsBackground = true;
            _receiveThread.Start();
        }

        /// <summary>
        /// Blocks in Receive on its own buffer; the loop ends on a zero-byte read (ERROR_1), an
        /// overflow or socket exception (ERROR_2), or once the socket is no longer current.
        /// </summary>
        private void ReceiveLoop(Socket socket)
        {
            byte[] buffer = new byte[_receiveBufferSize];
            try
            {
                while (true)
                {
                    int count = socket.Receive(buffer);
                    // Checked after Receive returns, so data arriving for a replaced socket is
                    // dropped rather than mixed into the new connection's stream.
                    if (socket != _socket)
                    {
                        return;
                    }
                    if (count <= 0)
                    {
                        AddEvent(EnumNetworkEventType.Close, EnumSocketError.ERROR_1, "服务器断开连接");
                        return;
                    }
                    LGame.ProtoRecorder.Record(buffer, count);
                    if (!OnReceiveData(buffer, count))
                    {
                        AddEvent(EnumNetworkEventType.Close, EnumSocketError.ERROR_2, "数据包过大");
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                // Closing the socket from the main thread makes Receive throw; this check keeps
                // that exception from posting a Close.
                if (socket == _socket)
                {
                    AddEvent(EnumNetworkEventType.Close, EnumSocketError.ERROR_2, e.Message);
                }
            }
        }

        /// <summary>
        /// 拼包：收到的数据接到未完成的数据后面，每拼成一个整包放入接收队列
        /// </summary>
        /// <returns>数据超出接收缓冲时返回 false</returns>
        private bool OnReceiveData(byte[] data, int count)
        {
            // Locked because both the receive thread and RecodeDoReceive on the caller's thread
            // can append.
            lock (_streamBuffer)
            {
                // On overflow all buffered bytes are discarded and false is returned; the receive
                // thread then ends the connection with ERROR_2.
                if (_streamLength + count > _streamBuffer.Length)
                {
                    _streamLength = 0;
                    return false;
                }
                Buffer.BlockCopy(data, 0, _streamBuffer, _streamLength, count);
                _streamLength += count;

                int offset = 0;
                // Example with 4 leftover bytes and a 10-byte chunk: 14 bytes are buffered; if the
                // first header gives bodyLen 5, bytes 0 to 10 form one packet and the remaining 3
                // bytes are too few for a header, so the scan stops.
                while (_streamLength - offset >= HEAD_SIZE)
                {
                    // Big-endian 16-bit reads, so msgId and bodyLen range from 0 to 65535; a
                    // bodyLen of 0 yields an empty body.
                    int msgId = (_streamBuffer[offset] << 8) | _streamBuffer[offset + 1];
                    int bodyLen = (_streamBuffer[offset + 2] << 8) | _streamBuffer[offset + 3];
                    // An incomplete packet stops the scan; its header is read again once more
                    // bytes arrive.
                    if (_streamLength - offset < HEAD_SIZE + bodyLen)
                    {
                        break;
                    }
                    // Each body gets its own array because _streamBuffer is overwritten by later
                    // data.
                    byte[] body = new byte[bodyLen];
                    Buffer.BlockCopy(_streamBuffer, offset + HEAD_SIZE, body, 0, bodyLen);
                    _receiveQueue.Enqueue(new Message(msgId, body));
                    offset += HEAD_SIZE + bodyLen;
                }
                if (offset > 0)
                {
                    // Compacting keeps unconsumed bytes at index 0, which the header reads and the
                    // overflow check rely on.
                    Buffer.BlockCopy(_streamBuffer, offset, _streamBuffer, 0, _streamLength - offset);
                    _streamLength -= offset;
                }
            }
            return true;
        }
    }
}
