/*
 * Keeps the latest first-charge proto from the server and computes red point 72 for the
 * FirstCharge function. SetData stores it and refreshes the UI, function-open state and red point.
 * CheckFirstChargeRed, registered in Init, reads _data and so relies on SetData having run. With
 * no Firstdate, the red point depends on time since registration and on _isNeedCheck, which
 * CheckViewOver clears and Clear resets.
 */
using NetCmd;

public class FirstChargeModel : Singleton<FirstChargeModel>
{
    private FirstChargeDirPurDate _data;

    /// <summary>
    /// Gates the reminder between the first and third day after registration.
    /// </summary>
    private bool _isNeedCheck = true;

    public override void Dispose()
    {
    }

    public void Clear()
    {
        _isNeedCheck = true;
    }

    public override void Init()
    {
        Singleton<RedManager>.Instance.AddRedPointFun(72, CheckFirstChargeRed, EnumFunctionId.FirstCharge);
    }

    public void SetData(FirstChargeDirPurDate proto)
    {
        _data = proto;
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FirstCharge, null);
        Singleton<FunOpenManager>.Instance.UpdateFunOpenInfo(EnumFunctionId.FirstCharge, isShowFunOpenTipView: true, isHandleChanged: true);
        Singleton<RedManager>.Instance.UpdateRedType(72);
    }

    public FirstChargeDirPurDate GetData()
    {
        return _data;
    }

    /// <summary>
    /// False with no data or an empty list; otherwise true only when no entry has State 1.
    /// </summary>
    public bool IsGetAllFirstReward()
    {
        if (_data == null || _data.List == null || _data.List.Count == 0)
        {
            return false;
        }
        bool result = true;
        for (int i = 0; i < _data.List.Count; i++)
        {
            if (_data.List[i].State == 1)
            {
                result = false;
                break;
            }
        }
        return result;
    }

    public uint GetMyFirstChargeTimeInfo()
    {
        return _data.Firstdate;
    }

    public void CheckViewOver()
    {
        _isNeedCheck = false;
        Singleton<RedManager>.Instance.UpdateRedType(72);
    }

    /// <summary>
    /// With Firstdate 0, the point is always red during the first 86400 s after registration.
    /// Between 1 and 3 days (259200 s) it is red only until CheckViewOver. After that it is never
    /// red. At 100000 s it is red while _isNeedCheck holds.
    /// </summary>
    private bool CheckFirstChargeRed()
    {
        if (_data.Firstdate <= 0)
        {
            int serverTimeSecInt = Singleton<TimeManager>.Instance.ServerTimeSecInt;
            int playerRegisterTIme = GetPlayerRegisterTIme();
            int num = serverTimeSecInt - playerRegisterTIme;
            if (num >= 0 && num <= 86400)
            {
                return true;
            }
            return num > 86400 && num <= 259200 && _isNeedCheck;
        }
        // After a first charge, the point is red if any day index qualifies.
        for (int i = 0; i < _data.List.Count; i++)
        {
            if (CheckFirstChargeRedByDay(i))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Day i qualifies when its State is 1 and at least i whole days have passed since Firstdate.
    /// At Firstdate + 90000 s, days 0 and 1 qualify and day 2 does not.
    /// </summary>
    public bool CheckFirstChargeRedByDay(int dayIndex)
    {
        if (_data.Firstdate <= 0)
        {
            return false;
        }
        if (_data.List[dayIndex].State != 1)
        {
            return false;
        }
        int num = (Singleton<TimeManager>.Instance.ServerTimeSecInt - (int)_data.Firstdate) / 86400;
        return dayIndex <= num;
    }

    public int GetPlayerRegisterTIme()
    {
        return (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_RegisterTime);
    }
}
