/*
 * Drives the star-upgrade panel for wing equipment pieces. It lists either equipped pieces or all
 * pieces, and for the selected one shows the current and next star, the required wing level, the
 * costs and an attribute comparison; the confirm button sends the upgrade request. Control flows
 * from OnShow to SelectType, which fills _itemPropertyDatas, then to OnSelectItem, which sets
 * _curShowItemData, then to UpdateUI, which sets _nextUpStarMeta and _isMaxStar, then to
 * UpdateAttrs. The list renderers read that shared state, so UpdateUI must run before they draw.
 * Upgrade-success and package-info events both call OnStarUp, which reloads the list and keeps the
 * selection.
 */
using System;
using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// 羽翼部位升星子界面
/// </summary>
public class WingPosUpStarSubView : UISubViewBase
{
    public override void OnInitUIMid()
    {
        _uiMid = new MidwingPosUpStarSubView(view);
    }

    /// <summary>
    /// Binds renderers and handlers once. listPos is virtual, so rows are recycled and RenderItem
    /// must rewrite every field, including button.data.
    /// </summary>
    public override void OnCreate(object obj = null)
    {
        _uiMid.listPos.itemRenderer = RenderItem;
        _uiMid.listPos.SetVirtual();
        _uiMid.listPos.onClickItem.Set(OnClickItem);
        _uiMid.cType.onChanged.Set(OnChangeType);
        _uiMid.costList.itemRenderer = RenderCostItem;
        _comWingEquipItem = _uiMid.comWingEquip as ComWingEquipItem;
        _uiMid.proplist.itemRenderer = RenderAttrItem;

        _uiMid.yes.onClick.Set(OnClickYes);

    }

    private void OnClickItem(EventContext context)
    {
        // The index comes from button.data, written in RenderItem, because a recycled button's
        // position in the list is not its data index.
        int index = (int) (context.data as GButton).data;
        OnSelectItem(index);
    }

    /// <summary>
    /// The button is visible only when not at max star (see UpdateUI), which is exactly when
    /// _nextUpStarMeta is set. The wing level is checked before the costs, and the first unmet
    /// condition shows its tip and stops the request.
    /// </summary>
    private void OnClickYes(EventContext context)
    {
        // 判断羽翼等级
        if (Singleton<WingModel>.Instance.GetWingTotalLv() < _nextUpStarMeta.NeedWingLevel)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("WingText_48");
            return;
        }

