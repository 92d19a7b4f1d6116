/*
 * Pops up a chooser of guard items for one slot. Row 0 unequips the slot, and each later row
 * equips one candidate; candidates are sorted by score and marked by how they compare with the
 * equipped item. OnShow places the popup at the passed dot1 loader. If the equipment tips panel is
 * open, it also moves that panel to the right screen edge. Either click sends its request and
 * hides the popup, and hiding closes the tips panel too.
 */
using System.Collections.Generic;
using FairyGUI;
using Game;

public class GuardSelEquipView: UIPanelBase
{
	private MidGuardSelEquipView _uiMid;
	
	/// <summary>
	/// Caches one wrapper per row component so that re-rendered rows reuse it instead of looking up
	/// children again.
	/// </summary>
	private Dictionary<GComponent,ObjGuardEquipItem> _map = new Dictionary<GComponent, ObjGuardEquipItem>();
	
	private int _slot;
	private List<ItemPropertyData> _equips;

	private Timer _timer;

	public override void OnInitUIMid()
	{
		_uiMid = new MidGuardSelEquipView(view);
		_uiMid.list.itemRenderer = OnListItemRenderer;
	}

	public override void OnCreate(object obj = null)
	{
		InitAlphaMaskLayer();
		InitMaskOnClickClose();
	}

	public override void OnShow(object obj = null)
	{
		var data = (GameData) obj;
		_slot = (int) data["slot"];
		var dot1 = (GLoader) data["dot1"];
		
		UpdataUI();
		UIHelper.Instance.SetUItoFingerPos(view,UIHelper.PopupPosTyp.LeftRight);

		MonoSingleton<UIMgr>.Instance.GetUIScale();
		view.SetXY(dot1.x,view.y);
		//tips窗口位置调整
		if (MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.TipsEquipView))
		{
			var panel = MonoSingleton<UIMgr>.Instance.GetPanel(UIDefine.TipsEquipView.name) as TipsEquipView;
			panel.AddOnTimerCall(() =>
			{
				panel.view.visible = true;
				view.SetXY(dot1.x,view.y);

				var scale = MonoSingleton<UIMgr>.Instance.GetUIScale().x;
				//调整装备tips窗口
				var equipX = GRoot.inst.width - panel.view.width * scale;
				panel.view.SetXY(equipX,panel.view.y);
				
			});
			
		}

	}

	public void UpdataUI()
	{
		var meta = GuardModel.Instance.GetItemMetaBySlot(_slot);
		if (meta == null)
		{
			// With no meta the list keeps whatever rows it had.
			Logger.LogError(string.Format("纹饰 slot{0} 获取道具配置为空",_slot));
			return;
		}
		_equips = ItemModel.Instance.GetGuardByItemIdx(meta.ItemIdx);
		// The negated comparison puts the highest score first.
		_equips.Sort((a, b) =>
		{
			var tipA = -a.GetEquipScore().CompareTo(b.GetEquipScore());
			return tipA;
		});
		
		// One extra row is added for the unequip entry at index 0, which is why equipment rows use
		// index - 1.
		_uiMid.list.numItems = _equips.Count + 1;
	}
	
	private void OnListItemRenderer(int index, GObject item)
	{
		var com = item as GComponent;
		ObjGuardEquipItem ct;
		if (_map.ContainsKey(com))
		{
			ct  = _map[com];
		}
		else
		{
			ct = new ObjGuardEquipItem(com);
			_map.Add(com,ct);
		}

		if (index == 0)
		{
			OnItemRendererByNull(ct);
		}
		else
		{
			OnItemRendererByEquip(index - 1,ct);
		}
	}
	
	private void OnItemRendererByNull(ObjGuardEquipItem item)
	{
		item.ctType.selectedIndex = 1;
		
		// Set rather than Add, so a reused row keeps a single handler.
		item.com.onClick.Set(OnClickUnSlot);
	}

	private void OnItemRendererByEquip(int index, ObjGuardEquipItem item)
	{
		var equipData = _equips[index];
		var equipped = GuardModel.Instance.GetItemBySlot(_slot);
		// Compares against the equipped item's score, or 0 when the slot is empty. A result of 1
		// selects contrast state 1, 0 selects state 0, and anything else selects state 2.
		var level = equipData.GetEquipScore().CompareTo(equipped == null ? 0 : equipped.GetEquipScore());
		item.equipCom.SetData(equipData, ItemEquipTipSource.Preview, true);
		item.com.data = equipData;
		item.com.onClick.Set(OnClickSlot);
		item.name.text = equipData.GetEquipMeta().Name;
		item.power.text = LanguageManager.GetFormat("CommonScoringShow",equipData.GetEquipScore());
		switch (level)
		{
			case 1:
				item.ctContrast.selectedIndex = 1;
				break;
			
			case 0:
				item.ctContrast.selectedIndex = 0;
				break;
			
			default:
				item.ctContrast.selectedIndex = 2;
				break;
			
		}
	}
	
	private void OnClickSlot(EventContext context)
	{
		var com = (context.sender as GComponent);
		var data = com.data as ItemPropertyData;
		GuardModule.Instance.SendDecorationEquip(data.ObjId,(uint) _slot);
		Hide();
	}

	private void OnClickUnSlot(EventContext context)
	{
		GuardModule.Instance.SendDecorationUnEquip((uint)_slot);
		Hide();
	}

	public override void OnHide()
	{
		_timer?.Stop();
		_timer = null;
		if (MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.TipsEquipView))
		{
			MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.TipsEquipView, false);
		}
	}
}
