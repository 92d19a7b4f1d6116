/*
 * Keeps the festival daily gift table and the set of gift gears the server reports as taken, and
 * answers the red-point check for this feature. Init registers CheckRed with RedManager. SetData
 * reloads the table, rebuilds the taken set from the server list, then notifies the UI and
 * refreshes the red point. OnDailyGiftReward adds one taken gear, and Clear empties both
 * collections.
 */
using System;
using System.Collections.Generic;

public class FestivalDailyGiftModel : Singleton<FestivalDailyGiftModel>
{
    /// <summary>
    /// Filled only by InitMeta, which runs from SetData, so CheckRed finds no rows to scan until
    /// the first SetData call.
    /// </summary>
    private List<FestivalDailyGiftMeta> _listDailyGiftMeta = new List<FestivalDailyGiftMeta>();
    /// <summary>
    /// Only the presence of a key matters: the stored value is always true, and IsGetPrize reads
    /// ContainsKey.
    /// </summary>
    private Dictionary<int, bool> _getPrizeList = new Dictionary<int, bool>();

    public override void Dispose()
    {
    }

    public override void Init()
    {
        Singleton<RedManager>.Instance.AddRedPointFun(EnumRedType.FestivalDairyGift, CheckRed, EnumFunctionId.FestivalDailyGift);
    }

    public void Clear()
    {
        _listDailyGiftMeta.Clear();
        _getPrizeList.Clear();
    }

    /// <summary>
    /// 初始化每日特惠数据
    /// </summary>
    private void InitMeta()
    {
        _listDailyGiftMeta.Clear();
        List<IMeta> dates = Singleton<DaoManager>.Instance.QueryAll(DBName.FestivalDailyGiftDB);
        for (int i = 0; i < dates.Count; i++)
        {
            FestivalDailyGiftMeta model = dates[i] as FestivalDailyGiftMeta;
            _listDailyGiftMeta.Add(model);
        }
        // Orders rows by ascending Id, e.g. Ids 3, 1, 2 become 1, 2, 3.
        _listDailyGiftMeta.Sort((a, b) =>
        {
            return a.Id - b.Id;
        });
    }

    public void SetData(NetCmd.DailyGiftInfo proto)
    {
        InitMeta();
        _getPrizeList.Clear();
        // Gears values in the list must be distinct, because Dictionary.Add throws on a repeated
        // key.
        for (int i = 0; i < proto.Dailygiftlist.Count; i++)
        {
            NetCmd.DailyGifts dailyGifts = proto.Dailygiftlist[i];
            _getPrizeList.Add(dailyGifts.Gears, true);
        }

        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FestivalDailyGiftChange);
        Singleton<RedManager>.Instance.UpdateRedType(EnumRedType.FestivalDairyGift);
    }

    public void OnDailyGiftReward(NetCmd.DailyGifts proto)
    {
        if (!_getPrizeList.ContainsKey(proto.Gears))
            _getPrizeList.Add(proto.Gears, true);
        else
            _getPrizeList[proto.Gears] = true;
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FestivalDailyGiftChange);
    }

    /// <summary>
    /// 获取是否开启
    /// </summary>
    public bool IsFestivalDailyGiftOpen()
    {
        // The feature counts as open whenever the daily gift table has any row at all; no time
        // window is checked.
        if (Singleton<DaoManager>.Instance.QueryAll(DBName.FestivalDailyGiftDB).Count > 0)
            return true;
        return false;
    }

    public bool CheckRed()
    {
        if (!IsFestivalDailyGiftOpen())
            return false;
        for (int i = 0; i < _listDailyGiftMeta.Count; i++)
        {
            // A row lights the red point when its Reward is zero or less and its Id is not yet
            // among the taken gears.
            if (_listDailyGiftMeta[i].Reward <= 0 && !IsGetPrize(_listDailyGiftMeta[i].Id))
            {
                return true;
            }
        }
        return false;
    }

    public bool IsGetPrize(int id)
    {
        return _getPrizeList.ContainsKey(id);
    }
}
