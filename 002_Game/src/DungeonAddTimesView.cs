/*
 * Dialog for using dungeon ticket items to add extra dungeon attempts. OnShow takes the ItemMeta
 * to use, and UpdateUI reads the owned count and the extra-times figures. The number control
 * reports the chosen amount into _useNum, and confirming uses that many items by their object id.
 */
using FairyGUI;

public class DungeonAddTimesView : UIPanelBase
{
    private MidDungeonAddTimesView _uiMid;
    private CommonNumberControlCom _comNumControl;
    private int _useNum;
    private ItemMeta _itemMeta;
    private ItemPropertyData _itemData;

    public override void OnInitUIMid()
    {
        _uiMid = new MidDungeonAddTimesView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        _comNumControl = new CommonNumberControlCom(_uiMid.com, OnNumChange);
        _uiMid.quxiao.onClick.Add(() => { Hide(); });
        _uiMid.queding.onClick.Add(OnClickConfirm);
        _uiMid.labHasNum.GetChild("icon").asLoader.onClick.Add(() => { Singleton<ToolManager>.Instance.ShowItemTip(_itemMeta.ItemIdx); });
    }

    private void OnClickConfirm(EventContext context)
    {
        if (_itemData == null)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("BountyError_2");
            return;
        }

        Singleton<ItemModel>.Instance.UseItem(_itemData.ObjId, _useNum);
        Hide();
    }

    private void OnNumChange(int count)
    {
        _useNum = count;
    }

    public override void OnShow(object obj = null)
    {
        // The dialog cannot work without an item, so it closes straight away.
        if (obj == null)
        {
            Hide();
            return;
        }

        _itemMeta = (ItemMeta)obj;
        UpdateUI();
    }

    private void UpdateUI()
    {
        var count = (int)Singleton<ItemModel>.Instance.GetItemCount(_itemMeta.ItemIdx);
        _uiMid.labHasNum.title = count.ToString();
        _uiMid.labHasNum.icon = _itemMeta.IconId;
        // The upper bound is the owned count capped by MaxExtraTimes, but never below 1. With 5
        // owned and a cap of 3 the bound is 3; with none owned it is 1.
        _comNumControl.SetRange(System.Math.Min(count == 0 ? 1 : count, Singleton<DungeonModel>.Instance.MaxExtraTimes), 1, 1, false);
        // TypeValue holds the dungeon id the ticket applies to, parsed as an int.
        var curTimes = Singleton<DungeonModel>.Instance.GetExtraDungeonTime(int.Parse(_itemMeta.TypeValue));
        _uiMid.txtTimes.text = LanguageManager.GetFormat("DungeonDetail_14", curTimes, Singleton<DungeonModel>.Instance.MaxExtraTimes);
        if (count <= 0)
        {
            // With no item data, confirming shows an error tip instead of using anything.
            _itemData = null;
            return;
        }

        _itemData = Singleton<ItemModel>.Instance.GetItemDataByItemId(_itemMeta.ItemIdx);
    }

    public override void OnClickMask()
    {
        Hide();
    }
}
