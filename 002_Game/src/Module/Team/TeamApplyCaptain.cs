namespace Module.Team
{
    /// <summary>
    /// 请求队长
    /// </summary>
    public class TeamApplyCaptain
    {
        /// <summary>
        /// 队员Id
        /// </summary>
        public string PlayerId;
        
        /// <summary>
        /// 队员名称
        /// </summary>
        public string PlayerName;
    }
}
