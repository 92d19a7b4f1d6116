/*
 * Shows the championship entry panel: the open weekdays, the season, the server zone groups, the
 * top-three weekly ranking, and a countdown to the next preparation window. OnShow loads the
 * control config, builds the texts, resets the ranking to three empty rows, and requests ranking
 * 20301; the RankOnrankAck reply fills those rows through UpdateRank. OnUpdate refreshes the
 * countdown at most every 0.5 seconds through OnTimer and GetTimeSec. GetTimeSec also sets
 * _isLimitOpen, which OnClickEnter checks, so whether entry is allowed depends on the countdown
 * having been computed.
 */
using System;
using FairyGUI;
using System.Collections.Generic;

public class ChampionshipsView : UIPanelBase
{
    private MidChampionshipsView _uiMid;
    private CommmonBgCom _commmonBgCom;
    private bool _isLimitOpen;
    /// <summary>
    /// Server time of the last countdown refresh, used to limit refreshes to one every 0.5 seconds.
    /// </summary>
    private double _lastUpdataTime;
    private List<RankDataInfo> _weekRankData=new List<RankDataInfo>();
    /// <summary>
    /// This stays null until OnShow runs; while it is null, GetTimeSec returns 0.
    /// </summary>
    private ChampionshipCtrlMeta _controlMeta;
    public override void OnInitUIMid()
    {
        _uiMid = new MidChampionshipsView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        _commmonBgCom = _uiMid.imgBg as CommmonBgCom;
        _commmonBgCom.Init(this, "");
        _commmonBgCom.InitBtnClose();
        _uiMid.btnEnter.onClick.Add(OnClickEnter);
        _uiMid.btnRank.onClick.Add(OnClickRank);
        _uiMid.btnTips.onClick.Add(OnClickTips);
        
        _uiMid.imgBg2.url= "UI/AABigPic/championBg.png";
        _uiMid.weekList.itemRenderer = OnRankItemRander;
        
        _uiMid.btnWatch.onClick.Set(OnClickWatch);
    }

