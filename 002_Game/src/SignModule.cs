/*
 * Drives daily sign-in. SendEverydaySign checks and sends a sign request, OnEverydaySign applies
 * the acknowledgement, and OnALLEverydaySignInfo replaces SignModel's sign lists with the server's
 * full lists. Changes to the CountSign attribute rerun the same model recalculation and UI refresh
 * through OnRefreshData. The day being signed is kept in SignModel.tempDay between the request and
 * its acknowledgement, because the reply's day is never read. Each handler that changes sign data
 * also refreshes the Fuli_Sign red point, whose state comes from UpdateSignRedPoint.
 */
using System;
using Google.Protobuf;
using HotUpdate;
using NetCmd;
using Newtonsoft.Json;

public class SignModule : Singleton<SignModule>
{
    public override void Dispose()
    {
    }

    public override void Init()
    {
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_DAYSSIGN_ACK, OnEverydaySign);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_DAYSSIGN_LIST, OnALLEverydaySignInfo);
        Singleton<PropertyObserverManager>.Instance.AddMineListener((int)(EnumAttr.CountSign), OnRefreshData);
        Singleton<RedManager>.Instance.AddRedPointFun(RedDefine.Fuli_Sign, UpdateSignRedPoint, EnumFunctionId.Fuli);
    }
    private bool UpdateSignRedPoint()
    {
        return Singleton<SignModel>.Instance.IsHaveSignRed();
    }
    /// <summary>
    /// Values match the State field of requests and replies: 0 is normal, 1 is countersign and 2 is
    /// total reward.
    /// </summary>
    public enum SignType
    {
        Normal = 0,
        Countersign,        //补签
        TotalReward,        //累计签到
    }




    //签到
    public void SendEverydaySign(int day, int state)
    {
        EverydaySign request = new EverydaySign();
        request.Day = day;
        request.State = state;
        // tempDay is set before the checks below, so it changes even when the request is not sent.
        Singleton<SignModel>.Instance.tempDay = day;

        // Normal signing is blocked during the first minute after 05:00 server time. For example,
        // at 05:00:30 it shows SignIn_7 and sends nothing, while at 05:01 the request goes
        // through.
        if (state == 0)        //任务签到
        {
            System.DateTime time = Singleton<TimeManager>.Instance.GetServerDataTime();
            if (time.Minute < 1 && time.Hour == 5)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("SignIn_7"));
                return;
            }
        }
        else if (state == 1)   //补签需要判断钻石
        {
            // Countersigning first checks item 2 against count 10 and sends nothing if that check
            // fails.
            if (!Singleton<ItemModel>.Instance.CheckItemCount(2, 10))
                return;
        }
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_EVERYDAY_SIGN, request);
    }

    public void OnEverydaySign(IMessage message)
    {
        EverydaySign response = message as EverydaySign;
        if (response != null)
        {
            // Signack 1 is treated as success. When tempDay is positive, the day is added to the
            // normal list for states 0 and 1 or to the extra list for state 2. The tip SignIn_
            // plus Signack is shown for every reply.
            if (response.Signack == 1)
            {
                if (Singleton<SignModel>.Instance.tempDay > 0)
                {
                    if (response.State == (int)SignType.Normal || response.State==(int)SignType.Countersign)
                    {
                        Singleton<SignModel>.Instance.daysignlist.Add(Singleton<SignModel>.Instance.tempDay);
                    }
                    else if (response.State == (int)SignType.TotalReward)   //累计签到
                    {
                        Singleton<SignModel>.Instance.extrasignlist.Add(Singleton<SignModel>.Instance.tempDay);
                    }
                }
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.REFRESH_SIGNIN_UI);
            }

            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get(string.Format("SignIn_{0}", response.Signack)));
            Singleton<RedManager>.Instance.UpdateRedType(RedDefine.Fuli_Sign);
        }
    }

    public void OnALLEverydaySignInfo(IMessage message)
    {
        var response = message as ALLEverydaySignInfo;
        if (response != null)
        {
            // Both lists are cleared first so the server's lists replace local state instead of
            // merging with it.
            Singleton<SignModel>.Instance.daysignlist.Clear();
            Singleton<SignModel>.Instance.extrasignlist.Clear();
            foreach (var item in response.Daysignlist)
            {
                Singleton<SignModel>.Instance.daysignlist.Add(item.Day);
            }
            foreach (var item in response.Extrasignlist)
            {
                Singleton<SignModel>.Instance.extrasignlist.Add(item.Day);
            }
            Singleton<SignModel>.Instance.GetSignDataList();
            Singleton<SignModel>.Instance.GetSignReward();
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.REFRESH_SIGNIN_UI);
            Singleton<RedManager>.Instance.UpdateRedType(RedDefine.Fuli_Sign);
        }
    }

    /// <summary>
    /// Ignores its argument; it recalculates sign data and rewards, then refreshes the UI and the
    /// red point.
    /// </summary>
    public void OnRefreshData(object obj = null)
    {
        Singleton<SignModel>.Instance.GetSignDataList();
        Singleton<SignModel>.Instance.GetSignReward();
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.REFRESH_SIGNIN_UI);
        Singleton<RedManager>.Instance.UpdateRedType(RedDefine.Fuli_Sign);
    }
}
