/*
 * Builds the quick-use item page: a scroll list of three category sections filled with bag items
 * grouped by fast-use type, plus five bottom quick slots. To assign an item, the player
 * long-presses it in a section, drags a floating copy, and releases over a slot. Touch handlers on
 * the whole view keep the pointer in touchPosition. The long press picks dragItemData by
 * hit-testing section cells. Touch end hit-tests the slots and stores the item's unique id in
 * AutoAttackModel. Each filled slot shows a remove button that stores 0 to clear it. Section
 * components are collected as the list renders them.
 */
using UnityEngine;
using FairyGUI;
using System.Collections.Generic;

public class AutoAttackQuickSubView : UISubViewBase
{
    /// <summary>
    /// These two values size each section as titleHeight plus one cellHeight per line of items.
    /// </summary>
    int titleHeight = 63;
    int cellHeight = 112;

    Vector2 touchPosition;
    private ItemPropertyData dragItemData;
    private CommonItemCom    dragItem;
    private GList ScrollView;
    List<CommonItemCom>  quickItemList;
    List<GLoader> quickItemRemoveList;

    private Dictionary<EnumFastUse, List<ItemPropertyData>> ItemKindDataList;
    private List<GComponent> ItemKindList;

    public override void OnCreate(object obj = null)
    {
        ScrollView = view.GetChild("ScrollView").asList;
        ItemKindList = new List<GComponent>();
        quickItemList = new List<CommonItemCom>();
        // Slots are named quickItem1 to quickItem5 but stored from index 0, so list index i is the
        // slot index passed to the model.
        for (int i = 1; i < 6; i++)
        {
            quickItemList.Add(view.GetChild(string.Format("quickItem{0}", i)) as CommonItemCom);
        }
        
        quickItemRemoveList = new List<GLoader>();
        for (int i = 1; i < 6; i++)
        {
            quickItemRemoveList.Add(view.GetChild(string.Format("btnReMoveItem{0}", i)).asLoader);
        }

        ScrollView.itemRenderer = OnItemKindRender;
        // Rendering three entries runs OnItemKindRender, which fills ItemKindList; UpdateUI and
        // the hit tests walk that list.
        ScrollView.numItems = 3;
        
        // Set replaces any earlier handler, and the handlers sit on the whole view so dragging
        // works across sections and slots.
        view.onTouchBegin.Set(OnTouchBegin);
        view.onTouchMove.Set(OnTouchMove);
        view.onTouchEnd.Set(OnTouchEnd);

        // The press triggers after 0.1 seconds on the scroll list; its handler uses the position
        // tracked by the view's touch handlers.
        LongPressGesture lpg = new LongPressGesture(ScrollView);
        lpg.trigger = 0.1f;
        lpg.onAction.Add(OnLongPressItem);
    }

    private void OnItemKindRender(int index, GObject item)
    {
        GComponent com   = item as GComponent;
        // Kinds are 1-based: index 0 reads the text key AutoAttack_Kind_1.
        int        kind  = index + 1;
        com.GetChild("n0").asLabel.title = LanguageManager.Get($"AutoAttack_Kind_{kind}");
        ItemKindList.Add(com);
    }

    public override void OnShow(int pageType, object obj)
    {
        UpdateUI();
    }

    public void UpdateUI(object parm = null)
    {
        ItemKindDataList = Singleton<ItemModel>.Instance.GetItemDatasByUseType();
        for (int i = 0; i < ItemKindList.Count; i++)
        {
            GComponent kindView = ItemKindList[i];
            // Section i reads the EnumFastUse value i + 1, the same offset used when rendering; a
            // missing key throws.
            var        kindItems     = ItemKindDataList[(EnumFastUse)i + 1];

            // Eleven items fit on a line. For example, 23 items give ceil(2.09) = 3 lines and a
            // height of 63 + 3 × 112 = 399, while 0 items leave just the 63 title.
            int      lineCount = Mathf.CeilToInt(kindItems.Count / 11f);
            kindView.height = titleHeight + lineCount * cellHeight;

            GList itemScrollView = kindView.GetChild("list").asList;
            // Cells go back to the pool before refilling, so cell j matches kindItems[j], which
            // the long-press lookup relies on.
            itemScrollView.RemoveChildrenToPool();
            for (int j = 0; j < kindItems.Count; j++)
            {
                CommonItemCom itemCom = itemScrollView.AddItemFromPool() as CommonItemCom;
                kindItems[j].GetItemMeta();
                itemCom.data = kindItems[j];
                itemCom.SetData(kindItems[j]);
            }

            itemScrollView.ResizeToFit();
        }

        UpdateBottomItems();
    }

