/*
 * Tracks festival exchange entries: it filters the exchange table down to the entries open right
 * now, checks whether the bag holds what an entry needs, and stores the per-entry exchange counts
 * the server sends. Init gathers every item id any entry needs and registers that set with
 * RedManager for the normal, shop and timed red types. It also hooks bag events so item changes
 * refresh those three types. OnFestivalRewardList replaces the server counts, and CanBeExchanged
 * combines them with the table limit and bag contents. IsShowRedPoint, IsOpen and GetEndTime all
 * build on GetAllOpenMetas.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class FestivalExchangeModel : Singleton<FestivalExchangeModel> {
    /// <summary>
    /// Server exchange records keyed by NID. GetServerInfo looks them up by the entry id alone,
    /// without the activity id.
    /// </summary>
    private Dictionary<int, NetCmd.FestivalRewards> _dicInfo = new Dictionary<int, NetCmd.FestivalRewards>();

    public override void Dispose()
    {
    }

    public override void Init()
    {
        HashSet<int> ids = new HashSet<int>();
        List<IMeta> metas = Singleton<DaoManager>.Instance.QueryAll(DBName.FestivalExchangeDB);
        List<int> showItemIdList = new List<int>();
        for (int i = 0; i < metas.Count; i++)
        {
            FestivalExchangeMeta meta = metas[i] as FestivalExchangeMeta;
            List<ItemInfo> needcontItemInfos = GetNeedcontItemInfos(meta.ActId, meta.Id);
            for (int j = 0; j < needcontItemInfos.Count; j++)
            {
                showItemIdList.Add(needcontItemInfos[j].itemId);
            }
        }
        // The HashSet drops duplicates, so an item needed by several entries is registered once.
        for (int i = 0; i < showItemIdList.Count; i++)
        {
            ids.Add(showItemIdList[i]);
        }

        Singleton<RedManager>.Instance.AddRedTypeUpdateItemIds(EnumRedType.FestivalExchangeNormal, ids);
        Singleton<RedManager>.Instance.AddRedTypeUpdateItemIds(EnumRedType.FestivalExchangeShop, ids);
        Singleton<RedManager>.Instance.AddRedTypeUpdateItemIds(EnumRedType.FestivalExchangeTimed, ids);

        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnBagInit, OnUpdateForItem);

        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnFragmentInlayBagInit, OnUpdateForItem);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnFragmentInlayBagItemAdd, OnUpdateForItem);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnFragmentInlayBagRemove, OnUpdateForItem);
    }
    /// <summary>
    /// Shared handler for every bag event hooked in Init. The event payload is ignored, and all
    /// three exchange red types are recomputed.
    /// </summary>
    private void OnUpdateForItem(object obj)
    {
        Singleton<RedManager>.Instance.UpdateRedType(EnumRedType.FestivalExchangeNormal);
        Singleton<RedManager>.Instance.UpdateRedType(EnumRedType.FestivalExchangeShop);
        Singleton<RedManager>.Instance.UpdateRedType(EnumRedType.FestivalExchangeTimed);
    }

    public List<IMeta> GetAllOpenMetas(EnumFestivalExchangeType type)
    {
        List<IMeta> metas = Singleton<DaoManager>.Instance.GetDao<FestivalExchangeDao>(DBName.FestivalExchangeDB).QueryAll();
        List<IMeta> entityModels = new List<IMeta>();
        // Stays 0 until the first open entry is found. After that only entries with the same ActId
        // are kept, so the result holds entries of a single activity: the first one in table order
        // that has an open entry of the requested type.
        int openMetaActId = 0;
        for (int i = 0; i < metas.Count; i++)
        {
            FestivalExchangeMeta model = metas[i] as FestivalExchangeMeta;
            if (openMetaActId > 0 && model.ActId != openMetaActId)
            {
                continue;
            }
            List<int> seasonIds = model.SeasonRangeArray;
            int curSeasonId = Singleton<SeasonModel>.Instance.GetCurSeason();
            bool isInSeason = false;
            // An empty season list means the entry applies in every season; otherwise the current
            // season must appear in it.
            if (seasonIds.Count <= 0)
            {
                isInSeason = true;
            }
            else
            {
                for (int j = 0; j < seasonIds.Count; j++)
                {
                    if (curSeasonId == seasonIds[j])
                    {
                        isInSeason = true;
                    }
                }
            }

            if (isInSeason && type == model.ActType)
            {
                int startTime = 0;
                int endTime = 0;
                string checkUnit = model.OpenTimevalue;
                // Entries whose OpenTimevalue check fails are dropped before their time window is
                // converted.
                if (!Singleton<FestivalActivityModel>.Instance.CheckIfServerTimeIsReached(checkUnit))
                    continue;
                Singleton<TimeManager>.Instance.ConvertActivityOpenTime((EnumTimeType)model.Timetype, model.Timevalue, ref startTime, ref endTime);
                if (Singleton<TimeManager>.Instance.CheckActivityIsOpen(startTime, endTime))
                {
                    entityModels.Add(model);
                    openMetaActId = model.ActId;
                }
            }
        }
        // Sorts the kept entries by ascending Id, regardless of table order.
        entityModels.Sort((a, b) =>
        {
            FestivalExchangeMeta modela = a as FestivalExchangeMeta;
            FestivalExchangeMeta modelb = b as FestivalExchangeMeta;
            return modela.Id - modelb.Id;
        });
        return entityModels;
    }

    public IMeta GetMeta(int actId, int id)
    {
        FestivalExchangeDao dao = Singleton<DaoManager>.Instance.GetDao<FestivalExchangeDao>(DBName.FestivalExchangeDB);
        // Table rows are keyed by a single long built by the dao's ConvertId from the activity id
        // and the entry id.
        long key = dao.ConvertId(actId, id);
        return dao.Query(key);
    }

    public bool IsOpen(EnumFestivalExchangeType type)
    {
        if (GetAllOpenMetas(type).Count > 0)
            return true;
        return false;
    }

    public bool IsShowRedPoint(EnumFestivalExchangeType type) {
        bool canBeExchanged = false;
        List<IMeta> metaList = GetAllOpenMetas(type);
        for (int i = 0; i < metaList.Count; i++) {
            FestivalExchangeMeta meta = metaList[i] as FestivalExchangeMeta;
            // Only the first tuple element matters here; the loop stops at the first entry that
            // can be exchanged.
            var (canCli, _, _, _) = CanBeExchanged(meta.ActId, meta.Id);
            if (canCli) {
                canBeExchanged = true;
                break;
            }
        }
        return canBeExchanged;
    }

    /// <summary>
    /// 是否可以兑换
    /// </summary>
    /// <param name="actId"></param>
    /// <param name="id"></param>
    public (bool isCanClick, bool isShowOut, int showCount, bool needsIsMax) CanBeExchanged(int actId, int id)
    {
        bool canClick = false;
        bool showOut = false;
        int showCount = 0;
        bool needsIsMax = false;
        // Returns four values. isCanClick is set when the entry is below its Maxcont and every
        // needed item is covered. isShowOut and showCount come from the item-1 fallback below.
        // needsIsMax is set when the server count has reached Maxcont. An id missing from the
        // table returns all false and 0.
        IMeta iMeta = GetMeta(actId, id);
        if (iMeta != null)
        {
            FestivalExchangeMeta meta = iMeta as FestivalExchangeMeta;
            var info = GetServerInfo(id);
            int max = meta.Maxcont;
            // No server record counts as zero exchanges. For example, Maxcont 5 with no record
            // passes this check, while Num 5 goes to the needsIsMax branch.
            if ((info?.Num ?? 0) < max)
            {
                List<ItemInfo> infos = GetNeedcontItemInfos(actId, id);
                int itemCount = 0;
                for (int j = 0; j < infos.Count; j++)
                {
                    ItemInfo itemInfo = infos[j];
                    if (Singleton<ItemModel>.Instance.CheckItemCountAllTypeBag(itemInfo.itemId, itemInfo.itemCount, false))
                    {
                        itemCount += 1;
                    }
                    else if (itemInfo.itemId == 1)
                    {
                        // When item id 1 alone falls short, the amounts of item ids 1 and 2 are
                        // added together. If the sum is strictly greater than the need, the
                        // requirement counts as met, and showCount is the part taken from item 2.
                        // Example: need 100, holding 60 and 50, sum 110 > 100, so showCount = 100
                        // - 60 = 40.
                        int count1 = (int)Singleton<ItemModel>.Instance.GetItemCount(1, false);
                        int count2 = (int)Singleton<ItemModel>.Instance.GetItemCount(2, false);
                        if (count1 + count2 > itemInfo.itemCount)
                        {
                            showOut = true;
                            showCount = itemInfo.itemCount - count1;
                            itemCount += 1;
                        }
                    }
                }
                // Every needed item must be covered; an entry needing no items passes, since 0 >=
                // 0.
                if (itemCount >= infos.Count)
                {
                    canClick = true;
                }
            }
            else
            {
                needsIsMax = true;
            }
        }
        return (canClick, showOut, showCount, needsIsMax);
    }

    public int GetEndTime(EnumFestivalExchangeType type)
    {
        // Returns the latest end time among the open entries, e.g. ends of 1000 and 1500 give
        // 1500. Returns 0 when none of this type is open.
        int maxTime = 0;
        if (!IsOpen(type))
        {
            return maxTime;
        }
        List<IMeta> metaList = GetAllOpenMetas(type);
        for (int i = 0; i < metaList.Count; i++)
        {
            FestivalExchangeMeta meta = metaList[i] as FestivalExchangeMeta;
            int startTime = 0;
            int endTime = 0;
            string checkUnit = meta.OpenTimevalue;
            if (!Singleton<FestivalActivityModel>.Instance.CheckIfServerTimeIsReached(checkUnit))
                continue;
            // The window is converted again here because GetAllOpenMetas does not keep the end
            // times it computed.
            Singleton<TimeManager>.Instance.ConvertActivityOpenTime((EnumTimeType)meta.Timetype, meta.Timevalue, ref startTime, ref endTime);
            if (endTime > maxTime)
            {
                maxTime = endTime;
            }
        }
        return maxTime;
    }

    /// <summary>
    /// 获取兑换需求的道具
    /// </summary>
    /// <param name="id"></param>
    public List<ItemInfo> GetNeedcontItemInfos(int actId, int id)
    {
        List<ItemInfo> infos = new List<ItemInfo>();
        IMeta iMeta = GetMeta(actId, id);
        if (iMeta == null)
        {
            return infos;
        }
        FestivalExchangeMeta meta = iMeta as FestivalExchangeMeta;
        string strInfo = meta.Needcont;
        // Needcont is split with '|' between items and ':' inside an item; an unknown id gives an
        // empty list.
        infos = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(strInfo, "|", ":", false);
        return infos;
    }

    /// <summary>
    /// 获取奖励
    /// </summary>
    /// <param name="id"></param>
    public ItemInfo GetRewardItemInfo(int actId, int id)
    {
        IMeta iMeta = GetMeta(actId, id);
        if (iMeta == null)
        {
            return null;
        }
        FestivalExchangeMeta meta = iMeta as FestivalExchangeMeta;
        string strInfo = meta.Reward;
        // Only the first parsed item is returned, so Reward must parse to at least one item. An
        // unknown id returns null.
        return Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(strInfo)[0];
    }

    /// <summary>
    /// 获取后台信息
    /// </summary>
    public NetCmd.FestivalRewards GetServerInfo(int id)
    {
        if (_dicInfo.TryGetValue(id, out var value))
        {
            return value;
        }
        return null;
    }

    public void OnFestivalRewardList(NetCmd.FestivalRewardList proto)
    {
        // The dictionary is replaced with a fresh one, so records missing from this message are
        // dropped. NID values must be distinct, since Dictionary.Add throws on a repeated key.
        _dicInfo.Clear();
        _dicInfo = new Dictionary<int, NetCmd.FestivalRewards>();
        for (int i = 0; i < proto.InfoList.Count; i++)
        {
            NetCmd.FestivalRewards info = proto.InfoList[i];
            _dicInfo.Add(info.NID, info);
        }
        // Once the counts are replaced, the three red types are recomputed and the UI is told that
        // the exchange data changed.
        Singleton<RedManager>.Instance.UpdateRedType(EnumRedType.FestivalExchangeNormal);
        Singleton<RedManager>.Instance.UpdateRedType(EnumRedType.FestivalExchangeShop);
        Singleton<RedManager>.Instance.UpdateRedType(EnumRedType.FestivalExchangeTimed);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FestivalExchangeDataChanged);
    }

}
