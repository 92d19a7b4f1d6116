namespace Module.Guild
{
    /// <summary>
    /// 公会GVG据点信息
    /// </summary>
    public class GVGHoldInfo
    {
        /// <summary>
        /// 据点ID
        /// </summary>
        public int Idx;
        /// <summary>
        /// 防守方名字
        /// </summary>
        public string DefName;
        /// <summary>
        /// 防守方会长
        /// </summary>
        public string DefMasterName;
        /// <summary>
        /// 防守方旗帜
        /// </summary>
        public int DefFlag;
        /// <summary>
        /// 防守方称号
        /// </summary>
        public int DefFlagC;
        /// <summary>
        /// 防守方等级
        /// </summary>
        public int DefLv;
        /// <summary>
        /// 防守方占领战力
        /// </summary>
        public int DefPower;
        /// <summary>
        /// 挑战方名字
        /// </summary>
        public string AckName;
        /// <summary>
        /// 挑战方会长
        /// </summary>
        public string AckMasterName;
        /// <summary>
        /// 挑战方旗帜  0为没挑战
        /// </summary>
        public int AckFlag;
        /// <summary>
        /// 挑战方称号
        /// </summary>
        public int AckFlagC;
        /// <summary>
        /// 下一期挑战所需资金
        /// </summary>
        public int Fund;
        /// <summary>
        /// 挑战方等级 没挑战则为0
        /// </summary>
        public int AckLv;
        /// <summary>
        /// 挑战方占领战力
        /// </summary>
        public int AckPower;
        /// <summary>
        /// 状态
        /// </summary>
        public int State;
        /// <summary>
        /// 递减时间
        /// </summary>
        public int Time;
        /// <summary>
        /// 递减延迟，跨越服更新时置减少延迟执行以免占领公会更换时闪烁问题
        /// </summary>
        public int DelayTime;
    }
}
