/*
 * Runs the guard compose panel for one slot. OnShow takes the slot number, finds the slot's base
 * item and its star-1 recipe, and clears any earlier selection. Until a material is picked from
 * the GuardSelMatCom popup, UpdataUI shows the base recipe grayed out with an unknown cost. After
 * OnSel stores the pick, it shows the recipe for that item's star and a preview of the result. The
 * send button checks the selection, the slot's level requirement and the cost before requesting
 * the compose, and a GuardComposite event closes the panel.
 */
using FairyGUI;
using Game;

public class GuardCompoundView : UIPanelBase
{
	private MidGuardCompoundView _uiMid;
	
	private ItemPropertyData _selEquip;
	private ItemMeta _baseitemMeta;
	private GuardComposeMeta _baseGuardComposeMeta;

	private CommonItemCom _equipMatItem;
    private CommonItemCom _itemMatItem;
    private CommonItemCom _resultItem;
    
    private GuardSelMatCom _guardSelMatCom;
    
    /// <summary>
    /// Slot number passed to OnShow; it keys the GuardDB query and the GuardModel lookups.
    /// </summary>
    private int _solt;

    public override void OnInitUIMid()
    {
	    _uiMid = new MidGuardCompoundView(view);

        _equipMatItem = _uiMid.equipMatItem as CommonItemCom;
        _itemMatItem = _uiMid.itemMatItem as CommonItemCom;
        _resultItem = _uiMid.resultItem as CommonItemCom;
        
        // The material slot gets no tip on click because clicking it opens the picker instead.
        _itemMatItem.AddClickShowTip();
        _resultItem.AddClickShowTip();

        _guardSelMatCom = _uiMid.selMatCom as GuardSelMatCom;
    }

	public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        _uiMid.btnClose.onClick.Add(OnClickClose);
        _equipMatItem.onClick.Add(OnSelEquipMata);
        _uiMid.selMask.onClick.Add(OnClickSelMask);
        _uiMid.btnSend.onClick.Add(OnClickSend);
    }

	private void OnClickSelMask(EventContext context)
	{
		_uiMid.selMask.visible = false;
		_uiMid.selMatCom.visible = false;
	}
	
	private void OnSelEquipMata(EventContext context)
	{
		_uiMid.selMask.visible = true;
		_uiMid.selMatCom.visible = true;
	}

	private void OnClickSend(EventContext context)
	{
		if (_selEquip == null)
		{
			ToolManager.Instance.ShowLineTip(LanguageManager.Get("GuardUI_07"));
			return;
		}
		
		// The level requirement comes from the slot's GuardDB row and is compared with the hero's
		// level.
		var guardMeta = DaoManager.Instance.Query(DBName.GuardDB,_solt, true) as GuardMeta;
		if (guardMeta.Level > HeroModel.Instance.GetLevel())
		{
			ToolManager.Instance.ShowLineTip(LanguageManager.GetFormat("GuardUI_10", guardMeta.Level));
			return;
		}
		
		// The recipe id combines the base item index with the selected item's star, so a
		// higher-star material uses a different recipe and cost.
		var composeMeta = DaoManager.Instance.Query(DBName.GuardComposeDB,GuardComposeDao.ConvertId(_baseitemMeta.ItemIdx,_selEquip.GetEquipStar()), true) as GuardComposeMeta;
		if (!ItemModel.Instance.CheckItemCount(composeMeta.CostItem.itemId,composeMeta.CostItem.itemCount, true))
		{
			return;
		}
		
		//发起合成请求
		GuardModule.Instance.SendDecorationComposite(_selEquip.ObjId);
	}

	public override void OnShow(object obj = null)
	{
        _solt = (int) obj;
        // Reset so that a pick made for an earlier slot never carries into this one.
        _selEquip = null;
        _baseitemMeta = GuardModel.Instance.GetItemMetaBySlot(_solt);
        _baseGuardComposeMeta = DaoManager.Instance.Query(DBName.GuardComposeDB,GuardComposeDao.ConvertId(_baseitemMeta.ItemIdx,1), true) as GuardComposeMeta;
        UpdataUI();
	}

	public void UpdataUI(object obj = null)
	{
		//没有选中时
		if (_selEquip == null)
		{
			//消耗材料
			_itemMatItem.SetData(_baseGuardComposeMeta.CostItem, true, false);
			_itemMatItem.SetCountText("?");
			//未添加纹饰
			_equipMatItem.SetData(_baseGuardComposeMeta.ComposeItemIdx, -1, false, true, false);
			//合成目标
			_resultItem.SetData(_baseGuardComposeMeta.ItemIdx, -1, false, true, false);
			
			_equipMatItem.grayed = true;
			_resultItem.grayed = true;
		}
		else
		{
			//消耗材料
            var composeMeta = DaoManager.Instance.Query(DBName.GuardComposeDB,GuardComposeDao.ConvertId(_baseitemMeta.ItemIdx,_selEquip.GetEquipStar()), true) as GuardComposeMeta;
			_itemMatItem.SetData(composeMeta.CostItem, true, true);
			//添加纹饰
			_equipMatItem.SetData(_selEquip, true, true);
			//合成目标
			_resultItem.SetData(EquipModel.Instance.GetTempItemPropertyData(composeMeta.ItemIdx, _selEquip.GetEquipStrengthenLv() , _selEquip.GetEquipStar()), true, true);
            // The result preview keeps the selected item's strengthen level and star.
            _equipMatItem.grayed = false;
            _resultItem.grayed = false;
		}

		// The picker is refreshed on every redraw, always with the base recipe's ComposeItemIdx,
		// so a GuardRefreshData event also reloads its candidates.
		_guardSelMatCom.SetData(_baseGuardComposeMeta.ComposeItemIdx, OnSel);
	}
	
    public void OnSel()
    {
        // Reads the choice that GuardSelMatCom stored before invoking this callback, then redraws
        // and closes the popup.
        _selEquip = _guardSelMatCom.GetSelItem();
        UpdataUI();
        _uiMid.selMask.visible = false;
        _uiMid.selMatCom.visible = false;
    }

	public override void OnHide()
	{
	}

	private void OnClickClose(EventContext context)
	{
		Hide();
	}

	private void OnGuardComposite(object obj = null)
	{
		Hide();
	}

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.GuardRefreshData, UpdataUI);
        AddListener(UIEventType.GuardComposite, OnGuardComposite);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.GuardRefreshData, UpdataUI);
        RemoveListener(UIEventType.GuardComposite, OnGuardComposite);
    }
}
