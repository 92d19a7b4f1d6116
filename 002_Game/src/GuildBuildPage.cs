/*
 * Shows a guild building page whose tab is picked by the BuildIndex controller: the Hall tab uses
 * only the shared panel, while the Meeting, Hero and Lib tabs also show a sub view built in
 * OnCreate. OnShow picks the start tab and calls ChangePage, which checks the guild level for the
 * tab, swaps the sub view and calls UpdateBuildInfo. UpdateBuildInfo reads the building's level
 * from GuildModel, loads the current and next level rows, and fills costs, progress and the cMax
 * state. While a build is under way it starts a half-second countdown timer, which is released in
 * OnRemoveUIListener together with the listeners.
 */
using FairyGUI;
using Google.Protobuf.Collections;
using System.Collections.Generic;
using UnityEngine;
using Module.Guild;

/// <summary>
/// 公会建筑界面
/// </summary>
public class GuildBuildPage : UISubViewBase
{
    /// <summary>
    /// Tab currently shown; it is cast straight from the BuildIndex controller's selected index, so
    /// its integer value equals that index, and OnDisable resets it to Hall.
    /// </summary>
    private GuildBuildMsgType _pageType;

    /// <summary>
    /// Upgrade state set in UpdateBuildInfo: 0 when a next level exists and no build runs, 1 when
    /// there is no next level, 2 while a build is running (BuildState 1).
    /// </summary>
    private Controller _cMax;
    private Controller _buildIndex;
    private GObject _buildIcon;
    private GObject _labGuildLevel;
    private GObject _buildName;
    private GObject _labBuildDec;
    private GObject _labBuildTitle;
    private GObject _buildLvlText;
    private GObject _costRadiance;
    private GObject _costCashText;
    private GObject _labCD;
    private GLoader _viewMainBg;
    private GProgressBar _buildProgress;
    private GObject _btnUpGrade;
    private GImage _redBuff;
    private GImage _redSkill;
    /// <summary>
    /// Build record for the current tab, refreshed by each UpdateBuildInfo; when it is null, level
    /// 1 is assumed and no countdown runs.
    /// </summary>
    private GuildBuildInfo _buildInfo;
    /// <summary>
    /// Countdown timer from StartTime; StopTime stops and clears it.
    /// </summary>
    private Timer _timer;
    private GList _listCondition;
    private GLabel _labHall;
    private GLabel _labRadiance;
    private GTextField _hallLvText;

    /// <summary>
    /// Sub views per tab; only Meeting, Hero and Lib are added, so Hall has no entry and the
    /// ContainsKey checks skip it.
    /// </summary>
    private Dictionary<GuildBuildMsgType, UIViewBase> _pages = new Dictionary<GuildBuildMsgType, UIViewBase>();

