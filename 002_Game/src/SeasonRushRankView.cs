/*
 * Runs the season ranking panel. On show it keeps only the ranking configs whose activity window
 * contains the current server time, lists them as tabs and selects the first. Selecting a tab sets
 * the current rank type and end time, starts the one-second countdown timer if none is running,
 * fills the jump buttons, reward condition and display item, title and pet from the config, and
 * requests the ranking from the server. RefreshRank handles the ranking response: it caches
 * entries by rank, sizes the virtual rank list from the reward rows, and fills in the player's own
 * rank and reward. RankItemRender then draws each row from that cache and the reward rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using LitJson;
using NetCmd;
using Proto;

public class SeasonRushRankView : UIPanelBase
{
    private MidSeasonRushRankView _uiMid;
    /// <summary>
    /// End time of the selected tab's activity in server seconds, counted down by OnTimer.
    /// </summary>
    private int _endTime;
    /// <summary>
    /// Selected tab index into _rankMetas; it is put back on the tab list when a tab that has not
    /// opened yet is clicked.
    /// </summary>
    private int _selectedIndex;
    private int _curRankType;
    /// <summary>
    /// Points of the last reward row of the selected ranking. They are shown as the entry condition
    /// and decide whether the player's own reward is shown.
    /// </summary>
    private int _condiTionNeed;
    private Timer _timer;
    private CommonModelCom _comModel;
    private CommonModelCom _comPetModel;
    private CommonTitleCom _titleCom;
    private CommonItemCom _disPlayItem;

    private List<SeasonRankingMeta> _rankMetas = new List<SeasonRankingMeta>();
    /// <summary>
    /// Ranking entries keyed by rank number, replaced on each response whose rank id is one of
    /// those checked in RefreshRank.
    /// </summary>
    private Dictionary<int, RankDataInfo> _curRankInfo = new Dictionary<int, RankDataInfo>();
    /// <summary>
    /// Upper rank bound of the third-last reward row. Ranks up to it get one row each, and two
    /// summary rows follow.
    /// </summary>
    private int _realRankInfoNum;


    public override void OnInitUIMid()
    {
        _uiMid = new MidSeasonRushRankView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBtnClose(_uiMid.btnClose);
        // Virtual list: only visible rows exist, and RankItemRender runs again for rows as they
        // scroll into view.
        _uiMid.rankList.SetVirtual();
        _uiMid.rankList.itemRenderer = RankItemRender;
        _uiMid.listRankType.itemRenderer = RankTypeRender;
        _uiMid.listRankType.onClickItem.Set(OnClickRankType);
        _uiMid.btnGo1.onClick.Set(OnClickBtnGo);
        _uiMid.btnGo2.onClick.Set(OnClickBtnGo);
        InitBackImg(_uiMid.imgBg, "UI/AABigPic/bg_OpenServerRushRank.png");
        _uiMid.banner.url = "UI/AABigPic/banner_OpenServerRushRank.png";
        _uiMid.btnHelp.onClick.Set(OnBtnHelp);
        _comModel = _uiMid.model as CommonModelCom;
        _comPetModel = _uiMid.displayPet as CommonModelCom;
        _disPlayItem = _uiMid.rewardItem as CommonItemCom;
        _titleCom = _uiMid.displayTile as CommonTitleCom;
    }

    private void OnClickRankType(EventContext context)
    {
        // Each tab button's data holds its index into _rankMetas, set in RankTypeRender.
        int index = (int)(context.data as GButton).data;
        OnSelectRankType(index);
    }

    private void OnSelectRankType(int index)
    {
        int startTime = 0;
        int endTime = 0;
        GetActTime(index, out startTime, out endTime);
        // A tab whose activity has not started shows a countdown tip and moves the list selection
        // back to the previous tab.
        if (Singleton<TimeManager>.Instance.ServerTimeSecInt < startTime)
        {
            string timeStr = Singleton<TimeManager>.Instance.GetCountdownTime(startTime);
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("OpenRank_3", timeStr));
            _uiMid.listRankType.selectedIndex = _selectedIndex;
            return;
        }

        // The index is read from the list rather than from the argument; IinitMetas sets the list
        // selection before the first call, so both match.
        _selectedIndex = _uiMid.listRankType.selectedIndex;
        _endTime = endTime;
        _curRankType = _rankMetas[index].Type;
        _uiMid.txtScoreTitle.text = LanguageManager.Get($"OpenRankScore_{_curRankType}");
        // Only one timer runs; it keeps counting down to the _endTime of whichever tab is now
        // selected.
        if (_timer == null)
        {
            StartTimer();
        }
        RefreshDisplay();
        // The requested count is the _realRankInfoNum from the latest response handled, and is
        // zero before any response.
        Singleton<RankingModule>.Instance.SendGetCommonRankingReq(_curRankType, 1, _realRankInfoNum);
    }

    private void RefreshDisplay()
    {
        var rankMeta = _rankMetas[_selectedIndex];
        // A jump id of 0 hides the button. Otherwise the id is stored on the button for
        // OnClickBtnGo and names the link row whose target name is shown.
        if (rankMeta.Jump1 == 0)
        {
            _uiMid.btnGo1.visible = false;
        }
        else
        {
            _uiMid.btnGo1.visible = true;
            _uiMid.btnGo1.icon = Singleton<FunOpenModule>.Instance.GetIconImg(rankMeta.JumpIcon1);
            _uiMid.btnGo1.title = rankMeta.JumpText1;
            _uiMid.btnGo1.data = rankMeta.Jump1;
            var txtWay = _uiMid.btnGo1.GetChild("txtWay").asTextField;
            var funclinkMeta = Singleton<DaoManager>.Instance.Query(DBName.FunctionInterfaceLinkDB, rankMeta.Jump1) as FunctionInterfaceLinkMeta;
            txtWay.text = funclinkMeta.TargetName;
        }
        if (rankMeta.Jump2 == 0)
        {
            _uiMid.btnGo2.visible = false;
        }
        else
        {
            _uiMid.btnGo2.visible = true;
            _uiMid.btnGo2.icon = Singleton<FunOpenModule>.Instance.GetIconImg(rankMeta.JumpIcon2);
            _uiMid.btnGo2.title = rankMeta.JumpText2;
            _uiMid.btnGo2.data = rankMeta.Jump2;
            var txtWay = _uiMid.btnGo2.GetChild("txtWay").asTextField;
            var funclinkMeta = Singleton<DaoManager>.Instance.Query(DBName.FunctionInterfaceLinkDB, rankMeta.Jump2) as FunctionInterfaceLinkMeta;
            txtWay.text = funclinkMeta.TargetName;
        }

        var list = (Singleton<DaoManager>.Instance.GetDao(DBName.SeasonRankingRewardDB) as SeasonRankingRewardDao).QueryAllByRewardId(rankMeta.RewardId);
        if (list != null && list.Count > 0)
        {
            // The last reward row is the lowest band, and its points are the entry threshold. If
            // the list is empty, the previous tab's value stays.
            _condiTionNeed = list.Last().Points;
        }
        _uiMid.condition.text = LanguageManager.GetFormat("OpenRank_4", _condiTionNeed);

        if (rankMeta.IconDisplay != 0)
        {
            _disPlayItem.visible = true;
            _disPlayItem.SetData(rankMeta.IconDisplay, -1, false, true, false);
            _disPlayItem.AddClickShowTip();
        }
        else
        {
            _disPlayItem.visible = false;
        }

        if (rankMeta.TitleDisplay != 0)
        {
            _titleCom.visible = true;
            _titleCom.SetData(rankMeta.TitleDisplay, FillType.None, VertAlignType.Middle, false);
        }
        else
        {
            _titleCom.visible = false;
        }
        
        if (rankMeta.PetDisplay != 0)
        {
            _uiMid.displayPet.visible = true;
            // A temporary pet with an empty property list and a fresh id carries only the
            // configured pet id for the model to show.
            var data = new PetPropertyData(new Google.Protobuf.Collections.RepeatedField<PerProperty>(), MonoSingleton<CharManager>.Instance.GetNewId());
            data.SetIntValue(PropCode.Attr_Pet_Id, rankMeta.PetDisplay);
            _comPetModel.ShowModel(ObjType.Pet, data,false);
        }
        else
        {
            _uiMid.displayPet.visible = false;
        }

    }

    private void RankTypeRender(int index, GObject item)
    {
        var info = _rankMetas[index];
        var btn = item as GButton;
        var title2 = btn.GetChild("title2").asTextField;
        btn.data = index;
        int startTime = 0;
        int endTime = 0;
        GetActTime(index, out startTime, out endTime);
        // Three states by server time: not started (grayed, generic title), running (normal) and
        // ended (grayed, with its type name).
        if (startTime > Singleton<TimeManager>.Instance.ServerTimeSecInt)
        {
            btn.grayed = true;
            btn.title = LanguageManager.Get("OpenRank_1");
        }
        else if (startTime <= Singleton<TimeManager>.Instance.ServerTimeSecInt && endTime > Singleton<TimeManager>.Instance.ServerTimeSecInt)
        {
            btn.grayed = false;
            btn.title = LanguageManager.Get($"OpenRankType_{info.Type}");
            title2.text = LanguageManager.Get($"OpenRankType_{info.Type}");
        }
        else
        {
            btn.grayed = true;
            btn.title = LanguageManager.Get($"OpenRankType_{info.Type}");
            title2.text = LanguageManager.Get($"OpenRankType_{info.Type}");
        }
    }

    /// <summary>
    /// Fills in the open window of the config at index; both outputs start at 0 before the
    /// conversion.
    /// </summary>
    private void GetActTime(int index, out int start, out int end)
    {
        var meta = _rankMetas[index];
        start = 0;
        end = 0;
        TimeManager.Instance.ConvertActivityOpenTime(meta.timetype,meta.timevalue,ref start,ref end);
    }

    private void IinitMetas()
    {
        _rankMetas.Clear();
        // Both indices are 0, so the first open ranking is selected on every show.
        int startIndex = 0;
        int defaultIndex = 0;
        var list = Singleton<DaoManager>.Instance.QueryAll(DBName.SeasonRankingDB);
        for (int i = 0; i < list.Count; i++)
        {
            int start = 0;
            int end = 0;
            var meta = list[i] as SeasonRankingMeta;
            TimeManager.Instance.ConvertActivityOpenTime(meta.timetype,meta.timevalue,ref start,ref end);
            // Start is inclusive and end exclusive, which matches the running check in
            // RankTypeRender.
            if (start <= TimeManager.Instance.ServerTimeSecInt && TimeManager.Instance.ServerTimeSecInt < end)
            {
                _rankMetas.Add(meta);
            }
        }
        
        _uiMid.listRankType.numItems = _rankMetas.Count;
        _uiMid.listRankType.selectedIndex = startIndex;
        OnSelectRankType(defaultIndex);
    }

    private void OnBtnHelp(EventContext context)
    {
        Singleton<ToolManager>.Instance.ShowInterfaceHelpById("SeasonRanking_tips");
    }

    private void OnClickBtnGo(EventContext context)
    {
        int jumpId = (int)(context.sender as GButton).data;
        Singleton<InterfaceJumpManager>.Instance.JumpInterface(jumpId);
    }

    private void RankItemRender(int index,GObject item)
    {
        var com = item as GComponent;
        var ctState = com.GetController("rankState");
        var ctRank = com.GetController("ctRank");
        var iconJob = com.GetChild("iconJob").asLoader;
        var txtRank = com.GetChild("txtRank").asTextField;
        var txtsCore = com.GetChild("txtsCore").asTextField;
        var txtsCondition = com.GetChild("txtsCondition").asTextField;
        var labRoleName = com.GetChild("labRoleName").asTextField;
        var rewardList = com.GetChild("rewardList").asList;
        var btnRole = com.GetChild("btnRole").asButton;

        var rankMeta = GetRankMeta(index + 1);
        // Rows 0 to 2 use the top-three pages of ctRank; later rows show the rank as text.
        if (index < 3)
        {
            ctRank.selectedIndex = index;
        }
        else
        {
            ctRank.selectedIndex = 3;
            // With _realRankInfoNum at 50, rows 0-49 show ranks 1-50, row 50 shows the second-last
            // reward band's range with OpenRank_9, and row 51 shows the last band's lower bound
            // with OpenRank_10.
            if (index == _realRankInfoNum)
            {
                txtRank.text = LanguageManager.GetFormat("OpenRank_9", rankMeta.RankRange[0], rankMeta.RankRange[1]);
            }
            else if (index == _realRankInfoNum + 1)
            {
                txtRank.text = LanguageManager.GetFormat("OpenRank_10", rankMeta.RankRange[0]);
            }
            else
            {
                txtRank.text = (index + 1).ToString();
            }
            
        }

        var itemList = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(rankMeta.Reward, "|", ":");
        Singleton<UIHelper>.Instance.SetItemList(rewardList, itemList);
        _curRankInfo.TryGetValue(index + 1, out var info);
        // Rows with no cached entry, and the two summary rows beyond _realRankInfoNum, show the
        // points needed for that band instead of a player.
        if (info == null || index + 1 > _realRankInfoNum)
        {
            ctState.selectedIndex = 1;
            txtsCondition.text = LanguageManager.GetFormat("OpenRank_7", rankMeta.Points);
        }
        else
        {
            ctState.selectedIndex = 0;
            iconJob.url = Singleton<ToolManager>.Instance.GetJobIconUrl((EnumJob)info.job);
            txtsCore.text = info.k1;
            labRoleName.text = info.name;
            // Set replaces the handler from the row's previous use, and the lambda captures this
            // row's entry.
            btnRole.onClick.Set(()=>{Singleton<ToolManager>.Instance.ShowPlayerTips((EnumJob)info.job, (EnumSex)info.sex, info.name, info.level);});
        }
        
    }

    private SeasonRankingRewardMeta GetRankMeta(int rank)
    {
        var rankMeta = _rankMetas[_selectedIndex];
        var rewardMetas = (Singleton<DaoManager>.Instance.GetDao(DBName.SeasonRankingRewardDB) as SeasonRankingRewardDao).QueryAllByRewardId(rankMeta.RewardId);
        // The two ranks just past _realRankInfoNum map by position to the second-last and last
        // reward rows. Other ranks use the first row whose range contains them, or null if none
        // does.
        if (rank == _realRankInfoNum+1)
        {
            return rewardMetas[rewardMetas.Count - 2];
        }
        else if(rank == _realRankInfoNum+2)
        {
            return rewardMetas[rewardMetas.Count - 1];
        }
        
        for (int i = 0; i < rewardMetas.Count; i++)
        {
            if (rewardMetas[i].InRange(rank))
            {
                return rewardMetas[i];
            }
        }

        return null;
    }

    public override void OnShow(object obj = null)
    {
        IinitMetas();
        InitModelShow();
    }

    private void InitModelShow()
    {
        _comModel.ShowModel(ObjType.Player, HeroModel.Instance.heroData);
    }

    private void RefreshRank(object obj)
    {
        if (obj != null)
        {
            GeneralRankListInfo info = (GeneralRankListInfo)obj;
            // Only responses with these rank ids replace the cache; any other id leaves it
            // unchanged.
            if (info.rank_id == 130 || info.rank_id == 131 || info.rank_id == 132 || info.rank_id == 20401)
            {
                _curRankInfo.Clear();
                for (int i = 0; i < info.items.Count; i++)
                {
                    RankDataInfo rank = info.items[i];
                    _curRankInfo.Add(rank.no, rank);
                }
            }

            // Responses for a type other than the selected tab stop here, after the cache step.
            if (info.rank_id != _curRankType)
            {
                return;
            }

            var rankMeta = _rankMetas[_selectedIndex];
            var rewardMetas = (Singleton<DaoManager>.Instance.GetDao(DBName.SeasonRankingRewardDB) as SeasonRankingRewardDao).QueryAllByRewardId(rankMeta.RewardId);
            // For example, reward rows for bands 1, 2, 3, 4-10, 11-50, 51-100 and 101-200 give 50
            // here and 52 list rows.
            _realRankInfoNum = rewardMetas[rewardMetas.Count - 3].RankRange[1];
            _uiMid.rankList.numItems = _realRankInfoNum + 2;
            _uiMid.rankList.scrollPane.ScrollTop();
            // The player's reward shows only when their score, parsed as an int, reaches the last
            // band's points; otherwise the condition text shows.
            if (!string.IsNullOrEmpty(info.my_value) && int.Parse(info.my_value) >= _condiTionNeed)
            {
                int myRank = info.my_no;
                if (myRank == 0)
                {
                    // An unranked player (rank 0) is treated as the last band's upper rank.
                    myRank = rewardMetas[rewardMetas.Count-1].RankRange[1];
                }
                // Rank _realRankInfoNum + 2 is looked up by range rather than through GetRankMeta,
                // which would return the last row for it by position.
                var rewardMeta = myRank == _realRankInfoNum + 2 ? rewardMetas.FirstOrDefault(m => m.InRange(myRank)) : GetRankMeta(myRank);
                var itemList = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(rewardMeta.Reward, "|", ":");
                Singleton<UIHelper>.Instance.SetItemList(_uiMid.myReward, itemList);
                _uiMid.myReward.visible = true;
                _uiMid.condition.visible = false;
            }
            else
            {
                _uiMid.myReward.visible = false;
                _uiMid.condition.visible = true;
            }
            
            if (info.my_no > 0)
            {
                if (info.my_no < 4)
                {
                    // Ranks 1 to 3 select controller pages 0 to 2; page 3 shows either the rank
                    // number or the unranked text.
                    _uiMid.ctMyRank.selectedIndex = info.my_no - 1;
                }
                else
                {
                    _uiMid.ctMyRank.selectedIndex = 3;
                    _uiMid.myRank.text = info.my_no.ToString();
                }
            }
            else
            {
                _uiMid.ctMyRank.selectedIndex = 3;
                _uiMid.myRank.text = LanguageManager.Get("Season_22");
            }

            _uiMid.txtMyScore.text = info.my_value.ToString();
            _uiMid.txtMyName.text = HeroModel.Instance.GetHeroName();
            _uiMid.iconMyJob.url = Singleton<ToolManager>.Instance.GetJobIconUrl(HeroModel.Instance.GetJob(true));
        }
    }

    private void StopTimer()
    {
        if (_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }
    }

    private void StartTimer()
    {
        _timer = TimeManager.Instance.StartTimer(0, 1, OnTimer);
    }

    private void OnTimer(float arg1, bool arg2)
    {
        // Each second this shows the time left until _endTime. Once that time passes, the ended
        // text stays and the timer stops until a later tab selection starts it again.
        if (_endTime - Singleton<TimeManager>.Instance.ServerTimeSecInt > 0)
        {
            _uiMid.timeLable.text = LanguageManager.GetFormat("OpenRank_6",Singleton<TimeManager>.Instance.GetCountdownTime(_endTime));
        }
        else
        {
            _uiMid.timeLable.text = LanguageManager.Get("OpenRank_5");
            StopTimer();
        }
    }

    public override void OnHide()
    {
        // Stops the countdown and releases the player, title and pet displays.
        StopTimer();
        _comModel.ClearModel();
        _titleCom.Clear();
        _comPetModel.ClearModel();
    }

    private void OnTouchModelBegin(EventContext eventContext)
    {
        _comModel.OnTouchBeginCall(eventContext);
    }

    private void OnTouchModelMove(EventContext eventContext)
    {
        _comModel.OnTouchMoveCall(eventContext);
    }

    private void OnTouchModelEnd(EventContext eventContext)
    {
        _comModel.OnTouchEndCall(eventContext);
    }

    public override void OnAddUIListener()
    {
        // Touches on the touch area are forwarded to the player model component.
        _uiMid.modelTouch.onTouchBegin.Add(OnTouchModelBegin);
        _uiMid.modelTouch.onTouchMove.Add(OnTouchModelMove);
        _uiMid.modelTouch.onTouchEnd.Add(OnTouchModelEnd);
        // Both events deliver a ranking response to RefreshRank.
        UIMgr.Instance.AddListener(UIEventType.RankOnrankAck, RefreshRank);
        UIMgr.Instance.AddListener(UIEventType.OpenServerRushRank, RefreshRank);
    }

    public override void OnRemoveUIListener()
    {
        _uiMid.modelTouch.onTouchBegin.Remove(OnTouchModelBegin);
        _uiMid.modelTouch.onTouchMove.Remove(OnTouchModelMove);
        _uiMid.modelTouch.onTouchEnd.Remove(OnTouchModelEnd);
        UIMgr.Instance.RemoveListener(UIEventType.RankOnrankAck, RefreshRank);
        UIMgr.Instance.RemoveListener(UIEventType.OpenServerRushRank, RefreshRank);
    }
}
