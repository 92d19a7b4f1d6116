/*
 * Renders one player the user can invite to their team: name, formatted power, guild and head,
 * plus a controller page that switches the invite text for offline players. Clicking the head
 * shows the player's tip. The invite button sends an invite through TeamModule once TeamModel
 * allows team operations, and the button shown during the cooldown only shows a tip. A countdown
 * seeded from 300 minus the value TeamModel returns for the player writes the remaining seconds on
 * that button and switches the ctInvited controller back to page 0 when it runs out.
 */
using System;
using FairyGUI;
using UnityEngine;
using Module.Team;

public class TeamInvitationItem : UIViewBase
{
    // 状态ctrl
    private Controller _ctInvited;

    // 图标
    private GComponent _viewHead;

    // 角色名称
    private GTextField _labName;

    // 邀请按钮
    private GComponent _btnYes;
    
    //不在线的情况下！ 显示出来的cd按钮
    private GComponent _btnBeInvited;

    // gm名称
    private GTextField _labGuildName;

    // 战力
    private GRichTextField _labPower;
    /// <summary>
    /// Holds UpdateInviteText as a single delegate created in OnCreate, so the same instance is
    /// handed to the timer.
    /// </summary>
    private System.Action<float, bool> _handlerUpdateInviteText;
    private int _idx = 0;
    private TeamInvitationInfo _data = null;
    /// <summary>
    /// Seconds left in the invite cooldown, decremented by UpdateInviteText on each tick.
    /// </summary>
    private int _time = 0;
    /// <summary>
    /// Created on the first TimerStart and reused afterwards, so restarting the countdown does not
    /// create a second timer.
    /// </summary>
    private Timer _updateTimer = null;
    
    private Controller _ctInviteTex;

    // 事件处理
    public override void OnCreate(object obj = null)
    {
        // 状态ctrl
        this._ctInvited = this.view.GetController("ctInvited");
        
        // 状态ctrl
        this._ctInviteTex = this.view.GetController("cInviteText");

        // 图标
        this._viewHead = this.view.GetChild("viewHead").asCom;
        this._viewHead.onClick.Set(this.OnClickViewHead);

        // 角色名称
        this._labName = this.view.GetChild("labName").asTextField;

        // gm名称
        this._labGuildName = this.view.GetChild("labGuildName").asTextField;

        // 战力
        this._labPower = this.view.GetChild("labPower").asRichTextField;

        // 邀请按钮
        this._btnYes = this.view.GetChild("btnYes").asButton;
        this._btnYes.onClick.Set(this.OnYes);
        
        // 被邀请按钮（cd中）
        this._btnBeInvited = this.view.GetChild("btnBeInvited").asButton;
        this._btnBeInvited.onClick.Set(this.OnClcikBeInvited);
        
        _handlerUpdateInviteText = UpdateInviteText;
        
        _updateTimer = null;
    }

    private void OnClcikBeInvited(EventContext context)
    {
        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("TeamUi_44"));
    }

    private void OnClickViewHead(EventContext context)
    {
        if (null == _data)
        {
            return;
        }
        Singleton<ToolManager>.Instance.ShowPlayerTips(_data.Job, _data.Sex, _data.PlayerName,_data.Level,"");
    }

    /// <summary>
    /// 邀请
    /// </summary>
    /// <param name="context"></param>
    private void OnYes(EventContext context)
    {
        if (null == _data)
        {
            return;
        }
        
        // Only the permission check goes through TeamModel; the invite itself goes through
        // TeamModule with the whole invitation record.
        if(Singleton<TeamModel>.Instance.CheckTeamOptAllow(true))
        {
            Singleton<TeamModule>.Instance.SendInviteTeam(_data);
        }
    }

    /// <summary>
    /// 设置申请数据
    /// </summary>
    /// <param name="data"></param>
    public void SetData(TeamInvitationInfo data)
    {
        // Null clears _data, so head and invite clicks become no-ops while the labels keep the
        // previous player.
        _data = data;
        // 取消参数
        if (null == data)
        {
            return;
        }
        
        // 名称
        this._labName.text = data.PlayerName;
        
        //战力
        this._labPower.text = LanguageManager.GetFormat("TipPlayer_2","[color=#EDEDD8]"+data.Scoring.ToString()+"[/color]");
        
        //公会名称
        this._labGuildName.text = string.IsNullOrEmpty(data.GuildName)
            ? LanguageManager.Get("NullGuideName")
            : data.GuildName;
        Singleton<TeamModel>.Instance.SetTeamHead(this._viewHead, data.Job, data.Level, data.Sex, data.Hair);

        // Offline players get page 1 of cInviteText; everyone else gets page 0.
        if (data.isOffLine)
        {
            _ctInviteTex.selectedIndex = 1;
        }
        else
        {
            _ctInviteTex.selectedIndex = 0;
        }
    }

    
    public void UpdataInvite(string name)
    {
        
    }
    
    private void TimerStart()
    {
        // For example, if GetInviteAllow returns 120 for this player, the countdown starts at 180
        // and the button reads "180s"; _data must be set before this runs.
        _time = 300 - Singleton<TeamModel>.Instance.GetInviteAllow(_data.PlayerName);
        _btnBeInvited.text = $"{_time}s";
        if (null == _updateTimer)
        {
            _updateTimer = Singleton<TimeManager>.Instance.StartTimer(0,1,_handlerUpdateInviteText,true);
        }
        _updateTimer.Start();
    }

    private void UpdateInviteText(float f, bool b)
    {
        // At zero or below the timer stops and ctInvited moves to page 0; the text reads "0s" or
        // less at that point.
        _time--;
        _btnBeInvited.text = $"{_time}s";
        if (_time <= 0)
        {
            _updateTimer.Stop();
            _ctInvited.selectedIndex = 0;
        }
    }
}
