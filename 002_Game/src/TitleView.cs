/*
 * Drives a two-column title screen: the left side lists title categories and the titles in the
 * chosen category, and the right side shows the chosen title's attributes, acquisition links,
 * remaining time and one action button. Selection flows downward: UpgradeData on show picks a tab,
 * SetSelectTab loads that tab's titles through SelectTypeData and InitTitleList, and SetTitle
 * hands the chosen TitleMeta to SetTitleData, which fills the right-side lists and the button.
 * List renderers read the cached data lists and also fill the component-to-data dictionaries that
 * the selection code searches. Refresh repeats this chain when title events arrive, and a timer
 * keeps the remaining-time text current while the panel is shown.
 */
using System.Collections.Generic;
using System.Text;
using DG.Tweening;
using UnityEngine;

using FairyGUI;
using NetCmd;


public class TitleView : UIPanelBase
{
    private MidTitleView _uiMid;
    private GList _listTitle;

    private CommmonBgCom commmonBgCom;
    private CommonTitleCom _comTitle;
    private Timer _timer;

    //左边UI
    private GList mAttrList;
    /// <summary>
    /// Holds every fixed category, including ones with no titles; mTypeCfgDatas keeps only the
    /// categories that are actually shown.
    /// </summary>
    private List<TitleTypeData> mTitleTypeDatas = new List<TitleTypeData>();         //页签类型数据
    /// <summary>
    /// Maps each rendered tab component to its category. OnRenderTypeItem fills it, and UpgradeData
    /// searches it to find the tab to select.
    /// </summary>
    private Dictionary<GComponent, TitleTypeData> mTabDicts = new Dictionary<GComponent, TitleTypeData>();
    private List<TitleTypeData> mTypeCfgDatas;                                      //显示的页签类型列表
    private GComponent mSelectTab;                                                  //选中的页签
    private TitleTypeData mSelectTabData;                                           //选中的页签数据
    /// <summary>
    /// Set when the toggle filters the list to titles that TitleModel.CheckActive reports as
    /// active; GetTitleDatas reads it.
    /// </summary>
    private bool mIsShowActiveTitle;
    /// <summary>
    /// Title Idx to select the next time SelectTypeData runs; SelectTypeData clears it to 0 after
    /// one use, so later tab switches fall back to the first title.
    /// </summary>
    private int mInitTitle;
    /// <summary>
    /// Category tab to open on show. A value of 0 means no worn title was found, and tab 1 is used.
    /// </summary>
    private int mInitTab;
    private Controller mHasTitleController;
    /// <summary>
    /// Maps rendered title components to the title they currently show. Entries are overwritten on
    /// re-render because list items are reused for other data.
    /// </summary>
    private Dictionary<GComponent, TitleMeta> mTitleDicts = new Dictionary<GComponent, TitleMeta>();
    private List<TitleMeta> mTitleDatas;                                            //称号列表配置（已经过滤过的）
    private GComponent mSelectTitle;                                                //选中的称号                             
    private TitleMeta mSelectTitleData;                                             //选中的称号数据
    //右边的UI
    private List<TitleAttrData> mWearAttr = new List<TitleAttrData>();              //当前穿戴的属性
    private List<TitleAttrData> mActiveAttr = new List<TitleAttrData>();            //当前激活的属性
    private List<string> mPathDatas = new List<string>();                           //获取途径数据
    private List<TitleAttrData> mAddAttr;                                           //附加属性
    private GGroup mPathGroup;
    #region 界面初始化

    public override void OnInitUIMid()
    {
        // Every later step reads child objects through _uiMid, so this must run before OnCreate
        // touches the lists.
        _uiMid = new MidTitleView(view);
        _listTitle = _uiMid.comTitleList.GetChild("listTitle").asList;
        // Hidden title items, set invisible in OnRenderTitleItem, are folded so that they leave no
        // gap in the list.
        _listTitle.foldInvisibleItems = true;
        _comTitle = _uiMid.comTitle as CommonTitleCom;
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();

        commmonBgCom = _uiMid.bgCom as CommmonBgCom;
        commmonBgCom.Init(this, "");

        // InitRightUI assigns mHasTitleController, which UpgradeData reads on show.
        InitLeftUI();

        InitRightUI();
    }

