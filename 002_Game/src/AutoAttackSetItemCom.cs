/*
 * Shows a drug picker popup for one AutoAttackDrugItemCom row. SetData shows it, remembers the row
 * and builds the list. Bag drugs come first, followed by ids set in any row but missing from the
 * bag, drawn grayed with count 0. Clicking an entry writes its id into the row's oldSetting, saves
 * it to the model, broadcasts and rebuilds the list. While the popup is shown, a root click
 * handler closes it on clicks outside its items and itself, unless the user guide panel is open.
 */
using System.Collections.Generic;
using FairyGUI;

public class AutoAttackSetItemCom : GComponent
{
    public const string URL = "ui://AutoAttack/AutoAttackSetItemCom";

    public GList list;
    private AutoAttackDrugItemCom com;
    /// <summary>
    /// Holds ids used by the settings that are not in the bag, with no duplicates and no 0.
    /// </summary>
    private List<int> cacheItems = new List<int>();

    private List<ItemPropertyData> items;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        list = GetChild("list").asList;
        list.itemRenderer = OnListRenderer;
    }

    private void OnListRenderer(int index, GObject item)
    {
        int itemId;
        GButton btn     = item as GButton;
        CommonItemCom itemCom = btn.GetChild("itemCom") as CommonItemCom;
        // Indexes below items.Count are bag drugs; the rest index cacheItems. For example, with 3
        // bag drugs and 2 cached ids, index 4 reads cacheItems[1].
        if (index < items.Count)
        {
            itemId = items[index].GetItemId();
            itemCom.SetData(items[index]);
            itemCom.grayed = false;
        }
        else
        {
            itemId = cacheItems[index - items.Count];
            itemCom.SetData(cacheItems[index - items.Count], 0);
            itemCom.grayed = true;
        }
        
        // Set replaces the handler left from an earlier render of this reused cell and captures
        // this render's itemId.
        btn.onClick.Set(() =>
        {
            com.oldSetting.itemId = itemId;
            Singleton<AutoAttackModel>.Instance.SetItemSettingByIdx(com.oldSetting);
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.SelectAutoUseHpOrMp);
            Singleton<RedManager>.Instance.UpdateRedType(RedTypeEnum.AUTO_ATTACK);
            UpdateList();
        });

        // Page 1 of isFit marks a drug already chosen by any row; the method returns at the first
        // match.
        Controller c = btn.GetController("isFit");
        c.selectedIndex = 0;
        for (int i = 0; i < Singleton<AutoAttackModel>.Instance.GetItemSetting.Count; i++)
        {
            if (Singleton<AutoAttackModel>.Instance.GetItemSetting[i].itemId == itemId)
            {
                c.selectedIndex = 1;
                return;
            }
        }
    }

    public void SetData(AutoAttackDrugItemCom _com)
    {
        visible = true;
        com     = _com;
        UpdateList();
        // The root handler is removed again in OnCancel.
        GRoot.inst.onClick.Add(this.OnClickUI);
    }

    public void UpdateList()
    {
        items = Singleton<ItemModel>.Instance.GetBagItemsByKind(EnumItemKind.DRUG);
        cacheItems.Clear();
        var setting = Singleton<AutoAttackModel>.Instance.GetItemSetting;
        for (int i = 0; i < setting.Count; i++)
        {
            int id = setting[i].itemId;
            // Skipping 0 keeps empty rows out, and the Contains check keeps an id used by several
            // rows to a single entry.
            if (id != 0 && !cacheItems.Contains(id))
            {
                cacheItems.Add(setting[i].itemId);
            }
        }

        for (int i = 0; i < items.Count; i++)
        {
            if (cacheItems.Contains(items[i].GetItemId()))
            {
                // Ids still in the bag are dropped, so each drug appears once, as its bag entry.
                cacheItems.Remove(items[i].GetItemId());
            }
        }

        // Setting numItems rerenders every entry through OnListRenderer.
        list.numItems = items.Count + cacheItems.Count;
    }

    public void OnCancel(EventContext context = null)
    {
        com     = null;
        visible = false;
        GRoot.inst.onClick.Remove(this.OnClickUI);
    }

    private void OnClickUI(EventContext context)
    {
        CommonItemCom item      = (GRoot.inst.touchTarget.parent as CommonItemCom);
        // A click counts as on an entry when the touched object's parent is a CommonItemCom whose
        // own parent is a child of the list.
        bool isClickItem = item != null && list.GetChildIndex(item.parent) >= 0;
        // Also covers clicks on the popup's own direct children.
        bool isClickShow = GetChildIndex(GRoot.inst.touchTarget) >= 0;
        bool isUserGuide = MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.UserGuideView);    //用户引导不能点击其他事件
        if (!isClickItem && !isClickShow && !isUserGuide)
        {
            OnCancel();
        }
    }
}
