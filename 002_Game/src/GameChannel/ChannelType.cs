namespace GameChannel
{
    /// <summary>
    /// 渠道类型
    /// </summary>
    public enum ChannelType
    {
        /// <summary>
        /// Test, at 0, is the only value and also the default.
        /// </summary>
        Test = 0,
    }
}
