/*
 * Shows the player's bounty tasks and their actions. On each show, InItData reads config row 0
 * from BountyDB and parses the item costs for quick finish, refresh and buying extra task count.
 * OnUpdateUI then fills the task list from BountyTaskModule. Row buttons send accept, abandon,
 * go-to, submit and quick-finish requests through TaskModule or BountyTaskModule. Paid actions go
 * through a confirm dialog, then ItemModel.CheckItemCount, and only then a server request. The
 * REFRESH_BOUNTYTASK_EVENT and RefreshMainBroadcast events re-run OnUpdateUI and UpdateTimer, so
 * the server's replies reach the view only through these listeners.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using Fairy = FairyGUI;

//任务
public class BountyTaskView : UIPanelBase
{
    /// <summary>
    /// Created in OnInitUIMid. Every other method reaches its widgets through it, so it must exist
    /// before OnCreate runs.
    /// </summary>
    private MidBountyTaskView _uiMid;  //中介者

    /// <summary>
    /// Stored in seconds: the config hours are multiplied by 3600 (a RefreshTime of 5 becomes
    /// 18000) and then passed to GetRemainingTime.
    /// </summary>
    private int _refreshTime;//整点时间戳
    /// <summary>
    /// Compared with BountyTaskModule.PayNum to decide whether btnAdd is shown.
    /// </summary>
    private int _payLimitNum; //付费刷新次数
    /// <summary>
    /// Upper bound for BountyTaskModule.FreeNum used by IsFreeRefresh.
    /// </summary>
    private int _freeNumMax;  //免费刷新次数
    /// <summary>
    /// This field and the next five are filled by InItData from "id:count" config strings, and the
    /// metas are looked up by those ids.
    /// </summary>
    private int _quickItemId;//快捷消耗道具
    private int _quickItemNum;//快捷消耗道具数量
    private ItemMeta _quickItemMeta; //快捷消耗道具配置
    private int _refreshItemId;//刷新消耗道具
    private int _refreshItemNum;//刷新消耗道具数量
    private ItemMeta _refreshItemMeta;//刷新消耗道具配置

    public override void OnInitUIMid()
    {
        _uiMid = new MidBountyTaskView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitMoneyBar(_uiMid.moneyBar, new[] { Constant.MoneyType.BindDiamond, Constant.MoneyType.Diamond });
        InitBackImg(_uiMid.bg, "UI/AABigPic/k_dkbj.png");
        InitBtnClose(_uiMid.btnClose);
        // Only the renderer is set here. Rows are drawn when OnUpdateUI assigns list.numItems.
        _uiMid.list.itemRenderer = OnItemRender;
        _uiMid.btnRefresh.onClick.Set(OnClickRefresh);
        _uiMid.btnAdd.onClick.Set(OnAddTaskCount);
        _uiMid.btnQuestion.onClick.Set(OnClickQuestion);
    }
    private void OnClickQuestion(Fairy.EventContext context)
    {
        // The text row is looked up by key and cast with as, and TalkShow is read straight away,
        // so the row must exist in GlobalTextDB.
        GlobalTextMeta globalTextMeta = DaoManager.Instance.Query(DBName.GlobalTextDB, "bountytask_Tip") as GlobalTextMeta;
        //显示详情
        ToolManager.Instance.ShowDescription(LanguageManager.Get("ToolManager_11"), globalTextMeta.TalkShow, _uiMid.btnQuestion);
    }
    /// <summary>
    /// InItData must run before OnUpdateUI, because OnUpdateUI reads _freeNumMax and _payLimitNum,
    /// which InItData sets.
    /// </summary>
    public override void OnShow(int pageIdx, object obj = null)
    {
        InItData();
        OnUpdateUI();
        AudioManager.Instance.PlayWindowOpenOrClose();
    }
    /// <summary>
    /// 初始化数据
    /// </summary>
    private void InItData()
    {
        // All bounty settings come from the single config row with key 0.
        var meta = DaoManager.Instance.Query(DBName.BountyDB, 0) as BountyMeta;
        _refreshTime = meta.RefreshTime * 3600;
        _payLimitNum = meta.PayLimitNum;
        _freeNumMax = meta.FreeRefresh;
        // Expects "id:count", so "1001:2" gives id 1001 and count 2. A missing colon makes the
        // index 1 read throw, and non-numeric text makes Convert.ToInt32 throw.
        string[] QuickCompletion = meta.QuickCompletion.Split(':');
        _quickItemId = Convert.ToInt32(QuickCompletion[0]);
        _quickItemNum = Convert.ToInt32(QuickCompletion[1]);
        _quickItemMeta = DaoManager.Instance.Query(DBName.ItemDB, _quickItemId) as ItemMeta;
        string[] refresh = meta.RefreshItem.Split(':');
        _refreshItemId = Convert.ToInt32(refresh[0]);
        _refreshItemNum = Convert.ToInt32(refresh[1]);
        _refreshItemMeta = DaoManager.Instance.Query(DBName.ItemDB, _refreshItemId) as ItemMeta;
        // PayItem holds ";"-separated entries of "id:count". Entry n is the cost of the (n+1)-th
        // purchase of extra task count.
        payItemDatas = ToolManager.Instance.ConvertStringToItemInfoList(meta.PayItem, ";", ":");
        // Fills the countdown label at once instead of waiting for the next RefreshMainBroadcast.
        UpdateTimer();
    }
    /// <summary>
    /// 是否免费刷新
    /// </summary>
    /// <returns></returns>
    private bool IsFreeRefresh()
    {
        // With a max of 3, a FreeNum of 0, 1 or 2 gives a free refresh, and 3 or more means the
        // refresh item is charged.
        return Singleton<BountyTaskModule>.Instance.FreeNum < _freeNumMax;
    }
    /// <summary>
    /// 定时
    /// </summary>
    /// <param name="obj"></param>
    private void UpdateTimer(object obj = null)
    {
        int leftSecond = Singleton<TimeManager>.Instance.GetRemainingTime(_refreshTime);
        string time = Singleton<TimeManager>.Instance.ConvertSecToTimeStr(leftSecond);
        _uiMid.labTime.text = time;
    }
    private List<BountyTaskData> _bountyTaskDatas = new List<BountyTaskData>();
    // 任务更新
    private void OnUpdateUI(object obj = null)
    {
        _bountyTaskDatas = Singleton<BountyTaskModule>.Instance.bountyTaskDatas;
        _uiMid.list.numItems = _bountyTaskDatas.Count;
        _uiMid.labCount.text = Singleton<BountyTaskModule>.Instance.CurCompleteNum.ToString() + "/" + Singleton<BountyTaskModule>.Instance.MaxCompleteNum.ToString();
        // The button is hidden once PayNum reaches the configured limit. OnAddTaskCount bounds
        // PayNum by payItemDatas.Count instead.
        _uiMid.btnAdd.visible = Singleton<BountyTaskModule>.Instance.PayNum < _payLimitNum;//是否可购买  
        if (IsFreeRefresh())
        {
            // Index 1 shows the free-refresh state of the button and index 0 the paid state.
            _uiMid.cFree.selectedIndex = 1;
        }
        else
        {
            _uiMid.cFree.selectedIndex = 0;
        }
    }
    List<ItemInfo> payItemDatas = new List<ItemInfo>();
    // 任务条目Item更新
    private void OnItemRender(int index, Fairy.GObject item)
    {
        var com = item.asCom;
        com.data = index;
        var ctype = com.GetController("ctype");
        var c1 = com.GetController("c1");
        var labName = com.GetChild("labName") as Fairy.GTextField;
        var labContent = com.GetChild("labContent") as Fairy.GTextField;
        var awardList = com.GetChild("awardList") as Fairy.GList;
        var btnGet = com.GetChild("btnGet") as Fairy.GButton;
        var btnDel = com.GetChild("btnDel") as Fairy.GButton;
        var btnFinish = com.GetChild("btnFinish") as Fairy.GButton;
        var btnAward = com.GetChild("btnAward") as Fairy.GButton;
        var btnGoto = com.GetChild("btnGoto") as Fairy.GButton;
        var starList = com.GetChild("list_Star") as Fairy.GList;
        // Index comes from FairyGUI and lies in the range 0..numItems-1, which was set from
        // _bountyTaskDatas.Count.
        BountyTaskData bountyTask = _bountyTaskDatas[index];
        TaskData taskData = bountyTask.TaskData;
        int taskId = taskData.TaskID;
        int state = bountyTask.TaskStatus;

        BountyQuestMeta taskMeta = DaoManager.Instance.Query(DBName.BountyQuestDB, taskId) as BountyQuestMeta;
        int quality = taskMeta.Quality;
        // Quality is 1-based. A quality of 3 selects c1 index 2 and draws three stars.
        c1.selectedIndex = quality - 1;
        starList.numItems = quality;

        // The status maps to ctype as follows: Accept gives 2 and Normal gives 0. Any other status
        // gives 3 if the task is over, otherwise 1.
        if (state == (int)Constant.BountyTaskStatus.Accept)    //未领取
        {
            ctype.selectedIndex = 2;
        }
        else if (state == (int)Constant.BountyTaskStatus.Normal)       //已接取
        {
            ctype.selectedIndex = 0;
        }
        else//已完成
        {
            // For the remaining statuses the live task from TaskModule is preferred, and the
            // bounty copy is kept when none is found. The chosen taskData is what the go-to and
            // submit closures below capture.
            var newTask = Singleton<TaskModule>.Instance.GetTaskDataById(taskId);
            if (newTask != null) taskData = newTask;
            if (taskData.IsTaskOver())
            {
                ctype.selectedIndex = 3;
            }
            else
            {
                ctype.selectedIndex = 1;
            }
        }
        labName.text = taskData.GetTaskName();
        labContent.text = taskData.GetTaskDescription();
        // This shared field is reassigned for each row just before awardList.numItems, so
        // OnRewardItemRender reads this row's rewards.
        awardData = taskData.GetTaskReward();
        awardList.itemRenderer = OnRewardItemRender;
        awardList.numItems = awardData.Count;
        //接取
        btnGet.onClick.Set(() =>
        {
            // The receive sound needs the hero's position, so it is skipped when no hero agent
            // exists.
            if (MonoSingleton<CharManager>.Instance.GetHeroAgent() != null)
            {
                MonoSingleton<AudioManager>.Instance.Play3DSound("Audio/ui/quest_receive.wav", 0f, true, false, true, MonoSingleton<CharManager>.Instance.GetHeroAgent().GetPos());
            }
            // The request is not sent once the completed count has reached the maximum.
            if (Singleton<BountyTaskModule>.Instance.CurCompleteNum >= Singleton<BountyTaskModule>.Instance.MaxCompleteNum)
            {
                //任务上限
                ToolManager.Instance.ShowLineTip(LanguageManager.Get("BountyView_5"));
                return;
            }

            Singleton<TaskModule>.Instance.SendGetTask(taskId);
        });
        //放弃任务
        btnDel.onClick.Set(() =>
        {
            Singleton<TaskModule>.Instance.SendAbandonTask(taskId);
        });
        //完成任务
        btnGoto.onClick.Set(() =>
        {
            if (Singleton<BountyTaskModule>.Instance.CurCompleteNum >= Singleton<BountyTaskModule>.Instance.MaxCompleteNum)
            {
                //任务上限
                ToolManager.Instance.ShowLineTip(LanguageManager.Get("BountyView_1"));
                return;
            }
            // The panel hides after handing the task to TaskModule.
            Singleton<TaskModule>.Instance.StartHandleTask(taskData);
            Hide();
        });
        //领取任务
        btnAward.onClick.Set(() =>
        {
            if (Singleton<BountyTaskModule>.Instance.CurCompleteNum >= Singleton<BountyTaskModule>.Instance.MaxCompleteNum)
            {
                //任务上限
                ToolManager.Instance.ShowLineTip(LanguageManager.Get("BountyView_1"));
                return;
            }
            // Submits at the task's current step.
            Singleton<TaskModule>.Instance.AutoSubmitTask(taskData, taskData.GetTaskStep());
        });
        //快捷完成
        btnFinish.onClick.Set(() =>
        {
            //是否满足快捷任务条件
            if (JudgeBounty())
            {
                string desc = LanguageManager.GetFormat("TipsUseItem", _quickItemMeta.IconId, _quickItemNum);
                ToolManager.Instance.ShowCheck(null, desc, () =>
                {
                    // The quick-finish request is sent only from inside the callback passed to
                    // CheckItemCount.
                    ItemModel.Instance.CheckItemCount(_quickItemId, _quickItemNum, () =>
                    {
                        Singleton<BountyTaskModule>.Instance.SendQuickFinish(taskId);
                    });
                }, null, UIParamTipCheck.CtType.OkAndCancel, "", "", 0, UIParamTipCheck.KeepType.Cancel, "", _quickItemId, "");
            }

        });

    }
    /// <summary>
    /// Reward list of the row being rendered, written by OnItemRender.
    /// </summary>
    List<ItemInfo> awardData = new List<ItemInfo>();
    // 奖励Item列表更新
    private void OnRewardItemRender(int index, Fairy.GObject item)
    {
        var comp = item.asCom;
        comp.data = index;
        ItemInfo itemData = awardData[index];

        int itemId = itemData.itemId;
        int itemCount = itemData.itemCount;
        var comItem = (comp.GetChild("com_item") as CommonItemCom);
        comItem.SetData(itemId, itemCount, false, true);
        // Each row's closure captures its own itemId for the tip.
        comp.onClick.Set(() =>
        {
            ToolManager.Instance.ShowItemTip(itemId);
        });


    }
    /// <summary>
    /// 点击刷新 
    /// </summary>
    private void OnClickRefresh()
    {
        // Below the cap this path refreshes. At the cap it offers to buy more task count while
        // purchase entries remain, and otherwise shows the cap tip.
        if (Singleton<BountyTaskModule>.Instance.CurCompleteNum < Singleton<BountyTaskModule>.Instance.MaxCompleteNum)
        {
            //可刷新任务
            string desc = "";
            int itemId = 0;
            // itemId stays 0 for a free refresh and is passed to ShowCheck. The paid case passes
            // the refresh item.
            if (IsFreeRefresh())
            {
                desc = LanguageManager.Get("BountyView_4");
            }
            else
            {
                desc = LanguageManager.GetFormat("TipsUseItem", _refreshItemMeta.IconId, _refreshItemNum);
                itemId = _refreshItemId;
            }
            string str = desc + "\n" + LanguageManager.Get("BountyView_2");
            //确认刷新？
            ToolManager.Instance.ShowCheck(null, str, () =>
            {
                // The free state is checked again on confirm, because FreeNum may change while the
                // dialog is open.
                if (IsFreeRefresh())
                {
                    Singleton<BountyTaskModule>.Instance.SendTaskRefresh();
                    ToolManager.Instance.ShowLineTip(LanguageManager.Get("AC_Text9"));
                }
                else
                {
                    ItemModel.Instance.CheckItemCount(_refreshItemId, _refreshItemNum, () =>
                    {
                        Singleton<BountyTaskModule>.Instance.SendTaskRefresh();
                        ToolManager.Instance.ShowLineTip(LanguageManager.Get("AC_Text9"));
                    });
                }
            }, null, UIParamTipCheck.CtType.OkAndCancel, "", "", 0, UIParamTipCheck.KeepType.Cancel, "", itemId, "");
        }
        else
        {
            // At the cap, a further purchase is possible only while PayNum is below the number of
            // configured pay entries.
            if (Singleton<BountyTaskModule>.Instance.PayNum < payItemDatas.Count)
            {
                OnAddTaskCount();
            }
            else
            {
                ToolManager.Instance.ShowLineTip(LanguageManager.Get("BountyView_1"));//任务上限
            }
        }
    }
    /// <summary>
    /// 提升任务数量上限
    /// </summary>
    private void OnAddTaskCount()
    {
        // With two pay entries and a PayNum of 2, this returns without showing a dialog.
        if (Singleton<BountyTaskModule>.Instance.PayNum >= payItemDatas.Count)
            return;
        // PayNum indexes the pay list, so the first purchase costs entry 0, the second costs entry
        // 1, and so on.
        int payItemId = payItemDatas[Singleton<BountyTaskModule>.Instance.PayNum].itemId;
        int payItemCount = payItemDatas[Singleton<BountyTaskModule>.Instance.PayNum].itemCount;
        ItemMeta itemMeta = DaoManager.Instance.Query(DBName.ItemDB, payItemId) as ItemMeta;//道具配置
        string text = LanguageManager.GetFormat("BountyView_6", itemMeta.IconId, payItemCount);
        ToolManager.Instance.ShowCheck(null, text, () =>
        {
            ItemModel.Instance.CheckItemCount(payItemId, payItemCount, () =>
            {
                Singleton<BountyTaskModule>.Instance.SendBuyNum();
            });
        }, null, UIParamTipCheck.CtType.OkAndCancel, "", "", 0, UIParamTipCheck.KeepType.Cancel, "", payItemId, "");


    }
    /// <summary>
    /// Quick finish is allowed only when the completed count is below the max and adding every
    /// current bounty task would not pass the max.
    /// </summary>
    private bool JudgeBounty()
    {
        if (Singleton<BountyTaskModule>.Instance.CurCompleteNum >= Singleton<BountyTaskModule>.Instance.MaxCompleteNum)
        {
            ToolManager.Instance.ShowTipLineByLanguageId("BountyView_1");
            return false;
        }
        List<TaskData> taskDatas = TaskModule.Instance.GetTasksByTaskType((int)TaskTypes.Bounty, false);
        //任务上限
        if (Singleton<BountyTaskModule>.Instance.CurCompleteNum + taskDatas.Count > Singleton<BountyTaskModule>.Instance.MaxCompleteNum)
        {
            ToolManager.Instance.ShowTipLineByLanguageId("BountyView_3");
            return false;
        }
        return true;
    }
    public override void OnHide()
    {
        AudioManager.Instance.PlayWindowOpenOrClose();
    }
    public override void OnAddUIListener()
    {
        // OnRemoveUIListener removes the same two event and handler pairs.
        AddListener(UIEventType.RefreshMainBroadcast, UpdateTimer);
        AddListener(UIEventType.REFRESH_BOUNTYTASK_EVENT, OnUpdateUI);
    }
    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.RefreshMainBroadcast, UpdateTimer);
        RemoveListener(UIEventType.REFRESH_BOUNTYTASK_EVENT, OnUpdateUI);
    }
}
