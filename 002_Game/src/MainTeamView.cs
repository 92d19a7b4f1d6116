/*
 * Drives the main-screen team panel built on FairyGUI. It switches between a no-team state and a
 * team state, lists members in pages of five, and wires per-member buttons that send team, friend
 * and role-info requests through the TeamModel, FriendModel and CharModule singletons. UpdateView
 * sets the controllers, the role-based button visibility and the list's item count, and the list's
 * item renderer then fills each row by index. A timer started in OnCreate calls OnTimer, which
 * refreshes cooldown overlays, HP bars, removal countdowns and out-of-range tips on the rows
 * already rendered. ButtonCD pairs a button with a cooldown overlay and holds back its click
 * action until a server-time end stamp has passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using Game;
using LGame;
using UnityEngine;
using Object = UnityEngine.Object;
using Module.Team;
using Module.Info;

public class MainTeamView : UIViewBase
{
    /// <summary>
    /// Squared distance threshold (2025), compared against CalcDistanceSquare so no square root is
    /// needed; a member 50 units away gives 2500 and is flagged as far.
    /// </summary>
    private const int near = 45 * 45;

    /// <summary>
    /// Index 0 is the no-team layout and index 1 the team layout, as UpdateView sets them.
    /// </summary>
    private Controller _cUi;

    private GButton _btnCreate;
    private GButton _btnApply;

    private GButton _btnTeam;
    private GButton _btnQuit;
    private GButton _btnCalled;
    private GButton _btnConvene; //召集
    private GButton _btnFollow;
    private GButton _btnFollowTo;

    private GList _listMembers;

    /// <summary>
    /// The member row whose extra button set (cBtn index 5) is open; both the renderer and
    /// onClickItem read it so only one row stays open.
    /// </summary>
    private GComponent _oldSelectObj;

    private ButtonCD _btnCalledCD;
    private ButtonCD _btnConveneCD;
    private ButtonCD _btnFollowCD;
    /// <summary>
    /// Set to 1 when the team can hold more than five members, which shows the two-page layout.
    /// </summary>
    private Controller _ctMembers;
    /// <summary>
    /// Page 0 shows members 0-4 and page 1 the rest; changing it re-runs UpdateView to recount the
    /// rows.
    /// </summary>
    private Controller _ctMemberPage;

    public override void OnCreate(object obj = null)
    {
        _cUi = view.GetController("cUi");
        // OnTypeChange refreshes only when the controller switches into the team layout.
        _cUi.onChanged.Set(OnTypeChange);

        _ctMembers = view.GetController("ctMembers");
        _ctMemberPage = view.GetController("ctMemberPage");
        _ctMemberPage.onChanged.Set(UpdateView);

        _btnCreate = view.GetChild("btnCreate").asButton;
        _btnCreate.onClick.Set(OnBtnCreateClick);
        _btnApply = view.GetChild("btnApply").asButton;
        _btnApply.onClick.Set(OnBtnApplyClick);
        _btnTeam = view.GetChild("btnTeam").asButton;
        _btnTeam.onClick.Set(OnBtnTeamClick);
        _btnQuit = view.GetChild("btnQuit").asButton;
        _btnQuit.onClick.Set(OnBtnQuitClick);

        _btnCalled = view.GetChild("btnCalled").asButton;
        _btnConvene = view.GetChild("btnConvene").asButton;
        _btnFollow = view.GetChild("btnFollow").asButton;

        // Called keeps the default 30-second maximum, while Follow and Convene use 180; the
        // maximum only scales the fill image.
        _btnCalledCD = new ButtonCD(_btnCalled);
        _btnFollowCD = new ButtonCD(_btnFollow, 180);
        _btnConveneCD = new ButtonCD(_btnConvene, 180);

        // ButtonCD owns the real click handler, so these callbacks run only once the cooldown has
        // ended.
        _btnCalledCD.OnClick(OnBtnCalledClick);
        _btnFollowCD.OnClick(OnBtnFollowClick);
        _btnConveneCD.OnClick(OnBtnConveneClick);


        //组队成员
        _listMembers = view.GetChild("listMebs").asList;
        // Setting numItems in UpdateView makes the list call OnItemRender once per row.
        _listMembers.itemRenderer = OnItemRender;
        _listMembers.onClickItem.Set(onClickItem);

        TimeManager.Instance.StartTimer(0d, 0.3f, OnTimer, true);
    }

    private void OnBtnConveneClick()
    {
        // When LaderCanFollowCaptain is true only a tip is shown; otherwise SendCaptainCall is
        // handed to the transfer progress bar.
        if (Singleton<TeamModel>.Instance.LaderCanFollowCaptain())
        {
            ToolManager.Instance.ShowLineTip(LanguageManager.Get("TeamMessage_10"));
        }
        else
        {
            ToolManager.Instance.ShowTransferProgramBar(Singleton<TeamModule>.Instance.SendCaptainCall, -1f, "MainViewTihsi_9");
        }
    }

    private void OnBtnFollowToClick(string playerId, string playerName)
    {
        MonoSingleton<AIManager>.Instance.StartFollowTeamPlayer(playerId, playerName);
    }


    private void OnBtnFollowClick()
    {
        if (Singleton<TeamModel>.Instance.LaderCanFollowCaptain())
        {
            ToolManager.Instance.ShowLineTip(LanguageManager.Get("TeamMessage_9"));
        }
        else
        {
            // Asks for confirmation first; the confirm callback starts the progress bar that sends
            // SendFollowCaptain(0).
            ToolManager.Instance.ShowCheck(
                LanguageManager.Get("TeamTitle_2"),
                LanguageManager.Get("TeamMessage_8"),
                () => ToolManager.Instance.ShowTransferProgramBar(() => Singleton<TeamModule>.Instance.SendFollowCaptain(0), -1f, "MainViewTihsi_10")
            );
        }
    }

    private void OnBtnCreateClick(EventContext context)
    {
        // The create button doubles as an opener for the team panel once a team exists.
        if (Singleton<TeamModel>.Instance.HasTeam())
        {
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.TeamPanel);
        }
        else
        {
            // CheckTeamOptAllow(true) can block creation, in which case nothing is sent.
            if (!Singleton<TeamModel>.Instance.CheckTeamOptAllow(true))
            {
                return;
            }

            Singleton<TeamModule>.Instance.SendCreateTeam(1, 1);
        }
    }

    private void OnBtnApplyClick(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.TeamJoinPanel);
    }

    private void OnBtnTeamClick(EventContext context)
    {
        if (Singleton<TeamModel>.Instance.HasTeam())
        {
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.TeamPanel);
        }
    }

    private void OnBtnQuitClick(EventContext context)
    {
        Singleton<TeamModel>.Instance.SendLeaveTeam();
    }

    private void OnBtnCalledClick()
    {
        Singleton<TeamModel>.Instance.SendCaptainCall();
    }

    private void OnTypeChange(EventContext context)
    {
        if (_cUi.selectedIndex == 1)
        {
            UpdateView();
        }
    }

    private void OnItemRender(int index, GObject item)
    {
        GComponent child = item.asCom;
        // On page 1 the row index is offset by five, so the second row there reads member 6.
        index = _ctMemberPage.selectedIndex == 0 ? index : index + 5;
        TeamMemberInfo memberInfo = Singleton<TeamModel>.Instance.GetTeamMebInfoByIndex(index);
        // A null entry means the slot lies past the last member; it shows the add layout, and
        // item.data is cleared so onClickItem ignores the row.
        if (memberInfo == null)
        {
            item.data = null;
            child.GetController("cMeb").selectedIndex = 1;
            child.GetChild("btnAdd").onClick.Set(() =>
            {
                MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.TeamInvitationPanel);
            });
        }
        else
        {
            child.GetController("cMeb").selectedIndex = 0;
            // Rows are reused between renders, so every row except the open one has its button set
            // reset.
            if (_oldSelectObj != null && _oldSelectObj != child)
            {
                child.GetController("cBtn").selectedIndex = 0;
            }

            child.GetController("cFriend").selectedIndex = 0;
            if (Singleton<FriendModel>.Instance.IsBestFriend(memberInfo.PlayerName))
            {
                child.GetController("cFriend").selectedIndex = 1;
            }

            item.data = memberInfo;
            child.GetChild("imgJob").asLoader.url = ToolManager.Instance.GetJobIconUrl(memberInfo.Job);
            child.GetChild("labName").text =
                $"{memberInfo.PlayerName}  ({LanguageManager.GetFormat("Global_Lv", memberInfo.Level)})";
            child.GetController("cTeam").selectedIndex = memberInfo.Captain;

            UpdataHp(memberInfo, child);

            GTextField txtOfflineTime = child.GetChild("txtOfflineTime").asTextField;
            // If the hero's own entry has a PlayerMap equal to this member's id, the row is never
            // grayed, whatever its offline flag says.
            if (Singleton<TeamModel>.Instance.GetTeamMebInfoById(Singleton<HeroModel>.Instance.GetPlayerId()).PlayerMap ==
                memberInfo.PlayerId)
            {
                item.grayed = false;
                txtOfflineTime.visible = false;
            }
            else
            {
                if (memberInfo.IsOffline == 1)
                {
                    item.grayed = true;
                    txtOfflineTime.visible = true;
                }
                else
                {
                    item.grayed = false;
                    txtOfflineTime.visible = false;
                }
            }
            // Handlers are set with Set on every render so a reused row replaces its old closures
            // and acts on the memberInfo it now shows.
            child.GetChild("btnQuit").asButton.onClick.Set(() =>
            {
                Singleton<TeamModel>.Instance.SendLeaveTeam();
            });
            child.GetChild("btnKick").asButton.onClick.Set(() =>
            {
                Singleton<TeamModel>.Instance.SendKickTeam(memberInfo.PlayerId, memberInfo.PlayerName);
            });
            child.GetChild("btnChangeLoader").asButton.onClick.Set(() =>
            {
                Singleton<TeamModel>.Instance.SendTransferCaptain(memberInfo.PlayerName, memberInfo.PlayerId);
            });
            child.GetChild("btnApplyCaptain").asButton.onClick.Set(() =>
            {
                Singleton<TeamModel>.Instance.SendApplyCaptain(ulong.Parse(Singleton<HeroModel>.Instance.GetPlayerId()),
                    Singleton<HeroModel>.Instance.GetHeroName());
            });
            child.GetChild("btnFollow").asButton.onClick.Set(() =>
            {
            });
            child.GetChild("btnAddFriend").asButton.onClick.Set(() =>
            {
                Singleton<FriendModel>.Instance.SendAddBestFriend(memberInfo.PlayerName);
            });
            child.GetChild("btnAddLeader").asButton.onClick.Set(() =>
            {
                Singleton<FriendModel>.Instance.SendAddBestFriend(memberInfo.PlayerName);
            });
            child.GetChild("btnLookInfo").asButton.onClick.Set(() => { ClickLookPlayer(memberInfo.PlayerName, memberInfo.PlayerId); });
            child.GetChild("btnLook").asButton.onClick.Set(() => { ClickLookPlayer(memberInfo.PlayerName, memberInfo.PlayerId); });
            child.GetChild("btnFollowTo").asButton.onClick.Set(() => { OnBtnFollowToClick(memberInfo.PlayerId, memberInfo.PlayerName); });

        }
    }

    private void ClickLookPlayer(string playerName, string playerId)
    {
        Singleton<CharModule>.Instance.RequestRoleInfo(playerName, playerId);
    }

    /// <summary>
    /// Toggles the button set of a clicked member row and locks the AI target onto that member's
    /// agent.
    /// </summary>
    private void onClickItem(EventContext context)
    {
        GComponent com = context.data as GComponent;
        if (com != null)
        {
            TeamMemberInfo memberInfo = com.data as TeamMemberInfo;
            Controller contBtn = com.GetController("cBtn");
            // Empty add-slot rows carry no data and are ignored.
            if (memberInfo == null)
            {
                return;
            }

            com.GetController("cFriend").selectedIndex = 0;
            if (Singleton<FriendModel>.Instance.IsBestFriend(memberInfo.PlayerName))
            {
                com.GetController("cFriend").selectedIndex = 1;
            }

            // Clicking the open row again closes it and returns before the lock target is set;
            // clicking another row closes the old one first.
            if (_oldSelectObj != null)
            {
                _oldSelectObj.GetController("cBtn").selectedIndex = 0;
                if (_oldSelectObj == com)
                {
                    _oldSelectObj = null;
                    return;
                }

                _oldSelectObj = null;
            }

            // The hero's own row never opens a button set, but the lock target is still set below.
            if (memberInfo.PlayerName != Singleton<HeroModel>.Instance.GetHeroName())
            {
                _oldSelectObj = com;
                contBtn.selectedIndex = 5;
                com.GetChild("btnLookAt").asButton.onClick.Set(() =>
                {
                    contBtn.selectedIndex = 0;
                    Singleton<ToolManager>.Instance.ShowPlayerTips(memberInfo.Job, memberInfo.Sex, memberInfo.PlayerName, memberInfo.Level, "");
                });
            }

            MonoSingleton<AIManager>.Instance.SetLockTarget(MonoSingleton<CharManager>.Instance.GetAgentByPlayerId(memberInfo.PlayerId));
        }
    }

    /// <summary>
    /// UpdateView runs first; when InitMemberPage then changes the page index, the controller's
    /// onChanged runs UpdateView again for that page.
    /// </summary>
    public override void OnShow(int pageIdx, object obj = null)
    {
        UpdateView();
        InitMemberPage();
    }

    private void OnTimer(float arg1, bool arg2)
    {
        // Nothing is refreshed while the panel is hidden, there is no team, or the hero agent does
        // not exist yet.
        if (!visible || !Singleton<TeamModel>.Instance.HasTeam() ||
            MonoSingleton<CharManager>.Instance.GetHeroAgent() == null)
        {
            return;
        }

        // Each cooldown receives the TeamModule time stamp as its end time, or is stopped when
        // that action is not active.
        if (Singleton<TeamModule>.Instance.GetIsCalled())
        {
            this._btnCalledCD.Update(Singleton<TeamModule>.Instance.lastCalledTime);
        }
        else
        {
            this._btnCalledCD.Stop();
        }

        if (Singleton<TeamModule>.Instance.GetIsFollow())
        {
            this._btnFollowCD.Update(Singleton<TeamModule>.Instance.lastFollowTime);
        }
        else
        {
            this._btnFollowCD.Stop();
        }

        if (Singleton<TeamModule>.Instance.GetIsConvene())
        {
            this._btnConveneCD.Update(Singleton<TeamModule>.Instance.lastConveneTime);
        }
        else
        {
            this._btnConveneCD.Stop();
        }


        // Members on the current page map by position onto the list's first children, so row i is
        // taken with GetChildAt(i).
        List<TeamMemberInfo> members = GetCurShowMembers();

        Vector3 heroPos = MonoSingleton<CharManager>.Instance.GetHeroAgent().GetPos();
        for (int i = 0; i < members.Count; i++)
        {
            TeamMemberInfo info = members[i];
            GComponent item = _listMembers.GetChildAt(i).asCom;
            GTextField txtOfflineTime = item.GetChild("txtOfflineTime").asTextField;
            // A positive ClientRemovalTeamTime shows as a countdown string; otherwise the text is
            // cleared.
            if (info.ClientRemovalTeamTime > 0)
            {
                txtOfflineTime.text = Singleton<TimeManager>.Instance.ConvertSecToTimeStr(info.ClientRemovalTeamTime);
            }
            else
            {
                txtOfflineTime.text = "";
            }

            UpdataHp(info, item);

            GTextField txtTips = item.GetChild("labTips").asTextField;
            txtTips.text = "";
            // The hero's own row shows no distance tip and takes HP from heroData.
            if (Singleton<HeroModel>.Instance.GetHeroName() == info.PlayerName)
            {
                item.GetChild("proHp").asProgress.value = Singleton<HeroModel>.Instance.heroData.GetHpPercent() * 100;
            }
            else
            {
                Entity charEntity = MonoSingleton<CharManager>.Instance.GetAgentByPlayerId(info.PlayerId);
                // With no live entity the row shows the far tip and the stored Hp, and continue
                // skips the distance check.
                if (charEntity == null || charEntity.isDestroy)
                {
                    txtTips.text = LanguageManager.Get("TeamUi_48");
                    item.GetChild("proHp").asProgress.value = info.Hp;
                    continue;
                }

                PlayerPropertyData propertyData =
                    charEntity.GetComponent<ComProperty>().propertyData as PlayerPropertyData;
                item.GetChild("proHp").asProgress.value = propertyData.GetHpPercent() * 100;

                // Members beyond the near threshold get the same tip as members with no entity.
                if (ToolManager.Instance.CalcDistanceSquare(heroPos, charEntity.GetPos()) > near)
                {
                    txtTips.text = LanguageManager.Get("TeamUi_48");
                }
            }
        }
    }

    /// <summary>
    /// With a team size of five or less the whole list is returned; otherwise page 0 gets up to the
    /// first five and page 1 the rest, so seven members on page 1 give GetRange(5, 2).
    /// </summary>
    private List<TeamMemberInfo> GetCurShowMembers()
    {
        List<TeamMemberInfo> membersList = Singleton<TeamModel>.Instance.GetTeamMebs();
        if (membersList == null || membersList.Count == 0)
        {
            return new List<TeamMemberInfo>();
        }

        if (Singleton<TeamModel>.Instance.GetMaxTeamMember() > 5)
        {
            if (_ctMemberPage.selectedIndex == 0)
            {
                return membersList.GetRange(0, Math.Min(5, membersList.Count));
            }


            if (membersList.Count > 5)
            {
                return membersList.GetRange(5, membersList.Count - 5);
            }

            return new List<TeamMemberInfo>();
        }
        else
        {
            return membersList;
        }
    }

    private void UpdateView(object obj = null)
    {
        // All three action buttons start hidden and are shown again below only by team role.
        _btnCalled.visible = false;
        _btnConvene.visible = false;
        _btnFollow.visible = false;

        if (Singleton<TeamModel>.Instance.HasTeam())
        {
            _cUi.selectedIndex = 1;
            TeamInfo team = Singleton<TeamModel>.Instance.GetTeamInfo();
            if (team != null)
            {
                int index = team.TeamTargetIdx;
                // A positive TeamTargetIdx is looked up in TeamDB; Called shows only for the
                // leader when the target has a TypeValue or is the tower dungeon.
                if (index > 0)
                {
                    TeamMeta meta = Singleton<DaoManager>.Instance.Query(DBName.TeamDB, index) as TeamMeta;
                    if (meta != null)
                    {
                        _btnCalled.visible = Singleton<TeamModel>.Instance.IsTeamLeader() &&
                                             (!string.IsNullOrEmpty(meta.TypeValue) || meta.DungeonValue == EnumTeamType.DungeonTower);
                    }
                }

                // The leader gets Convene and the others get Follow, but only when team info is
                // available.
                _btnConvene.visible = Singleton<TeamModel>.Instance.IsTeamLeader();
                _btnFollow.visible = !Singleton<TeamModel>.Instance.IsTeamLeader();
            }

            List<TeamMemberInfo> membersList = Singleton<TeamModel>.Instance.GetTeamMebs();
            int maxTeamMember = Singleton<TeamModel>.Instance.GetMaxTeamMember();

            if (maxTeamMember > 5)
            {
                _ctMembers.selectedIndex = 1;
            }
            else
            {
                _ctMembers.selectedIndex = 0;
            }

            if (membersList != null)
            {
                // The row count includes an empty add slot whenever the current page has room.
                _listMembers.numItems = GetListMemberNum(membersList, maxTeamMember);
            }
        }
        else
        {
            _ctMembers.selectedIndex = 0;
            _cUi.selectedIndex = 0;
        }
    }

    private void InitMemberPage()
    {
        // FindIndex returns -1 when the hero is missing, which keeps page 0; an index of 5 or more
        // selects page 1.
        int mebNum = Singleton<TeamModel>.Instance.GetTeamMebs()
            .FindIndex(x => x.PlayerId == Singleton<HeroModel>.Instance.GetPlayerId());
        _ctMemberPage.selectedIndex = mebNum > 4 ? 1 : 0;
    }

    // 获取列表项数量
    private int GetListMemberNum(List<TeamMemberInfo> membersList, int maxTeamMember)
    {
        // Counts member rows plus one add slot. A five-person team with 3 members gives 4. On a
        // larger team with 6 members, page 0 gives 5 and page 1 gives 2 (member 5 and the add
        // slot). Page 1 gives 1 when there are at most five members, and 5 when the team is full.
        if (membersList != null)
        {
            if (maxTeamMember == 5) //五人组队
            {
                if (membersList.Count >= maxTeamMember)
                {
                    return membersList.Count;
                }

                return membersList.Count + 1;
            }
            else
            {
                if (_ctMemberPage.selectedIndex == 0) //前五人
                {
                    if (membersList.Count > 4)
                    {
                        return 5;
                    }
                    else
                    {
                        return membersList.Count + 1;
                    }
                }
                else //后五人
                {
                    if (membersList.Count <= 5)
                    {
                        return 1;
                    }
                    else
                    {
                        if (membersList.Count >= maxTeamMember)
                        {
                            return 5;
                        }
                        else
                        {
                            return membersList.Count - 4;
                        }
                    }
                }
            }
        }

        return 0;
    }

    public override void OnHide()
    {
    }

    public override void OnEnable()
    {
    }

    public override void OnDisable()
    {
    }


    /// <summary>
    /// Handles the CheckPlayerInfo event by opening the other-player info view, unless the chat tip
    /// view is open or the sex or job is 0.
    /// </summary>
    private void ShowPlayerInfoView(object obj)
    {
        if (obj != null)
        {
            PlayerDetailInfo info = (PlayerDetailInfo)obj;
            if (!MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.ChatTipPlayerView))
            {
                if (info.playerData.GetSex() == 0 || info.playerData.GetJob() == 0)
                {
                    return;
                }

                MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.BagOtherPlayerInfoView, 0, false, info);
            }
        }
    }

    public override void OnAddUIListener()
    {
        Debug.Log("AddTeamDataChange");
        // TeamDataChange re-runs UpdateView so the layout and row count follow team changes.
        AddListener(UIEventType.TeamDataChange, UpdateView);
        AddListener(UIEventType.CheckPlayerInfo, ShowPlayerInfoView);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.TeamDataChange, UpdateView);
        RemoveListener(UIEventType.CheckPlayerInfo, ShowPlayerInfoView);
    }

    /// <summary>
    /// Fills one HP bar in percent. The hero uses heroData and other members use their live entity,
    /// so a GetHpPercent of 0.4 shows 40. Without a live entity the stored Hp is used as it is.
    /// </summary>
    public void UpdataHp(TeamMemberInfo member, GComponent com)
    {
        if (Singleton<HeroModel>.Instance.GetHeroName() == member.PlayerName)
        {
            com.GetChild("proHp").asProgress.value =
                Singleton<HeroModel>.Instance.heroData.GetHpPercent() * 100;
            return;
        }

        Entity charEntity = MonoSingleton<CharManager>.Instance.GetAgentByPlayerId(member.PlayerId);
        if (charEntity != null && !charEntity.isDestroy)
        {
            PlayerPropertyData propertyData = charEntity.GetComponent<ComProperty>().propertyData as PlayerPropertyData;
            com.GetChild("proHp").asProgress.value = propertyData.GetHpPercent() * 100;
        }
        else
        {
            com.GetChild("proHp").asProgress.value = member.Hp;
        }
    }
}

/// <summary>
/// Cooldown overlay for one button: the button's cdText and cdImg children show the remaining
/// seconds and a fill, and clicks are refused until endTime passes.
/// </summary>
class ButtonCD
{
    public GButton btn;
    public GTextField cdText;
    public GImage cdImg;
    public Action action;
    public int maxCD;
    /// <summary>
    /// End of the cooldown in server seconds; Stop sets it to 0, which never blocks a click.
    /// </summary>
    public int endTime;

    public ButtonCD(GButton btn, int maxCD = 30)
    {
        this.btn = btn;
        this.cdText = btn.GetChild("cdText").asTextField;
        this.cdImg = btn.GetChild("cdImg").asImage;
        this.maxCD = maxCD;
        // Uses Add, not Set, so this handler sits beside any others already on the button.
        this.btn.onClick.Add(OnClickCall);
    }

    public void Stop()
    {
        endTime = 0;
        cdImg.visible = false;
        cdText.visible = false;
    }

    public void Update(int endTime)
    {
        this.endTime = endTime;
        // Remaining seconds against server time. With maxCD 180 and 45 seconds left, the fill is 1
        // - 45/180 = 0.75 and the text reads 45, so the image fills up as the cooldown runs out.
        int cd = endTime - Singleton<TimeManager>.Instance.ServerTimeSecInt;
        if (cd > 0)
        {
            cdImg.visible = true;
            cdText.visible = true;
            cdImg.fillAmount = 1 - cd * 1f / (maxCD * 1f);
            cdText.text = cd.ToString();
        }
        else
        {
            // An elapsed or past end time hides the overlay and resets endTime.
            Stop();
        }
    }


    public void OnClick(Action action)
    {
        this.action = action;
    }

    public void OnClickCall()
    {
        // While the cooldown runs, the click only shows a tip; otherwise the stored action runs if
        // one was given.
        if (endTime > Singleton<TimeManager>.Instance.ServerTimeSecInt)
        {
            ToolManager.Instance.ShowLineTip(LanguageManager.Get("TeamUi_35"));
            return;
        }

        this.action?.Invoke();
    }
}
