/*
 * Lists the owned guard items for one item index and reports a click through a callback. SetData
 * loads the items and stores the callback, a click records the item, and the owner reads it with
 * GetSelItem.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;

public class GuardSelMatCom: GComponent
{
	public const string URL = "ui://Guard/GuardSelMatCom";

	private int _costItemIdx;

	private GList _list;

	private List<ItemPropertyData> _equip;

	private Action _selAct;

	private ItemPropertyData _selItem;

	public override void ConstructFromXML(XML xml)
	{
		_list = GetChild("list").asList;
		_list.itemRenderer = OnListItemRenderder;
	}

	public void SetData(int idx, Action selCall)
	{
		_costItemIdx = idx;
		_selAct = selCall;
		_equip = ItemModel.Instance.GetGuardByItemIdx(_costItemIdx);
		_list.numItems = _equip.Count;
	}
	
	private void OnListItemRenderder(int index,GObject item)
	{
		// Each row carries its item in data, so OnClickItem can recover it from the sender.
		var meta = _equip[index];
		(item as CommonItemCom).data = meta;
		(item as CommonItemCom).SetData(meta, true, true);
		(item as CommonItemCom).onClick.Set(OnClickItem);
	}

	private void OnClickItem(EventContext context)
	{
		var itemCom = context.sender as GComponent;
		_selItem = itemCom.data as ItemPropertyData;
		// The selection is stored before the callback so that GetSelItem returns it inside the
		// callback.
		_selAct?.Invoke();
	}

	public ItemPropertyData GetSelItem()
	{
		return _selItem;
	}
}
