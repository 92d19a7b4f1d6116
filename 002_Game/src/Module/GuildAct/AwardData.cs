using System.Collections.Generic;

namespace Module.GuildAct
{
    /// <summary>
    /// 奖励数据结构
    /// </summary>
    public class AwardData
    {
        /// <summary>
        /// 职业
        /// </summary>
        public int job;

        /// <summary>
        /// 最小等级
        /// </summary>
        public int lvMin;

        /// <summary>
        /// 最大等级
        /// </summary>
        public int lvMax;

        /// <summary>
        /// 道具列表
        /// </summary>
        public List<ItemInfo> items;
    }
}