    //初始化页签列表
    public void InitTypeList()
    {
        // Rebuilt on every call, so calling this again from Refresh does not duplicate categories.
        mTitleTypeDatas.Clear();

        TitleTypeData normalTitle = new TitleTypeData();
        normalTitle.tab = 1;
        normalTitle.name = LanguageManager.Get("Title_HonorTitle");

        TitleTypeData activeTitle = new TitleTypeData();
        activeTitle.tab = 2;
        activeTitle.name = LanguageManager.Get("Title_ActTitle");

        mTitleTypeDatas.Add(normalTitle);
        mTitleTypeDatas.Add(activeTitle);

        // Setting numItems makes the list call OnRenderTypeItem for each category, which fills
        // mTabDicts.
        mTypeCfgDatas = GetTypeDatas();
        _uiMid.typeList.numItems = mTypeCfgDatas.Count;
    }

    /// <summary>
    /// 选中页签
    /// </summary>
    /// <param name="obj"></param>
    public void SetSelectTab(GComponent obj)
    {
        // Clears the highlight on the previous tab before highlighting the new one, so only one
        // tab shows as selected.
        if (mSelectTab!=null)
        {
            mSelectTab.GetController("select").selectedIndex = 0;
        }
        
        mSelectTab= obj;
        mSelectTab.GetController("select").selectedIndex =1;
        // The category comes from obj.data, which OnRenderTypeItem stored when the tab was
        // rendered.
        SelectTypeData((TitleTypeData)obj.data);
    }

    /// <summary>
    /// 根据称号类型刷新称号数据
    /// </summary>
    /// <param name="titleType"></param>
    public void SelectTypeData(TitleTypeData titleType)
    {
        mSelectTabData = titleType;
        // Setting the title list's item count renders the titles and fills mTitleDicts. The
        // lookups below depend on that happening first.
        InitTitleList(mSelectTabData.tab);
        if (mTitleDatas.Count > 0)
        {
            // A pending mInitTitle is used once. For example, if the worn title sits at
            // mTitleDatas[2], the list scrolls to 2, that title is selected, and mInitTitle resets
            // to 0. If the title is missing from the list, the list scrolls to 0 and nothing is
            // selected.
            if (mInitTitle>0)
            {
                int index = 0;
                // The loop has no break, so with duplicate Idx values the last match wins.
                for (int i = 0; i < mTitleDatas.Count; i++)
                {
                    if (mInitTitle==mTitleDatas[i].Idx)
                    {
                        index = i;
                    }
                }
                _listTitle.ScrollToView(index);

                foreach (var item in mTitleDicts)
                {
                    if (item.Value.Idx==mInitTitle)
                    {
                        SetTitle(item.Key);
                        break;
                    }
                }
                mInitTitle = 0;
            }
            else
            {
                // With no pending title, the first entry of the filtered list is selected by
                // matching the TitleMeta reference stored in mTitleDicts.
                _listTitle.ScrollToView(0);
                foreach (var item in mTitleDicts)
                {
                    if (item.Value==mTitleDatas[0])
                    {
                        SetTitle(item.Key);
                        break;
                    }
                }
            }
        }
        else
        {
            // An empty category clears the right side and hides the action button.
            SetTitleData(null);
        }
        
    }


    /// <summary>
    /// 更新称号的列表数据
    /// </summary>
    public void InitTitleList(int tab)
    {
        // Uses the active-only filter when mIsShowActiveTitle is set.
        mTitleDatas = GetTitleDatas(tab);
        _listTitle.numItems = mTitleDatas.Count;
    }

    /// <summary>
    /// 选中称号
    /// </summary>
    /// <param name="obj"></param>
    public void SetTitle(GComponent obj)
    {
        if (mSelectTitle!=null)
        {
            mSelectTitle.GetController("select").selectedIndex = 0;
        }
        
        mSelectTitle = obj;
        mSelectTitle.GetController("select").selectedIndex = 1;
        // The title is taken from obj.data, which OnRenderTitleItem sets last, after its early
        // return for hidden items.
        SetTitleData((TitleMeta)obj.data);
    }

