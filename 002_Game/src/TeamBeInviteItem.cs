/*
 * Renders one invitation the player has received to join a team, pairing the inviting member's
 * info with that member's team. SetData shows the name, power, guild and head, and the team's
 * target name from the team table looked up by TeamTargetIdx. Accepting applies to that team and
 * clears every stored invitation; declining acknowledges to the server and removes only this
 * team's invitation. After either button, the invitation-list-change and invitation-operation
 * events are broadcast so other views can refresh.
 */
using FairyGUI;
using NetCmd;
using Module.Team;

public class TeamBeInviteItem : UIViewBase
{
    // 图标
    private GComponent _viewHead;

    // 角色名称
    private GTextField _labName;
    
    // 目标
    private GTextField _teamTarget;

    // gm名称
    private GTextField _labGuildName;

    // 战力
    private GTextField _labPower;

    // 同意按钮
    private GButton _btnYes;

    // 拒绝按钮
    private GButton _btnNo;

    // 邀请数据
    private TeamMemberInfo _data = null;
    /// <summary>
    /// The team behind this invitation; its Id identifies the invitation both when applying and
    /// when declining.
    /// </summary>
    private TeamInfo _teamInfo = null;
    private GComponent _parent;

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
        
        // 目标
        this._teamTarget =  this.view.GetChild("teamTarget").asTextField;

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
        if (null == _teamInfo)
        {
            return;
        }
        
        // If team operations are not allowed, nothing is sent and the invitations stay, but the
        // two events below are still broadcast.
        if(Singleton<TeamModel>.Instance.CheckTeamOptAllow(true))
        {
            // 加入队伍
            Singleton<TeamModel>.Instance.SendApplyTeam((uint)_teamInfo.Id);
            // 清除邀请列表
            Singleton<TeamModel>.Instance.ClearBeInvite();
        }

        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TeamBeInviteListChange);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TeamBeInviteOp);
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
        if (null == _teamInfo)
        {
            return;
        }
        
        // The server ack and the local removal both use the team Id; it is cast to uint for the
        // send, while RemoveBeinviteById takes it as is.
        Singleton<TeamModel>.Instance.SendInviteTeamAck((uint)_teamInfo.Id);
        Singleton<TeamModel>.Instance.RemoveBeinviteById(_teamInfo.Id);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TeamBeInviteListChange);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TeamBeInviteOp);
    }

    /// <summary>
    /// 设置申请数据
    /// </summary>
    /// <param name="data"></param>
    public void SetData(TeamMemberInfo data, TeamInfo teamInfo)
    {
        // Both fields are stored before the null check, so a null member disables the buttons
        // while the labels keep earlier content.
        _data = data;
        _teamInfo = teamInfo;
        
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
        Singleton<TeamModel>.Instance.SetTeamHead(this._viewHead,data.Job,data.Level,data.Sex,data.Hair);
        
        // 目标
        // Table_Team
        var team = Singleton<DaoManager>.Instance.Query(DBName.TeamDB, _teamInfo.TeamTargetIdx) as TeamMeta;
        // The team table row is found by the team's TeamTargetIdx, and its TypeName is inserted
        // into the localized target format.
        _teamTarget.text = string.Format(LanguageManager.Get("TeamUi_43"),team.TypeName );
    }
}
