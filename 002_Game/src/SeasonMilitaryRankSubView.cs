/*
 * Runs the season military rank tab: a list of rank grades, the stats and power of the selected
 * grade and the next one, the PvP score bar, the daily rank gift, the ways to get score and a
 * fixed buff text. _curLevel is the player's rank, counted from 1. _selectLevel is an index from 0
 * into _gradeList, so the player's own grade sits at _curLevel - 1. OnShow reads the level before
 * UpdateUI, because UpdateGradeList builds _gradeList, _maxLevel and the selection from it, and
 * UpdateLevelShow indexes those. Level changes, PvP score changes and the OnMilitaryInfo event
 * rebuild parts of the view through listeners.
 */
using FairyGUI;
using Proto;
using System.Collections.Generic;

public class SeasonMilitaryRankSubView : UISubViewBase
{
    private List<string> _getWayList = new List<string>();
    private MidSeasonMilitaryRankSubView _uiMid;

    private List<MilitaryRankMeta> _gradeList;
    private int _selectLevel;
    private int _curLevel;
    private int _maxLevel;
    /// <summary>
    /// OnAttriRender reads this flag to decide whether it draws from _nextAttris or _curAttris.
    /// </summary>
    private bool _isNext;

    private List<PropData> _nextAttris;
    private List<PropData> _curAttris;

    private GList _curAttrList;
    private GList _nextAttrList;

    private GTextField _curPower;
    private GTextField _nextPower;

    private GTextField _curTxtGrade;
    private GTextField _nextTxtGrade;

    private GLabel _curTitle;
    private GLabel _nextTitle;

    public override void OnInitUIMid()
    {
        _uiMid = new MidSeasonMilitaryRankSubView(view);
    }
    public override void OnCreate(object obj = null)
    {
        // OnGradeItemRender stores each row's index in cell.data, and OnClickGradeItem reads it
        // back from there.
        _uiMid.gradeList.itemRenderer = OnGradeItemRender;
        _uiMid.gradeList.onClickItem.Set(OnClickGradeItem);
        _uiMid.listGetWay.itemRenderer = OnGetWayItemRender;
        _curAttrList = _uiMid.curLevel.GetChild("attriList").asList;
        _curAttrList.itemRenderer = OnAttriRender;
        _nextAttrList = _uiMid.nextLevel.GetChild("attriList").asList;
        _nextAttrList.itemRenderer = OnAttriRender;
        _curPower = _uiMid.curLevel.GetChild("power").asTextField;
        _nextPower = _uiMid.nextLevel.GetChild("power").asTextField;
        _curTxtGrade = _uiMid.curLevel.GetChild("txtGrade").asTextField;
        _nextTxtGrade = _uiMid.nextLevel.GetChild("txtGrade").asTextField;
        _uiMid.btnGet.onClick.Add(OnClickGet);
        _curTitle = _uiMid.curLevel.GetChild("title").asLabel;
        _nextTitle = _uiMid.nextLevel.GetChild("title").asLabel;
        _curTitle.title = LanguageManager.Get("StageTip_5");
        _nextTitle.title = LanguageManager.Get("StageTip_6");
        _uiMid.btnCapTips.onClick.Add(OnClickBtnCapTips);
    }

    public override void OnShow(object obj = null)
    {
        _curLevel = SeasonModel.Instance.GetCurMilitaryLevel();
        UpdateUI();
        UpdateLevelShow();
        UpdateGetWayList();
        UpdateBuffShow();
        // The military rank request is sent after the local UI is built. The OnMilitaryInfo
        // listener then re-runs UpdateDailyGift.
        SeasonModule.Instance.SendMilitaryRank();
    }

