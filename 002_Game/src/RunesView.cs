/*
 * Drives a FairyGUI rune panel with three columns: a list of rune tabs on the left, plus a popup
 * of bag runes for one slot; five rune slots with a combat score in the middle; and resonance
 * tiers with a summed attribute total on the right. OnInitUIMid builds the view wrappers and the
 * slot dictionary. OnCreate then wires handlers through InitLeft, InitMiddle and InitRight. Tab
 * clicks, the quality filter, slot-click events, RuneOp events and the property listener all end
 * in RefreshAllUI, which redraws every column from the shared fields _mCurrentTab,
 * _mCurrentOpenPos, _mCurrentQuality, _mRuneDescList and propertyDatas. Engrave requests go out
 * through RuneModule and do not redraw the view themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using NetCmd;
using UnityEngine;

public class RunesView : UIPanelBase
{
    /// <summary>
    /// Wrapper over the root view, created in OnInitUIMid; every other method reaches named
    /// children through it.
    /// </summary>
    private MidRunesView _midUIRunesView;
    /// <summary>
    /// Wraps the SelectRunes popup subtree that lists bag runes for the slot in _mCurrentOpenPos.
    /// </summary>
    private MidRunesTips _midRunesTips;

    private GTextField _mCombatEffecttiveText;
    /// <summary>
    /// One RuneCom per slot, in slot order 0 to 4. RefreshMiddle writes entry i from tabRunes[i],
    /// so tabRunes is expected to have at most five entries.
    /// </summary>
    private List<RuneCom> _mRunIcon;
    /// <summary>
    /// Slot components keyed 1 to 5. InitMiddle stores the zero-based slot index in each one's
    /// data.
    /// </summary>
    private Dictionary<int, GComponent> _mRuneDict;

    /// <summary>
    /// Rotation in degrees for each slot's background and lock loaders, indexed by zero-based slot.
    /// </summary>
    private static readonly int[] Roate = { 90, 63, 0, -55, -90 };

    /// <summary>
    /// XY offset of each slot's rune icon component, indexed the same way as Roate.
    /// </summary>
    private static readonly Vector2[] Positon =
    {
        new Vector2(10, 11), new Vector2(10, 11), new Vector2(13, 11), new Vector2(18, 11), new Vector2(18, 11)
    };

    /// <summary>
    /// Resonance tiers of the current tab, reloaded on each tab change. RefreshRight uses each
    /// entry's next neighbour's level as an upper bound, so it expects rising level order.
    /// </summary>
    private List<RunTabVirationData> _mRuneDescList;
    /// <summary>
    /// Zero-based slot whose popup is open. It is set from the ClickRunePos event, filters the bag
    /// list and becomes Pos in single engrave requests.
    /// </summary>
    private int _mCurrentOpenPos = 0;
    /// <summary>
    /// Coloured attribute lines of the resonance row most recently rendered. OnRenderBuffItem reads
    /// it while OnRenderResonceItem is sizing that row's buff list, and the next row overwrites it.
    /// </summary>
    private List<string> _mAttrDescList;
    /// <summary>
    /// Lines of the Total list, rebuilt by SetAttrAllPreview on each refresh.
    /// </summary>
    private List<string> _mAttrAllPreview = new List<string>();
    /// <summary>
    /// Tab ids start at 1, which is ListRune's selected index plus one.
    /// </summary>
    private int _mCurrentTab = 1;
    /// <summary>
    /// Zero-based quality filter. OnQualityChange maps combo value "1" (the RuneTypeAll entry) to
    /// 0.
    /// </summary>
    private int _mCurrentQuality = 0;
    private GImage _mAttckImg;
    private GImage _mDefImg;
    private GLoader _mRuneLoader;

    public override void OnInitUIMid()
    {
        // InitMiddle reads _mRuneDict and OnCreate uses these wrappers, so this setup must run
        // before them.
        _midUIRunesView = new MidRunesView(view);
        _midRunesTips = new MidRunesTips(_midUIRunesView.SelectRunes);

        _mRuneDict = new Dictionary<int, GComponent>();
        _mRuneDict[1] = _midUIRunesView.Rune1;
        _mRuneDict[2] = _midUIRunesView.Rune2;
        _mRuneDict[3] = _midUIRunesView.Rune3;
        _mRuneDict[4] = _midUIRunesView.Rune4;
        _mRuneDict[5] = _midUIRunesView.Rune5;

        // Starts on tab 1, matching the default _mCurrentTab and the ListRune selection set in
        // InitLeft.
        _mRuneDescList = Singleton<RuneModel>.Instance.GetRuneVirationDescByRunTab(_mCurrentTab);

        _midUIRunesView.btnCompound.onClick.Add(OnClickBtnCompound);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        // Cast with as; Init is then called on the result without a null check.
        commmonBgCom = view.GetChild("comBg") as CommmonBgCom;
        commmonBgCom.Init(this, "");
        InitAllUI();
    }

    private void InitAllUI()
    {
        InitLeft();
        InitMiddle();
        InitRight();
    }

    /// <summary>
    /// Full redraw of all three columns, used after every change of tab, slot, filter or rune data.
    /// </summary>
    private void RefreshAllUI()
    {
        RefreshLeft();
        RefreshMiddle();
        RefreshRight();
    }


    private void InitLeft()
    {
        // Hiding the popup leaves _mCurrentOpenPos and _mCurrentQuality unchanged until the next
        // slot click resets them.
        _midUIRunesView.SelectRunes.GetChild("mask").asButton.onClick.Set(() => { _midUIRunesView.SelectRunes.visible = false; });
        _midUIRunesView.SelectRunes.GetChild("tip").onClick.Set(
            () => { Singleton<InterfaceJumpManager>.Instance.ShowUIByNameParam("StoreView"); });
        // OnRenderRuneItem stores each row's tab id in its data, which OnClickRuneTab then reads
        // back.
        _midUIRunesView.ListRune.itemRenderer = OnRenderRuneItem;
        _midUIRunesView.ListRune.onClickItem.Add(OnClickRuneTab);
        _midUIRunesView.ListRune.selectedIndex = 0;

        _midRunesTips.RuneList.itemRenderer = OnRenderRuneTipsItem;
        _midRunesTips.RuneList.onClickItem.Add(OnClickSelectRune);
        // Five labels shown in this order. The parallel values "1" to "5" go through
        // OnQualityChange, so "All" becomes filter 0, White 1, Green 2, Blue 3 and Purple 4.
        _midRunesTips.qualityCombo.items = new[]
        {
            LanguageManager.Get("RuneTypeAll"), LanguageManager.Get("RuneTypeWhite"),
            LanguageManager.Get("RuneTypeGreen"), LanguageManager.Get("RuneTypeBlue"),
            LanguageManager.Get("RuneTypePurple")
        };
        _midRunesTips.qualityCombo.values = new[] { "1", "2", "3", "4", "5" };
        _midRunesTips.qualityCombo.onChanged.Add(OnQualityChange);
    }

    private void RefreshLeft()
    {
        RuneTabDao dao = Singleton<DaoManager>.Instance.GetDao(DBName.RuneTabDB) as RuneTabDao;
        // Shows one more tab than GetConformLvMetaCount reports, capped at 10. For example, a
        // count of 3 renders four tab rows.
        _midUIRunesView.ListRune.numItems = Math.Clamp(dao.GetConformLvMetaCount() + 1, 0, 10);
        // Rebuilt before the popup count is set, because OnRenderRuneTipsItem indexes
        // propertyDatas by row.
        propertyDatas = Singleton<RuneModel>.Instance.GetRuneDataByTabAndQuality(_mCurrentTab, _mCurrentQuality,
            _mCurrentOpenPos);
        _midRunesTips.RuneList.numItems = propertyDatas.Count;
        // RuneTabDB Type 1 gives the attack title; any other type gives the defence title.
        if ((Singleton<DaoManager>.Instance.Query(DBName.RuneTabDB, _mCurrentTab, true) as RuneTabMeta).Type == 1)
        {
            _midRunesTips.title.text = LanguageManager.Get("RuneNameAttack");
        }
        else
        {
            _midRunesTips.title.text = LanguageManager.Get("RuneNameDef");
        }

        // The empty-list tip is shown only when the current filter leaves no runes.
        _midRunesTips.tip.visible = propertyDatas.Count == 0;
    }

    private void InitMiddle()
    {
        _mCombatEffecttiveText = _midUIRunesView.zdl.GetChild("zdlNum").asTextField;
        _mRunIcon = new List<RuneCom>();

        // Builds one RuneCom per slot. The slot component's data and the RuneIcon both get the
        // zero-based index i - 1.
        for (int i = 1; i <= 5; i++)
        {
            _mRuneDict[i].data = i - 1;
            var runeIcon = new RuneIcon(_mRuneDict[i].GetChild("runeBg").asCom, i - 1);
            RuneCom runeCom = new RuneCom();
            runeCom.mLockImg = _mRuneDict[i].GetChild("lock").asLoader;
            runeCom.mRuneIcon = runeIcon;
            runeCom.mNameText = _mRuneDict[i].GetChild("textBg").asTextField;
            runeCom.mRunePPbg = _mRuneDict[i].GetChild("ppbg").asLoader;
            runeCom.mRuneTextbg = _mRuneDict[i].GetChild("text").asImage;
            runeCom.mRedPoint = _mRuneDict[i].GetChild("redPoint").asImage;
            // Red point, level-up and replace markers start hidden; RefreshMiddle decides their
            // visibility on each refresh.
            runeCom.mRedPoint.visible = false;
            runeCom.mLvup = _mRuneDict[i].GetChild("lvUp").asImage;
            runeCom.mLvup.visible = false;
            runeCom.mIsReplaceImg = _mRuneDict[i].GetChild("isReplace").asImage;
            runeCom.mIsReplaceImg.visible = false;

            // Only the background and lock loaders are rotated; the icon is placed by the matching
            // Positon entry instead.
            runeCom.mRunePPbg.rotation = Roate[i - 1];
            runeCom.mLockImg.rotation = Roate[i - 1];
            runeCom.mRuneIcon.mRuneCom.SetXY(Positon[i - 1].x, Positon[i - 1].y);
            _mRunIcon.Add(runeCom);
        }

        _midUIRunesView.btnShop.onClick.Set(OnClickShopBtn);
        _midUIRunesView.BtnDisolve.onClick.Set(OnClickDisolveBtn);
        _midUIRunesView.BtnAutoAdd.onClick.Set(OnClickAutoAddBtn);
        _mAttckImg = view.GetChild("attack").asImage;
        _mAttckImg.visible = false;
        _mDefImg = view.GetChild("def").asImage;
        _mDefImg.visible = false;
        _mRuneLoader = view.GetChild("Icon").asLoader;
    }

    private void RefreshMiddle()
    {
        var tabRunes = Singleton<RuneModel>.Instance.GetRuneDataByTab(_mCurrentTab);
        RuneTabMeta tabMeta = (Singleton<DaoManager>.Instance.Query(DBName.RuneTabDB, _mCurrentTab, true) as RuneTabMeta);
        
        // Resets every slot to the empty look first, so slots with no entry in tabRunes do not
        // keep data from a previous tab.
        for (int i = 0; i < _mRunIcon.Count; i++)
        {
            var isHaveRed = Singleton<RuneModel>.Instance.CheckHaveRuneEnq(_mCurrentTab, i);
            _mRunIcon[i].mRuneIcon.Clear();
            _mRunIcon[i].mNameText.text = LanguageManager.Get("RuneNameTip");
            _mRunIcon[i].mLockImg.visible = false;
            _mRunIcon[i].mRuneIcon.mContext = "Rune";
            _mRunIcon[i].mRedPoint.visible = isHaveRed;
            _mRunIcon[i].mLvup.visible = false;
            // Type 1 tabs use one frame image for both loaders; all other types use the other.
            if (tabMeta.Type == 1)
            {
                _mRunIcon[i].mRunePPbg.url = "ui://Runes/mw_mwk_gj_on";
                _mRunIcon[i].mLockImg.url = "ui://Runes/mw_mwk_gj_on";
            }
            else
            {
                _mRunIcon[i].mRunePPbg.url = "ui://Runes/mw_mwk_sh_on";
                _mRunIcon[i].mLockImg.url = "ui://Runes/mw_mwk_sh_on";
            }
        }

        var canReplace = false;
        // tabRunes entry i fills slot i. An Idx above 0 means the slot holds an item; 0 means
        // empty.
        for (int i = 0; i < tabRunes.Count; i++)
        {
            _mRunIcon[i].mRuneIcon.SetData(tabRunes[i], _mCurrentTab);
            if (tabRunes[i].Idx > 0)
            {
                ItemMeta dbData =
                    Singleton<DaoManager>.Instance.Query(DBName.ItemDB, tabRunes[i].Idx, true) as ItemMeta;
                _mRunIcon[i].mNameText.text = dbData.Name;
                _mRunIcon[i].mLvup.visible =
                    Singleton<RuneModel>.Instance.CheckRuneCanLvup(tabRunes[i].Idx, tabRunes[i].Level + 1, tabRunes[i]);
                _mRunIcon[i].mIsReplaceImg.visible =
                    Singleton<RuneModel>.Instance.CheckTabRuneIsReplace(_mCurrentTab, tabRunes[i].Idx, i);
                // Assigned rather than combined, so the BtnAutoAdd red point below follows the
                // last filled slot in tabRunes order.
                canReplace = _mRunIcon[i].mIsReplaceImg.visible;
            }
            else
            {
                _mRunIcon[i].mNameText.text = LanguageManager.Get("RuneNameTip");
                _mRunIcon[i].mLvup.visible = false;
                _mRunIcon[i].mIsReplaceImg.visible = false;
            }
        }

        // Type 1 shows the attack image and Type 2 the defence image; any other type shows
        // neither.
        _mAttckImg.visible = tabMeta.Type == 1;
        _mDefImg.visible = tabMeta.Type == 2;
        // Icon is stored as text and parsed as an int, so a non-numeric value throws
        // FormatException.
        _mRuneLoader.url = Singleton<UIHelper>.Instance.GetRuneIcon(int.Parse(tabMeta.Icon));

        _mCombatEffecttiveText.text = Singleton<RuneModel>.Instance.GetRuneTabScore(_mCurrentTab).ToString();
        // Counts filled slots. Exactly five switches the auto-add label to Rune_UI_2; any other
        // count uses Rune_UI_1.
        var count = 0;
        for (int i = 0; i < tabRunes.Count; i++)
        {
            if (tabRunes[i].Idx > 0)
            {
                count++;
            }
        }

        if (count == 5)
        {
            _midUIRunesView.BtnAutoAdd.title = LanguageManager.Get("Rune_UI_2");
        }
        else
        {
            _midUIRunesView.BtnAutoAdd.title = LanguageManager.Get("Rune_UI_1");
        }

        Singleton<RedManager>.Instance.SetBtnRedPointState(_midUIRunesView.BtnAutoAdd, canReplace, 10f, 0f);
    }

    /// <summary>
    /// Level of the active resonance tier, set by RefreshRight and 0 when no tier qualifies.
    /// SetAttrAllPreview and OnRenderResonceItem both match tiers against it.
    /// </summary>
    private int _curGetLevel;

    private void InitRight()
    {
        _midUIRunesView.ResonceList.itemRenderer = OnRenderResonceItem;
        _midUIRunesView.Total.itemRenderer = OnRenderTotalBuffItem;
    }

    /// <summary>
    /// Sums attribute values by attribute id from the active tier and from each equipped rune's
    /// level row, then turns the totals into display lines.
    /// </summary>
    private void SetAttrAllPreview()
    {
        _mAttrAllPreview.Clear();
        var dicAttr = new Dictionary<int, int>();
        RuneTabInfo runeTabInfo = Singleton<RuneModel>.Instance.GetRuneTabInfoByTab(_mCurrentTab);
        int curLv = 0;
        int curQuality = 0;
        // A tab info level of 0 leaves the quality at 0, so only tiers that need quality 0 can
        // match.
        if (runeTabInfo.level > 0)
        {
            curLv = runeTabInfo.level;
            curQuality = runeTabInfo.quality;
        }

        RunTabVirationData runTabVirationData = null;
        // Takes the first tier whose level equals _curGetLevel and whose quality requirement is
        // met. With no match, only the runes contribute.
        foreach (var descData in _mRuneDescList)
        {
            if (_curGetLevel == descData.level && curQuality >= descData.quality)
            {
                runTabVirationData = descData;
                break;
            }
        }

        if (runTabVirationData != null)
        {
            ParseAndAddAttributes(runTabVirationData.mVibrationAttrsDesc, dicAttr);
        }

        // Each filled slot adds the Prop of the RuneUpLvDB row looked up by the rune's Id and
        // Level.
        Google.Protobuf.Collections.RepeatedField<RuneUnit> dataByTab = Singleton<RuneModel>.Instance.GetRuneDataByTab(_mCurrentTab);
        foreach (var runeUnit in dataByTab)
        {
            if (runeUnit.Idx > 0)
            {
                GameData data = new GameData();
                data["Id"] = runeUnit.Idx;
                data["Level"] = runeUnit.Level;
                RuneUpLvMeta dbRuneLvUpData =
                    Singleton<DaoManager>.Instance.Query(DBName.RuneUpLvDB, data, true) as RuneUpLvMeta;
                ParseAndAddAttributes(dbRuneLvUpData.Prop, dicAttr);
            }
        }

        GenerateSortedAttributeDescriptions(dicAttr);
    }

    /// <summary>
    /// Parses "id:value" pairs separated by ';' and adds each value onto dicAttr. For example,
    /// "1:100;2:50" followed by "1:20" leaves {1:120, 2:50}.
    /// </summary>
    private void ParseAndAddAttributes(string attrString, Dictionary<int, int> dicAttr)
    {
        // A null or empty string adds nothing.
        if (string.IsNullOrEmpty(attrString)) return;

        var attrStrings = attrString.Split(';');
        for (int j = 0; j < attrStrings.Length; j++)
        {
            // Pieces with fewer than two parts, such as the empty piece after a trailing ';', are
            // skipped. Parts after the second are ignored, and non-integer parts throw
            // FormatException.
            var attr = attrStrings[j].Split(':');
            if (attr.Length >= 2)
            {
                var runeType = int.Parse(attr[0]);
                var runeValue = int.Parse(attr[1]);
                if (dicAttr.TryGetValue(runeType, out var ccValue))
                {
                    dicAttr[runeType] = ccValue + runeValue;
                }
                else
                {
                    dicAttr[runeType] = runeValue;
                }
            }
        }
    }

    /// <summary>
    /// List form of the same sum: a repeated id adds onto its existing total instead of replacing
    /// it.
    /// </summary>
    private void ParseAndAddAttributes(List<AttrInfo> attrList, Dictionary<int, int> dicAttr)
    {
        for (var i = 0; i < attrList.Count; i++)
        {
            var attr = attrList[i];
            if (dicAttr.ContainsKey(attr.id))
            {
                dicAttr[attr.id] += attr.value;
            }
            else
            {
                dicAttr.Add(attr.id, attr.value);
            }
        }
    }

    private void GenerateSortedAttributeDescriptions(Dictionary<int, int> dicAttr)
    {
        // Ascending id order keeps the Total list in a fixed order however the attributes were
        // collected.
        var sortedIds = dicAttr.Keys.OrderBy(id => id).ToList();
        for (var i = 0; i < sortedIds.Count; i++)
        {
            var propId = sortedIds[i];
            var propValue = dicAttr[propId];

            var attributeDisplayMeta =
                Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, propId, true) as
                    AttributeDisplayMeta;
            // Each line has the display name in one colour, then "+" and the value formatted by
            // ToolManager from the display meta.
            _mAttrAllPreview.Add("[color=#928d81]" + attributeDisplayMeta.Display + "[/color]" + "   "
                                 + "[color=#628D3E]" + "+" +
                                 Singleton<ToolManager>.Instance.GetPropValueByMeta(attributeDisplayMeta, propValue) +
                                 "[/color]");
        }
    }

    /// <summary>
    /// Finds the active resonance tier, sizes and scrolls the tier list, then rebuilds the
    /// attribute totals.
    /// </summary>
    private void RefreshRight()
    {
        RuneTabInfo runeTabInfo = Singleton<RuneModel>.Instance.GetRuneTabInfoByTab(_mCurrentTab);
        int curLv = 0;
        int curQuality = 0;
        if (runeTabInfo.level > 0)
        {
            curLv = runeTabInfo.level;
            curQuality = runeTabInfo.quality;
        }

        // Reset first, so a tier from the previous tab is not kept when none qualifies here.
        _curGetLevel = 0;
        int index = 0;
        // Tier i matches when curLv is at least its level and either it is the last tier or curLv
        // is below the next tier's level; the quality must also be met. Later matches overwrite
        // earlier ones. For example, with levels 10, 20, 30 and curLv 25, tier 1 matches, giving
        // _curGetLevel 20 and index 1. With curLv 5 nothing matches, and both stay 0.
        for (int i = 0; i < _mRuneDescList.Count; i++)
        {
            RunTabVirationData descData = _mRuneDescList[i];
            var levelGet = descData.level;
            var nextLv = 0;
            if (i + 1 < _mRuneDescList.Count)
            {
                nextLv = _mRuneDescList[i + 1].level;
            }

            var isFind = false;
            if (nextLv == 0 && curLv >= levelGet)
            {
                isFind = true;
            }
            else if (curLv < nextLv && curLv >= levelGet)
            {
                isFind = true;
            }

            if (isFind && curQuality >= descData.quality)
            {
                index = i;
                _curGetLevel = levelGet;
            }
        }

        _midUIRunesView.ResonceList.numItems = _mRuneDescList.Count;
        // Scrolls to the active tier, or to the top when none matched.
        _midUIRunesView.ResonceList.ScrollToView(index);

        // Must follow the loop, because SetAttrAllPreview picks its tier by _curGetLevel.
        SetAttrAllPreview();
        _midUIRunesView.Total.numItems = _mAttrAllPreview.Count;
    }

    private void OnQualityChange()
    {
        // Converts the one-based combo value into the zero-based filter; "3" becomes 2.
        _mCurrentQuality = int.Parse(_midRunesTips.qualityCombo.value) - 1;
        RefreshAllUI();
    }

    private void OnClickShopBtn()
    {
        Singleton<InterfaceJumpManager>.Instance.ShowUIByNameParam("StoreView");
    }

    private void OnClickDisolveBtn()
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.RuneDisolveView, 0, true);
    }

    private void OnClickAutoAddBtn()
    {
        // Builds one engrave unit per entry of GetAutoAddRunesData, using the key as slot position
        // and the value's ObjId, and sends them all in one request. An empty result still sends an
        // empty list.
        List<RuneEngraveUnit> engraveUnits = new List<RuneEngraveUnit>();
        var autoAddRunes = Singleton<RuneModel>.Instance.GetAutoAddRunesData(_mCurrentTab);
        foreach (KeyValuePair<int, ItemPropertyData> autoAddRune in autoAddRunes)
        {
            RuneEngraveUnit runeEngraveUnit = new RuneEngraveUnit();
            runeEngraveUnit.Id = _mCurrentTab;
            runeEngraveUnit.Pos = autoAddRune.Key;
            runeEngraveUnit.Runeobj = autoAddRune.Value.ObjId;
            engraveUnits.Add(runeEngraveUnit);
        }

        Singleton<RuneModule>.Instance.ReqRuneEngrave(engraveUnits);
    }

    /// <summary>
    /// The row whose level equals _curGetLevel and whose quality is met is drawn as active: title
    /// background 1 and bright colours. Every other row uses background 0 and dim colours.
    /// </summary>
    private void OnRenderResonceItem(int index, GObject item)
    {
        GComponent itemCom = item.asCom;
        GTextField textNeed = itemCom.GetChild("need").asTextField;
        GTextField textLevel = itemCom.GetChild("level").asTextField;
        Controller conTitleBg = itemCom.GetController("cTitleBg");
        RuneTabInfo runeTabInfo = Singleton<RuneModel>.Instance.GetRuneTabInfoByTab(_mCurrentTab);
        int curLv = 0;
        int curQuality = 0;
        if (runeTabInfo.level > 0)
        {
            curLv = runeTabInfo.level;
            curQuality = runeTabInfo.quality;
        }

        RunTabVirationData descData = _mRuneDescList[index];
        var levelGet = descData.level;

        List<string> attrList = new List<string>();

        if (_curGetLevel == levelGet && curQuality >= descData.quality)
        {
            conTitleBg.selectedIndex = 1;
            textNeed.text = string.Format("[color=#ffffff]{0}[/color]", descData.mRuneTabVirationDesc);
            textLevel.text = string.Format("[color=#ffffff]{0}[/color]", descData.mRuneVirationLevel.ToString());
            for (int i = 0; i < descData.mRuneAttrDesc.Count; i++)
            {
                var attrDesc = string.Format("[color=#e8dfc9]{0}[/color]", descData.mRuneAttrDesc[i]);
                attrList.Add(attrDesc);
            }
        }
        else
        {
            conTitleBg.selectedIndex = 0;
            textNeed.text = string.Format("[color=#958f7f]{0}[/color]", descData.mRuneTabVirationDesc);
            textLevel.text = string.Format("[color=#958f7f]{0}[/color]", descData.mRuneVirationLevel.ToString());
            for (int i = 0; i < descData.mRuneAttrDesc.Count; i++)
            {
                var attrDesc = string.Format("[color=#7b7972]{0}[/color]", descData.mRuneAttrDesc[i]);
                attrList.Add(attrDesc);
            }
        }

        // Handed through a field so OnRenderBuffItem, which gets only an index, can read this
        // row's lines.
        _mAttrDescList = attrList;

        var listBuff = itemCom.GetChild("buffList").asList;
        listBuff.itemRenderer = OnRenderBuffItem;
        listBuff.numItems = _mAttrDescList.Count;

        // Rows are 34 high. A tier with isHaveSpecial gets two extra rows, except the first tier.
        // For example, 3 lines with isHaveSpecial give 170 at index 2 but 102 at index 0.
        var rowCount = _mAttrDescList.Count;
        if (descData.isHaveSpecial)
        {
            rowCount = _mAttrDescList.Count + 2;
        }

        if (index > 0)
        {
            listBuff.height = rowCount * 34;
        }
        else
        {
            listBuff.height = _mAttrDescList.Count * 34;
        }
    }

    private void OnRenderTotalBuffItem(int index, GObject item)
    {
        var com = item.asCom;
        var attrText = com.GetChild("n24").asTextField;
        var attrDesc = _mAttrAllPreview[index];
        attrText.text = attrDesc;

        // Shows the n25 image on even rows only, so it alternates down the list.
        com.GetChild("n25").asImage.visible = index % 2 == 0;
    }

    private void OnRenderBuffItem(int index, GObject item)
    {
        GTextField attrText = item.asCom.GetChild("n24").asTextField;
        var attrDesc = _mAttrDescList[index];
        attrText.text = attrDesc;
    }

    /// <summary>
    /// cell.data holds the propertyDatas index that OnRenderRuneTipsItem stored. The request
    /// targets the current tab and open slot.
    /// </summary>
    private void OnClickSelectRune(EventContext context)
    {
        GComponent cell = context.data as GComponent;
        var item = new RuneEngraveUnit();
        item.Id = _mCurrentTab;
        item.Pos = _mCurrentOpenPos;
        item.Runeobj = propertyDatas[(int)cell.data].ObjId;
        List<RuneEngraveUnit> runeUnits = new List<RuneEngraveUnit>()
        {
            item,
        };

        // When CheckTabRunelistChange returns true, the player must confirm the Rune_Tip_8 dialog
        // first. Both paths refuse with RuneEngraveError_6 if CheckTabRuneByItemId reports the
        // item for this tab and slot.
        if (Singleton<RuneModel>.Instance.CheckTabRunelistChange(_mCurrentTab,
                propertyDatas[(int)cell.data].GetRuneLevel(),
                propertyDatas[(int)cell.data].GetItemMeta().Quality, false))
        {
            Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"),
                LanguageManager.Get("Rune_Tip_8"),
                () =>
                {
                    if (Singleton<RuneModel>.Instance.CheckTabRuneByItemId(_mCurrentTab,
                            propertyDatas[(int)cell.data].GetItemId(), _mCurrentOpenPos))
                    {
                        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("RuneEngraveError_6"));
                        return;
                    }

                    Singleton<RuneModule>.Instance.ReqRuneEngrave(runeUnits);
                });
        }
        else
        {
            if (Singleton<RuneModel>.Instance.CheckTabRuneByItemId(_mCurrentTab,
                    propertyDatas[(int)cell.data].GetItemId(), _mCurrentOpenPos))
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("RuneEngraveError_6"));
                return;
            }

            Singleton<RuneModule>.Instance.ReqRuneEngrave(runeUnits);
        }
    }

    private void OnClickRuneTab(EventContext context)
    {
        var cell = context.data as GComponent;
        // The tab id comes from component.data set in OnRenderRuneItem, not from the row index.
        var curTab = (int)(cell.data);
        RuneTabMeta runTabMeta =
            Singleton<DaoManager>.Instance.Query(DBName.RuneTabDB, curTab, true) as RuneTabMeta;
        // When the check returns false, the selection goes back to the current tab (id minus one
        // is its row) and nothing else changes.
        if (!Singleton<RuneModel>.Instance.CheckRuneTabIsLock(runTabMeta))
        {
            _midUIRunesView.ListRune.selectedIndex = _mCurrentTab - 1;
            return;
        }

        // The descriptions are replaced before the refresh because RefreshRight reads them. The
        // open slot and quality filter carry over to the new tab.
        _mCurrentTab = curTab;
        _mRuneDescList = Singleton<RuneModel>.Instance.GetRuneVirationDescByRunTab(curTab);
        RefreshAllUI();
    }

    /// <summary>
    /// Row index + 1 is the tab id. The kind controller takes the RuneTabDB Type minus one.
    /// </summary>
    private void OnRenderRuneItem(int index, GObject item)
    {
        GComponent component = item.asCom;
        GTextField text = component.GetChild("name").asTextField;
        RuneTabMeta runTabMeta =
            Singleton<DaoManager>.Instance.Query(DBName.RuneTabDB, index + 1, true) as RuneTabMeta;
        text.text = runTabMeta.Name;
        var kindController = component.GetController("kind");
        kindController.SetSelectedIndex(runTabMeta.Type - 1);
        var equiprunelist = Singleton<RuneModel>.Instance.GetRuneDataByTab(index + 1);
        GImage redPoint = component.GetChild("redPoint").asImage;
        redPoint.visible = Singleton<RuneModel>.Instance.CheckRuneTabRed(index + 1);

        // Called with false as second argument. A true result selects controller state 0, and only
        // in that state are filled slots given icons.
        var isLock = Singleton<RuneModel>.Instance.CheckRuneTabIsLock(runTabMeta, false);
        for (int i = 1; i <= 5; i++)
        {
            GComponent col = component.GetChild("color" + i.ToString()).asCom;
            Controller lockController = col.GetController("unlock");
            GLoader icon = col.GetChild("icon").asLoader;
            lockController.selectedIndex = isLock ? 0 : 1;
            icon.url = "";
            icon.visible = false;
            // An empty list shows no icons. Otherwise entries 0 to 4 are read, so a non-empty list
            // must hold at least five.
            if (equiprunelist.Count == 0 || equiprunelist[i - 1].Idx == 0)
            {
                icon.url = "";
                icon.visible = false;
            }
            else if (lockController.selectedIndex == 0)
            {
                ItemMeta itemDb =
                    Singleton<DaoManager>.Instance.Query(DBName.ItemDB, equiprunelist[i - 1].Idx, true) as ItemMeta;

                icon.visible = true;
                // The item's TypeValue is parsed as an int, and one less is passed to
                // GetRuneCircleIcon.
                icon.url = Singleton<UIHelper>.Instance.GetRuneCircleIcon(int.Parse(itemDb.TypeValue) - 1);
            }
        }

        component.data = index + 1;
    }

    private void OnRenderRuneTipsItem(int index, GObject item)
    {
        GComponent itemCom = item.asCom;
        // Stores the row index for OnClickSelectRune, which uses it to find the same propertyDatas
        // entry.
        item.data = index;
        ItemPropertyData itemPropertyData = propertyDatas[index];
        int itemId = itemPropertyData.GetItemId();
        Singleton<ItemModel>.Instance.GetRuneItemCount(itemId, propertyDatas[index].GetRuneLevel());

        CommonItemCom component = itemCom.GetChild("Item").asCom as CommonItemCom;
        component.SetData(itemPropertyData, true, true);
        GTextField textName = itemCom.GetChild("name").asTextField;
        GTextField textAttrName = itemCom.GetChild("attrname").asTextField;
        GTextField textHasInlay = itemCom.GetChild("hasInlay").asTextField;
        GImage isCanReplaceImg = itemCom.GetChild("IsCanReplace").asImage;

        bool isHave = Singleton<RuneModel>.Instance.CheckTabRuneByItemId(_mCurrentTab, itemId, _mCurrentOpenPos);
        bool canReplace = Singleton<RuneModel>.Instance.CheckBagIsReplace(_mCurrentTab,
            propertyDatas[index].GetItemId(), _mCurrentOpenPos,
            propertyDatas[index].GetRuneLevel());

        // The inlaid label shows only for runes CheckTabRuneByItemId reports that cannot replace;
        // replaceable runes show the replace image instead.
        textHasInlay.visible = isHave && canReplace == false;
        isCanReplaceImg.visible = canReplace == true;

        ItemMeta dbItem = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId, true) as ItemMeta;
        textName.text = dbItem.Name;
        GameData data = new GameData();
        data["Id"] = itemId;
        data["Level"] = propertyDatas[index].GetRuneLevel();
        // The attribute text is looked up by the rune's item id and its current rune level.
        var attrStr = Singleton<RuneModel>.Instance.GetRuneDescById(data);
        textAttrName.text = attrStr;
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        UpdateUI();
        // The compound button shows only when FunOpenManager reports RuneCompound open.
        _midUIRunesView.btnCompound.visible = Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.RuneCompound, false);
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
    }

    public void UpdateUI(object obj = null)
    {
        // Every external update closes the slot popup before redrawing.
        _midUIRunesView.SelectRunes.visible = false;
        RefreshAllUI();
    }

    /// <summary>
    /// obj must be a boxed int slot index, because the cast throws on anything else. Opening a slot
    /// resets the quality filter to 0 and redraws.
    /// </summary>
    private void OnClickRunePos(object obj = null)
    {
        _midUIRunesView.SelectRunes.visible = true;
        _mCurrentOpenPos = (int)obj;
        _mCurrentQuality = 0;
        RefreshAllUI();
    }

    public override void OnHide()
    {
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
    }

    public override void OnAddUIListener()
    {
        // Each listener added here is removed in OnRemoveUIListener with the same delegate, so the
        // two lists must be changed together.
        AddListener(UIEventType.RuneOp, UpdateUI);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(101,
            UpdateUI);
        AddListener(UIEventType.ClickRunePos, OnClickRunePos);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.RuneOp, UpdateUI);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(101,
            UpdateUI);
        RemoveListener(UIEventType.ClickRunePos, OnClickRunePos);
    }

    /// <summary>
    /// Holds the widget references of one slot. Instances are created and filled in InitMiddle and
    /// updated in RefreshMiddle.
    /// </summary>
    public class RuneCom
    {
        public GTextField mNameText;
        public GLoader mLockImg;
        public RuneIcon mRuneIcon;
        public GLoader mRunePPbg;
        public GImage mRuneTextbg;
        public GImage mRedPoint;
        public GImage mLvup;
        public GImage mIsReplaceImg;
    }

    private CommmonBgCom commmonBgCom;

    /// <summary>
    /// Bag runes shown in the popup for the current tab, quality filter and slot, rebuilt in
    /// RefreshLeft. Row data indexes point into it.
    /// </summary>
    private List<ItemPropertyData> propertyDatas;
    private void OnClickBtnCompound(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.RuneCompoundView, 0, true, null, true, false, null);
    }
}
