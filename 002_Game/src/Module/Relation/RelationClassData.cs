namespace Module.Relation
{
    /// <summary>
    /// 好友分组数据
    /// </summary>
    public class FriendGroupData
    {
        /// <summary>
        /// 是否是父分组
        /// </summary>
        public bool IsParent;
        
        /// <summary>
        /// 类型
        /// </summary>
        public FriendRelationType Type;
        
        /// <summary>
        /// 名称
        /// </summary>
        public string Name;
    }

    /// <summary>
    /// 单个好友的数据
    /// </summary>
    public class RelationClassData
    {
        /// <summary>
        /// 好友Id
        /// </summary>
        public string PlayerId;
        
        /// <summary>
        /// 好友名称
        /// </summary>
        public string PlayerName;
        
        /// <summary>
        /// 等级
        /// </summary>
        public int Level;
        
        /// <summary>
        /// 职业
        /// </summary>
        public EnumJob Job;
        
        /// <summary>
        /// 是否在线
        /// </summary>
        public uint Online;
        
        /// <summary>
        /// 上线时间
        /// </summary>
        public uint OnlineTime;
        
        /// <summary>
        /// 公会名称
        /// </summary>
        public string GuildName;
        
        /// <summary>
        /// 性别
        /// </summary>
        public EnumSex Sex;
        
        /// <summary>
        /// 好友头像id
        /// </summary>
        public uint StrHead;
        
        /// <summary>
        /// 头像框id
        /// </summary>
        public uint StrHeadFrame;
        
        /// <summary>
        /// 称号
        /// </summary>
        public int SendTitleId;
        
        /// <summary>
        /// 师徒总积分
        /// </summary>
        public int SendScoring;
        
        /// <summary>
        /// 头像id
        /// </summary>
        public int Hair;
        
        /// <summary>
        /// 师徒时间
        /// </summary>
        public int FriendTime;
        
        /// <summary>
        /// 私聊状态
        /// </summary>
        public PrivateChatState State;
        
        /// <summary>
        /// 是否是本地黑名单
        /// </summary>
        public bool isLocalBlack;
    }
}
