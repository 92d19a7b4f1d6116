/*
 * Shows the wings available to the hero's job as a sorted list. For the selected wing it shows its
 * stars, its first attribute, a quality mark and a 3D preview of the hero wearing it, and it sends
 * requests to set it as frequent, put it on or take it off, or open training. OnCreate binds the
 * buttons and list renderers once. OnShow rebuilds the list with updateaWingList, selects row 0
 * and calls UpdateWingData. UpdateWingData reads the selection through GetCurSelectedWingMeta and
 * GetCurselectedWing, then drives UpdateModel, the attribute list and the red dot. Each wing
 * acknowledgement event reruns the same list-then-detail refresh, and the preview state in
 * _showData persists across refreshes until ClearWingModel drops it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;

/// <summary>
/// 翅膀培养子界面
/// </summary>
public class WingDevelopmentSubView : UISubViewBase
{
     
    /// <summary>
    /// Wrapper around the view's controls, built in OnInitUIMid; every other method reaches
    /// controls through it, so OnInitUIMid has to run before OnCreate.
    /// </summary>
    private MidWingDevelopmentSubView _uiMid;
    //翅膀品质对应的背景
    private Dictionary<int, string> _dicIconBGForQuality = new Dictionary<int, string>();
    //翅膀品质对应的标记
    private Dictionary<int, string> _dicSignForQuality = new Dictionary<int, string>();
    //图标路径
    private string _iconPath = "UI/Wing/{0}.png";
    //翅膀星星控件
    WingComStars _wingComStars = null;
    //全部翅膀
    List<IMeta> _allWingMetaList = null;
    //全部翅膀属性
    private List<WingAttr> _wingAttrList = null;
    /// <summary>
    /// Model display taken from com_model in OnCreate; UpdateModel fills it, ClearWingModel empties
    /// it, and the touch handlers forward drags on modelTouch to it.
    /// </summary>
    CommonModelCom _modelCom;
    //模型刷新数据
    PlayerPropertyData _showData = null;

    #region 初始化
    public override void OnInitUIMid()
    {
        _uiMid = new MidWingDevelopmentSubView(view);
    }

    /// <summary>
    /// One-time setup: the dictionaries are filled with Add, so running this twice on the same
    /// instance would throw ArgumentException on the duplicate quality keys.
    /// </summary>
    public override void OnCreate(object obj = null)
    {
        _modelCom=_uiMid.com_model as CommonModelCom;
        _wingComStars = new WingComStars(_uiMid.comStars);

        // Row background per quality 1 to 6, read by OnListItemsRenderer for every row.
        _dicIconBGForQuality.Add(1, "ui://Wing/pzk_p2");
        _dicIconBGForQuality.Add(2, "ui://Wing/pzk_p3");
        _dicIconBGForQuality.Add(3, "ui://Wing/pzk_p4");
        _dicIconBGForQuality.Add(4, "ui://Wing/pzk_p5");
        _dicIconBGForQuality.Add(5, "ui://Wing/pzk_p6");
        _dicIconBGForQuality.Add(6, "ui://Wing/pzk_p7");

        // Quality mark per quality 1 to 6, shown in loaderQuality for the selected wing by
        // UpdateWingData.
        _dicSignForQuality.Add(1, "ui://Common/icon_changjian");
        _dicSignForQuality.Add(2, "ui://Common/icon_putong");
        _dicSignForQuality.Add(3, "ui://Common/icon_xiyou");
        _dicSignForQuality.Add(4, "ui://Common/icon_shishi");
        _dicSignForQuality.Add(5, "ui://Common/icon_shenhua");
        _dicSignForQuality.Add(6, "ui://Common/icon_chuangshi");

        //绑定事件
        _uiMid.btnOpt.onClick.Set(OnBtnOpt);
        // onClick.Set replaces any handler already on the button rather than adding another, so
        // these bindings do not stack.
        _uiMid.btnPutOn.onClick.Set(OnBtnPutOn);
        _uiMid.btnTraining.onClick.Set(OnBtnTraining);
        // The renderer indexes _allWingMetaList by row, so that list has to be assigned and sorted
        // before numItems is set.
        _uiMid.listItems.itemRenderer = OnListItemsRenderer;
        _uiMid.listItems.onClickItem.Set(OnClickListItem);
         
        // Attribute rows read _wingAttrList, which UpdateWingData refills just before it sets
        // listAttr.numItems.
        _uiMid.listAttr.itemRenderer = OnListAttrRenderer;
    }

    public override void OnEnable()
    {

    }

    #endregion

    #region 刷新
    /// <summary>
    /// Order matters: the list is built first, then row 0 is forced, then the detail reads that
    /// row, so each show opens on the first sorted wing (an owned wing of the highest quality, if
    /// any is owned).
    /// </summary>
    public override void OnShow(int pageType, object obj)
    {
        //加载翅膀列表
        updateaWingList();

        // With an empty list, GetCurSelectedWingMeta returns null, and UpdateWingData clears the
        // preview and switches ctrlType to page 0.
        _uiMid.listItems.selectedIndex = 0;
        UpdateWingData();
    }

    public override void OnAddUIListener()
    {
        // Each event added here is removed with the same handler in OnRemoveUIListener; a new
        // event needs a matching entry in both methods.
        AddListener(UIEventType.OnWingSetFreqentlyAckSuccess, OnWingSetFreqentlyAckSuccess);
        AddListener(UIEventType.OnWingUpgradeAckSuccess, OnWingUpgradeAckSuccess);
        AddListener(UIEventType.OnWingUpStarAckSuccess, OnWingUpStarAckSuccess);
        AddListener(UIEventType.OnWingAckSucess, OnWingAckSucess);
        AddListener(UIEventType.OnWingUnAckSucess, OnWingUnAckSucess);
        AddListener(UIEventType.OnModelWingGetMounts, OnModelWingGetMounts);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnWingSetFreqentlyAckSuccess, OnWingSetFreqentlyAckSuccess);
        RemoveListener(UIEventType.OnWingUpgradeAckSuccess, OnWingUpgradeAckSuccess);
        RemoveListener(UIEventType.OnWingUpStarAckSuccess, OnWingUpStarAckSuccess);
        RemoveListener(UIEventType.OnWingAckSucess, OnWingAckSucess);
        RemoveListener(UIEventType.OnWingUnAckSucess, OnWingUnAckSucess);
        RemoveListener(UIEventType.OnModelWingGetMounts, OnModelWingGetMounts);
    }

    public override void OnHide()
    {
        // Detaches the touch handlers, removes the preview model and nulls _showData, so the next
        // UpdateModel builds the preview from scratch.
        ClearWingModel();
    }

    public override void OnDisable()
    {
         
    }

    private void OnTouchModelBegin(EventContext eventContext)
    {
        // The three touch handlers only forward to _modelCom; UpdateModel attaches them and
        // ClearWingModel detaches them.
        _modelCom.OnTouchBeginCall(eventContext);
    }

    private void OnTouchModelMove(EventContext eventContext)
    {
        _modelCom.OnTouchMoveCall(eventContext);
    }

    private void OnTouchModelEnd(EventContext eventContext)
    {
        _modelCom.OnTouchEndCall(eventContext);
    }
    #endregion

    #region 网络
    //设置/取消常用翅膀成功
    private void OnWingSetFreqentlyAckSuccess(object obj)
    {
        // The list is rebuilt first so the frequent marks on the rows are current and the
        // selection follows the same wing to its new row before the title is set.
        updateaWingList();
        WingMeta wingMeta = GetCurSelectedWingMeta();
        if (wingMeta != null)
        {
            // Title chosen from the new frequent state of the selected template; UpdateWingData
            // then sets the title again for owned wings.
            if (Singleton<WingModel>.Instance.CheckIsFrequentlyWing(wingMeta.WingIdx))
            {
                _uiMid.btnOpt.title = LanguageManager.Get("WingText_4");
            }
            else
            {
                _uiMid.btnOpt.title = LanguageManager.Get("WingText_3");
            }
        }
        UpdateWingData();
    }
    //翅膀升级成功
    private void OnWingUpgradeAckSuccess(object obj)
    {
        // Same two-step refresh as the other acknowledgement handlers: updateaWingList must come
        // first because UpdateWingData reads the selection from the re-sorted list.
        updateaWingList();
        UpdateWingData();
    }
    //升星成功
    private void OnWingUpStarAckSuccess(object obj)
    {
        updateaWingList();
        UpdateWingData();
    }
    //卸下翅膀成功
    private void OnWingUnAckSucess(object obj)
    {
        updateaWingList();
        UpdateWingData();
    }
    //穿戴翅膀
    private void OnWingAckSucess(object obj)
    {
        updateaWingList();
        UpdateWingData();
    }
    //侧面翅膀上坐骑成功
    private void OnModelWingGetMounts(object obj)
    {
        // Handled with the same rebuild so rows and detail match WingModel after this event.
        updateaWingList();
        UpdateWingData();
    }
    #endregion

    #region 响应控件
    //点击列表格子
    private void OnClickListItem(EventContext context)
    {
        // Goes through OnListItemSelectedChanged, which only calls UpdateWingData for the row now
        // selected.
        OnListItemSelectedChanged();
    }
    //常用/取消常用
    private void OnBtnOpt(EventContext context)
    {
        //判断下翅膀是否存在
        COneWing wing = GetCurselectedWing();
        // A wing with no COneWing is treated as not owned: a tip is shown and no request is sent.
        if (wing == null)
        {
            ToolManager.Instance.ShowLineTip(LanguageManager.Get("WingText_15"));
            return;
        }
        // When there is no hero entity, the button does nothing, with no tip and no request.
        Entity hero = CharManager.Instance.GetHeroAgent();
        if (hero != null)
        {
            // Any ComChar specialType other than None blocks the request with the WingError_7 tip;
            // the transformation check below uses the same tip.
            EnumApprType specilCharType = hero.GetComponent<ComChar>(true,null).specialType;
            if (specilCharType != EnumApprType.None)
            {
                ToolManager.Instance.ShowLineTip(LanguageManager.Get("WingError_7"));
                return;
            }
            //飞剑中
            if (HeroModel.Instance.GetTransformation() != JumpType.Noraml)
            {
                ToolManager.Instance.ShowLineTip(LanguageManager.Get("WingError_7"));
                return;
            }
            WingMeta wingMeta = GetCurSelectedWingMeta();
            if (wingMeta != null)
            {
                // Toggle request: 2 is sent when the wing is already frequent and 1 when it is
                // not; the view changes only once OnWingSetFreqentlyAckSuccess arrives.
                if (WingModel.Instance.CheckIsFrequentlyWing(wingMeta.WingIdx))
                {
                    WingModule.Instance.SendWingSetFrequently(wingMeta.WingIdx, 2);
                }
                else
                {
                    WingModule.Instance.SendWingSetFrequently(wingMeta.WingIdx, 1);
                }
            }
        }
    }
    //穿戴/卸下
    private void OnBtnPutOn(EventContext context)
    {
        //判断下翅膀是否存在
        COneWing wing = GetCurselectedWing();
        // Same ownership, hero, specialType and transformation checks as OnBtnOpt, in the same
        // order.
        if (wing == null)
        {
            ToolManager.Instance.ShowLineTip(LanguageManager.Get("WingText_15"));
            return;
        }
        Entity hero = CharManager.Instance.GetHeroAgent();
        if (hero != null)
        {
            EnumApprType specilCharType = hero.GetComponent<ComChar>(true, null).specialType;
            if (specilCharType != EnumApprType.None)
            {
                ToolManager.Instance.ShowLineTip(LanguageManager.Get("WingError_7"));
                return;
            }
            //飞剑中
            if (HeroModel.Instance.GetTransformation() != JumpType.Noraml)
            {
                ToolManager.Instance.ShowLineTip(LanguageManager.Get("WingError_7"));
                return;
            }
            WingMeta wingMeta = GetCurSelectedWingMeta();
            if (wingMeta != null)
            {
                // The selected wing being the equipped one means take it off; any other wing is
                // put on.
                if (WingModel.Instance.GetCurEquipedWingId() == wingMeta.WingIdx)
                {
                    if (hero != null)
                    {
                        // Taking off is refused with the WingText_25 tip while ComPlayer reports
                        // IsGetFlying; putting on has no such check.
                        if (hero.GetComponent<ComPlayer>(false, null).IsGetFlying())
                        {
                            ToolManager.Instance.ShowLineTip(LanguageManager.Get("WingText_25"));
                        }
                        else
                        {
                            WingModule.Instance.SendWingGetOff(wingMeta.WingIdx);
                        }
                    } 
                }
                else
                {
                    WingModule.Instance.SendWingPutOn(wingMeta.WingIdx);
                }
            }
        }
    }

    //培养按钮
    private void OnBtnTraining(EventContext context)
    {
        COneWing wing = GetCurselectedWing();
        if (wing == null)
        {
            ToolManager.Instance.ShowLineTip(LanguageManager.Get("WingText_15"));
            return;
        }
        // Opens the training panel with the owned wing's Id as its argument; unowned wings are
        // stopped above.
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.WingTrainingView,0,true, wing.Id);
    }
    #endregion

    #region 界面刷新
    /// <summary>
    /// 刷新翅膀列表
    /// </summary>
    private void updateaWingList()
    {
        // The selected wing is remembered by WingIdx before the list is replaced, because sorting
        // can move it to another row.
        int selIndex = _uiMid.listItems.selectedIndex;
        // Falls back to 0 when there is no previous list or the index is out of range; FindIndex
        // below then matches only a wing whose WingIdx is 0.
        int selWingIdx = _allWingMetaList != null && selIndex >= 0 && selIndex < _allWingMetaList.Count ? (_allWingMetaList[selIndex] as WingMeta).WingIdx : 0;
        _allWingMetaList = WingModel.Instance.GetAllWingMetasFotHeroJob();
        // Owned wings (GetCOneWing not null) sort before unowned ones; within the same ownership,
        // higher Quality comes first and ties go by ascending WingIdx. Example: owned A (Q3, idx
        // 7), owned B (Q5, idx 9), unowned C (Q6, idx 2) sort as B, A, C.
        _allWingMetaList.Sort((IMeta a, IMeta b) =>
        {
            WingMeta wingMetaA = a as WingMeta;
            WingMeta wingMetaB = b as WingMeta;
            COneWing wingA = WingModel.Instance.GetCOneWing(wingMetaA.WingIdx);
            COneWing wingB = WingModel.Instance.GetCOneWing(wingMetaB.WingIdx);
            if (wingA == null && wingB != null)
            {
                return 1;
            }
            if (wingA != null && wingB == null)
            {
                return -1;
            }
            if (wingMetaA.Quality == wingMetaB.Quality)
            {
                return wingMetaA.WingIdx.CompareTo(wingMetaB.WingIdx);
            }
            else
            {
                return wingMetaB.Quality.CompareTo(wingMetaA.Quality);
            }
        }
        );
        // This is set only after sorting, so the renderer reads the sorted list. The selection
        // follows the selected wing to its new row.
        _uiMid.listItems.numItems = _allWingMetaList.Count;
        // If the previously selected wing is no longer in the list, selectedIndex is left as it
        // is.
        selIndex = _allWingMetaList.FindIndex(m => (m as WingMeta).WingIdx == selWingIdx);
        if (selIndex >= 0)
        {
            _uiMid.listItems.selectedIndex = selIndex;
        }
    }

    /// <summary>
    /// 刷新翅膀信息
    /// </summary>
    private void UpdateWingData()
    {
        // Returns null only for an empty list; a template can exist for a wing the hero does not
        // own, which the branches below tell apart.
        WingMeta curWingMeta = GetCurSelectedWingMeta();
        if (curWingMeta != null)
        {
            _uiMid.textName.text = curWingMeta.WingName; 

            COneWing curWing = GetCurselectedWing();
            string desStr;
            // Owned wing: real star level, frequent-state title, and the frequent and training
            // buttons enabled.
            if (curWing != null)
            {
                int star = curWing.StarLevel;
                _wingComStars.Refresh(star);
                _uiMid.textName.visible = true;
                _uiMid.listItems.visible = true;
                _uiMid.textNoWing.visible = false;
                if (WingModel.Instance.CheckIsFrequentlyWing(curWing.Id))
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
                // Unowned wing: zero stars, the not-frequent title, and both buttons grayed; the
                // grayed state is only visual, since the click handlers check ownership again
                // themselves.
                int star = 0;
                _wingComStars.Refresh(star);
                _uiMid.textName.visible = true;
                _uiMid.listItems.visible = true;
                _uiMid.textNoWing.visible = false;
                _uiMid.btnOpt.title = LanguageManager.Get("WingText_3");
                _uiMid.btnOpt.grayed = true;
                _uiMid.btnTraining.grayed = true;
            }
            //模型展示
            UpdateModel();

            // WingAttrList holds comma-separated "typeId:value" entries, and only the first is
            // shown. Example: "3:120,5:40" gives type 3 and value 120, formatted by
            // GetPropValueById. Non-numeric parts make Convert.ToInt32 throw FormatException.
            desStr = curWingMeta.WingAttrList;
            if (desStr != string.Empty)
            {
                string firstAttr = desStr.Split(",")[0];
                int propTypeId = Convert.ToInt32(firstAttr.Split(":")[0]);
                int propValueId = Convert.ToInt32(firstAttr.Split(":")[1]);
                string des = LanguageManager.Get("WingText_7");
                string propValue = ToolManager.Instance.GetPropValueById((PropCode)propTypeId, propValueId);
                _uiMid.textAttr.text = string.Format("{0}:+{1}", des, propValue);
                _uiMid.groupAttr.visible = true;
            }
            else
            {
                _uiMid.groupAttr.visible = false;
            }

            // Indexer lookup, so a quality with no entry in _dicSignForQuality throws here.
            _uiMid.loaderQuality.url = _dicSignForQuality[curWingMeta.Quality];

            // Uses the same equipped-wing test that OnBtnPutOn uses to choose between take off and
            // put on.
            if (WingModel.Instance.GetCurEquipedWingId() == curWingMeta.WingIdx)
            {
                _uiMid.btnPutOn.title = LanguageManager.Get("ItemTipsUI7");
            }
            else
            {
                _uiMid.btnPutOn.title = LanguageManager.Get("ItemTipsUI4");
            }

            // The attribute rows come from GetAllWingAttrs, which is called without the selected
            // wing, and are refreshed on every detail update.
            _wingAttrList = WingModel.Instance.GetAllWingAttrs();
            _uiMid.listAttr.numItems = _wingAttrList.Count;

            UpdateUpLevelRedDot();

            // ctrlType page 1 shows the detail layout; page 0 below is used when no template is
            // selected.
            _uiMid.ctrlType.selectedIndex = 1;
        }
        else
        {
            ClearWingModel();
            _uiMid.ctrlType.selectedIndex = 0;
        }
    }

    //更新角色模型
    private void UpdateModel()
    {
        COneWing curWing = GetCurselectedWing();
        WingMeta curWingMeta = GetCurSelectedWingMeta();
        // Skips the rebuild when the preview already shows this wing's id, so refreshes that keep
        // the same selection do not reload the model.
        if(_showData!=null && _showData.GetIntValue(PropCode.Attr_WingID) ==curWingMeta.WingIdx)
        {
            return;
        }
        // The first build takes a new object id from CharManager and an empty property list; later
        // builds clear the properties and reuse that id.
        if (_showData==null)
        {
            uint mid = CharManager.Instance.GetNewId();
            Google.Protobuf.Collections.RepeatedField<NetCmd.PerProperty> plist = new Google.Protobuf.Collections.RepeatedField<NetCmd.PerProperty>();
            NetCmd.ObjAppear objAppear = new NetCmd.ObjAppear();
            objAppear.ObjID = mid;
            objAppear.ObjType = 0;
            objAppear.Rotation = 1;
            _showData = new PlayerPropertyData(plist, mid);
        }
        else
        {
            _showData.ClearProperties();
        }
        // The old model is removed before the properties are rewritten, and ShowModel at the end
        // builds the new one.
        _modelCom.ClearModel();

        PlayerPropertyData heroData = HeroModel.Instance.heroData;

        // Copies the hero's job, sex, hair, face, equipment ids, strengthen levels and fashion ids
        // so the preview looks like the hero; the speed rate is fixed at 100.
        _showData.SetIntValue(PropCode.Attr_Job, heroData.GetIntValue(PropCode.Attr_Job));
        _showData.SetIntValue(PropCode.Attr_Sex, heroData.GetIntValue(PropCode.Attr_Sex));
        _showData.SetIntValue(PropCode.Attr_SpeedRate, 100, true);
        _showData.SetIntValue(PropCode.Attr_Appr_Hair, heroData.GetIntValue(PropCode.Attr_Appr_Hair));
        _showData.SetIntValue(PropCode.Attr_Appr_Face, heroData.GetIntValue(PropCode.Attr_Appr_Face));

        // The helm id is copied only when IsShowHelm on _showData is true, otherwise 0 is stored.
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

        // The wing id is the only value taken from the selection rather than from the hero; it is
        // also the value the early return at the top compares.
        _showData.SetIntValue(PropCode.Attr_WingID, curWingMeta.WingIdx);


        _modelCom.ShowModel(ObjType.Player, _showData);
        // The touch handlers are attached only after a model is shown, and ClearWingModel removes
        // them.
        _uiMid.modelTouch.onTouchBegin.Add(OnTouchModelBegin);
        _uiMid.modelTouch.onTouchMove.Add(OnTouchModelMove);
        _uiMid.modelTouch.onTouchEnd.Add(OnTouchModelEnd);
    }

    //设置翅膀列表
    private void OnListItemsRenderer(int index, GObject item)
    {
        GButton gbItem = item as GButton;

        gbItem.visible = true;
        GTextField levelText = gbItem.GetChild("TextLevel").asTextField;
        GTextField desText = gbItem.GetChild("TextDes").asTextField;
        GLoader loaderQilu = gbItem.GetChild("loaderQuality").asLoader;
        GLoader loaderIcon = gbItem.GetChild("loaderIcon").asLoader;
        GImage imageFre = gbItem.GetChild("imageFrequently").asImage;
        GImage imageRed = gbItem.GetChild("ImageRedDot").asImage;
        // Rows follow the sorted order from updateaWingList, so index n is the nth wing after
        // sorting.
        WingMeta wingMeta = _allWingMetaList[index] as WingMeta;
        COneWing cOneWing = WingModel.Instance.GetCOneWing(wingMeta.WingIdx);
        loaderQilu.url = _dicIconBGForQuality[wingMeta.Quality];
        // The icon path is built from Apprname; for example, Apprname "w01" gives
        // "UI/Wing/w01.png".
        loaderIcon.url = string.Format(_iconPath, wingMeta.Apprname);

        int wingIdx = wingMeta.WingIdx;
        int star = 0;
        // Owned rows show level text, the frequent mark, and a red dot when the wing can level up
        // or gain a star.
        if (cOneWing != null)
        {
            desText.visible = false;
            levelText.visible = true;
            star = cOneWing.StarLevel;
            levelText.text = LanguageManager.GetFormat("WingText_14", cOneWing.Level);
            imageFre.visible = WingModel.Instance.CheckIsFrequentlyWing(wingIdx);
            imageRed.visible = WingModel.Instance.CheckWingCanUpLevel(cOneWing) || WingModel.Instance.CheckWingCanUpStar(cOneWing);
        }
        else
        {
            // Unowned rows show the WingText_15 text, the same key the buttons use for their tip,
            // and hide both marks.
            desText.visible = true;
            levelText.visible = false;
            desText.text = LanguageManager.Get("WingText_15");
            imageFre.visible = false;
            imageRed.visible = false;
        }
        // Unowned rows pass 0, which hides both star displays.
        RefreshComStars(gbItem.GetChild("comWingStars").asCom, star);
    }

    //刷新星级显示控件
    private void RefreshComStars(GComponent com, int star)
    {
        GList listStars = com.GetChild("listStars") as GList;
        GGroup groupStar = com.GetChild("groupStar") as GGroup;
        GTextField textStarNum = com.GetChild("textStarNum") as GTextField;
        // Up to five stars are drawn as icons. Above five, a number is shown instead: star 7 shows
        // groupStar with "7". Zero or less hides both.
        if (star <= 0)
        {
            listStars.visible = false;
            groupStar.visible = false;
        }
        else if (star > 5)
        {
            listStars.visible = false;
            groupStar.visible = true;
            textStarNum.text = star.ToString();
        }
        else
        {
            listStars.visible = true;
            groupStar.visible = false;
            listStars.numItems = star;
        }
    }

    //设置翅膀属性列表
    private void OnListAttrRenderer(int index, GObject item)
    {
        WingAttr wingAttr = _wingAttrList[index];
        GTextField textDes = item.asCom.GetChild("textDes") as GTextField;
        // imageBg is visible on rows 0, 2, 4 and so on, striping every other row.
        item.asCom.GetChild("imageBg").visible = index % 2 == 0;
        string attrName = ToolManager.Instance.GetPropNameById(wingAttr.AttrID);
        string attrValue = ToolManager.Instance.GetPropValueById((PropCode)wingAttr.AttrID, wingAttr.CurValue);
        // The attribute's name and its current value, formatted by its prop code, fill the
        // WingText_11 format.
        textDes.text = LanguageManager.GetFormat("WingText_11", attrName, attrValue);
    }
    #endregion

    #region 其它
    //翅膀列表格子选中
    private void OnListItemSelectedChanged()
    {
        UpdateWingData();
    }

    //刷新翅膀升级的红点
    private void UpdateUpLevelRedDot()
    {
        // Uses the same level-up or star-up rule as the list rows' red dot, and stays false for
        // unowned or missing selections.
        bool isUp = false;
        WingMeta curWingMeta = GetCurSelectedWingMeta();
        COneWing curWing = GetCurselectedWing();
        if (curWingMeta != null && curWing != null)
        {
            isUp = WingModel.Instance.CheckWingCanUpLevel(curWing) || WingModel.Instance.CheckWingCanUpStar(curWing);
        }
        var redDotObj = (_uiMid.btnTraining.GetChild("ImageRedDot"));
        redDotObj.visible = isUp; 
    }

    //取得当前翅膀实体
    private COneWing GetCurselectedWing()
    {
        // An empty list gives null, which every caller treats the same as an unowned wing.
        if (_allWingMetaList.Count <= 0)
        {
            return null;
        }
        // Reads the list's current selectedIndex, so the result follows whatever row is selected
        // at the time of the call.
        int index = _uiMid.listItems.selectedIndex;
        WingMeta wingMeta = _allWingMetaList[index] as WingMeta;
        // Null when the hero does not own the selected wing.
        return WingModel.Instance.GetCOneWing(wingMeta.WingIdx);
    }

    //选中的翅膀模板
    private WingMeta GetCurSelectedWingMeta()
    {
        if (_allWingMetaList.Count <= 0)
        {
            return null;
        }
        int index = _uiMid.listItems.selectedIndex;
        // Returns the template even for unowned wings, which UpdateWingData and the button
        // handlers rely on.
        return _allWingMetaList[index] as WingMeta;
    }

    //清空
    private void ClearWingModel()
    {
        // Detaches the touch handlers and nulls _showData, so the next UpdateModel takes the full
        // first-build path instead of the early return.
        _uiMid.modelTouch.onTouchBegin.Remove(OnTouchModelBegin);
        _uiMid.modelTouch.onTouchMove.Remove(OnTouchModelMove);
        _uiMid.modelTouch.onTouchEnd.Remove(OnTouchModelEnd);
        _modelCom.ClearModel();
        _showData = null;
    }
    #endregion

}
