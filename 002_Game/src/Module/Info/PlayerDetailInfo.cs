using System.Collections.Generic;

namespace Module.Info
{
    /// <summary>
    /// 查看玩家详细属性和装备数据
    /// </summary>
    public class PlayerDetailInfo
    {
        /// <summary>
        /// 玩家名
        /// </summary>
        public string playerName;
        
        /// <summary>
        /// 玩家ID
        /// </summary>
        public string playerId;
        
        /// <summary>
        /// 请求类型
        /// </summary>
        public int requestType;
        
        /// <summary>
        /// 玩家属性
        /// </summary>
        public PlayerPropertyData playerData;
        
        /// <summary>
        /// 玩家身上装备
        /// </summary>
        public Dictionary<int, ItemPropertyData> playerEquipData;
        
        /// <summary>
        /// 玩家身上饰品装备
        /// </summary>
        public Dictionary<int, ItemPropertyData> playerOrnamentEquipData;
        
        /// <summary>
        /// 玩家守护卷轴装备
        /// </summary>
        public Dictionary<int, ItemPropertyData> playerGuardEquipData;
        
        /// <summary>
        /// 玩家黄金装备
        /// </summary>
        public Dictionary<int, ItemPropertyData> playerGoldEquipData;
        
        /// <summary>
        /// 玩家试炼装备
        /// </summary>
        public Dictionary<int, ItemPropertyData> playerChallengerEquipData;
        
        /// <summary>
        /// 玩家黄金装备超进等级
        /// </summary>
        public Dictionary<int, int> playerGoldEguipStrengThenLevel;
        
        /// <summary>
        /// 玩家试炼装备超进等级
        /// </summary>
        public Dictionary<int, int> playerChallengerEguipStrengThenLevel;
        
        /// <summary>
        /// 是否离线
        /// </summary>
        public bool isOffLine;
    }
}
