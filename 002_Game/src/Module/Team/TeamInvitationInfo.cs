namespace Module.Team
{
    /// <summary>
    /// 邀请信息
    /// </summary>
    public class TeamInvitationInfo
    {
        /// <summary>
        /// 玩家Id
        /// </summary>
        public string PlayerId;
        
        /// <summary>
        /// 玩家名
        /// </summary>
        public string PlayerName;
        
        /// <summary>
        /// 性别
        /// </summary>
        public EnumSex Sex;
        
        /// <summary>
        /// 职业
        /// </summary>
        public EnumJob Job;
        
        /// <summary>
        /// 等级
        /// </summary>
        public int Level;
        
        /// <summary>
        /// 头发id
        /// </summary>
        public int Hair;
        
        /// <summary>
        /// 公会名称
        /// </summary>
        public string GuildName;
        
        /// <summary>
        /// 师徒评分
        /// </summary>
        public int Scoring;

        /// <summary>
        /// 是否在线
        /// </summary>
        public bool isOffLine = false;
    }
}
