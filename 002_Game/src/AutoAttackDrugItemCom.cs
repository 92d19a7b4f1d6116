/*
 * Draws one row of the drug auto-use settings: a combo box for the recovery type, a combo box for
 * the threshold value, and an item slot button. SetData builds oldSetting from the model's entry
 * and draws it. The combo handlers edit oldSetting, push it to AutoAttackModel through
 * SetItemSettingByIdx, and broadcast SelectAutoUseHpOrMp so listening views redraw.
 * AutoAttackSetItemCom also writes oldSetting.itemId when a drug is picked for this row.
 */
using FairyGUI;

public class AutoAttackDrugItemCom : GComponent
{
    public const string URL = "ui://AutoAttack/AutoAttackDrugItemCom";

    public GComboBox recover;
    public GComboBox range;
    public GButton itemSel;
    public CommonItemCom itemCom;
    //记录旧的数据用作恢复一级用
    public AutoAttackData.ItemInfoSetting oldSetting;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        recover = GetChild("recover").asComboBox;
        range = GetChild("range").asComboBox;
        itemSel = GetChild("itemSel") as GButton;
        // itemCom sits inside the itemSel button, and other views recover this row as the parent
        // of itemSel.
        itemCom = itemSel.GetChild("itemCom") as CommonItemCom;
        recover.onChanged.Add(OnRecoverChanged);
        range.onChanged.Add(OnRangeChanged);
    }

    public void SetData(AutoAttackData.ItemInfoSetting setting)
    {
        // The handlers below change this oldSetting object and then hand it to the model.
        oldSetting = new AutoAttackData.ItemInfoSetting(setting);
        UpdateUI();
    }

    public void UpdateUI()
    {
        // The combo index is cast to and from AutoAttackItemType, so the combo entries must follow
        // the enum's order.
        recover.selectedIndex = (int)oldSetting.itemType;
        // The threshold travels as text, and OnRangeChanged parses it back with int.Parse, so the
        // combo values must be integer strings.
        range.value = oldSetting.value.ToString();
        int count = (int)Singleton<ItemModel>.Instance.GetItemCount(oldSetting.itemId);
        // An itemId of 0 means no drug is chosen, so the slot shows an add icon. Otherwise it
        // shows the bag count and is grayed when that count is 0.
        if (oldSetting.itemId == 0)
        {
            itemCom.Clear();
            itemCom.SetAdd(true);
            itemCom.grayed = false;
        }
        else
        {
            itemCom.SetData(oldSetting.itemId, count);
            itemCom.SetAdd(false);
            itemCom.grayed = count == 0;
        }

        //显示红点
        if (oldSetting.itemType == AutoAttackItemType.Hp)
        {
            Singleton<RedManager>.Instance.SetBtnRedPointState(itemCom, Singleton<AutoAttackModel>.Instance.IsHpHaveEmptyFit());
        }
        else
        {
            Singleton<RedManager>.Instance.SetBtnRedPointState(itemCom, Singleton<AutoAttackModel>.Instance.IsMpHaveEmptyFit());
        }
    }

    private void OnRecoverChanged(EventContext context)
    {
        oldSetting.itemType = (AutoAttackItemType)recover.selectedIndex;
        Singleton<AutoAttackModel>.Instance.SetItemSettingByIdx(oldSetting);
        // AutoAttackItemSubView listens for this event and calls SetData on all six rows, which
        // rebuilds each oldSetting from the model.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.SelectAutoUseHpOrMp);
        Singleton<RedManager>.Instance.UpdateRedType(RedTypeEnum.AUTO_ATTACK);
    }

    private void OnRangeChanged(EventContext context)
    {
        // int.Parse throws if the selected value is not an integer string.
        oldSetting.value = int.Parse(range.value);
        Singleton<AutoAttackModel>.Instance.SetItemSettingByIdx(oldSetting);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.SelectAutoUseHpOrMp);
    }
}
