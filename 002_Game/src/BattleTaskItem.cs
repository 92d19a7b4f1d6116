/*
 * Drives one row of the stage task list. StageView calls SetData with a task id and a pass state.
 * The row looks up the task's StageTaskMeta and sets its buttons, progress bar and markers for
 * that state. Pass state 2 reads live progress from StageModule and turns it into a TaskState
 * through GetTaskState, while states 1 and 3 draw a full or empty bar from the configured target.
 * The click handlers read the fields SetData stored (taskId, passState, curState, stageTaskMeta),
 * so SetData must run before any button is pressed.
 */
using FairyGUI;
using NetCmd;
using UnityEngine;

public class BattleTaskItem : UIPanelBase
{
    private GTextField targetName;
    private GTextField getFame;
    private GProgressBar processSlider;
    private CommonItemCom reward;
    private GImage redObj;
    private GButton goTask;
    private GButton goReward;
    private GImage rewardedObj;
    private GButton btnFindBack;

    /// <summary>
    /// Holds a TaskState value; it is assigned only in the pass-state-2 branch of SetData and read
    /// by OnClickReward.
    /// </summary>
    private int curState;
    private int taskId;
    /// <summary>
    /// Kept for OnClickTask, which answers with a tip instead of navigating when it is 3.
    /// </summary>
    private int passState;
    private StageTaskMeta stageTaskMeta;

    public override void OnCreate(object obj = null)
    {
        InitView();
    }

    public void InitView()
    {
        targetName = view.GetChild("targetName").asTextField;
        getFame = view.GetChild("getFame").asTextField;
        processSlider = view.GetChild("processSlider").asProgress;
        reward = view.GetChild("reward") as CommonItemCom;
        redObj = view.GetChild("red").asImage;
        goTask = view.GetChild("goTask").asButton;
        // onClick.Set replaces any earlier handler, so calling InitView again does not stack
        // duplicate listeners.
        goTask.onClick.Set(OnClickTask);
        goReward = view.GetChild("goReward").asButton;
        goReward.onClick.Set(OnClickReward);
        rewardedObj = view.GetChild("rewardedObj").asImage;
        btnFindBack = view.GetChild("btnFindBack").asButton;
        btnFindBack.onClick.Set(OnClickFindBack);
    }

