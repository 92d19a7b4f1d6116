/*
 * Drives the guild information tab: OnCreate binds the generated view parts and click handlers
 * once, and OnShow refreshes every display from GuildModel and related models each time the tab
 * appears. The cBuild controller doubles as the building-tip switch, where index 0 hides the tip
 * and indexes 1 to 4 pick one of the four building buttons. The notice label is edited in place,
 * and edits are checked, trimmed, cut to 50 characters and sent through GuildModule on focus loss
 * or Enter. A ranking request sent in OnShow is answered asynchronously through the RankOnrankAck
 * event, which UpdateRank filters by the same rank id.
 */
using System;
using System.Collections.Generic;
using FairyGUI;

public class GuildInfoPage : UISubViewBase
{
    private MidGuildInfoPage _midGuildInfoPage;
    private CommonGuildFlagView _viewFlag;

    /// <summary>
    /// Tip group inside viewTip, moved under whichever building button cBuild currently selects.
    /// </summary>
    private GGroup _groupAllTip;
    /// <summary>
    /// Ordered so that position i matches cBuild index i + 1 in ChangePage; reordering breaks the
    /// tip placement.
    /// </summary>
    private List<GButton> _btnList;
    private GButton _btnPrayer;
    private GButton _btnDonation;
    private GButton _btnCall;
    private GButton _btnShop;
    private GButton _btnDungeon;
    private GButton _btnCallACBoss;

    public override void OnInitUIMid()
    {
        _midGuildInfoPage = new MidGuildInfoPage(view);
    }

    public override void OnCreate(object obj = null)
    {
        // Set replaces rather than adds handlers, so calling OnCreate again would not stack
        // callbacks.
        _midGuildInfoPage.cBuild.onChanged.Set(ChangePage);

        _viewFlag = new CommonGuildFlagView();
        _viewFlag.Awake(_midGuildInfoPage.viewFalg);

        _midGuildInfoPage.bg.url = "UI/AABigPic/gh_main_bg.png";

        _midGuildInfoPage.viewTip.onClick.Set(OnClickHideTips);
        _groupAllTip = _midGuildInfoPage.viewTip.GetChild("groupAll").asGroup;

        // Order here must stay btnBuild1..4, because ChangePage indexes this list with the same
        // number it casts to a building type.
        _btnList = new List<GButton>()
        {
            _midGuildInfoPage.btnBuild1,_midGuildInfoPage.btnBuild2,
            _midGuildInfoPage.btnBuild3,_midGuildInfoPage.btnBuild4
        };


        _btnPrayer = _midGuildInfoPage.listBtn.GetChild("btnPrayer").asButton;
        _btnPrayer.onClick.Set(OnClickPrayer);
        _btnDonation = _midGuildInfoPage.listBtn.GetChild("btnDonation").asButton;
        _btnDonation.onClick.Set(OnClickDonation);
        _btnCall = _midGuildInfoPage.listBtn.GetChild("btnCall").asButton;
        _btnCall.onClick.Set(OnClickCall);
        // The call button starts hidden, so OnClickCall only runs if something else makes it
        // visible.
        _btnCall.visible = false;
        _btnShop= _midGuildInfoPage.listBtn.GetChild("btnShop").asButton;
        _btnShop.onClick.Set(OnClickShop);
        _btnDungeon = _midGuildInfoPage.listBtn.GetChild("btnDungeon").asButton;
        _btnDungeon.onClick.Set(OnClickDungeon);
        _btnCallACBoss = _midGuildInfoPage.listBtn.GetChild("btnCallACBoss").asButton;
        _btnCallACBoss.onClick.Set(OnClickCallACBoss);

        // Focus loss and Enter both reach ConfirmChangeNotice; _sendedNotice keeps the second
        // trigger from resending the same text.
        _midGuildInfoPage.labNotice.onFocusOut.Set(ConfirmChangeNotice);
        _midGuildInfoPage.labNotice.onKeyDown.Set(ConfirmChangeNotice2);
        _midGuildInfoPage.labNotice.onChanged.Set(OnNoticeEdited);

        _midGuildInfoPage.btnRename.onClick.Set(OnClickRename);
    }

