/*
 * Holds the Alice gift activity state. Per-gift award states are decoded from the hero's byte
 * property into AliceInfoList. The activity window is worked out from the config table and the
 * server open time. A red point reports any gift whose state is 1. Property changes only broadcast
 * and re-run the red check; the cached dictionary is rebuilt only when ParseServerProp runs, which
 * CheckAliceGiftOpen calls first.
 */
using System.Collections.Generic;
using Google.Protobuf;

/// <summary>
/// One gift's id and state, as decoded from the server property.
/// </summary>
public class AwardInfo
{
    public int id;
    public int state;
}

public class OlympicModule : Singleton<OlympicModule>
{
    /// <summary>
    /// Keyed by gift id. ParseServerProp uses Dictionary.Add, so a duplicate id in the server list
    /// throws.
    /// </summary>
    private Dictionary<int, AwardInfo> AliceInfoList = new Dictionary<int, AwardInfo>();
    /// <summary>
    /// Set once the first parse has refreshed the red point. Clear resets it so the next parse
    /// refreshes the red point again.
    /// </summary>
    private bool _isInited;
    private int AliceOpenServerDay = 0;
    /// <summary>
    /// aliceStartTime and aliceEndTime are filled only by CheckAliceGiftOpen, so
    /// GetAliceGiftEndTime returns 0 until that method reaches the time conversion.
    /// </summary>
    private int aliceEndTime;
    private int aliceStartTime;

    public override void Dispose()
    {
    }

    public override void Init()
    {
        Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_AliceGiftInfo,
            ChangeAliceGiftInfo);
        Singleton<RedManager>.Instance.AddRedPointFun(RedType.AliceGift, OlympicAliceGiftCheckRed,
            EnumFunctionId.AliceGift);
    }

    public void Clear()
    {
        AliceInfoList.Clear();
        AliceOpenServerDay = 0;
        _isInited = false;
    }

    public void ParseServerProp()
    {
        AliceInfoList.Clear();
        AliceOpenServerDay = 0;
        var byteArray = Singleton<HeroModel>.Instance.heroData.GetBytesValue(PropCode.Attr_AliceGiftInfo);

        // An empty property leaves the dictionary empty and the open day at 0.
        if (byteArray.Length != 0)
        {
            NetCmd.meAliceGift info = NetCmd.meAliceGift.Parser.ParseFrom(byteArray);
            // This is always true here, because the day was reset to 0 above.
            if (AliceOpenServerDay == 0)
            {
                AliceOpenServerDay = info.AliceGiftOpenDay;
            }

            if (info.List.Count > 0)
            {
                foreach (var data in info.List)
                {
                    var dataItem = new AwardInfo();
                    dataItem.id = data.Value1;
                    dataItem.state = data.Value2;
                    AliceInfoList.Add(dataItem.id, dataItem);
                }
            }
        }

        if (!_isInited)
        {
            Singleton<RedManager>.Instance.UpdateRedType(RedType.AliceGift);
            _isInited = true;
        }
    }

    public Dictionary<int, AwardInfo> GetAliceInfo()
    {
        // Returns a new dictionary that callers may change freely, but the AwardInfo objects are
        // shared with the cache.
        var infos = new Dictionary<int, AwardInfo>();
        foreach (var kv in AliceInfoList)
        {
            infos.Add(kv.Key, kv.Value);
        }

        return infos;
    }

    public int GetAliceOpenDay()
    {
        return AliceOpenServerDay;
    }

    public List<AliceGiftMeta> GetAliceBaseInfo()
    {
        return (Singleton<DaoManager>.Instance.GetDao(DBName.AliceGiftDB) as AliceGiftDao).QueryAllOpened();
    }

    public bool CheckAliceGiftOpen()
    {
        ParseServerProp();
        var metaList = GetAliceBaseInfo();
        // Only the first opened config entry is considered.
        if (metaList != null && metaList.Count > 0)
        {
            var meta = metaList[0];
            if (meta != null)
            {
                int timeStamp = Singleton<TimeManager>.Instance.ConvertDateStringToTimestamp(meta.OpenTimevalue);
                // An entry whose open time is earlier than the server's open-day time counts as
                // closed without checking its window.
                if (timeStamp < Singleton<TimeManager>.Instance.GetServerOpenDayTime() )
                {
                    return false;
                }

                // Start and end are written to the fields by ref, so this call also sets what
                // GetAliceGiftEndTime returns.
                Singleton<TimeManager>.Instance.ConvertActivityOpenTime(meta.timetype, meta.timevalue,
                    ref aliceStartTime, ref aliceEndTime);
                bool isOpen = Singleton<TimeManager>.Instance.CheckActivityIsOpen(aliceStartTime, aliceEndTime);
                return isOpen;
            }
        }

        return false;
    }

    public int GetAliceGiftEndTime()
    {
        return aliceEndTime;
    }

    public void SendGetAliceGiftAsk(int giftId)
    {
        var req = new NetCmd.Currency();
        // The gift id travels in Value1 of the Currency message.
        req.Value1 = giftId;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_ALICE_GIF, req);
    }

    public void ChangeAliceGiftInfo(PropertyData.Property prop)
    {
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ALICE_GIFT_CHANGE);
        Singleton<RedManager>.Instance.UpdateRedType(RedType.AliceGift);
    }

    public bool OlympicAliceGiftCheckRed()
    {
        foreach (var info in AliceInfoList.Values)
        {
            if (info.state == 1)
            {
                return true;
            }
        }

        return false;
    }
}
