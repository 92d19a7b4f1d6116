/*
 * Panel for choosing how many time items to spend speeding up the boxes of one treasure type, and
 * for sending that choice to TreasureBoxModule. OnShow receives the box type. It sets the
 * selector's range from GetUseMaxCount and sets the default from the loading boxes. The number
 * control, the min button and the max button all write currentCount and then call UpdateTipsText.
 * UpdateTipsText shows the total seconds as hours, minutes or seconds. OK sends a Speed request
 * with the time item's ObjId and the count, then hides the panel.
 */
using System;
using FairyGUI;
using NetCmd;
using UnityEngine;

public class TreasureBoxSpeedView : UIPanelBase
{
    private MidTreasureBoxSpeedView _uiMid;
    private CommonNumberControlCom _comNumControl;
    /// <summary>
    /// Number of time items to spend. Every setter below keeps it equal to _comNumControl.value,
    /// and OnClickOkBtn reads it.
    /// </summary>
    private int currentCount = 1;
    private int hasMaxCount; //背包中剩余最大数量
    /// <summary>
    /// Replaced by the int passed to OnShow, so this default only holds before the first show.
    /// </summary>
    private int boxType = EnumTreasureType.Material;
    private ItemMeta speedMeta;
    private TreasureWorkshopMeta meta;

