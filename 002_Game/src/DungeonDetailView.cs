/*
 * Dungeon detail panel that lists the Easy dungeons the hero's level reaches, plus the next locked
 * one, and shows the selected one's description, reward counts, records and team or sweep options.
 * OnShow and level changes rebuild the list through UpdateUI, which then picks a default entry.
 * Selection goes through OnSelectDungeon, which stores _curDuplicateMeta before the helpers that
 * read it. Sweeping uses an embedded confirm panel with a number control for one dungeon; with the
 * one-key privilege it sends a batch request over every eligible listed dungeon.
 */
using System.Collections.Generic;
using System.Text;
using FairyGUI;
using NetCmd;
using UnityEngine;
using TALNEZOGame;

// 副本详情界面
public class DungeonDetailView : UIPanelBase
{
    private MidDungeonDetailView _uiMid;
    private CommmonBgCom _commmonBgCom;
    private Controller _ctTeam;

    private EnumDungeonSubType _curDungeonSubType; // 当前副本小类型
    /// <summary>
    /// Index requested by the caller through the uiState parameter; -1 means none, and OnHide
    /// resets it.
    /// </summary>
    private int _defaultIndex = -1; // 自动选择的第几个
    private List<DuplicateMeta> _listDuplicateMeta;
    /// <summary>
    /// This list is a prefix of _listDuplicateMeta, so an index means the same dungeon in both
    /// lists.
    /// </summary>
    private List<DuplicateMeta> _listLevelLimitDuplicateMeta; // 当前等级解锁的副本索引
    private DuplicateMeta _curDuplicateMeta; // 当前副本元数据
    /// <summary>
    /// Hero name from the last show; a change clears the remembered selection.
    /// </summary>
    private string _heroName;

    // 挑战翻倍
    private int _maxRewardCount;
    private int _curRewardCount; // 原奖励次数
    private GTextField _txtRewardCount;
    private GTextField _txtPRewardCount;
    private GButton _btnAdd;
    private ItemMeta _itemTicket;

    // 副本扫荡
    private int _costItemId; // 扫荡通用消耗道具Id
    private int _sweepNum; // 扫荡副本次数
    private GTextField _confirmContent;
    private GTextField _costText;
    private GLoader _costIcon;
    private GButton _btnOk;
    private GButton _btnCancel;
    private CommonNumberControlCom _numCtrl;

    public override void OnInitUIMid()
    {
        _uiMid = new MidDungeonDetailView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();

        _listLevelLimitDuplicateMeta = new List<DuplicateMeta>();
        _commmonBgCom = _uiMid.com_bg as CommmonBgCom;
        _commmonBgCom.Init(this);

        _uiMid.btnTip.onClick.Add(() => { });

        _uiMid.listDungeon.itemRenderer = OnRenderListDungeonItem;
        _uiMid.listDungeon.onClickItem.Add(OnClickListDungeonItem);

        _uiMid.btnFindTeam.onClick.Set(OnClickFindTeam);
        _uiMid.btnEnter.onClick.Set(OnClickEnter);
        _uiMid.btnCleanUp.onClick.Set(OnClickCleanUp);

        // The number control calls SetCostText with each chosen amount, which also updates
        // _sweepNum.
        _numCtrl = new CommonNumberControlCom(_uiMid.comConfirm.GetChild("numCtrl").asCom, SetCostText);
        _confirmContent = _uiMid.comConfirm.GetChild("txtContent").asTextField;
        _costText = _uiMid.comConfirm.GetChild("costText").asTextField;
        _costIcon = _uiMid.comConfirm.GetChild("icon").asLoader;
        _btnOk = _uiMid.comConfirm.GetChild("btnOk").asButton;
        _btnCancel = _uiMid.comConfirm.GetChild("btnCancel").asButton;
        _btnOk.onClick.Set(BtnCommonTipConfirm);
        _btnCancel.onClick.Set(BtnCommonTipClose);

        _txtRewardCount = _uiMid.labRewardTimes.GetChild("txtRewardCount").asTextField;
        _txtPRewardCount = _uiMid.labRewardTimes.GetChild("txtPRewardCount").asTextField;
        _btnAdd = _uiMid.labRewardTimes.GetChild("btnAdd").asButton;
        _btnAdd.onClick.Add(OnClickAdd);
    }

