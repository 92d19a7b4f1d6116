/*
 * Panel that lists the herald entries from FunctionUnlockDao in a virtual list, with one
 * FunOpenItemCom per pooled row. UpdateListView copies the list, sorts the copy and resets the
 * item count. It runs on show and whenever Fun_Open_Prize or OnFunOpenChange fires. The sort puts
 * open functions with unclaimed prizes first, then unopened functions by unlock level, then open
 * functions whose prize is already taken.
 */
using System.Collections.Generic;
using FairyGUI;
using LGame;
using Game;

public class FunOpenView : UIPanelBase
{
	MidFunOpenView _uiMid;
	CommmonBgCom _commmonBgCom;

	Dictionary<GObject, FunOpenItemCom> _listItem;
	List<FunctionUnlockMeta> _curList;

	public override void OnInitUIMid()
	{
		_uiMid = new MidFunOpenView(view);
	}

	public override void OnCreate(object obj = null)
	{
		InitMaskLayer();
		_commmonBgCom = view.GetChild("imgBgCom").asCom as CommmonBgCom;
		_commmonBgCom.Init(this);
		_listItem = new Dictionary<GObject, FunOpenItemCom>();
		_uiMid.listFunIcon.itemRenderer = OnListFunIconItemRenderer;
		_uiMid.listFunIcon.SetVirtual();
	}

	private void OnListFunIconItemRenderer(int index, GObject item)
	{
		if (!_listItem.TryGetValue(item, out FunOpenItemCom comItem))
		{
			comItem = new FunOpenItemCom(item.asCom);
			_listItem.Add(item, comItem);
		}
		comItem.SetData(_curList[index]);
	}

	public override void OnShow(object obj = null)
	{
		UpdateListView();
	}

	public void UpdateListView(object obj = null)
	{
		List<FunctionUnlockMeta> temp = DaoManager.Instance.GetDao<FunctionUnlockDao>(DBName.FunctionUnlockDB).GetHeraldList();
        // Sorting a copy leaves the DAO's own list in its original order.
        _curList = new List<FunctionUnlockMeta>(temp);
		_curList.Sort(SortFunList);
		_uiMid.listFunIcon.numItems = _curList.Count;
		// Forces the visible rows to re-render even when the count has not changed, so a claim or
		// unlock shows at once.
		_uiMid.listFunIcon.RefreshVirtualList();
	}

	/// <summary>
	/// Comparison for List.Sort. Two open entries sort unclaimed before claimed, then by
	/// FunctionId. Example: an open, unclaimed A sorts before an unopened B (-1), while an open,
	/// claimed C sorts after B (1).
	/// </summary>
	int SortFunList(FunctionUnlockMeta x, FunctionUnlockMeta y)
	{
		bool open_x = FunOpenManager.Instance.CheckFunOpen(x.FunctionId, false);
        bool open_y = FunOpenManager.Instance.CheckFunOpen(y.FunctionId, false);
        if (open_x && open_y)
		{
			bool get_x = FunOpenModule.Instance.IsGetPrize(x.FunctionId);
            bool get_y = FunOpenModule.Instance.IsGetPrize(y.FunctionId);
			if (!get_x && get_y)
			{
				return -1;
			}
			else if (get_x && !get_y)
			{
				return 1;
			}
			else
			{
				return ((int)x.FunctionId).CompareTo((int)y.FunctionId);
			}
		}
		else if (!open_x && open_y)
		{
			if (!FunOpenModule.Instance.IsGetPrize(y.FunctionId))
			{
				return 1;
			}
			else
			{
				return -1;
			}
		}
		else if (open_x && !open_y)
		{
            if (!FunOpenModule.Instance.IsGetPrize(x.FunctionId))
            {
				return -1;
            }
            else
            {
                return 1;
            }
		}
		else
		{
            // For two unopened entries, the key is Level, or HeraldLevel for task-gated entries.
            // Example: Level 30 against a task entry with HeraldLevel 25 puts the task entry
            // first.
            int A = x.Level;
            if (x.TaskId != 0)
            {
                A = x.HeraldLevel;
            }
            int B = y.Level;
            if (y.TaskId != 0)
            {
                B = y.HeraldLevel;
            }
            return A.CompareTo(B);
        }
    }

	int SortByHeraldLevel(FunctionUnlockMeta a, FunctionUnlockMeta b)
	{
		if (FunOpenModule.Instance.IsGetPrize(a.FunctionId) && !FunOpenModule.Instance.IsGetPrize(b.FunctionId))
		{
			return 1;
		}
		if (!FunOpenModule.Instance.IsGetPrize(a.FunctionId) && FunOpenModule.Instance.IsGetPrize(b.FunctionId))
		{
			return -1;
		}
		//开
		if (FunOpenModule.Instance.IsUnlockByCfg(a) && !FunOpenModule.Instance.IsUnlockByCfg(b))
		{
			return -1;
		}
		if (!FunOpenModule.Instance.IsUnlockByCfg(a) && FunOpenModule.Instance.IsUnlockByCfg(b))
		{
			return 1;
		}

		return a.Level.CompareTo(b.Level);
	}

	public override void OnAddUIListener()
	{
		// Both events cause a full re-read and re-sort of the list.
		AddListener(UIEventType.Fun_Open_Prize, UpdateListView);
		AddListener(UIEventType.OnFunOpenChange, UpdateListView);
	}

	public override void OnRemoveUIListener()
	{
		RemoveListener(UIEventType.Fun_Open_Prize, UpdateListView);
		RemoveListener(UIEventType.OnFunOpenChange, UpdateListView);
	}
}
