/*
 * Fills one row of the function-unlock list. The constructor caches the row's children and wires
 * the prize button and reward list, and SetData fills them from a FunctionUnlockMeta. The status
 * label is hidden once the prize is taken, empty when the function is open, and otherwise shows
 * the unlock requirement. The cUi controller moves to page 1 once the prize is taken. The claim
 * button is enabled only while IsUnlockByCfg is true, and a click checks that again before asking
 * for the reward.
 */
using System.Collections.Generic;
using FairyGUI;
using LGame;

public class FunOpenItemCom
{
	GComponent _item;
	Controller _cUI;

	GLoader _imgIcon;
	GTextField _textFuncDes;
	GTextField _labOpenLv;
	GTextField _labTitle;
	GTextField _labState;
	GList _viewPrize;
	GButton _btnGetPrize;

	FunctionUnlockMeta _meta;

	Dictionary<GObject, CommonItemCom> _itemComDic = new Dictionary<GObject, CommonItemCom>();
	/// <summary>
	/// Reward [key, value] pairs from _meta.Reward. SetData rebuilds them and the reward list
	/// renderer reads them by index.
	/// </summary>
	List<List<int>> _items = new List<List<int>>();

	public FunOpenItemCom(GComponent item)
	{
		_item = item;
		_cUI = item.GetController("cUi");

		_imgIcon = item.GetChild("imgIcon").asLoader;
		_textFuncDes = item.GetChild("textFuncDes").asTextField;
		_labOpenLv = item.GetChild("labOpenLv").asTextField;
		_labTitle = item.GetChild("labTitle").asTextField;
		_labState = item.GetChild("labState").asTextField;
		_viewPrize = item.GetChild("viewPrize").asList;
		_btnGetPrize = item.GetChild("btnGetPrize").asButton;
		_btnGetPrize.onClick.Set(OnClickGetPrize);
		_viewPrize.itemRenderer = OnItemRenderer;
	}

	private void OnItemRenderer(int index, GObject item)
	{
		// Reward cells are reused by the list, so each GObject is mapped to its CommonItemCom only
		// once.
		if (!_itemComDic.TryGetValue(item, out CommonItemCom itemCom))
		{
			itemCom = item.asCom as CommonItemCom;
			_itemComDic.Add(item, itemCom);
		}

		item.data = index;
		itemCom.SetData(_items[index][0], _items[index][1], false);
		itemCom.AddClickShowTip();
    }

	private void OnClickGetPrize()
	{
		if (FunOpenModule.Instance.IsUnlockByCfg(_meta))
		{
			FunOpenModule.Instance.ReqUnlockReward(_meta.FunctionId);
		}
	}

	public void SetData(FunctionUnlockMeta meta)
	{
		_meta = meta;
		_items.Clear();
		_textFuncDes.text = _meta.Name;
		_labTitle.text = _meta.OpenDes;
		_imgIcon.url = FunOpenModule.Instance.GetIconImg(_meta.IconId);

		if (FunOpenModule.Instance.IsGetPrize(_meta.FunctionId))
		{
			_labOpenLv.visible = false;
        }
		else if (FunOpenManager.Instance.CheckFunOpen(_meta.FunctionId, false))
		{
            _labOpenLv.visible = true;
            _labOpenLv.text = "";
        }
		else
		{
            _labOpenLv.visible = true;
            // A non-zero Level takes priority. Task-gated functions show HeraldLevel when it is
            // set, and a fixed text otherwise.
            if (_meta.Level != 0)
            {
                _labOpenLv.text = LanguageManager.GetFormat("FunOpenUnlockLevel", _meta.Level);
            }
            else if (_meta.TaskId != 0)
            {
				if (_meta.HeraldLevel == 0)
				{
                    _labOpenLv.text = LanguageManager.Get("FunOpenUnlockLevel_1");
				}
				else
				{
                    _labOpenLv.text = LanguageManager.GetFormat("FunOpenUnlockLevel", _meta.HeraldLevel);
                }
            }
        }

		// _items was cleared at the start of SetData, so it holds only this meta's rewards.
		// Setting numItems re-renders the cells from it.
		foreach (var item in _meta.Reward)
		{
            _items.Add(new List<int>() { item.Key, item.Value });
        }
        _viewPrize.numItems = _items.Count;

        if (FunOpenModule.Instance.IsGetPrize(_meta.FunctionId))
		{
			_cUI.selectedIndex = 1;
		}
		else
		{
            _cUI.selectedIndex = 0;
			// Example: unlocked but unclaimed gives grayed false and touchable true, while locked
			// gives greyed and not touchable.
			_btnGetPrize.grayed = !FunOpenModule.Instance.IsUnlockByCfg(_meta);
			_btnGetPrize.touchable = !_btnGetPrize.grayed;
        }
    }
}
