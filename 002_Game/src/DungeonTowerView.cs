/*
 * Shows the seasonal tower dungeon panel: the boss model, entry costs, three reward rows, the team
 * and limited-entry counts, and a countdown to the next change of the limited-time window. OnShow
 * resolves the dungeon from the current season stage, starts a timer whose ticks run OnTimer,
 * shows the boss and fills the view. The enter buttons and cost icons all read duplicateMeta,
 * which is set only in OnShow. OnHide stops the timer and clears the model. GetTimeSec works out
 * from the dungeon's daily open-hour list whether the limited window is open, and sets isLimitOpen
 * for OnTimer.
 */
using DG.Tweening;
using FairyGUI;
using NetCmd;
using Proto;
using UnityEngine;
using LGame;
using TALNEZOGame;

public class DungeonTowerView : UIPanelBase
{
    private MidDungeonTowerView _uiMid;

    /// <summary>
    /// Count label inside the limited-entry button, found once in OnCreate and updated in
    /// UpdateView.
    /// </summary>
    private GTextField limitCount;
    private DuplicateMeta duplicateMeta;
    private CommonModelCom modelCom;
    /// <summary>
    /// Countdown timer started in OnShow. It is stopped and set to null either when no window
    /// remains today or on hide.
    /// </summary>
    private Timer timer;
    /// <summary>
    /// Written by GetTimeSec: true while now is inside an open window, false while waiting for the
    /// next one.
    /// </summary>
    private bool isLimitOpen;
    public override void OnInitUIMid()
    {
        _uiMid = new MidDungeonTowerView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        (_uiMid.comBg as CommmonBgCom).Init(this);
        _uiMid.createTeamBtn.onClick.Set(OnClickCreateTeamBtn);
        _uiMid.rewardList.itemRenderer = OnRewardListRender;
        _uiMid.limitEnterBtn.onClick.Set(OnClickLimitEnterBtn);
        limitCount = (_uiMid.limitEnterBtn.asCom).GetChild("limitCount").asTextField;
        _uiMid.enterBtn.onClick.Set(OnClickEnterBtn);
        modelCom = _uiMid.modelCom as CommonModelCom;
        _uiMid.allCostLoad.onClick.Set(() => {
            if (duplicateMeta == null)
                return;
        
            Singleton<ToolManager>.Instance.ShowItemTip(duplicateMeta.TeamCost.itemId);
        });
        _uiMid.costLoad.onClick.Set(() => {
            if (duplicateMeta == null)
                return;
        
            Singleton<ToolManager>.Instance.ShowItemTip(duplicateMeta.DuplicateCost.itemId);
        });
        _uiMid.levelText.onClick.Set(() => {
            Singleton<InterfaceJumpManager>.Instance.JumpInterface(100012);
        });
    }

    private void OnClickEnterBtn(EventContext context)
    {
        int duplicateId = duplicateMeta.DuplicateId;
        // The second argument separates the two entry buttons: 1 here and 2 for the limited-entry
        // button.
        Singleton<DungeonModel>.Instance.EnterDungeon(duplicateId,1);
    }


    private void OnClickLimitEnterBtn(EventContext context)
    {
        int duplicateId = duplicateMeta.DuplicateId;
        Singleton<DungeonModel>.Instance.EnterDungeon(duplicateId,2);
    }




    /// <summary>
    /// Draws the three reward rows set by numItems = 3. Row 0 shows RewardShow with the remaining
    /// reward count, row 1 shows firstreward against TeamEnterNum, and row 2 (the else branch)
    /// shows the captain reward against CaptainRewardNum. In each row the title key is
    /// "TowerTitle_" plus the index, and the "got" mark appears when the remaining count reaches 0.
    /// For example, TeamEnterNum 3 with 1 claimed gives 2 of 3.
    /// </summary>
    private void OnRewardListRender(int index, GObject item)
    {
        GComponent commonCom = (GComponent)item;
        GTextField title = commonCom.GetChild("title").asTextField;
        GImage hasGet = commonCom.GetChild("hasGet").asImage;
        hasGet.visible = false;
        GList itemList = commonCom.GetChild("itemList").asList;

        if (index == 0)
        {
            Singleton<UIHelper>.Instance.SetItemList(itemList, duplicateMeta.RewardShow);
            itemList.width = Mathf.Min(1200, 450); 
            int maxRewardCount = Singleton<DungeonModel>.Instance.GetMaxRewardCountById(duplicateMeta.DuplicateId);
            int curRewardCount = Singleton<DungeonModel>.Instance.GetCurRewardCountById(duplicateMeta.DuplicateId);
            int count = Mathf.Max(maxRewardCount - curRewardCount, 0);

            hasGet.visible = count == 0;
            title.text = string.Format(LanguageManager.Get("TowerTitle_"+index), count, maxRewardCount);
            return;
        }else if (index == 1)
        {
            Singleton<UIHelper>.Instance.SetItemList(itemList, duplicateMeta.firstreward);
            itemList.width = Mathf.Min(1200, 450); 
            int curRewardCount = Singleton<DungeonModel>.Instance.GetCurRewardCountById(duplicateMeta.DuplicateId);
            int count = Mathf.Max(duplicateMeta.TeamEnterNum - curRewardCount, 0);

            hasGet.visible = count == 0;
            title.text = string.Format(LanguageManager.Get("TowerTitle_"+index), count, duplicateMeta.TeamEnterNum);
            return;
        }
        else
        {

            Singleton<UIHelper>.Instance.SetItemList(itemList, duplicateMeta.CaptainCostReward);
            itemList.width = Mathf.Min(1200, 450); 
            int curRewardCount = Singleton<DungeonModel>.Instance.GetCaptainRewardCount(duplicateMeta.DuplicateId);
            int count = Mathf.Max(duplicateMeta.CaptainRewardNum - curRewardCount, 0);

            hasGet.visible = count == 0;
            title.text = string.Format(LanguageManager.Get("TowerTitle_"+index), count, duplicateMeta.CaptainRewardNum);
            return;
        }
    }

