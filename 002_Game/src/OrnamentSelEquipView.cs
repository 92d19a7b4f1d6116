/*
 * Shows a popup list of ornaments that can go into one slot, ordered by score, with a first row
 * that unequips the slot. OnShow reads the slot and an anchor loader from its GameData argument,
 * fills the list through UpdataUI, and lines the popup up horizontally with the anchor. When the
 * equipment tip panel is open, its timer callback places that tip at the right edge of the screen.
 * Tapping a row sends an equip or unequip request for the slot and closes the popup, and hiding
 * the popup also hides the equipment tip.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;


/// <summary>
/// 纹饰 选择装备界面.
/// </summary>
public class OrnamentSelEquipView : UIPanelBase {

    private MidOrnamentSelEquipView _uiMid;
    private int _slot;
    private List<ItemPropertyData> _equips;
    private Timer _timer;

    /// <summary>
    /// Maps each list row component to its wrapper, so rows recycled by the list reuse the same
    /// wrapper instead of building a new one on every render.
    /// </summary>
    private Dictionary<GComponent, ObjEquipItem> _map = new Dictionary<GComponent, ObjEquipItem>();



    public override void OnInitUIMid() {
        _uiMid = new MidOrnamentSelEquipView(view);
        _uiMid.list.itemRenderer = OnListItemRenderer;
    }



    public override void OnCreate(object obj=null) {
        InitAlphaMaskLayer();
        InitMaskOnClickClose();
    }

    


    public override void OnShow(object obj = null) {
        GameData argData = (GameData)obj;
        // GameData must hold an int under "slot" and a GLoader under "dot1"; the x of dot1 sets
        // this view's x.
        _slot = (int)argData["slot"];
        GLoader dot1 = (GLoader)argData["dot1"];

        UpdataUI();

        Singleton<UIHelper>.Instance.SetUItoFingerPos(view, UIHelper.PopupPosTyp.LeftRight);

        // 解决 下一个界面没有出来就闪烁的情况
        MonoSingleton<UIMgr>.Instance.GetUIScale();
        view.SetXY(dot1.x, view.y);

        if (MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.TipsEquipView)) {
            TipsEquipView ttemp = MonoSingleton<UIMgr>.Instance.GetPanel(UIDefine.TipsEquipView.name) as TipsEquipView;
            ttemp.AddOnTimerCall(() => {
                ttemp.view.visible = true;
                view.SetXY(dot1.x, view.y); // 修正
                float scale2 = MonoSingleton<UIMgr>.Instance.GetUIScale().x;
                // The tip is pushed flush to the right edge: with a root width of 1280, a tip
                // width of 400 and a scale of 1.5, x becomes 1280 - 600 = 680.
                float deltaWidth = GRoot.inst.width - ttemp.view.width * scale2;
                ttemp.view.SetXY(deltaWidth, ttemp.view.y);

            });
        }
    }


    public void UpdataUI() {
        // 当前栏位的物品
        ItemMeta slotItem = Singleton<OrnamentModel>.Instance.GetItemMetaBySlot(_slot);
        if (slotItem == null) {
            Logger.LogError($"纹饰 slot{_slot} 获取道具配置为空");
            return;
        }

        // 与当前栏位相等的物品
        _equips = Singleton<ItemModel>.Instance.GetOrnamentByItemIdx(slotItem.ItemIdx);

        // 根据评分排序
        _equips.Sort(((a, b) => {
            // Negating the comparison sorts by score from high to low.
            return -(a.GetEquipScore().CompareTo(b.GetEquipScore()));
        }));

        // Index 0 is the unequip row, so list indices are shifted by one against _equips in
        // OnListItemRenderer.
        _uiMid.list.numItems = _equips.Count + 1; // 加一个空位
    }

    void OnListItemRenderer(int index, GObject item) {
        GComponent com = item as GComponent;
        ObjEquipItem objEquip;
        if (_map.ContainsKey(com)) {
            objEquip = _map[com];
        }
        else {
            objEquip = new ObjEquipItem(com);
            _map.Add(com, objEquip);
        }

        if (index == 0) {
            OnItemRendererByNull(objEquip);
        }
        else {
            OnItemRendererByEquip(index - 1, objEquip);
        }
    }

    /// <summary>
    /// null 表示没装备, 显示替换空
    /// </summary>
    /// <param name="item"></param>
    void OnItemRendererByNull(ObjEquipItem item) {
        item.ctType.selectedIndex = 1;
        // Set rather than Add replaces any handler left on a recycled row, so one click sends only
        // one request.
        item.com.onClick.Set(OnClickUnSlot);
    }

    /// <summary>
    /// 显示具体装备
    /// </summary>
    /// <param name="item"></param>
    void OnItemRendererByEquip(int index, ObjEquipItem item) {
        ItemPropertyData equip = _equips[index];
        ItemPropertyData curEquip = Singleton<OrnamentModel>.Instance.GetItemBySlot(_slot);

        // An empty slot counts as score 0, so every candidate with a positive score is compared as
        // higher.
        int compareRes = (equip.GetEquipScore().CompareTo(curEquip==null ? 0 : curEquip.GetEquipScore()));

        item.equipCom.SetData(equip, ItemEquipTipSource.Preview);
        item.com.data = equip;
        item.com.onClick.Set(OnClickSlot);
        item.name.text = equip.GetEquipMeta().Name;
        item.power.text = LanguageManager.GetFormat("CommonScoringShow", equip.GetEquipScore());

        // Contrast page 1 means the candidate scores higher than the equipped item, 0 means equal,
        // and 2 covers everything else.
        item.ctContrast.selectedIndex = compareRes == 1 ? 1 : (compareRes == 0) ? 0 : 2;
    }

    private void OnClickSlot(EventContext context)
    {
        var sender = context.sender as GComponent;
        var itemData = sender.data as ItemPropertyData;

        OrnamentModule.Instance.SendDecorationEquip(itemData.ObjId, (uint) _slot);
        Hide();
    }

    /// <summary>
    /// 下阵装备
    /// </summary>
    /// <param name="context"></param>
    void OnClickUnSlot(EventContext context) {
        OrnamentModule.Instance.SendDecorationUnEquip((uint) _slot);
        Hide();
    }

    public override void OnHide() {
        _timer?.Stop();
        _timer = null;

        if (MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.TipsEquipView)) {
            MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.TipsEquipView, false);
        }
    }
}
