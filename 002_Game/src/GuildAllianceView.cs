/*
 * Alliance sub-view showing allied guilds in at least three slots, rules text split from a global
 * string, the player's own guild id with a copy button, a delete cooldown countdown, and a note
 * naming servers of other camps. OnShow fills all of these, and the friend list is refilled
 * whenever OnGuildFriendListInfo is raised. Delete and invite require action authority, and
 * deletion asks for confirmation first. A single TimeManager timer, guarded by StopTimer, ticks
 * the cooldown text until DeleteFriendCDEnd passes and is stopped on hide.
 */
using System;
using System.Collections.Generic;
using System.Text;
using FairyGUI;
using NetCmd;
using UnityEngine;
using Game;

public class GuildAllianceView : UISubViewBase
{
    /// <summary>
    /// Wrapper around the view's children; it is created in OnInitUIMid, which OnCreate depends on.
    /// </summary>
    private MidGuildAllianceView _uiMid;

    private string[] _ruleContent;
    private List<GuildFriendInfo> _friendList;
    /// <summary>
    /// Null whenever no countdown runs; StopTimer keeps at most one live timer.
    /// </summary>
    private Timer _timer;
    
    public override void OnInitUIMid()
    {
        _uiMid = new MidGuildAllianceView(view);
    }
    
    public override void OnCreate(object obj = null)
    {
        _uiMid.btnInvite.onClick.Set(OnClickInvite);
        _uiMid.listMyGuildFriend.itemRenderer = OnItemRender;
        _uiMid.listRules.itemRenderer = OnRuleItemRender;
        _uiMid.btnCopy.onClick.Set(OnClickCopy);
    }

    private void OnClickCopy(EventContext context)
    {
        // Copies the player's own guild id as text to the system clipboard, then shows a tip.
        GUIUtility.systemCopyBuffer = Singleton<GuildModel>.Instance.GetGuildId().ToString();
        Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Setting_3");
    }

    private void OnRuleItemRender(int index, GObject item)
    {
        item.asLabel.text = _ruleContent[index];
    }

    private void OnItemRender(int index, GObject item)
    {
        GLabel label = (GLabel)item;
        GuildFriendInfo data = _friendList[index];
        var cc = label.GetController("ctAlliance");
        // GuildId 0 marks a padding slot: controller page 1 shows the empty state, and the rest of
        // the row is left untouched.
        if (data.GuildId == 0)
        {
            cc.selectedIndex = 1;
            return;
        }
        cc.selectedIndex = 0;
        label.title = data.GuildName;
        GTextField id = label.GetChild("txtGuildId").asTextField;
        GTextField server = label.GetChild("txtServer").asTextField;
        GObject btnDelete = label.GetChild("btnDelete").asButton;
        id.text = LanguageManager.GetFormat("Guild_Ui_43", data.GuildId);
        // The row index is stored on the button so the delete handler can look up the entry in
        // _friendList.
        btnDelete.data = index;
        btnDelete.onClick.Set(OnClickDlete);
    }

