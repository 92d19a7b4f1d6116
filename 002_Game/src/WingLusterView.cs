/*
 * Shows a wing luster sub-page: a list of every luster entry on the left, and for the selected
 * entry its name, stars, quality sign, attribute rows and a 3D preview of the hero wearing it.
 * UpdateaWingList rebuilds and sorts _allLusterss from WingModel and keeps the selection by
 * WingLusterIdx. UpdateWingData then reads the selected entry through GetCurSelectedLusterMeta and
 * GetCurselectedLuster to fill the detail side. Both getters index _allLusterss with the list's
 * selectedIndex, so OnShow and every event handler rebuild the list before refreshing the data.
 * The operate button sends put-on or take-off requests, and results come back as UI events that
 * rerun the same refresh. The preview reuses one PlayerPropertyData in _showData until
 * ClearWingModel drops it on hide.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;

//Wing_ml_n --- 第1个升星系统
public class WingLusterView : UISubViewBase
{
    /// <summary>
    /// Widget wrapper built in OnInitUIMid; every other method reaches controls through it, so
    /// OnInitUIMid must run before OnCreate.
    /// </summary>
    private MidWingLusterSubView _uiMid;
    //星级的组件显示
    private WingComStars _wingComStars;

    /// <summary>
    /// Sorted entries backing the left list; the list's selectedIndex indexes straight into this,
    /// so its order and the list's numItems must stay in step. It is null until the first
    /// UpdateaWingList.
    /// </summary>
    private List<WingLusterMeta> _allLusterss;
    //当前详情的所有属性
    private List<WingAttr> _wingAttrList;
    //模型组件
    private CommonModelCom _modelCom;
    //当前展示数据
    private PlayerPropertyData _showData;

    //品质的背景图
    private Dictionary<int, string> _dicIconBGForQuality = new Dictionary<int, string>();
    /// <summary>
    /// Maps quality to the sign icon shown for the selected entry, while _dicIconBGForQuality maps
    /// quality to the list item frame.
    /// </summary>
    private Dictionary<int, string> _dicSignForQuality = new Dictionary<int, string>();

    //IconPath
    private string _iconPath = "UI/Wing/{0}.png";

    /// <summary>
    /// Runs before OnCreate, which depends on _uiMid already existing.
    /// </summary>
    public override void OnInitUIMid()
    {
        _uiMid = new MidWingLusterSubView(view);
    }

    public override void OnCreate(object obj = null)
    {
        // If com_model is not a CommonModelCom, the cast yields null and every preview and touch
        // call on _modelCom would fail.
        _modelCom = _uiMid.com_model as CommonModelCom;
        _wingComStars = new WingComStars(_uiMid.comStars);

        // Keys are qualities 1 to 6; a meta.Quality outside that range makes the lookups in
        // OnListItemsRenderer and UpdateWingData throw KeyNotFoundException. Dictionary.Add throws
        // on a duplicate key, so OnCreate must run only once per instance.
        _dicIconBGForQuality.Add(1, "ui://Wing/pzk_p2");
        _dicIconBGForQuality.Add(2, "ui://Wing/pzk_p3");
        _dicIconBGForQuality.Add(3, "ui://Wing/pzk_p4");
        _dicIconBGForQuality.Add(4, "ui://Wing/pzk_p5");
        _dicIconBGForQuality.Add(5, "ui://Wing/pzk_p6");
        _dicIconBGForQuality.Add(6, "ui://Wing/pzk_p7");

        _dicSignForQuality.Add(1, "ui://Common/icon_changjian"); //长剑
        _dicSignForQuality.Add(2, "ui://Common/icon_putong");//普通
        _dicSignForQuality.Add(3, "ui://Common/icon_xiyou");//稀有
        _dicSignForQuality.Add(4, "ui://Common/icon_shishi");//史诗
        _dicSignForQuality.Add(5, "ui://Common/icon_shenhua");//神话
        _dicSignForQuality.Add(6, "ui://Common/icon_chuangshi");//创世

        // Set replaces any earlier click handler instead of stacking another one.
        _uiMid.btnOpt.onClick.Set(OnBtnOpt);
        _uiMid.btnTraining.onClick.Set(OnBtnTraining);
        // FairyGUI calls this renderer for each item whenever numItems is assigned, as
        // UpdateaWingList does.
        _uiMid.listItems.itemRenderer = OnListItemsRenderer;
        _uiMid.listItems.onClickItem.Set(OnClickListItem);
        _uiMid.listAttr.itemRenderer = OnListAttrRenderer;
    }

    public override void OnEnable()
    {
    }

    public override void OnShow(int pageType, object obj)
    {
        // The list is rebuilt first, so index 0 is the head of the fresh sort order: an owned
        // entry of the highest quality if any entry is owned.
        UpdateaWingList();

        //默认选择自动选择.
        _uiMid.listItems.selectedIndex = 0;
        UpdateWingData();
    }

    public override void OnAddUIListener()
    {
        // Each of these events triggers a rebuild of the list followed by UpdateWingData, so
        // server-side changes appear without reopening the page.
        AddListener(UIEventType.OnWingLusterChooseChange, OnWingLusterChooseChange);
        AddListener(UIEventType.OnWingLusterUpStarSuccess, OnWingLusterUpStarSuccess);
        AddListener(UIEventType.OnWingGetLusterNew, OnWingGetLusterNew);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnWingLusterChooseChange, OnWingLusterChooseChange);
        RemoveListener(UIEventType.OnWingLusterUpStarSuccess, OnWingLusterUpStarSuccess);
        RemoveListener(UIEventType.OnWingGetLusterNew, OnWingGetLusterNew);
    }

    public override void OnHide()
    {
        // Detaches the touch handlers and drops _showData, so the next UpdateModel builds a new
        // preview.
        ClearWingModel();
    }

    public override void OnDisable()
    {
    }

    //touchbegin
    private void OnTouchModelBegin(EventContext eventContext)
    {
        // Attached in UpdateModel and detached in ClearWingModel; they pass drag input to the
        // model component so the preview can be turned.
        _modelCom.OnTouchBeginCall(eventContext);
    }

    //touchmove;
    private void OnTouchModelMove(EventContext eventContext)
    {
        _modelCom.OnTouchMoveCall(eventContext);
    }

    //touch end;
    private void OnTouchModelEnd(EventContext eventContext)
    {
        _modelCom.OnTouchEndCall(eventContext);
    }

    //翅膀升星类型切换
    private void OnWingLusterChooseChange(object obj)
    {
        // Rebuilding first keeps the selected index pointing at the same WingLusterIdx after a
        // re-sort.
        UpdateaWingList();

        WingLusterMeta meta = GetCurSelectedLusterMeta();
        //检查是否穿戴
        if (meta != null)
        {
            // Equipped entry gets the take-off title and any other entry gets the put-on title;
            // UpdateWingData below applies the same rule again.
            if (Singleton<WingModel>.Instance.GetCurEquipedWingLusterId() == meta.WingLusterIdx)
            {
                _uiMid.btnOpt.title = LanguageManager.Get("WingText_35");
            }
            else
            {
                _uiMid.btnOpt.title = LanguageManager.Get("WingText_34");
            }
        }

        UpdateWingData();
    }

    //某件翅膀升星成功，刷新界面
    private void OnWingLusterUpStarSuccess(object obj)
    {
        UpdateaWingList();
        UpdateWingData();
    }

    //获得新的翅膀
    private void OnWingGetLusterNew(object obj)
    {
        UpdateaWingList();
        UpdateWingData();
    }

    private void OnClickListItem(EventContext context)
    {
        OnListItemSelectedChanged();
    }

    //按钮点击
    //操作按钮，穿戴或脱下
    private void OnBtnOpt(EventContext context)
    {
        // Null means the selected entry is not owned, or the list is empty.
        if (GetCurselectedLuster() == null)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("WingText_15"));//该翅膀未获得.
            return;
        }

        //显示中不能使用
        Entity entity = CharManager.Instance.GetHeroAgent();
        if (entity != null)
        {
            ComChar role = entity.GetComponent<ComChar>();
            // A special appearance type or an active transformation blocks both put-on and
            // take-off, with the same tip in both cases.
            if (role.specialType != EnumApprType.None)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("WingError_7"));
                return;
            }

            if (HeroModel.Instance.GetTransformation() != 0)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("WingError_7"));
                return;
            }
            WingLusterMeta meta = GetCurSelectedLusterMeta();
            if (meta != null)
            {
                // Acts as a toggle: if the selected entry is the one equipped it is taken off,
                // otherwise it is put on.
                if (Singleton<WingModel>.Instance.GetCurEquipedWingLusterId() == meta.WingLusterIdx)
                {//脱下
                    Singleton<WingModule>.Instance.SendWingLusterGetOff(meta.WingLusterIdx);
                }
                else
                {
                    //翅膀升星系统穿戴，需要翅膀存在
                    if (HeroModel.Instance.GetIntProp(PropCode.Attr_WingID) == 0)
                    {
                        // Putting on a luster needs a base wing, which Attr_WingID reports as
                        // non-zero; taking off has no such check.
                        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("WingText_38"));
                        return;
                    }

                    //穿戴
                    Singleton<WingModule>.Instance.SendWingLusterPutOn(meta.WingLusterIdx);
                }
            }
        }
    }

    //按钮点击.训练
    private void OnBtnTraining(EventContext context)
    {
        // The owned record's Id, not the meta index, is handed to the training panel.
        COneWingLuster cWing = GetCurselectedLuster();
        if (cWing == null)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("WingText_15"));//该翅膀未获得.
            return;
        }
        //跳转到界面
        UIMgr.Instance.ShowPanel(UIDefine.WingLusterTrainingView, 0, false, cWing.Id);
    }

    //设置左侧的翅膀列表
    private void UpdateaWingList()
    {
        // The selection is remembered by WingLusterIdx rather than by position, because the
        // re-sort can move it: an entry at position 3 that becomes owned may move to position 0,
        // and FindIndex below finds it there.
        bool hadSelection = false;
        int prevLusterIdx = 0;
        if (_allLusterss != null)
        {
            int prevSel = _uiMid.listItems.selectedIndex;
            if (prevSel >= 0 && prevSel < _allLusterss.Count)
            {
                prevLusterIdx = _allLusterss[prevSel].WingLusterIdx;
                hadSelection = true;
            }
        }

        // The list is replaced wholesale, then sorted in place.
        _allLusterss = Singleton<WingModel>.Instance.GetAllWingLusterMetas();
        // Owned entries sort before unowned ones; within the same ownership, higher Quality comes
        // first and ties go to the lower WingLusterIdx. Example: owned A (quality 3, idx 5), owned
        // B (quality 5, idx 9), unowned C (quality 6, idx 1) sort as B, A, C.
        _allLusterss.Sort((WingLusterMeta a, WingLusterMeta b) =>
        {
            COneWingLuster aWingOne = Singleton<WingModel>.Instance.GetOneWingLuster(a.WingLusterIdx);
            COneWingLuster bWingOne = Singleton<WingModel>.Instance.GetOneWingLuster(b.WingLusterIdx);

            if (aWingOne == null && bWingOne != null)
            {
                return 1;
            }
            else if (aWingOne != null && bWingOne == null)
            {
                return -1;
            }
            else
            {
                if (a.Quality == b.Quality)
                {
                    return a.WingLusterIdx.CompareTo(b.WingLusterIdx);
                }

                return b.Quality.CompareTo(a.Quality);
            }
        });

        // Assigning numItems re-runs OnListItemsRenderer for the items, so rows show the new
        // order.
        _uiMid.listItems.numItems = _allLusterss.Count;

        //保持原先选中的翅膀
        if (hadSelection)
        {
            // If the old entry is no longer present, selectedIndex keeps whatever value the list
            // already holds.
            int newSel = _allLusterss.FindIndex(m => m.WingLusterIdx == prevLusterIdx);
            if (newSel >= 0)
            {
                _uiMid.listItems.selectedIndex = newSel;
            }
        }
    }

    //更新具体的界面.
    //需要更新左侧的list大小，当前的选择
    private void UpdateWingData()
    {
        // A null meta happens only when the list is empty; then the preview is cleared and the
        // controller shows page 0.
        WingLusterMeta meta = GetCurSelectedLusterMeta();
        if (meta != null)
        {
            _uiMid.textName.text = meta.WingLusterName;
            COneWingLuster cWing = GetCurselectedLuster();
            if (cWing != null)
            {
                // Owned entries show their star level; unowned ones show 0 stars and grayed
                // buttons. Grayed buttons still route clicks to handlers that show the
                // not-obtained tip.
                int star = cWing.StarLevel;
                _wingComStars.Refresh(star);
                _uiMid.textName.visible = true;
                _uiMid.listItems.visible = true;
                _uiMid.textNoWing.visible = false;
                //最高级，操作按钮变为常驻操作
                if (Singleton<WingModel>.Instance.CheckIsFrequentlyWing(cWing.Id))
                {
                    _uiMid.btnOpt.title = LanguageManager.Get("WingText_4");
                }
                else
                {
                    _uiMid.btnOpt.title = LanguageManager.Get("WingText_3");
                }

                _uiMid.btnOpt.grayed = false;
                _uiMid.btnTraining.grayed = false;
            }
            else
            {
                int star = 0;
                _wingComStars.Refresh(star);
                _uiMid.textName.visible = true;
                _uiMid.listItems.visible = true;
                _uiMid.textNoWing.visible = false;
                _uiMid.btnOpt.title = LanguageManager.Get("WingText_3");
                _uiMid.btnOpt.grayed = true;
                _uiMid.btnTraining.grayed = true;
            }

            // UpdateModel returns early when the preview already shows this WingLusterIdx, so
            // repeated refreshes do not rebuild the model.
            UpdateModel();

            // The quality sign comes from meta.Quality, so unowned entries get it too.
            _uiMid.loaderQuality.url = _dicSignForQuality[meta.Quality];

            //检查是否穿戴中
            if (Singleton<WingModel>.Instance.GetCurEquipedWingLusterId() == meta.WingLusterIdx)
            {
                _uiMid.btnOpt.title = LanguageManager.Get("WingText_35");
            }
            else
            {
                _uiMid.btnOpt.title = LanguageManager.Get("WingText_34");
            }

            //右侧属性
            _wingAttrList = Singleton<WingModel>.Instance.GetAllWingLusterAttrs();
            _uiMid.listAttr.numItems = _wingAttrList.Count;

            //红点
            UpdateUpStarRedDot();
            // Controller page 1 is used whenever an entry is selected and page 0 when the list is
            // empty.
            _uiMid.ctrlType.selectedIndex = 1;
        }
        else
        {
            ClearWingModel();
            _uiMid.ctrlType.selectedIndex = 0;
        }
    }

    /// <summary>
    /// Builds or reuses the preview data by copying the hero's look and adding the selected luster.
    /// It runs only from UpdateWingData's non-null branch, so meta is assumed non-null here.
    /// </summary>
    private void UpdateModel()
    {
        COneWingLuster cWing = GetCurselectedLuster();
        WingLusterMeta meta = GetCurSelectedLusterMeta();

        if (_showData != null)
        {
            // Skip the rebuild when the preview already carries this luster index.
            if(_showData.GetIntValue(PropCode.Attr_WingLusterID) == meta.WingLusterIdx)
            {
                //数据未变化
                return;
            }
        }

        //展示数据
        if (_showData == null)
        {
            // On first use a fresh object id is taken from CharManager, and the preview data
            // starts from an empty property field.
            uint id = CharManager.Instance.GetNewId();
            Google.Protobuf.Collections.RepeatedField<NetCmd.PerProperty> repeatedField = new Google.Protobuf.Collections.RepeatedField<NetCmd.PerProperty>();
            NetCmd.ObjAppear _objAppear = new NetCmd.ObjAppear();
            _objAppear.ObjID = id;
            _objAppear.ObjType = 0;
            _objAppear.Rotation = 1;

            _showData = new PlayerPropertyData(repeatedField, id);
        }
        else
        {
            // On later calls the same object is reused after its properties are cleared.
            _showData.ClearProperties();
        }

        //目前备份的数据
        _modelCom.ClearModel();

        PlayerPropertyData heroData = HeroModel.Instance.heroData;

        // Job and sex are copied first, followed by hair, face, equipment, strengthen levels and
        // fashion, so the preview looks like the hero.
        _showData.SetIntValue(PropCode.Attr_Job, heroData.GetIntValue(PropCode.Attr_Job), true);
        _showData.SetIntValue(PropCode.Attr_Sex, heroData.GetIntValue(PropCode.Attr_Sex), true);
        // Speed rate is fixed at 100 here rather than copied from the hero.
        _showData.SetIntValue(PropCode.Attr_SpeedRate, 100);
        _showData.SetIntValue(PropCode.Attr_Appr_Hair, heroData.GetIntValue(PropCode.Attr_Appr_Hair));
        _showData.SetIntValue(PropCode.Attr_Appr_Face, heroData.GetIntValue(PropCode.Attr_Appr_Face));
        // IsShowHelm is asked of the preview data being filled, and a hidden helm is stored as
        // item id 0.
        _showData.SetIntValue(PropCode.Attr_HelmItemID, _showData.IsShowHelm() ? heroData.GetIntValue(PropCode.Attr_HelmItemID) : 0);
        _showData.SetIntValue(PropCode.Attr_ShoulderItemID, heroData.GetIntValue(PropCode.Attr_ShoulderItemID));
        _showData.SetIntValue(PropCode.Attr_ShirtItemID, heroData.GetIntValue(PropCode.Attr_ShirtItemID));
        _showData.SetIntValue(PropCode.Attr_ChestItemID, heroData.GetIntValue(PropCode.Attr_ChestItemID));
        _showData.SetIntValue(PropCode.Attr_WeaponItemID, heroData.GetIntValue(PropCode.Attr_WeaponItemID));
        _showData.SetIntValue(PropCode.Attr_HandItemID, heroData.GetIntValue(PropCode.Attr_HandItemID));
        _showData.SetIntValue(PropCode.Attr_BeltItemID, heroData.GetIntValue(PropCode.Attr_BeltItemID));
        _showData.SetIntValue(PropCode.Attr_PantsItemID, heroData.GetIntValue(PropCode.Attr_PantsItemID));
        _showData.SetIntValue(PropCode.Attr_BootsItemID, heroData.GetIntValue(PropCode.Attr_BootsItemID));
        _showData.SetIntValue(PropCode.Attr_DragonClawID, heroData.GetIntValue(PropCode.Attr_DragonClawID));
        _showData.SetIntValue(PropCode.Attr_SpecialBItemID, heroData.GetIntValue(PropCode.Attr_SpecialBItemID));
        _showData.SetIntValue(PropCode.Attr_SpecialCItemID, heroData.GetIntValue(PropCode.Attr_SpecialCItemID));
        _showData.SetIntValue(PropCode.Attr_HelmStrengthenLevel, heroData.GetIntValue(PropCode.Attr_HelmStrengthenLevel));
        _showData.SetIntValue(PropCode.Attr_ChestStrengthenLevel, heroData.GetIntValue(PropCode.Attr_ChestStrengthenLevel));
        _showData.SetIntValue(PropCode.Attr_WeaponStrengthenLevel, heroData.GetIntValue(PropCode.Attr_WeaponStrengthenLevel));
        _showData.SetIntValue(PropCode.Attr_HandStrengthenLevel, heroData.GetIntValue(PropCode.Attr_HandStrengthenLevel));
        _showData.SetIntValue(PropCode.Attr_PantsStrengthenLevel, heroData.GetIntValue(PropCode.Attr_PantsStrengthenLevel));
        _showData.SetIntValue(PropCode.Attr_BootsStrengthenLevel, heroData.GetIntValue(PropCode.Attr_BootsStrengthenLevel));
        _showData.SetIntValue(PropCode.Attr_DragonClawStrengthenLevel, heroData.GetIntValue(PropCode.Attr_DragonClawStrengthenLevel));
        _showData.SetIntValue(PropCode.Attr_FashionTotalBodyID, heroData.GetIntValue(PropCode.Attr_FashionTotalBodyID));
        _showData.SetIntValue(PropCode.Attr_FashionHelmID, heroData.GetIntValue(PropCode.Attr_FashionHelmID));
        _showData.SetIntValue(PropCode.Attr_FashionChestID, heroData.GetIntValue(PropCode.Attr_FashionChestID));
        _showData.SetIntValue(PropCode.Attr_FashionHandID, heroData.GetIntValue(PropCode.Attr_FashionHandID));
        _showData.SetIntValue(PropCode.Attr_FashionPantsID, heroData.GetIntValue(PropCode.Attr_FashionPantsID));
        _showData.SetIntValue(PropCode.Attr_FashionBootsID, heroData.GetIntValue(PropCode.Attr_FashionBootsID));
        _showData.SetIntValue(PropCode.Attr_FashionWeaponID, heroData.GetIntValue(PropCode.Attr_FashionWeaponID));
        _showData.SetIntValue(PropCode.Attr_FashionEffectID, heroData.GetIntValue(PropCode.Attr_FashionEffectID));
        _showData.SetIntValue(PropCode.Attr_GoldEquipHelmetStrengthenLevel, heroData.GetIntValue(PropCode.Attr_GoldEquipHelmetStrengthenLevel));
        _showData.SetIntValue(PropCode.Attr_GoldEquipArmorStrengthenLevel, heroData.GetIntValue(PropCode.Attr_GoldEquipArmorStrengthenLevel));
        _showData.SetIntValue(PropCode.Attr_GoldEquipWeaponStrengthenLevel, heroData.GetIntValue(PropCode.Attr_GoldEquipWeaponStrengthenLevel));
        _showData.SetIntValue(PropCode.Attr_GoldEquipGlovesStrengthenLevel, heroData.GetIntValue(PropCode.Attr_GoldEquipGlovesStrengthenLevel));
        _showData.SetIntValue(PropCode.Attr_GoldEquipLeggingsStrengthenLevel, heroData.GetIntValue(PropCode.Attr_GoldEquipLeggingsStrengthenLevel));
        _showData.SetIntValue(PropCode.Attr_GoldEquipBootsStrengthenLevel, heroData.GetIntValue(PropCode.Attr_GoldEquipBootsStrengthenLevel));
        _showData.SetIntValue(PropCode.Attr_ChallengerEquipHelmetStrengthenLevel, heroData.GetIntValue(PropCode.Attr_ChallengerEquipHelmetStrengthenLevel));
        _showData.SetIntValue(PropCode.Attr_ChallengerEquipArmorStrengthenLevel, heroData.GetIntValue(PropCode.Attr_ChallengerEquipArmorStrengthenLevel));
        _showData.SetIntValue(PropCode.Attr_ChallengerEquipWeaponStrengthenLevel, heroData.GetIntValue(PropCode.Attr_ChallengerEquipWeaponStrengthenLevel));
        _showData.SetIntValue(PropCode.Attr_ChallengerEquipGlovesStrengthenLevel, heroData.GetIntValue(PropCode.Attr_ChallengerEquipGlovesStrengthenLevel));
        _showData.SetIntValue(PropCode.Attr_ChallengerEquipLeggingsStrengthenLevel, heroData.GetIntValue(PropCode.Attr_ChallengerEquipLeggingsStrengthenLevel));
        _showData.SetIntValue(PropCode.Attr_ChallengerEquipBootsStrengthenLevel, heroData.GetIntValue(PropCode.Attr_ChallengerEquipBootsStrengthenLevel));
        _showData.SetIntValue(PropCode.Attr_HelmStrengthenLevel, heroData.GetIntValue(PropCode.Attr_HelmStrengthenLevel));
        _showData.SetIntValue(PropCode.Attr_ChestStrengthenLevel, heroData.GetIntValue(PropCode.Attr_ChestStrengthenLevel));
        _showData.SetIntValue(PropCode.Attr_HandStrengthenLevel, heroData.GetIntValue(PropCode.Attr_HandStrengthenLevel));
        _showData.SetIntValue(PropCode.Attr_PantsStrengthenLevel, heroData.GetIntValue(PropCode.Attr_PantsStrengthenLevel));
        _showData.SetIntValue(PropCode.Attr_BootsStrengthenLevel, heroData.GetIntValue(PropCode.Attr_BootsStrengthenLevel));
        _showData.SetIntValue(PropCode.Attr_DragonClawStrengthenLevel, heroData.GetIntValue(PropCode.Attr_DragonClawStrengthenLevel));
        // The hero's wing id is always copied, but the luster index is set only when that id is
        // above 0; without a base wing the preview shows no luster.
        long wingID = heroData.GetIntValue(PropCode.Attr_WingID);
        _showData.SetIntValue(PropCode.Attr_WingID, wingID);
        if (wingID > 0)//需要展示属性
        {
            _showData.SetIntValue(PropCode.Attr_WingLusterID, meta.WingLusterIdx);
        }

        // Shows the preview as a player built from _showData, then starts the run action.
        _modelCom.ShowModel(ObjType.Player, _showData, false);

        _modelCom.PlayActionByPriority(EnumActionType.Run);

        // Touch handlers are added on each full rebuild; ClearWingModel removes them.
        _uiMid.modelTouch.onTouchBegin.Add(OnTouchModelBegin);
        _uiMid.modelTouch.onTouchMove.Add(OnTouchModelMove);
        _uiMid.modelTouch.onTouchEnd.Add(OnTouchModelEnd);
    }

    //刷新list项目
    private void OnListItemsRenderer(int index, GObject item)
    {
        GButton com = item as GButton;
        com.visible = true;
        GTextField textDes = com.GetChild("TextDes").asTextField;
        GLoader loaderQuality = com.GetChild("loaderQuality").asLoader;
        GLoader loaderIcon = com.GetChild("loaderIcon").asLoader;

        GImage imgFrequently = com.GetChild("imageFrequently").asImage;
        GImage imgRedDot = com.GetChild("ImageRedDot").asImage;

        // The index follows _allLusterss order, which UpdateaWingList sets before numItems is
        // assigned.
        WingLusterMeta meta = _allLusterss[index];
        COneWingLuster cWing = Singleton<WingModel>.Instance.GetOneWingLuster(meta.WingLusterIdx);

        //临时资源用
        loaderQuality.url = _dicIconBGForQuality[meta.Quality];
        // The icon path is _iconPath with Apprname put in the placeholder, so an Apprname X gives
        // UI/Wing/X.png.
        loaderIcon.url = string.Format(_iconPath, meta.Apprname);

        int wingID = meta.WingLusterIdx;
        int star = 0;
        // Owned rows hide the description and show the frequently-used badge and the upgrade red
        // dot; unowned rows show the not-obtained text with both badges hidden.
        if (cWing != null)
        {
            //获得了
            textDes.visible = false;
            star = cWing.StarLevel;
            imgFrequently.visible = Singleton<WingModel>.Instance.CheckIsFrequentlyWing(wingID);
            imgRedDot.visible = Singleton<WingModel>.Instance.CheckWingLusterCanUpStar(cWing);
        }
        else
        {
            textDes.visible = true;
            textDes.text = LanguageManager.Get("WingText_15");//该翅膀未获得.
            imgFrequently.visible = false;
            imgRedDot.visible = false;
        }
        //星级
        GComponent comWingStar = com.GetChild("comWingStars").asCom;
        // Star count is 0 for unowned rows, which hides every star widget.
        RefreshComStars(comWingStar, star);
    }

    //刷新部件的星级
    private void RefreshComStars(GComponent com, int star)
    {
        // Chooses one of three displays: 0 or less hides both, 1 to 5 shows that many star items,
        // and above 5 shows the group with a number. Example: star 3 gives three list items; star
        // 8 gives the text 8.
        GList listStars = com.GetChild("listStars") as GList;
        GGroup groupStar = com.GetChild("groupStar") as GGroup;
        GTextField textStarNum = com.GetChild("textStarNum") as GTextField;
        if (star <= 0)
        {
            //啥都不显示
            listStars.visible = false;
            groupStar.visible = false;
        }
        else if (star > 5)
        {
            //显示文本和数量
            listStars.visible = false;
            groupStar.visible = true;
            textStarNum.text = star.ToString();
        }
        else
        {
            //显示星星
            listStars.visible = true;
            groupStar.visible = false;
            listStars.numItems = star;
        }
    }

    //属性Item变化
    private void OnListAttrRenderer(int index, GObject item)
    {
        // Rows come from _wingAttrList, filled in UpdateWingData just before numItems is set.
        WingAttr attr = _wingAttrList[index];

        GTextField textDes = item.asCom.GetChild("textDes") as GTextField;
        // Even-indexed rows show a background, giving alternating row shading.
        item.asCom.GetChild("imageBg").visible = (index % 2 == 0);
        string cName = Singleton<ToolManager>.Instance.GetPropNameById(attr.AttrID);
        string cValue = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)attr.AttrID, attr.CurValue);
        // Name and value are formatted by the ToolManager from the attribute id and CurValue, then
        // placed into the WingText_11 pattern.
        textDes.text = LanguageManager.GetFormat("WingText_11", cName, cValue);
    }

    //List选择变化
    private void OnListItemSelectedChanged()
    {
        // Refresh comes first; the tip then reminds players without a base wing, whose Attr_WingID
        // is 0 or less.
        UpdateWingData();

        if (HeroModel.Instance.GetIntProp(PropCode.Attr_WingID) <= 0)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("WingText_37");
        }
    }

    //更新培养按钮红点
    private void UpdateUpStarRedDot()
    {
        // The training button's red dot shows only for an owned selected entry that WingModel says
        // can gain a star.
        bool canUpStar = false;

        WingLusterMeta meta = GetCurSelectedLusterMeta();
        COneWingLuster cWing = GetCurselectedLuster();
        if (meta != null && cWing != null)
        {
            canUpStar = Singleton<WingModel>.Instance.CheckWingLusterCanUpStar(cWing);
        }

        _uiMid.btnTraining.GetChild("ImageRedDot").visible = canUpStar;
    }

    //获得当前选择的翅膀, 理论上一定存在，至少都是显示成灰色
    private COneWingLuster GetCurselectedLuster()
    {
        // Only the empty list is guarded; selectedIndex is assumed to be within range of
        // _allLusterss.
        if (_allLusterss.Count <= 0)
            return null;

        int selectedIndex = _uiMid.listItems.selectedIndex;
        WingLusterMeta meta = _allLusterss[selectedIndex];
        return Singleton<WingModel>.Instance.GetOneWingLuster(meta.WingLusterIdx);
    }

    //获得当前选择的翅膀, 理论上一定存在，至少都是显示成灰色
    private WingLusterMeta GetCurSelectedLusterMeta()
    {
        // Same guard as GetCurselectedLuster, but returns the meta, which exists for unowned
        // entries too.
        if (_allLusterss.Count <= 0)
            return null;

        int selectedIndex = _uiMid.listItems.selectedIndex;
        return _allLusterss[selectedIndex];
    }

    /// <summary>
    /// Touch handlers are removed and _showData is cleared, so the next UpdateModel call cannot
    /// take its early return and builds the preview anew.
    /// </summary>
    private void ClearWingModel()
    {//解除touch
        _uiMid.modelTouch.onTouchBegin.Remove(OnTouchModelBegin);
        _uiMid.modelTouch.onTouchMove.Remove(OnTouchModelMove);
        _uiMid.modelTouch.onTouchEnd.Remove(OnTouchModelEnd);

        _modelCom.ClearModel();
        _showData = null;
    }
}
