/*
 * Lists the ornament items that ItemModel returns for a cost item index and reports the player's
 * pick to the owner. SetData loads the items and sizes the list. The renderer binds each row. A
 * click stores that row's data as the selection and then invokes the caller's callback, which
 * reads the choice through GetSelItem.
 */
using System.Collections.Generic;
using FairyGUI;

public class OrnamentSelMatCom : GComponent
{
    public const string URL = "ui://Ornament/OrnamentSelMatCom";
    private GList _list;
    private List<ItemPropertyData> _equip;
    private int _costItemIdx;
    private System.Action _selAct;
    private ItemPropertyData _selItem;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        this._list = this.GetChild("list").asList;
        this._list.itemRenderer = OnListItemRenderder;
    }

    public void SetData(int idx, System.Action selCall)
    {
        this._costItemIdx = idx;
        this._selAct = selCall;
        this._equip = Singleton<ItemModel>.Instance.GetOrnamentByItemIdx(_costItemIdx);
        _list.numItems = _equip.Count;
    }
    
    private void OnListItemRenderder(int index, GObject item)
    {
        ItemPropertyData data = _equip[index];
        (item as CommonItemCom).data = data;
        (item as CommonItemCom).SetData(data,true,true);
        (item as CommonItemCom).onClick.Set(OnClickItem);
    }

    private void OnClickItem(EventContext context)
    {
        var item = context.sender as GComponent;
        // The renderer stored the row's ItemPropertyData in its data field, so this cast recovers
        // the clicked item; it stays null until a row is clicked.
        _selItem = item.data as ItemPropertyData;
        _selAct?.Invoke();
    }
    
    public ItemPropertyData GetSelItem()
    {
        return _selItem;
    }
}
