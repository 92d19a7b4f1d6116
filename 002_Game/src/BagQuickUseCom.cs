/*
 * Two button lists offer one-key actions in the bag. SetData sizes each list by the number of
 * values in its enum; every rendered button gets a localized title keyed by its index and stores
 * that index in data. A click reads the index back from the clicked item: on the use list 0 calls
 * UseAllACItem and 1 calls UseAllGiftItem, on the equip list 0 calls UseAllEquip.
 */
using FairyGUI;
using FairyGUI.Utils;

public class BagQuickUseCom : GComponent
{
    public const string URL = "ui://Bag/BagQuickUseCom";

    private GList _listQuickUse;
    private GList _listQuickEquip;

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);
        this._listQuickUse = this.GetChild("listQuickUse").asList;
        this._listQuickEquip = this.GetChild("listQuickEquip").asList;
        InitQuickUse();
        InitQuickEquip();
    }

    //初始化一键使用
    private void InitQuickUse()
    {
        _listQuickUse.itemRenderer = OnQuickUseItemRender;
        _listQuickUse.onClickItem.Set(OnClickQuickUseItem);
    }

    //初始化一键装备
    private void InitQuickEquip()
    {
        _listQuickEquip.itemRenderer = OnQuickEquipRender;
        _listQuickEquip.onClickItem.Set(OnClickQuickEquip);
    }

    private void OnClickQuickUseItem(EventContext context)
    {
        // For onClickItem, context.data is the clicked item; any index without a branch does
        // nothing.
        var type = (int)(context.data as GButton).data;
        if (type == 0)
            Singleton<ItemModel>.Instance.UseAllACItem();
        else if (type == 1)
            Singleton<ItemModel>.Instance.UseAllGiftItem();
    }

    private void OnQuickUseItemRender(int index, GObject item)
    {
        (item as GButton).title = LanguageManager.Get($"BagQuickUse_{index}");
        (item as GButton).data = index;
    }

    private void OnClickQuickEquip(EventContext context)
    {
        var type = (int)(context.data as GButton).data;
        if (type == 0)
            Singleton<ItemModel>.Instance.UseAllEquip();
    }

    private void OnQuickEquipRender(int index, GObject item)
    {
        (item as GButton).title = LanguageManager.Get($"BagQuickEquip_{index}");
        (item as GButton).data = index;
    }

    internal void SetData()
    {
        // Example: an enum with two values gives two buttons with indexes 0 and 1.
        _listQuickUse.numItems = System.Enum.GetValues(typeof(EnumItemOneKeyUseType)).Length;
        _listQuickEquip.numItems = System.Enum.GetValues(typeof(EnumItemOneKeyEquipType)).Length;
    }
}
