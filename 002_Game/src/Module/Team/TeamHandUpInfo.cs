namespace Module.Team
{
    /// <summary>
    /// 队长要做什么事的数据
    /// </summary>
    public class TeamHandUpInfo
    {
        /// <summary>
        /// 队长要做什么/动作索引
        /// </summary>
        public int Opt;
        
        /// <summary>
        /// 剩余玩家完成该动作的地图code. 为0表示没有剩余，也就是全部队员完成
        /// </summary>
        public string MapCode;
    }
}