    void OnClickFindBack()
    {
        // Quick finish needs a configured cost item; without one only a tip is shown.
        if (stageTaskMeta.QuickFulfilTaskCostItem == null)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("StageTip_12");
            return;
        }
        ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, stageTaskMeta.QuickFulfilTaskCostItem.itemId, true) as ItemMeta;
        // Asks for confirmation showing the cost count and item name; the quick-finish request is
        // sent only from the confirm callback.
        Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.GetFormat("StageTip_11", stageTaskMeta.QuickFulfilTaskCostItem.itemCount, itemMeta.Name), delegate ()
        {
            Singleton<StageModule>.Instance.SendQuickFinish(taskId);
        });
    }

    public void SetData(int taskId, int passState)
    {
        view.visible = true;
        this.taskId = taskId;
        this.passState = passState;
        stageTaskMeta = Singleton<DaoManager>.Instance.Query(DBName.StageTaskDB, taskId, true) as StageTaskMeta;
        // A missing config row or a target value of 0 stops here, leaving the widgets as the
        // previous call set them; int.Parse throws if Value is not numeric.
        if(stageTaskMeta == null)
        {
            Singleton<ToolManager>.Instance.ShowLineTip("");
            return;
        }
        if(int.Parse(stageTaskMeta.Value) == 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip("just test");
            return;
        }
        bool needResetEnable = false;
        // Pass state 1: the task is drawn as done, with the bar full at the configured target,
        // both buttons hidden and the claimed marker shown.
        if (passState == 1)
        {
            goTask.visible = false;
            goReward.visible = false;
            rewardedObj.visible = true;
            redObj.visible = false;
            getFame.visible = false;
            processSlider.max = int.Parse(stageTaskMeta.Value);
            processSlider.value = int.Parse(stageTaskMeta.Value);
        }
        else if (passState == 2)
        {
            // Pass state 2: live progress decides the widgets, and the whole row is hidden when
            // the module has no data for this task.
            WarOrderTask taskData = Singleton<StageModule>.Instance.GetTaskData(taskId);
            view.visible = taskData != null;
            if (taskData == null)
            {
                Singleton<ToolManager>.Instance.ShowLineTip("TODO");
                return;
            }
            curState = GetTaskState(taskData);
            goTask.visible = curState == (int)TaskState.NoReward;
            // Quick finish can be offered only while the task is unfinished here or in pass state
            // 3; needResetEnable carries that into the btnFindBack check at the end.
            needResetEnable = curState == (int)TaskState.NoReward;
            goReward.visible = curState == (int)TaskState.Rewarding;
            rewardedObj.visible = curState == (int)TaskState.Rewarded;
            redObj.visible = curState == (int)TaskState.Rewarding;
            getFame.visible = curState != (int)TaskState.Rewarded;
            processSlider.max = taskData.MaxValue;
            processSlider.value = taskData.CurValue;
        }
        else if (passState == 3)
        {
            // Pass state 3: the bar starts at 0 of the target and the go button is shown, though
            // OnClickTask answers it with a tip.
            goTask.visible = true;
            needResetEnable = true;
            goReward.visible = false;
            rewardedObj.visible = false;
            redObj.visible = false;
            getFame.visible = true;
            processSlider.max = int.Parse(stageTaskMeta.Value);
            processSlider.value = 0;
        }
        //奖励
        if (!string.IsNullOrEmpty(stageTaskMeta.Reward))
        {
            string[] reward = stageTaskMeta.Reward.Split(":");
            this.reward.visible = reward.Length != 0;
        }
        else
        {
            this.reward.visible = false;
        }
        getFame.text = string.Format(LanguageManager.Get("OtherTxt_38"), stageTaskMeta.Reputation);
        // Text is a format string whose {0} receives the target value, e.g. Text "Kill {0}" with
        // Value "20" shows "Kill 20".
        targetName.text = string.Format(stageTaskMeta.Text, stageTaskMeta.Value);

        int level = Singleton<HeroModel>.Instance.GetLevel();
        // Shown only when a cost item exists, the hero level is at least QuickFulfilTaskNeedLv and
        // needResetEnable is set; level 30 with NeedLv 30 passes, level 29 does not.
        btnFindBack.visible = (stageTaskMeta.QuickFulfilTaskCostItem != null && (!(level < stageTaskMeta.QuickFulfilTaskNeedLv))) && needResetEnable; 
    }

    /// <summary>
    /// Maps server progress to a display state. A server State of NoReward with CurValue below
    /// MaxValue stays NoReward, and NoReward at or above the max becomes Rewarding (claimable). Any
    /// other server State counts as Rewarded. For example, State 0 with CurValue 5 and MaxValue 5
    /// gives Rewarding.
    /// </summary>
    public int GetTaskState(WarOrderTask taskData)
    {
        if (taskData.State == (int)TaskState.NoReward)
        {
            if(taskData.CurValue < taskData.MaxValue)
            {
                return (int)TaskState.NoReward;
            }
            return (int)TaskState.Rewarding;
        }
        return (int)TaskState.Rewarded;
    }

    public void SetReward()
    {
        // Reward is expected as "itemId:count"; int.Parse throws if either part is missing or not
        // numeric.
        string[] reward = stageTaskMeta.Reward.Split(":");
        if(reward.Length != 0)
        {
            this.reward.SetData(int.Parse(reward[0]), int.Parse(reward[1]));
        }
    }

    public void OnClickTask(EventContext context)
    {
        if(passState == 3)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("StageTip_7"));
            return;
        }
        // A configured notice takes priority over navigation: it is shown and no jump happens.
        string notice = stageTaskMeta.Notice;
        if (!string.IsNullOrEmpty(notice))
        {
            Singleton<ToolManager>.Instance.ShowLineTip(notice);
            return;
        }
        if (!string.IsNullOrEmpty(stageTaskMeta.UIName) && stageTaskMeta.UIName != "")
        {
            // UIName holds a numeric id that serves both as the FunctionInterfaceLinkDB key and as
            // the jump target id.
            int index = int.Parse(stageTaskMeta.UIName);
            FunctionInterfaceLinkMeta meta = Singleton<DaoManager>.Instance.Query(DBName.FunctionInterfaceLinkDB, index, true) as FunctionInterfaceLinkMeta;
            GoOtherViewOrMap(meta, index);
        }
    }

    public void OnClickReward(EventContext context)
    {
        //领取奖励
        if (curState == (int)TaskState.Rewarding)
        {
            // Only a claimable task sends the request; curState comes from the last pass-state-2
            // SetData.
            Singleton<StageModule>.Instance.SendTaskReward(taskId);
        }
    }

    /// <summary>
    /// 界面跳转
    /// </summary>
    public void GoOtherViewOrMap(FunctionInterfaceLinkMeta meta, int uiId)
    {
        //跳转模糊搜索 || 跳转tips提炼界面
        if (meta.LinkType == FunctionInterfaceLinkMeta.ELinkType.Search || meta.LinkType == FunctionInterfaceLinkMeta.ELinkType.Tips)
        {
            // Search and Tips links hide StageView first when the player is outside a dungeon;
            // inside a dungeon, and for other link types, the jump happens with StageView left as
            // it is.
            if (!Singleton<DungeonModel>.Instance.CheckInDungeon())
            {
                if (meta.LinkType == FunctionInterfaceLinkMeta.ELinkType.Search || meta.LinkType == FunctionInterfaceLinkMeta.ELinkType.Tips)
                {
                    //界面在副本外才跳转模糊搜索，隐藏战阶界面
                    MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.StageView, false);
                }
                else
                {
                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("DailyExperience_14"));
                    return;
                }
            }
        }
        //界面跳转
        Singleton<InterfaceJumpManager>.Instance.JumpInterface(uiId);
    }

    //战阶任务状态
    public enum TaskState
    {
        /// <summary>
        /// GetTaskState compares the server's State field with NoReward (0); note that Rewarded is
        /// 1 and Rewarding is 2.
        /// </summary>
        NoReward = 0,
        Rewarded,
        Rewarding,
    }
}
