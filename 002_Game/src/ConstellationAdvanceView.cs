/*
 * Drives a constellation upgrade panel built on FairyGUI. It shows a list of constellations, up to
 * MAX_STAR_COUNT star slots for the selected one, attribute lists and an upgrade-cost list. The
 * shared GameData advanceInfo holds the selected constellationId and starId, where starId 0 means
 * the whole constellation is selected rather than one star. List clicks, star clicks, the
 * close-select button, and star-up, property or bag events write the selection and then rerun
 * Update methods that read it back. List rows map to constellationMeta keys as selectedIndex + 1,
 * and UpdateStarPosition copies that row's ConstellationType into advanceInfo, so it runs first
 * whenever the constellation changes.
 */
using FairyGUI;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// OnInitUIMid builds the view wrapper, OnCreate wires handlers and builds star slots once, and
/// OnShow resets the selection every time the panel opens.
/// </summary>
public class ConstellationAdvanceView : UIPanelBase
{
    /// <summary>
    /// Holds the boxed ints "constellationId" and "starId", read back with (int) casts; OnShow sets
    /// both before any Update method reads them.
    /// </summary>
    private GameData advanceInfo = new GameData();
    private MidConstellationAdvanceView _uiMid;
    /// <summary>
    /// Each entry is a "type:value" string parsed by the attribute row renderers; UpdateAttrList
    /// and OnClickPreviewBtn reassign these arrays, possibly to null, before setting the list item
    /// counts.
    /// </summary>
    private string[] curAttrList = new string[10];
    private string[] nextAttrList = new string[10];
    /// <summary>
    /// Star slot objects created once in InitStar and reused for every constellation; slot i always
    /// shows starMetas[i] of the selected constellation.
    /// </summary>
    private List<GObject> starPositionCom = new List<GObject>();
    /// <summary>
    /// Keyed by ConstellationType; each OnItemRender call stores the row component it just filled,
    /// replacing any earlier one for that type.
    /// </summary>
    private Dictionary<int, GComponent> constellationComs = new Dictionary<int, GComponent>();
    /// <summary>
    /// Key is the constellation id, which equals list row index + 1; element 0 of each list
    /// supplies the name, icon, underlay and open requirements for the whole constellation.
    /// </summary>
    private Dictionary<int, List<ConstellationStarMeta>> constellationMeta = new Dictionary<int, List<ConstellationStarMeta>>();
    private CommmonBgCom commmonBgCom;
    /// <summary>
    /// "itemId:count" strings rebuilt by UpdateAdvanceConsume and read by OnConsumeRender.
    /// </summary>
    private List<string> consumeStrs = new List<string>();
    /// <summary>
    /// Written back to the list when a locked constellation is clicked, undoing the selection
    /// change the click already made.
    /// </summary>
    private int lastSelectedIndex = 0;
    private GTextField btnFlowText;
    /// <summary>
    /// Property id and value pairs for the attribute tip, filled in ShowConstellationAttr.
    /// </summary>
    private List<KeyValuePair<int, int>> attrList = new List<KeyValuePair<int, int>>();
    private GList mAttrList;
    private GTextField latAttrTitle;
    private GTextField previewText;
    private GGraph maskBtn;
    private GButton mCloseSelectBtn;
    /// <summary>
    /// Maps StarIndex 1 to 5 to the numeral text used in the selected-star label in UpdateAttrList;
    /// any other starId would throw KeyNotFoundException there.
    /// </summary>
    private Dictionary<int, string> starIdDict = new Dictionary<int, string>() { { 1, "I" }, { 2, "II" }, { 3, "III" }, { 4, "IV" }, { 5, "V" } };
    /// <summary>
    /// Number of star slots built by InitStar and the total shown in each row's star count label.
    /// </summary>
    private int MAX_STAR_COUNT = 5;
    private CommonScrollingTextCom _comScrollingLabLevel;
    /// <summary>
    /// True while the current-attribute list shows next-level attributes; OnClickPreviewBtn toggles
    /// it, and OnShow and UpdateAttrList set it back to false.
    /// </summary>
    private bool isPreview = false;
    /// <summary>
    /// Runs before OnCreate, which reads every widget through _uiMid.
    /// </summary>
    public override void OnInitUIMid()
    {
        _uiMid = new MidConstellationAdvanceView(view);
    }

