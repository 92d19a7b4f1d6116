/*
 * Drives one tab of the treasure workshop: a FairyGUI list whose slots each show the state
 * TreasureBoxModule.GetBoxState gives for boxType and the slot index. SetData stores the slot list
 * and sets numItems, which makes the list call OnBoxListItemRender for each slot. The renderer
 * wires clicks, fills the view for that state, starts two per-second timers for a loading slot and
 * sends a claim request for a slot in GetReward. OnClickBoxBtn records selectTabIndex, which the
 * later confirm callbacks use to find their box. The constructor subscribes two UIMgr events that
 * RemoveListeners unsubscribes. DestroyTimer stops the timers and hides loaded effects.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using NetCmd;
using UnityEngine;

/// <summary>
/// 材料区
/// </summary>
public class TreasureBoxTab
{
    public GComponent parent;
    public GList boxList;
    public GTextField nameText;
    public GTextField timeText;
    public GButton speedBtn;
    private GGroup gGroup;
    /// <summary>
    /// Drives OnTimeUpdate, the tab-wide remaining time in timeText. It is recreated each time a
    /// loading slot renders and set to null once the time runs out.
    /// </summary>
    private Timer timer;
    /// <summary>
    /// Drives OnTimeItemUpdate for the loading slot's own progress bar. It is also stopped when the
    /// player confirms cancelling the load.
    /// </summary>
    private Timer timer1;
    public Controller cSelectTab;
    /// <summary>
    /// Index of the last clicked slot. OnFuncOk, OnOpenBoxPos, OnSpeed, SetAutoSelect and the
    /// OpenBoxOk effect read it.
    /// </summary>
    public int selectTabIndex;
    /// <summary>
    /// Assigned while a loading slot renders; OnTimeItemUpdate and DestroyTimer write to it.
    /// </summary>
    public GTextField timeItemText;
    
    /// <summary>
    /// Replaced by SetData. OnClickBoxBtn indexes it by list position, and OnClickSpeedBtn scans it
    /// for a slot with an item.
    /// </summary>
    public List<TreasureWorkshopInfo> mDatas = new List<TreasureWorkshopInfo>();
    public int boxType = EnumTreasureType.Material;

    //打开的时间
    public int openTime;
    //加载进度时的那个箱子Id
    public int loadTimeBoxId;
    /// <summary>
    /// Full duration of the loading box in seconds. It is the denominator of the progress
    /// percentage in OnTimeItemUpdate.
    /// </summary>
    public int allOpenTime;
    private GProgressBar timeProcess;
    /// <summary>
    /// Set by both cancel handlers. The next click on an Open slot clears it and returns without
    /// sending OpenNow.
    /// </summary>
    public bool isClickWaitTime;
    //特效
    private Dictionary<GObject, ItemEffectData> _itemEffectData = new Dictionary<GObject, ItemEffectData>();
    
    /// <summary>
    /// Effect objects loaded by ShowEffectInUI, grouped by box id. DestroyTimer deactivates them
    /// but leaves them in the dictionary.
    /// </summary>
    private Dictionary<int, List<GameObject>> effectObjDict = new Dictionary<int, List<GameObject>>();

    public TreasureBoxTab(GComponent parent)
    {
        this.parent = parent;
        boxList = parent.GetChild("boxList").asList;
        // Renderer runs for each index whenever numItems is set in SetData.
        boxList.itemRenderer = OnBoxListItemRender;
        cSelectTab = parent.GetController("selectTabIndex");
        nameText = parent.GetChild("nameText").asTextField;
        timeText = parent.GetChild("timeText").asTextField;
        timeText.text = "";
        speedBtn = parent.GetChild("speedBtn").asButton;
        speedBtn.onClick.Add(OnClickSpeedBtn);
        // Subscribes OnPlayEffct and SetAutoSelect; RemoveListeners passes the same method groups
        // to unsubscribe them.
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.TreasureBoxEffect,OnPlayEffct);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.TreasureBoxOp,SetAutoSelect);
        // SetData sets this group's visibility from its isOpen argument.
        gGroup = parent.GetChild("isOpen") as GGroup;
    }

    /// <summary>
    /// True when any slot of this type has a stored State of OpenedState and at least one time item
    /// is held. SetData uses it for the speed button's red point.
    /// </summary>
    private bool UpdateSpeedRed()
    {
        var collection = Singleton<TreasureBoxModule>.Instance.GetBoxListData(boxType);
        for (int i = 0; i < collection.Count; i++)
        {
            if (collection[i].State == TreasurState.OpenedState)
            {
                if (Singleton<ItemModel>.Instance.CheckItemCount(TreasureBoxModule.TimeItem, 1))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 特效
    /// </summary>
    /// <param name="obj"></param>
    private void OnPlayEffct(object obj)
    {
        // obj must be a TreasureWorkshopOpt, or the cast throws.
        TreasureWorkshopOpt info = (TreasureWorkshopOpt)obj;
        int index = 0;
        GObject item = null;
        if (info.Opt == EnumTreasorOp.InsertItem)
        {
            // Ids above IntIdToEmptyId are shifted back by the offset before the zero-based
            // conversion. For example, with an offset of 100, id 103 and id 3 both map to index 2.
            if (info.Id > TreasureBoxModule.IntIdToEmptyId)
            {
                index = info.Id - TreasureBoxModule.IntIdToEmptyId - 1;
            }
            else
            {
                index = info.Id - 1;
            }
        }else if (info.Opt == EnumTreasorOp.OpenBoxOk)
        {
            // OpenBoxOk animates the currently selected slot. Any other Opt leaves index at 0.
            index = selectTabIndex;
        }
        item =boxList.GetChildAt(index);
        // Ids above the offset are ignored on the Material tab and ids below it on the Gift tab.
        // An id equal to the offset passes both checks.
        if (info.Id>TreasureBoxModule.IntIdToEmptyId && boxType == EnumTreasureType.Material)
        {
            return;
        }
        if (info.Id<TreasureBoxModule.IntIdToEmptyId && boxType == EnumTreasureType.Gift)
        {
            return;
        }
        if (item != null)
        {
            // Effect helpers are cached per list item and created lazily, either here or in the
            // renderer.
            if (!_itemEffectData.TryGetValue(item,out var effectData))
            {
            
                effectData = new ItemEffectData(item);
                _itemEffectData.Add(item,effectData);
            }
            if (info.Opt == EnumTreasorOp.OpenBoxOk)
            {
                effectData.ShowBoxOpen();                
            }
            else
            {
                if (info.Opt ==EnumTreasorOp.InsertItem)
                {
                    effectData.ShowBoxInsert();
                }
             
            }
        }
        
    }

    /// <summary>
    /// 点击加速
    /// </summary>
    /// <param name="context"></param>
    private void OnClickSpeedBtn(EventContext context)
    {
        // Returns early unless at least one time item is held.
        if (!Singleton<ItemModel>.Instance.CheckItemCount(TreasureBoxModule.TimeItem,1,true))
        {
            return;
        }
        bool hasItem = false;
        // A slot counts as filled when its ItemId is non-zero. With no filled slot, a tip is shown
        // and the panel is not opened.
        for (int i = 0; i < mDatas.Count; i++)
        {
            if (mDatas[i].ItemId != 0)
            {
                hasItem = true;
                break;
            }
        }

        if (hasItem == false)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("TreasureBox_Tips26"));
            return;
        }

        var collection = Singleton<TreasureBoxModule>.Instance.GetBoxInfo(boxType, selectTabIndex);
       
        TreasureWorkshopMeta meta = (TreasureWorkshopMeta)Singleton<DaoManager>.Instance.Query(DBName.TreasureWorkshopDB, collection.Id, true);
        // boxType is the show argument, which TreasureBoxSpeedView.OnShow unboxes as an int.
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.TreasureBoxSpeedView, 0, false, boxType);
    }
    private void OnSpeed(int obj)
    {
        // Unlike the panel's request, this one targets only the selected slot, using its id and
        // the HoleType from the workshop table, for obj items.
        if (!Singleton<ItemModel>.Instance.CheckItemCount(TreasureBoxModule.TimeItem,1,true))
        {
            return;
        }
        int speedCount = obj;
        TreasureWorkshopInfo info = Singleton<TreasureBoxModule>.Instance.GetBoxInfo(boxType, selectTabIndex);
        ItemPropertyData data = Singleton<ItemModel>.Instance.GetItemDataByItemId(TreasureBoxModule.TimeItem);
        TreasureWorkshopMeta meta = (TreasureWorkshopMeta)Singleton<DaoManager>.Instance.Query(DBName.TreasureWorkshopDB, info.Id, true);
        Singleton<TreasureBoxModule>.Instance.ReqTreasureWorkShopOpt(EnumTreasorOp.Speed, info.Id,(int)data.ObjId,speedCount,meta.HoleType);
    }

    private void OnBoxListItemRender(int index, GObject item)
    {
        GComponent gObj = item.asCom;
        // onClick.Set replaces any earlier handler, so re-rendering a recycled item does not stack
        // handlers. item.data carries the index that OnClickBoxBtn reads back.
        item.asButton.onClick.Set(OnClickBoxBtn);
        item.data = index;
    
        if (!_itemEffectData.TryGetValue(item,out var effectData))
        {
            
          effectData = new ItemEffectData(item);
            _itemEffectData.Add(item,effectData);
        }
        Controller ctBoxState = gObj.GetController("boxState");
        // The state value is used directly as the boxState controller page, and the branches below
        // compare that page with TreasurState constants.
        ctBoxState.selectedIndex = Singleton<TreasureBoxModule>.Instance.GetBoxState(boxType, index);
         var info = Singleton<TreasureBoxModule>.Instance.GetBoxInfo(boxType, index);
        if (ctBoxState.selectedIndex == TreasurState.LockState)
        {
            GTextField tips = gObj.GetChild("lock").asCom.GetChild("lockText").asTextField;
            if (info != null)
            {
                TreasureWorkshopMeta meta = (TreasureWorkshopMeta)Singleton<DaoManager>.Instance.Query(DBName.TreasureWorkshopDB, info.Id, true);
                // A positive LvCondition shows the required level; otherwise the generic lock text
                // TreasureBox_Tips4 is shown.
                if (meta.LvCondition > 0)
                {
                    tips.text = String.Format(LanguageManager.Get("TreasureBox_Tips7"), meta.LvCondition);
                }
                else
                {
                    tips.text =LanguageManager.Get("TreasureBox_Tips4") ;
                }
            }
            
        }
        else if (ctBoxState.selectedIndex == TreasurState.Wait)
        {
          
            if (info != null)
            {
                GComponent lockObj = gObj.GetChild("waitlock").asCom;
                GTextField tips = lockObj.GetChild("text").asTextField;
                GLoader icon = lockObj.GetChild("load_icon").asLoader;
                // The icon is cleared first, so it stays empty unless a Consume item is found
                // below.
                icon.url = "";
               
                TreasureWorkshopMeta meta = (TreasureWorkshopMeta)Singleton<DaoManager>.Instance.Query(DBName.TreasureWorkshopDB, info.Id, true);
                // The red point on the wait-lock view follows CheckWaitLockRed.
                Singleton<RedManager>.Instance.SetBtnRedPointState(lockObj, CheckWaitLockRed(info,ctBoxState.selectedIndex), 24, 6);
                if (meta.LvCondition > 0)
                {
                    tips.text = String.Format(LanguageManager.Get("TreasureBox_Tips7"), meta.LvCondition);
                    
                }
                else
                {
                    // Consume is read as itemId:amount. For example, "5:20" shows 20 with item 5's
                    // icon, while an empty Consume shows TreasureBox_Tips21 and no icon.
                    if (!string.IsNullOrEmpty(meta.Consume) && meta.Consume!=null)
                    {
                        int value = int.Parse(meta.Consume.Split(":")[1]);
                        tips.text = String.Format(LanguageManager.Get("TreasureBox_Tips20"), value);

                        int itemId = int.Parse(meta.Consume.Split(":")[0]);
                        icon.url = Singleton<ToolManager>.Instance.GetItemIconById(itemId);
                    }
                    else
                    {
                        tips.text = LanguageManager.Get("TreasureBox_Tips21");
                    }
                
                }
            }
        }
        else if (ctBoxState.selectedIndex == TreasurState.OpenedState)
        {
            // The empty-slot image shows only when the bag holds a GiftBox-type gift bag and the
            // hero's workshop open-times property is below MaxUseCount.
            GImage emptyImage = gObj.GetChild("empty").asCom.GetChild("n10").asImage;
            
            var collection = Singleton<ItemModel>.Instance.GetBagItemsByKind(EnumItemKind.GIFTBAG);
            // Keeps only entries whose item metadata Type is GiftBox, via CheckIsBoxType.
            collection.RemoveAll(i =>
            {
                return !CheckIsBoxType(i.GetItemId());
            });
                
            int useTimes =  (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_TreasureWorkshopOpenTimes);
            emptyImage.visible = collection.Count > 0 && useTimes < TreasureBoxModule.MaxUseCount;
        }else if (ctBoxState.selectedIndex == TreasurState.Open)
        {
            GComponent jindu = gObj.GetChild("waittime").asCom;
            GTextField boxName = jindu.GetChild("boxname").asTextField;
            GTextField boxTime = jindu.GetChild("timeText").asTextField;
            GLoader boxIcon = jindu.GetChild("load_box").asLoader;
            // This cancel button goes to OnClickCanelBtn, which confirms and then cancels the slot
            // at selectTabIndex.
            jindu.GetChild("btnRClose").asButton.onClick.Set(OnClickCanelBtn);
           
            if (info != null)
            {
                TreasureWorkshopMeta meta = (TreasureWorkshopMeta)Singleton<DaoManager>.Instance.Query(DBName.TreasureWorkshopDB, info.Id, true);
                ItemMeta itemMeta = (ItemMeta) Singleton<DaoManager>.Instance.Query(DBName.ItemDB, info.ItemId, true);
                boxName.text = itemMeta.Name;
                // Duration is the second comma-separated field of the item's TypeValue, formatted
                // by TimeManager.
                int time = int.Parse(itemMeta.TypeValue.Split(',')[1]);
                boxTime.text = Singleton<TimeManager>.Instance.FormatSecToTimeStr(time);
                boxIcon.url = Singleton<ToolManager>.Instance.GetItemIconById(info.ItemId);
            }

        }else if (ctBoxState.selectedIndex == TreasurState.LoadState)
        {
            GComponent jindu = gObj.GetChild("loadtime").asCom;
            GTextField boxName = jindu.GetChild("boxname").asTextField;
            GLoader boxIcon = jindu.GetChild("load_box").asLoader;
            jindu.GetChild("btnRClose").asButton.onClick.Set(OnClickCanelLoadBtn);
            // Stored in fields that OnTimeItemUpdate writes to each second.
            timeProcess = jindu.GetChild("timeProcess").asProgress;
            timeItemText = timeProcess.GetChild("timeText").asTextField;
          
            if (info != null)
            {
                TreasureWorkshopMeta meta = (TreasureWorkshopMeta)Singleton<DaoManager>.Instance.Query(DBName.TreasureWorkshopDB, info.Id, true);
                ItemMeta itemMeta = (ItemMeta) Singleton<DaoManager>.Instance.Query(DBName.ItemDB, info.ItemId, true);
                boxName.text = itemMeta.Name;
                boxIcon.url = Singleton<ToolManager>.Instance.GetItemIconById(info.ItemId);

                // openTime is an end time in server seconds; both timer callbacks subtract
                // ServerTimeSecInt from it.
                openTime = info.OpenTime;
                loadTimeBoxId = info.Id;
                // Any running timer is stopped and replaced, so only one timer held by this tab
                // calls OnTimeUpdate.
                if (timer == null)
                {
                    timer = Singleton<TimeManager>.Instance.StartTimer(0, 1, OnTimeUpdate);
                    timer.Start();
                }
                else
                {
                    timer.Stop();
                    timer = null;
                    timer = Singleton<TimeManager>.Instance.StartTimer(0, 1, OnTimeUpdate);
                    timer.Start();
                }

                // Same stop-and-replace rule for the per-item countdown.
                if (timer1 == null)
                {
                    timer1 = Singleton<TimeManager>.Instance.StartTimer(0, 1, OnTimeItemUpdate);
                    timer1.Start();
                }
                else
                {
                    timer1.Stop();
                    timer1 = null;
                    timer1 =Singleton<TimeManager>.Instance.StartTimer(0, 1, OnTimeItemUpdate);
                    timer1.Start();
                }
                int itemTime = int.Parse(itemMeta.TypeValue.Split(',')[1]);
                allOpenTime = itemTime;
                int surplustime = openTime - Singleton<TimeManager>.Instance.ServerTimeSecInt;
                int cTime = itemTime - surplustime;
                // Progress percent is elapsed time over full duration: a 600 s box with 150 s left
                // gives 100 * 450 / 600 = 75.
                timeProcess.value=(100f * cTime / itemTime);
                effectData.ShowProgress();
            }
        }
        else if (ctBoxState.selectedIndex == TreasurState.GetReward)
        {
            GComponent jindu = gObj.GetChild("getReward").asCom;
            GTextField boxName = jindu.GetChild("boxname").asTextField;
            GLoader boxIcon = jindu.GetChild("load_box").asLoader;
            if (info != null)
            {
                TreasureWorkshopMeta meta = (TreasureWorkshopMeta)Singleton<DaoManager>.Instance.Query(DBName.TreasureWorkshopDB, info.Id, true);
                ItemMeta itemMeta = (ItemMeta) Singleton<DaoManager>.Instance.Query(DBName.ItemDB, info.ItemId, true);
                boxName.text = itemMeta.Name;
                boxIcon.url = Singleton<ToolManager>.Instance.GetItemIconById(info.ItemId);
                // Rendering a slot in GetReward sends a LingQu request for it with count 1. Each
                // render of such a slot sends it again.
                Singleton<TreasureBoxModule>.Instance.ReqTreasureWorkShopOpt(TreasurOp.LingQu, info.Id,0,1,0);
                // Loops transition t0 with times -1 and no delay.
                jindu.GetTransition("t0").SetAutoPlay(true, -1, 0);
                effectData.ShowBoxLingQu();
            }
        }
    }

    /// <summary>
    /// 检测是否活动红点
    /// </summary>
    /// <param name="info"></param>
    /// <param name="boxState"></param>
    /// <returns></returns>
    private bool CheckWaitLockRed(TreasureWorkshopInfo info,int boxState)
    {
        // True only for a slot whose stored State is LockState while it is shown as Wait, and
        // whose LvCondition the hero meets. In that case, either Consume is empty or the bag holds
        // the required amount.
        if (info.State == TreasurState.LockState && boxState == TreasurState.Wait)
        {
            TreasureWorkshopMeta meta = (TreasureWorkshopMeta)Singleton<DaoManager>.Instance.Query(DBName.TreasureWorkshopDB, info.Id, true);
            if (Singleton<HeroModel>.Instance.GetLevel() >= meta.LvCondition)
            {
                if (String.IsNullOrEmpty(meta.Consume) || meta.Consume == "")
                {
                    return true;
                }

                // For example, Consume "7:3" checks for 3 of item 7.
                int needNum = int.Parse(meta.Consume.Split(":")[1]);
                int itemId = int.Parse(meta.Consume.Split(":")[0]);
                if (Singleton<ItemModel>.Instance.CheckItemCount(itemId, needNum))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 取消加载进度
    /// </summary>
    /// <param name="context"></param>
    private void OnClickCanelLoadBtn(EventContext context)
    {
        // On confirm, the flag is set to swallow the next Open-slot click. timer1 is also stopped
        // before the Cancel request, so the item countdown no longer runs.
        Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), LanguageManager.Get("TreasureBox_Tips29"), () =>
        {
            isClickWaitTime = true;
            if (timer1!=null)
            {
                timer1.Stop();
                timer1 = null;
            }
            OnFuncOk();
        });
  
    }

    private void OnClickCanelBtn(EventContext context)
    {
        // The flag is set before the dialog opens, so it stays set even if the player declines.
        isClickWaitTime = true;
        Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("TreasureBox_Tips0"), LanguageManager.Get("TreasureBox_Tips1"), OnFuncOk);
    }

    private void OnFuncOk()
    {
        // Cancels whichever slot selectTabIndex points to, with count 1.
        TreasureWorkshopInfo info =  Singleton<TreasureBoxModule>.Instance.GetBoxInfo(boxType,selectTabIndex);
        Singleton<TreasureBoxModule>.Instance.ReqTreasureWorkShopOpt(TreasurOp.Cancel, info.Id, 0,1,0);
    }

    private void OnClickBoxBtn(EventContext context)
    {
        // Index comes from item.data, set in OnBoxListItemRender.
        int index =(int) ((GObject) context.sender).data;
        TreasureWorkshopInfo data = mDatas[index];
        this.selectTabIndex = index;
        cSelectTab.selectedIndex = index;
        int boxState = Singleton<TreasureBoxModule>.Instance.GetBoxState(boxType, index);
        TreasureWorkshopInfo info = Singleton<TreasureBoxModule>.Instance.GetBoxInfo(boxType, selectTabIndex);
        
        if (boxState == TreasurState.LockState)
        {
            // A locked slot 0 is only selected. A later locked slot shows a tip when the previous
            // slot's state is below Wait or the hero level is under LvCondition; otherwise it is
            // just selected. The < comparison relies on the ordering of TreasurState values.
            if (index >= 1)
            {
                if (Singleton<TreasureBoxModule>.Instance.GetBoxState(boxType,index-1)<TreasurState.Wait)
                {
                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("TreasureBox_Tips15"));
                    return;
                }
                else
                {
                    TreasureWorkshopMeta meta = (TreasureWorkshopMeta)Singleton<DaoManager>.Instance.Query(DBName.TreasureWorkshopDB, info.Id, true);
                    if (meta!=null)
                    {
                        if (Singleton<HeroModel>.Instance.GetLevel() < meta.LvCondition)
                        {
                            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("TreasureBox_Tips28"));
                            return;
                        }
                    }
                }
            }
        }
        else if (boxState == TreasurState.Wait)
        {
            TreasureWorkshopMeta meta = (TreasureWorkshopMeta)Singleton<DaoManager>.Instance.Query(DBName.TreasureWorkshopDB, info.Id, true);
            if (!String.IsNullOrEmpty(meta.Consume) && meta.Consume!="")
            {
                // Consume is parsed as type:amount with TryParse, so a side that fails to parse
                // becomes 0. When either side is 0, the box opens without asking. For example,
                // "5:20" asks to confirm spending 20 of item 5 first.
                int type = 0;
                int consumeNum = 0;
                Int32.TryParse(meta.Consume.Split(":")[0], out type);
                Int32.TryParse(meta.Consume.Split(":")[1], out consumeNum);
                if (type != 0 && consumeNum !=0)
                {
                    ItemMeta itemMeta = (ItemMeta) Singleton<DaoManager>.Instance.Query(DBName.ItemDB, type, true);
                    string content = String.Format(LanguageManager.Get("TreasureBox_Tips2"),consumeNum,itemMeta.Name);
                    Singleton<ToolManager>.Instance.ShowCheck("", content, OnOpenBoxPos);
                }
                else
                {
                    OnOpenBoxPos();
                }
            }
            else
            {
                OnOpenBoxPos();
            }
        }
        else if (boxState == TreasurState.OpenedState)
        {
            // Sends no request for this state; it broadcasts TreasureSelectBox carrying boxType
            // instead.
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TreasureSelectBox, boxType);
        }
        else if (boxState == TreasurState.GetReward)
        {
            // Requests OpenBoxOk, and plays the sound at the hero's position only when a hero
            // agent exists.
            Singleton<TreasureBoxModule>.Instance.ReqTreasureWorkShopOpt(EnumTreasorOp.OpenBoxOk, info.Id,0,1,0);
            if (MonoSingleton<CharManager>.Instance.GetHeroAgent()!=null)
            {
                MonoSingleton<AudioManager>.Instance.Play3DSound("Audio/ui/item_allocation.wav", 0, true, false, true, MonoSingleton<CharManager>.Instance.GetHeroAgent().GetPos());
            }
        }else if (boxState == TreasurState.Open)
        {
            // A pending cancel flag swallows exactly one click here; otherwise OpenNow is
            // requested.
            if (isClickWaitTime)
            {
                isClickWaitTime = false;
                return;
            }
            Singleton<TreasureBoxModule>.Instance.ReqTreasureWorkShopOpt(TreasurOp.OpenNow, info.Id,0,1,0);
        }
    }

    /// <summary>
    /// 打开宝箱
    /// </summary>
    private void OnOpenBoxPos()
    {
        TreasureWorkshopInfo info = Singleton<TreasureBoxModule>.Instance.GetBoxInfo(boxType,selectTabIndex);
        Singleton<TreasureBoxModule>.Instance.ReqTreasureWorkShopOpt(TreasurOp.Open, info.Id,0,1,0);
    }

    /// <summary>
    /// 自动选中工坊
    /// </summary>
    /// <param name="obj"></param>
    private void SetAutoSelect(object obj = null)
    {
        // Runs on every TreasureBoxOp event and acts only when the payload equals this tab's
        // boxType.
        if (obj != null)
        {
            if ((int)obj == boxType)
            {
                int index = selectTabIndex;
                // Moves to the next slot when that slot's state is above Wait, and wraps to 0 on
                // reaching MaxCount. selectTabIndex itself is left unchanged; only the controller
                // and the child's button page change.
                if (Singleton<TreasureBoxModule>.Instance.GetBoxState(boxType, Math.Clamp(index+1,0,TreasureBoxModule.MaxCount))>TreasurState.Wait)
                {
                    index++;
                }
                if (index >= TreasureBoxModule.MaxCount)
                {
                    index = 0;
                }
           
                cSelectTab.selectedIndex = index;
                var childObj = boxList.GetChildAt(index).asButton;
                // Switches the child's own button controller to page 1.
                childObj.GetController("button").selectedIndex = 1;
            }
            
        }
    }

    public void SetData(List<TreasureWorkshopInfo> list,int boxType,bool isOpen= true)
    {
        // mDatas and boxType are assigned before numItems because setting numItems runs the
        // renderer, which reads them.
        mDatas = list;
        this.boxType = boxType;
        // Resets the loading-slot values from the previous data; a loading slot sets them again
        // when it renders.
        openTime = 0;
        loadTimeBoxId = 0;
        boxList.numItems = this.mDatas.Count;
        // boxType 1 shows TreasureBox_Tips18 as the name, and any other type shows
        // TreasureBox_Tips19.
        if (boxType == 1)
        {
            nameText.text = LanguageManager.Get("TreasureBox_Tips18");
        }
        else
        {
            nameText.text = LanguageManager.Get("TreasureBox_Tips19");
        }

        gGroup.visible = isOpen;
        // Speed button red point follows UpdateSpeedRed.
        Singleton<RedManager>.Instance.SetBtnRedPointState(speedBtn, UpdateSpeedRed(),20,0);
    }

    private void OnTimeUpdate(float leftTime, bool isEnd)
    {
        // Tab-wide remaining time adds the durations of all slots stored as Open to the loading
        // box's end time. For example, 1000 s left on the loading box plus two 600 s Open boxes
        // gives 2200 s.
        var collection = Singleton<TreasureBoxModule>.Instance.GetBoxListData(boxType);
        int alltime = 0;
        for (int i = 0; i < collection.Count; i++)
        {
           
            if (collection[i].State == TreasurState.Open)
            {
                int dropTime = int.Parse(((ItemMeta)Singleton<DaoManager>.Instance.Query(DBName.ItemDB, collection[i].ItemId, true)).TypeValue.Split(",")[1]);
                alltime += dropTime;
            }
          
        }
        int surplustime = alltime + openTime - Singleton<TimeManager>.Instance.ServerTimeSecInt;
        // 60 s or more uses Tips5 and 1 to 59 s uses Tips27. At zero or below, the text is cleared
        // and this timer stops itself.
        if ((surplustime > 0) && (surplustime >= 60))
        {
            timeText.text = String.Format(LanguageManager.Get("TreasureBox_Tips5"),
                Singleton<TimeManager>.Instance.ConvertSecToTimeStr(surplustime,false,TreasureBoxModule.TimerFormateHMS,TreasureBoxModule.TimerFormateMsOne,TreasureBoxModule.TimerFormateMsTwo));
        }else if ((surplustime > 0) && (surplustime < 60))
        {
            timeText.text = String.Format(LanguageManager.Get("TreasureBox_Tips27"),
                Singleton<TimeManager>.Instance.ConvertSecToTimeStr(surplustime,false,TreasureBoxModule.TimerFormateHMS,TreasureBoxModule.TimerFormateMsOne,TreasureBoxModule.TimerFormateMsTwo));
        }
        else
        {
            timeText.text = "";
            if (timer != null)
            {
                timer.Stop(); 
                timer = null;
            }
           
        }

    }

    private void OnTimeItemUpdate(float leftTime, bool isEnd)
    {
        
        // Remaining seconds of the loading box. The last 60 s use one color tag and longer times
        // another; both update the bar, for example 30 s left of 600 gives 95.
        int surplustime = openTime - Singleton<TimeManager>.Instance.ServerTimeSecInt;
        if ((surplustime > 0) && (surplustime <= 60))
        {
            timeItemText.text = String.Format("[color=#3DEE34]{0}[/color]", Singleton<TimeManager>.Instance.ConvertSecToTimeStr(surplustime,false,TreasureBoxModule.TimerFormateHMS,TreasureBoxModule.TimerFormateMsOne,TreasureBoxModule.TimerFormateMsTwo));
            int cTime =  allOpenTime - surplustime;
            timeProcess.value = (100f * cTime / allOpenTime);
        }else if (surplustime > 60)
        {
            timeItemText.text = String.Format("[color=#F0E5CE]{0}[/color]", Singleton<TimeManager>.Instance.ConvertSecToTimeStr(surplustime,false,TreasureBoxModule.TimerFormateHMS,TreasureBoxModule.TimerFormateMsOne,TreasureBoxModule.TimerFormateMsTwo));
            int cTime =   allOpenTime - surplustime;
            timeProcess.value =(100f * cTime  / allOpenTime);
        }
        else
        {
            // When time runs out, this timer stops itself and sends a LingQu request for
            // loadTimeBoxId.
            timeItemText.text = "";
            if (timer1!=null)
            {
                timer1.Stop();
                timer1 = null;
            }
            Singleton<TreasureBoxModule>.Instance.ReqTreasureWorkShopOpt(TreasurOp.LingQu, loadTimeBoxId, 0, 1, 0);
        }

        
    }

    /// <summary>
    /// 界面销毁时移除构造时加的监听（否则销毁后的页签还收工坊的推送）
    /// </summary>
    public void RemoveListeners()
    {
        MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.TreasureBoxEffect, OnPlayEffct);
        MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.TreasureBoxOp, SetAutoSelect);
    }

    /// <summary>
    /// Stops both timers and blanks their texts; timeItemText is touched only when timer1 exists.
    /// It does not remove the UIMgr listeners.
    /// </summary>
    public void DestroyTimer()
    {
        if (timer != null)
        {
            timer.Stop();
            timeText.text = "";
            timer = null;
        }

        if (timer1!=null)
        {
            timer1.Stop();
            timeItemText.text = "";
            timer1 = null;
        }

        // Effect objects are deactivated, not destroyed, and stay in effectObjDict.
        foreach (var item in effectObjDict)
        {
            var goList = item.Value;
            for (int i = 0; i < goList.Count; i++)
            {
                goList[i].SetActive(false);
            }
        }
    }

    public void ShowEffectInUI(GGraph parent,int boxId,string effPath,Vector3 pos,Vector3 scale)
    {
        // The list is created before loading starts, so the load callback's effectObjDict[boxId]
        // lookup finds it.
        if (!effectObjDict.ContainsKey(boxId))
        {
            effectObjDict.Add(boxId,new List<GameObject>());
        }
        // Async callback sets position and scale, wraps the object in a GoWrapper on the given
        // graph and records it under boxId for DestroyTimer. A null result is skipped.
        MonoSingleton<GameObjectMgr>.Instance.LoadGameObjectAsync(effPath
            , (go, info) => {
                if(go != null) {
                    go.SetActive(true);
                    go.transform.localPosition = pos;
                    go.transform.localScale = scale;
                    GoWrapper goWarp = new GoWrapper();
                    goWarp.SetWrapTarget(go, false);
                    parent.SetNativeObject(goWarp);
                    effectObjDict[boxId].Add(go);
                }
            }, null, true);
    }

    private bool CheckIsBoxType(int itemId)
    {
        // True only when the item's metadata Type equals EnumTreasureType.GiftBox; the OpenedState
        // branch of the renderer uses it to filter bag gift bags.
        ItemMeta data = (ItemMeta) Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId, true);
        if (data.Type == EnumTreasureType.GiftBox)
        {
            return true;
        }
        return false;
    }
}