    private void UpdateBottomItems()
    {
        for (int i = 0; i < quickItemList.Count; i++)
        {
            // A per-iteration copy of i is needed, because the lambda below captures it and the
            // for variable is shared across iterations.
            int index = i;
            CommonItemCom itemCom                            = quickItemList[index];
            var           data                               = Singleton<AutoAttackModel>.Instance.GetUseItemData(i);
            
            // Each slot starts in the empty add state and switches to showing its item only when
            // Item2 is not null.
            itemCom.SetAdd(true);
            quickItemRemoveList[index].visible = false;
            if (data.Item2 != null)
            {
                itemCom.SetAdd(false);
                quickItemRemoveList[index].visible = true;
                itemCom.SetData(data.Item2);
                // Set replaces the earlier handler, since this method reruns after every change.
                // Storing 0 clears the slot.
                quickItemRemoveList[index].onClick.Set(() =>
                {
                    Singleton<AutoAttackModel>.Instance.AddQuickItemData(index, 0);
                    UpdateBottomItems();
                });
            }
        }
    }
    

    void OnLongPressItem(EventContext context)
    {
        // Uses the last position from touch begin or move, converted to view coordinates for the
        // hit test.
        Vector2 position = view.GlobalToLocal(touchPosition);
        for (int i = 0; i < ItemKindList.Count; i++)
        {
            GList itemScrollView = ItemKindList[i].GetChild("list").asList;
            for (int j = 0; j < itemScrollView.numChildren; j++)
            {
                GObject itemCom = itemScrollView.GetChildAt(j);
                if (Singleton<ToolManager>.Instance.CheckInUIComponent(position, view, itemCom, Vector2.zero))
                {
                    // Cell j of section i maps back to entry j of the matching list, which relies
                    // on UpdateUI's fill order.
                    dragItemData = this.ItemKindDataList[(EnumFastUse)i + 1][j];
                    ShowDragCell();
                    break;
                }
            }

            // dragItemData is reset to null at touch begin, so a non-null value here means a cell
            // was hit and the search can stop.
            if (dragItemData != null)
            {
                break;
            }
        }
    }

    private void ShowDragCell()
    {
        // The floating cell is created once and reused. A centred pivot used as anchor makes SetXY
        // place its centre under the finger.
        if (dragItem == null)
        {
            dragItem = UIPackage.CreateObject("Common", "CommonItemCom") as CommonItemCom;
            view.AddChild(dragItem);
            dragItem.SetPivot(0.5f, 0.5f);
            dragItem.pivotAsAnchor = true;
            dragItem.AddClickShowTip();
        }

        // Scrolling is turned off during a drag so the list does not move; OnTouchEnd turns it
        // back on after a drop.
        ScrollView.scrollPane.touchEffect = false;
        dragItem.visible = true;
        dragItem.Clear();
        dragItem.SetData(dragItemData);
        Vector2 position = view.GlobalToLocal(touchPosition);
        dragItem.SetXY(position.x, position.y);
    }
    
    void OnTouchBegin(EventContext context)
    {
        // Capturing the touch keeps move and end events coming to this view even if the pointer
        // leaves the object it started on.
        context.CaptureTouch();
        touchPosition = new Vector2( context.inputEvent.position.x, context.inputEvent.position.y);
        dragItemData = null;
    }
    
    void OnTouchMove(EventContext context)
    {
        touchPosition = new Vector2( context.inputEvent.position.x, context.inputEvent.position.y);
        // Until the first drag creates the cell there is nothing to move; after that the cell
        // follows the pointer even while hidden.
        if (dragItem == null)
        {
            return;
        }
        Vector2 position = view.GlobalToLocal(touchPosition);
        dragItem.SetXY(position.x, position.y);
    }

    void OnTouchEnd(EventContext context)
    {
        // Without a picked item the touch was not a drag, so the cell is only hidden.
        if (dragItemData == null)
        {
            if (dragItem != null)
            {
                dragItem.visible = false;
            }
            return;
        }
        
        Vector2  pos = new Vector2( context.inputEvent.position.x, context.inputEvent.position.y);
        if (dragItem != null)
        {
            dragItem.visible = false;
            Vector2 position = view.GlobalToLocal(pos);
            // The loop does not stop at the first hit, so every slot under the drop point receives
            // the item.
            for (int i = 0; i < quickItemList.Count; i++)
            {
                CommonItemCom tempCell = quickItemList[i];
                if (Singleton<ToolManager>.Instance.CheckInUIComponent(position, view, tempCell, Vector2.zero))
                {
                    Debug.Log("touch item" + i);
                    RefreshQuickItem(i, dragItemData);
                }
            }
        }

        dragItemData = null;
        ScrollView.scrollPane.touchEffect = true;
    }
    
    private void RefreshQuickItem(int v, ItemPropertyData dragItemData)
    {
        // Looks the item up again by unique id, so only an item still in the bag is stored.
        // Otherwise OnShow(null) is called in place of storing it.
        var item = Singleton<ItemModel>.Instance.GetItemDataByUniqueId(dragItemData.GetUniqueId());
        if (item != null && item.GetUniqueId() == dragItemData.GetUniqueId())
        {
            Singleton<AutoAttackModel>.Instance.AddQuickItemData(v, dragItemData.GetUniqueId());
            UpdateBottomItems();
        }
        else
        {
            OnShow(null);
        }
    }
}
