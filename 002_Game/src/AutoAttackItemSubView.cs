/*
 * Builds the drug and revive settings page. It holds six AutoAttackDrugItemCom rows named item0 to
 * item5, one shared AutoAttackSetItemCom picker popup, and three revive buttons backed by a
 * controller. UpdateUI loads each row from the model's item setting list by index, then selects
 * the revive button that matches the model's revive type. Clicking a row's item slot opens the
 * picker for that row. While listeners are registered, SelectAutoUseHpOrMp and UseItem events
 * rerun UpdateUI, and hiding the view closes the picker.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

public class AutoAttackItemSubView : UISubViewBase
{
    private List<AutoAttackDrugItemCom> items;
    private AutoAttackSetItemCom itemTip;
    private GButton btnReviveBack;
    private GButton btnReviveSafe;
    private GButton btnRevive;
    private Controller cReviveType;

    public override void OnCreate(object obj = null)
    {
        items = new List<AutoAttackDrugItemCom>();
        // The row count is fixed at 6, so the model's GetItemSetting list needs at least six
        // entries or the indexing in UpdateItemSettingByIdx throws.
        for (int i = 0; i < 6; i++)
        {
            items.Add(view.GetChild(string.Format("item{0}", i)) as AutoAttackDrugItemCom);
        }

        itemTip = view.GetChild("itemTip") as AutoAttackSetItemCom;
        btnReviveBack = view.GetChild("btnReviveBack").asButton;
        btnReviveSafe = view.GetChild("btnReviveSafe").asButton;
        btnRevive = view.GetChild("btnRevive").asButton;
        cReviveType = view.GetController("cReviveType");
        btnReviveBack.onClick.Add(OnClickReviveBtn);
        btnReviveSafe.onClick.Add(OnClickReviveBtn);
        btnRevive.onClick.Add(OnClickReviveBtn);
    }

    public override void OnShow(int pageType, object obj)
    {
        UpdateUI();
    }

    public void UpdateUI(object parm = null)
    {
        UpdateItemSetting();
        UpdateReviveSetting();
    }

    public void UpdateItemSetting()
    {
        for (int i = 0; i < 6; i++)
        {
            UpdateItemSettingByIdx(i);
        }
    }

    public void UpdateItemSettingByIdx(int index)
    {
        var com = items[index];
        com.SetData(Singleton<AutoAttackModel>.Instance.GetItemSetting[index]);
        com.itemSel.onClick.Add(OnClickItemSel);
    }

    public void UpdateReviveSetting()
    {
        // Each button is selected only when its type matches, so at most one is selected.
        AutoAttackReviveType type = Singleton<AutoAttackModel>.Instance.GetReviveType;
        btnReviveBack.selected = type == AutoAttackReviveType.Back;
        btnReviveSafe.selected = type == AutoAttackReviveType.Safe;
        btnRevive.selected = type == AutoAttackReviveType.Revive;
    }

    public override void OnHide()
    {
        // Closing the picker here also detaches its root click handler.
        itemTip.OnCancel();
    }

    private void OnClickItemSel(EventContext context)
    {
        // The row is recovered as the clicked button's parent, which needs itemSel to be a direct
        // child of its AutoAttackDrugItemCom.
        var com = ((GButton)context.sender).parent as AutoAttackDrugItemCom;
        itemTip.SetData(com);
    }

    private void OnClickReviveBtn(EventContext context)
    {
        // All three buttons share this handler, and the type comes from cReviveType's selected
        // page cast to AutoAttackReviveType, so the page order must match the enum.
        Singleton<AutoAttackModel>.Instance.SetItemReviveData((AutoAttackReviveType)cReviveType.selectedIndex);
    }

    public override void OnAddUIListener()
    {
        // Both events redraw the whole page, covering setting changes from the rows and picker as
        // well as bag counts changed by using items.
        AddListener(UIEventType.SelectAutoUseHpOrMp, UpdateUI);
        AddListener(UIEventType.UseItem, UpdateUI);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.SelectAutoUseHpOrMp, UpdateUI);
        RemoveListener(UIEventType.UseItem, UpdateUI);
    }
}
