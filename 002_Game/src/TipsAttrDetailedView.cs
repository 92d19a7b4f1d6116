/*
 * Shows a popup with one hero attribute split into base, added and percentage values, placed near
 * the finger position. The attribute id passed to OnShow selects a property group from the
 * attribute display table. Slots 2, 3 and 4 of that group give the property codes behind the three
 * values. Each value is read from the hero model, formatted through ToolManager and refreshed by
 * property listeners that are registered for the current group. The listeners must be removed
 * while the group is still set, because RemoveAttrListener reads the group to find them and then
 * clears it.
 */
using GameFramework;
using HotUpdate;
using UnityEngine;

/// <summary>
/// 左侧属性详细信息
/// </summary>
public class TipsAttrDetailedView : UIPanelBase
{
    private MidTipsAttrDetailedView _uiMid = null;
    
    /// <summary>
    /// 属性ID
    /// </summary>
    private int attrId; 
    /// <summary>
    /// Property codes for the shown attribute; null means no listeners are registered, which the
    /// add, remove and refresh methods check before doing anything.
    /// </summary>
    private PropCode[] group;

    public override void OnInitUIMid()
    {
        _uiMid = new MidTipsAttrDetailedView(view);
    }
    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        
        InitMaskOnClickClose();
    }

    public override void OnShow(object obj = null)
    {
        // The object passed to show must be a boxed int attribute id; any other type throws on
        // this cast.
        attrId = (int)obj;
       
        UpdateUI();
        UIHelper.Instance.SetUItoFingerPos(view, UIHelper.PopupPosTyp.UpDown);
    }

    #region 刷新基础属性、附加属性、百分比属性
    public void UpdateUI()
    {
        var AttributeDisplayDao = DaoManager.Instance.GetDao(DBName.AttributeDisplayDB) as AttributeDisplayDao;
        PropCode[] tempGroup = AttributeDisplayDao.GetAttrGroup(attrId);
        // An attribute with no display group cannot be shown, so the panel logs the id and closes
        // instead of drawing empty values.
        if (tempGroup == null)
        {
            Debug.LogError("没有对应的属性组 属性ID" + attrId);
            Hide();
            return;
        }

        // Listeners for the previous group are removed first, so that reopening the panel on a new
        // attribute does not leave the old property codes still updating it.
        if (group != null)
        {
            RemoveAttrListener();
        }
        group = tempGroup;

        AddAttrListener();

        UpdataBaseVal();
        UpdataAddVal();
        UpdataPerVal();

    }

    /// <summary>
    /// The optional property argument lets this method serve directly as a property listener; it is
    /// ignored and the value is always re-read from the hero model.
    /// </summary>
    private void UpdataBaseVal(PropertyData.Property property = null)
    {
        if (group == null)
        {
            return;
        }

        using var block = zstring.Block();

        // Attribute ids 112 and 166 show a min–max pair of attack properties formatted into one
        // string, rather than the single base code from the group.
        if (attrId == 112)
        {
            var minPhysicalAttack = (int)HeroModel.Instance.GetIntProp(PropCode.Attr_MinPhysicalAttack);
            var maxPhysicalAttack = (int)HeroModel.Instance.GetIntProp(PropCode.Attr_MaxPhysicalAttack);
            _uiMid.baseVal.text = LanguageManager.GetZFormat("EquipTipCom_AttrValue",
                ToolManager.Instance.GetPropValueById(PropCode.Attr_MinPhysicalAttack),
                ToolManager.Instance.GetPropValueById(PropCode.Attr_MaxPhysicalAttack));
            // The controller switches to page 1 only when both ends of the range are zero, e.g.
            // min 0 and max 5 still keeps page 0.
            _uiMid.cbase.selectedIndex = (minPhysicalAttack == 0 && maxPhysicalAttack == 0) ? 1 : 0;
        }
        else if (attrId == 166)
        {
            var minMagicAttack = (int)HeroModel.Instance.GetIntProp(PropCode.Attr_MinMagicAttack);
            var maxMagicAttack = (int)HeroModel.Instance.GetIntProp(PropCode.Attr_MaxMagicAttack);
            _uiMid.baseVal.text = LanguageManager.GetZFormat("EquipTipCom_AttrValue",
                ToolManager.Instance.GetPropValueById(PropCode.Attr_MinMagicAttack),
                ToolManager.Instance.GetPropValueById(PropCode.Attr_MaxMagicAttack));
            _uiMid.cbase.selectedIndex = (minMagicAttack == 0 && maxMagicAttack == 0) ? 1 : 0;
        }
        else
        {
            // This local hides the attrId field inside this branch; the field still selects the
            // branch above, while the local holds the group's base property code.
            PropCode attrId = group[2];
            var baseVal = (int)HeroModel.Instance.GetIntProp(attrId);
            _uiMid.baseVal.text = ToolManager.Instance.GetPropValueById(attrId);
            _uiMid.cbase.selectedIndex = baseVal == 0 ? 1 : 0;
        }
    }
    
    private void UpdataAddVal(PropertyData.Property property = null)
    {
        if (group == null)
        {
            return;
        }

        using var block = zstring.Block();

        PropCode attrId = group[3];
        // A zero code in slot 3 means the attribute has no added value, so it shows "0" and is
        // never looked up in the hero model.
        var addVal = attrId == 0 ? 0 : (int)HeroModel.Instance.GetIntProp(attrId);

        _uiMid.addVal.text = (attrId == 0) ? "0" : ToolManager.Instance.GetPropValueById(attrId);

        _uiMid.cadd.selectedIndex = addVal == 0 ? 1 : 0;
        
    }
    
    private void UpdataPerVal(PropertyData.Property property = null)
    {
        if (group == null)
        {
            return;
        }
        
        using var block = zstring.Block();
        PropCode attrId = group[4];
        var perVal = attrId == 0 ? 0 : (int)HeroModel.Instance.GetIntProp(attrId);
        // Slot 4 follows the same rule: a zero code shows "0" and sets the zero page of the
        // percentage controller.
        _uiMid.perVal.text = (attrId == 0) ? "0" : ToolManager.Instance.GetPropValueById(attrId);
        _uiMid.cper.selectedIndex = perVal == 0 ? 1 : 0;
        
        // The panel title is set here, so it is refreshed only by the first show and by later
        // changes to the percentage property.
        AttributeDisplayMeta meta = DaoManager.Instance.Query(DBName.AttributeDisplayDB, this.attrId) as AttributeDisplayMeta;
        _uiMid.name.text = meta.Display;
    }
    #endregion

    public override void OnAddUIListener()
    {
        AddAttrListener();
    }

    public override void OnRemoveUIListener()
    {
        RemoveAttrListener();
    }

    public void UpdateAttrListener()
    {
        RemoveAttrListener();
        AddAttrListener();
    }

    private void AddAttrListener()
    {
        if (group == null)
        {
            return;
        }

        // The same 112 and 166 branches as in UpdataBaseVal, so listeners watch the two range
        // properties that feed the base text.
        if (attrId == 112)
        {
            PropertyObserverManager.Instance.AddMineListener(355, UpdataBaseVal);
            PropertyObserverManager.Instance.AddMineListener(356, UpdataBaseVal);
        }
        else if (attrId == 166)
        {
            PropertyObserverManager.Instance.AddMineListener(116, UpdataBaseVal);
            PropertyObserverManager.Instance.AddMineListener(117, UpdataBaseVal);
        }
        else
        {
            var basePropertyId = (int)group[2];
            if (basePropertyId != 0)
            {
                PropertyObserverManager.Instance.AddMineListener(basePropertyId, UpdataBaseVal);
            }
        }
        
        var addPropertyId = (int)group[3];
        if (addPropertyId != 0)
        {
            PropertyObserverManager.Instance.AddMineListener(addPropertyId, UpdataAddVal);
        }
        
        var perPropertyId = (int)group[4];
        if (perPropertyId != 0)
        {
            PropertyObserverManager.Instance.AddMineListener(perPropertyId, UpdataPerVal);
        }
    }    
    
    private void RemoveAttrListener()
    {
        if(group == null)
        {
            return;
        }

        // Must mirror AddAttrListener exactly, with the same ids and handlers, or a listener stays
        // registered after the panel stops using it.
        if (attrId == 112)
        {
            PropertyObserverManager.Instance.RemoveMineListener(355, UpdataBaseVal);
            PropertyObserverManager.Instance.RemoveMineListener(356, UpdataBaseVal);
        }
        else if (attrId == 166)
        {
            PropertyObserverManager.Instance.RemoveMineListener(116, UpdataBaseVal);
            PropertyObserverManager.Instance.RemoveMineListener(117, UpdataBaseVal);
        }
        else
        {
            var basePropertyId = (int)group[2];
            if (basePropertyId != 0)
            {
                PropertyObserverManager.Instance.RemoveMineListener(basePropertyId, UpdataBaseVal);
            }
        }
        
        var addPropertyId = (int)group[3];
        if (addPropertyId != 0)
        {
            PropertyObserverManager.Instance.RemoveMineListener(addPropertyId, UpdataAddVal);
        }
        
        var perPropertyId = (int)group[4];
        if (perPropertyId != 0)
        {
            PropertyObserverManager.Instance.RemoveMineListener(perPropertyId, UpdataPerVal);
        }

        // Clearing the group here is what marks the listeners as gone for the null checks in the
        // other methods.
        group = null;
    }
    
    public override void OnHide()
    {
        base.OnHide();   
  
    }
}
