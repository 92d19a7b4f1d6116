using LitJson;

namespace Module.Guild
{
    /// <summary>
    /// 邀请信息
    /// </summary>
    public class GuildInviter
    {
        /// <summary>
        /// 邀请人姓名
        /// </summary>
        public string InviterName;
        /// <summary>
        /// 被邀请工会的信息
        /// </summary>
        public BaseGuildData BaseData;
        /// <summary>
        /// 邀请人id
        /// </summary>
        public ulong InviterId;
    }
}
