namespace Module.Guild
{
    /// <summary>
    /// Read BuildState before BuildTime, because the same field holds either required or elapsed
    /// time.
    /// </summary>
    public class GuildBuildInfo
    {
        /// <summary>
        /// 建筑物id
        /// </summary>
        public int BuildId;
        
        /// <summary>
        /// 建筑物等级
        /// </summary>
        public int BuildLv;
        
        /// <summary>
        /// 建筑物状态 0=待建造 1=建造中 2=升级中 3=使用中
        /// </summary>
        public int BuildState;
        
        /// <summary>
        /// 建造时间 如果是待建造 代表建造需要时间 如果是建造中 升级中 则为已建造时间
        /// </summary>
        public int BuildTime;
    }
}
