/*
 * Shows the player's fragment items in a grid, filtered by two inputs: the position type chosen on
 * the ctrlType controller and a level tab picked from listTab. The third position-type button only
 * appears when the accessory function is open. Each change of either input, and each tidy-package
 * event, reruns UpdteItems. UpdteItems fetches the list from FragmentInlayModel and stores it in
 * _listItemPropertyDatas, and the item renderer and click handler read that list by index. The
 * clear-up button asks the server to tidy the package, throttled by a five-second cooldown on
 * server time.
 */
using FairyGUI;
using Proto;
using System.Collections.Generic;
using Game;

public class FragmentInlayBagSubView : UISubViewBase
{
    MidFragmentInlayBagSubView _uiMid;
    /// <summary>
    /// Index into _itemTypeDatas, not a level; OnShow resets it to 0 so each opening starts on the
    /// first tab.
    /// </summary>
    int _selectedIndex = 0;
    List<ItemTypeData> _itemTypeDatas;
    /// <summary>
    /// Result of the last UpdteItems fetch; the renderer and click handler index into it, so it is
    /// refreshed before listItem.numItems is set.
    /// </summary>
    List<ItemPropertyData> _listItemPropertyDatas;
    /// <summary>
    /// One level tab: Level is passed to the model as the filter, and LevelNameKey is kept
    /// alongside it, though the tab renderer rebuilds its text from Level.
    /// </summary>
    public readonly struct ItemTypeData
    {
        public string LevelNameKey { get; }
        public int Level { get; }

        public ItemTypeData(int level, string key)
        {
            Level = level;
            LevelNameKey = key;
        }
    }

    /// <summary>
    /// Server time before which clear-up is refused; starting at double.MinValue lets the first
    /// click through.
    /// </summary>
    double _lastClearUpTime = double.MinValue;

    public override void OnInitUIMid()
    {
        _uiMid = new MidFragmentInlayBagSubView(view);
    }

    public override void OnCreate(object obj = null)
    {
        _uiMid.btnEquipPosType_0.GetChild("title").asTextField.text = LanguageManager.Get("FragmentInlayLevel_0");
        _uiMid.btnEquipPosType_0.GetChild("titleDown").asTextField.text = LanguageManager.Get("FragmentInlayLevel_0");
        _uiMid.btnEquipPosType_1.GetChild("title").asTextField.text = LanguageManager.Get("equip_tips_1");
        _uiMid.btnEquipPosType_1.GetChild("titleDown").asTextField.text = LanguageManager.Get("equip_tips_1");
        _uiMid.btnEquipPosType_2.GetChild("title").asTextField.text = LanguageManager.Get("FragmentInlayText_43");
        _uiMid.btnEquipPosType_2.GetChild("titleDown").asTextField.text = LanguageManager.Get("FragmentInlayText_43");

        _uiMid.listTab.itemRenderer = OnListTabRenderer;
        _uiMid.listTab.onClickItem.Set(OnClickListTabItem);

        _uiMid.listItem.itemRenderer = OnListItemRenderer;
        _uiMid.listItem.onClickItem.Set(OnClikcListItem);

        _uiMid.btnClearUp.onClick.Set(OnClickBtnClearUp);

        _uiMid.ctrlType.onChanged.Set(OnCtrlTypeChanged);
        _uiMid.ctrlType.SetSelectedIndex(0);

        // Tab order maps index to level: index 0 holds level 0, then index 1 holds level 6 down to
        // index 6 holding level 1, so _selectedIndex 2 fetches level 5.
        _itemTypeDatas = new List<ItemTypeData>()
        {
            new ItemTypeData(0, "FragmentInlayLevel_0"),
            new ItemTypeData(6, "FragmentInlayLevel_6"),
            new ItemTypeData(5, "FragmentInlayLevel_5"),
            new ItemTypeData(4, "FragmentInlayLevel_4"),
            new ItemTypeData(3, "FragmentInlayLevel_3"),
            new ItemTypeData(2, "FragmentInlayLevel_2"),
            new ItemTypeData(1, "FragmentInlayLevel_1"),
        };
    }

