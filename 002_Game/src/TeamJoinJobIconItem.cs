/*
 * One member slot in a joinable-team row: SetData draws the member's head and picks a cUi
 * controller page, and clicking the head shows that member's player tip. A null member selects
 * page 2 and clears the head.
 */
using FairyGUI;
using NetCmd;
using Proto;
using Module.Team;

public class TeamJoinJobIconItem : UIViewBase
{
    // 队伍留空条目
    // ctrl
    private Controller cUi;

    // 图标
    private GComponent _viewHead;

    // 队长标记
    private GImage imgLeader;

    // 成员数据
    private SampleMemberInfo _data;


    // 事件处理
    public override void OnCreate(object obj = null)
    {
        // ctrl
        this.cUi = this.view.GetController("cUi");
        this.imgLeader = this.view.GetChild("imgLeader").asImage;

        // 图标
        this._viewHead = this.view.GetChild("viewHead").asCom;
        this._viewHead.onClick.Set(this.OnClickHead);
    }

    /// <summary>
    /// 点击头像
    /// </summary>
    /// <param name="context"></param>
    private void OnClickHead(EventContext context)
    {
        if (null == _data)
        {
            return;
        }
        
        Singleton<ToolManager>.Instance.ShowPlayerTips(_data.Job, _data.Sex, _data.Name,_data.Level,"");
    }

    /// <summary>
    /// 设置成员信息
    /// </summary>
    /// <param name="data"></param>
    public void SetData(SampleMemberInfo data)
    {
        _data = data;
        // 留空
        if (null == _data)
        {
            this.cUi.selectedIndex = 2;
            Singleton<TeamModel>.Instance.SetTeamHeadNull(_viewHead);
            return;
        }
        
        // IsCaption values of 2 or more are clamped to page 2, the same page as an empty slot,
        // while 0 and 1 select their own pages directly.
        Singleton<TeamModel>.Instance.SetTeamHead(_viewHead, data.Job, data.Level,data.Sex,data.Hair);

        // 是否是队长
        this.cUi.selectedIndex = data.IsCaption >= 2 ? 2 : data.IsCaption;
    }
}
