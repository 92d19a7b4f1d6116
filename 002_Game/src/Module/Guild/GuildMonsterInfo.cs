namespace Module.Guild
{
    /// <summary>
    /// 公会boss信息
    /// </summary>
    public class GuildMonsterInfo
    {
        /// <summary>
        /// 名字
        /// </summary>
        public string MonsterName;
        
        /// <summary>
        /// kill数量
        /// </summary>
        public int KillNum;
        
        /// <summary>
        /// 总数量
        /// </summary>
        public int AllNum;
    }

    /// <summary>
    /// 公会占领点目标位置
    /// </summary>
    public class GVGTargetPos
    {
        /// <summary>
        /// 位置
        /// </summary>
        public UnityEngine.Vector3 Pos;
        
        /// <summary>
        /// 公会名
        /// </summary>
        public string GuildName;
        
        /// <summary>
        /// 公会id
        /// </summary>
        public uint GuildId;
    }
}
