/*
 * Renders one entry in a team's list of join applications. SetData fills the name, power, guild
 * and head from a NewTeamMemberInfo and keeps it for the two buttons. Accepting sends the approval
 * through TeamModel when team operations are allowed; rejecting only removes the application from
 * TeamModel by player name. Both buttons do nothing until data is set.
 */
using FairyGUI;
using NetCmd;
using UnityEngine;

public class TeamApplyItem : UIViewBase
{
    // 图标
    private GComponent _viewHead;

    // 角色名称
    private GTextField _labName;

    // gm名称
    private GTextField _labGuildName;

    // 战力
    private GTextField _labPower;

    // 同意按钮
    private GButton _btnYes;

    // 拒绝按钮
    private GButton _btnNo;

    // 邀请数据
    private NewTeamMemberInfo _data = null;

    // 事件处理
    public override void OnCreate(object obj = null)
    {
        // 图标
        this._viewHead = this.view.GetChild("viewHead").asCom;

        // 角色名称
        this._labName = this.view.GetChild("labName").asTextField;

        // gm名称
        this._labGuildName = this.view.GetChild("labGuildName").asTextField;

        // 战力
        this._labPower = this.view.GetChild("labPower").asTextField;

        // 同意按钮
        this._btnYes = this.view.GetChild("btnYes").asButton;
        this._btnYes.onClick.Set(this.OnYes);

        // 拒绝按钮
        this._btnNo = this.view.GetChild("btnNo").asButton;
        this._btnNo.onClick.Set(this.OnNo);
    }

    /// <summary>
    ///  同意
    /// </summary>
    /// <param name="context"></param>
    private void OnYes(EventContext context)
    {
        if (null == _data)
        {
            return;
        }

        // The permission check gates the request; when it fails, nothing is sent and the
        // application stays listed.
        if(Singleton<TeamModel>.Instance.CheckTeamOptAllow(true))
        {
            Singleton<TeamModel>.Instance.SendCaptionApproveConfirm(_data, 1);
        }
    }

    /// <summary>
    /// 拒绝
    /// </summary>
    /// <param name="context"></param>
    private void OnNo(EventContext context)
    {
        if (null == _data)
        {
            return;
        }
        
        // The application is identified by PlayerName alone, not by any id.
        Singleton<TeamModel>.Instance.RemoveApplyByName(_data.PlayerName);
    }

    /// <summary>
    /// 设置申请数据
    /// </summary>
    /// <param name="data"></param>
    public void SetData(NewTeamMemberInfo data)
    {
        // _data is replaced before the null check, so passing null disables both buttons but
        // leaves the labels showing the previous applicant.
        _data = data;
        // 取消参数
        if (null == data)
        {
            return;
        }
        
        // 名称
        this._labName.text = data.PlayerName;
        
        //战力
        this._labPower.text = data.Scoring.ToString();
        
        //公会名称
        this._labGuildName.text = string.IsNullOrEmpty(data.GuildName)
            ? LanguageManager.Get("NullGuideName")
            : data.GuildName;
        // Job and Sex are cast to the enum types that SetTeamHead takes before the head is drawn.
        Singleton<TeamModel>.Instance.SetTeamHead(this._viewHead,(EnumJob)data.Job,data.Level,(EnumSex)data.Sex,data.Hair);
    }
}