    private void OnClickDlete(EventContext context)
    {
        if (!Singleton<GuildModel>.Instance.IsHaveActAuthority())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Tishi_50");
            return;
        }
        int index = (int)((context.sender as GButton).data);
        GuildFriendInfo data = _friendList[index];
        // The entry is captured now, so confirming later sends this guild's id and name even if
        // _friendList has been replaced meanwhile.
        Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), LanguageManager.GetFormat("Guild_Tishi_66", data.GuildName),
            funcOk: () =>
            {
                Singleton<GuildModule>.Instance.SendGuildFriendOpt(data.GuildId, EnumGuildFriendOptType.Delete, data.GuildName);
            });
    }

    public override void OnShow(object obj = null)
    {
        UpdateGuildFriendList(null);
        InitRulesContent();
        CheckCD();
        InitAllianceLimit();
    }

    /// <summary>
    /// 界面显示时每次都读取一次配置，用于显示当前能结盟的限制信息
    /// </summary>
    private void InitAllianceLimit()
    {
        kfConfigMeta kfConfigMeta = Singleton<DaoManager>.Instance.Query(DBName.kfConfigDB, Singleton<HeroModel>.Instance.ServerId) as kfConfigMeta;
        // camp stays 0 when no camp lists this server, so a missing camp and camp 0 lead to the
        // same message.
        int camp = 0;
        if (kfConfigMeta != null)
        {
            foreach (var (key, value) in kfConfigMeta.ServerCamp)
            {
                if (value.Contains(Singleton<HeroModel>.Instance.ServerId))
                {
                    camp = key;//获取本服阵营，并存储
                    break;
                }
            }
        }
        else
        {
            _uiMid.txtMergeTip.text = "";
            return;
        }

        //本服阵营为0
        if (camp == 0)
        {
            _uiMid.txtMergeTip.text = LanguageManager.Get("Guild_Ui_45");
            return;
        }

        //其他阵营的服务器名称
        StringBuilder tempContent = new StringBuilder();
        // Collects display names from every camp except the player's own and camp 0, joined with
        // commas; servers without a name entry are skipped. Example: camps {1:[101,102], 2:[201]}
        // with this server as 101 lists only server 201's name.
        foreach (var (key, value) in kfConfigMeta.ServerCamp)
        {
            if(key==camp || key==0)
                continue;
            foreach (var  serverID in value)
            {
                KfSeverNameMeta kfSeverNameMeta= Singleton<DaoManager>.Instance.Query(DBName.KfSeverNameDB, serverID) as KfSeverNameMeta;

                if (kfSeverNameMeta!=null)
                {
                    if (tempContent.Length==0)
                    {
                        tempContent.Append(kfSeverNameMeta.Display); 
                    }
                    else
                    {
                        tempContent.Append("," + kfSeverNameMeta.Display); 
                    }
                }
            }
        }
        
        _uiMid.txtMergeTip.text = LanguageManager.GetFormat("Guild_Ui_46", tempContent.ToString());
    }

    private void InitRulesContent()
    {
        var globalText = Singleton<ToolManager>.Instance.GetGlobalText("Alliance_Tips1");
        // Each "#"-separated piece of the global text becomes one rule row.
        _ruleContent = globalText.Split("#");
        _uiMid.listRules.numItems = _ruleContent.Length;
    }

    private void OnClickInvite(EventContext context)
    {
        if (!Singleton<GuildModel>.Instance.IsHaveActAuthority())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Tishi_50");
            return;
        }
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GuildSearchAllianceView, 0, true);
    }
    
    private void UpdateGuildFriendList(object obj)
    {
        _friendList = Singleton<GuildModel>.Instance.GetGuildFriendList();
        // Pads the list to three entries with new GuildFriendInfo objects, so at least three rows
        // always show; the renderer treats them as empty slots when their GuildId is 0.
        if (_friendList.Count < 3)
        {
            for (int i = _friendList.Count; i < 3; i++)
            {
                GuildFriendInfo data = new GuildFriendInfo();
                _friendList.Add(data);
            }
        }

        _uiMid.listMyGuildFriend.numItems = _friendList.Count;
        _uiMid.txtMyGuildId.text = Singleton<GuildModel>.Instance.GetGuildId().ToString();
        // Also runs from the friend-list event, so the cooldown display restarts when the friend
        // data changes.
        CheckCD();
    }

    private void CheckCD()
    {
        if (Singleton<GuildModel>.Instance.DeleteFriendCDEnd - Singleton<TimeManager>.Instance.ServerTimeSecInt > 0)
        {
            // Any running timer is stopped before a new one starts, so calling CheckCD again (as
            // OnShow does after UpdateGuildFriendList) never leaves two timers ticking.
            StopTimer();
            _timer = Singleton<TimeManager>.Instance.StartTimer(0, 1f, OnTimer, true);
        }
        else
        {
            _uiMid.txtCD.text = "";
        }
    }

    private void OnTimer(float arg1, bool arg2)
    {
        // Remaining time is the end time minus server seconds; once it reaches zero, the timer
        // stops and the text is cleared. Example: an end of 1060 at server time 1000 shows a
        // 60-second countdown.
        if (Singleton<GuildModel>.Instance.DeleteFriendCDEnd - Singleton<TimeManager>.Instance.ServerTimeSecInt > 0)
        {
            _uiMid.txtCD.text = LanguageManager.GetFormat("Guild_Ui_44",
                Singleton<TimeManager>.Instance.GetCountdownTime((int)Singleton<GuildModel>.Instance.DeleteFriendCDEnd, showSec: true));
           
        }
        else
        {
            StopTimer();
            _uiMid.txtCD.text = "";
        }
      
    }
    
    private void StopTimer()
    {
        if (_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }
    }

    public override void OnHide()
    {
        // Stops the countdown so no timer writes to the view while it is hidden.
        StopTimer();
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.OnGuildFriendListInfo, UpdateGuildFriendList);
    }
    
    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnGuildFriendListInfo, UpdateGuildFriendList);
    }
}