    private void OnClickAdd(EventContext context)
    {
        // Opens the add-times dialog with the ticket found for the selected dungeon; the plus
        // button is visible only when one exists.
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.DungeonAddTimesView, 0, true, _itemTicket);
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.OnDungeonRewardTimesChange, UpdateDungeonCount); // 监听副本剩余次数刷新
        AddListener(UIEventType.OnSweepingDupEnd, UpdateDungeonCount);
        // A level change re-runs UpdateUI, since the unlocked prefix and the default selection
        // depend on level.
        Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_Level, UpdateUI); // 监听玩家等级变更
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnDungeonRewardTimesChange, UpdateDungeonCount);
        RemoveListener(UIEventType.OnSweepingDupEnd, UpdateDungeonCount);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(PropCode.Attr_Level, UpdateUI);
    }

    public override void OnHide()
    {
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
        // Clearing the requested index stops it from applying on the next plain open.
        _defaultIndex = -1;
    }

    /// <summary>
    /// Copies dungeons in order while their level limit is met, then adds the first one that isn't
    /// and stops. For example, limits 10, 20 and 30 with hero level 15 give 10 and 20, and the
    /// second is shown grayed.
    /// </summary>
    private void UpdateListData()
    {
        _listLevelLimitDuplicateMeta.Clear();
        var heroLevel = Singleton<HeroModel>.Instance.GetLevel();
        for (var i = 0; i < _listDuplicateMeta.Count; ++i)
        {
            if (_listDuplicateMeta[i].LimitLevel <= heroLevel)
            {
                _listLevelLimitDuplicateMeta.Add(_listDuplicateMeta[i]);
            }
            else
            {
                _listLevelLimitDuplicateMeta.Add(_listDuplicateMeta[i]);
                break;
            }
        }
    }
    public override void OnShow(int pageIdx, object obj = null)
    {
        _uiMid.comConfirm.visible = false;
        var curHeroName = Singleton<HeroModel>.Instance.GetHeroName();
        // Switching heroes drops the previous selection, so SelectDefault falls back to the
        // recommended dungeon.
        if (_heroName != curHeroName)
        {
            _curDuplicateMeta = null;
            _heroName = curHeroName;
        }

        _curDungeonSubType = EnumDungeonSubType.Easy;
        _listDuplicateMeta = Singleton<DungeonModel>.Instance.GetMetasByType(_curDungeonSubType);

        if (obj != null)
        {
            // A uiState string such as "2" preselects the third row.
            var gotoparam = obj as GameData;
            if (gotoparam != null)
                if (gotoparam["uiState"] != null)
                    _defaultIndex = int.Parse((string)gotoparam["uiState"]);
        }

        UpdateUI();
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
    }

    private void UpdateUI(object obj = null)
    {
        UpdateListData();
        // Setting numItems makes the list render its rows through OnRenderListDungeonItem before
        // the default is selected.
        _uiMid.listDungeon.numItems = _listLevelLimitDuplicateMeta.Count;
        SelectDefault();
    }

    // 默认选中
    private void SelectDefault()
    {
        // 在召唤其他界面过来时需要特殊处理
        var info = _curDuplicateMeta;
        // The current selection is reused only when it belongs to the shown sub type; otherwise
        // the model supplies the recommended dungeon. With neither, nothing is selected, even if a
        // default index was given.
        if (info == null || info.SubType != _curDungeonSubType)
            info = Singleton<DungeonModel>.Instance.GetRecommendDungeonMeta(_curDungeonSubType);

        if (info == null) return;

        // A requested index beyond the list, such as 5 with 4 rows, shows a tip and falls back to
        // the matching dungeon.
        if (_defaultIndex > _listLevelLimitDuplicateMeta.Count - 1)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Fun_Open_Tip3");
            _defaultIndex = -1;
        }

        if (_defaultIndex >= 0)
        {
            _uiMid.listDungeon.selectedIndex = _defaultIndex;
            _uiMid.listDungeon.scrollPane.ScrollToView(_uiMid.listDungeon.GetChildAt(_defaultIndex));
            OnSelectDungeon(_defaultIndex);
            return;
        }

        // Selects the row whose id matches; if no row matches, OnSelectDungeon is not called.
        var count = _listLevelLimitDuplicateMeta.Count;
        for (var i = 0; i < count; ++i)
        {
            if (info.DuplicateId == _listLevelLimitDuplicateMeta[i].DuplicateId)
            {
                _uiMid.listDungeon.selectedIndex = i;
                _uiMid.listDungeon.scrollPane.ScrollToView(_uiMid.listDungeon.GetChildAt(i));
                OnSelectDungeon(i);
                break;
            }
        }
    }

    private void OnRenderListDungeonItem(int index, GObject obj)
    {
        var btn = obj.asButton;
        var textLevel = btn.GetChild("txtLevel").asTextField;
        var openGroup = btn.GetChild("group_limit").asGroup;
        var openText = btn.GetChild("text_limit").asTextField;

        var info = _listLevelLimitDuplicateMeta[index];
        btn.title = info.Title;
        btn.icon = info.Icon3;
        // The row index is stored here for OnClickListDungeonItem to read back.
        btn.data = index;

        // 多副本需要等级达到限制:
        textLevel.text = LanguageManager.GetFormat("DungeonDetail_1", info.LimitLevel);
        // OpenWeek is a comma-separated list of weekday numbers; an empty string means there is no
        // weekday limit.
        if (info.OpenWeek != "")
        {
            var curWeek = Singleton<TimeManager>.Instance.GetCurWeekDay();
            var strWeek = info.OpenWeek.Split(',');
            var isOpenCurDay = true;
            var timeStr = new StringBuilder();
            var hasComma = false;
            for (int i = 0, length = strWeek.Length; i < length; i++)
            {
                var weekInt = int.Parse(strWeek[i]);
                // Today is an open day, so the restriction label is hidden and the partly built
                // day list is discarded.
                if (curWeek == weekInt)
                {
                    isOpenCurDay = false; // 当前星期在开放天数中，则关闭周开放限制条件显示
                    break;
                }

                if (hasComma)
                {
                    timeStr.Append(',');
                }

                timeStr.Append(Singleton<TimeManager>.Instance.GetWeekDayStr(weekInt));
                hasComma = true;
            }

            // For example, "1,3,5" on weekday 2 shows the three day names joined by commas.
            openGroup.visible = isOpenCurDay;
            if (isOpenCurDay)
            {
                openText.text = LanguageManager.GetFormat("Fun_Open_Ui_1", timeStr.ToString());
            }
        }
        else
        {
            openGroup.visible = false;
        }

        // Grays the locked entry that UpdateListData appends after the unlocked ones.
        btn.grayed = Singleton<HeroModel>.Instance.GetLevel() < info.LimitLevel;
    }

    private void OnClickListDungeonItem(EventContext eventContext)
    {
        var index = (int)(eventContext.data as GButton).data;
        _uiMid.listDungeon.scrollPane.ScrollToView((eventContext.data as GButton));
        OnSelectDungeon(index);
    }

    private void OnSelectDungeon(int index)
    {
        // Indexing the full list works because the shown list is its prefix.
        var info = _listDuplicateMeta[index];
        // Stored first, because UpdateAddRewardTimes, IsCleanUpOpen, UpdateDungeonCount and the
        // button handlers all read _curDuplicateMeta.
        _curDuplicateMeta = info;
        var dungeonId = info.DuplicateId;

        // 挑战翻倍
        UpdateAddRewardTimes();
        
        _uiMid.objDungeonName.title = info.Title;
        _uiMid.objDes.title = info.Des;
        _uiMid.objDes.scrollPane.ScrollTop();
        _uiMid.imgDungeon.url = info.Icon3;

        // 组队上线 & 总时间
        if (info.IsTeam())
        {
            // Team dungeons pick page 1 or 2 of ctTeam depending on sweep eligibility; solo
            // dungeons use page 0.
            IsCleanUpOpen();
            _uiMid.txtPlayerCount.text = LanguageManager.GetFormat("DungeonDetail_2", info.LowerLimit.ToString(), info.UpperLimit.ToString());
        }
        else
        {
            _uiMid.ctTeam.selectedIndex = 0;
            _uiMid.txtPlayerCount.text = LanguageManager.Get("DungeonDetail_3");
        }

        UpdateDungeonCount();
        _uiMid.txtTimeLimit.text = Singleton<TimeManager>.Instance.ConvertSecToTimeStr(info.Times);

        // 最好通关时间
        var bestTime = Singleton<DungeonModel>.Instance.GetBestTimeById(dungeonId);
        if (bestTime > 0)
            _uiMid.txtBestTime.text = Singleton<TimeManager>.Instance.ConvertSecToTimeStr(bestTime);
        else
            _uiMid.txtBestTime.text = "--";

        // 战力
        _uiMid.lblRecomAtk.text = LanguageManager.GetFormat("DungeonDetail_5", LanguageManager.ConvertNum(info.Combat));
        _uiMid.txtRecomAtk.text = LanguageManager.GetFormat("DungeonDetail_6", LanguageManager.ConvertNum(Singleton<HeroModel>.Instance.GetCombat())); // 当前英雄战力
        // Width grows by 150 per reward up to 1200: 5 rewards give 750, and 10 or more give 1200.
        _uiMid.listReward.width = Mathf.Min(1200, info.RewardShow.Count * 150); // 避免由于奖励过多导致挤压战力显示
        Singleton<UIHelper>.Instance.SetItemList(_uiMid.listReward, info.RewardShow);
    }

    // 判断是否可以一键扫荡
    private void IsCleanUpOpen()
    {
        // Sweeping needs Mopping set to 1, the sweep function open, the hero at least MoppingLevel
        // levels above the dungeon's limit, and a recorded best time. These are the same checks as
        // GetIsCanCleanUp. With limit 40 and MoppingLevel 10, level 50 qualifies and 49 does not.
        if (_curDuplicateMeta.Mopping != 1)
        {
            _uiMid.ctTeam.selectedIndex = 1;
            return;
        }

        var isFunOpen = Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.DupSweeping);
        var curLv = Singleton<HeroModel>.Instance.GetLevel();
        var globalMeta = Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0) as GlobalMeta;
        if (isFunOpen && curLv - _curDuplicateMeta.LimitLevel >= globalMeta.MoppingLevel && Singleton<DungeonModel>.Instance.GetBestTimeById(_curDuplicateMeta.DuplicateId) > 0)
        {
            _uiMid.ctTeam.selectedIndex = 2;
            var isHavePrivilege = Singleton<RechargeModule>.Instance.GetPrivilege("onekeysweepteamdup") > 0; //是否解锁特权
            // With the one-key privilege the button text switches, matching the batch path in
            // OnClickCleanUp.
            _uiMid.btnCleanUp.title = isHavePrivilege ? LanguageManager.Get("DungeonDetail_24") : LanguageManager.Get("DungeonDetail_23");
        }
        else
        {
            _uiMid.ctTeam.selectedIndex = 1;
        }
    }

    // 剩余次数，翻倍相关
    private void UpdateDungeonCount(object obj = null)
    {
        // Reads _curDuplicateMeta, so the event handlers rely on a dungeon already being selected.
        _maxRewardCount = Singleton<DungeonModel>.Instance.GetMaxRewardCountById(_curDuplicateMeta.DuplicateId);
        _curRewardCount = Singleton<DungeonModel>.Instance.GetCurRewardCountById(_curDuplicateMeta.DuplicateId);

        var dungeonRewardPlus = Singleton<RechargeModule>.Instance.GetPrivilege("dungeon");
        var mutipleDungeonPlus = Singleton<RechargeModule>.Instance.GetPrivilege("mutipledungeon");

        string content;
        if (dungeonRewardPlus == 0)
        {
            // Remaining is clamped at 0: max 5 with 6 used shows 0 of 5.
            content = LanguageManager.GetFormat("DungeonDetail_4", Mathf.Max(_maxRewardCount - _curRewardCount, 0), _maxRewardCount); // X/X
        }
        else
        {
            // The dungeon privilege's bonus is part of the max, so it is subtracted to show the
            // base share: max 5 with bonus 2 passes base 3 and bonus 2.
            var normalMax = _maxRewardCount - dungeonRewardPlus;
            content = LanguageManager.GetFormat("DungeonDetail_22", Mathf.Max(_maxRewardCount - _curRewardCount, 0), _maxRewardCount, normalMax, dungeonRewardPlus); // x/x + x/x特权
        }

        _txtRewardCount.text = content;

        // Without the multiple-dungeon privilege, the second line is blank.
        if (mutipleDungeonPlus == 0)
        {
            _txtPRewardCount.text = "";
        }
        else
        {
            _txtPRewardCount.text = LanguageManager.GetFormat("DungeonDetail_29", mutipleDungeonPlus);
        }
    }

    private void OnClickFindTeam()
    {
        var duplicateId = _curDuplicateMeta.DuplicateId;
        var teamMeta = Singleton<TeamModel>.Instance.GetTeamMetaByDungeonId(duplicateId);
        // For dungeons without a team entry, the button does nothing.
        if (teamMeta == null)
        {
            return;
        }

        // The team's own level requirement is checked separately from the dungeon's limit.
        if (Singleton<HeroModel>.Instance.GetLevel() < teamMeta.Level)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Guild_Error_238"));
            return;
        }

        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.TeamPanel, 0, false, teamMeta);
    }

    private void OnClickEnter()
    {
        var duplicateId = _curDuplicateMeta.DuplicateId;
        Singleton<DungeonModel>.Instance.EnterDungeon(duplicateId);
    }

    // 副本挑战奖励数量翻倍，更新副本消耗道具，显隐加号按钮
    private void UpdateAddRewardTimes()
    {
        _itemTicket = null;
        // Scans the whole item table for the first dungeon ticket whose TypeValue equals this
        // dungeon's id.
        var itemDaos = Singleton<DaoManager>.Instance.QueryAll(DBName.ItemDB);
        for (var i = 0; i < itemDaos.Count; i++)
        {
            var item = itemDaos[i] as ItemMeta;
            if (item.Kind == EnumItemKind.DUP_TICKET && int.Parse(item.TypeValue) == _curDuplicateMeta.DuplicateId)
            {
                _itemTicket = item;
                break;
            }
        }

        _btnAdd.visible = _itemTicket != null;
    }

    public string GetCostText(int targetNum)
    {
        if (_costItemId == 0)
        {
            _costItemId = int.Parse(_curDuplicateMeta.Consume.Split(":")[0]);
        }

        var count = Singleton<ItemModel>.Instance.GetItemCount(_costItemId);
        // Language key 17 is used when owned items fall short of the target and 18 otherwise; both
        // receive the owned and target counts.
        if (count < targetNum)
        {
            return LanguageManager.GetFormat("DungeonDetail_17", count, targetNum);
        }

        return LanguageManager.GetFormat("DungeonDetail_18", count, targetNum);
    }

    // 一键副本扫荡
    private void OnClickCleanUp()
    {
        // 判断有没玩家是否解锁特权
        if (Singleton<RechargeModule>.Instance.GetPrivilege("onekeysweepteamdup") > 0)
        {
            // The privilege path skips the single-dungeon dialog and sweeps every eligible listed
            // dungeon.
            OnekeyCleanUp();
            return;
        }

        // Sweepable runs equal the remaining reward count: max 5 with 3 used allows up to 2.
        var max = _maxRewardCount - _curRewardCount;
        if (max <= 0)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DungeonDetail_19");
            return;
        }

        // The remaining count becomes the number control's upper bound.
        ShowCommonTip(LanguageManager.GetFormat("DungeonDetail_21", _curDuplicateMeta.Title, max), max);
    }

    // 一键副本扫荡 (解锁组队反复扫荡特权)
    private void OnekeyCleanUp()
    {
        // Maps each dungeon id to its remaining reward count; the locked entry in the shown list
        // is filtered out by the level check in GetIsCanCleanUp.
        var sweepInfo = new Dictionary<int, int>();
        for (var i = 0; i < _listLevelLimitDuplicateMeta.Count; i++)
        {
            var dupMeta = _listLevelLimitDuplicateMeta[i];
            var maxCount = Singleton<DungeonModel>.Instance.GetMaxRewardCountById(dupMeta.DuplicateId);

            var curCount = Singleton<DungeonModel>.Instance.GetCurRewardCountById(dupMeta.DuplicateId);
            var sweepCount = maxCount - curCount;
            if (sweepCount > 0 && GetIsCanCleanUp(dupMeta))
            {
                sweepInfo.Add(dupMeta.DuplicateId, sweepCount);
            }
        }

        if (sweepInfo.Count == 0)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DungeonDetail_26");
            return;
        }

        // Requests are sent only after the player confirms, one per dungeon, with 1 as the last
        // argument where the single sweep passes 0.
        Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("DungeonDetail_25"), () =>
        {
            foreach (var pair in sweepInfo)
            {
                Singleton<DungeonModule>.Instance.RequestSweepingDup(pair.Key, pair.Value, 1);
            }
        });
    }

    // 组队副本是否可以一键扫荡
    private bool GetIsCanCleanUp(DuplicateMeta dupMeta)
    {
        if (dupMeta.Mopping != 1)
        {
            return false;
        }

        var isFunOpen = Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.DupSweeping);
        var curLv = Singleton<HeroModel>.Instance.GetLevel();
        var globalMeta = Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0) as GlobalMeta;

        if (isFunOpen && curLv - dupMeta.LimitLevel >= globalMeta.MoppingLevel && Singleton<DungeonModel>.Instance.GetBestTimeById(dupMeta.DuplicateId) > 0)
        {
            return true;
        }

        return false;
    }

    private void ShowCommonTip(string content, int max)
    {
        // Starts at 1 until the number control reports a value through SetCostText.
        _sweepNum = 1;
        _uiMid.comConfirm.visible = true;
        _confirmContent.text = content;
        if (_costItemId == 0)
        {
            _costItemId = int.Parse(_curDuplicateMeta.Consume.Split(":")[0]);
        }

        _costIcon.url = Singleton<ToolManager>.Instance.GetItemIconById(_costItemId);
        // Set rather than Add, so repeated openings keep a single click handler.
        _costIcon.onClick.Set(() => { Singleton<ToolManager>.Instance.ShowItemTip(_costItemId); });

        _numCtrl.SetRange(max);
    }

    private void SetCostText(int num)
    {
        _sweepNum = num;
        _costText.text = GetCostText(num);
    }

    private void BtnCommonTipClose()
    {
        _uiMid.comConfirm.visible = false;
    }

    private void BtnCommonTipConfirm()
    {
        // Blocks confirming while the model's IsClickSweepingDup flag is set.
        if (Singleton<DungeonModel>.Instance.IsClickSweepingDup)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DungeonSweepingDup_7");
            return;
        }

        var curItemNum = Singleton<ItemModel>.Instance.GetItemCount(_costItemId);
        // Checks the chosen count against the owned cost items again at confirm time, since the
        // count may differ from when the text was built.
        if (_sweepNum > curItemNum)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DungeonDetail_20");
            return;
        }

        Singleton<DungeonModule>.Instance.RequestSweepingDup(_curDuplicateMeta.DuplicateId, _sweepNum, 0);
        BtnCommonTipClose();
    }
}
