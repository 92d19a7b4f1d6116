namespace Module.Team
{
    /// <summary>
    /// 队友基础数据
    /// </summary>
    public class TeamMemberInfo
    {
        /// <summary>
        /// 队长标记(0:不是，1:是)
        /// </summary>
        public int Captain;
        
        /// <summary>
        /// 玩家名字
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
        /// 角色所在地图
        /// </summary>
        public string PlayerMap;
        
        /// <summary>
        /// 是否死亡 (1:死亡, 0:没死亡)
        /// </summary>
        public int IsDeath;
        
        /// <summary>
        /// 是否下线了(1:下线了 0:在线)
        /// </summary>
        public int IsOffline;
        
        /// <summary>
        /// 玩家id
        /// </summary>
        public string PlayerId;
        
        /// <summary>
        /// 当前生命值
        /// </summary>
        public int Hp;
        
        /// <summary>
        /// 入队时间
        /// </summary>
        public uint JoinTime;
        
        /// <summary>
        /// 副本索引
        /// </summary>
        public int CurDMIdx;
        
        /// <summary>
        /// 是否已进入副本
        /// </summary>
        public int IsAgreeDM;
        
        /// <summary>
        /// 角色属性
        /// </summary>
        public CharPropertyData CharData;
        
        /// <summary>
        /// gs索引
        /// </summary>
        public int GsIdx;
        
        /// <summary>
        /// 发起举手的动作
        /// </summary>
        public TeamHandUpInfo PrepareHandUpInfo;
        
        /// <summary>
        /// 当前的举手动作
        /// </summary>
        public TeamHandUpInfo CurHandUpInfo;
        
        /// <summary>
        /// 是否已答应举手动作
        /// </summary>
        public int IsAgreeHandUp;
        
        /// <summary>
        /// 位置x
        /// </summary>
        public int X;
        
        /// <summary>
        /// 位置y
        /// </summary>
        public int Y;
        
        /// <summary>
        /// 行为
        /// </summary>
        public int H;
        
        /// <summary>
        /// 角色头发id
        /// </summary>
        public int Hair;
        
        /// <summary>
        /// 服务器id
        /// </summary>
        public uint MServerId;
        
        /// <summary>
        /// 公会名字
        /// </summary>
        public string GuildName;
        
        /// <summary>
        /// 师徒积分
        /// </summary>
        public int Scoring;
        
        /// <summary>
        /// 客户端专用玩家离线后移除队伍的时间,-1表示未设置时间
        /// </summary>
        public int ClientRemovalTeamTime;
    }
}