    /// <summary>
    /// Level gate first, then opens the summon panel, refreshes the button and clears its login red
    /// flag so the reminder does not reappear this session.
    /// </summary>
    private void OnClickCallACBoss(EventContext context)
    {
        var ACBossTimeOpenLevel = GlobalDao.GetGlobal().GuildSummonMonsterOpenLv;
        int tmpGuildLevel = GuildModel.Instance.GetGuildLevel();
        // Open only when the guild level is at least the configured level; e.g. open level 5 with
        // guild level 4 shows the tip and stops.
        if (ACBossTimeOpenLevel > tmpGuildLevel)
        {
            ToolManager.Instance.ShowLineTip(LanguageManager.GetFormat("Guild_Tishi_58", ACBossTimeOpenLevel));
            return;
        }
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GuildCallACBossView);
        
        UpdateBtnCallACBoss();
        GuildModel.Instance.SetLoginRed(EnumLoginRedType.CallACBoss, false);
    }

    private void OnClickShop(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GuildMembersManagedPanel, 3, false, 3);
    }

    private void OnClickDungeon(EventContext context)
    {
        // Remind state is updated before UpdateBtnDungeon so the button redraws from the new model
        // state before the panel opens.
        GuildDungeonModel.Instance.SetRemindState(true);
        UpdateBtnDungeon();
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GuildDungeonDetailView);
    }

    /// <summary>
    /// Three checks in order: authority index 1, no call already running, then a confirmation
    /// dialog whose OK sends the request.
    /// </summary>
    private void OnClickCall(EventContext context)
    {
        if (!GuildModel.Instance.IsSelfHaveAuthorityByIndex(1))
        {
            ToolManager.Instance.ShowTipLineByLanguageId("Guild_Tishi_14");
            return;
        }

        if (GuildActivityModule.Instance.IsCallTimeing())
        {
            ToolManager.Instance.ShowTipLineByLanguageId("Guild_Error_242");
            return;
        }

        string desc = LanguageManager.GetFormat("Guild_Tishi_18", 100);

        ToolManager.Instance.ShowCheck(null, desc, () =>
        {
            GuildActivityModule.Instance.SendGuildCall();
        });
    }

    private void OnClickDonation(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GuildActivityDonationView);
    }

    private void OnClickPrayer(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GuildActivityPrayerView);
    }

    /// <summary>
    /// Controller index 0 means no tip, so index - 1 gives -1 and returns; otherwise e.g.
    /// selectedIndex 3 gives 2, which picks _btnList[2] for placement and (GuildBuildMsgType)2 for
    /// the config lookup.
    /// </summary>
    private void ChangePage(EventContext context)
    {
        var index = _midGuildInfoPage.cBuild.selectedIndex;
        index -= 1;
        if (index < 0)
        {
            return;
        }

        _groupAllTip.x = _btnList[index].x;
        // Places the tip 60 pixels below the chosen button's top edge, aligned on its left.
        _groupAllTip.y = _btnList[index].y + 60;

        int pType = index;
        int pLv = GuildModel.Instance.GetGuildBuildLevelByType(pType);
        // The config type depends on the building, so each case below casts to its own meta class;
        // a mismatched or missing config leaves dec and info null.
        var meta = GuildBuildModule.Instance.GetBufidCfg((GuildBuildMsgType) pType, pLv);

        string dec = "";
        string info = "";

        // A building type outside these four cases leaves both texts as empty strings.
        switch ((GuildBuildMsgType)pType)
        {
            case GuildBuildMsgType.Hall:
                var hallMeta = meta as GuildHallMeta;
                dec = (meta as GuildHallMeta)?.Descirbe;
                info = hallMeta?.Information;
                break;
            case GuildBuildMsgType.Meeting:
                var assemblyHallMeta = meta as GuildAssemblyHallMeta;
                dec = (meta as GuildAssemblyHallMeta)?.Descirbe;
                info = assemblyHallMeta?.Information;
                break;
            case GuildBuildMsgType.Hero:
                var valhallaMeta = meta as GuildValhallaMeta;
                dec = (meta as GuildValhallaMeta)?.Descirbe;
                info = valhallaMeta?.Information;
                break;
            case GuildBuildMsgType.Lib:
                var shopMeta = meta as GuildShopMeta;
                dec = (meta as GuildShopMeta)?.Descirbe;
                info = shopMeta?.Information;
                break;
        }

        _midGuildInfoPage.viewTip.GetChild("labDec").asTextField.text = dec;
        _midGuildInfoPage.viewTip.GetChild("labInfo").asTextField.text = info;
    }

    /// <summary>
    /// Resetting cBuild to 0 hides the tip; if this fires onChanged, ChangePage returns at once
    /// because the index becomes -1.
    /// </summary>
    private void OnClickHideTips(EventContext context = null)
    {
        _midGuildInfoPage.cBuild.selectedIndex = 0;
    }

    private void OnClickNotice(EventContext context)
    {
        
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        // Sent first because its answer comes back later through the RankOnrankAck listener, not
        // from this call.
        ReqRankData();
        _viewFlag.Show();
        OnClickHideTips();
        UpdateView();
        UpdateBtnDungeon();
        OnNoticeEdited();
        UpdateBtnRed(null);
        UpdateBtnCallACBoss();
    }

    private void ReqRankData()
    {
        RankingModule.Instance.SendGetCommonRankingReq(20103, 1, 1);
    }

    /// <summary>
    /// Also the GuildMyGuildInfoChange listener, so it must tolerate being called while shown;
    /// missing base data only logs a warning and leaves the old texts.
    /// </summary>
    private void UpdateView(object obj = null)
    {
        var bModel = GuildModel.Instance.GetBaseData();
        if (bModel == null)
        {
            Logger.LogWarning("获取不到公会数据，请检查数据类完整性");
            return;
        }

        _viewFlag.SetData((int) bModel.GetIntValue("flag"), (int) bModel.GetIntValue("flagc"));
        GuildHallDao gConditionDao = Singleton<DaoManager>.Instance.GetDao<GuildHallDao>(DBName.GuildHallDB);

        _midGuildInfoPage.labGuildName.text = bModel.GetStrValue("name");
        _midGuildInfoPage.labLevel.text = bModel.GetIntValue("lvl").ToString();
        _midGuildInfoPage.labGuildId.text = bModel.GetIntValue("id").ToString();
        _midGuildInfoPage.labNotice.text = bModel.GetStrValue("notice");
        _midGuildInfoPage.labLeaderName.text = bModel.GetStrValue("msname");
        // Shown as current/limit, with the limit looked up by guild level; e.g. 25 members at a
        // level whose maximum is 30 gives "25/30".
        _midGuildInfoPage.labMebCount.text =
            $"{GuildModel.Instance.GetMebsCount()}/{gConditionDao.GetMaximumByLevel((int) bModel.GetIntValue("lvl"))}";
        _midGuildInfoPage.labValue.text = bModel.GetIntValue("active").ToString();
        _midGuildInfoPage.labMoney.text = bModel.GetIntValue("fund").ToString();
        _midGuildInfoPage.labRadianceOfKing.text = bModel.GetIntValue("kinggold").ToString();
        _midGuildInfoPage.labBuild.text = bModel.GetIntValue("degree").ToString();
        _midGuildInfoPage.labSeasonScore.text = SeasonModel.Instance.GetGuildSeasonScore().ToString(); //公会赛季积分

        // Each title formats the current level of one building type into the shared Guild_Ui_9
        // text.
        _midGuildInfoPage.btnBuild1.title = LanguageManager.GetFormat("Guild_Ui_9",
            GuildModel.Instance.GetGuildBuildLevelByType((int) GuildBuildMsgType.Hall)
            .ToString());
        _midGuildInfoPage.btnBuild2.title = LanguageManager.GetFormat("Guild_Ui_9",
            GuildModel.Instance.GetGuildBuildLevelByType((int) GuildBuildMsgType.Meeting)
            .ToString());
        _midGuildInfoPage.btnBuild3.title = LanguageManager.GetFormat("Guild_Ui_9",
            GuildModel.Instance.GetGuildBuildLevelByType((int) GuildBuildMsgType.Hero)
            .ToString());
        _midGuildInfoPage.btnBuild4.title = LanguageManager.GetFormat("Guild_Ui_9",
            GuildModel.Instance.GetGuildBuildLevelByType((int) GuildBuildMsgType.Lib)
            .ToString());

        UpdateBtnView();

        bool canEditNotice = false;
        GuildEnumDuty pDuty = GuildModel.Instance.GetMyDuty();
        // Only duty value 0 or VicePresident may edit; for others the notice label stops taking
        // touches and the edit title is hidden.
        if (pDuty == 0 || pDuty == GuildEnumDuty.VicePresident)
        {
            canEditNotice = true;
        }

        _midGuildInfoPage.labNotice.touchable = canEditNotice;
        _midGuildInfoPage.titleEdit.visible = canEditNotice;

        var sysFlag = bModel.GetIntValue("sysflag");
        // sysflag equal to 1 switches ctGuildType to page 1; any other value, including 0, uses
        // page 0.
        var curGuild = sysFlag == 1;
        _midGuildInfoPage.ctGuildType.selectedIndex = curGuild ? 1 : 0;
        _midGuildInfoPage.txtSysTip.text = LanguageManager.Get("Guild_Ui_40");
        _midGuildInfoPage.txtSysTip2.text = LanguageManager.Get("Guild_Ui_41");
    }

    private void UpdateBtnView()
    {
        StartTime();
        OnTimer();
    }

    private void OnTimer()
    {
    }

    private void StartTime()
    {
    }

    public override void OnHide()
    {
        _viewFlag.Hide();
    }

    public override void OnEnable()
    {
    }

    public override void OnDisable()
    {
    }

    private void UpdateRank(object obj = null)
    {
        if (obj == null) return;
        GeneralRankListInfo info = (GeneralRankListInfo) obj;
        // Ranking acks for other boards also reach this listener, so only rank id 20103, the one
        // requested in ReqRankData, is applied.
        if (info.rank_id == 20103)
        {
            // A position of 0 or below shows the Season_23 text instead of a number.
            if (info.my_no > 0)
            {
                _midGuildInfoPage.labRank.text = info.my_no.ToString();
            }
            else
            {
                _midGuildInfoPage.labRank.text = LanguageManager.Get("Season_23");
            }
        }
    }

    /// <summary>
    /// Picks the dungeon button's reminder state: page 2 with a count when the remaining-time red
    /// is on, else page 1 for the challenge red, else page 0.
    /// </summary>
    private void UpdateBtnDungeon()
    {
        var ctRemind = _btnDungeon.GetController("ctRemind");
        var TimeText = _btnDungeon.GetChild("txtRemindTime").asTextField;
        var TimesText = _btnDungeon.GetChild("txtRemainTime").asTextField;
        var isRemainTimeRed = GuildDungeonModel.Instance.GetRemainTimeRed();
        var isChallengeRed = GuildDungeonModel.Instance.GetChallengeRed();
        var RemainTimes = GuildDungeonModel.Instance.GetRemainTimes();
        int OpenLv = GlobalDao.GetGlobal().GuildDupOpenLv;
        int tmpGuildLevel = GuildModel.Instance.GetGuildLevel();
        // Below the open level the reminder is cleared and the remaining-times text is left
        // untouched.
        if (tmpGuildLevel < OpenLv)
        {
            ctRemind.selectedIndex = 0;
            return;
        }

        if (isRemainTimeRed)
        {
            ctRemind.selectedIndex = 2;
            TimeText.text = RemainTimes.ToString();
        }
        else if (isChallengeRed)
        {
            ctRemind.selectedIndex = 1;
        }
        else
        {
            ctRemind.selectedIndex = 0;
        }

        TimesText.text = LanguageManager.GetFormat("GuildDungeon_25", RemainTimes);
    }

    /// <summary>
    /// Same layout as the dungeon button but without a level check or challenge page, so only page
    /// 2 or page 0 is used.
    /// </summary>
    private void UpdateBtnCallACBoss()
    {
        var ctRemind = _btnCallACBoss.GetController("ctRemind");
        var TimeText = _btnCallACBoss.GetChild("txtRemindTime").asTextField;
        var TimesText = _btnCallACBoss.GetChild("txtRemainTime").asTextField;
        var isRemainTimeRed = GuildModel.Instance.HasCallACBossRed();
        var RemainTimes = GuildModel.Instance.GetCallACBossRemainTimes();

        if (isRemainTimeRed)
        {
            ctRemind.selectedIndex = 2;
            TimeText.text = RemainTimes.ToString();
        }
        else
        {
            ctRemind.selectedIndex = 0;
        }

        TimesText.text = LanguageManager.GetFormat("GuildDungeon_25", RemainTimes);
    }

    /// <summary>
    /// Runs on focus loss and on Enter; the order is cooldown check, trim, length cut, duplicate
    /// check, sensitive-word check, then send.
    /// </summary>
    private void ConfirmChangeNotice()
    {
        var gData = GuildModel.Instance.GetBaseData();
        var oldNotice = gData.GetStrValue("notice");
        var changeTime = (int)gData.GetIntValue("ctime");

        // A notice changed less than 259200 seconds ago reverts the label; e.g. changed at T and
        // now T + 100000 shows the countdown to T + 259200.
        if ((TimeManager.Instance.ServerTimeSecInt - changeTime) < 259200)
        {
            _midGuildInfoPage.labNotice.text = oldNotice;
            
            string str = LanguageManager.GetFormat("Guild_Ui_35", TimeManager.Instance.GetCountdownTime(changeTime + 259200));
            ToolManager.Instance.ShowLineTip(str);
            return;
        }

        _midGuildInfoPage.labNotice.text = ToolManager.Instance.GetTrimedString(_midGuildInfoPage.labNotice.text);

        // Truncate runs after trimming so leading or trailing spaces do not count toward the
        // 50-character limit.
        Truncate();

        // Skips unchanged text and text already sent, which stops a second send while the server
        // has not yet updated the stored notice.
        if (_midGuildInfoPage.labNotice.text.Equals(oldNotice) || _midGuildInfoPage.labNotice.text.Equals(_sendedNotice))
        {
            return;
        }
        
        if (ToolManager.Instance.IsContainsSensitiveWord(_midGuildInfoPage.labNotice.text))
        {
            return;
        }

        // Recorded before sending so a following focus-out with the same text is ignored.
        _sendedNotice = _midGuildInfoPage.labNotice.text;
        GuildModule.Instance.SendChangeNotice(_midGuildInfoPage.labNotice.text);
    }

    private void ConfirmChangeNotice2(EventContext context)
    {
        var evt = (InputEvent)context.data;
        // Both the main Return key and the keypad Enter confirm the edit; other keys only edit
        // text.
        if (evt.keyCode == UnityEngine.KeyCode.Return || (int)evt.keyCode == (int)UnityEngine.KeyCode.KeypadEnter)
        {
            ConfirmChangeNotice();
        }
    }

    private void OnNoticeEdited()
    {
        // Remaining characters out of 50; it can go negative here while typing, since only
        // Truncate clamps it.
        var count = 50 - _midGuildInfoPage.labNotice.text.Length;
        _midGuildInfoPage.titleEdit.title = LanguageManager.GetFormat("Guild_Tishi_43", count);
    }

    private void Truncate()
    {
        // e.g. 53 characters gives -3, so a tip is shown, the text is cut to its first 50
        // characters and the counter shows 0.
        var count = 50 - _midGuildInfoPage.labNotice.text.Length;
        if (count < 0)
        {
            ToolManager.Instance.ShowTipLineByLanguageId("Guild_Tishi_44");
            var str = _midGuildInfoPage.labNotice.text.Substring(0, 50);
            _midGuildInfoPage.labNotice.text = str;
            count = 0;
        }

        _midGuildInfoPage.titleEdit.title = LanguageManager.GetFormat("Guild_Tishi_43", count);
    }

    /// <summary>
    /// Last notice text passed to SendChangeNotice; null until the first send on this page.
    /// </summary>
    private string _sendedNotice;
    /// <summary>
    /// Each listener added here is removed in OnRemoveUIListener with the same handler, so the pair
    /// must stay in step.
    /// </summary>
    public override void OnAddUIListener()
    {
        AddListener(UIEventType.GuildMyGuildInfoChange, UpdateView);
        AddListener(UIEventType.RankOnrankAck, UpdateRank);
        AddListener(UIEventType.UpdateGuildInfoPageRed, UpdateBtnRed);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.GuildMyGuildInfoChange, UpdateView);
        RemoveListener(UIEventType.RankOnrankAck, UpdateRank);
        RemoveListener(UIEventType.UpdateGuildInfoPageRed, UpdateBtnRed);
    }

    /// <summary>
    /// Ignores its argument, which lets OnShow call it with null and the UpdateGuildInfoPageRed
    /// event reuse it.
    /// </summary>
    private void UpdateBtnRed(object obj)
    {
        RedManager.Instance.SetBtnRedPointState(_btnPrayer, GuildModel.Instance.HasPrayerRed(), 40, 10);
        RedManager.Instance.SetBtnRedPointState(_btnDonation, GuildModel.Instance.HasDonationRed(), 40, 10);
    }

    /// <summary>
    /// Only the president may rename, and only once the server time has reached the next allowed
    /// rename time.
    /// </summary>
    private void OnClickRename(EventContext context)
    {
        if (!GuildModel.Instance.IsGuildPresident())
        {
            ToolManager.Instance.ShowTipLineByLanguageId("Guild_Tishi_71");
            return;
        }

        int pNextTime = GuildModel.Instance.GetNextGuildRenameTime();
        // e.g. next time 1000 seconds ahead gives a positive difference, so the countdown tip is
        // shown and the panel stays closed.
        if (pNextTime - TimeManager.Instance.ServerTimeSecInt > 0)
        {
            string pTips =
                LanguageManager.GetFormat("Guild_Tishi_76", TimeManager.Instance.GetCountdownTime(pNextTime));
            ToolManager.Instance.ShowLineTip(pTips);
            return;
        }
        
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GuildRenameView);
    }
}