    private void OnClickGradeItem(EventContext context)
    {
        int level = (int)((GObject)context.data).data;
        // Only grades up to the player's own rank can be picked. With _curLevel 3, indices 0 to 2
        // are accepted. Index 3 gives 4 > 3, so a tip shows and the list selection goes back to
        // the previous _selectLevel.
        if (level + 1 > _curLevel)
        {
            ToolManager.Instance.ShowTipLineByLanguageId("Season_59");
            _uiMid.gradeList.selectedIndex = _selectLevel;
            return;
        }
        _selectLevel = level;
        UpdateLevelShow();
    }
    private void OnClickBtnCapTips(EventContext context)
    {
        UIMgr.Instance.ShowPanel(UIDefine.SeasonMilitaryHelpView);
    }
    private void UpdateLevelShow(object obj = null)
    {
        // The last index counts as max. With 10 grades, index 9 shows only the current panel,
        // because there is no _gradeList[10] to read for a next grade.
        var isMax = _selectLevel >= _maxLevel - 1;
        var score = SeasonModel.Instance.GetPVPHisScore();
        if (isMax)
        {
            var curMeta = _gradeList[_selectLevel];
            _uiMid.ctIsMaxLevel.selectedIndex = 1;
            _curAttris = curMeta.GetAttribute();
            _isNext = false;
            _curAttrList.numItems = _curAttris.Count;
            _curPower.text = curMeta.GetPower().ToString();
            // Both branches show the score against the selected grade's own NeedScore, not the
            // next grade's.
            _uiMid.txtScore.text = LanguageManager.GetFormat("Season_60", score, curMeta.NeedScore);
            _uiMid.barProgress.value = score;
            _uiMid.barProgress.max = curMeta.NeedScore;
            _curTxtGrade.text = SeasonModel.Instance.GetMilitaryColorStr(curMeta);
        }
        else
        {
            _uiMid.ctIsMaxLevel.selectedIndex = 0;
            var curMeta = _gradeList[_selectLevel];
            var nextMeta = _gradeList[_selectLevel + 1];
            _curAttris = curMeta.GetAttribute();
            _nextAttris = nextMeta.GetAttribute();
            // _isNext is set before each numItems assignment, so each list's renderer reads from
            // the matching attribute list.
            _isNext = false;
            _curAttrList.numItems = _curAttris.Count;
            _isNext = true;
            _nextAttrList.numItems = _nextAttris.Count;
            _curPower.text = curMeta.GetPower().ToString();
            _nextPower.text = nextMeta.GetPower().ToString();
            _uiMid.txtScore.text = LanguageManager.GetFormat("Season_60", score, curMeta.NeedScore);
            _uiMid.barProgress.value = score;
            _uiMid.barProgress.max = curMeta.NeedScore;
            _curTxtGrade.text = SeasonModel.Instance.GetMilitaryColorStr(curMeta);
            _nextTxtGrade.text = SeasonModel.Instance.GetMilitaryColorStr(nextMeta);
        }
        // This label follows the player's real rank and not the selected grade, so it stays
        // visible while browsing lower grades at max rank.
        _uiMid.txtMaxLv.visible = _curLevel >= _maxLevel;
        OnMilitaryChange();
    }