    protected void OnClickBtnClearUp(EventContext context)
    {
        // Cooldown check: a click at server time 100 sets the limit to 105, and any click before
        // 105 only shows a tip without sending.
        if (_lastClearUpTime > TimeManager.Instance.ServerTimeSecDouble)
        {
            ToolManager.Instance.ShowTipLineByLanguageId("FragmentInlayText_41");
            return;
        }
        _lastClearUpTime = TimeManager.Instance.ServerTimeSecDouble + 5;
        FragmentInlayModule.Instance.SendTidyFragmentPkg();
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.OnFragmentInlayBagTidyPkg, OnFragmentInlayBagTidyPkg);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnFragmentInlayBagTidyPkg, OnFragmentInlayBagTidyPkg);
    }

    public override void OnShow(object obj = null)
    {
        // When the accessory function is locked, move off the third position type before hiding
        // its button, so the list is not left showing a hidden type.
        if (FunOpenManager.Instance.CheckFunOpen(EnumFunctionId.FragmentInlayAccessory))
        {
            _uiMid.btnEquipPosType_2.visible = true;
        }
        else
        {
            if (_uiMid.ctrlType.selectedIndex == 2)
            {
                _uiMid.ctrlType.SetSelectedIndex(0);
            }
            _uiMid.btnEquipPosType_2.visible = false;
        }
        _selectedIndex = 0;
        _uiMid.ctrlType.SetSelectedIndex((int)GetPosType());
        InitView();
    }

    public override void OnEnable()
    {
    }

    public override void OnHide()
    {
    }

    public override void OnDisable()
    {
    }

    void OnFragmentInlayBagTidyPkg(object obj)
    {
        // Refetch so the grid matches the tidied package.
        UpdteItems();
    }

    void OnClickListTabItem(EventContext context)
    {
        // Clicking the tab that is already selected does not refetch.
        if (_selectedIndex == _uiMid.listTab.selectedIndex)
        {
            return;
        }
        _selectedIndex = _uiMid.listTab.selectedIndex;
        UpdteItems();
    }

    void OnClikcListItem(EventContext context)
    {
        // The index was stored on the cell by OnListItemRenderer, so it is the position in
        // _listItemPropertyDatas from the last fetch.
        int index = (int)((context.data as GComponent).data);
        ItemPropertyData data = _listItemPropertyDatas[index];
        if (data != null)
        {
            ToolManager.Instance.ShowItemTip(data, ItemEquipTipSource.Bag);
        }
    }
    private void OnCtrlTypeChanged(EventContext context)
    {
        UpdteItems();
    }

    void InitView()
    {
        _uiMid.listTab.numItems = _itemTypeDatas.Count;
        _uiMid.listTab.selectedIndex = _selectedIndex;
        UpdteItems();
    }

    void UpdteItems()
    {
        ItemTypeData selectedData = _itemTypeDatas[_selectedIndex];
        _listItemPropertyDatas = FragmentInlayModel.Instance.GetItemPropertyDatas((FragmentInlayModel.PosType)_uiMid.ctrlType.selectedIndex, 0, selectedData.Level);
        // On an empty result listItem keeps its previous numItems but is hidden behind the
        // no-items text.
        if (_listItemPropertyDatas.Count > 0)
        {
            _uiMid.listItem.numItems = _listItemPropertyDatas.Count;
            _uiMid.listItem.visible = true;
            _uiMid.textNoItems.visible = false;

        }
        else
        {
            _uiMid.listItem.visible = false;
            _uiMid.textNoItems.visible = true;
        }
    }

    void OnListTabRenderer(int index, GObject item)
    {
        ItemTypeData data = _itemTypeDatas[index];
        GComponent com = item as GComponent;
        var titleText = com.GetChild("title").asTextField;
        var titleDownText = com.GetChild("titleDown").asTextField;
        // The key is rebuilt from Level, e.g. level 6 becomes FragmentInlayLevel_6.
        titleText.text = LanguageManager.Get(string.Format("FragmentInlayLevel_{0}", data.Level));
        titleDownText.text = LanguageManager.Get(string.Format("FragmentInlayLevel_{0}", data.Level));
    }

    void OnListItemRenderer(int index, GObject item)
    {
        // Store the index on the cell so OnClikcListItem can read it back.
        item.asCom.data = index;
        ItemPropertyData data = _listItemPropertyDatas[index];
        (item as CommonItemCom).SetData(data, true, true);
    }

    FragmentInlayModel.PosType GetPosType()
    {
        return (FragmentInlayModel.PosType)_uiMid.ctrlType.selectedIndex;
    }
}
