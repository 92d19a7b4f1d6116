namespace Networks
{
    /// <summary>
    /// 收到的一个完整网络包：包头里的消息号和包体
    /// </summary>
    public class Message
    {
        public Message(int msgId, byte[] body)
        {
            this.msgId = msgId;
            this.body = body;
        }

        /// <summary>
        /// 消息号
        /// </summary>
        public int msgId { get; private set; }

        /// <summary>
        /// 包体（不含包头）
        /// </summary>
        public byte[] body { get; private set; }
    }
}
