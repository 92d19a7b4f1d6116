/*
 * Drives the ornament compose panel for one slot. OnShow receives the slot number, looks up the
 * slot's base item and its star-1 compose row, and UpdataUI fills the cost, material and result
 * cells from them. Clicking the material cell opens the selection component behind a mask, and
 * picking an equipment there calls OnSel, which stores the choice, redraws the cells and closes
 * the picker. The send button checks the choice, the hero level and the cost item count before
 * sending the compose request with the chosen object id. A compose event closes the panel, and a
 * refresh event redraws it with the current choice.
 */
using FairyGUI;


/// <summary>
/// 装备合成界面.
/// </summary>
public class OrnamentCompoundView : UIPanelBase {

    private MidOrnamentCompoundView _uiMid;

    private ItemPropertyData _selEquip;
    private ItemMeta _baseitemMeta;
    private OrnamentComposeMeta _baseOrnamentComposeMeta;
    private CommonItemCom _equipMatItem;
    private CommonItemCom _itemMatItem;
    private CommonItemCom _resultItem;
    private OrnamentSelMatCom _ornamentSelMatCom;
    /// <summary>
    /// Slot number passed to OnShow; it is also used directly as the key into the ornament table
    /// when the level requirement is checked.
    /// </summary>
    private int _solt;

    public override void OnInitUIMid() {
        _uiMid = new MidOrnamentCompoundView(view);
        _equipMatItem = _uiMid.equipMatItem as CommonItemCom;
        _itemMatItem = _uiMid.itemMatItem as CommonItemCom;
        _resultItem = _uiMid.resultItem as CommonItemCom;
        // Only the cost and result cells get click tips; a click on the equipment cell opens the
        // selection component instead (see OnCreate).
        _itemMatItem.AddClickShowTip();
        _resultItem.AddClickShowTip();
        _ornamentSelMatCom = _uiMid.selMatCom as OrnamentSelMatCom;
    }

    public override void OnCreate(object obj=null) {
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
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("OrnamentUI_07"));
            return;
        }

        // The level gate reads the ornament row keyed by the slot number, so it depends on the
        // slot and not on which equipment was picked.
        OrnamentMeta meta = (Singleton<DaoManager>.Instance.Query(DBName.OrnamentDB, _solt) as OrnamentMeta);
        if (meta.Level > HeroModel.Instance.GetLevel())
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("OrnamentUI_10", meta.Level));
            return;
        }

        // The compose cost depends on the picked item's star: the row id combines the slot's base
        // item index with that star.
        OrnamentComposeMeta composeMeta = Singleton<DaoManager>.Instance.Query(
            DBName.OrnamentComposeDB, OrnamentComposeDao.ConvertId(_baseitemMeta.ItemIdx, _selEquip.GetEquipStar())) as OrnamentComposeMeta;
        // When the cost item count is short, the method returns here without showing a tip of its
        // own.
        if (!Singleton<ItemModel>.Instance.CheckItemCount(composeMeta.CostItem.itemId, composeMeta.CostItem.itemCount))
        {
            return;
        }

        OrnamentModule.Instance.SendDecorationComposite(_selEquip.ObjId);
    }

    public override void OnShow(object obj = null)
    {
        // The show argument must be a boxed int slot; any other type throws on this cast.
        _solt = (int)obj;
        _selEquip = null;
        _baseitemMeta = Singleton<OrnamentModel>.Instance.GetItemMetaBySlot(_solt);
        // The star-1 compose row supplies the placeholder cells while nothing is picked, and also
        // the material id the picker lists.
        _baseOrnamentComposeMeta = Singleton<DaoManager>.Instance.Query(
            DBName.OrnamentComposeDB, OrnamentComposeDao.ConvertId(_baseitemMeta.ItemIdx, 1)) as OrnamentComposeMeta;
        UpdataUI();
    }

    public void UpdataUI(object obj = null)
    {
        if (_selEquip == null)
        {
            _itemMatItem.SetData(_baseOrnamentComposeMeta.CostItem, true, false);
            _itemMatItem.SetCountText("?");
            // The placeholders show the compose material and result item ids grayed, with a count
            // of -1 passed in, and the cost count replaced by "?".
            _equipMatItem.SetData(_baseOrnamentComposeMeta.ComposeItemIdx, -1, false, true, false);
            _resultItem.SetData(_baseOrnamentComposeMeta.ItemIdx, -1, false, true, false);
            _equipMatItem.grayed = true;
            _resultItem.grayed = true;

        }
        else
        {
            OrnamentComposeMeta composeMeta = Singleton<DaoManager>.Instance.Query( 
                DBName.OrnamentComposeDB, OrnamentComposeDao.ConvertId(_baseitemMeta.ItemIdx, _selEquip.GetEquipStar())) as OrnamentComposeMeta;
            _itemMatItem.SetData(composeMeta.CostItem, true, true);
            _equipMatItem.SetData(_selEquip, true, true);
            // The result preview is a temporary item built from the compose output id that carries
            // over the picked equipment's strengthen level and star.
            _resultItem.SetData(Singleton<EquipModel>.Instance.GetTempItemPropertyData(composeMeta.ItemIdx, _selEquip.GetEquipStrengthenLv(), _selEquip.GetEquipStar()), true, true);
            _equipMatItem.grayed = false;
            _resultItem.grayed = false;
        }
        // The picker is rebuilt on every redraw and is always given the star-1 material id, with
        // OnSel as its pick callback.
        _ornamentSelMatCom.SetData(_baseOrnamentComposeMeta.ComposeItemIdx,OnSel);
    }
    

    /// <summary>
    /// Called by the picker after a pick; hides the mask and picker in the same way as
    /// OnClickSelMask.
    /// </summary>
    public void OnSel()
    {
        _selEquip = _ornamentSelMatCom.GetSelItem();
        UpdataUI();
        _uiMid.selMask.visible = false;
        _uiMid.selMatCom.visible = false;
    }

    public override void OnHide() {
       
    }

    void OnClickClose(EventContext context) {
        Hide();
    }

    void OnOrnamentComposite(object obj = null)
    {
        Hide();
    }

    public override void OnAddUIListener() {
        AddListener(UIEventType.OrnamentRefreshData, UpdataUI);
        AddListener(UIEventType.OrnamentComposite, OnOrnamentComposite);
    }

    public override void OnRemoveUIListener() {
        RemoveListener(UIEventType.OrnamentRefreshData, UpdataUI);
        RemoveListener(UIEventType.OrnamentComposite, OnOrnamentComposite);
    }

}
