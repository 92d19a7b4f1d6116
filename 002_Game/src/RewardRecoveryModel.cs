/*
 * Keeps the player's reward-retrieval state from the server: how many free retrievals are already
 * used, a level, and a map from retrieval id to remaining count. OnRewardRetrievalList replaces
 * the whole map, filters it by hero level and orders it by config SortId. OnRewardRetrievalOpt
 * adjusts single entries. Both then refresh the RewardRecovery red point and broadcast
 * RewardRetrievalUpdate. The red point registered in Init is on while some entry remains and free
 * uses are left, where the free allowance comes from config by hero level plus any season
 * privilege bonus.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 奖励找回模型
/// </summary>
public class RewardRecoveryModel : Singleton<RewardRecoveryModel>
{
    public static int FreeCost = 1;
    public static int CostItem = 2;

    /// <summary>
    /// Free retrievals already used, as reported by the server; GetFreeNum subtracts it from the
    /// allowance.
    /// </summary>
    private int _freeNum;
    private int _level = 1;
    /// <summary>
    /// Retrieval id to count from the server; after a full list it is rebuilt in SortId order.
    /// </summary>
    private Dictionary<int, int> _rewardRetrievalInfo = new Dictionary<int, int>();

    public int FreeNum
    {
        get
        {
            return _freeNum;
        }
    }

    public int Level
    {
        get
        {
            return _level;
        }
    }

    public Dictionary<int, int> RewardRetrievalInfo
    {
        get
        {
            return _rewardRetrievalInfo;
        }
    }

    #region 红点

    /// <summary>
    /// 初始化红点
    /// </summary>
    public override void Init()
    {
        Singleton<RedManager>.Instance.AddRedPointFun(RedPointFunType.RewardRecovery, OnRewardRecovery, EnumFunctionId.RewardRecovery);
    }

    /// <summary>
    /// 获取最大免费次数
    /// </summary>
    /// <returns></returns>
    public int GetMaxFreeNum()
    {
        // Config rows are read as [minLevel, maxLevel, count] under keys 0 to Count-1, and the
        // first row whose inclusive range holds the hero level gives the base count. For example,
        // level 35 with rows [1,30,2] and [31,60,3] gives 3. No match gives 0, and a bought season
        // privilege adds its rewardretrievalnum bonus.
        int level = Singleton<HeroModel>.Instance.GetLevel();
        int freeNum = 0;
        Dictionary<int, List<int>> dict = (Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0, true) as GlobalMeta).FreeRewardRetrievalNum;
        for (int i = 0; i < dict.Count; i++)
        {
            List<int> row = dict[i];
            if (level >= row[0] && level <= row[1])
            {
                freeNum = row[2];
                break;
            }
        }
        if (Singleton<SeasonPrivilegeModel>.Instance.HasBuyCurSeasonPrivilege())
        {
            freeNum += Singleton<SeasonPrivilegeModel>.Instance.GetPrivilege("rewardretrievalnum");
        }
        return freeNum;
    }

    /// <summary>
    /// 获取免费次数
    /// </summary>
    /// <returns></returns>
    public int GetFreeNum()
    {
        // Goes negative if more were used than the current allowance, which also keeps the red
        // point off.
        return GetMaxFreeNum() - _freeNum;
    }

    #endregion 红点

    /// <summary>
    /// 操作结果
    /// </summary>
    /// <param name="proto"></param>
    public void OnRewardRetrievalOpt(NetCmd.RewardRetrievalOpt proto)
    {
        _freeNum = proto.FreeNum;
        // Only ids already in the map are touched: a positive Num replaces the count, zero or less
        // removes the entry, and unknown ids are ignored.
        if (_rewardRetrievalInfo.ContainsKey(proto.Id))
        {
            if (proto.Num > 0)
            {
                _rewardRetrievalInfo[proto.Id] = proto.Num;
            }
            else
            {
                _rewardRetrievalInfo.Remove(proto.Id);
            }
        }
        Singleton<RedManager>.Instance.UpdateRedType(RedPointFunType.RewardRecovery);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.RewardRetrievalUpdate);
    }

    /// <summary>
    /// 可找回列表
    /// </summary>
    /// <param name="proto"></param>
    public void OnRewardRetrievalList(NetCmd.RewardRetrievalList proto)
    {
        _freeNum = proto.FreeNum;
        _level = proto.Level;
        // Cleared first, so only ids in this message survive.
        _rewardRetrievalInfo.Clear();
        SeasonStageMeta stageMeta = Singleton<SeasonModel>.Instance.GetCurStageMeta();
        for (int i = 0; i < proto.List.Count; i++)
        {
            NetCmd.RewardRetrievalInfo info = proto.List[i];
            RewardRetrievalMeta meta = Singleton<DaoManager>.Instance.Query(DBName.RewardRetrievalDB, RewardRetrievalDao.ConvertId(stageMeta.RewardRetrievalGroupId, info.Id), true) as RewardRetrievalMeta;
            // For duplicate ids, the first entry is kept. An entry stays when its Shieldinglevel
            // is 0 or the hero level is at or below it; for example, Shieldinglevel 50 drops it
            // for a level 51 hero.
            if (!_rewardRetrievalInfo.ContainsKey(info.Id))
            {
                if (meta.Shieldinglevel == 0 || Singleton<HeroModel>.Instance.GetLevel() <= meta.Shieldinglevel)
                {
                    _rewardRetrievalInfo.Add(info.Id, info.Num);
                }
            }
        }
        // Sorts by the SortId of each id's row in the current season stage's retrieval group, then
        // clears and re-adds in that order so later enumeration of the map follows ascending
        // SortId.
        List<KeyValuePair<int, int>> list = new List<KeyValuePair<int, int>>(_rewardRetrievalInfo);
        list.Sort((KeyValuePair<int, int> a, KeyValuePair<int, int> b) => {
            RewardRetrievalMeta metaA = Singleton<DaoManager>.Instance.Query(DBName.RewardRetrievalDB, RewardRetrievalDao.ConvertId(stageMeta.RewardRetrievalGroupId, a.Key), true) as RewardRetrievalMeta;
            RewardRetrievalMeta metaB = Singleton<DaoManager>.Instance.Query(DBName.RewardRetrievalDB, RewardRetrievalDao.ConvertId(stageMeta.RewardRetrievalGroupId, b.Key), true) as RewardRetrievalMeta;
            return metaA.SortId.CompareTo(metaB.SortId);
        });
        _rewardRetrievalInfo.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            _rewardRetrievalInfo.Add(list[i].Key, list[i].Value);;
        }

        Singleton<RedManager>.Instance.UpdateRedType(RedPointFunType.RewardRecovery);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.RewardRetrievalUpdate);
    }

    public override void Dispose()
    {
    }

    public void Clear()
    {
        // Resets the used free count and the entries but leaves _level as it was.
        _freeNum = 0;
        _rewardRetrievalInfo.Clear();
    }

    private bool OnRewardRecovery()
    {
        bool hasRed = false;
        // On only when at least one entry remains and GetFreeNum is positive.
        if (_rewardRetrievalInfo.Count > 0 && GetFreeNum() > 0)
        {
            hasRed = true;
        }
        return hasRed;
    }
}