    /// <summary>
    /// onClick.Set replaces any earlier listener instead of adding one, so wiring handlers here
    /// cannot stack duplicates.
    /// </summary>
    public override void OnCreate(object obj = null)
    {
        commmonBgCom = _uiMid.comBg as CommmonBgCom;
        commmonBgCom.Init(this, "");
        InitMaskLayer();
        _comScrollingLabLevel = _uiMid.comScrollingLabLevel as CommonScrollingTextCom;
        _uiMid.btnAttrPre.onClick.Set(ShowConstellationAttr);
        _uiMid.btnAdvance.onClick.Set(OnClickAdvance);
        _uiMid.listConstellation.itemRenderer = OnItemRender;
        _uiMid.listConstellation.onClickItem.Set(OnClickConstellationItem);
        _uiMid.listConsume.itemRenderer = OnConsumeRender;
        _uiMid.listCurAttr.itemRenderer = OnCurAttrRender;
        _uiMid.listNextAttr.itemRenderer = OnNextAttrRender;
        _uiMid.previewBtn.onClick.Set(OnClickPreviewBtn);
        _uiMid.btnFlow.onClick.Set(OnClickFlowBtn);
        // Caches child text fields so the update methods can switch label text without repeated
        // lookups.
        btnFlowText = _uiMid.btnFlow.GetChild("title").asTextField;
        mAttrList = _uiMid.attrTip.GetChild("attrList").asList;
        mAttrList.itemRenderer = OnAttrListItemRender;
        // Child "n58" of the root view; its text switches between the current-attribute title and
        // the preview title.
        latAttrTitle = view.GetChild("n58").asTextField;
        previewText = _uiMid.previewBtn.GetChild("title").asTextField;
        maskBtn = view.GetChild("maskBtn").asGraph;
        // ShowConstellationAttr shows this mask, and tapping it hides the tip and the mask
        // together.
        maskBtn.onClick.Set(() => {
            _uiMid.attrTip.visible = false;
            //遮罩关闭
            maskBtn.visible = false;
        });
        // Slots must exist before any UpdateStarPosition call, since that method loops over
        // starPositionCom.
        InitStar();
        mCloseSelectBtn = view.GetChild("closeSelect").asButton;
        mCloseSelectBtn.onClick.Set(OnClickCloseSelect);

    }

    /// <summary>
    /// Creates MAX_STAR_COUNT "starItem" objects from the "Constellation" package under StarsComs;
    /// their positions come later from each meta's Xy2.
    /// </summary>
    private void InitStar()
    {
        for (int i = 0; i < MAX_STAR_COUNT; i++)
        {
            GObject obj = UIPackage.CreateObject("Constellation", "starItem");
            _uiMid.StarsComs.AddChild(obj);
            starPositionCom.Add(obj);
        }
    }

    /// <summary>
    /// Resets to constellation 1 with no star selected, reloads all star metadata from the dao and
    /// rebuilds the constellation list.
    /// </summary>
    public override void OnShow(int pageIdx, object obj = null)
    {
        int constellationId = 1;
        advanceInfo["constellationId"] = constellationId;
        advanceInfo["starId"] = 0;
        ConstellationStarDao dao = Singleton<DaoManager>.Instance.GetDao(DBName.ConstellationStarDB) as ConstellationStarDao;
        constellationMeta = dao.GetAllMetaDict();
        // Setting numItems renders each row through OnItemRender.
        _uiMid.listConstellation.numItems = constellationMeta.Count;
        foreach (var item in constellationMeta)
        {
            List<ConstellationStarMeta> metas = item.Value;
            // The row index is key - 1, so key 1 becomes row 0; the selection and star slots are
            // set only for the entry whose first meta has ConstellationType 1.
            if (constellationId == metas[0].ConstellationType)
            {
                _uiMid.listConstellation.selectedIndex = item.Key - 1;
                UpdateStarPosition();
            }
        }
        // Saved so that a later click on a locked constellation can restore this row.
        lastSelectedIndex = _uiMid.listConstellation.selectedIndex;
        UpdateTitle(constellationId);
        UpdateConstellState();
        UpdateAdvanceConsume();
        // Closes the attribute tip and mask and leaves preview mode, so each opening starts in the
        // normal view.
        _uiMid.attrTip.visible = false;
        maskBtn.visible = false;
        isPreview = false;
    }

    /// <summary>
    /// Star-up events and the property listener both run a full UpdateView; bag changes only redo
    /// the cost list, because held item counts appear only there.
    /// </summary>
    public override void OnAddUIListener()
    {
        AddListener(UIEventType.UPDATE_STAR_UP, UpdateView);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(101, UpdateView);
        AddListener(UIEventType.OnBagChange, UpdateBagData);
    }

