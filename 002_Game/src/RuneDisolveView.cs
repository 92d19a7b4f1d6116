/*
 * Lets the player pick runes of one quality from a left list, choose how many of each to break
 * down, preview the resulting items in a right list, and send a split request. RefreshLeft reloads
 * the runes for _mSelectQuality and empties the record of rendered rows, and rendering refills it.
 * RefreshRight then rebuilds the picked runes and counts from rows whose "n9" image is visible, so
 * that image's visibility is the selection state. A count comes from mSelectDict, which the number
 * picker fills, or is the full stock when putting all.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

public class RuneDisolveView : UIPanelBase
{
    private MidRuneDisolveView _midUIRuneDisolve;
    /// <summary>
    /// Quality filter passed to GetRuneDataByQuality: 0 from the All button, 1 to 4 from the White,
    /// Blue, Purple and Gold buttons.
    /// </summary>
    private int _mSelectQuality;
    private List<ItemPropertyData> propertyDatas;
    private CommmonBgCom commmonBgCom;
    /// <summary>
    /// Set by the put-all button and read by the next RefreshRight, which then clears it, so
    /// full-stock counts apply to that one rebuild only.
    /// </summary>
    private bool isPutAll;
    /// <summary>
    /// mSelectItems and mSelectCount are parallel lists rebuilt by RefreshRight: entry i of each
    /// gives a rune and its count to split, and the right list and the split request index them the
    /// same way.
    /// </summary>
    private List<ItemPropertyData> mSelectItems = new List<ItemPropertyData>();
    /// <summary>
    /// Row components of the left list, appended as rows render and emptied on each RefreshLeft;
    /// each row's data holds its index into propertyDatas.
    /// </summary>
    private List<GComponent> mDisolveItems = new List<GComponent>();
    /// <summary>
    /// Count chosen in the number picker, keyed by the row's index in propertyDatas rather than by
    /// rune.
    /// </summary>
    private Dictionary<int,int> mSelectDict = new Dictionary<int, int>();
    private List<int> mSelectCount = new List<int>();
    
    
    public override void OnInitUIMid()
    {
        _midUIRuneDisolve = new MidRuneDisolveView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        commmonBgCom = view.GetChild("bgCom") as CommmonBgCom;
        commmonBgCom.Init(this, "");
        InitAllUI();
    }

    private void InitAllUI()
    {
        InitLeft();
        InitRight();
    }

    private void RefreshAll()
    {
        RefreshLeft();
        RefreshRight();
    }

    private void RefreshLeft()
    {
        // Setting numItems below makes FairyGUI call OnRenderDisolveItem for the rows, which
        // refills this list.
        mDisolveItems.Clear();
        propertyDatas = Singleton<RuneModel>.Instance.GetRuneDataByQuality(_mSelectQuality);
        _midUIRuneDisolve.DisolveList.numItems = propertyDatas.Count;
    }

    private void RefreshRight()
    {
        mSelectItems.Clear();
        mSelectCount.Clear();
        // A row counts as picked when its n9 image is visible. For example, a rune at index 2 with
        // 10 in stock and 3 chosen in the picker gives mSelectDict[2] = 3, so 3 is added here.
        for (int i = 0; i < mDisolveItems.Count; i++)
        {
            if (mDisolveItems[i].GetChild("n9").asImage.visible)
            {
                mSelectItems.Add(propertyDatas[(int)mDisolveItems[i].data]);
                // With put-all every picked rune uses its whole stock; otherwise the picker's
                // count wins, with whole stock as the fallback for rows marked without one.
                if (isPutAll)
                {
                    mSelectCount.Add(propertyDatas[(int)mDisolveItems[i].data].GetItemCount());
                }
                else
                {
                    if (mSelectDict.ContainsKey((int)mDisolveItems[i].data))
                    {
                        mSelectCount.Add(mSelectDict[(int)mDisolveItems[i].data]);
                    }
                    else
                    {
                        mSelectCount.Add(propertyDatas[(int)mDisolveItems[i].data].GetItemCount());
                    }
                }
            }
        }

        isPutAll = false;
            
        // Resizing the right list re-renders it through OnRenderItem, which reads mSelectItems and
        // mSelectCount, so both must already be rebuilt.
        _midUIRuneDisolve.GetList.numItems = mSelectItems.Count;
    }

    private void InitLeft()
    {
        _midUIRuneDisolve.btnAll.onClick.Add(() =>
        {
            // The quality is set before OnClickColorBtn because that method's refresh reloads the
            // list using _mSelectQuality.
            _mSelectQuality = 0;
            OnClickColorBtn(0);

        });
        _midUIRuneDisolve.btnWhite.onClick.Add(() =>
        {
            _mSelectQuality = 1;
            OnClickColorBtn(1);

        });
        _midUIRuneDisolve.btnBlue.onClick.Add(() =>
        {
            _mSelectQuality = 2;
            OnClickColorBtn(2);

        });
        _midUIRuneDisolve.btnPurple.onClick.Add(() =>
        {
            _mSelectQuality = 3;
            OnClickColorBtn(3);

        });
        _midUIRuneDisolve.btnGold.onClick.Add(() =>
        {
            _mSelectQuality = 4;
            OnClickColorBtn(4);
        });
        _midUIRuneDisolve.DisolveList.itemRenderer = OnRenderDisolveItem;
        _midUIRuneDisolve.DisolveList.onClickItem.Add(OnClickDisolveItem);
        
    }

    private void InitRight()
    {
        _midUIRuneDisolve.btnPutAll.onClick.Set(OnClickPutAllBtn);
        _midUIRuneDisolve.btnDisolve.onClick.Set(OnClickDisolve);
        _midUIRuneDisolve.GetList.itemRenderer = OnRenderItem;
        _midUIRuneDisolve.GetList.onClickItem.Add(OnClickItem);
    }

    private void OnClickDisolveItem(EventContext context)
    {
        GComponent rootCom = context.data as GComponent;
        int index = (int)rootCom.data;
        GImage selectImg = rootCom.GetChild("n9").asImage;
        // An unmarked row opens a number picker capped at the rune's stock. The row is marked and
        // both lists refresh only when the picker calls back with a number.
        if (!selectImg.visible)
        {
            Singleton<ToolManager>.Instance.ShowNumSelectByMaxNum(propertyDatas[index].GetItemCount(),(curNum =>
            {
                if (mSelectDict.ContainsKey(index))
                {
                    mSelectDict[index] = curNum;
                }
                else
                {
                    mSelectDict.Add(index,curNum);
                }

                selectImg.visible = true;
                RefreshAll();
            }));
            // The callback runs later, so returning here keeps the unmark code below from hiding
            // the image straight away.
            return;
        }

        // Marked rune: unmark it. Its picked count stays in mSelectDict until the rune is picked
        // again or the list changes.
        selectImg.visible = false;
        RefreshAll();
    }

    private void OnClickItem(EventContext context)
    {
        int index = (int)((GObject)context.data).data;
        GameData gameData = new GameData();
        gameData["Id"] = mSelectItems[index].GetItemId();
        gameData["Level"] = 1;
        // The rune's level-1 RuneUpLvDB row holds Decompose in the form "itemId:perRune". The part
        // before the colon is the item shown in the preview tip.
        string[] split = (Singleton<DaoManager>.Instance.Query(DBName.RuneUpLvDB, gameData) as RuneUpLvMeta)?.
            Decompose.Split(":");
        int itemId = int.Parse(split[0]);
        
        Singleton<ToolManager>.Instance.ShowItemTip(itemId,
            null,
            ItemEquipTipSource.Preview,
            true);
    }

    private void OnRenderItem(int index, GObject item)
    {
        GComponent rootCom = item.asCom;
        GameData gameData = new GameData();
        gameData["Id"] = mSelectItems[index].GetItemId();
        gameData["Level"] = 1;
        string[] split = (Singleton<DaoManager>.Instance.Query(DBName.RuneUpLvDB, gameData) as RuneUpLvMeta)?.
            Decompose.Split(":");
        int itemId = int.Parse(split[0]);
        // The preview count is the picked count times perRune; for example, Decompose "5001:3"
        // with 4 runes picked shows item 5001 with a count of 12.
        int itemCount = mSelectCount[index] * int.Parse(split[1]);
        (rootCom.GetChild("itemCom") as CommonItemCom).SetData(itemId);
        GTextField nameText = rootCom.GetChild("name") as GTextField;
        GTextField countText = rootCom.GetChild("count") as GTextField;
        ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta;
        nameText.text = string.Format(LanguageManager.Get("RuneDisolveGetName"), itemMeta!.Name);
        countText.text = string.Format(LanguageManager.Get("RuneDisolveCountName"), itemCount);
        // Stores the index so that OnClickItem can find the same entry in mSelectItems.
        item.data = index;
    }
    
    private void OnRenderDisolveItem(int index, GObject item)
    {
       GComponent rootCom = item.asCom;
       // This index is what RefreshRight and OnClickDisolveItem read back to reach propertyDatas.
       rootCom.data = index;
       (rootCom.GetChild("name").asTextField).text = propertyDatas[index].GetItemMeta().Name;
       (rootCom.GetChild("num").asTextField).text =  propertyDatas[index].GetItemCount().ToString();
       // A new RuneIcon wraps the row's icon on every render, with slot position 0. The overload
       // that takes property data also fills in the stock count.
       RuneIcon runeIcon = new RuneIcon(rootCom.GetChild("RuneIcon").asCom, 0);
       runeIcon.SetData(propertyDatas[index].GetItemId(),propertyDatas[index].GetRuneLevel(),(int)propertyDatas[index].GetBound(),propertyDatas[index]);
       mDisolveItems.Add(rootCom);
    }

    private void OnClickPutAllBtn()
    {
        // Marks every rendered row and flags that this rebuild uses full stock, overriding counts
        // from the picker.
        isPutAll = true;
        for (int i = 0; i < mDisolveItems.Count; i++)
        {
            mDisolveItems[i].GetChild("n9").asImage.visible = true;
        }
        RefreshAll();
    }

    private void OnClickDisolve()
    {
        // Builds one split unit per picked rune, pairing its ObjId with the count at the same
        // index in mSelectCount.
        List<NetCmd.RuneSplitUnit> splitUnits = new List<NetCmd.RuneSplitUnit>();
        for (int i = 0; i < mSelectItems.Count; i++)
        {
            NetCmd.RuneSplitUnit unit = new NetCmd.RuneSplitUnit();
            unit.Obj = mSelectItems[i].ObjId;
            unit.Num = mSelectCount[i];
            splitUnits.Add(unit);
        }
        Singleton<RuneModule>.Instance.ReqRuneSplit(splitUnits);
    }

    private void OnClickColorBtn(int option)
    {
        // A new quality changes which rune each row index means, so marks and index-keyed counts
        // are dropped before reloading.
        for (int i = 0; i < mDisolveItems.Count; i++)
        {
            mDisolveItems[i].GetChild("n9").asImage.visible = false;
        }
        mSelectDict.Clear();
        RefreshAll();
    }
        
    public override void OnShow(int pageIdx, object obj = null)
    {
        UpdateUI();
    }

    public void UpdateUI(object obj=null)
    {
        RefreshAll();
    }

    public void OnRuneOp(object obj = null)
    {
        // Handles the RuneOp UI event the same way as a quality button: it clears every mark and
        // picked count, then reloads both lists through UpdateUI.
        for (int i = 0; i < mDisolveItems.Count; i++)
        {
            mDisolveItems[i].GetChild("n9").asImage.visible = false;
        }
        mSelectDict.Clear();
        UpdateUI();
    }

    
    
    public override void OnAddUIListener()
    {
        // Registered here and removed in OnRemoveUIListener with the same handler, so the pair
        // must stay matched.
        AddListener(UIEventType.RuneOp,OnRuneOp);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.RuneOp,OnRuneOp);
    }
}
