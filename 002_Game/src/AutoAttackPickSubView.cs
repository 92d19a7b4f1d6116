/*
 * Builds the auto pick-up filter page from three rows of five toggle buttons: item quality, item
 * kind and equipment quality. OnCreate finds buttons whose names end in a 1-based number, stores
 * the 0-based index in each button's data, and attaches the row's handler. UpdateUI selects every
 * button from the model's matching Is...ByIdx check. Each click adds or removes that index in the
 * model according to the button's resulting selected state.
 */
using System.Collections.Generic;
using FairyGUI;

public class AutoAttackPickSubView : UISubViewBase
{
    private List<GButton> _qualityBtns;
    private List<GButton> _kindBtns;
    private List<GButton> _eQualityBtns;

    public override void OnCreate(object obj = null)
    {
        _qualityBtns = new List<GButton>();
        for (int i = 0; i < 5; i++)
        {
            // The names are 1-based while data holds the 0-based index: btnQuality1 gets data 0,
            // and btnQuality5 gets data 4.
            _qualityBtns.Add(view.GetChild("btnQuality" + (i + 1)).asButton);
            // The handlers unbox data with an int cast, so it must stay a boxed int.
            _qualityBtns[i].data = i;
            _qualityBtns[i].onClick.Add(OnClickItemQualityBtn);
        }
        
        _kindBtns = new List<GButton>();
        for (int i = 0; i < 5; i++)
        {
            _kindBtns.Add(view.GetChild("btnType" + (i + 1)).asButton);
            _kindBtns[i].data = i;
            _kindBtns[i].onClick.Add(OnClickItemKindBtn);
        }
        
        _eQualityBtns = new List<GButton>();
        for (int i = 0; i < 5; i++)
        {
            _eQualityBtns.Add(view.GetChild("btnEQuality" + (i + 1)).asButton);
            _eQualityBtns[i].data = i;
            _eQualityBtns[i].onClick.Add(OnClickEquipQualityBtn);
        }
    }

    public override void OnShow(int pageType, object obj)
    {
        UpdateUI();
    }

    public void UpdateUI(object parm = null)
    {
        // All three lists hold five buttons, so one loop covers them with the same index.
        for (int i = 0; i < 5; i++)
        {
            _qualityBtns[i].selected = Singleton<AutoAttackModel>.Instance.IsItemQualityDataByIdx(i);
            _kindBtns[i].selected = Singleton<AutoAttackModel>.Instance.IsItemKindDataByIdx(i);
            _eQualityBtns[i].selected = Singleton<AutoAttackModel>.Instance.IsEquipQualityDataByIdx(i);
        }
    }

    private void OnClickItemQualityBtn(EventContext eventContext)
    {
        GButton                sender          = eventContext.sender as GButton;
        // A selected button adds its index and an unselected one removes it, keeping the model's
        // quality set equal to the row's button states.
        if (sender.selected)
        {
            Singleton<AutoAttackModel>.Instance.AddItemQualityData((int)sender.data);
        }
        else
        {
            Singleton<AutoAttackModel>.Instance.RemoveItemQualityData((int)sender.data);
        }
    }
    
    private void OnClickItemKindBtn(EventContext eventContext)
    {
        // Uses the same add-or-remove rule, applied to the item kind set.
        GButton                sender          = eventContext.sender as GButton;
        if (sender.selected)
        {
            Singleton<AutoAttackModel>.Instance.AddItemKindData((int)sender.data);
        }
        else
        {
            Singleton<AutoAttackModel>.Instance.RemoveItemKindData((int)sender.data);
        }
    }
    
    private void OnClickEquipQualityBtn(EventContext eventContext)
    {
        // Uses the same add-or-remove rule, applied to the equipment quality set.
        GButton                sender          = eventContext.sender as GButton;
        if (sender.selected)
        {
            Singleton<AutoAttackModel>.Instance.AddEquipQualityData((int)sender.data);
        }
        else
        {
            Singleton<AutoAttackModel>.Instance.RemoveEquipQualityData((int)sender.data);
        }
    }
}
