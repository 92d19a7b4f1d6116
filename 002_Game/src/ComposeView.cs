/*
 * Runs a crafting panel with three menu levels: a top menu of main kinds, a left menu of sub-menus
 * whose expandable child lists hold single recipes, and a detail area that shows the chosen
 * recipe's result, costs, energy bar and daily limit. Every menu level keeps only entries with at
 * least one recipe that passes CheckComposeBook at the hero's current level and job. Picking a
 * recipe sets _curMeta, and all detail, render and compose methods read that field. A compose
 * plays transition t0, sends the request when the transition finishes, and the server reply in
 * OnComposeAck refreshes the view. In auto mode that reply calls DoAutoCompose again, which can
 * spend energy items through DoAutoCompose1 and retry after a delay.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ComposeView : UIPanelBase
{
    /// <summary>
    /// Created in OnInitUIMid. OnCreate reads its members, so it must exist before OnCreate runs.
    /// </summary>
    private MidComposeView _uiMid;
    /// <summary>
    /// Collapsed height of a left-menu button. It is taken from the first button SelectTopMenu
    /// meets while this is still 0. Every button is reset to it before it is expanded by its child
    /// list's height.
    /// </summary>
    float _orgHeight;
    /// <summary>
    /// Index into the filtered top list (GetHasLearnedTopList), not into the raw job list. It stays
    /// valid only while listTopMenu is built from that same filtered list in the same order.
    /// </summary>
    private int selectedIdx;
    /// <summary>
    /// Passed to the number control's SetRange in OnCreate.
    /// </summary>
    private int _maxMakeCount = 9999;
    CommmonBgCom _commmonBgCom;
    CommonItemCom _comItemCompose;
    CommonItemCom _comItemExtra;
    CommonNumberControlCom _comNumControl;
    /// <summary>
    /// Recipe now selected. Null means nothing is selected, and the detail methods then show an
    /// empty state.
    /// </summary>
    private ComposeMeta _curMeta;
    /// <summary>
    /// The preview popup (previewEquip) lists every possible result of the current recipe with its
    /// odds. previewMask closes it.
    /// </summary>
    FairyGUI.GButton previewBtn;
    FairyGUI.GComponent previewEquip;
    FairyGUI.GGraph previewMask;

    FairyGUI.GList resultList;
    FairyGUI.GTextField makeCountText;
    /// <summary>
    /// Transition "t0" is played before every send. The compose request goes out only from its
    /// completion callback.
    /// </summary>
    FairyGUI.Transition _comTransition;

    /// <summary>
    /// Left-menu index asked for by OnShow data; -1 means none. When it is 0 or more, SelectTopMenu
    /// simulates a click on that left button. Any real left-button click resets it to -1.
    /// </summary>
    private int leftSelectIndex = -1;
    /// <summary>
    /// Effect images tween1 to tween5. Their alpha is reset to 0 on show, level change, day change
    /// and successful compose, and when cancelled.
    /// </summary>
    private List<FairyGUI.GImage> tweenImgs = new();

    /// <summary>
    /// True while a multi-step auto compose runs. OnComposeAck checks it to start the next step,
    /// and EndAutoCompose clears it.
    /// </summary>
    private bool _isAutoCompose;

    public override void OnInitUIMid()
    {
        // Wraps the panel's root view in the generated accessor used by all other methods.
        _uiMid = new MidComposeView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        _commmonBgCom = _uiMid.comBg as CommmonBgCom;
        _commmonBgCom.Init(this);
        _commmonBgCom.SetBtnCloseFun(Hide);
        _uiMid.listConsume.itemRenderer = OnRenderListConsumeItem;
        _uiMid.btnCompose.onClick.Set(OnClickCompose);
        _uiMid.btnAutoCompose.onClick.Set(OnClickAutoCompose);
        _uiMid.btnNumControl.onClick.Set(OnClickNumControl);
        _uiMid.listTopMenu.onClickItem.Add(OnClickTopMenu);
        // The bar's maximum is the global energy limit. UpdatePower sets its value to the hero's
        // current energy.
        _uiMid.barPrg.max = GlobalDao.GetGlobal().TiliLimit;
        previewEquip = view.GetChild("previewEquip").asCom;
        previewEquip.visible = false;
        previewBtn = view.GetChild("previewBtn").asButton;
        // With no recipe selected, the preview shows a tip instead of opening.
        previewBtn.onClick.Set(() =>
        {
            if (_curMeta == null)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("ComposeView_6"));
                return;
            }
            previewEquip.visible = true;
        });
        resultList = previewEquip.GetChild("resultList").asList;
        resultList.itemRenderer = OnResultItemRender;
        previewMask = previewEquip.GetChild("previewMask").asGraph;
        // Tapping the dim layer behind the preview closes it.
        previewMask.onClick.Set(()=>
        {
            previewEquip.visible = false;
        });
        _comItemCompose = _uiMid.objItemCompose as CommonItemCom;
        // Tapping the result icon opens the same preview as previewBtn, with the same no-recipe
        // guard.
        _comItemCompose.onClick.Set(() =>
        {
            if (_curMeta == null)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("ComposeView_6"));
                return;
            }
            previewEquip.visible = true;
        });
        _comItemExtra = _uiMid.objItemExtra as CommonItemCom;
        // OnMakeNumChange is given as the change callback, so the consume rows and cost text
        // follow the chosen count.
        _comNumControl = new CommonNumberControlCom(_uiMid.objNumControl, OnMakeNumChange, true);
        _comNumControl.SetRange(_maxMakeCount, 1, 1);
        makeCountText = view.GetChild("makeCountText").asTextField;

        //特效
        for (int i = 1; i <= 5; i++)
        {
            // The view must contain children named tween1 through tween5.
            tweenImgs.Add(view.GetChild("tween" + i).asImage);
        }

        _comTransition = view.GetTransition("t0");

        _uiMid.btnAdd.onClick.Set(OnClickAdd);
        _uiMid.btnCancel.onClick.Set(OnClickCancel);
    }

    /// <summary>
    /// Stops the pre-send transition, clears the effect images, and hides the cancel button and
    /// input mask. _isAutoCompose is left as it is.
    /// </summary>
    private void OnClickCancel(FairyGUI.EventContext context)
    {
        _comTransition.Stop();
        for (int i = 0; i < tweenImgs.Count; i++)
        {
            tweenImgs[i].alpha = 0;
        }
        _uiMid.btnCancel.visible = false;
        HideMask();
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        // Reads up to three optional keys from the show data. ComposeId is unboxed straight to
        // int. Both index keys go through ToString and int.Parse, so they may be ints or numeric
        // strings.
        GameData data = obj as GameData;
        if (data != null)
        {
            if (data["ComposeId"] != null)
            {
                int composeId = (int)data["ComposeId"];
                _curMeta = Singleton<DaoManager>.Instance.Query(DBName.ComposeDB, composeId) as ComposeMeta;
            }
            if (data["topSelectIndex"] != null)
            {
                topSelectIndex = int.Parse(data["topSelectIndex"].ToString());
            }
            if (data["leftSelectIndex"] != null)
            {
                leftSelectIndex = int.Parse(data["leftSelectIndex"].ToString());
            }
        }
        // UpdateTopMenu must run before UpdateAllRedState and UpdateComposeDetail. It sets
        // btn.data on the menu buttons, which the red-dot pass casts to int. It also picks the tab
        // that holds _curMeta.
        UpdateTopMenu();
        _uiMid.txtTip.text = LanguageManager.GetFormat("ComposeView_4", GlobalDao.GetGlobal().TiliRecover.ToString());
        UpdatePower(false);
        UpdateAllRedState();
        UpdateComposeDetail();
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();

        for (int i = 0; i < tweenImgs.Count; i++)
        {
            tweenImgs[i].alpha = 0;
        }

        UpdateAutoBtn();
    }

    /// <summary>
    /// Bag and money changes both go to OnValueChanged. OnRemoveUIListener removes the same six
    /// pairs.
    /// </summary>
    public override void OnAddUIListener()
    {
        AddListener(UIEventType.OnDayChange, OnDayChange);
        AddListener(UIEventType.OnComposeAck, OnComposeAck);
        AddListener(UIEventType.ComposeLevelChange, OnLevelChange);
        AddListener(UIEventType.OnBagChange, OnValueChanged);
        AddListener(UIEventType.OnMoneysChange, OnValueChanged);
        AddListener(UIEventType.OnComposeUseEnergySuccess, OnComposeUseEnergySuccess);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnDayChange, OnDayChange);
        RemoveListener(UIEventType.OnComposeAck, OnComposeAck);
        RemoveListener(UIEventType.ComposeLevelChange, OnLevelChange);
        RemoveListener(UIEventType.OnBagChange, OnValueChanged);
        RemoveListener(UIEventType.OnMoneysChange, OnValueChanged);
        RemoveListener(UIEventType.OnComposeUseEnergySuccess, OnComposeUseEnergySuccess);
    }

    public override void OnHide()
    {
        // Hides the mask in case a compose reply never came, and stops any auto run so a hidden
        // panel does not keep sending requests.
        HideMask();
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
        EndAutoCompose();
        _uiMid.listLeftMenu.ClearSelection();
    }

    /// <summary>
    /// Runs after an energy item is used. It rebuilds the left menu of the current top tab, then
    /// runs a full detail update, which also recomputes the default count from the new energy.
    /// </summary>
    void OnComposeUseEnergySuccess(object obj)
    {
        List<ComposeMenuMeta> list = Singleton<DaoManager>.Instance.GetDao<ComposeMenuDao>(DBName.ComposeMenuDB).GetTopMenusByJob(Singleton<HeroModel>.Instance.GetJob());
        List<ComposeMenuMeta> topListHasLearned = GetHasLearnedTopList(list);

        selectedIdx = _uiMid.listTopMenu.selectedIndex;
        if (selectedIdx >= 0 && selectedIdx < topListHasLearned.Count)
        {
            SelectTopMenu(topListHasLearned[selectedIdx].MainKind);
        }
        UpdateComposeDetail();
    }

    /// <summary>
    /// Drops the selected recipe when the hero's level falls outside its [Level, MaxLevel] range.
    /// The menus themselves are not rebuilt here.
    /// </summary>
    public void OnLevelChange(object obj = null)
    {
        if (_curMeta != null)
        {
            int level = Singleton<HeroModel>.Instance.GetLevel();
            if (level < _curMeta.Level || level > _curMeta.MaxLevel)
            {
                _curMeta = null;
            }
        }

        _uiMid.txtTip.text = LanguageManager.GetFormat("ComposeView_4", GlobalDao.GetGlobal().TiliRecover.ToString());
        UpdatePower(false);
        UpdateAllRedState();
        UpdateComposeDetail();

        for (int i = 0; i < tweenImgs.Count; i++)
        {
            tweenImgs[i].alpha = 0;
        }
    }

    /// <summary>
    /// The new count is read back from _comNumControl.value inside UpdateConsumeItems, so the
    /// argument is not needed.
    /// </summary>
    private void OnMakeNumChange(int count)
    {
        UpdateConsumeItems();
    }

    private void OnComposeAck(object data)
    {
        // The mask shown when the request was sent is hidden first, whatever the result.
        HideMask();
        NetCmd.TechComposeReq _data = data as NetCmd.TechComposeReq;
        // Result codes 0 and 6 both show rewards. Every other code shows the tip whose language id
        // is "ComposeViewResult_" plus the code.
        if (_data.Res == 0 || _data.Res == 6)
        {
            List<ItemInfo> itemList = new List<ItemInfo>();
            foreach (NetCmd.RewardItem rewardItem in _data.ItemList)
            {
                ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, rewardItem.ItemIdx) as ItemMeta;
                // Rune items are wrapped as RuneItemInfo so the reward popup can show their rune
                // data. All other items use plain ItemInfo.
                if (itemMeta.Kind == EnumItemKind.RUNE)
                {
                    itemList.Add(new RuneItemInfo(rewardItem.ItemIdx, rewardItem.Num, true, false, rewardItem.ItemType));
                }
                else
                {
                    itemList.Add(new ItemInfo(rewardItem.ItemIdx, rewardItem.Num, true));
                }
            }
            if (_data.Res == 6)
            {
                // Code 6 also adds the current recipe's extra item, multiplied by Spcount from the
                // reply. This assumes _curMeta is still the recipe that was sent.
                itemList.Add(_curMeta.ExtraItem.GetMulti(_data.Spcount));
            }
            Singleton<ToolManager>.Instance.ShowItemReward(itemList, LanguageManager.Get("ComposeView_5"));

            for (int i = 0; i < tweenImgs.Count; i++)
            {
                tweenImgs[i].alpha = 0;
            }
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("ComposeViewResult_" + _data.Res);
        }

        // The full refresh resets the count control to the new affordable default.
        UpdateComposeDetail();

        if (_isAutoCompose)
        {
            // In auto mode every reply, success or failure, leads to the next DoAutoCompose step.
            // That step ends the run itself when nothing is left to do.
            DoAutoCompose();
        }
    }

    /// <summary>
    /// Runs when the bag or money changes. Unlike OnComposeUseEnergySuccess it calls
    /// RefreshComposeDetail, which keeps the player's chosen count. UpdateConsumeItems then
    /// re-checks that count against the new stock.
    /// </summary>
    private void OnValueChanged(object obj = null)
    {
        List<ComposeMenuMeta> list = Singleton<DaoManager>.Instance.GetDao<ComposeMenuDao>(DBName.ComposeMenuDB).GetTopMenusByJob(Singleton<HeroModel>.Instance.GetJob());
        List<ComposeMenuMeta> topListHasLearned = GetHasLearnedTopList(list);

        selectedIdx = _uiMid.listTopMenu.selectedIndex;
        if (selectedIdx >= 0 && selectedIdx < topListHasLearned.Count)
        {
            SelectTopMenu(topListHasLearned[selectedIdx].MainKind);
        }
        RefreshComposeDetail();
        UpdateConsumeItems();
    }

    private void OnDayChange(object obj)
    {
        // Daily compose counts depend on the day, so the same full rebuild as OnShow runs here,
        // window sound included.
        UpdateTopMenu();
        _uiMid.txtTip.text = LanguageManager.GetFormat("ComposeView_4", GlobalDao.GetGlobal().TiliRecover.ToString());
        UpdatePower(false);
        UpdateAllRedState();
        UpdateComposeDetail();
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();

        for (int i = 0; i < tweenImgs.Count; i++)
        {
            tweenImgs[i].alpha = 0;
        }
    }

    /// <summary>
    /// Top-tab index asked for by OnShow data. UpdateTopMenu uses it only when it is above 0. Any
    /// real top-menu click resets it to -1.
    /// </summary>
    private int topSelectIndex = -1;
    private void OnClickTopMenu(FairyGUI.EventContext context)
    {
        FairyGUI.GButton btn = context.data as FairyGUI.GButton;

        topSelectIndex = -1;
        List<ComposeMenuMeta> list = Singleton<DaoManager>.Instance.GetDao<ComposeMenuDao>(DBName.ComposeMenuDB).GetTopMenusByJob(Singleton<HeroModel>.Instance.GetJob());
        List<ComposeMenuMeta> topListHasLearned = GetHasLearnedTopList(list);

        // 切换按钮时关闭二级目录
        int menuId = (int )btn.data;
        // selectedIdx still holds the old tab here. The left selection is cleared only when the
        // tab really changes, so tapping the active tab keeps its expanded sub-menu.
        if (selectedIdx != _uiMid.listTopMenu.selectedIndex)
        {
            _uiMid.listLeftMenu.ClearSelection();
        }
        selectedIdx = _uiMid.listTopMenu.selectedIndex;
        // Indexes the filtered top list with the list's selected index. This relies on
        // UpdateTopMenu having built listTopMenu from the same list in the same order.
        SelectTopMenu(topListHasLearned[selectedIdx].MainKind);
        UpdateAllRedState();
    }

    /// <summary>
    /// Rebuilds the left menu for one main kind. Buttons are reused through numItems, so
    /// onClick.Set replaces any earlier handler. The previously selected left index is read first
    /// so the button at the same position can be shown expanded again. For example, if
    /// prevLeftIndex is 2, button 2 ends at _orgHeight plus its child list's height and all others
    /// at _orgHeight.
    /// </summary>
    void SelectTopMenu(int mainKind)
    {
        int prevLeftIndex = -1;
        prevLeftIndex = _uiMid.listLeftMenu.selectedIndex;
        List<ComposeMenuMeta> list = Singleton<DaoManager>.Instance.GetDao<ComposeMenuDao>(DBName.ComposeMenuDB).GetMenusByJobAndMainKind(Singleton<HeroModel>.Instance.GetJob(), mainKind);
        List<ComposeMenuMeta> leftListHasLearned = GetHasLearnedLeftMenuList(list);
        _uiMid.listLeftMenu.numItems = leftListHasLearned.Count;
        for (int i = 0; i < leftListHasLearned.Count; i++)
        {
            FairyGUI.GButton btn = _uiMid.listLeftMenu.GetChildAt(i).asButton;
            if (_orgHeight == 0)
            {
                _orgHeight = btn.height;
            }
            btn.title = leftListHasLearned[i].SecondName;
            btn.data = leftListHasLearned[i].ComposeMenuID;
            // 获取子项目录
            FairyGUI.GList gListChiild = btn.GetChild("listMenu").asList;
            // Fills this sub-menu's recipe list now, so its height is known for the expand and
            // collapse maths below.
            UpdateLeftChildMenu(gListChiild, leftListHasLearned[i].ComposeMenuID);
            // Each button starts unselected and collapsed. The selection is restored after the
            // loop.
            btn.selected = false;
            btn.SetSize(btn.width, _orgHeight);
            // The loop index is copied so each closure keeps its own position.
            int idx = i;
            if (prevLeftIndex == i)
            {
                btn.SetSize(btn.width, btn.height + gListChiild.height);
            }

            btn.onClick.Set((FairyGUI.EventContext context) =>
            {
                leftSelectIndex = -1;
                // Tapping the selected button collapses it and clears the selection. Tapping
                // another button first shrinks the previously selected button by its own child
                // list's height, then selects and grows this one.
                if (btn.selected)
                {
                    _uiMid.listLeftMenu.ClearSelection();
                    btn.SetSize(btn.width, btn.height - gListChiild.height);
                }
                else
                {
                    if (_uiMid.listLeftMenu.selectedIndex > -1 && _uiMid.listLeftMenu.selectedIndex != idx)
                    {
                        FairyGUI.GButton lastGbtn = _uiMid.listLeftMenu.GetChildAt(_uiMid.listLeftMenu.selectedIndex).asButton;
                        lastGbtn.SetSize(lastGbtn.width, lastGbtn.height - lastGbtn.GetChild("listMenu").asList.height);
                    }
                    _uiMid.listLeftMenu.selectedIndex = idx;
                    btn.SetSize(btn.width, btn.height + gListChiild.height);
                    // The recipe list of a newly expanded button starts with no row highlighted.
                    gListChiild.ClearSelection();
                    UpdateAllRedState();
                }
            });
        }

        if (leftSelectIndex >= 0)
        {
            // A requested left index is applied by running that button's click handler, so it
            // expands like a real tap.
            _uiMid.listLeftMenu.GetChildAt(leftSelectIndex).asButton.onClick.Call();
        }
        else if (prevLeftIndex >= 0)
        {
            // Without a request, the old selection is restored directly. Its height was already
            // expanded in the loop.
            _uiMid.listLeftMenu.selectedIndex = prevLeftIndex;
        }
    }

    /// <summary>
    /// Called by recipe rows in the child lists. It reloads the recipe from the compose table and
    /// refreshes the detail area.
    /// </summary>
    void OnClickComposeMenu(int composeId)
    {
        _curMeta = Singleton<DaoManager>.Instance.Query(DBName.ComposeDB, composeId) as ComposeMeta;
        UpdateComposeDetail();
    }

    //点击合成
    void OnClickCompose(FairyGUI.EventContext context)
    {
        // CheckCompose validates the current recipe with the chosen count before anything is
        // shown. The mask blocks input during the transition and is hidden again in OnComposeAck.
        if (Singleton<ComposeModule>.Instance.CheckCompose(_curMeta, _comNumControl.value))
        {
            ShowMask();
            _uiMid.btnCancel.visible = true;
            _comTransition.Play(() =>
            {
                Singleton<ComposeModule>.Instance.SendCompose(_curMeta.ComposeID, _comNumControl.value);
                _uiMid.btnCancel.visible = false;
            });
        }
    }

    /// <summary>
    /// 更新顶部导航
    /// </summary>
    void UpdateTopMenu()
    {
        ComposeMenuMeta curMenu = null;
        if (_curMeta != null)
        {
            curMenu = Singleton<DaoManager>.Instance.Query(DBName.ComposeMenuDB, _curMeta.ComposeMenuID) as ComposeMenuMeta;
        }

        List<ComposeMenuMeta> list = Singleton<DaoManager>.Instance.GetDao<ComposeMenuDao>(DBName.ComposeMenuDB).GetTopMenusByJob(Singleton<HeroModel>.Instance.GetJob());
        List<ComposeMenuMeta> topListHasLearned = GetHasLearnedTopList(list);

        _uiMid.listTopMenu.numItems = topListHasLearned.Count;
        for (int i = 0; i < topListHasLearned.Count; i++)
        {
            FairyGUI.GButton btn = (_uiMid.listTopMenu.GetChildAt(i)).asButton;
            int mainKind = topListHasLearned[i].MainKind;
            btn.data = mainKind;
            btn.title = topListHasLearned[i].MainName;
            (btn.GetChild("titleDown").asTextField).text = topListHasLearned[i].MainName;
            if (curMenu != null && curMenu.MainKind == topListHasLearned[i].MainKind)
            {
                selectedIdx = i;
            }
        }
        if (topSelectIndex > 0 && topListHasLearned.Count > topSelectIndex)
        {
            selectedIdx = topSelectIndex;
            SelectTopMenu(topListHasLearned[topSelectIndex].MainKind);
        }
        else if (topListHasLearned.Count > selectedIdx)
        {
            SelectTopMenu(topListHasLearned[selectedIdx].MainKind);
        }

        // SelectTopMenu has already run above. Only the list's own selection is skipped when it
        // already matches.
        if (selectedIdx == _uiMid.listTopMenu.selectedIndex)
        {
            return;
        }
        if (topSelectIndex > 0 && topListHasLearned.Count > topSelectIndex)
        {
            _uiMid.listTopMenu.selectedIndex = topSelectIndex;
        }
        else if (topListHasLearned.Count > selectedIdx)
        {
            _uiMid.listTopMenu.selectedIndex = selectedIdx;
        }
    }

    /// <summary>
    /// 更新子项菜单
    /// </summary>
    /// <param name="gList"></param>
    /// <param name="menuId"></param>
    void UpdateLeftChildMenu(FairyGUI.GList gList, int menuId)
    {
        List<ComposeMeta> list = Singleton<DaoManager>.Instance.GetDao<ComposeDao>(DBName.ComposeDB).GetComposeByMenuId(menuId, Singleton<HeroModel>.Instance.GetLevel());
        list.RemoveAll((i) => { return !Singleton<ComposeModule>.Instance.CheckComposeBook(i.ComposeID); });
        gList.numItems = list.Count;
        int selectedIndex = -1;
        for (int i = 0; i < list.Count; i++)
        {
            FairyGUI.GButton btn = (gList.GetChildAt(i)).asButton;
            btn.data = list[i].ComposeID;
            string title= $"{list[i].ComposeName}({Singleton<ComposeModule>.Instance.GetMaxComposeCount(list[i])})";
            (btn.GetChild("title") as CommonScrollingTextCom).SetData(title, 24);
            (btn.GetChild("titleDown") as CommonScrollingTextCom).SetData(title, 24);

            int idx = i;
            int composeId = list[i].ComposeID;
            if (_curMeta == list[i])
            {
                selectedIndex = i;
            }

            btn.onClick.Set((FairyGUI.EventContext context) =>
            {
                // Stops the click from bubbling up to the parent left-menu button, whose own
                // handler would otherwise collapse or expand it.
                context.StopPropagation();
                gList.selectedIndex = idx;
                OnClickComposeMenu(composeId);
            });
        }
        // The list is sized to its rows. SelectTopMenu and its click handler add or remove exactly
        // this height when a sub-menu expands or collapses.
        gList.ResizeToFit();
        if (selectedIndex >= 0)
        {
            gList.selectedIndex = selectedIndex;
        }
    }

    /// <summary>
    /// 更新合成物详情
    /// </summary>
    void UpdateComposeDetail()
    {
        if (_curMeta == null)
        {
            // With no recipe, every part of the detail area is cleared and the count goes back to
            // 1.
            _comNumControl.value = 1;
            _comItemCompose.Clear();
            _comItemExtra.Clear();
            _uiMid.listConsume.numItems = 0;
            _uiMid.txtConsume.text = LanguageManager.GetFormat("ComposeView_3", "0");
            _uiMid.ctExtra.selectedIndex = 0;

            resultList.numItems = 0;
            makeCountText.text = "";
            UpdateAllRedState();
            UpdatePower(false);
            return;
        }
        Int64 maxComposeCount = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_Energy) / _curMeta.CostTili;
        // The energy bound is narrowed to int here. Each later per-item bound only ever lowers it.
        int composeCount = (int)maxComposeCount;
        for (int i = 0; i < _curMeta.CostItemList.Count; i++)
        {
            maxComposeCount = Singleton<ItemModel>.Instance.GetItemCount(_curMeta.CostItemList[i].itemId) / _curMeta.CostItemList[i].itemCount;
            if (composeCount > maxComposeCount)
            {
                composeCount = (int)maxComposeCount;
            }
        }
        if (composeCount <= 1)
        {
            composeCount = 1;
        }
        //计算每日最大次数
        int max = _curMeta.MaxDailyMake;
        if (max > 0)
        {
            int times = Singleton<ComposeModule>.Instance.GetTodayComposeCount(_curMeta.ComposeID);
            // max - times is clamped at 0 before taking the minimum, so an over-used daily limit
            // does not go negative.
            composeCount = Mathf.Min(Mathf.Max(max - times, 0), composeCount);
            if (composeCount <= 1)
            {
                composeCount = 1;
            }
        }
        _comNumControl.value = composeCount;
        int count = Singleton<ComposeModule>.Instance.GetTodayComposeCount(_curMeta.ComposeID);
        if(_curMeta.MaxDailyMake > 0)
        {
            // Shows remaining and total daily makes only for recipes with a daily limit
            // (MaxDailyMake above 0).
            makeCountText.text = string.Format(LanguageManager.Get("ComposeModule_7"), Mathf.Max(_curMeta.MaxDailyMake-count,0), _curMeta.MaxDailyMake);
        }
        else
        {
            makeCountText.text = "";
        }

        resultList.numItems = _curMeta.ResultItem.Count;
        // The result list's height is its row count times the first row's height. This expects
        // ResultItem to be non-empty, which the next line also needs.
        resultList.height = _curMeta.ResultItem.Count * resultList.GetChildAt(0).height;

        // The first result entry is the recipe's main product in the big icon. The preview list
        // shows all of them.
        _comItemCompose.SetData(_curMeta.ResultItem[0].probabilitiesItem.itemId, _curMeta.ResultItem[0].probabilitiesItem.itemCount);
        ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, _curMeta.ResultItem[0].probabilitiesItem.itemId) as ItemMeta;
        if(itemMeta.Kind == EnumItemKind.RUNE)
        {
            _comItemCompose.SetRuneLevel(_curMeta.ResultItem[0].runeLevel);
        }
        _uiMid.listConsume.numItems = _curMeta.CostItemList.Count;

        if (_curMeta.ExtraItem != null)
        {
            _uiMid.ctExtra.selectedIndex = 1;
            _comItemExtra.SetData(_curMeta.ExtraItem.itemId, _curMeta.ExtraItem.itemCount);
            // The handler reads _curMeta when clicked, not when set, so it always shows the
            // current recipe's extra item.
            _uiMid.objItemExtra.onClick.Set((()=>
            {
                if (_curMeta != null)
                {
                    Singleton<ToolManager>.Instance.ShowItemTip(_curMeta.ExtraItem.itemId);
                }
            }));
        }
        else
        {
            _uiMid.ctExtra.selectedIndex = 0;
        }

        // Marks the recipe as viewed before red dots are recomputed, so its own dot can clear in
        // this same pass.
        Singleton<ComposeModule>.Instance.SetComposeRedRead(_curMeta.ComposeID);

        UpdateAllRedState();
        UpdatePower(false);
    }

    /// <summary>
    /// Fills one preview row: icon with tip, name, and odds. itemProbabil is scaled by 0.01 and
    /// formatted "0.##", so 2550 shows as "25.5%" and 1000 as "10%".
    /// </summary>
    private void OnResultItemRender(int index, FairyGUI.GObject item)
    {
        FairyGUI.GComponent com = item as FairyGUI.GComponent;
        CommonItemCom resultCon = com.GetChild("itemCom") as CommonItemCom;
        int resultItemId = _curMeta.ResultItem[index].probabilitiesItem.itemId;
        resultCon.SetData(resultItemId, _curMeta.ResultItem[index].probabilitiesItem.itemCount);
        ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, resultItemId) as ItemMeta;
        if (itemMeta.Kind == EnumItemKind.RUNE)
        {
            resultCon.SetRuneLevel(_curMeta.ResultItem[index].runeLevel);
        }
        resultCon.AddClickShowTip();
        com.GetChild("txtName").asTextField.text = resultCon.GetItemMeta().Name;
        com.GetChild("proText").asTextField.text = string.Format("{0}: {1}%", LanguageManager.Get("Global_Odds"), (_curMeta.ResultItem[index].probabilitiesItem.itemProbabil * 0.01f).ToString("0.##"));
    }

    /// <summary>
    /// Applies the same caps as UpdateComposeDetail, starting from the player's current count, but
    /// never changes the count. It only flags the control when the count is above the affordable
    /// cap. For example, a count of 5 with a cap of 3 calls OverLimit(true). The cost text still
    /// uses the uncapped count times CostTili.
    /// </summary>
    void UpdateConsumeItems()
    {
        if (_curMeta == null)
        {
            return;
        }
        int composeCount = _comNumControl.value;
        Int64 maxComposeCount = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_Energy) / _curMeta.CostTili;
        if (composeCount > maxComposeCount)
        {
            composeCount = (int)maxComposeCount;
        }
        for (int i = 0; i < _curMeta.CostItemList.Count; i++)
        {
            maxComposeCount = Singleton<ItemModel>.Instance.GetItemCount(_curMeta.CostItemList[i].itemId) / _curMeta.CostItemList[i].itemCount;
            if (composeCount > maxComposeCount)
            {
                composeCount = (int)maxComposeCount;
            }
        }
        if (composeCount <= 1)
        {
            composeCount = 1;
        }
        //计算每日最大次数
        int max = _curMeta.MaxDailyMake;
        if (max > 0)
        {
            int times = Singleton<ComposeModule>.Instance.GetTodayComposeCount(_curMeta.ComposeID);
            composeCount = Mathf.Min(Mathf.Max(max - times, 0), composeCount);
            if (composeCount <= 1)
            {
                composeCount = 1;
            }
        }
        _comNumControl.OverLimit(_comNumControl.value > composeCount);
        // Setting numItems again re-renders every cost row with the new count multiplier.
        _uiMid.listConsume.numItems = _curMeta.CostItemList.Count;
        _uiMid.txtConsume.text = LanguageManager.GetFormat("ComposeView_3", (_curMeta.CostTili * _comNumControl.value).ToString());
    }

    /// <summary>
    /// isTween chooses an animated bar fill over an instant one. Every call in this file passes
    /// false.
    /// </summary>
    void UpdatePower(bool isTween)
    {
        int curNum = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_Energy);
        if (isTween)
        {
            _uiMid.barPrg.TweenValue(curNum, 0.2f);
        }
        else
        {
            _uiMid.barPrg.value = curNum;
        }
    }

    /// <summary>
    /// Each cost row shows the per-make amount times the chosen count. Rune costs also pass their
    /// rune level.
    /// </summary>
    void OnRenderListConsumeItem(int index, FairyGUI.GObject obj)
    {
        CommonItemCostCom com = obj.asCom as CommonItemCostCom;
        RuneItemInfo info = _curMeta.CostItemList[index];
        ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, info.itemId) as ItemMeta;
        if (itemMeta.Kind == EnumItemKind.RUNE)
        {
            com.SetRuneData(info.itemId, info.itemCount * _comNumControl.value, info.runeLevel);
        }
        else
        {
            com.SetData(info.itemId, info.itemCount * _comNumControl.value);
        }
    }

    /// <summary>
    /// Redraws the same detail area as UpdateComposeDetail but leaves the count control alone, even
    /// in the empty branch. Bag and money changes therefore keep the count the player picked.
    /// </summary>
    void RefreshComposeDetail()
    {
        if (_curMeta == null)
        {
            _comItemCompose.Clear();
            _comItemExtra.Clear();
            _uiMid.listConsume.numItems = 0;
            _uiMid.txtConsume.text = LanguageManager.GetFormat("ComposeView_3", "0");
            _uiMid.ctExtra.selectedIndex = 0;

            resultList.numItems = 0;
            makeCountText.text = "";
            UpdateAllRedState();
            UpdatePower(false);
            return;
        }
        int count = Singleton<ComposeModule>.Instance.GetTodayComposeCount(_curMeta.ComposeID);
        if (_curMeta.MaxDailyMake > 0)
        {
            makeCountText.text = string.Format(LanguageManager.Get("ComposeModule_7"), Mathf.Max(_curMeta.MaxDailyMake - count, 0), _curMeta.MaxDailyMake);
        }
        else
        {
            makeCountText.text = "";
        }

        resultList.numItems = _curMeta.ResultItem.Count;
        resultList.height = _curMeta.ResultItem.Count * resultList.GetChildAt(0).height;

        _comItemCompose.SetData(_curMeta.ResultItem[0].probabilitiesItem.itemId, _curMeta.ResultItem[0].probabilitiesItem.itemCount);
        ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, _curMeta.ResultItem[0].probabilitiesItem.itemId) as ItemMeta;
        if (itemMeta.Kind == EnumItemKind.RUNE)
        {
            _comItemCompose.SetRuneLevel(_curMeta.ResultItem[0].runeLevel);
        }
        _uiMid.listConsume.numItems = _curMeta.CostItemList.Count;

        if (_curMeta.ExtraItem != null)
        {
            _uiMid.ctExtra.selectedIndex = 1;
            _comItemExtra.SetData(_curMeta.ExtraItem.itemId, _curMeta.ExtraItem.itemCount);
            _uiMid.objItemExtra.onClick.Set((() =>
            {
                if (_curMeta != null)
                {
                    Singleton<ToolManager>.Instance.ShowItemTip(_curMeta.ExtraItem.itemId);
                }
            }));
        }
        else
        {
            _uiMid.ctExtra.selectedIndex = 0;
        }

        Singleton<ComposeModule>.Instance.SetComposeRedRead(_curMeta.ComposeID);

        UpdateAllRedState();
        UpdatePower(false);
    }

    /// <summary>
    /// Keeps only sub-menus with at least one recipe at the hero's level that passes
    /// CheckComposeBook. UpdateLeftChildMenu uses the same filter, so a kept sub-menu never opens
    /// to an empty list. Input order is kept.
    /// </summary>
    public List<ComposeMenuMeta> GetHasLearnedLeftMenuList(List<ComposeMenuMeta> listMenu)
    {
        List<ComposeMenuMeta> learnedMenus = new List<ComposeMenuMeta>();
        for (int i = 0; i < listMenu.Count; i++)
        {
            int menuid = listMenu[i].ComposeMenuID;
            List<ComposeMeta> list = Singleton<DaoManager>.Instance.GetDao<ComposeDao>(DBName.ComposeDB).GetComposeByMenuId(menuid, Singleton<HeroModel>.Instance.GetLevel());
            list.RemoveAll((meta) => { return !Singleton<ComposeModule>.Instance.CheckComposeBook(meta.ComposeID); });
            if ( list.Count > 0)
            {
                learnedMenus.Add(listMenu[i]);
            }
        }
        return learnedMenus;
    }

    /// <summary>
    /// Keeps a top entry when any sub-menu of its MainKind, for the hero's job, holds a learned
    /// recipe at the current level. Order is kept, because list positions are used as tab indexes
    /// elsewhere.
    /// </summary>
    public List<ComposeMenuMeta> GetHasLearnedTopList(List<ComposeMenuMeta> listMenu)
    {
        List<ComposeMenuMeta> learnedTops = new List<ComposeMenuMeta>();
        for (int i = 0; i < listMenu.Count; i++)
        {
            int menuid = listMenu[i].MainKind;
            List<ComposeMenuMeta> meuns = Singleton<DaoManager>.Instance.GetDao<ComposeMenuDao>(DBName.ComposeMenuDB).GetMenusByJobAndMainKind(Singleton<HeroModel>.Instance.GetJob(), menuid);
            int hasLearnCount = 0;
            for (int m = 0; m < meuns.Count; m++)
            {
                int _menuid = meuns[m].ComposeMenuID;
                List<ComposeMeta> list = Singleton<DaoManager>.Instance.GetDao<ComposeDao>(DBName.ComposeDB).GetComposeByMenuId(_menuid, Singleton<HeroModel>.Instance.GetLevel());
                list.RemoveAll((meta) => { return !Singleton<ComposeModule>.Instance.CheckComposeBook(meta.ComposeID); });
                if (list.Count > 0)
                {
                    hasLearnCount++;
                }
            }
            if (hasLearnCount > 0)
            {
                learnedTops.Add(listMenu[i]);
            }
        }
        return learnedTops;
    }

    /// <summary>
    /// Sets red dots on all three menu levels. Top buttons carry a MainKind and are checked with -1
    /// as the menu id. Left buttons carry a ComposeMenuID and are checked with -1 as the kind.
    /// Recipe rows carry a ComposeID. It must run after the menus are built, because each btn.data
    /// is unboxed to int.
    /// </summary>
    void UpdateAllRedState()
    {
        // 顶部菜单红点
        for (int i = 0; i < _uiMid.listTopMenu.numItems; i++)
        {
            FairyGUI.GComponent btn = _uiMid.listTopMenu.GetChildAt(i).asCom;
            int menuId = (int)btn.data ;
            Singleton<RedManager>.Instance.SetBtnRedPointState(btn, Singleton<ComposeModule>.Instance.CheckRedPointByKindAndMenu(menuId, -1), 30, 0);
        }
        // 二级菜单
        for (int i = 0; i < _uiMid.listLeftMenu.numItems; i++)
        {
            FairyGUI.GComponent btn = _uiMid.listLeftMenu.GetChildAt(i).asCom;
            int menuId = (int)btn.data ;
            Singleton<RedManager>.Instance.SetBtnRedPointState(btn, Singleton<ComposeModule>.Instance.CheckRedPointByKindAndMenu(-1,menuId), 30,0);
        }

        // Only the child list of the expanded left button is visible, so only its rows are
        // checked.
        if (_uiMid.listLeftMenu.selectedIndex >= 0)
        {
            // 三级子菜单
            FairyGUI.GList listMenu = _uiMid.listLeftMenu.GetChildAt(_uiMid.listLeftMenu.selectedIndex).asCom.GetChild("listMenu").asList;
            for (int chilIndex = 0; chilIndex < listMenu.numItems; chilIndex++)
            {
                FairyGUI.GComponent childBtn = listMenu.GetChildAt(chilIndex).asCom;
                int childMenuId = (int)(childBtn.data);
                Singleton<RedManager>.Instance.SetBtnRedPointState(childBtn, Singleton<ComposeModule>.Instance.CheckRedPointByComposeId(childMenuId), childBtn.width, 10);
            }
        }
    }

    /// <summary>
    /// Opens the add-energy panel only when energy is not exactly at the limit and at least one of
    /// the two energy items is held. Otherwise it shows the matching tip.
    /// </summary>
    private void OnClickAdd(FairyGUI.EventContext context)
    {
        int curEnergy = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_Energy);
        int limit = GlobalDao.GetGlobal().TiliLimit;
        if (curEnergy == limit)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("ComposeView_7");
            return;
        }
        long haveNormalNum = Singleton<ItemModel>.Instance.GetItemCount(Constant.ItemId.EnergyNoraml);
        long haveSmallNum = Singleton<ItemModel>.Instance.GetItemCount(Constant.ItemId.EnergySmall);
        if (haveNormalNum == 0 && haveSmallNum == 0)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("ComposeView_10");
            return;
        }
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.ComposeAddEnergyView);
    }

    //自动合成
    private int _autoComposeSum = 0;
    /// <summary>
    /// Lets the player type a count, with 999 passed to the input. Zero or negative input is
    /// ignored.
    /// </summary>
    void OnClickNumControl(FairyGUI.EventContext context)
    {
        Singleton<ToolManager>.Instance.ShowNumInput((curNum) =>
        {
            if (curNum <= 0) return;
            _comNumControl.value = curNum;
        }, 999);
    }
    /// <summary>
    /// The button label switches between the start and stop texts according to _isAutoCompose.
    /// </summary>
    private void UpdateAutoBtn()
    {
        _uiMid.btnAutoCompose.title = _isAutoCompose ? LanguageManager.Get("ComposeModule_11"): LanguageManager.Get("ComposeModule_10");
    }
    /// <summary>
    /// Does nothing outside auto mode, so calling it from OnHide or several exit paths shows the
    /// stop tip at most once per run.
    /// </summary>
    private void EndAutoCompose()
    {
        if (_isAutoCompose)
        {
            _isAutoCompose = false;
            _autoComposeSum = 0;
            UpdateAutoBtn();
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("ComposeModule_9");
        }
    }
    /// <summary>
    /// A second press while running ends the run. Otherwise it asks for a total and checks learned
    /// state, level range and job, showing a tip for the first check that fails. If energy cannot
    /// cover the whole total, a confirm dialog starts auto mode and DoAutoCompose works in batches,
    /// using energy items as needed. Otherwise the whole total is sent as one normal compose, and
    /// _isAutoCompose stays false.
    /// </summary>
    void OnClickAutoCompose(FairyGUI.EventContext context)
    {
        if (_isAutoCompose)
        {
            EndAutoCompose();
            return;
        }
        Singleton<ToolManager>.Instance.ShowNumInput((curNum) =>
        {
            if (curNum <= 0) return;
            // The total is stored before the null-recipe check, but it is only read again after
            // auto mode starts.
            _autoComposeSum = curNum;
            if (_curMeta == null) return;
            _comNumControl.value = _autoComposeSum;
            if (!Singleton<ComposeModule>.Instance.CheckComposeBook(_curMeta.ComposeID))
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("ComposeModule_2");
                return;
            }
            if (Singleton<HeroModel>.Instance.GetLevel() < _curMeta.Level)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("ComposeModule_3");
                return;
            }
            if (Singleton<HeroModel>.Instance.GetLevel() > _curMeta.MaxLevel)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("ComposeModule_8");
                return;
            }
            if (!Singleton<ComposeModule>.Instance.CheckConformJob(_curMeta.ComposeMenuID, Singleton<HeroModel>.Instance.GetJob()))
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("ComposeModule_6");
                return;
            }
            if (Singleton<HeroModel>.Instance.GetEnergy() < _curMeta.CostTili * curNum)
            {
                Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), LanguageManager.Get("ComposeModule_12"), () =>
                {
                    _isAutoCompose = true;
                    UpdateAutoBtn();
                    DoAutoCompose();
                });
                return;
            }
            if (Singleton<ComposeModule>.Instance.CheckCompose(_curMeta, curNum))
            {
                _uiMid.btnCancel.visible = true;
                ShowMask();
                _comTransition.Play(() =>
                {
                    Singleton<ComposeModule>.Instance.SendCompose(_curMeta.ComposeID, curNum);
                    _uiMid.btnCancel.visible = false;
                });
            }
        }, 999);
    }

    /// <summary>
    /// Sends one auto batch sized as the minimum of the remaining total, GetMaxComposeCount,
    /// today's remaining makes and energy divided by CostTili. In this overload a daily count of 0
    /// means none left and -1 means no daily cap. Example: 10 left, max 6, today 4, energy 25 with
    /// CostTili 10 gives 2; the batch is 2 and 8 remain once it is sent.
    /// </summary>
    private void DoAutoCompose()
    {
        if (_curMeta == null) return;
        _comNumControl.value = _autoComposeSum;
        //第一步 判断 --剩余总合成数数量是否大于等于1
        if (_autoComposeSum <= 0)
        {
            EndAutoCompose();
            return;
        }
        //第二步 判断 --可合成数量是否大于等于1
        int compostCount = _autoComposeSum;
        int maxComposeCount = Singleton<ComposeModule>.Instance.GetMaxComposeCount(_curMeta);
        if (maxComposeCount <= 0)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("ComposeModule_5");
            EndAutoCompose();
            return;
        }
        //第三步 获取最大值 保证可合成数小于等于 剩余总合成数
        if (maxComposeCount < compostCount)
        {
            compostCount = maxComposeCount;
        }
        //第四步 判断 --当天可合成数量是否大于等于1
        int todayCompostCount = Singleton<ComposeModule>.Instance.GetTodayComposeCount(_curMeta);
        if (todayCompostCount == 0)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("ComposeViewResult_7");
            EndAutoCompose();
            return;
        }
        if (todayCompostCount != -1 && todayCompostCount < compostCount)
        {
            compostCount = todayCompostCount;
        }
        //第五步 判断 --所需体力是否大于等于1
        int powerComposeCount = Singleton<HeroModel>.Instance.GetEnergy() / _curMeta.CostTili;
        // No energy for even one make, so the run moves to refilling energy from items instead of
        // ending.
        if (powerComposeCount <= 0)
        {
            DoAutoCompose1();
            return;
        }
        //第六步 合成
        if (powerComposeCount < compostCount)
        {
            compostCount = powerComposeCount;
        }

        ShowMask();
        _uiMid.btnCancel.visible = true;
        _comTransition.Play(() =>
        {
            // The total is lowered only when the transition completes. A cancel during the
            // animation leaves it unchanged.
            _autoComposeSum -= compostCount;
            Singleton<ComposeModule>.Instance.SendCompose(_curMeta.ComposeID, compostCount);
            _uiMid.btnCancel.visible = false;
        });
    }
    /// <summary>
    /// Refills energy from the two energy items, then resumes the auto run. If energy is already
    /// exactly at the limit, it goes straight back to DoAutoCompose.
    /// </summary>
    private void DoAutoCompose1()
    {
        int curEnergy = Singleton<HeroModel>.Instance.GetEnergy();
        int limit = GlobalDao.GetGlobal().TiliLimit;
        if (curEnergy == limit)
        {
            DoAutoCompose();
            return;
        }
        int haveNormalNum = (int)Singleton<ItemModel>.Instance.GetItemCount(Constant.ItemId.EnergyNoraml);
        int haveSmallNum = (int)Singleton<ItemModel>.Instance.GetItemCount(Constant.ItemId.EnergySmall);
        if (haveNormalNum == 0 && haveSmallNum == 0)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("ComposeView_10");
            EndAutoCompose();
            return;
        }
        // The restore amount of each item is the text after the first colon in its TypeValue.
        int smallEnergy = int.Parse(((Singleton<DaoManager>.Instance.Query(DBName.ItemDB, Constant.ItemId.EnergySmall) as ItemMeta).TypeValue).Split(":")[1]);
        int normalEnergy = int.Parse(((Singleton<DaoManager>.Instance.Query(DBName.ItemDB, Constant.ItemId.EnergyNoraml) as ItemMeta).TypeValue).Split(":")[1]);
        // Example: limit 100 and energy 30 give a gap of 70. If item 999 restores 50, normalUseNum = 70 /
        // 50 = 1. The rest is 70 - 50 = 20, and at 10 per item 996 that gives smallUseNum = 2. Integer
        // division rounds down, so the gap is never overfilled.
        int lackEnergy = limit - curEnergy;
        int normalUseNum = 0;
        int smallUseNum = 0;
        // When item 999 is not held, normalUseNum stays 0 and the whole gap is sized for item 996.
        if (haveNormalNum != 0)
        {
            normalUseNum = lackEnergy / normalEnergy;
        }
        int restEnergy = lackEnergy - normalEnergy * normalUseNum;
        if (restEnergy > 0)
        {
            smallUseNum = restEnergy / smallEnergy;
        }
        // Ends the run when no normal item is planned and there is either no small item planned or
        // none held. For example, a gap smaller than one small item's amount gives 0 of each.
        if (normalUseNum == 0 && (smallUseNum == 0 || haveSmallNum == 0))
        {
            EndAutoCompose();
            return;
        }
        if (normalUseNum > 0 && haveNormalNum > 0)
        {
            uint objId = Singleton<ItemModel>.Instance.GetItemObjId(Constant.ItemId.EnergyNoraml);
            // The planned number is capped by the count of the bag stack found through
            // GetItemObjId.
            int itemCount = Singleton<ItemModel>.Instance.GetItemPropertyDataInBagByObjId(objId).GetItemCount();
            Singleton<ItemModel>.Instance.UseItem(objId, System.Math.Min(normalUseNum, itemCount));
        }
        if (smallUseNum > 0 && haveSmallNum > 0)
        {
            uint objId = Singleton<ItemModel>.Instance.GetItemObjId(Constant.ItemId.EnergySmall);
            int itemCount = Singleton<ItemModel>.Instance.GetItemPropertyDataInBagByObjId(objId).GetItemCount();
            Singleton<ItemModel>.Instance.UseItem(objId, System.Math.Min(smallUseNum, itemCount));
        }
        // After 0.5 s the run resumes only if auto mode is still on, so a stop or hide during the
        // wait ends the chain.
        Singleton<TimeManager>.Instance.DelayDoByTime(0.5f,()=>
        {
            if (_isAutoCompose)
            {
                DoAutoCompose();
            }
        });
    }

    /// <summary>
    /// The mask blocks input while a compose request is pending. OnComposeAck, OnClickCancel and
    /// OnHide hide it.
    /// </summary>
    void ShowMask()
    {
        _uiMid.mask.visible = true;
    }

    void HideMask()
    {
        _uiMid.mask.visible = false;
    }
}