    private void OnClickGet(EventContext context)
    {
        // The gift request goes out only if the player confirms the dialog.
        ToolManager.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), LanguageManager.Get("StageTip_9"),
          () => { SeasonModule.Instance.SendGetMilitaryDailyGift(); });
    }
    private void OnGetWayItemRender(int index, GObject item)
    {
        var jumpStr = _getWayList[index];
        var cell = item as GComponent;
        var txtName = cell.GetChild("title").asTextField;
        var btn = cell.GetChild("btnGo").asButton;
        var meta = ItemModel.Instance.GetJumpInterfaceLinkMeta(jumpStr);
        txtName.text = meta.TargetName;
        btn.onClick.Set(() => { ItemModel.Instance.JumpToView(jumpStr); });
    }
    private void OnGradeItemRender(int index, GObject item)
    {
        var meta = _gradeList[index];
        var cell = item as GComponent;
        // Reading the level in the click handler depends on this index.
        cell.data = index;
        var ctLock = cell.GetController("isLock");
        var curObj = cell.GetChild("curObj").asImage;
        var txtName = cell.GetChild("txtName").asTextField;
        txtName.text = SeasonModel.Instance.GetMilitaryColorStr(meta);
        // Grades at or below the player's rank are unlocked (index 0), and the marker image shows
        // only on the row equal to the current rank.
        ctLock.selectedIndex = meta.Level <= _curLevel ? 0 : 1;
        curObj.visible = meta.Level == _curLevel;
    }
    public void OnAttriRender(int index, GObject obj)
    {
        var cell = obj as GComponent;
        var txtName = cell.GetChild("name").asTextField;
        var txtCount = cell.GetChild("num").asTextField;
        var n3 = cell.GetChild("n3").asImage;
        // Every even row shows the n3 image, so rows alternate.
        n3.visible = index % 2 == 0;
        if (_isNext)
        {
            var meta = _nextAttris[index];
            var code = (PropCode)meta.propId;
            var data = DaoManager.Instance.Query(DBName.AttributeDisplayDB, (int)code) as AttributeDisplayMeta;
            txtName.text = data.Display;
            txtCount.text = ToolManager.Instance.GetPropValueById(code, meta.propVal);
        }
        else
        {
            var meta = _curAttris[index];
            var code = (PropCode)meta.propId;
            var data = DaoManager.Instance.Query(DBName.AttributeDisplayDB, (int)code) as AttributeDisplayMeta;
            txtName.text = data.Display;
            txtCount.text = ToolManager.Instance.GetPropValueById(code, meta.propVal);
        }
    }

    private void UpdateUI()
    {
        UpdateGradeList();
        UpdateDailyGift();
    }

    private void UpdateGradeList()
    {
        var season = SeasonModel.Instance.GetCurSeason();
        // With no valid season the method returns early, and _gradeList, _maxLevel and the
        // selection keep their previous values.
        if (season <= 0) return;

        var dao = DaoManager.Instance.GetDao(DBName.MilitaryRankDB) as MilitaryRankDao;
        _gradeList = dao.QueryAllBySeason(season);
        _maxLevel = _gradeList.Count;
        _uiMid.gradeList.numItems = _gradeList.Count;
        // The selection resets to the player's own grade each time, so a grade browsed earlier is
        // dropped.
        _selectLevel = _curLevel - 1;
        _uiMid.gradeList.selectedIndex = _selectLevel;
        _uiMid.gradeList.ScrollToView(_selectLevel);
    }
    private void UpdateGetWayList()
    {
        var meta = DaoManager.Instance.Query(DBName.ItemDB, Constant.ItemId.PVPScoreTop) as ItemMeta;
        var list = ItemModel.Instance.GetJumpStrList(meta);
        // An empty jump list leaves the previous _getWayList and the item count as they were.
        if (list.Count <= 0) return;
        _getWayList = list;
        _uiMid.listGetWay.numItems = _getWayList.Count;
    }

    private void UpdateDailyGift(object obj = null)
    {
        var season = SeasonModel.Instance.GetCurSeason();
        if (season <= 0) return;
        // The gift row is looked up by season and the player's rank, not by the selected grade.
        var id = MilitaryRankDao.ConvertId(season, _curLevel);
        var curMeta = DaoManager.Instance.Query(DBName.MilitaryRankDB, id) as MilitaryRankMeta;
        if (curMeta == null)
        {
            return;
        }
        var rewardInfo = ToolManager.Instance.ConvertStringToItemInfoList(curMeta.DailyGift);
        UIHelper.Instance.SetItemList(_uiMid.listDailyReward, rewardInfo, true);

        var isGet = SeasonModel.Instance.CanGetMilitaryDailyReward();
        // Controller page 0 means the daily reward can be claimed, and page 1 means it cannot.
        _uiMid.ctReward.selectedIndex = isGet ? 0 : 1;
        // The level panel is refreshed here too, so OnShow and the OnMilitaryInfo event both
        // redraw it after the gift.
        UpdateLevelShow();
    }
    private void UpdateBuffShow()
    {

        _uiMid.txtBuffName.text = LanguageManager.Get("Season_62");
        _uiMid.buffIcon.url = ToolManager.Instance.GetBuffIconUrl("fangyu_up");
        _uiMid.txtDes1.text = ToolManager.Instance.GetGlobalText("MilitaryRank1");
        _uiMid.txtDes2.text = ToolManager.Instance.GetGlobalText("MilitaryRank2");
    }

    public override void OnDayReset()
    {
        UpdateUI();
    }

    private void OnMilitaryLevelChange(object obj = null)
    {
        _curLevel = SeasonModel.Instance.GetCurMilitaryLevel();
        // UpdateUI re-reads the grades with the new level, which moves the selection and lock
        // states to the new rank.
        UpdateUI();
    }



    /// <summary>
    /// Refreshes only the daily gain line, in the same format and with the same clamp as the help
    /// panel. It logs and stops if the current stage config is missing.
    /// </summary>
    private void OnMilitaryChange()
    {
        var seasonMeta = SeasonModel.Instance.GetCurStageMeta();
        if (seasonMeta == null)
        {
            Logger.LogError("SeasonModel获取SeasonStage配置为空");
            return;
        }
  

        _uiMid.dailyLimit.text = LanguageManager.GetFormat("Season_77", ToolManager.Instance.GetCostStr(System.Math.Clamp(SeasonModel.Instance.MilitaryAddExp, 0, SeasonModel.Instance.MilitaryAddExpMax), SeasonModel.Instance.MilitaryAddExpMax));

    }

    public override void OnAddUIListener()
    {
        // Each listener added here is removed in OnRemoveUIListener with the same handler, so the
        // pairs must be kept in step.
        AddListener(UIEventType.OnMilitaryInfo, UpdateDailyGift);
        PropertyObserverManager.Instance.AddMineListener((int)PropCode.Attr_MilitaryLeve, OnMilitaryLevelChange);
        PropertyObserverManager.Instance.AddMineListener((int)PropCode.Attr_PvPScore, UpdateLevelShow);

    }
    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnMilitaryInfo, UpdateDailyGift);
        PropertyObserverManager.Instance.RemoveMineListener((int)PropCode.Attr_MilitaryLeve, OnMilitaryLevelChange);
        PropertyObserverManager.Instance.RemoveMineListener((int)PropCode.Attr_PvPScore, UpdateLevelShow);
    }
    public override void OnHide() { }
}