    /// <summary>
    /// Must remove the same three registrations; delegates built from the same method on the same
    /// instance compare equal, so removal matches.
    /// </summary>
    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.UPDATE_STAR_UP, UpdateView);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(101, UpdateView);
        RemoveListener(UIEventType.OnBagChange, UpdateBagData);
    }

    private void UpdateBagData(object obj)
    {
        UpdateAdvanceConsume();
    }

    /// <summary>
    /// Returns from star mode to the whole-constellation view by clearing starId, then redraws
    /// everything; constellationId stays as it was.
    /// </summary>
    private void OnClickCloseSelect(EventContext context)
    {
        int constellationId = (int)advanceInfo["constellationId"];
        advanceInfo["starId"] = 0;
        UpdateView();
    }

    /// <summary>
    /// Toggles the current-attribute list between the constellation's current and next-level
    /// attributes. It can only be reached with starId 0, because UpdateAttrList shows previewBtn
    /// only then.
    /// </summary>
    private void OnClickPreviewBtn(EventContext context)
    {
        isPreview = !isPreview;
        int constellationId = (int)advanceInfo["constellationId"];
        if (isPreview)
        {
            curAttrList = Singleton<ConstellationModule>.Instance.GetNextConstellationAttrList(constellationId);
            int nextLevel = Singleton<ConstellationModule>.Instance.GetConstellationNextLevel(constellationId);
            int curLevel = Singleton<ConstellationModule>.Instance.GetConstellationLevel(constellationId);
            int maxLevel = Singleton<ConstellationModule>.Instance.GetMaxStarLevel(constellationId);
            // At max level there is no next level, so a fixed text (Constellation_15) replaces the
            // formatted next-level title.
            if (curLevel == maxLevel)
            {
                latAttrTitle.text = LanguageManager.Get("Constellation_15");
            }
            else
            {
                string nextStr = Singleton<ConstellationModule>.Instance.ConvertLevelToStr(nextLevel);
                latAttrTitle.text = string.Format(LanguageManager.Get("Constellation_26"), nextStr);
            }
            previewText.text = LanguageManager.Get("Constellation_28");
            // labAttr is hidden in preview; in normal mode it shows only when there are no current
            // attributes.
            _uiMid.labAttr.visible = false;
        }
        else
        {
            curAttrList = Singleton<ConstellationModule>.Instance.GetCurConstellationAttrList(constellationId);
            latAttrTitle.text = LanguageManager.Get("Constellation_25");
            previewText.text = LanguageManager.Get("Constellation_27");
            _uiMid.labAttr.visible = curAttrList == null || curAttrList.Length == 0;
        }
        // A null or empty array gives zero rows, so OnCurAttrRender never indexes into null.
        if (curAttrList != null && curAttrList.Length != 0)
        {
            _uiMid.listCurAttr.numItems = curAttrList.Length;
        }
        else
        {
            _uiMid.listCurAttr.numItems = 0;
        }
    }

    /// <summary>
    /// Gates the switch on the first star meta's OpenLevel (player level) and OpenNLevel (compared
    /// with GetNormalStarTotalLevel), where 0 means no requirement. If a requirement is unmet, the
    /// previous row is restored and a tip is shown; otherwise the row is recorded and the panel
    /// redraws.
    /// </summary>
    private void OnClickConstellationItem(EventContext context)
    {
        int constellationId = _uiMid.listConstellation.selectedIndex + 1;
        ConstellationStarMeta firstStarMeta = constellationMeta[constellationId][0];
        // Switching constellations always clears the star selection.
        advanceInfo["starId"] = 0;
        int needPlayerLevel = firstStarMeta.OpenLevel;
        int curPlayerLevel = Singleton<HeroModel>.Instance.GetLevel();
        int needStarTotalLevel = Singleton<ConstellationModule>.Instance.GetNormalStarTotalLevel();
        int needOpenExLevel = firstStarMeta.OpenNLevel;
        // Four cases depend on which requirements are nonzero; for example, OpenLevel 30,
        // OpenNLevel 0 and player level 25 restore the old row and show Constellation_18 formatted
        // with 30.
        if (needPlayerLevel != 0 && needOpenExLevel == 0)
        {
            if (curPlayerLevel < needPlayerLevel)
            {
                _uiMid.listConstellation.selectedIndex = lastSelectedIndex;
                Singleton<ToolManager>.Instance.ShowLineTip(string.Format(LanguageManager.Get("Constellation_18"), needPlayerLevel));
                return;
            }
            else
            {
                lastSelectedIndex = _uiMid.listConstellation.selectedIndex;
            }
        }
        else if (needPlayerLevel != 0 && needOpenExLevel != 0)
        {
            // With both requirements set, failing either one blocks the switch, and the tip is
            // formatted with both values.
            if (curPlayerLevel < needPlayerLevel || needStarTotalLevel < needOpenExLevel)
            {
                _uiMid.listConstellation.selectedIndex = lastSelectedIndex;
                Singleton<ToolManager>.Instance.ShowLineTip(string.Format(LanguageManager.Get("Constellation_19"), needPlayerLevel, needOpenExLevel));
                return;
            }
            else
            {
                lastSelectedIndex = _uiMid.listConstellation.selectedIndex;
            }
        }
        else if (needPlayerLevel == 0 && needOpenExLevel != 0)
        {
            if (needStarTotalLevel < needOpenExLevel)
            {
                _uiMid.listConstellation.selectedIndex = lastSelectedIndex;
                Singleton<ToolManager>.Instance.ShowLineTip(string.Format(LanguageManager.Get("Constellation_20"), needOpenExLevel));
                return;
            }
            else
            {
                lastSelectedIndex = _uiMid.listConstellation.selectedIndex;
            }
        }
        else
        {
            // With neither requirement set, the switch is always allowed.
            lastSelectedIndex = _uiMid.listConstellation.selectedIndex;
        }
        // UpdateStarPosition goes first because it writes the new constellation id into
        // advanceInfo, which UpdateAdvanceConsume and UpdateConstellState read.
        UpdateStarPosition();
        UpdateTitle(constellationId);
        UpdateAdvanceConsume();
        UpdateConstellState();
    }


    /// <summary>
    /// The sender's data is the GameData that UpdateStarPosition attached to the slot; both ids are
    /// copied into advanceInfo, and the panel redraws in star mode.
    /// </summary>
    private void OnClickStarCom(EventContext context)
    {
        GComponent com = context.sender as GComponent;
        GameData data = (GameData)com.data;
        int constellationId = (int)data["constellationId"];
        int starId = (int)data["starId"];
        advanceInfo["constellationId"] = constellationId;
        advanceInfo["starId"] = starId;
        UpdateStarPosition();
        UpdateAdvanceConsume();
        UpdateAttrList();
        UpdateTitle(constellationId);
        UpdateConstellState();
    }
    /// <summary>
    /// 点击跟随、醒目跟随按钮
    /// </summary>
    /// <param name="context"></param>
    private void OnClickFlowBtn(EventContext context)
    {
        // For an open constellation, sends a follow request with false if it is already the
        // current one and with true otherwise; for a closed one, shows a tip instead.
        int constellationId = (int)advanceInfo["constellationId"];
        bool isOpen = Singleton<ConstellationModule>.Instance.JudgeConstellationIsOpen(constellationId);
        int curConstellationId = Singleton<ConstellationModule>.Instance.GetCurConstellationID();
        if (isOpen)
        {
            if (curConstellationId == constellationId)
            {
                Singleton<ConstellationModule>.Instance.SendConstellationFollow(constellationId, false);
            }
            else
            {
                Singleton<ConstellationModule>.Instance.SendConstellationFollow(constellationId, true);
            }
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Constellation_9"));
        }
    }
    /// <summary>
    /// Acts only when both ids are nonzero, which holds in star mode, the only mode where
    /// btnAdvance is visible.
    /// </summary>
    private void OnClickAdvance(EventContext context)
    {
        int constellationId = (int)advanceInfo["constellationId"];
        int starId = (int)advanceInfo["starId"];
        if (constellationId != 0 && starId != 0)
        {
            int curStarLevel = Singleton<ConstellationModule>.Instance.GetStarLevel(constellationId, starId);
            int curConstellationExLevel = Singleton<ConstellationModule>.Instance.GetConstellationExtraLevel(constellationId);
            ConstellationStarDao dao = Singleton<DaoManager>.Instance.GetDao(DBName.ConstellationStarDB) as ConstellationStarDao;
            // Metas are indexed by starId - 1, so StarIndex 1 is element 0.
            ConstellationStarMeta starMeta = dao.GetMetasByConstellationId(constellationId)[starId - 1];
            // MaxLevel holds comma-separated "extraLevel:limit" pairs; for "0:10,1:20" with extra
            // level 1 the limit is 20. If no pair matches, the limit stays 0.
            string[] limitLevelArray = starMeta.MaxLevel.Split(',');
            int needConstellationExLevel = 0;
            for (int i = 0; i < limitLevelArray.Length; i++)
            {
                string[] starLimitLevel = limitLevelArray[i].Split(":");
                if (int.Parse(starLimitLevel[0]) == curConstellationExLevel)
                {
                    needConstellationExLevel = int.Parse(starLimitLevel[1]);
                }
            }
            int maxLevel = Singleton<ConstellationModule>.Instance.GetMaxStarLevel(constellationId);
            // There are three outcomes: with limit 20 and max 50, level 20 shows the limit tip
            // without a request, level 50 shows the Constellation_8 tip, and level 15 sends
            // SendStarUp.
            if (curStarLevel >= needConstellationExLevel && curStarLevel < maxLevel)
            {
                string levelStr = Singleton<ConstellationModule>.Instance.ConvertLevelToStr(needConstellationExLevel);
                string showTip = string.Format(LanguageManager.Get("Constellation_16"), levelStr);
                Singleton<ToolManager>.Instance.ShowLineTip(showTip);
                return;
            }
            else if (curStarLevel >= maxLevel)
            {
                //已满级
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Constellation_8"));
            }
            else
            {
                Singleton<ConstellationModule>.Instance.SendStarUp(constellationId, starId);
            }
        }
    }
    /// <summary>
    /// 显示星座属性
    /// </summary>
    /// <param name="context"></param>
    private void ShowConstellationAttr(EventContext context)
    {
        int constellationId = (int)advanceInfo["constellationId"];
        bool isOpen = Singleton<ConstellationModule>.Instance.JudgeConstellationIsOpen(constellationId);
        if (!isOpen)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Constellation_9"));
            return;
        }
        attrList = Singleton<ConstellationModule>.Instance.GetConstellatioAttr(constellationId).ToList();
        mAttrList.numItems = attrList.Count;
        _uiMid.attrTip.visible = !_uiMid.attrTip.visible;
        maskBtn.visible = true;
    }


    /// <summary>
    /// Redraws the whole panel and keeps the current selection; resetting numItems re-renders every
    /// row so lock states and red points refresh. The optional parameter lets it serve directly as
    /// an event callback.
    /// </summary>
    private void UpdateView(object obj = null)
    {
        _uiMid.listConstellation.numItems = constellationMeta.Count;
        UpdateStarPosition();
        UpdateAdvanceConsume();
        int constellationId = (int)advanceInfo["constellationId"];
        UpdateTitle(constellationId);
        UpdateConstellState();
    }

    /// <summary>
    /// labStage stays blank at level 0 and otherwise shows the converted level text; the title
    /// always comes from the first meta's Name.
    /// </summary>
    private void UpdateTitle(int constellationId)
    {
        int starId = (int)advanceInfo["starId"];
        List<ConstellationStarMeta> starMetas = constellationMeta[constellationId];
        _uiMid.labStage.text = "";
        int constellationLevel = Singleton<ConstellationModule>.Instance.GetConstellationLevel(constellationId);
        if (constellationLevel > 0)
        {
            _uiMid.labStage.text = Singleton<ConstellationModule>.Instance.ConvertLevelToStr(constellationLevel);
        }
        _uiMid.labTitle.text = starMetas[0].Name;
    }

    /// <summary>
    /// starId 0 shows the follow button and state label, and any other starId shows the advance
    /// button. The state text follows the same gates as OnClickConstellationItem: Constellation_5
    /// when open, _17 when a requirement is unmet and _1 otherwise.
    /// </summary>
    private void UpdateConstellState()
    {
        int starId = (int)advanceInfo["starId"];
        int constellationId = (int)advanceInfo["constellationId"];
        _uiMid.btnFlow.visible = starId == 0;
        _uiMid.labState.visible = starId == 0;
        _uiMid.btnAdvance.visible = starId != 0;
        ConstellationStarMeta firstStarMeta = constellationMeta[constellationId][0];

        bool isOpen = Singleton<ConstellationModule>.Instance.JudgeConstellationIsOpen(constellationId);
        int needPlayerLevel = firstStarMeta.OpenLevel;
        int curPlayerLevel = Singleton<HeroModel>.Instance.GetLevel();
        int needStarTotalLevel = Singleton<ConstellationModule>.Instance.GetNormalStarTotalLevel();
        int needOpenExLevel = firstStarMeta.OpenNLevel;
        if (isOpen)
        {
            _uiMid.labState.text = LanguageManager.Get("Constellation_5");
        }
        else if (needPlayerLevel != 0 && needOpenExLevel == 0)
        {
            if (curPlayerLevel < needPlayerLevel)
            {
                _uiMid.labState.text = LanguageManager.Get("Constellation_17");
            }
            else
            {
                _uiMid.labState.text = LanguageManager.Get("Constellation_1");
            }
        }
        else if (needPlayerLevel != 0 && needOpenExLevel != 0)
        {
            if (curPlayerLevel < needPlayerLevel || needStarTotalLevel < needOpenExLevel)
            {
                _uiMid.labState.text = LanguageManager.Get("Constellation_17");
            }
            else
            {
                _uiMid.labState.text = LanguageManager.Get("Constellation_1");
            }
        }
        else if (needPlayerLevel == 0 && needOpenExLevel != 0)
        {
            if (needStarTotalLevel < needOpenExLevel)
            {
                _uiMid.labState.text = LanguageManager.Get("Constellation_17");
            }
            else
            {
                _uiMid.labState.text = LanguageManager.Get("Constellation_1");
            }
        }
        else
        {
            _uiMid.labState.text = LanguageManager.Get("Constellation_1");
        }



        // The follow button reads Constellation_22 only for the open constellation that is
        // currently followed, and Constellation_21 otherwise.
        int curConstellationId = Singleton<ConstellationModule>.Instance.GetCurConstellationID();
        if (isOpen && curConstellationId == constellationId)
        {
            btnFlowText.text = LanguageManager.Get("Constellation_22");
        }
        else
        {
            btnFlowText.text = LanguageManager.Get("Constellation_21");
        }
    }

    /// <summary>
    /// Chooses the constellation from the list selection, not from advanceInfo, and writes its
    /// ConstellationType back into advanceInfo before filling every slot.
    /// </summary>
    private void UpdateStarPosition()
    {
        // Reset to 0 here; UpdateAdvanceConsume switches it to 1 when the selected star has a cost
        // to show.
        _uiMid.ctShow.selectedIndex = 0;
        int constellationIndex = _uiMid.listConstellation.selectedIndex + 1;
        List<ConstellationStarMeta> starMetas = constellationMeta[constellationIndex];
        advanceInfo["constellationId"] = starMetas[0].ConstellationType;
        if (starMetas != null)
        {
            _uiMid.starbg.icon = starMetas[0].Underlay;
            // Every one of the MAX_STAR_COUNT slots reads starMetas[i], so each constellation needs
            // at least that many star metas.
            for (int i = 0; i < starPositionCom.Count; i++)
            {
                if (starPositionCom[i] != null)
                {
                    int constellationId = starMetas[i].ConstellationType;
                    int starId = starMetas[i].StarIndex;
                    int starLevel = Singleton<ConstellationModule>.Instance.GetStarLevel(constellationId, starId);
                    Controller ctQuality = starPositionCom[i].asCom.GetController("ctQuality");
                    Controller ctRed = starPositionCom[i].asCom.GetController("ctRed");
                    // ctRed 1 marks a star that JudgeStarCanUp reports as upgradable.
                    if (Singleton<ConstellationModule>.Instance.JudgeStarCanUp(constellationId, starId))
                    {
                        ctRed.selectedIndex = 1;
                    }
                    else
                    {
                        ctRed.selectedIndex = 0;
                    }
                    if (starLevel > 0)
                    {
                        // The quality tier is ceil(level/10) cycled through 1 to 4: level 10 gives
                        // 1, level 11 gives 2, level 40 gives 4 and level 41 gives 1 again, while
                        // level 0 uses index 0.
                        int stepLevel = (starLevel / 10 + 1);
                        if (starLevel % 10 == 0)
                        {
                            stepLevel--;
                        }
                        stepLevel %= 4;
                        if (stepLevel == 0) stepLevel = 4;
                        ctQuality.selectedIndex = stepLevel;
                    }
                    else
                    {
                        ctQuality.selectedIndex = 0;
                    }
                    // The icon is chosen by slot position i, not by starId.
                    starPositionCom[i].asCom.GetChild("icon").asLoader.url = Singleton<UIHelper>.Instance.GetLevelIcon(i);
                    string starLevelStr = Singleton<ConstellationModule>.Instance.GetStarLevelStr(constellationId, starId);
                    starPositionCom[i].asCom.GetChild("title").asTextField.text = Singleton<ConstellationModule>.Instance.GetStarLevelStr(constellationId, starId);

                    // Xy2 is an "x:y" pair of integers placed with SetXY; int.Parse throws if it
                    // is malformed.
                    string[] xyStr = starMetas[i].Xy2.Split(":");
                    starPositionCom[i].SetXY(int.Parse(xyStr[0]), int.Parse(xyStr[1]));
                    // Each pass attaches fresh ids for OnClickStarCom, and onClick.Set replaces
                    // the earlier handler, so repeated refreshes do not stack clicks.
                    GameData data = new GameData();
                    data["constellationId"] = constellationId;
                    data["starId"] = starId;
                    // Only the slot whose StarIndex equals the selected starId shows the
                    // highlight, so none does when starId is 0.
                    starPositionCom[i].asCom.GetChild("selectImg").asImage.visible = starId == (int)advanceInfo["starId"];
                    starPositionCom[i].data = data;
                    starPositionCom[i].onClick.Set(OnClickStarCom);
                }
                else
                {
                    starPositionCom[i].visible = false;
                }
            }
        }
        // The attribute panel is refreshed after every slot update.
        UpdateAttrList();
    }

    /// <summary>
    /// Works in two modes keyed on starId. Star mode splits the module's comma-separated attribute
    /// strings, labels the star by name, numeral and level, and sets ctNextProp to 1. Constellation
    /// mode takes the arrays directly, shows the constellation level and next-level tip, and sets
    /// ctNextProp to 0.
    /// </summary>
    private void UpdateAttrList()
    {
        int constellationId = (int)advanceInfo["constellationId"];
        int starId = (int)advanceInfo["starId"];
        _uiMid.labNextTip.text = LanguageManager.Get("Constellation_13");
        // Preview exists only in constellation mode, and any refresh leaves preview and restores
        // the normal titles.
        _uiMid.previewBtn.visible = starId == 0;
        isPreview = false;
        latAttrTitle.text = LanguageManager.Get("Constellation_25");
        previewText.text = LanguageManager.Get("Constellation_27");
        if (starId > 0)
        {
            // Cleared first so that a missing or empty string yields no rows rather than the
            // previous star's attributes.
            curAttrList = null;
            nextAttrList = null;
            string curAttrStr = Singleton<ConstellationModule>.Instance.GetCurStarAttrList(constellationId, starId);
            string nextAttrStr = Singleton<ConstellationModule>.Instance.GetNextStarAttrList(constellationId, starId);
            if (!string.IsNullOrEmpty(curAttrStr))
            {
                curAttrList = curAttrStr.Split(",");
            }
            if (!string.IsNullOrEmpty(nextAttrStr))
            {
                nextAttrList = nextAttrStr.Split(",");
            }
            int curConstellationLevel = Singleton<ConstellationModule>.Instance.GetConstellationLevel(constellationId);
            List<ConstellationStarMeta> starMetas = constellationMeta[constellationId];
            _comScrollingLabLevel.SetData(string.Format(LanguageManager.Get("Constellation_24"), starMetas[0].Name, starIdDict[starId],
                Singleton<ConstellationModule>.Instance.GetStarLevelStr(constellationId, starId)));
            _uiMid.ctNextProp.selectedIndex = 1;
        }
        else
        {
            curAttrList = Singleton<ConstellationModule>.Instance.GetCurConstellationAttrList(constellationId);
            nextAttrList = Singleton<ConstellationModule>.Instance.GetNextConstellationAttrList(constellationId);
            int curConstellationLevel = Singleton<ConstellationModule>.Instance.GetConstellationLevel(constellationId);
            // At level 0 the same level text is wrapped in a color tag.
            if (curConstellationLevel > 0)
            {
                _comScrollingLabLevel.SetData(string.Format(LanguageManager.Get("Constellation_23"), Singleton<ConstellationModule>.Instance.ConvertLevelToStr(curConstellationLevel)));
            }
            else
            {
                string levelText = string.Format(LanguageManager.Get("Constellation_23"), Singleton<ConstellationModule>.Instance.ConvertLevelToStr(curConstellationLevel));
                _comScrollingLabLevel.SetData(string.Format("[color=#ff3c00]{0}[/color]", levelText));
            }
            int nextLevel = Singleton<ConstellationModule>.Instance.GetConstellationNextLevel(constellationId);
            int maxLevel = Singleton<ConstellationModule>.Instance.GetMaxStarLevel(constellationId);
            // At max level there is no next level, so a fixed text replaces the formatted
            // next-level tip.
            if (curConstellationLevel == maxLevel)
            {
                _uiMid.labNextTip.text = LanguageManager.Get("Constellation_15");
            }
            else
            {
                string nextStr = Singleton<ConstellationModule>.Instance.ConvertLevelToStr(nextLevel);
                _uiMid.labNextTip.text = string.Format(LanguageManager.Get("Constellation_14"), nextStr);

            }
            _uiMid.ctNextProp.selectedIndex = 0;
        }
        // labAttr shows only when there are no current attribute rows.
        if (curAttrList != null && curAttrList.Length != 0)
        {
            _uiMid.listCurAttr.numItems = curAttrList.Length;
            _uiMid.labAttr.visible = false;
        }
        else
        {
            _uiMid.listCurAttr.numItems = 0;
            _uiMid.labAttr.visible = true;
        }
        if (nextAttrList != null && nextAttrList.Length != 0)
        {
            _uiMid.listNextAttr.numItems = nextAttrList.Length;
        }
        else
        {
            _uiMid.listNextAttr.numItems = 0;
        }
        // labName comes from the dao's metas and is set only when the list is present and
        // nonempty.
        ConstellationStarDao dao = Singleton<DaoManager>.Instance.GetDao(DBName.ConstellationStarDB) as ConstellationStarDao;
        List<ConstellationStarMeta> constellationStarMetas = dao.GetMetasByConstellationId(constellationId);
        if (constellationStarMetas != null && constellationStarMetas.Count > 0)
        {
            _uiMid.labName.text = constellationStarMetas[0].Name;
        }
    }

    /// <summary>
    /// Builds the cost list only in star mode with both ids above 0, the star below max level and a
    /// nonempty cost string, then sets ctShow to 1. For example, "7:5,8:2" gives two rows; in every
    /// other case consumeStrs stays empty and the list shows no rows.
    /// </summary>
    private void UpdateAdvanceConsume()
    {
        _uiMid.ctShow.selectedIndex = 0;
        consumeStrs.Clear();
        int constellationId = (int)advanceInfo["constellationId"];
        int starId = (int)advanceInfo["starId"];
        // The close-select button appears only while a star is selected.
        mCloseSelectBtn.visible = starId > 0;
        int starLevel = Singleton<ConstellationModule>.Instance.GetStarLevel(constellationId, starId);
        int maxLevel = Singleton<ConstellationModule>.Instance.GetMaxStarLevel(constellationId);
        if (starLevel < maxLevel && constellationId > 0 && starId > 0)
        {
            string starConsume = Singleton<ConstellationModule>.Instance.GetStarUpConsume(constellationId, starId);
            if (!string.IsNullOrEmpty(starConsume))
            {
                string[] starConsumeList = starConsume.Split(",");
                for (int i = 0; i < starConsumeList.Length; i++)
                {
                    consumeStrs.Add(starConsumeList[i]);
                }
                _uiMid.listConsume.numItems = consumeStrs.Count;
                _uiMid.ctShow.selectedIndex = 1;
            }
            else
            {
                _uiMid.listConsume.numItems = consumeStrs.Count;
            }
        }
        else
        {
            _uiMid.listConsume.numItems = consumeStrs.Count;
        }

    }

    /// <summary>
    /// Row index + 1 is the constellationMeta key. The row gets its icon, name, star count, lock
    /// state, red point and follow marker from the first star meta and the module.
    /// </summary>
    private void OnItemRender(int index, GObject item)
    {
        item.data = index;
        int constellationId = index + 1;
        GComponent content = item as GComponent;
        GTextField labName = content.GetChild("labName") as GTextField;
        GTextField labCount = content.GetChild("labCount") as GTextField;
        GTextField labState = content.GetChild("labState") as GTextField;
        Controller ctRed = content.GetController("ctRed");
        GLoader itemIcon = content.GetChild("itemLoader").asLoader;
        ConstellationStarMeta firstStarMeta = constellationMeta[constellationId][0];
        itemIcon.url = firstStarMeta.Icon;
        int index_constellationId = firstStarMeta.ConstellationType;
        int constellationCount = Singleton<ConstellationModule>.Instance.GetConstellationStarCount(index_constellationId);
        bool isOpen = Singleton<ConstellationModule>.Instance.JudgeConstellationIsOpen(index_constellationId);

        GButton btn = content.GetChild("flowBtn").asButton;
        // The red point on flowBtn needs the constellation open and JudgeHaveConstellationOut
        // true; the button itself shows only on the open constellation returned by
        // GetCurConstellationID.
        Singleton<RedManager>.Instance.SetBtnRedPointState(btn, isOpen && Singleton<ConstellationModule>.Instance.JudgeHaveConstellationOut(), 18, 5);
        int curConstellationId = Singleton<ConstellationModule>.Instance.GetCurConstellationID();
        btn.visible = false;
        if (isOpen && curConstellationId == index_constellationId)
        {
            btn.visible = true;
        }


        if (Singleton<ConstellationModule>.Instance.JudgeStarHaveCanUp(index_constellationId))
        {
            ctRed.selectedIndex = 1;
        }
        else
        {
            ctRed.selectedIndex = 0;
        }
        item.icon = firstStarMeta.Icon;
        labName.text = firstStarMeta.Name;
        // Formatted with the constellation's star count and MAX_STAR_COUNT.
        labCount.text = string.Format(LanguageManager.Get("Constellation_6"), constellationCount, MAX_STAR_COUNT);
        int needPlayerLevel = firstStarMeta.OpenLevel;
        int curPlayerLevel = Singleton<HeroModel>.Instance.GetLevel();
        int needStarTotalLevel = Singleton<ConstellationModule>.Instance.GetNormalStarTotalLevel();
        int needOpenExLevel = firstStarMeta.OpenNLevel;
        if (isOpen)
        {
            labState.text = LanguageManager.Get("Constellation_5");
        }
        else if (needPlayerLevel != 0 && needOpenExLevel == 0)
        {
            if (curPlayerLevel < needPlayerLevel)
            {
                labState.text = LanguageManager.Get("Constellation_17");
            }
            else
            {
                labState.text = LanguageManager.Get("Constellation_1");
            }
        }
        else if (needPlayerLevel != 0 && needOpenExLevel != 0)
        {
            // When OpenNLevel applies and the gate fails, the name gets a red "(current/required)"
            // suffix; a total of 12 against a need of 20 shows (12/20).
            if (curPlayerLevel < needPlayerLevel || needStarTotalLevel < needOpenExLevel)
            {
                labState.text = LanguageManager.Get("Constellation_17");
                labName.text = firstStarMeta.Name + string.Format("[color=#FF3C00]({0}/{1})[/color]", needStarTotalLevel, needOpenExLevel);
            }
            else
            {
                labState.text = LanguageManager.Get("Constellation_1");
            }
        }
        else if (needPlayerLevel == 0 && needOpenExLevel != 0)
        {
            if (needStarTotalLevel < needOpenExLevel)
            {
                labState.text = LanguageManager.Get("Constellation_17");
                labName.text = firstStarMeta.Name + string.Format("[color=#FF3C00]({0}/{1})[/color]", needStarTotalLevel, needOpenExLevel);
            }
            else
            {
                labState.text = LanguageManager.Get("Constellation_1");
            }
        }
        else
        {
            labState.text = LanguageManager.Get("Constellation_1");
        }

        // Replaces or adds the entry so the dictionary always holds the row component rendered
        // last for this type.
        if (constellationComs.ContainsKey(index_constellationId))
        {
            constellationComs[index_constellationId] = content;
        }
        else
        {
            constellationComs.Add(index_constellationId, content);
        }
    }

    /// <summary>
    /// An entry such as "3:150" selects AttributeDisplayMeta 3 for the name and PropCode 3 to
    /// format 150. Child "n25" is shown on even rows only.
    /// </summary>
    private void OnCurAttrRender(int index, GObject item)
    {
        item.data = index;
        GComponent com = item as GComponent;
        GTextField attrValue = (item as GComponent).GetChild("labAttr").asTextField;
        string attrForamt = curAttrList[index];
        int attrType = int.Parse(attrForamt.Split(":")[0]);
        int attrValueData = int.Parse(attrForamt.Split(":")[1]);
        AttributeDisplayMeta attrMeta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, attrType) as AttributeDisplayMeta;
        attrValue.text = string.Format("[color=#a49d8e]{0}[/color]: [color=#628d3e]{1}[/color]", attrMeta.Display, Singleton<ToolManager>.Instance.GetPropValueById((PropCode)attrType, attrValueData));
        (com.GetChild("n25") as GImage).visible = index % 2 == 0;
    }

    /// <summary>
    /// Works like OnCurAttrRender but reads nextAttrList.
    /// </summary>
    private void OnNextAttrRender(int index, GObject item)
    {
        item.data = index;
        GComponent com = item as GComponent;
        GTextField attrValue = (item as GComponent).GetChild("labAttr").asTextField;
        string attrForamt = nextAttrList[index];
        int attrType = int.Parse(attrForamt.Split(":")[0]);
        int attrValueData = int.Parse(attrForamt.Split(":")[1]);
        AttributeDisplayMeta attrMeta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, attrType) as AttributeDisplayMeta;
        attrValue.text = string.Format("[color=#a49d8e]{0}[/color]: [color=#628d3e]{1}[/color]", attrMeta.Display, Singleton<ToolManager>.Instance.GetPropValueById((PropCode)attrType, attrValueData));

        (com.GetChild("n25") as GImage).visible = index % 2 == 0;
    }

    /// <summary>
    /// An entry such as "7:5" is compared with the bag count for item 7: with 3 held,
    /// Constellation_3 is formatted with (3, 5), and with 5 or more held, Constellation_2 is used.
    /// </summary>
    private void OnConsumeRender(int index, GObject item)
    {
        item.data = index;
        CommonItemCom com = item.asCom as CommonItemCom;
        com.AddClickShowTip();
        string consumeData = consumeStrs[index];
        int id = int.Parse(consumeData.Split(":")[0]);
        int count = int.Parse(consumeData.Split(":")[1]);
        // GetItemCount's result is cast to int before comparing with the required count.
        int countInBag = (int)Singleton<ItemModel>.Instance.GetItemCount(id);
        com.SetData(id, -1, false, true);
        if (countInBag >= count)
        {
            com.SetCountText(string.Format(LanguageManager.Get("Constellation_2"), countInBag, count));
        }
        else
        {
            com.SetCountText(string.Format(LanguageManager.Get("Constellation_3"), countInBag, count));
        }
    }
    /// <summary>
    /// The pair's key picks the display name and the PropCode used to format the value.
    /// </summary>
    private void OnAttrListItemRender(int index, GObject item)
    {
        GComponent com = item as GComponent;
        GTextField labContent = com.GetChild("content").asTextField;
        GTextField labValue = com.GetChild("value").asTextField;
        int propId = attrList[index].Key;
        int propValue = attrList[index].Value;
        AttributeDisplayMeta attrMeta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, propId) as AttributeDisplayMeta;
        labContent.text = attrMeta.Display;
        labValue.text = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)propId, propValue);
    }
}
