/*
 * Stores posture data pushed by the server in PostureModel and runs three request and reply pairs
 * for upgrade, skill switch and reset. Each request carries a type and slot, or just a slot.
 * Replies share one error text scheme: look up "PostureError_<code>", and if that text is empty
 * use an action-specific text followed by the code in parentheses. Only the upgrade reply
 * broadcasts PostureUpdata; switch and reset show tips only.
 */
using Google.Protobuf;

public class PostureModule : Singleton<PostureModule>
{
    public override void Dispose()
    {
    }

    public override void Init()
    {
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_POSTURE_ALL, OnPostureAll);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_POSTURE_ONE, OnPostureOne);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_POSTURE_UPGRADE, OnPostureUpgrade);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_POSTURE_SWITCH_SKILL, OnPostureSwitchSkill);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_POSTURE_RESET, OnPostureReset);
    }

    /// <summary>
    /// Replaces the whole posture map and the passive skill data from one snapshot; no UI event is
    /// raised.
    /// </summary>
    void OnPostureAll(IMessage data)
    {
        var net = data as NetCmd.AllPosture;
        Singleton<PostureModel>.Instance.SetAllPosture(net.PostureMap);
        //被动升级反馈
        Singleton<PostureModel>.Instance.SetDictPassiveSkillData(net.AttrUpgrade);
    }

    /// <summary>
    /// The broadcast carries the weapon type so listeners can refresh only that posture.
    /// </summary>
    void OnPostureOne(IMessage data)
    {
        var net = data as NetCmd.OnePosture;
        Singleton<PostureModel>.Instance.SetOnePosture(net);
        UIMgr.Instance.Broadcast(UIEventType.Posture_Update, net.WeaponType);
    }
    public void ReqPostureUpgrade(EnumPostureType type, int slot)
    {
        NetCmd.PostureUpgrade net = new NetCmd.PostureUpgrade();
        net.Type = (int)type;
        net.Slot = slot;
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_POSTURE_UPGRADE, net);
    }
    /// <summary>
    /// For example, Result 3 with no text under "PostureError_3" shows the "PostureError_Upgrade"
    /// text followed by "(3)". PostureUpdata is broadcast after success and after failure.
    /// </summary>
    void OnPostureUpgrade(IMessage data)
    {
        var net = data as NetCmd.PostureUpgrade;
        if (net.Result == 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PostureSuccess_Upgrade"));
        }
        else
        {
            var languageKey = string.Format("PostureError_{0}", net.Result);
            var tipString = LanguageManager.Get(languageKey);
            if (string.IsNullOrEmpty(tipString))
            {
                tipString = string.Format("{0}({1})", LanguageManager.Get("PostureError_Upgrade"), net.Result);
            }
            Singleton<ToolManager>.Instance.ShowLineTip(tipString);
        }
        UIMgr.Instance.Broadcast(UIEventType.PostureUpdata);
    }
    public void ReqPostureSwitchSkill(int slot)
    {
        NetCmd.PostureSwitch net = new NetCmd.PostureSwitch();
        net.Slot = slot;
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_POSTURE_SWITCH_SKILL, net);
    }
    /// <summary>
    /// Uses the same error lookup and fallback as the upgrade reply, with
    /// "PostureError_SwitchSkill" as the fallback text.
    /// </summary>
    void OnPostureSwitchSkill(IMessage data)
    {
        var net = data as NetCmd.PostureSwitch;
        if (net.Result == 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PostureSuccess_SwitchSkill"));
        }
        else
        {
            var languageKey = string.Format("PostureError_{0}", net.Result);
            var tipString = LanguageManager.Get(languageKey);
            if (string.IsNullOrEmpty(tipString))
            {
                tipString = string.Format("{0}({1})", LanguageManager.Get("PostureError_SwitchSkill"), net.Result);
            }
            Singleton<ToolManager>.Instance.ShowLineTip(tipString);
        }
    }
    public void ReqPostureReset(EnumPostureType type, int slot)
    {
        NetCmd.PostureResetSlot net = new NetCmd.PostureResetSlot();
        net.Type = (int)type;
        net.Slot = slot;
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_POSTURE_RESET, net);
    }
    /// <summary>
    /// Uses the same error lookup and fallback as the upgrade reply, with "PostureError_Reset" as
    /// the fallback text.
    /// </summary>
    void OnPostureReset(IMessage data)
    {
        var net = data as NetCmd.PostureResetSlot;
        if (net.Result == 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PostureSuccess_Reset"));
        }
        else
        {
            var languageKey = string.Format("PostureError_{0}", net.Result);
            var tipString = LanguageManager.Get(languageKey);
            if (string.IsNullOrEmpty(tipString))
            {
                tipString = string.Format("{0}({1})", LanguageManager.Get("PostureError_Reset"), net.Result);
            }
            Singleton<ToolManager>.Instance.ShowLineTip(tipString);
        }
    }
}