    public void SetTitleData(TitleMeta titleMeta)
    {
        mSelectTitleData = titleMeta;
        if (mSelectTitleData != null)
        {
            // The three right-side lists render from these fields, so the fields must be assigned
            // before the numItems changes below.
            mWearAttr = mSelectTitleData.GetWearAttributeList();
            mActiveAttr = mSelectTitleData.GetActiveAttributeList();
            mPathDatas = mSelectTitleData.GetPaths();

            _uiMid.wearAttrList.numItems = mWearAttr.Count;
            _uiMid.collectAttrList.numItems = mActiveAttr.Count;
            _uiMid.pathList.numItems = mPathDatas.Count;

            // The acquisition-path header is hidden when the title has no paths.
            mPathGroup.visible = mPathDatas.Count > 0;

            // The large preview uses Scale2, while list entries use Scale1.
            _comTitle.scale = new Vector2(mSelectTitleData.Scale2, mSelectTitleData.Scale2);
            _comTitle.SetData(mSelectTitleData.Idx, FillType.None, VertAlignType.Middle, false);
        }
        else
        {
            _uiMid.wearAttrList.numItems = 0;
            _uiMid.collectAttrList.numItems = 0;
            _uiMid.pathList.numItems = 0;
            _comTitle.Clear();
        }
        // Runs for both a real title and null. With null, the button is hidden and the time group
        // is hidden.
        SetOpBtnState();
        UpgradeTime();
    }

    #endregion

    #region 数据处理
    /// <summary>
    /// 获取称号列表数据
    /// </summary>
    /// <returns></returns>
    public List<TitleMeta> GetTitleDatas(int tab)
    {
        // Categories come from TitleModel by tab number. The filter below keeps only titles that
        // CheckActive reports true, and the original order is kept.
        List<TitleMeta> titles = Singleton<TitleModel>.Instance.GetAllTitleByTab(tab);
        if (mIsShowActiveTitle)
        {
            List<TitleMeta> actives = new List<TitleMeta>();
            for (int i = 0; i < titles.Count; i++)
            {
                if (Singleton<TitleModel>.Instance.CheckActive(titles[i].Idx))
                {
                    actives.Add(titles[i]);
                }
            }
            return actives;
        }
        return titles;
    }

    /// <summary>
    /// 获取称号类型页签的数据
    /// </summary>
    /// <returns></returns>
    public List<TitleTypeData> GetTypeDatas()
    {
        List<TitleTypeData> list = new List<TitleTypeData>();
        for (int i = 0; i < mTitleTypeDatas.Count; i++)
        {
            // A category is shown only if TitleModel has at least one title for it; this does not
            // depend on the active-only toggle.
            if (Singleton<TitleModel>.Instance.GetAllTitleByTab(mTitleTypeDatas[i].tab).Count > 0)
            {
                list.Add(mTitleTypeDatas[i]);
            }
        }
        return list;
    }

    /// <summary>
    /// 更新数据
    /// </summary>
    public void UpgradeData()
    {
        // Reads the toggle's controller state so the filter survives hiding and showing the panel
        // again.
        mIsShowActiveTitle = mHasTitleController.selectedIndex == 1;
        mAddAttr = Singleton<TitleModel>.Instance.GetAllAdditionAttrs();

        // Refreshes the total-attribute popup list from TitleModel's addition attributes.
        mAttrList.numItems = mAddAttr.Count;
        NewTitlePer wearTitle = Singleton<TitleModel>.Instance.GetWearTitle();
        if (wearTitle != null)
        {
            // If a title is worn, its DB entry decides which tab and which title are selected
            // first.
            TitleMeta wearTitleMeta = Singleton<DaoManager>.Instance.Query(DBName.TitleDB, wearTitle.Titleid, true) as TitleMeta;
            mInitTab = wearTitleMeta.Tab;
            mInitTitle = wearTitleMeta.Idx;
        }
        // Must run before the loop below, because the loop walks mTabDicts, which is filled while
        // the type list renders.
        InitTypeList();
        foreach (var item in mTabDicts)
        {
            // Uses mInitTab when it is set; otherwise it picks the tab-1 category. Once a tab is
            // chosen, mInitTab resets to 0.
            if (item.Value.tab == mInitTab || (mInitTab == 0 && item.Value.tab == 1))
            {
                SetSelectTab(item.Key);
                mInitTab = 0;
            }
        }
        
    }