        // 判断消耗
        for (int i = 0; i < _nextUpStarMeta.Consume.Count; i++)
        {
            ItemInfo info = _nextUpStarMeta.Consume[i];
            if (!Singleton<ItemModel>.Instance.CheckItemCountAllTypeBag(info.itemId, info.itemCount))
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("WingText_49");
                return;
            }
        }

        // 发送消息
        if (_sourceType == SourceType.Equiped)
        {
            // An equipped piece is addressed by its equip slot, while a bag piece is addressed by
            // its object id.
            uint partId = (uint) _curShowItemData.GetEquipMeta().EquipPos;
            Singleton<WingModule>.Instance.SendEquipedWingEquipUpgrade(partId);
        }
        else
        {
            Singleton<WingModule>.Instance.SendBagWingEquipUpgrade(_curShowItemData.ObjId);
        }

        Singleton<WingModel>.Instance.SetCurUpStarMeta(_curShowItemData.GetEquipMeta());
    }

    #region AttrList

    /// <summary>
    /// _nextAttrs supplies the rows of proplist, and _curAttrs gives the current value by attribute
    /// id. Both are rebuilt by UpdateAttrs.
    /// </summary>
    private List<AttrInfo> _nextAttrs = new List<AttrInfo>();
    private Dictionary<int, int> _curAttrs = new Dictionary<int, int>();

    private void RenderAttrItem(int index, GObject item)
    {
        AttrInfo attrInfo = _nextAttrs[index];
        GComponent com = item as GComponent;
        GTextField textField =com.GetChild("textName").asTextField;
        GTextField txtCurValue = com.GetChild("textCurValue").asTextField;
        GTextField txtNextValue = com.GetChild("textNextValue").asTextField;
        AttributeDisplayMeta attributeDisplayMeta =
            Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, attrInfo.id, true) as AttributeDisplayMeta;

        textField.text = attributeDisplayMeta.Display ;
        // The current column shows 0 for an attribute the current piece lacks (GetCurValue).
        txtCurValue.text=Singleton<ToolManager>.Instance.GetPropValueByMeta(attributeDisplayMeta,GetCurValue(attrInfo.id));
        // The gain is next minus current. With current 100 and next 150 it shows 50, and for an
        // attribute absent today it shows the full next value.
        string subValue = Singleton<ToolManager>.Instance.GetPropValueByMeta(attributeDisplayMeta, GetAddValue(attrInfo.id, attrInfo.value));
        txtNextValue.text = LanguageManager.GetFormat("WingText_9",Singleton<ToolManager>.Instance.GetPropValueByMeta(attributeDisplayMeta, attrInfo.value),subValue);

    }

    private int GetCurValue(int id)
    {
        if (_curAttrs.TryGetValue(id,out int curValue))
        {
            return curValue;
        }

        return 0;
    }

    private int GetAddValue(int id,int nextValue)
    {
        if (_curAttrs.TryGetValue(id,out int curValue))
        {
            return nextValue - curValue;
        }

        return nextValue;
        
    }
    #endregion
    /// <summary>
    /// The cost list is given one row per Consume entry and zero rows at max star, so this never
    /// reads a null _nextUpStarMeta.
    /// </summary>
    private void RenderCostItem(int index, GObject item)
    {
        CommonItemCostCom com = item.asCom as CommonItemCostCom;
        ItemInfo info = _nextUpStarMeta.Consume[index];
        com.SetData(info);
    }
    
    private void OnChangeType(EventContext context)
    {
        // The cast relies on the cType pages matching the enum order: page 0 is Equiped and page 1
        // is Bag.
        SelectType((SourceType) _uiMid.cType.selectedIndex);
    }

    private void RenderItem(int index, GObject item)
    {
        ItemPropertyData itemPropertyData = _itemPropertyDatas[index];
        if (itemPropertyData == null)
        {
            return;
        }

        GButton button = item.asButton;
        GTextField txtPos = button.GetChild("equipType").asTextField;
        GTextField txtStarLevel = button.GetChild("strlevel").asTextField;
        ComWingEquipItem comWingEquip = button.GetChild("comWingEquip").asCom as ComWingEquipItem;
        GImage imgRed = button.GetChild("red").asImage;
        ItemEquipMeta meta = itemPropertyData.GetEquipMeta();
        ItemMeta itemMeta = itemPropertyData.GetItemMeta();
        // The slot name's language key is built from the numeric EquipPos, for example EquipPos_3.
        txtPos.text = LanguageManager.Get($"EquipPos_{(int) meta.EquipPos}");
        txtStarLevel.text = LanguageManager.GetFormat("WingText_44", meta.Grade, meta.StarLevel);

        imgRed.visible = Singleton<WingModel>.Instance.CheckIsWingEquipCanUpStar(itemPropertyData);
        
        comWingEquip.SetData(itemPropertyData,ItemEquipTipSource.Preview,true);
        button.data = index;
    }

    /// <summary>
    /// A pending _selectObjId wins if it is in the list, and it is cleared only when found. If it
    /// is missing, row 0 is shown and the id stays pending, so switching tabs can still find it.
    /// </summary>
    private void SelectType(SourceType type)
    {
        _sourceType = type;
        if (_sourceType == SourceType.Equiped)
        {
            _itemPropertyDatas = Singleton<WingModel>.Instance.GetEquipedWingEquipItems();
        }
        else if (type == SourceType.Bag)
        {
            _itemPropertyDatas = Singleton<WingModel>.Instance.GetAllWingEquipItems();
        }

        // numItems is set before selectedIndex so the index is within the new item count.
        _uiMid.listPos.numItems = _itemPropertyDatas.Count;
        
        if (_itemPropertyDatas.Count > 0)
        {
            // 选中某 一个
            if (_selectObjId > 0)
            {
                int index = _itemPropertyDatas.FindIndex(x => x.ObjId == _selectObjId);
                if (index >= 0)
                {
                    _uiMid.listPos.selectedIndex = index;
                    _selectObjId = 0;
                    OnSelectItem(index);
                }
                else
                {
                    _uiMid.listPos.selectedIndex = 0;
                    OnSelectItem(0);
                }
            }
            else
            {
                _uiMid.listPos.selectedIndex = 0;
                OnSelectItem(0);
            }
        }
        else
        {
            // With nothing to show, UpdateUI only switches ctEmpty to the empty page.
            _curShowItemData = null;
            UpdateUI();
        }
    }

    private void OnSelectItem(int index)
    {
        ItemPropertyData itemPropertyData = _itemPropertyDatas[index];
        if (itemPropertyData == null)
        {
            return;
        }

        _curShowItemData = itemPropertyData;

        // On the Bag page the model's LockObjId is set to the shown piece; on the Equiped page it
        // is reset to 0.
        if (_uiMid.cType.selectedIndex==1)
        {
            Singleton<WingModel>.Instance.LockObjId = itemPropertyData.ObjId;    
        }
        else
        {
            Singleton<WingModel>.Instance.LockObjId = 0;
        }
        
        UpdateUI();
    }

    private ItemPropertyData _curShowItemData;
    private ComWingEquipItem _comWingEquipItem;
    private WingEquipUpgradeMeta _nextUpStarMeta;
    private WingEquipUpgradeMeta _curUpStarMeta;
    private bool _isMaxStar;
    private SourceType _sourceType;
    private uint _selectObjId;

    /// <summary>
    /// Queries the upgrade row for the current item. Its NewItemIdx names the next item, and having
    /// no upgrade row for it means max star. At max star the cost list is emptied, the title is
    /// shown instead of the button, and WingText_46 fills the next-level and next-requirement
    /// texts.
    /// </summary>
    public void UpdateUI()
    {
        if (_curShowItemData == null)
        {
            _uiMid.ctEmpty.selectedIndex = 1;
            return;
        }
        
        _uiMid.ctEmpty.selectedIndex = 0;
        ItemEquipMeta equipMeta = _curShowItemData.GetEquipMeta();
        _uiMid.nowequipname.text = LanguageManager.GetFormat("WingText_45",equipMeta.Grade,equipMeta.StarLevel, LanguageManager.Get($"EquipPos_{(int) equipMeta.EquipPos}"));
        _comWingEquipItem.SetData(_curShowItemData,ItemEquipTipSource.Preview,true);

        _curUpStarMeta = Singleton<DaoManager>.Instance.Query(DBName.WingEquipUpgradeDB, equipMeta.ItemIdx) as WingEquipUpgradeMeta;
        // A null result from this lookup is the only signal that sets _isMaxStar.
        IMeta nextMeta = Singleton<DaoManager>.Instance.Query(DBName.WingEquipUpgradeDB, _curUpStarMeta.NewItemIdx, false);
        _isMaxStar = nextMeta == null;

        if (_isMaxStar)
        {
            _nextUpStarMeta = null;
            _uiMid.nextlevel.text = LanguageManager.Get("WingText_46");
        }
        else
        {
            // The next item's grade and star come from ItemEquipDB, keyed by the same NewItemIdx.
            ItemEquipMeta nextEquipMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemEquipDB, _curUpStarMeta.NewItemIdx) as ItemEquipMeta;
            _nextUpStarMeta = nextMeta as WingEquipUpgradeMeta;
            _uiMid.nextlevel.text = LanguageManager.GetFormat("WingText_44",nextEquipMeta.Grade,nextEquipMeta.StarLevel);

        }

        _uiMid.nowlevel.text=LanguageManager.GetFormat("WingText_44",equipMeta.Grade,equipMeta.StarLevel);
        _uiMid.costList.numItems=_isMaxStar?0:_nextUpStarMeta.Consume.Count;

        _uiMid.title.visible = _isMaxStar;
        _uiMid.yes.visible=!_isMaxStar;

        _uiMid.levelNow.text = _curUpStarMeta.NeedWingLevel.ToString();
        _uiMid.levelNext.text =_isMaxStar?LanguageManager.Get("WingText_46"): _nextUpStarMeta.NeedWingLevel.ToString();
        UpdateAttrs();
    }

    /// <summary>
    /// 更新属性列表
    /// </summary>
    private void UpdateAttrs()
    {
        // At max star the next column reuses the current attributes, so every gain is 0. Otherwise
        // the rows come from the next item's attribute dictionary, and attributes it lacks get no
        // row.
        _curAttrs.Clear();
        _nextAttrs.Clear();
        
       
        Dictionary<int,int> curAttrs=_curShowItemData.GetEquipMeta().GetEquipPropDict();
        List<AttrInfo> tmpAttrs=new List<AttrInfo>();
        foreach (KeyValuePair<int,int> pair in curAttrs)
        {
            _curAttrs.Add(pair.Key,pair.Value);
            if (_isMaxStar)
            {
                AttrInfo info=new AttrInfo
                {
                    id = pair.Key,
                    value=pair.Value
                };
                tmpAttrs.Add(info);
            }
        }

        if (!_isMaxStar)
        {
            Dictionary <int, int> nextAttrs =
                (Singleton<DaoManager>.Instance.Query(DBName.ItemEquipDB, _curUpStarMeta.NewItemIdx) as ItemEquipMeta)
                .GetEquipPropDict();
            foreach (KeyValuePair<int,int> pair in nextAttrs)
            {
                AttrInfo info=new AttrInfo
                {
                    id = pair.Key,
                    value=pair.Value
                };
                _nextAttrs.Add(info);
            }
        }
        else
        {
            // This swaps in the tmpAttrs list object itself. The next UpdateAttrs clears it before
            // refilling it.
            _nextAttrs = tmpAttrs;
        }

        // Setting numItems makes proplist call RenderAttrItem again for the rebuilt rows.
        _uiMid.proplist.numItems = _nextAttrs.Count;
    }
    
    /// <summary>
    /// obj, when given, must be a boxed uint object id to preselect. The tab is always reset to
    /// Equiped, so an id found only in the bag stays pending until that tab is chosen.
    /// </summary>
    public override void OnShow(object obj = null)
    {
        if (obj!=null)
        {
            _selectObjId=(uint) obj;
        }
        _uiMid.cType.selectedIndex = 0;
        SelectType(SourceType.Equiped);
        // The success-rate text is always formatted with 100.
        _uiMid.success.text= LanguageManager.GetFormat("FragmentInlayText_2",100);
        UpdateRedPoint();
    }

    /// <summary>
    /// 更新红点显示逻辑
    /// </summary>
    private void UpdateRedPoint()
    {
        // Each tab's red dot is driven by its own model check, independent of the page currently
        // shown.
        bool bagCanUp=Singleton<WingModel>.Instance.CheckBagWingEquipCanUpStar();
        bool equipCanUp=Singleton<WingModel>.Instance.CheckEquipedWingEquipCanUpStar();
        
        Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.tabBag,bagCanUp,25,0);
        Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.tabEquiped,equipCanUp,25,0);
    }

    /// <summary>
    /// 升星成功
    /// </summary>
    /// <param name="obj"></param>
    private void OnStarUp(object obj = null)
    {
        if (_sourceType == SourceType.Equiped)
        {
            _itemPropertyDatas = Singleton<WingModel>.Instance.GetEquipedWingEquipItems();
        }
        else if (_sourceType == SourceType.Bag)
        {
            _itemPropertyDatas = Singleton<WingModel>.Instance.GetAllWingEquipItems();
        }

        // The previous row position is kept but clamped to the new list. With selection 5 and 3
        // items left it becomes 2, and -1 becomes 0.
        int index = _itemPropertyDatas.Count > 0 ? Math.Clamp(_uiMid.listPos.selectedIndex, 0, _itemPropertyDatas.Count - 1) : 0;
        _uiMid.listPos.numItems = _itemPropertyDatas.Count;
        
        if (_itemPropertyDatas.Count>0)
        {
            _uiMid.listPos.selectedIndex = index;
            OnSelectItem(index);
        }
        else
        {
            _curShowItemData = null;
            UpdateUI();
        }

        // Red dots are refreshed after the reload, since the upgrade or bag change can alter both
        // checks.
        UpdateRedPoint();
    }
    
    /// <summary>
    /// Only the shown item is cleared; a pending _selectObjId survives until the next OnShow or a
    /// match in SelectType.
    /// </summary>
    public override void OnHide()
    {
        _curShowItemData = null;
    }

    public override void OnAddUIListener()
    {
        // Both events share one handler, so a bag update refreshes the panel the same way as an
        // upgrade success.
        AddListener(UIEventType.OnWingEquipUpgradeAckSuccess,OnStarUp);
        AddListener(UIEventType.OnWingEquipPackageInfo,OnStarUp);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnWingEquipUpgradeAckSuccess,OnStarUp);
        RemoveListener(UIEventType.OnWingEquipPackageInfo,OnStarUp);
    }

    private List<ItemPropertyData> _itemPropertyDatas = new List<ItemPropertyData>();

    private MidwingPosUpStarSubView _uiMid;

    /// <summary>
    /// The member values 0 and 1 are used as cType page indices.
    /// </summary>
    private enum SourceType
    {
        Equiped,
        Bag
    }
}
