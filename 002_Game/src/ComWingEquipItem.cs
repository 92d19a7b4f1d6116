/*
 * A FairyGUI button that shows one wing equipment slot. ConstructFromXML binds its child loaders,
 * text and controllers once. SetData then stores an item and a tip source and calls UpdateUI,
 * which fills the frame, background, icon, stars and grade icon. SetPromote compares the item's
 * score with the equipment worn in the same position, but only for the Bag source. A click opens a
 * tip for the stored item, and SetEquipName switches the slot to its named, empty look.
 */
using FairyGUI;
using FairyGUI.Utils;

public class ComWingEquipItem : GButton
{
    public const string URL = "ui://Wing/comWingEquipItem";

    private Controller _ctPromote;
    private Controller _ctEquiped;
    private GTextField _equipName;
    private Controller _ctEmpty;
    private GLoader _loaderQuality;
    private GLoader _loaderIcon;
    private GLoader _levelIcon;
    private GLoader _quality;

    private ItemPropertyData _itemData;
    private WingComStars _comStars;

    private ItemEquipTipSource _tipsSource;

    /// <summary>
    /// Every field is looked up here by child or controller name, so no setter may run before
    /// FairyGUI has built the component. onClick.Set replaces any earlier click handler instead of
    /// adding another.
    /// </summary>
    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);
        _ctPromote = GetController("ctPromote");
        _loaderQuality = GetChild("loaderQuality").asLoader;
        _loaderIcon = GetChild("loaderIcon").asLoader;
        _quality = GetChild("quality").asLoader;
        _levelIcon = GetChild("levelIcon").asLoader;
        _equipName = GetChild("equipName").asTextField;
        _comStars = new WingComStars(GetChild("comWingStars").asCom);
        _ctEquiped = GetController("ctEquiped");
        _ctEmpty = GetController("ctEmpty");
        onClick.Set(OnClickTips);
    }

    /// <summary>
    /// Does nothing after Clear or a null SetData, because _itemData is null then.
    /// </summary>
    private void OnClickTips()
    {
        if (_itemData != null)
        {
            Singleton<ToolManager>.Instance.ShowItemTip(_itemData, _tipsSource);
        }
    }

    /// <summary>
    /// Only the data and the name text are reset; the loaders, stars and controllers keep their
    /// last state.
    /// </summary>
    public void Clear()
    {
        _itemData = null;
        _equipName.text = "";
    }

    public void RemoveOnClick()
    {
        onClick.Remove(OnClickTips);
    }


    /// <summary>
    /// A null item clears the slot and returns early, so _tipsSource keeps its previous value.
    /// hasData true selects ctEquiped index 1.
    /// </summary>
    public void SetData(ItemPropertyData itemData, ItemEquipTipSource tipsSource = ItemEquipTipSource.Preview, bool showLock = true)
    {
        if (itemData == null)
        {
            Clear();
            return;
        }

        _itemData = itemData;
        _tipsSource = tipsSource;
        UpdateUI();
        SetEmpty(true);
    }

    public void UpdateUI()
    {
        var equip = _itemData.GetEquipMeta();
        var item = _itemData.GetItemMeta();
        _loaderQuality.url = Singleton<UIHelper>.Instance.GetWingEquipQualityFrameUrl(item.Quality);
        _quality.url = Singleton<UIHelper>.Instance.GetEquipBgByTier(item.Quality);
        _loaderIcon.url = item.IconId;
        _comStars.Refresh(equip.StarLevel);
        _levelIcon.url = Singleton<UIHelper>.Instance.GetRuneLevelIcon(equip.Grade);
        SetPromote();
    }

    public void SetEmpty(bool hasData)
    {
        _ctEquiped.selectedIndex = hasData ? 1 : 0;
    }

    /// <summary>
    /// Example: a bag item scoring 500 against a worn piece scoring 450 selects index 1. With
    /// nothing worn in that EquipPos the worn score counts as 0, and equal scores give 0.
    /// </summary>
    public void SetPromote()
    {
        if (_tipsSource != ItemEquipTipSource.Bag)
        {
            _ctPromote.selectedIndex = 0;
            return;
        }

        var currScore = _itemData.GetEquipScore();
        var wearEquip = Singleton<WingModel>.Instance.GetWingEquipData((int)_itemData.GetEquipMeta().EquipPos);
        var wearScore = wearEquip != null ? wearEquip.GetEquipScore() : 0;
        _ctPromote.selectedIndex = wearScore < currScore ? 1 : 0;
    }

    /// <summary>
    /// uiPos is 1-based: uiPos 1 selects ctEmpty index 0. equipPos 3 reads the language key
    /// EquipPos_3.
    /// </summary>
    public void SetEquipName(int equipPos, int uiPos)
    {
        SetEmpty(false);

        _equipName.text = LanguageManager.Get(string.Format("EquipPos_{0}", equipPos));
        _ctEmpty.selectedIndex = uiPos - 1;
    }

    public ItemPropertyData GetItemData()
    {
        return _itemData;
    }
}