    public override void OnCreate(object obj = null)
    {
        view.GetChild("viewMainBg").asLoader.url = "UI/AABigPic/bg_bjt_zs.png";
        view.GetChild("imgBg2").asLoader.url = "UI/AABigPic/bg_zbk.png";

        _cMax = view.GetController("cMax");
        _buildIndex = view.GetController("BuildIndex");
        // ChangePage runs when this controller's selection changes, so selecting a tab is enough
        // to refresh the page.
        _buildIndex.onChanged.Set(ChangePage);

        _buildIcon = view.GetChild("BuildIcon");
        _labGuildLevel = view.GetChild("labGuildLevel");
        _buildName = view.GetChild("BuildName");
        _labBuildDec = view.GetChild("rollText").asCom.GetChild("title");
        _listCondition = view.GetChild("listCondition").asList;
        // The cost rows live inside listCondition; their value fields are cached here so
        // UpdateBuildInfo only has to set text.
        _labHall = _listCondition.GetChild("labHall").asLabel;
        _hallLvText = _labHall.GetChild("txtValue").asTextField;
        _labBuildTitle = _listCondition.GetChild("labBuild").asLabel.GetChild("title").asTextField;
        _buildLvlText = _listCondition.GetChild("labBuild").asLabel.GetChild("txtValue").asTextField;
        _labRadiance = _listCondition.GetChild("labRadiance").asLabel;
        _costRadiance = _labRadiance.GetChild("txtValue").asTextField;
        _costCashText = _listCondition.GetChild("labFund").asLabel.GetChild("txtValue").asTextField;

        _labCD = view.GetChild("labCD");
        _viewMainBg = view.GetChild("viewMainBg").asLoader;
        _viewMainBg.url = "UI/AABigPic/bg_bjt_zs.png";
        view.GetChild("imgBg2").asLoader.url = "UI/AABigPic/bg_zbk.png";
        _buildProgress = view.GetChild("BuildProgressBar").asProgress;
        _btnUpGrade = view.GetChild("BtnUpGrade");
        _btnUpGrade.onClick.Set(OnClickUpgrade);

        _redBuff = view.GetChild("redBuff").asImage;
        _redSkill = view.GetChild("redSkill").asImage;

        // Each sub view is awakened once against its own child component with this page as owner;
        // ChangePage then only toggles Show and Hide.
        _pages[GuildBuildMsgType.Meeting] = new GuildChamberView();
        _pages[GuildBuildMsgType.Meeting].Awake(view.GetChild("viewChamber").asCom, this);
        _pages[GuildBuildMsgType.Hero] = new GuildValhallaView();
        _pages[GuildBuildMsgType.Hero].Awake(view.GetChild("viewValhalla").asCom, this);
        _pages[GuildBuildMsgType.Lib] = new GuildMuseumView();
        _pages[GuildBuildMsgType.Lib].Awake(view.GetChild("viewMuseum").asCom, this);
    }

    public void OnBuildIndexChange(int index)
    {

    }

    public void OnGuildMoneyChange(PropertyData.Property property)
    {
    }

