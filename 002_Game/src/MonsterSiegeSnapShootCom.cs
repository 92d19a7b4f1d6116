/*
 * Shows the siege rank area, switching between a ranking view and a countdown to the day the
 * ranking opens. Show and UpdateRank both read the open state from the model and set the rankShow
 * page: 1 when open, 0 when closed. When it is closed, StartTimeEnd restarts one timer that fires
 * at the open time, and OnActOpen redraws the countdown text. Awake must run once before use,
 * because it attaches the rank button handler.
 */
using FairyGUI;
using GameFramework;
using zstring = GameFramework.zstring;

public class MonsterSiegeSnapShootCom : GComponent
{
    public new const string URL = "ui://MonsterSiege/MonsterSiegeSnapShootCom";

    /// <summary>
    /// The numeric values are not used as controller pages; they only select the text key in
    /// OnActOpen.
    /// </summary>
    private enum CountType
    {
        ActOpen = 1, //活动开服倒计时
        RankEnd = 2, //排行榜结束时间
    }

    private GTextField _txtTime;
    private GTextField _txtMyRank;
    private GTextField _txtMyScore;
    private GTextField _no1Score;
    private GTextField _no1Name;
    private GLoader _bossIcon;
    private GList _myRewards;
    private GList _rankAward;
    private CommonModelCom _modelCom;
    private GButton _btnRank;
    private GButton _btnRankAward;
    private Controller _rankShow;
    private Controller _ctRankAward;

    //缓存数据
    private System.Collections.Generic.Dictionary<int, MonsterInvadeNPCMeta> _monsterList;

    /// <summary>
    /// This is reset each time a countdown starts and set when the end tick arrives, so the end
    /// branch runs once per countdown.
    /// </summary>
    private bool _reqedRank;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);

        _txtTime = GetChild("txtTime").asTextField;
        _txtMyRank = GetChild("txtMyRank").asTextField;
        _txtMyScore = GetChild("txtMyScore").asTextField;
        _no1Score = GetChild("no1Score").asTextField;
        _no1Name = GetChild("no1Name").asTextField;
        _bossIcon = GetChild("bossIcon").asLoader;
        _myRewards = GetChild("myRewards").asList;
        _rankAward = GetChild("rankAward").asList;
        _modelCom = GetChild("modelCom").asCom as CommonModelCom;
        _btnRank = GetChild("btnRank").asButton;
        _btnRankAward = GetChild("btnRankAward").asButton;
        _rankShow = GetController("rankShow");
        _ctRankAward = GetController("ctRankAward");
    }

    public void Awake()
    {
        // Call this only once: each call adds another click handler.
        _btnRank.onClick.Add(OnClickRank);
    }

    private void OnClickRank(EventContext context)
    {
        UIMgr.Ins.ShowPanel(UIDefine.RankingView);
    }

    public void Show()
    {
        GetTimeInfo();
    }

    //获取显示时间状态
    private void GetTimeInfo()
    {
        // The model returns whether the ranking is open, plus the day number on which it opens.
        var (rankSwitch, rankShowOpenDay) = MonsterSiegeModel.Ins.GetIsRankOpen();
        if (!rankSwitch) //显示开服倒计时
        {
            int openTime = this.GetOpenTime(rankShowOpenDay); //某天开服时间
            this.StartTimeEnd(openTime, CountType.ActOpen);
        }

        _rankShow.selectedIndex = rankSwitch ? 1 : 0;
    }

    //开始活动时间倒计时
    private void StartTimeEnd(int timeLeft, CountType countType)
    {
        // Removing any earlier timer first keeps repeated Show or UpdateRank calls from stacking
        // timers.
        Timers.inst.Remove(OnActOpen);
        _reqedRank = false;

        // timeLeft is the end time stamp, so the interval is the seconds from now to it, with one
        // repeat: the timer fires once at the end with isEnd true. The direct call draws the text
        // now with isEnd false.
        Timers.inst.Add(timeLeft - TimeManager.Ins.ServerTimeSecInt, 1, OnActOpen, (timeLeft, countType, true));
        this.OnActOpen((timeLeft, countType, false));
    }

    //开服倒计时
    private void OnActOpen(object param)
    {
        // The parameter is the tuple packed in StartTimeEnd: end stamp, count type and whether
        // this is the timer's end call.
        var (timeLeft, countType, isEnd) = ((int, CountType, bool))param;

        if (countType == CountType.ActOpen)
        {
            using (zstring.Block())
            {
                _txtTime.text = LanguageManager.GetZFormat("ActTime1",
                    TimeManager.Ins.GetCountdownTime(timeLeft, false));
            }
        }
        else if (countType == CountType.RankEnd)
        {
            using (zstring.Block())
            {
                _txtTime.text = LanguageManager.GetZFormat("ActTime2",
                    TimeManager.Ins.GetCountdownTime(timeLeft, false));
            }
        }

        // At the end tick, the timer is removed and the flag is set. The text stays at the final
        // countdown value.
        if (isEnd && !_reqedRank)
        {
            Timers.inst.Remove(OnActOpen);
            _reqedRank = true;
        }
    }

    //更新排行榜信息
    public void UpdateRank(object obj = null)
    {
        var rankInfo = (GeneralRankListInfo)obj;
        // Only the ranking with id 0 is handled; replies for other rankings are ignored.
        if (rankInfo.rank_id != 0)
        {
            return;
        }

        var (rankSwitch, rankShowOpenDay) = MonsterSiegeModel.Ins.GetIsRankOpen();

        // Here the countdown is restarted only while the ranking is closed. When it is open, only
        // the page changes.
        _rankShow.selectedIndex = rankSwitch ? 1 : 0;

        if (!rankSwitch)
        {
            int openTime = this.GetOpenTime(rankShowOpenDay); //某天开服时间
            this.StartTimeEnd(openTime, CountType.ActOpen);
            return;
        }
    }

    //更新怪物信息
    public void UpdateMonsterInfo(object obj = null)
    {
        _txtMyScore.text = HeroModel.Ins.GetStringProp(PropCode.Attr_MonInvScores);
    }

    /// <summary>
    /// 某一天开服的总时间
    /// </summary>
    /// <param name="openDay"></param>
    /// <returns></returns>
    private int GetOpenTime(int openDay)
    {
        // Day 1 is the server's open-day time. For example, openDay 3 gives that time plus 2 ×
        // 86400 = 172800 seconds.
        return TimeManager.Ins.GetServerOpenDayTime() + (openDay - 1) * 86400;
    }
}