    public override void OnInitUIMid()
    {
        _uiMid = new MidTreasureBoxSpeedView(view);
    }
    #region 继承方法
    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        _uiMid.btnMin.onClick.Set(OnClickMinBtn);
        _uiMid.btnMax.onClick.Set(OnClickMaxBtn);
        _uiMid.btnCancel.onClick.Set(Hide);
        _uiMid.btnOk.onClick.Set(OnClickOkBtn);
        // TypeValue of this item is parsed as the seconds one item removes. UpdateTipsText, OnShow
        // and GetUseMaxCount all depend on it, so OnCreate must run before OnShow.
        speedMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB,TreasureBoxModule.TimeItem,true) as ItemMeta;
        _comNumControl = new CommonNumberControlCom(_uiMid.numControll, OnNumChange,true, true, true);
        // OnShow calls SetRange again with hasMaxCount in place of 99, so this range only applies
        // until the first show.
        _comNumControl.SetRange(99, 1, 1);
        view.Center();
    }

    /// <summary>
    /// Callback from the number control, so typed or stepped values reach currentCount and the tip
    /// text.
    /// </summary>
    private void OnNumChange(int obj)
    {
        currentCount = obj;
        UpdateTipsText();
    }

    private void OnClickOkBtn(EventContext context)
    {
        // Returns early unless CheckItemCount reports at least one time item.
        if (!Singleton<ItemModel>.Instance.CheckItemCount(TreasureBoxModule.TimeItem, 1, true))
            return;
        ItemPropertyData item = Singleton<ItemModel>.Instance.GetItemDataByItemId(TreasureBoxModule.TimeItem);
        // Passes 0 as the box id and the box type as the last argument, along with the time item's
        // ObjId and currentCount.
        Singleton<TreasureBoxModule>.Instance.ReqTreasureWorkShopOpt(EnumTreasorOp.Speed, 0,(int)item.ObjId,currentCount,boxType);
        Hide();
    }

    private void OnClickMaxBtn(EventContext context)
    {
        // Jumps to the cap computed in OnShow and writes it to the control as well, so the display
        // matches currentCount.
        currentCount = hasMaxCount;
        _comNumControl.value = currentCount;
        UpdateTipsText();
    }

    private void OnClickMinBtn(EventContext context)
    {
        currentCount = 1;
        _comNumControl.value = currentCount;
        UpdateTipsText();
    }

    private void UpdateTipsText()
    {
        // Total seconds removed: for example, 3 items with a TypeValue of 600 give 1800.
        int totalTime = currentCount * int.Parse(speedMeta.TypeValue);
        string info = "";
        // Adds totalTime to a zero-based DateTime so the minute part can be read. For example,
        // 5400 s gives hour = 1 from integer division and start.Minute = 30.
        DateTime start = new DateTime(1970, 1, 1).AddSeconds(totalTime);
        // Exactly 3600 falls into the minutes branch and exactly 60 into the seconds branch. A
        // totalTime of 0 or less leaves info empty.
        if (totalTime > 3600)
        {
            int hour = totalTime / 3600;
            info = String.Format(LanguageManager.Get("TreasureBox_Tips23"),hour, start.Minute);
        }
        else if (totalTime > 60 && totalTime <= 3600)
        {
            int minutes = totalTime / 60;
            info = String.Format(LanguageManager.Get("TreasureBox_Tips16"), minutes);
        }
        else if (totalTime > 0 && totalTime <= 60)
        {
            info = String.Format(LanguageManager.Get("TreasureBox_Tips17"), totalTime);
        }

        // Format arguments are the count, the time item's icon id and the duration text.
        _uiMid.tipsText.text = String.Format(LanguageManager.Get("TreasureBox_Tips22"), currentCount,speedMeta.IconId,info);
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        // obj must be a boxed int; null or any other type makes this unboxing throw.
        boxType = (int)obj;
        // boxType must be assigned first because GetUseMaxCount reads it.
        hasMaxCount = GetUseMaxCount();
        _comNumControl.SetRange(hasMaxCount,1 , 1);
        int resultTotalCount = 0;
        var collection = Singleton<TreasureBoxModule>.Instance.GetBoxListData(boxType);
        // The default only sums boxes in LoadState, while the cap also counts Open boxes. Each box
        // adds its duration divided by the seconds per item, truncated: 1000 s at 300 s per item
        // adds 3.
        for (int i = 0; i < collection.Count; i++)
        {
            TreasureWorkshopInfo info = collection[i];
            if (Singleton<TreasureBoxModule>.Instance.GetBoxState(boxType, i) == TreasurState.LoadState)
            {
                // The box item's TypeValue is comma separated, and its second field is the
                // duration in seconds.
                int dropTime = int.Parse(((ItemMeta)Singleton<DaoManager>.Instance.Query(DBName.ItemDB, info.ItemId, true)).TypeValue.Split(",")[1]);
                int oneSpeedTime = int.Parse(speedMeta.TypeValue);
                resultTotalCount += dropTime / oneSpeedTime;
            }
        }

        // With no loading time to cover, the selection falls back to one item.
        if (resultTotalCount == 0)
        {
            currentCount = 1;
            _comNumControl.value = 1;
            return;
        }
        currentCount = resultTotalCount;
        _comNumControl.value = resultTotalCount;
    }

    /// <summary>
    /// 得到背包中获得的最大数量
    /// </summary>
    /// <returns></returns>
    public int GetUseMaxCount()
    {
        int resultTotalCount = 0;
        var collection = Singleton<TreasureBoxModule>.Instance.GetBoxListData(boxType);
        for (int i = 0; i < collection.Count; i++)
        {
            TreasureWorkshopInfo info = collection[i];
            int state = Singleton<TreasureBoxModule>.Instance.GetBoxState(boxType, i);
            // Both loading and Open boxes count toward the cap.
            if (state == TreasurState.LoadState || state == TreasurState.Open)
            {
                int dropTime = int.Parse(((ItemMeta)Singleton<DaoManager>.Instance.Query(DBName.ItemDB, info.ItemId, true)).TypeValue.Split(",")[1]);
                int oneSpeedTime = int.Parse(speedMeta.TypeValue);
                resultTotalCount += dropTime / oneSpeedTime;
            }
        }

        int byknapsackCount = (int)Singleton<ItemModel>.Instance.GetItemCount(TreasureBoxModule.TimeItem);
        // Capped by the bag: needing 7 items while holding 4 returns 4.
        if (resultTotalCount > byknapsackCount)
        {
            resultTotalCount = byknapsackCount;
        }

        // Returns at least 1, matching the selector's minimum of 1, for example when the bag is
        // empty.
        if (resultTotalCount == 0)
        {
            resultTotalCount++;
        }
        return resultTotalCount;
    }
    #endregion
}
