/*
 * Tracks which daily gift tiers have been claimed and drives the daily gift red point. Init
 * registers CheckRed as red type 5 for the daily gift function. SetData reloads the config rows
 * sorted by id, rebuilds the claimed set from the server list, broadcasts the change and refreshes
 * red type 5. OnDailyGiftReward marks one tier claimed and broadcasts, but does not refresh the
 * red point. The config list is only filled inside SetData, so CheckRed finds nothing to flag
 * until it has run.
 */
using LGame;
using NetCmd;
using System.Collections.Generic;

public class DailyGiftModel : Singleton<DailyGiftModel>
{
    public override void Dispose()
    {
    }

    public override void Init()
    {
        Singleton<RedManager>.Instance.AddRedPointFun(5, CheckRed, EnumFunctionId.DailyGift);
    }

    List<DailyGiftMeta> _listDailyGiftMeta = new List<DailyGiftMeta>();
    /// <summary>
    /// Presence of a key means that tier is claimed; the stored value is always true.
    /// </summary>
    Dictionary<int, bool> _getPrizeList = new Dictionary<int, bool>();

    private void InitMeta()
    {
        _listDailyGiftMeta.Clear();
        var list = Singleton<DaoManager>.Instance.QueryAll(DBName.DailyGiftDB);
        for (int i = 0; i < list.Count; ++i)
        {
            var meta = list[i] as DailyGiftMeta;
            _listDailyGiftMeta.Add(meta);
        }
        _listDailyGiftMeta.Sort((a, b) =>
        {
            // Sorts by ascending id.
            return a.Id - b.Id;
        });
    }
    public void SetData(DailyGiftInfo proto)
    {
        InitMeta();
        _getPrizeList.Clear();
        for (int i = 0; i < proto.Dailygiftlist.Count; i++)
        {
            DailyGifts dGifts = proto.Dailygiftlist[i];
            // Dictionary.Add throws if the same tier appears twice in one message.
            _getPrizeList.Add(dGifts.Gears, true);
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.DailyGiftChange);
        Singleton<RedManager>.Instance.UpdateRedType(5);
    }

    public void OnDailyGiftReward(DailyGifts proto)
    {
        if (!_getPrizeList.ContainsKey(proto.Gears))
        {
            _getPrizeList.Add(proto.Gears, true);
        }
        else
        {
            _getPrizeList[proto.Gears] = true;
        }

        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.DailyGiftChange);
    }

    public bool IsDailyGiftOpen()
    {
        // The gift counts as open whenever the config table has at least one row.
        var list = Singleton<DaoManager>.Instance.QueryAll(DBName.DailyGiftDB);
        if (list.Count > 0)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 红点检测
    /// </summary>
    /// <returns></returns>
    public bool CheckRed()
    {
        if (!IsDailyGiftOpen())
        {
            return false;
        }
        for (int i = 0; i < _listDailyGiftMeta.Count; i++)
        {
            // Red shows when a row with Reward of zero or less has no claim record. Row ids are
            // checked against keys that came from the server's Gears values.
            if (_listDailyGiftMeta[i].Reward <= 0 && !IsGetPrize(_listDailyGiftMeta[i].Id))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 判断领取记录
    /// </summary>
    /// <returns></returns>
    public bool IsGetPrize(int id)
    {
        return _getPrizeList.ContainsKey(id);
    }
}
