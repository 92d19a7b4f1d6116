/*
 * Renders one team in the list of teams the player can join: level requirement, captain name,
 * member count and five member slots. SetData stores the TeamSampleInfo and sets the slot list to
 * five items. The slot renderer wraps each slot component in a TeamJoinJobIconItem created on
 * first use and cached. The apply button checks, in order, that the player has no team, meets the
 * level requirement and whether a password is needed, which opens the password panel instead of
 * applying.
 */
using System.Collections.Generic;
using FairyGUI;
using Proto;
using UnityEngine;
using Module.Team;

public class TeamJoinItem : UIViewBase
{
    // 等级限制
    private GTextField _levelLimit;

    // 申请按钮
    private GButton _btnYes;

    // 信息列表
    private GList _listInfo;

    // 队伍数据
    private TeamSampleInfo _data = null;
    private GTextField teamName;
    private GTextField _txtMemberNum;

    // 事件处理
    public override void OnCreate(object obj = null)
    {
        // 等级限制
        this._levelLimit = this.view.GetChild("levelLimit").asTextField;

        // 申请按钮
        this._btnYes = this.view.GetChild("btnYes").asButton;
        this._btnYes.onClick.Set(this.OnBtnYesClick);

        // 信息列表
        this._listInfo = this.view.GetChild("listInfo").asList;
        this._listInfo.itemRenderer = this.OnListInfoItemRender;

        teamName = view.GetChild("teamName").asTextField;
        _txtMemberNum = view.GetChild("txtMemberNum").asTextField;
    }

    /// <summary>
    /// 申请入队按钮
    /// </summary>
    /// <param name="context"></param>
    private void OnBtnYesClick(EventContext context)
    {
        // Each failing check shows its own tip and stops, so a player already in a team never sees
        // the level message.
        if (Singleton<TeamModel>.Instance.HasTeam())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TeamMsgError_2");
            return;
        }

        if (null != _data && _data.NeedLvl > Singleton<HeroModel>.Instance.GetLevel())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TeamMsgError_4");
            return;
        }

        // 申请入队
        if (null != _data)
        {
            // 判断是否有密码
            if (!string.IsNullOrEmpty(_data.Pwd))
            {
                // 输入密码
                MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.TeamApplyEnterPanel,0,true,_data);
                // With a password set, applying is left to the password panel, which receives this
                // team's data.
                return;
            }
            
            if (Singleton<TeamModel>.Instance.CheckTeamOptAllow(true))
            {
                // Without a password, the application is sent directly with the team Id when team
                // operations are allowed.
                Singleton<TeamModel>.Instance.SendApplyTeam(_data.Id);
            }
            
            // 服务器判断没有 屏蔽
            Singleton<TeamModel>.Instance.CheckTeamOptAllow(true);
        }
    }

    /// <summary>
    /// 设置信息
    /// </summary>
    /// <param name="info"></param>
    public void SetData(TeamSampleInfo info)
    {
        this._data = info;

        if (null == this._data)
        {
            return;
        }

        // 限制等级
        this._levelLimit.text = LanguageManager.GetFormat("TeamUi_27", this._data.NeedLvl.ToString());

        // The slot list always has five items, whatever the team's size; OnListInfoItemRender
        // picks which members fill them.
        this._listInfo.numItems = 5;
        
        var title = LanguageManager.Get("TeamUi_29");
        // An IsAutoJoin of 1 switches the button to the direct-join title; any other value keeps
        // the apply title.
        if (_data.IsAutoJoin == 1)
        {
            //直接加入的队伍
            title = LanguageManager.Get("TeamUi_46");
        }
       
        this._btnYes.title = title;
        // The button is reset to enabled and touchable on every SetData.
        _btnYes.grayed = false;
        _btnYes.touchable = true;
        //队长名
        var cap = "";
        // The first member flagged IsCaption == 1 gives the captain name; with none, the name
        // stays empty.
        foreach (var member in _data.Members)
        {
            if (member.IsCaption == 1)
            {
                cap = member.Name;
                break;
            }
        }

        teamName.text = string.Format(LanguageManager.Get("TeamUi_45"), cap);

        // 最大队伍人数
        int maxTeamMember = _data.MaxTeamMember == 0 ? 5 :  _data.MaxTeamMember;
        // A MaxTeamMember of 0 is shown as 5, e.g. 3 members in a team reporting 0 appear as 3
        // over 5.
        _txtMemberNum.text = LanguageManager.GetFormat("NewMonsterInvade6", _data.Members.Count, maxTeamMember);
    }

    /// <summary>
    /// 信息列表条目渲染
    /// </summary>
    /// <param name="index"></param>
    /// <param name="item"></param>
    private void OnListInfoItemRender(int index, GObject item)
    {
        // 获取条目
        GComponent viewItem = item as GComponent;
        if (null != viewItem)
        {
            // 条目不存在
            if (!this._listInfoItem.ContainsKey(viewItem))
            {
                // Each slot component gets one TeamJoinJobIconItem, created and awoken on its
                // first render and reused from _listInfoItem afterwards.
                this._listInfoItem[viewItem] = new TeamJoinJobIconItem();
                this._listInfoItem[viewItem].Awake(viewItem);
            }

            // 判断大于5人
            if ((this._data.MaxTeamMember == 0 ? 5 : this._data.MaxTeamMember) > 5 && this._data.Members.Count > 5)
            {
                // For teams larger than five that have more than five members, the slots shift to
                // members 5 to 9. E.g. 7 members of 10: the slots show members 5 and 6, and the
                // other three are empty.
                index += 5;
            }

            // 设置数据
            SampleMemberInfo memberData =
                index < this._data.Members.Count ? this._data.Members[index] : null;
            // An index past the member count passes null, which the icon item shows as an empty
            // slot.
            this._listInfoItem[viewItem].SetData(memberData);
            this._listInfoItem[viewItem].Show();
        }
    }

    /// <summary>
    /// 信息条目表
    /// </summary>
    private Dictionary<GComponent, TeamJoinJobIconItem> _listInfoItem =
        new Dictionary<GComponent, TeamJoinJobIconItem>();
}