    #endregion


    #region 左边UI

    private void InitLeftUI()
    {
        _uiMid.typeList.itemRenderer = OnRenderTypeItem;
        _uiMid.typeList.onClickItem.Add(OnClickTypeItem);

        _listTitle.itemRenderer = OnRenderTitleItem;
        _listTitle.onClickItem.Add(OnClickTitleItem);

        _uiMid.btnTotalAttr.onClick.Set(OnClickTotalAttrBtn);
        _uiMid.btnHelp.onClick.Set(OnClickHelpBtn);


        // The popup panel, the tips and the mask all start hidden. The mask button closes both
        // popups at once.
        _uiMid.attrPanel.visible = false;
        _uiMid.tips.visible = false;
        _uiMid.maskBtn.visible = false;
        _uiMid.maskBtn.onClick.Set(() =>
        {
            _uiMid.maskBtn.visible = false;
            _uiMid.attrPanel.visible = false;
            _uiMid.tips.visible = false;

        });

        mAttrList = _uiMid.attrPanel.GetChild("attrList") as GList;
        mAttrList.itemRenderer = OnRenderAllAttrItem;
    }

    private void OnRenderTypeItem(int index, GObject obj)
    {
        GComponent item = obj as GComponent;
        // The category is stored on the list item so that OnClickTypeItem can recover it through
        // SetSelectTab.
        obj.data = mTypeCfgDatas[index];
        GTextField txt1 = item.GetChild("content_s").asTextField;
        GTextField txt2 = item.GetChild("content_n").asTextField;
        txt1.text = mTypeCfgDatas[index].name;
        txt2.text = mTypeCfgDatas[index].name;

        // Because list items are reused, the highlight is recomputed here from mSelectTabData
        // rather than kept on the component.
        if (mSelectTabData == mTypeCfgDatas[index])
        {
            item.GetController("select").selectedIndex = 1;
        }
        else
        {
            item.GetController("select").selectedIndex = 0;
        }

        if (!mTabDicts.ContainsKey(item))
        {
            mTabDicts.Add(item,mTypeCfgDatas[index]);
        }
    }

    private void OnClickTypeItem(EventContext context)
    {
        SetSelectTab(context.data as GComponent);
    }

    private void OnRenderTitleItem(int index, GObject obj)
    {
        GComponent item = obj as GComponent;
        TitleMeta title = mTitleDatas[index];
        // TitleModel's active state drives both visibility and the "state" controller. State 0
        // combined with title.Hide hides the item entirely.
        int activeState = Singleton<TitleModel>.Instance.GetActiveState(title.Idx);
        if (activeState==0&&title.Hide)
        {
            item.visible = false;
            // Returns before the dictionary and obj.data are updated, so a hidden item keeps
            // whatever it held before.
            return;
        }
        else
        {
            item.visible = true;
        }
        CommonTitleCom g = item.GetChild("comTitle").asCom as CommonTitleCom;
        g.scale = new Vector2(title.Scale1, title.Scale1);
        g.SetData(title.Idx, FillType.ScaleMatchHeight, VertAlignType.Middle,true);

        item.GetController("select").selectedIndex = (mSelectTitleData == title) ? 1 : 0;

        int isWear = Singleton<TitleModel>.Instance.CheckWear(title.Idx) ? 1 : 0;
        int isLimit = Singleton<TitleModel>.Instance.CheckLimitState(title.Idx) ? 1 : 0;
        bool isOutTime = Singleton<TitleModel>.Instance.CheckOutTime(title.Idx);
        // An unworn title that is out of time uses state 3. For example, activeState 2 with isWear
        // 0 and isOutTime true shows 3. A worn title always shows its active state.
        item.GetController("state").selectedIndex = (isWear == 0 && isOutTime) ? 3 : activeState;
        item.GetController("wear").selectedIndex = (isWear);
        item.GetController("limitTime").selectedIndex = (isLimit);

        if (!mTitleDicts.ContainsKey(item))
        {
            mTitleDicts.Add(item, title);
        }
        else
        {
            mTitleDicts[item] = title;
        }
        
        obj.data = title;
    }