    private void OnClickWatch(EventContext context)
    {
        // Watching is allowed only for stages after PK2 in the enum's order.
        if (Singleton<ChampionshipsModel>.Instance.GetCurChampionshipStage() <= EnumChampionStage.PK2)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Championships_14"));
            return;
        }
        Singleton<ChampionshipsModule>.Instance.SendChampionshipsOpt(EnumChampionshipsOpt.EnterWatchMap,0,0,0);
    }

    private void OnRankItemRander(int index, GObject item)
    {
        GLabel gLabel = (GLabel)item;
        Controller ctRankType = gLabel.GetController("ctRankType");
        var rankTxt = gLabel.GetChild("txtRank") as GTextField;
        var nameTxt = gLabel.GetChild("txtName") as GTextField;
        // Rows with no data use controller page 3 as the empty look. For example, with two
        // entries, index 2 is shown as empty.
        if (_weekRankData.Count-1 >= index)
        {
            RankDataInfo rankDataInfo = _weekRankData[index];
            gLabel.title = rankDataInfo.k1;
            rankTxt.text = rankDataInfo.no.ToString();
            nameTxt.text = rankDataInfo.name;
            // The controller page is the rank minus one, so ranks 1 to 3 map to pages 0 to 2.
            ctRankType.selectedIndex = rankDataInfo.no - 1;
        }
        else
        {
            ctRankType.selectedIndex = 3;
        }
    }

    public override void OnShow(object obj = null)
    {
        _controlMeta = Singleton<DaoManager>.Instance.Query(DBName.ChampionshipCtrlDB, 0) as ChampionshipCtrlMeta;
        int minWeekday = _controlMeta.OpenWeekday[0];
        if (minWeekday == 7)
        {
            minWeekday = 0;
        }

        string week = "";
        // Each open weekday is turned into a localized name, with 7 treated as 0 for the Sunday
        // key, and the names are joined by commas. For example, [1, 3, 7] uses Time_WeekDay_1,
        // Time_WeekDay_3 and Time_WeekDay_0.
        for (int i = 0; i < _controlMeta.OpenWeekday.Count; i++)
        {
            minWeekday = _controlMeta.OpenWeekday[i];
            if (minWeekday == 7)
            {
                minWeekday = 0;
            }

            week += LanguageManager.Get($"Time_WeekDay_{minWeekday}");
            if (i != _controlMeta.OpenWeekday.Count-1)
            {
                week += ",";
            }
        }
        
        _uiMid.openTips2.text = LanguageManager.GetFormat("Challenger_2", Singleton<SeasonModel>.Instance.GetCurSeason());
        _uiMid.openTips.text=LanguageManager.GetFormat("Challenger_3", week);
        _uiMid.txtDes.text = Singleton<ToolManager>.Instance.GetGlobalText("Championship_tips2");

        InitRankShow();
        ReqRank();
        UpdataKFC();
    }
    private void ReqRank()
    {
        // UpdateRank accepts only replies for this same ranking id, 20301.
        Singleton<RankingModule>.Instance.SendGetCommonRankingReq(20301, 1,3,0);
    }

    private void InitRankShow()
    {
        // Old data is dropped, so all three rows show empty until the reply arrives.
        _weekRankData = new List<RankDataInfo>();
        _uiMid.weekList.numItems = 3;
    }

    private void UpdataKFC() 
    {
        // The cross-server config row is looked up by this server's id. If there is none, the zone
        // text is left blank.
        kfConfigMeta meta=Singleton<DaoManager>.Instance.Query(DBName.kfConfigDB, Singleton<HeroModel>.Instance.ServerId, false) as kfConfigMeta;
        if (meta==null)
        {
            _uiMid.serverTips.text = string.Empty;
            return;
        }

        string zonesText = "";
        // Within a zone, server display names are joined with "-", and zones are joined with ",".
        // For example, [[1, 2], [3]] gives "A-B,C". An unknown id adds no name, but its separator
        // stays.
        for (int i = 0; i < meta.ZoneArea.Count; i++)
        {
            if (i>0)
            {
                zonesText += ",";
            }
            List<int> zone = meta.ZoneArea[i];

            string zoneText = "";
            for (int j = 0; j < zone.Count; j++)
            {
                int id = zone[j];
                if (j>0)
                {
                    zoneText += "-";
                }
                KfSeverNameMeta nameMeta = Singleton<DaoManager>.Instance.Query(DBName.KfSeverNameDB, id) as KfSeverNameMeta;
                if (nameMeta!=null)
                {
                    zoneText += nameMeta.Display;
                }
            }
            zonesText +=zoneText;
        }

        _uiMid.serverTips.text = LanguageManager.GetFormat("NewMonsterInvade9", zonesText);
    }

    public override void OnUpdate()
    {
        if (TimeManager.Instance.ServerTimeSecDouble - _lastUpdataTime < 0.5)
        {
            return;
        }
        _lastUpdataTime = TimeManager.Instance.ServerTimeSecDouble;
        OnTimer();
    }

    private void OnTimer()
    {
        int nowSec = TimeManager.Instance.ServerTimeSecInt;
        // GetTimeSec returns a target timestamp or 0. With 0 the difference is negative, so the
        // Championships_1 text is shown instead of a countdown.
        int timesec = GetTimeSec() - nowSec;
        if (timesec > 0)
        {
            // _isLimitOpen was just set by the GetTimeSec call above, so the countdown reads as
            // time until closing when open and time until opening when closed.
            if (_isLimitOpen)
            {
                _uiMid.countTimeText.text = LanguageManager.GetFormat("TowerTitle_12",
                    TimeManager.Instance.ConvertSecToTimeStr(timesec, false, "HH:mm:ss", "mm:ss", "mm:ss"));
            }
            else
            {
                _uiMid.countTimeText.text = LanguageManager.GetFormat("TowerTitle_6",
                    TimeManager.Instance.ConvertSecToTimeStr(timesec, false, "HH:mm:ss", "mm:ss", "mm:ss"));
            }
        }
        else
        {
            _uiMid.countTimeText.text = LanguageManager.Get("Championships_1");
        }
    }

    public int GetTimeSec()
    {
        if (_controlMeta == null)
        {
            return 0;
        }
        int todayWeek = TimeManager.Instance.GetCurWeekDay();//0是星期七
        // Sunday is mapped to 7, so the days count Monday = 1 through Sunday = 7, the same
        // numbering as OpenWeekday.
        if (todayWeek == 0)
        {
            todayWeek = 7;
        }
        string[] preparationTime = _controlMeta.PreparationTime;
        int nowSec = TimeManager.Instance.ServerTimeSecInt;
        // The extra final pass uses the first open weekday plus 7, meaning next week. For example,
        // with OpenWeekday [2, 4] and today being 5, days 2 and 4 are skipped, and the pass with 9
        // finds next Tuesday's window.
        for (int i = 0; i < _controlMeta.OpenWeekday.Count+1; i++)
        {
            int weekday;
            if (i < _controlMeta.OpenWeekday.Count)
            {
                weekday = _controlMeta.OpenWeekday[i];
            }
            else
            {
                weekday = _controlMeta.OpenWeekday[0] + 7;
            }
            // Only days from today onward are checked.
            if (weekday == todayWeek || todayWeek < weekday)
            {
                // A day's start is the week's start plus (weekday - 1) * 86400. For example,
                // weekday 3 adds 172800 seconds.
                int todayStartSec = TimeManager.Instance.GetCurrentWeekStartTimestamp() + (weekday - 1) * 24 * 60 * 60;
                
                // PreparationTime[0] and PreparationTime[1] are the window's start and end times
                // of day, converted to seconds and added to the day's start.
                int openStartTime = todayStartSec + TimeManager.Instance.ConvertStringTimeToSecond(preparationTime[0]);
             
                int openEndTime = todayStartSec + TimeManager.Instance.ConvertStringTimeToSecond(preparationTime[1]);
                
                // Inside the window, entry is open and the countdown targets the end. Before the
                // window, it is closed and targets the start. After the window, the loop moves on
                // to the next day.
                if (nowSec >= openStartTime && nowSec < openEndTime)
                {
                    _isLimitOpen = true;
                    return openEndTime;
                }
                if (nowSec < openStartTime)
                {
                    _isLimitOpen = false;
                    return openStartTime;
                }
            }
        }
        // When no window matches, this returns 0 and _isLimitOpen keeps its previous value.
        return 0;
    }

    private void OnClickEnter()
    {
        // Entry depends only on _isLimitOpen as last set by GetTimeSec.
        if (_isLimitOpen==false)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Global_NoneActivity");
            return;
        }
        Singleton<ChampionshipsModule>.Instance.SendChampionshipsOpt(EnumChampionshipsOpt.EnterPrepare,0,0,0);
    }
    
    private void OnClickRank(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.ChampionshipsRankView);
    }
    private void OnClickTips(EventContext context)
    {
        Singleton<ToolManager>.Instance.ShowInterfaceHelpById("Championship_tips3");
    }

    private void UpdateRank(object obj)
    {
        if (obj == null)
        {
            return;
        }
        
        GeneralRankListInfo generalRankInfo = (GeneralRankListInfo) obj;

        // Replies for other ranking ids are ignored. Null items become an empty list, so all three
        // rows show as empty.
        if (generalRankInfo.rank_id == 20301)
        {
            _weekRankData = generalRankInfo.items??new List<RankDataInfo>();
            _uiMid.weekList.numItems = 3;
        }
    }

    public override void OnAddUIListener()
    {
        this.AddListener(UIEventType.RankOnrankAck, this.UpdateRank);
    }
    public override void OnRemoveUIListener()
    {
        this.RemoveListener(UIEventType.RankOnrankAck, this.UpdateRank);
    }
}