    public void ChangePage()
    {
        // The old tab's sub view is hidden first; Hall has none.
        if (_pages.ContainsKey(_pageType))
        {
            _pages[_pageType].Hide();
        }

        int guildLv = Singleton<GuildModel>.Instance.GetGuildLevel();

        // _pageType is updated before the level check, so on a refused switch it already names the
        // refused tab.
        _pageType = (GuildBuildMsgType)_buildIndex.selectedIndex;

        switch (_pageType)
        {
            case GuildBuildMsgType.Meeting:
                // Each gated tab compares the guild level with NeedGuildHallLv from its level 1
                // row; for example a row needing 3 blocks the tab while the guild is level 2.
                GuildAssemblyHallMeta metaAssembly = Singleton<DaoManager>.Instance.Query(DBName.GuildAssemblyHallDB, 1) as GuildAssemblyHallMeta;
                if (guildLv < metaAssembly.NeedGuildHallLv)
                {
                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("Guild_Tishi_49", metaAssembly.NeedGuildHallLv));
                    // Putting the controller back on previousIndex restores the tab the player
                    // came from, and the return skips showing and refreshing.
                    _buildIndex.selectedIndex = _buildIndex.previousIndex;
                    return;
                }
                break;
            case GuildBuildMsgType.Hero:
                GuildValhallaMeta metaValhalla = Singleton<DaoManager>.Instance.Query(DBName.GuildValhallaDB, 1) as GuildValhallaMeta;
                if (guildLv < metaValhalla.NeedGuildHallLv)
                {
                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("Guild_Tishi_49", metaValhalla.NeedGuildHallLv));
                    _buildIndex.selectedIndex = _buildIndex.previousIndex;
                    return;
                }
                break;
            case GuildBuildMsgType.Lib:
                GuildShopMeta metaMuseum = Singleton<DaoManager>.Instance.Query(DBName.GuildShopDB, 1) as GuildShopMeta;
                if (guildLv < metaMuseum.NeedGuildHallLv)
                {
                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("Guild_Tishi_49", metaMuseum.NeedGuildHallLv));
                    _buildIndex.selectedIndex = _buildIndex.previousIndex;
                    return;
                }
                break;
            default:
                break;
        }
        if (_pages.ContainsKey(_pageType))
        {
            _pages[_pageType].Show();
        }

        // Red dots are re-read on every accepted tab switch.
        _redSkill.visible = Singleton<GuildModel>.Instance.IsLearnSkillRed();
        _redBuff.visible = Singleton<GuildModel>.Instance.IsBuffBuyRed();

        UpdateBuildInfo();
    }

    public override void OnDisable()
    {
        base.OnDisable();
        if (_pageType != GuildBuildMsgType.Hall)
        {
            _pages[_pageType].Hide();
        }

        _pageType = GuildBuildMsgType.Hall;
    }

    /// <summary>
    /// The obj parameter lets this method also serve as the GuildMyGuildInfoChange listener; its
    /// value is not used.
    /// </summary>
    public void UpdateBuildInfo(object obj = null)
    {
        _buildInfo = Singleton<GuildModel>.Instance.GetGuildBuildInfoByType(_pageType);
        // With no build record the building is treated as level 1.
        int buildLv = 1;
        if (_buildInfo != null)
        {
            buildLv = _buildInfo.BuildLv;
        }


        IMeta guildBuildMeta = null;
        // Row for buildLv + 1; when it is null the building is at its last level, and the else
        // branches below are taken.
        IMeta guildBuildMetaNext = null;

        GuildValhallaDao guildValhallaDao = Singleton<DaoManager>.Instance.GetDao<GuildValhallaDao>(DBName.GuildValhallaDB);
        long costCash = 0;
        long costKing = 0;


        switch (_pageType)
        {
            case GuildBuildMsgType.Hall:
                guildBuildMeta = Singleton<GuildModel>.Instance.GetHallInfoByLvl(buildLv);
                guildBuildMetaNext = Singleton<GuildModel>.Instance.GetHallInfoByLvl(buildLv + 1);
                // When a next level exists, costs, required hall level and progress max come from
                // that next row, so a level 3 building shows the level 4 costs.
                if (guildBuildMetaNext != null)
                {
                    GuildHallMeta tmpMeta = guildBuildMetaNext as GuildHallMeta;
                    costCash = tmpMeta.CostFund;
                    costKing = tmpMeta.CostKing;
                    _buildProgress.max = tmpMeta.NeedBuildDegree;
                }
                else
                {
                    // At the last level the current row supplies the values, and its Preview text
                    // fills the description.
                    GuildHallMeta tmpMeta = guildBuildMeta as GuildHallMeta;
                    costCash = tmpMeta.CostFund;
                    costKing = tmpMeta.CostKing;
                    _labBuildDec.text = tmpMeta.Preview;
                    _buildProgress.max = tmpMeta.NeedBuildDegree;
                }
                break;
            case GuildBuildMsgType.Meeting:
                guildBuildMeta = Singleton<DaoManager>.Instance.Query(DBName.GuildAssemblyHallDB, buildLv);
                guildBuildMetaNext = Singleton<DaoManager>.Instance.Query(DBName.GuildAssemblyHallDB, buildLv + 1, false);
                if (guildBuildMetaNext != null)
                {
                    GuildAssemblyHallMeta tmpMeta = guildBuildMetaNext as GuildAssemblyHallMeta;
                    // Non-hall buildings show the guild hall level that the shown row requires.
                    _hallLvText.text = tmpMeta.NeedGuildHallLv.ToString();
                    costCash = tmpMeta.CostFund;
                    costKing = tmpMeta.CostKing;
                    _buildProgress.max = tmpMeta.NeedBuildDegree;
                }
                else
                {
                    GuildAssemblyHallMeta tmpMeta = guildBuildMeta as GuildAssemblyHallMeta;
                    _hallLvText.text = tmpMeta.NeedGuildHallLv.ToString();
                    costCash = tmpMeta.CostFund;
                    costKing = tmpMeta.CostKing;
                    _labBuildDec.text = tmpMeta.Preview;
                    _buildProgress.max = tmpMeta.NeedBuildDegree;
                }
                break;
            case GuildBuildMsgType.Hero:
                guildBuildMeta = Singleton<DaoManager>.Instance.Query(DBName.GuildValhallaDB, buildLv);
                guildBuildMetaNext = Singleton<DaoManager>.Instance.Query(DBName.GuildValhallaDB, buildLv + 1, false);
                if (guildBuildMetaNext != null)
                {
                    GuildValhallaMeta tmpMeta = guildBuildMetaNext as GuildValhallaMeta;
                    _hallLvText.text = tmpMeta.NeedGuildHallLv.ToString();
                    costCash = tmpMeta.CostFund;
                    costKing = tmpMeta.CostKing;
                    _buildProgress.max = tmpMeta.NeedBuildDegree;
                }
                else
                {
                    GuildValhallaMeta tmpMeta = guildBuildMeta as GuildValhallaMeta;
                    _hallLvText.text = tmpMeta.NeedGuildHallLv.ToString();
                    costCash = tmpMeta.CostFund;
                    costKing = tmpMeta.CostKing;
                    _labBuildDec.text = tmpMeta.Preview;
                    _buildProgress.max = tmpMeta.NeedBuildDegree;
                }
                break;
            case GuildBuildMsgType.Lib:
                guildBuildMeta = Singleton<GuildModel>.Instance.GetMuseumInfoByLvl(buildLv);
                guildBuildMetaNext = Singleton<GuildModel>.Instance.GetMuseumInfoByLvl(buildLv + 1);

                if (guildBuildMetaNext != null)
                {
                    GuildShopMeta tmpMeta = guildBuildMetaNext as GuildShopMeta;
                    _hallLvText.text = tmpMeta.NeedGuildHallLv.ToString();
                    costCash = tmpMeta.CostFund;
                    costKing = tmpMeta.CostKing;
                    _buildProgress.max = tmpMeta.NeedBuildDegree;
                }
                else
                {
                    GuildShopMeta tmpMeta = guildBuildMeta as GuildShopMeta;
                    _hallLvText.text = tmpMeta.NeedGuildHallLv.ToString();
                    costCash = tmpMeta.CostFund;
                    costKing = tmpMeta.CostKing;
                    _labBuildDec.text = tmpMeta.Preview;
                    _buildProgress.max = tmpMeta.NeedBuildDegree;
                }
                break;
            default:
                break;
        }

        // The hall-level row is hidden on the Hall tab, whose case sets no value for it.
        _labHall.visible = _pageType != GuildBuildMsgType.Hall;

        _labGuildLevel.text = buildLv.ToString();
        _buildLvlText.text = buildLv.ToString();

        // Name keys are 1-based: tab index 0 reads Guild_Build_Name_1, index 2 reads
        // Guild_Build_Name_3.
        _buildName.text = LanguageManager.Get("Guild_Build_Name_" + ((int)_pageType + 1));


        _labBuildTitle.text = LanguageManager.Get("Guild_Build_Name_" + ((int)_pageType + 1)) + LanguageManager.Get("Guild_Ui_10");

        if (guildBuildMetaNext != null)
        {
            // Each cost gets one color when the guild holds at least that amount and the other
            // color when it falls short.
            string cashColor = Singleton<GuildModel>.Instance.GetGuildFund() >= costCash ? "628d3e" : "a73939";
            string kingColor = Singleton<GuildModel>.Instance.GetGuildRadiance() >= costKing ? "628d3e" : "a73939";
            _costCashText.text = Singleton<ToolManager>.Instance.GetColorStr(costCash.ToString(), cashColor);
            _costRadiance.text = Singleton<ToolManager>.Instance.GetColorStr(costKing.ToString(), kingColor);

            _buildProgress.value = Singleton<GuildModel>.Instance.GetGuildBuildValue();


            // BuildState 1 means a build is running: the page goes to state 2 and starts the
            // countdown; both paths return so the max-level state below is not applied.
            if (_buildInfo != null && _buildInfo.BuildState == 1)
            {
                _cMax.selectedIndex = 2;
                StartTime();
                return;
            }
            else
            {
                _cMax.selectedIndex = 0;
                return;
            }
        }
        // Max-level path: costs still come from the current row, and cMax goes to 1.
        string cash = Singleton<GuildModel>.Instance.GetGuildFund() >= costCash ? "628d3e" : "a73939";
        string king = Singleton<GuildModel>.Instance.GetGuildRadiance() >= costKing ? "628d3e" : "a73939";
        _costCashText.text = Singleton<ToolManager>.Instance.GetColorStr(costCash.ToString(), cash);
        _costRadiance.text = Singleton<ToolManager>.Instance.GetColorStr(costKing.ToString(), king);

        _buildProgress.value = Singleton<GuildModel>.Instance.GetGuildBuildValue();
        _cMax.selectedIndex = 1;


    }

    public void OnClickUpgrade()
    {
        // Sends the tab's integer value as the building type; nothing on the page changes here.
        Singleton<GuildBuildModule>.Instance.SendBuildUpLv((int)_pageType);
    }

    public override void OnShow(object obj = null)
    {
        // The start tab comes from an int argument, else from the uiState string in GameData
        // parsed as an int, else tab 0.
        if (obj != null && obj is int)
        {
            int index = (int)obj;
            _buildIndex.selectedIndex = index;
        }
        else if (obj is GameData goData && goData.HaveKey("uiState"))
        {
            _buildIndex.selectedIndex = int.Parse((string)goData["uiState"]);
        }
        else
        {
            _buildIndex.selectedIndex = 0;
        }

        // Called directly so the page is refreshed even when the selected index did not change.
        ChangePage();

        // The upgrade button follows GuildModel's authority check for index 6.
        _btnUpGrade.enabled = Singleton<GuildModel>.Instance.IsSelfHaveAuthorityByIndex(6);

        _redBuff.visible = Singleton<GuildModel>.Instance.IsBuffBuyRed();

    }
    #region  时间

    /// <summary>
    /// With isTween the bar animates to the value over 0.5 seconds, otherwise it jumps there.
    /// </summary>
    public void SetBuildProgressValue(int value, bool isTween)
    {
        if (isTween)
        {
            _buildProgress.asProgress.TweenValue(value, 0.5f);
        }
        else
        {
            _buildProgress.asProgress.value = value;
        }
    }

    public void StartTime()
    {
        // A running timer is stopped first, so repeated calls never leave two timers ticking.
        StopTime();
        _timer = Singleton<TimeManager>.Instance.StartTimer(0, 0.5f, OnTimer);
        _timer.Start();
        // Called once right away so the label is filled before the first tick.
        OnTimer();
    }

    public void StopTime()
    {
        if (_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }
    }

    public void OnTimer(float time = 0, bool isFinish = false)
    {
        // The label updates only while the cached build record says a build is running, with
        // BuildTime as the countdown target.
        if (_buildInfo != null && _buildInfo.BuildState == 1)
        {
            _labCD.text = LanguageManager.Get("Guild_Ui_11") + Singleton<TimeManager>.Instance.GetCountdownTime(_buildInfo.BuildTime, false);
        }
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.GuildMyGuildInfoChange, UpdateBuildInfo);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(1130, OnGuildMoneyChange);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.GuildMyGuildInfoChange, UpdateBuildInfo);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(1130, OnGuildMoneyChange);
        // The timer is stopped together with the listeners so it does not tick after the page lets
        // go of them.
        StopTime();
    }
    #endregion
}