    private void OnClickTitleItem(EventContext context)
    {
        SetTitle(context.data as GComponent);
    }

    private void OnClickTotalAttrBtn(EventContext context)
    {
        // Each button toggles its own popup but always shows the mask, and clicking the mask
        // closes both popups.
        _uiMid.attrPanel.visible = !_uiMid.attrPanel.visible;
        _uiMid.maskBtn.visible = true;
    }

    private void OnClickHelpBtn(EventContext context)
    {
        _uiMid.tips.visible = !_uiMid.tips.visible;
        _uiMid.maskBtn.visible = true;
    }
    #endregion

    #region 右边UI

    private void InitRightUI()
    {
        _uiMid.wearAttrList.itemRenderer = OnRenderWearAttrItem;
        _uiMid.collectAttrList.itemRenderer = OnRenderActiveAttrItem;
        _uiMid.pathList.itemRenderer = OnRenderPathItem;
        _uiMid.pathList.onClickLink.Add(OnClickLinkItem);

        _uiMid.opBtn.onClick.Set(OnClickOpBtn);

        _uiMid.toggle.onClick.Set(OnClickToggleBtn);
        // The toggle's "button" controller is also read in UpgradeData to restore the filter
        // state.
        mHasTitleController = _uiMid.toggle.GetController("button");

        mPathGroup = view.GetChild("path").asGroup;
    }

    private void OnClickLinkItem(EventContext context)
    {

        int cRankType = 0;
        // context.data is the url value written by OnRenderPathItem, which is the link-meta id
        // string.
        string path = context.data.ToString();
        int itemId = Singleton<ItemModel>.Instance.GetJumpInterfaceLinkMeta(path).Id;

        // Three specific link ids jump through ToolManager with cRankType 0, 1 or 2 as a parameter
        // string. Any other path uses ItemModel.JumpToView.
        if (itemId==999410)
        {
            cRankType = 0;
            Singleton<ToolManager>.Instance.JumpPanel(itemId.ToString(), $"cRankType:{cRankType}");
        }
        else if (itemId == 999411)
        {
            cRankType = 1;
            Singleton<ToolManager>.Instance.JumpPanel(itemId.ToString(), $"cRankType:{cRankType}");
        }
        else if (itemId == 999412)
        {
            cRankType = 2;
            Singleton<ToolManager>.Instance.JumpPanel(itemId.ToString(), $"cRankType:{cRankType}");
        }
        else
        {
            Singleton<ItemModel>.Instance.JumpToView(path, 0);
        }
    }