    /// <summary>
    /// Same team check as in the epic panel: no team config means a silent return, and too low a
    /// level shows an error tip.
    /// </summary>
    private void OnClickCreateTeamBtn(EventContext context)
    {
        int duplicateId = duplicateMeta.DuplicateId;

        TeamMeta curTeamMeta = Singleton<TeamModel>.Instance.GetTeamMetaByDungeonId(duplicateId);
        if (curTeamMeta == null)
        {
            return;
        }
        if (Singleton<HeroModel>.Instance.GetLevel() < curTeamMeta.Level)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Guild_Error_238"));
            return;
        }
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.TeamPanel, 0, false, curTeamMeta);
    }

    private void UpdateView()
    {
        DuplicateMeta meta = duplicateMeta;

        if (meta.IsTeam())
        {
            _uiMid.countText.text = LanguageManager.GetFormat("DungeonDetail_2", meta.LowerLimit.ToString(), meta.UpperLimit.ToString());
        }
        else
        {
            _uiMid.countText.text = LanguageManager.Get("DungeonDetail_3");
        }
        _uiMid.timeText.text = Singleton<TimeManager>.Instance.ConvertSecToTimeStr(meta.Times);
        _uiMid.allCostLoad.url =Singleton<ToolManager>.Instance.GetItemIconById(meta.TeamCost.itemId);
        // Team and personal costs are shown as required/owned.
        _uiMid.allCostText.text = meta.TeamCost.itemCount.ToString() + "/" + Singleton<ItemModel>.Instance.GetItemCount(meta.TeamCost.itemId).ToString();
        _uiMid.costLoad.url =Singleton<ToolManager>.Instance.GetItemIconById(meta.DuplicateCost.itemId);
        _uiMid.costText.text = meta.DuplicateCost.itemCount.ToString() + "/" + Singleton<ItemModel>.Instance.GetItemCount(meta.DuplicateCost.itemId).ToString();


        // The limited-entry count is TeamEnterNum minus the model's member count, clamped at zero.
        int maxRewardCount = duplicateMeta.TeamEnterNum;
        int curRewardCount = Singleton<DungeonModel>.Instance.GetMemberCount(meta.DuplicateId);;
        int count = Mathf.Max(maxRewardCount - curRewardCount, 0);
        string rewardCount = LanguageManager.GetFormat("TowerTitle_7", count, maxRewardCount);
        limitCount.text = rewardCount;
        _uiMid.rewardList.numItems = 3;
        int curTowerLevel = Singleton<SeasonModel>.Instance.GetCurStage();
        // Assumes a stage row exists for the current stage; its LevelLimit fills the level text.
        SeasonStageMeta meta1=Singleton<DaoManager>.Instance.Query(DBName.SeasonStageDB, curTowerLevel) as SeasonStageMeta;
        _uiMid.levelText.text = string.Format(LanguageManager.Get("TowerTitle_11"), meta1.LevelLimit);
    }
    public override void OnShow(int pageIdx, object obj=null)
    {
        int curTowerLevel = Singleton<SeasonModel>.Instance.GetCurStage();
        SeasonStageMeta meta1=Singleton<DaoManager>.Instance.Query(DBName.SeasonStageDB, curTowerLevel) as SeasonStageMeta;
        // The tower dungeon is the BloodDupId of the current season stage, so it can change when
        // the stage changes and is looked up again on every show.
        duplicateMeta = Singleton<DaoManager>.Instance.Query(DBName.DuplicateDB, meta1.BloodDupId) as DuplicateMeta;
        timer = Singleton<TimeManager>.Instance.StartTimer(0, 1, OnTimer);
        RefreshModelShow();
        UpdateView();
    }

    /// <summary>
    /// Parses "HH:MM:SS" into seconds since midnight and needs three parts. For example, "08:30:00"
    /// gives 8*3600 + 30*60 = 30600. A "00" part is skipped and counts as 0.
    /// </summary>
    public int ConvertTimeStrToSec(string time)
    {
        string[] times = time.Split(":");
        int hour = int.Parse(times[0]) * 3600;
        
        int minute = 0;
        if (times[1] != "00")
        {
            minute = int.Parse(times[1]) * 60;
        }
        int second = 0;
        if (times[2] != "00")
        {
            second = int.Parse(times[2]);
        }

        return hour + minute + second;
    }

    /// <summary>
    /// Openhour is a list of "start,end" pairs separated by ";", read in listed order. The first
    /// window containing now returns its end with isLimitOpen true. The first window still ahead
    /// returns its start with isLimitOpen false. If every window has passed, it returns 0. For
    /// example, with "12:00:00,14:00:00;20:00:00,22:00:00" at 13:00 it returns today's start plus
    /// 14 hours.
    /// </summary>
    public int GetTimeSec()
    {
        string[] openTimes = duplicateMeta.Openhour.Split(";");
        
        int todayStart = Singleton<TimeManager>.Instance.GetServerTodayStartStamp();
        int current = Singleton<TimeManager>.Instance.ServerTimeSecInt;

        for (int i = 0; i < openTimes.Length; i++)
        {
            string[] timeSec = openTimes[i].Split(",");
            string startTime = timeSec[0];
            string endTime = timeSec[1];
            int startSec = todayStart + ConvertTimeStrToSec(startTime);
            int endSec = todayStart + ConvertTimeStrToSec(endTime);

            if (current >= startSec && current < endSec)
            {
                isLimitOpen = true;
                return endSec;
            }
            else if(current < startSec)
            {
                isLimitOpen = false;
                return startSec;
            }
        }

        return 0;
    }

    private void OnTimer(float arg1, bool arg2)
    {
        int current = Singleton<TimeManager>.Instance.ServerTimeSecInt;
        int limitSec = GetTimeSec();
        // When GetTimeSec returns 0, nextSec is negative, so the timer stops and the label is
        // cleared.
        int nextSec = limitSec - current;

        if (nextSec > 0)
        {
            if (isLimitOpen)
            {
                _uiMid.countTimeText.text = string.Format(LanguageManager.Get("TowerTitle_8"), Singleton<TimeManager>.Instance.ConvertSecToTimeStr(nextSec));
            }
            else
            {
                _uiMid.countTimeText.text = string.Format(LanguageManager.Get("TowerTitle_6"), Singleton<TimeManager>.Instance.ConvertSecToTimeStr(nextSec));
            }
      
        }
        else
        {
            if (timer != null)
            {
                timer.Stop();
                timer = null;
                _uiMid.countTimeText.text = "";
            }
        }
    }

    private void RefreshModelShow()
    {
        // Builds a property set with no entries and a fresh id, then fills in only the boss's
        // appearance and monster index before showing it.
        PlayerPropertyData data = new PlayerPropertyData(new Google.Protobuf.Collections.RepeatedField<PerProperty>(), MonoSingleton<CharManager>.Instance.GetNewId());

        int monsterId = DuplicateDao.GetBossIdByDuplicateId(duplicateMeta.DuplicateId);
        // A boss id of 0 means no boss is configured, so no model is shown.
        if (monsterId != 0)
        {
            MonsterMeta meta=Singleton<DaoManager>.Instance.Query(DBName.MonsterDB, monsterId) as MonsterMeta;
            data.SetIntValue(PropCode.Attr_Appr, meta.Appr);
            data.SetIntValue(PropCode.Attr_MonsterIdx, monsterId);
            modelCom.ShowModel(ObjType.Monster, data);
        }
    }

    public override void OnHide()
    {
        if (timer != null)
        {
            timer.Stop();
            timer = null;
            _uiMid.countTimeText.text = "";
        }
        modelCom.ClearModel();
    }

    private void RefreshModelAngle(object obj)
    {
        if (modelCom != null)
        {
            // Runs on every UIModelLoaded event and turns the model to -45 degrees around Y.
            modelCom.SetAgentAngleY(-45);
        }
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.UIModelLoaded, RefreshModelAngle);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.UIModelLoaded, RefreshModelAngle);
    }
}
