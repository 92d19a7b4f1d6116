namespace Module.Info
{
    /// <summary>
    /// 校验绑定手机响应包
    /// </summary>
    public class CheckBindPhoneRsp
    {
        /// <summary>
        /// 是否成功
        /// </summary>
        public bool success;
        
        /// <summary>
        /// 返回的错误信息
        /// </summary>
        public string message;
        
        /// <summary>
        /// 是否绑定了手机号 - success = true时有效
        /// </summary>
        public bool binded;
    }
}