    private void OnRenderWearAttrItem(int index, GObject obj)
    {
        GComponent item = obj as GComponent;
        GTextField content = item.GetChild("content").asTextField;
        GTextField value = item.GetChild("value").asTextField;
        content.text = mWearAttr[index].attrName;
        // ToolManager formats the value according to the attribute's PropCode. The other two
        // attribute renderers follow the same pattern for their own lists.
        value.text = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)mWearAttr[index].attrId, mWearAttr[index].attrVal);
    }

    private void OnRenderActiveAttrItem(int index, GObject obj)
    {
        GComponent item = obj as GComponent;
        GTextField content = item.GetChild("content").asTextField;
        GTextField value = item.GetChild("value").asTextField;
        content.text = mActiveAttr[index].attrName;
        value.text = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)mActiveAttr[index].attrId, mActiveAttr[index].attrVal);
    }

    private void OnRenderPathItem(int index, GObject obj)
    {
        GComponent item = obj as GComponent;
        GTextField txt = item.GetChild("n1").asTextField;
        string linkMetaId = mPathDatas[index];
        FunctionInterfaceLinkMeta linkMeta = Singleton<ItemModel>.Instance.GetJumpInterfaceLinkMeta(linkMetaId);
        // When no link meta is found for the id, the text field is left unchanged.
        if (linkMeta != null)
        {
            StringBuilder builder = new StringBuilder();
            // Wraps the target name in a url tag so that a click raises pathList.onClickLink with
            // the id as the event data.
            builder.Append(string.Format("[url={0}]{1}[/url]", mPathDatas[index], linkMeta.TargetName));

            txt.text = builder.ToString();
        }
    }

    private void OnRenderAllAttrItem(int index, GObject obj)
    {
        GComponent item = obj as GComponent;
        GTextField content = item.GetChild("content").asTextField;
        GTextField value = item.GetChild("value").asTextField;
        content.text = mAddAttr[index].attrName;
        value.text = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)mAddAttr[index].attrId, mAddAttr[index].attrVal);
    }

    private void OnClickOpBtn(EventContext context)
    {
        if (mSelectTitleData == null)
            return;

        // Each branch matches the label chosen by SetOpBtnState. State 0 only shows a tip, state 1
        // uses one item whose item id equals the title Idx, and higher states wear, unwear or
        // extend.
        int state = Singleton<TitleModel>.Instance.GetActiveState(mSelectTitleData.Idx);
        if (state == 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Title_LackItem"));
            return;
        }
        else if (state == 1)
        {
            ItemPropertyData itemData = Singleton<ItemModel>.Instance.GetItemDataByItemId(mSelectTitleData.Idx);
            Singleton<ItemModel>.Instance.UseItem(itemData.ObjId, 1);
            return;
        }
        if (Singleton<TitleModel>.Instance.CheckWear(mSelectTitleData.Idx))
        {
            Singleton<TitleModule>.Instance.SendUnWearReq(mSelectTitleData.Idx);
        }
        else
        {
            // An expired, unworn title cannot be worn. The button instead consumes one extension
            // item if TitleModel has one, and otherwise shows a tip.
            if (Singleton<TitleModel>.Instance.CheckOutTime(mSelectTitleData.Idx))
            {
                ItemPropertyData extendData = Singleton<TitleModel>.Instance.GetAddTimeItemData(mSelectTitleData.Idx);
                if (extendData!=null)
                {
                    Singleton<ItemModel>.Instance.UseItem(extendData.ObjId, 1);
                }
                else
                {
                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("TitlenoAddTimeItem"));
                }
                return;
            }
            // Worn state changes only after the server replies; the TitleWear event then triggers
            // Refresh.
            Singleton<TitleModule>.Instance.SendWearReq(mSelectTitleData.Idx);
        }

    }

    private void OnClickToggleBtn(EventContext context)
    {
        if (mIsShowActiveTitle)
        {
            mHasTitleController.selectedIndex = 0;
            mIsShowActiveTitle = false;
        }
        else
        {
            mHasTitleController.selectedIndex = 1;
            mIsShowActiveTitle = true;
        }
        // The filter still flips when no tab is selected, but the list is rebuilt only when a tab
        // exists.
        if (mSelectTabData == null)
            return;
        // Clears the old selection so the rebuilt list does not highlight the previous title.
        // SelectTypeData then selects anew, using mInitTitle if it is pending and the first title
        // otherwise.
        mSelectTitleData = null;
        SelectTypeData(mSelectTabData);
    }


    #endregion

    #region 对外方法

    public override void OnShow(int pageIdx, object obj = null)
    {
        // Popups from an earlier visit are closed before the data is rebuilt.
        _uiMid.attrPanel.visible = false;
        _uiMid.tips.visible = false;
        _uiMid.maskBtn.visible = false;

        UpgradeData();

        StartTime();

        UpdateUI();
    }

    public override void OnHide()
    {
       _comTitle.Clear();
    }

    /// <summary>
    /// 开始定时器
    /// </summary>
    public void StartTime()
    {
        // Stopping first ensures this view holds at most one timer when it is shown repeatedly.
        StopTime();
        _timer = Singleton<TimeManager>.Instance.StartTimer(0, 0.5f, OnTimer, true, "");
        _timer.Start();
        // Runs the callback once straight away so the remaining-time text is correct before the
        // first timer tick.
        OnTimer();
    }

    /// <summary>
    /// 关闭定时器
    /// </summary>
    public void StopTime()
    {
        if (_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }
    }

    /// <summary>
    /// 定时器处理时间
    /// </summary>
    /// <param name="time"></param>
    /// <param name="isFinish"></param>
    public void OnTimer(float time = 0, bool isFinish = false)
    {
        // The timer's time and isFinish arguments are ignored; each tick only refreshes the time
        // display.
        UpgradeTime();
    }

    /// <summary>
    /// 更新时间
    /// </summary>
    public void UpgradeTime()
    {
        // The countdown is shown only for a selected title that CheckActive reports as active,
        // with the text taken from TitleModel.
        if (mSelectTitleData != null && Singleton<TitleModel>.Instance.CheckActive(mSelectTitleData.Idx))
        {
            _uiMid.groupTime.visible = true;
            _uiMid.time.text = string.Format(LanguageManager.Get("Title_RemainTime"),
                Singleton<TitleModel>.Instance.GetRemainTimeStr(mSelectTitleData.Idx));
        }
        else
        {
            _uiMid.groupTime.visible = false;
        }
    }

    /// <summary>
    /// 刷新操作按钮的状态
    /// </summary>
    public void SetOpBtnState()
    {
        if (mSelectTitleData != null)
        {
            string tips;
            // Active states below 2 show the activate label. After that the order is worn
            // (unwear), then out of time (extend), then wear, matching the checks in OnClickOpBtn.
            if (Singleton<TitleModel>.Instance.GetActiveState(mSelectTitleData.Idx) < 2)
            {
                tips = LanguageManager.Get("Title_ActiveLab");
            }
            else if (Singleton<TitleModel>.Instance.CheckWear(mSelectTitleData.Idx))
            {
                tips = LanguageManager.Get("Title_UnWearLab");
            }
            else if (Singleton<TitleModel>.Instance.CheckOutTime(mSelectTitleData.Idx))
            {
                tips = LanguageManager.Get("Title_AddTimeLab");
            }
            else
            {
                tips = LanguageManager.Get("Title_WearLab");
            }

            _uiMid.opBtn.GetChild("title").asTextField.text = tips;
            _uiMid.opBtn.visible = true;
        }
        else
        {
            _uiMid.opBtn.visible = false;
        }
    }

    //刷新所有的界面
    private void RefreshAllUI()
    {

    }

    //刷新界面数据
    private void Refresh(object obj = null)
    {
        // Does nothing before a tab has been selected, meaning before the first UpgradeData.
        if (mSelectTabData == null)
        {
            return;
        }
        InitTypeList();
        InitTitleList(mSelectTabData.tab);
        if (mSelectTitleData == null)
        {
            return;
        }
        // Finds the selected title again by Idx rather than by reference, since InitTitleList just
        // fetched a fresh list from TitleModel.
        int selectTitleIndex = -1;
        for (int i = 0; i < mTitleDatas.Count; i++)
        {
            if (mSelectTitleData.Idx == mTitleDatas[i].Idx)
            {
                selectTitleIndex = i;
            }
        }

        // If the selected title is no longer in the filtered list, the right side is left as it
        // was.
        if (selectTitleIndex==-1)
        {
            return;
        }

        mAddAttr = Singleton<TitleModel>.Instance.GetAllAdditionAttrs();
        mAttrList.numItems = mAddAttr.Count;
        SetTitleData(mTitleDatas[selectTitleIndex]);
    }

    public void UpdateUI(object obj = null)
    {
        RefreshAllUI();
    }

    public override void OnAddUIListener()
    {
        // Wear changes, acquisitions and list updates all go through Refresh, which rebuilds the
        // lists and keeps the current selection.
        AddListener(UIEventType.TitleGetList, Refresh);
        AddListener(UIEventType.TitleWear, Refresh);
        AddListener(UIEventType.TitleGet, Refresh);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.TitleGetList, Refresh);
        RemoveListener(UIEventType.TitleWear, Refresh);
        RemoveListener(UIEventType.TitleGet, Refresh);
        // The timer is stopped together with the listeners, so it does not keep ticking after they
        // are removed.
        StopTime();
    }
    #endregion

    /// <summary>
    /// 被选中的页签类型数据
    /// </summary>
    public class TitleTypeData
    {
        public int tab;
        public string name = "";
    }
}
