/*
 * Pops up a single team invitation with a countdown of 30 timer ticks on its cancel button. OnShow
 * builds a title from the captain's name. When the team's target resolves to a dungeon, it also
 * writes a line with that dungeon's remaining reward count and starts a repeating timer. OK
 * applies to the team if the hero is alive, cancel acknowledges the invitation and sets
 * isIgnoreInvite for a while, and running out of time drops the invitation. Each of these paths
 * ends in Hide, and OnHide then removes a still-held invitation from the list, broadcasts
 * TeamBeInviteListChange, stops the timer and restores the button label.
 */
using FairyGUI;

public class TeamInvitePanel : UIPanelBase {
    private MidTeamInvitePanel _uiMid;
    private TeamInfo _teamInfo;
    private Timer _timer;
    private int leftTime;

    public override void OnInitUIMid() {
        _uiMid = new MidTeamInvitePanel(view);
    }

    public override void OnCreate(object obj = null) {
        _uiMid.btnOk.onClick.Set(OnClickOkBtn);
        _uiMid.btnCancel.onClick.Set(OnClickCanelBtn);
    }

    private void OnClickCanelBtn(EventContext context)
    {
        if (_teamInfo != null) {
            Singleton<TeamModel>.Instance.SendInviteTeamAck((uint)_teamInfo.Id);
            Singleton<TeamModel>.Instance.RemoveBeinviteById(_teamInfo.Id);
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TeamBeInviteListChange);
            // The flag is set at once and cleared by a callback that DelayDoByTime runs after the
            // 180 passed to it.
            Singleton<TeamModel>.Instance.isIgnoreInvite = true;
            Singleton<TimeManager>.Instance.DelayDoByTime(180,
                () => { Singleton<TeamModel>.Instance.isIgnoreInvite = false; });
        }

        Hide();
    }

    private void OnClickOkBtn(EventContext context) {
        Entity hero = MonoSingleton<CharManager>.Instance.GetHeroAgent();
        // With no live hero the click does nothing and the panel stays open; a dead hero gets a
        // line tip instead.
        if (hero == null || hero.isDestroy) return;
        ComHero comHero = hero.GetComponent<ComHero>();
        if (comHero.IsDeadOrDeadState()) {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("TeamRecruit_5"));
            return;
        }
        if (_teamInfo != null) {
            Singleton<TeamModel>.Instance.SendApplyTeam((uint)_teamInfo.Id);
            Singleton<TeamModel>.Instance.RemoveBeinviteById(_teamInfo.Id);
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TeamBeInviteListChange);
        }
        Hide();
    }
    public override void OnShow(int pageIdx, object obj = null) {
        leftTime = 30;

        if (obj != null) {
            _teamInfo = (TeamInfo)obj;
            var distanceMeta = Singleton<DaoManager>.Instance.Query(DBName.TeamDB, _teamInfo.TeamTargetIdx) as TeamMeta;
            if (distanceMeta != null) {
                var teamCaptain = "";
                if (null != _teamInfo.MemberList) {
                    for (int i = 0; i < _teamInfo.MemberList.Count; i++) {
                        var meb = _teamInfo.MemberList[i];
                        // The last member with Captain 1 wins; if there is none, the title is
                        // formatted with an empty name.
                        if (meb.Captain == 1) {
                            teamCaptain = meb.PlayerName;
                        }
                    }
                }
                _uiMid.txtTitle.text = string.Format(LanguageManager.Get("TeamRecruit_1"),teamCaptain);
            }
            var dungeonValue = 0;
            // TypeValue, when not empty, is parsed as the DuplicateDB id; DungeonTower targets
            // instead take the current season stage's BloodDupId.
            if (!string.IsNullOrEmpty(distanceMeta.TypeValue)) {
                dungeonValue =int.Parse(distanceMeta.TypeValue);
            }
            if (distanceMeta.DungeonValue == EnumTeamType.DungeonTower) {
                dungeonValue = Singleton<SeasonModel>.Instance.GetCurStageMeta().BloodDupId;
            }
            // An id of zero writes no content line and starts no timer, so the invitation then
            // waits without a countdown.
            if(dungeonValue!=0)
            {
                var duplicateMeta = Singleton<DaoManager>.Instance.Query(DBName.DuplicateDB, dungeonValue) as DuplicateMeta;
                var maxCount = Singleton<DungeonModel>.Instance.GetMaxRewardCountById(duplicateMeta.DuplicateId);
                var curCount = Singleton<DungeonModel>.Instance.GetCurRewardCountById(duplicateMeta.DuplicateId);
                // Clamped so a used-up count shows 0, e.g. max 3 and current 5 give 0 rather than
                // -2.
                var leftCount = System.Math.Max(0, maxCount - curCount);
                _uiMid.txtContent.text = string.Format(LanguageManager.Get("TeamRecruit_2"), duplicateMeta.Title, duplicateMeta.LimitLevel, leftCount, maxCount);
                _timer = Singleton<TimeManager>.Instance.StartTimer(0, 1, OnTimer, true);
            }
        }
    }

    private void OnTimer(float arg1, bool arg2)
    {
        // Starting from 30, the first tick shows 29 and the thirtieth tick reaches 0, which stops
        // the timer, drops the invitation and hides the panel.
        leftTime--;
        if (leftTime > 0) {
            _uiMid.btnCancel.title = string.Format(LanguageManager.Get("TeamRecruit_3"), leftTime);
        }
        else
        {
            if (_timer != null) {
                _timer.Stop();
                _timer = null;
                Singleton<TeamModel>.Instance.RemoveBeinviteById(_teamInfo.Id);
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TeamBeInviteListChange);
                Hide();
            }
        }
    }

    public override void OnHide()
    {
        if (_teamInfo != null) {
            Singleton<TeamModel>.Instance.RemoveBeinviteById(_teamInfo.Id);
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TeamBeInviteListChange);
        }
        _teamInfo = null;
        if (_timer != null) {
            _timer.Stop();
            _timer = null;
        }
         _uiMid.btnCancel.title = LanguageManager.Get("TeamRecruit_4");
    }
}
