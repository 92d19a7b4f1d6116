/*
 * Runs the NPC conversation panel. OnShow picks one of three modes from the argument's type. A
 * TaskData plays a task's action rows as a scripted conversation. A ParamClientNpcTell shows one
 * client-configured line with one button. Any other argument is cast to NpcTellnfo and shows the
 * server-sent chat with its command buttons. Clicked commands either go to the server as an
 * '&'-joined string or start a local sequence of task action rows read by index and step, with
 * shared fields such as _sCmd, _actionIndex, _actionStep, _dialogTarget and _showText carrying
 * state between clicks. OnUpdate advances or clicks automatically after 10 seconds, and OnHide
 * restores the main view, may start a loop task and clears per-talk state.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Google.Protobuf.Collections;
using NetCmd;
using UnityEngine;
using FairyGUI;
using Module;

/// <summary>
/// npc对话界面
/// </summary>
public class DialogView : UIPanelBase
{
    #region 界面组件
    /// <summary>
    /// View wrapper built in OnInitUIMid from the panel's view; OnCreate and every later method
    /// read its controls, so it must exist before OnCreate runs.
    /// </summary>
    private MidDialogView _uiMid;
    #endregion

    #region 数据定义
    //是否点击了跳过对话
    private bool _skipDiaLog = false;
    //是否点击了自动做任务
    private bool _autoAction = false;

    //是否可点击NPC指令
    private bool _isCkick = false;
    //是否正在对话
    private bool _isTalking = false;
    //对话 "下一页"
    private const string _nextBtnImg = "[img]ui://UIDialog/arrows[/img]";
    /// <summary>
    /// Text of the current dialogue page; ShowBackFunc writes it to both text fields with the
    /// next-page arrow appended.
    /// </summary>
    private string _showText = string.Empty;
    //动作执行的步骤
    private int _actionStep = 0;
    /// <summary>
    /// Index column of the task action rows being played, parsed from the first parameter of a
    /// DoAction or checkActionType command; -1 until one is parsed, and 0 stops parsing.
    /// </summary>
    private int _actionIndex = -1;
    /// <summary>
    /// Quantity of step 1 of the action; ParseActionTellCmd only starts ActionNotDone when both
    /// this and _actionIndex are not -1.
    /// </summary>
    private int _quantity = -1;
    //目前NPC头像对着的 目标  0 NPC自己  1 玩家自己     2 使用来源NPCid做索引
    private int _playerLocation = 0;
    /// <summary>
    /// Current speaker, read by SetTalkPos: 0 is the conversation NPC, 1 the hero, and any other
    /// value is used as an NpcListDB id.
    /// </summary>
    private int _dialogTarget = 0;
    /// <summary>
    /// Server tell for the current talk; OnSendServerCmd addresses commands by its objId, OnHide
    /// checks its npcId and then sets it to null.
    /// </summary>
    private NpcTellnfo _info = null;
    /// <summary>
    /// Command whose finishInfos ActionNotDone rewrites into new choice buttons for action types 3
    /// and 6.
    /// </summary>
    private NpcTellCmd _npcTellCmd;
    private TaskActionType _actionType = TaskActionType.None;
    /// <summary>
    /// Commands currently rendered in listCmds, ordered by GetCmdSort; ActionNotDone replaces the
    /// list with rebuilt choices.
    /// </summary>
    private List<NpcTellCmd> _sCmd;
    /// <summary>
    /// Set by ShowCmdBtn when the first command is huanpao or rolltask and reset in OnShow; OnHide
    /// uses it to decide whether to start the roll task.
    /// </summary>
    private List<NpcTellCmd> _cacheRollSCmd;
    /// <summary>
    /// Reference time for OnUpdate's 10-second automatic step; set on show and on each mask click
    /// while talking.
    /// </summary>
    private float _lastClickTime;
    /// <summary>
    /// What OnUpdate does on timeout: NextTalkText calls NextDialog, ClickCmd clicks the first list
    /// item, None does nothing.
    /// </summary>
    private AutoType _autoType = AutoType.None;
    /// <summary>
    /// Lets ShowCmdBtn auto-click a leading DoAction command only once per OnNpcTalk.
    /// </summary>
    private bool _firstStartTalk = true;
    private CommonModelCom _modelComNpc;
    private CommonModelCom _modelComPlayer;

    private PlayerPropertyData _heroData;
    private CharPropertyData _npcData;
    /// <summary>
    /// Task whose reward SetRewardSHow shows; set by ParseActionTellCmd and by the VR path.
    /// </summary>
    private TaskData _taskData;

    // 这个npc是否类似于玩家的对话
    private bool _isPlayerAppr;
    // 是否是VR对话
    private bool _isVrConversation;
    // npc数据
    private NpcListMeta _npcMeta;
    // 当前VR对话步数
    private int _curVrStep;
    /// <summary>
    /// Action rows of the task's FinishAction, played in order by NextVrConversation using
    /// _curVrStep.
    /// </summary>
    private List<TaskActionMeta> _actions;
    /// <summary>
    /// 客户端npc对话时，使用的动作列表
    /// </summary>
    private List<TaskActionMeta> _cNpcTellActions;
    #endregion

    #region override
    /// <summary>
    /// Runs before OnCreate, which reads the controls of the wrapper created here.
    /// </summary>
    public override void OnInitUIMid()
    {
        _uiMid = new MidDialogView(view);
    }
    
    /// <summary>
    /// Binds list rendering and the three buttons; onClick.Set replaces any earlier handler instead
    /// of adding another.
    /// </summary>
    public override void OnCreate(object obj = null)
    {
        _uiMid.listCmds.itemRenderer = OnCmdItemRender;
        _uiMid.btnSkip.onClick.Set(OnClickSkip);
        _uiMid.btnMask.onClick.Set(OnClickBtnMask);
        _uiMid.btnQuit.onClick.Set(OnClickQuit);
        // Both model components are used as CommonModelCom by ClearModel and SetTalkPos without
        // null checks.
        _modelComNpc = _uiMid.modelNpc as CommonModelCom;
        _modelComPlayer = _uiMid.modelPlayer as CommonModelCom;
    }

    /// <summary>
    /// Dispatches on the argument's runtime type. TaskData and ParamClientNpcTell are tested first
    /// because the last branch casts directly to NpcTellnfo, which throws InvalidCastException for
    /// any other non-null type.
    /// </summary>
    public override void OnShow(object obj)
    {
        // Skip state is reset for every show, in all three modes.
        _skipDiaLog = false;
        var taskData = obj as TaskData;
        if (taskData != null)
        {
            SetRewardSHow(false);
            OnRecieveVrConversation(taskData);
            return;
        }

        var param = obj as ParamClientNpcTell;
        if (param != null)
        {
            OnClientNpcTell(param);
            return;
        }
        
        // Only the server-tell path releases the "NpcTell" UI lock mask.
        UIMgr.Instance.HideUILockMask("NpcTell");
        _isVrConversation = false;
        _lastClickTime = Time.time;
        _cacheRollSCmd = null;
        var info = (NpcTellnfo)obj;
        _info = info;
        _autoType = AutoType.None;
        _heroData = HeroModel.Instance.heroData;
        // Property data and the player-appearance flag come from the live NPC agent; if it has no
        // ComNpc the method logs and returns before OnNpcTalk, so no dialogue is set up.
        var npcObj = CharManager.Instance.GetNpcAgentByNpcId(info.npcId);
        var comNpc = npcObj.GetComponent<ComNpc>();
        if (comNpc == null)
        {
            Logger.LogError("没找到npc, NpcId是：" + _info.npcId);
            return;
        }
        _npcData = comNpc.comProp.propertyData;
        _isPlayerAppr = comNpc.isPlayerAppr;
        // NextDialog does nothing for server tells unless _isCkick is true.
        _isCkick = true;
        _isTalking = false;
        _uiMid.btnSkip.visible = false;
        SetRewardSHow(false);
        OnNpcTalk(info);
    }

    /// <summary>
    /// Restores the main view and broadcasts NPC_TALK_END before any roll-task handling, then
    /// resets the npc-tell flag, the models and per-talk data.
    /// </summary>
    public override void OnHide()
    {
        if (UIMgr.Instance.PanelIsShow(UIDefine.MainView) == false)
        {
            UIMgr.Instance.ShowPanel(UIDefine.MainView);
        }
        EventCenter.Instance.Broadcast(EventEnum.NPC_TALK_END);

        List<string> tempNpcIds = new List<string>();

        // Collects NPC ids from the current loop mission's Target. Entries are split on '|' and
        // each entry on ':', and an entry whose second field is "2" contributes its third field.
        // Example: "a:2:305|b:1:7" yields ["305"].
        if (TaskModule.Instance.currentRollData != null)
        {
            // The mission row key is built from rollId and levelId by LoopMissionDao.ConvertId.
            int rollData = LoopMissionDao.ConvertId(TaskModule.Instance.currentRollData.rollId, TaskModule.Instance.currentRollData.levelId);
            var loopMissionMeta = DaoManager.Instance.Query(DBName.LoopMissionDB, rollData, true) as LoopMissionMeta;
            if (loopMissionMeta != null)
            {
                string[] tempArr = loopMissionMeta.Target.Split("|", StringSplitOptions.None);

                for (int i = 0; i < tempArr.Length; i++)
                {
                    string[] reqTypeStr = tempArr[i].Split(":", StringSplitOptions.None);
                    if (reqTypeStr[1] == "2")
                    {
                        tempNpcIds.Add(reqTypeStr[2]);
                    }
                }
            }
        }

        if (_info != null)
        {
            // int.Parse throws on a non-numeric npcId. When this NPC is id 119 or a loop-mission
            // target, and ShowCmdBtn cached a huanpao or rolltask list, the roll data is broadcast
            // as a new task and StartHandleTask is scheduled through DelayDoByTime with 10.
            if (int.Parse(_info.npcId) == 119 || tempNpcIds.Contains(_info.npcId))
            {
                if (_cacheRollSCmd != null)
                {
                    if (_cacheRollSCmd[0].cmd.type == "huanpao" || _cacheRollSCmd[0].cmd.type == "rolltask")
                    {
                        UIMgr.Instance.Broadcast(UIEventType.ON_NEW_TASK, TaskModule.Instance.currentRollData);
                        TimeManager.Instance.DelayDoByTime(10, () =>
                        {
                            TaskModule.Instance.StartHandleTask(TaskModule.Instance.currentRollData);
                        });
                    }
                }
            }
        }

        // Clears the module's npc-tell flag as the conversation ends.
        NpcModule.Instance.SetIsSendNpcTell(false);
        ClearModel();
        _info = null;
        // An empty client action list makes NextDialog and OnCmdItemRender fall back to
        // server-tell handling.
        _cNpcTellActions?.Clear();
    }

    #endregion

    #region 点击NPC对话页面 操作处理

    /// <summary>
    /// 点击跳过按钮
    /// </summary>
    /// <param name="context"></param>
    private void OnClickSkip(EventContext context)
    {
        // Skip acts once until CloseSkip re-arms it on the next command click. It shows the
        // current page with the arrow and then advances; GetShowTextInfo and NextVrConversation
        // read _skipDiaLog to jump to the last step.
        if (!_skipDiaLog)
        {
            _skipDiaLog = true;
            ShowBackFunc();
            NextDialog();
            _uiMid.btnSkip.visible = false;
        }
    }

    /// <summary>
    /// While a conversation is active, a click advances it and restarts the 10-second auto timer;
    /// otherwise the panel closes. _isTalking turns true only after a command click or in the VR
    /// and client modes.
    /// </summary>
    private void OnClickBtnMask()
    {
        if (_isTalking)
        {
            NextDialog();
            _lastClickTime = Time.time;
            return;
        }
        Hide();
    }

    /// <summary>
    /// 显示下一段对话
    /// </summary>
    private void NextDialog()
    {
        // VR type dialog now.
        // later, there might be more types.
        if (_isVrConversation)
        {
            NextVrConversation();
            return;
        }

        // A client-configured tell has a single button and no further pages, so advancing does
        // nothing while _cNpcTellActions holds rows.
        if (_cNpcTellActions != null && _cNpcTellActions.Count > 0)
        {
            return;
        }

        if (!_isCkick) return;
        // _autoAction is true while a DoAction sequence plays; each call then advances one action
        // step, otherwise the command list is shown.
        if (_autoAction)
        {
            ActionNotDone();
        }
        else if (_isCkick)
        {
            ShowCmdBtn();
        }
        else
        {
            Hide();
        }
    }
    /// <summary>
    /// Shows the command list built from _sCmd, leaving a trailing exit command unrendered:
    /// [DoAction, exit] shows one button. A leading DoAction is clicked automatically on the first
    /// display. Otherwise the auto timer is set to click, and the task reward is shown unless the
    /// first command is huanpao or rolltask, in which case the list is cached for OnHide.
    /// </summary>
    private void ShowCmdBtn()
    {
        if (_sCmd[_sCmd.Count - 1].cmd.type == "exit")
        {
            _uiMid.listCmds.numItems = _sCmd.Count - 1;
        }
        else
        {
            _uiMid.listCmds.numItems = _sCmd.Count;
        }
        
        _uiMid.listCmds.visible = true;
        _uiMid.btnSkip.visible = false;
        if (_uiMid.listCmds.numItems > 0)
        {
            if (_firstStartTalk && _sCmd[0].cmd.type == "DoAction")
            {
                // Setting numItems just above creates the item, so child 0 exists to be clicked.
                _uiMid.listCmds.GetChildAt(0).onClick.Call();
                _firstStartTalk = false;

                if (_sCmd[0].cmd.type == "DoAction")
                {
                    SetRewardSHow(false);
                }
            }
            else
            {
                _autoType = AutoType.ClickCmd;

                if (_sCmd[0].cmd.type != "huanpao" && _sCmd[0].cmd.type != "rolltask")
                {
                    SetRewardSHow(true);
                }
                else
                {
                    _cacheRollSCmd = _sCmd;
                }
            }
        }

        // During a user-guide step the guide is told that the command list is up.
        if (UIMgr.Instance.UserGuideState != UserGuideState.NULL)
        {
            UIMgr.Instance.Broadcast(UIEventType.UserguildSelectCmd, null);
        }
    }

    /// <summary>
    /// Hiding the list switches the auto timer to advancing text and hides the reward.
    /// </summary>
    private void HideCmdBtn()
    {
        _uiMid.listCmds.visible = false;
        _autoType = AutoType.NextTalkText;
        
        SetRewardSHow(false);
    }

    #endregion

    #region 对话相关处理

    /// <summary>
    /// Entry for a server tell, also reached through the OnNpcTell UI event. InitData hides the
    /// command list first. With at most one command the chat is resolved line by line through
    /// GetTextValue. With more, GetShowText returns text only for a finishdupevent or rolltask
    /// first command, and an empty text goes straight to NextDialog to show the buttons.
    /// </summary>
    private void OnNpcTalk(object info)
    {
        InitData();
        _autoAction = false;
        _info = (NpcTellnfo)info;
        // The check only logs; the method continues either way.
        if (_info == null || _info.objId == 0)
        {
            Logger.LogError("npc对话异常！");
        }

        _npcMeta = DaoManager.Instance.Query(DBName.NpcListDB, _info.npcId) as NpcListMeta;
        _sCmd = GetCmdSort(_info.sCmd);
        if (_sCmd.Count <= 1)
        {
            _showText = GetTextValue(_info.chat);
        }
        else
        {
            _showText = GetShowText();
        }
        _firstStartTalk = true;
        SetTalkPos();
        if (string.IsNullOrEmpty(_showText))
        {
            NextDialog();
            return;
        }
        // Passing true makes StartShowText call NextDialog after drawing the text, so the commands
        // appear under the first page.
        StartShowText(true);
    }

    /// <summary>
    /// 获取显示文本
    /// </summary>
    /// <returns></returns>
    private string GetShowText()
    {
        // Returns the global text for the chat key only when the first command is finishdupevent
        // or rolltask; any other case gives an empty string.
        var textStr = string.Empty;
        if (_sCmd.Count>0 && _sCmd[0].cmd.type == "finishdupevent") ///结束试炼
        {
            textStr = ToolManager.Instance.GetGlobalText(_info.chat);
        }
        else if(_sCmd.Count>0 && _sCmd[0].cmd.type == "rolltask") //暗月马戏团接取任务
        {
            textStr = ToolManager.Instance.GetGlobalText(_info.chat);
        }

        return textStr;
    }

    /// <summary>
    /// 指令排序
    /// </summary>
    /// <param name="sCmd"></param>
    /// <returns></returns>
    private List<NpcTellCmd> GetCmdSort(List<NpcTellCmd> sCmd)
    {
        // Keeps input order but moves the first exit command without task state to the end; later
        // exit commands stay in place. Example: [exit, talk, DoAction] becomes [talk, DoAction,
        // exit].
        List<NpcTellCmd> sorted = new List<NpcTellCmd>();
        NpcTellCmd exitCmd = null;
        for (int i = 0; i < sCmd.Count; i++)
        {
            if (GetTaskState(sCmd[i]) != TaskState.None)
            {
                sorted.Add(sCmd[i]);
            }
            else
            {
                if (sCmd[i].cmd.type == "exit" && exitCmd == null)
                {
                    exitCmd = sCmd[i];
                }
                else
                {
                    sorted.Add(sCmd[i]);
                }
            }
        }
        if (exitCmd != null)
        {
            sorted.Add(exitCmd);
        }
        return sorted;
    }

    /// <summary>
    /// 获取docation指令任务状态
    /// </summary>
    /// <param name="cmd"></param>
    /// <returns></returns>
    private TaskState GetTaskState(NpcTellCmd cmd)
    {
        // Only DoAction commands get a state. The first parameter is the action index, step 1 of
        // that index is looked up in TaskActionDB, and its TaskId is passed to TaskModule. Index 0
        // or a missing row gives None, and a row with TaskId 0 counts as Unfinish.
        var taskState = TaskState.None;
        if (cmd.cmd.type == "DoAction")
        {
            int actionIndex = Convert.ToInt32(cmd.cmd.parms[0]);
            if (actionIndex == 0)
            {
                return taskState;
            }
            GameData gameData = new GameData();
            gameData["index"] = actionIndex;
            gameData["step"] = 1;
            var meta = DaoManager.Instance.Query(DBName.TaskActionDB, gameData) as TaskActionMeta;
            if (meta != null)
            {
                int taskId = meta.TaskId;
                if (taskId != 0)
                {
                    taskState = TaskModule.Instance.GetTaskState(taskId);
                }
                else
                {
                    taskState = TaskState.Unfinish;
                }
            }
        }

        return taskState;
    }

    /// <summary>
    /// Clears both text fields and makes the NPC the speaker again before a new tell.
    /// </summary>
    private void InitData()
    {
        _showText = string.Empty;
        _dialogTarget = 0;
        _uiMid.talkContent.text = _showText;
        _uiMid.talkContent2.text = _showText;
        HideCmdBtn();
    }

    /// <summary>
    /// 动作未完成
    /// </summary>
    private void ActionNotDone()
    {
        // Steps are 1-based: CheckAction and ParseActionTellCmd reset _actionStep to 0, so the
        // first call reads step 1.
        HideCmdBtn();
        _actionStep += 1;
         
        // GetShowTextInfo returns this step's row. When skipping or at the second-to-last step, it
        // instead shows the previous row's text and returns the last row.
        var meta = GetShowTextInfo();
        int actionType = meta.ActionType;
        int id = meta.DialogueAttribution;
        //动作类型是3时：目标永远是自己
        if (_dialogTarget != id && actionType != 3)
        {
            _dialogTarget = id;
            SetTalkPos();
        }

        // Type 0 is plain speech: the row's content becomes the page, and the next mask click or
        // auto-timer tick calls this again for the following step.
        if (actionType == 0)
        {
            //任务npc说话
            _showText = meta.Content;
            StartShowText();
        }
        else if (actionType == 3)
        {
            // Type 3 turns the ';'-separated content into choice labels matched by position to
            // finishInfos. Entry i gets content[i] when it exists and is not empty; an exit entry
            // without text gets the localized Exit label. Example: "Yes;;" with [accept, decline,
            // exit] gives accept("Yes") and exit("Exit"). Clearing _autoAction makes later clicks
            // show these buttons.
            string[] content = meta.Content.Split(';');
            List<NpcTellCmd> cmds = new List<NpcTellCmd>();
            for (int i = 0; i < _npcTellCmd.finishInfos.Count; i++)
            {
                if (i <= content.Length - 1 && !string.IsNullOrEmpty(content[i]))
                {
                    _npcTellCmd.finishInfos[i].content = content[i];
                    var tempCmd = new NpcTellCmd();
                    tempCmd.cmd = _npcTellCmd.finishInfos[i];
                    cmds.Add(tempCmd);
                }
                else if(_npcTellCmd.finishInfos[i].type == "exit")
                {
                    _npcTellCmd.finishInfos[i].content = LanguageManager.Get("Exit");
                    var tempCmd = new NpcTellCmd();
                    tempCmd.cmd = _npcTellCmd.finishInfos[i];
                    cmds.Add(tempCmd);
                }
            }
            _sCmd = cmds;
            ShowCmdBtn();
            _autoAction = false;
        }
        else if(actionType == 6)
        {
            // Type 6 builds choices the same way, but every checkActionType entry, shown or not,
            // becomes a cmdType 2 command whose parameters are this row's ActionIdx and
            // ActionStep, for CheckAction to resolve.
            string[] content = meta.Content.Split(';');
            List<NpcTellCmd> cmds = new List<NpcTellCmd>();
            for (int i = 0; i < _npcTellCmd.finishInfos.Count; i++)
            {
                if(i <= content.Length - 1 && !string.IsNullOrEmpty(content[i]))
                {
                    _npcTellCmd.finishInfos[i].content = content[i];
                    var tempCmd = new NpcTellCmd();
                    if(_npcTellCmd.finishInfos[i].type == "checkActionType")
                    {
                        _npcTellCmd.finishInfos[i].cmdType = 2;
                        _npcTellCmd.finishInfos[i].parms[0] = meta.ActionIdx.ToString();
                        _npcTellCmd.finishInfos[i].parms[1] = meta.ActionStep.ToString();
                    }
                    tempCmd.cmd = _npcTellCmd.finishInfos[i];
                    cmds.Add(tempCmd);
                }
                else
                {
                    if(_npcTellCmd.finishInfos[i].type == "exit")
                    {
                        _npcTellCmd.finishInfos[i].content = LanguageManager.Get("Exit");
                        var tempCmd = new NpcTellCmd();
                        tempCmd.cmd = _npcTellCmd.finishInfos[i];
                        cmds.Add(tempCmd);
                    }
                    if(_npcTellCmd.finishInfos[i].type == "checkActionType")
                    {
                        _npcTellCmd.finishInfos[i].cmdType = 2;
                        _npcTellCmd.finishInfos[i].parms[0] = meta.ActionIdx.ToString();
                        _npcTellCmd.finishInfos[i].parms[1] = meta.ActionStep.ToString();
                    }
                }
            }
            _sCmd = cmds;
            ShowCmdBtn();
            _autoAction = false;
        }
    }
    private TaskActionMeta GetShowTextInfo()
    {
        // QueryLastAction gives the final step for the index. Example with last step 5: steps 1 to
        // 3 return their own rows; at step 4, or at any step after skip, step 4's text is shown
        // here and step 5's row is returned, so its action type drives ActionNotDone.
        GameData gameData = new GameData();
        var dao = DaoManager.Instance.GetDao<TaskActionDao>(DBName.TaskActionDB);
        int lastStep = dao.QueryLastAction(_actionIndex, _actionStep);

        if (!_skipDiaLog && _actionStep != lastStep - 1)
        {
            gameData["index"] = _actionIndex;
            gameData["step"] = _actionStep;
            return DaoManager.Instance.Query(DBName.TaskActionDB, gameData) as TaskActionMeta;
        }
        else
        {//点击跳过以及最后步骤用以下逻辑
            gameData["index"] = _actionIndex;
            gameData["step"] = lastStep;
            TaskActionMeta lastMeta = DaoManager.Instance.Query(DBName.TaskActionDB, gameData) as TaskActionMeta;
            int preStep = lastStep - 1;
            gameData["index"] = _actionIndex;
            gameData["step"] = preStep;
            TaskActionMeta info = DaoManager.Instance.Query(DBName.TaskActionDB, gameData) as TaskActionMeta;
            if (info != null)
            {
                _showText = info.Content;
                StartShowText();
                int id = info.DialogueAttribution;
                if (_dialogTarget != id)
                {
                    _dialogTarget = id;
                    SetTalkPos();
                }
            }
            return lastMeta;
        }
    }
    /// <summary>
    /// Both text fields always receive the same text.
    /// </summary>
    private void ShowBackFunc()
    {
        _uiMid.talkContent.text = _showText + _nextBtnImg;
        _uiMid.talkContent2.text = _showText + _nextBtnImg;
    }

    /// <summary>
    /// Sets speaker name and model from _dialogTarget. 1 shows the hero; 0 shows the conversation
    /// NPC's name from _npcMeta and its property data. Any other value is read as an NpcListDB id
    /// and rendered from a fresh property set holding that NPC's Figure and NpcCode. Models are
    /// cleared first, so one speaker model shows at a time.
    /// </summary>
    public void SetTalkPos()
    {
        if (_dialogTarget == 1)
        {
            _uiMid.txtName.text = HeroModel.Instance.heroData.GetName();
            _uiMid.txtName1.text = HeroModel.Instance.heroData.GetName();
            ClearModel();
            _modelComPlayer.ShowModel(ObjType.Player, _heroData);
        }
        else if (_dialogTarget == 0)
        {
            _uiMid.txtName.text = _npcMeta.NpcName;
            _uiMid.txtName1.text = _npcMeta.NpcName;
            ClearModel();

            // 如果这个npc是先前玩家的显示，需要把appr设置为0
            if (_isPlayerAppr)
            {
                // The appearance value is set to 0 on _npcData itself before the model is shown.
                _npcData.SetIntValue(PropCode.Attr_Appr, 0);
            }

            _modelComNpc.ShowModel(ObjType.NPC, _npcData);
        }
        else
        {
            ClearModel();
            var info = DaoManager.Instance.Query(DBName.NpcListDB, _dialogTarget.ToString()) as NpcListMeta;
            _uiMid.txtName.text = info.NpcName;
            _uiMid.txtName1.text = info.NpcName;
            var dat = new PlayerPropertyData(new RepeatedField<PerProperty>(), CharManager.Instance.GetNewId());
            dat.SetIntValue(PropCode.Attr_Appr, info.Figure);
            dat.SetStrValue(PropCode.Attr_NpcId, info.NpcCode);
            _modelComNpc.ShowModel(ObjType.NPC, dat);
        }
    }

    /// <summary>
    /// 获取文本
    /// </summary>
    /// <param name="key">key</param>
    /// <returns></returns>
    private string GetTextValue(string key)
    {
        // Each '\n'-separated line is a key, optionally followed by '&' fields, and only the part
        // before the first '&' is looked up in GlobalTextDB. Found TalkShow values are joined with
        // '\n', so "k1&x\nk2" with both found gives TalkShow(k1), '\n', TalkShow(k2). A missing
        // key is appended raw followed by '\n', empty keys are skipped, and while _autoAction is
        // set the input is returned unchanged.
        string[] lines = key.Split('\n');
        StringBuilder value = new StringBuilder();
        string temp = string.Empty;
        //与跳过状态一致 针对战斗剧情对话
        if (_autoAction)
        {
            value.Append(key);
        }
        else
        {
            foreach (var item in lines)
            {
                temp = item;
                string[] sValue = temp.Split("&");
                string textKey = sValue[0];
                if (!string.IsNullOrEmpty(textKey))
                {
                    var globalTextMeta = DaoManager.Instance.Query(DBName.GlobalTextDB, textKey, false) as GlobalTextMeta;
                    if (globalTextMeta != null)
                    {
                        temp = globalTextMeta.TalkShow;

                        if (value.Length <= 0)
                        {
                            value.Append(temp);
                        }
                        else
                        {
                            value.Append('\n');
                            value.Append(temp);
                        }
                    }
                    else
                    {
                        //临时加上找不到数据原样输出
                        value.Append(textKey);
                        value.Append('\n');
                    }
                }
            }
        }
        return value.ToString();
    }

    #region 按钮命令
    /// <summary>
    /// In client-tell mode the item shows the last action row's content and runs OnClickClientCmd.
    /// Otherwise item index maps to _sCmd[index], localized through GetTextValue; the index is
    /// captured in the click closure, and null entries are hidden and unnamed.
    /// </summary>
    private void OnCmdItemRender(int index, GObject obj)
    {
        GButton item = obj as GButton;

        if (_cNpcTellActions != null && _cNpcTellActions.Count > 0)
        {
            item.title = _cNpcTellActions[_cNpcTellActions.Count - 1].Content;
            item.onClick.Set(() => OnClickClientCmd());
        }
        else
        {
            NpcTellCmd cmd = _sCmd[index];
            if (cmd != null)
            {
                item.visible = true;
                item.title = GetTextValue(cmd.cmd.content);
                item.icon = GetIconName(cmd);
                item.name = index.ToString();
                item.selected = false;

                item.onClick.Set(() => OnClickServerCmd(index));
            }
            else
            {
                item.visible = false;
                item.name = string.Empty;
            }
        }
    }

    /// <summary>
    /// Acts on the last action row. Type 7 reads a ConveyDB row from ActionTypeParam, closes the
    /// panel and sends the transmit request from the transfer progress bar's callback. Type 8
    /// requests the find-NPC reward for this NPC's ObjId and closes. Other types leave the panel
    /// open.
    /// </summary>
    private void OnClickClientCmd()
    {
        CloseSkip();

        if (_cNpcTellActions == null || _cNpcTellActions.Count == 0)
        {
            return;
        }

        var ntc = _cNpcTellActions[_cNpcTellActions.Count - 1];
        if (ntc.ActionType == 7)
        {
            // '使用传送器'需要点击传送'按钮'，会产生对话；
            ConveyMeta cm = DaoManager.Instance.Query(DBName.ConveyDB, int.Parse(ntc.ActionTypeParam)) as ConveyMeta;
            Hide();
            ToolManager.Instance.ShowTransferProgramBar(() =>
            {
                CharModule.Instance.SendTransmitReq(cm.idx, (int)cm.Type);
            }, -1f, "MainViewTihsi_3");
            return;
        }
        else if (ntc.ActionType == 8)
        {
            FestivalActivityModule.Instance.SendGetFindNpcReward(_npcData.ObjId);
            Hide();
        }
    }

    /// <summary>
    /// A rolltask needs a team: without one the player is asked, a team is created on confirm, and
    /// the command is not sent. cmdType 1 goes to the server, while cmdType 2 is handled locally:
    /// DoAction plays action steps and checkActionType may enter a dungeon. Setting _isTalking
    /// afterwards makes mask clicks advance instead of closing.
    /// </summary>
    private void OnClickServerCmd(int index)
    {
        CloseSkip();

        NpcTellCmd cmd = _sCmd[index];
        if (cmd == null)
        {
            return;
        }

        if (cmd.cmd.type == "rolltask" && !TeamModel.Instance.HasTeam())
        {
            ToolManager.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), LanguageManager.Get("RollTaskTip_1"), () => 
            {
                TeamModule.Instance.SendCreateTeam(1, 1, true, false, "", false, () => 
                {
                    ToolManager.Instance.ShowTipLineByLanguageId("RollTaskTip_2");
                });
            });

            return;
        }

        if (cmd.cmd.cmdType == 1)
        {
            OnSendServerCmd(cmd.cmd);
        }
        else if (cmd.cmd.cmdType == 2)
        {
            if (cmd.cmd.type == "DoAction")
            {
                _autoAction = true;
                TaskModule.Instance.SetState(true);
                ParseActionTellCmd(cmd);
                // The skip button appears only when the action left no choice buttons on screen.
                if (!_uiMid.listCmds.visible)
                {
                    _uiMid.btnSkip.visible = true;
                }
            }
            else if(cmd.cmd.type == "checkActionType")
            {
                CheckAction(cmd);
            }
        }
        _isTalking = true;
    }

    /// <summary>
    /// Looks up the row named by the command's two parameters (index, step). A type-6 row with a
    /// parameter enters the dungeon with that id and closes the panel; any other row does nothing
    /// further here.
    /// </summary>
    private void CheckAction(NpcTellCmd cmd)
    {
        if (cmd == null)
            return;

        _npcTellCmd = cmd;
        _actionIndex = Convert.ToInt32(cmd.cmd.parms[0]);
        if (_actionIndex == 0)
        {
            return;
        }
        _actionStep = 0;
        GameData gameData = new GameData();
        gameData["index"] = _actionIndex;
        gameData["step"] = Convert.ToInt32(cmd.cmd.parms[1]);
        var actionTellmeta = DaoManager.Instance.Query(DBName.TaskActionDB, gameData) as TaskActionMeta;
        if (actionTellmeta == null)
        {
            Logger.LogDebug($"没有该任务的动作配置,_actionIndex:{_actionIndex}");
            return;
        }
        if (actionTellmeta.ActionType == 6)
        {
            if (!string.IsNullOrEmpty(actionTellmeta.ActionTypeParam))
            {
                DungeonModel.Instance.EnterDungeon(int.Parse(actionTellmeta.ActionTypeParam), 0);
                Hide();
                return;
            }
        }
    }
    /// <summary>
    /// Starts a sequence from step 1 of the command's index. A type-6 first step with a parameter
    /// sends a dungeon entry request instead. Otherwise the row's task is fetched: a finished task
    /// is auto-submitted at its current step and the panel closes. An unfinished one becomes
    /// _taskData, and ActionNotDone plays step 1 when Quantity is not -1.
    /// </summary>
    private void ParseActionTellCmd(NpcTellCmd cmd)
    {
        if (cmd == null)
            return;

        _npcTellCmd = cmd;
        _actionIndex = Convert.ToInt32(cmd.cmd.parms[0]);
        if (_actionIndex == 0)
        {
            return;
        }
        _actionStep = 0;
        _actionType = TaskActionType.None;
        GameData gameData = new GameData();
        gameData["index"] = _actionIndex;
        gameData["step"] = 1;
        var actionTellmeta = DaoManager.Instance.Query(DBName.TaskActionDB, gameData) as TaskActionMeta;
        if (actionTellmeta == null)
        {
            Logger.LogDebug($"没有该任务的动作配置,_actionIndex:{_actionIndex}");
            return;
        }
        if (actionTellmeta.ActionType == 6)
        {
            if (!string.IsNullOrEmpty(actionTellmeta.ActionTypeParam))
            {
                DungeonModule.Instance.SendEnterDungeon(int.Parse(actionTellmeta.ActionTypeParam), 0);
                return;
            }
        }
        int taskId = actionTellmeta.TaskId;
        // A zero TaskId is only logged; the lookup below still runs with 0.
        if (taskId == 0)
        {
            Logger.LogError($"动作任务表没有配对应的任务id,ActionIdx:{actionTellmeta.ActionIdx};step:{actionTellmeta.ActionStep}");
        }
        TaskData info = TaskModule.Instance.GetTaskDataById(taskId);
        if (info == null)
        {
            Logger.LogDebug($"没有该任务,taskId:{taskId}");
            return;
        }
        //完成     
        if (info.IsTaskOver())
        {
            int subStep = info.GetTaskStep();
            TaskModule.Instance.AutoSubmitTask(info, subStep);
            Hide();
            return;
        }
        _taskData = info;
        _quantity = actionTellmeta.Quantity;

        //动作执行
        if (_quantity != -1 && _actionIndex != -1)
        {
            ActionNotDone();
        }
        else
        {
            Logger.LogDebug("TaskActionDao缺少配置文件");
        }
    }

    /// <summary>
    /// finishdupevent first requires guild activity authority. The payload is the type followed by
    /// the parameters, all joined by '&amp;', so type "npcshop" with parms ["3","1"] sends
    /// "npcshop&amp;3&amp;1", addressed by the tell's objId.
    /// </summary>
    private void OnSendServerCmd(Cmd cmd)
    {
        if (cmd == null)
            return;

        if (cmd.type == "finishdupevent" && !GuildModel.Instance.IsHaveActAuthority())
        {
            ToolManager.Instance.ShowTipLineByLanguageId("Guild_Tishi_50");
            return;
        }

        string value = cmd.type;
        if (cmd.parms != null && cmd.parms.Count > 0)
        {
            value = value + "&" + string.Join("&", cmd.parms);
        }
        NpcModule.Instance.SendNpcCmd(_info.objId, value);
    }

    //任务对话切换  取消跳过状态
    private void CloseSkip()
    {
        // Also clears the skip button's selected state when it differs.
        _skipDiaLog = false;
        if (_uiMid.btnSkip.selected != _skipDiaLog)
        {
            _uiMid.btnSkip.selected = _skipDiaLog;
        }
    }

    //开始显示文本
    private void StartShowText(bool showCmdBtn = false)
    {
        // Both branches show the page; only a non-skipped call with showCmdBtn true continues into
        // NextDialog.
        if (_skipDiaLog)
        {
            ShowBackFunc();
        }
        else
        {
            ShowBackFunc();
            if (showCmdBtn)
            {
                NextDialog();
            }
        }
    }

    //获取icon图片
    private string GetIconName(NpcTellCmd cmd)
    {
        // Default icon for ordinary commands. exit, OpenUI, npcshop and npcsell get fixed icons.
        // DoAction maps its task state: Accept and None share one icon, Submit and Finish another,
        // and any other state keeps the default.
        string talkIcon = "ui://Dialog/rw_zjm_dhicon03";
        string cmdtype = cmd.cmd.type;
        if (cmdtype.Equals("exit"))
        {
            talkIcon = "ui://Dialog/rw_zjm_dhicon04";
        }
        else if (cmdtype.Equals("OpenUI"))
        {
            talkIcon = "ui://Dialog/rw_zjm_dhicon05";
        }
        else if (cmdtype.Equals("npcshop"))
        {
            talkIcon = "ui://Dialog/rw_zjm_dhicon05";
        }
        else if (cmdtype.Equals("npcsell"))
        {
            talkIcon = "ui://Dialog/rw_zjm_dhicon05";
        }
        else if (cmdtype.Equals("DoAction"))
        {
            TaskState state = GetTaskState(cmd);
            switch (state)
            {
                case TaskState.Accept:
                    talkIcon = "ui://Dialog/rw_zjm_dhicon02";
                    break;
                case TaskState.Submit:
                    talkIcon = "ui://Dialog/rw_zjm_dhicon01";
                    break;
                case TaskState.Unfinish:
                    talkIcon = "ui://Dialog/rwbj_gq_wh";
                    break;
                case TaskState.Finish:
                    talkIcon = "ui://Dialog/rw_zjm_dhicon01";
                    break;
                case TaskState.None:
                    talkIcon = "ui://Dialog/rw_zjm_dhicon02";
                    break;
                default:
                    break;
            }
        }
        return talkIcon;
    }

    /// <summary>
    /// 设置任务奖励显示
    /// </summary>
    /// <param name="isShow">是否显示</param>
    private void SetRewardSHow(bool isShow)
    {
        // Controller index 0 hides the reward and 1 shows it. A null or empty reward list returns
        // without touching the controller, leaving the earlier index in place.
        if(!isShow||_taskData==null)
        {
            _uiMid.ctShowReward.selectedIndex = 0;
        }
        else
        {
            List<ItemInfo> reward = _taskData.GetTaskReward();
            if (reward == null || reward.Count == 0) return;
            _uiMid.ctShowReward.selectedIndex = 1;
            UIHelper.Instance.SetItemList(_uiMid.listReward, reward);
        }
    }
    #endregion

    private void OnClickQuit()
    {
        Hide();
    }

    /// <summary>
    /// 清理模型
    /// </summary>
    private void ClearModel()
    {
        // Both model slots are cleared, whichever was showing.
        _modelComNpc.ClearModel();
        _modelComPlayer.ClearModel();
    }
    #endregion

    #region 每帧更新点击
    public override void OnUpdate()
    {
        // Acts once per 10 seconds of Time.time after _lastClickTime: NextTalkText advances the
        // page, and ClickCmd clicks the first command as a player would. Resetting _lastClickTime
        // first spaces out repeated automatic steps.
        if (_lastClickTime + 10 <= Time.time)
        {
            _lastClickTime = Time.time;
            if (_autoType == AutoType.NextTalkText)
            {
                NextDialog();
            }
            else if (_autoType == AutoType.ClickCmd)
            {
                if (_uiMid.listCmds.numItems > 0)
                {
                    _uiMid.listCmds.GetChildAt(0).onClick.Call();
                }
            }
        }
    }
    #endregion

    #region 注册事件
    /// <summary>
    /// A new tell arriving while the panel is open goes straight to OnNpcTalk and skips OnShow's
    /// setup of _npcData and the click flags.
    /// </summary>
    public override void OnAddUIListener()
    {
        AddListener(UIEventType.OnNpcTell, OnNpcTalk);
        AddListener(UIEventType.UIModelLoaded, OnUIModelLoaded);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnNpcTell, OnNpcTalk);
        RemoveListener(UIEventType.UIModelLoaded, OnUIModelLoaded);
    }

    /// <summary>
    /// After a model loads, the NPC model is turned to _npcMeta's MutualDirection unless the hero
    /// is speaking.
    /// </summary>
    private void OnUIModelLoaded(object obj)
    {
        if (_dialogTarget != 1)
        {
            _modelComNpc.SetAgentAngleY(_npcMeta.MutualDirection);
        }
    }
    #endregion

    #region VR conversation

    /// <summary>
    /// Builds display-only NPC data from the task's aim NPC in NpcListDB rather than from a scene
    /// agent. Skip is offered from the start, and the player-appearance flag comes from
    /// PlayerApprId being positive.
    /// </summary>
    private void OnRecieveVrConversation(TaskData taskData)
    {
        if (string.IsNullOrEmpty(taskData.GetTaskAimNpc()))
        {
            Logger.LogDebug("任务npc为空");
            return;
        }

        _lastClickTime = Time.time;
        _taskData = taskData;
        _isVrConversation = true;
        _uiMid.btnSkip.visible = true;
        HideCmdBtn();
        string npcId = taskData.GetTaskAimNpc();
        var dat = new PlayerPropertyData(new RepeatedField<PerProperty>(), CharManager.Instance.GetNewId());
        _npcMeta = DaoManager.Instance.Query(DBName.NpcListDB, npcId) as NpcListMeta;
        dat.SetIntValue(PropCode.Attr_Appr, _npcMeta.Figure);
        dat.SetStrValue(PropCode.Attr_NpcId, npcId);
        _isPlayerAppr = _npcMeta.PlayerApprId > 0;
        _npcData = dat;
        _heroData = HeroModel.Instance.heroData;

        _curVrStep = 0;
        DoVrConversation();
    }

    /// <summary>
    /// Loads all action rows of the task's FinishAction and shows the first at once; after that,
    /// mask clicks or OnUpdate every 10 seconds advance the conversation.
    /// </summary>
    private void DoVrConversation()
    {
        var dao = DaoManager.Instance.GetDao(DBName.TaskActionDB) as TaskActionDao;
        _actions = dao.QueryByActionId(_taskData.GetTaskMeta().FinishAction);

        // guarantee a dialog is shown.
        NextVrConversation();

        _autoType = AutoType.NextTalkText;
    }

    /// <summary>
    /// Each call shows _actions[_curVrStep] and then increments the step; skip jumps to the last
    /// row. Example with 3 rows: calls show rows 0, 1 and 2 (the reward with 2), and the fourth
    /// call, at step 3, ends the conversation. With no rows the first call ends it.
    /// </summary>
    private void NextVrConversation()
    {
        if (_skipDiaLog && _curVrStep < _actions.Count - 1)
        {
            _curVrStep = _actions.Count - 1;
        }

        if (_actions.Count > _curVrStep)
        {
            var action = _actions[_curVrStep];

            _showText = action.Content;
            // Rows attributed to 1 and type-3 rows both make the hero the speaker; other rows use
            // their DialogueAttribution.
            if (action.DialogueAttribution != 1 && action.ActionType != 3)
            {
                _dialogTarget = action.DialogueAttribution;
            }
            else
            {
                _dialogTarget = 1;
            }
            _isTalking = true;
            SetTalkPos();
            ShowBackFunc();
        }

        if (_curVrStep == _actions.Count - 1)
        {
            SetRewardSHow(true);
        }

        if (_curVrStep >= _actions.Count)
        {
            OnVrConversationOver();
            return;
        }

        _curVrStep++;
    }

    /// <summary>
    /// Reports the task target update at the task's current step, with 0 for the last two
    /// arguments, and then closes.
    /// </summary>
    private void OnVrConversationOver()
    {
        TaskModule.Instance.SendUpdateTaskTarget(_taskData.TaskID, _taskData.GetTaskStep(), 0, 0);
        Hide();
    }
    #endregion
    #region client npc tell
    /// <summary>
    /// 客户端NpcTell
    /// </summary>
    /// <param name="param">参数</param>
    private void OnClientNpcTell(ParamClientNpcTell param)
    {
        // Plays one client-defined line. The first action row supplies the text, and the last row
        // supplies the single button handled by OnClickClientCmd. _npcMeta comes from NpcListDB by
        // the given id, and InitNpcData needs the NPC present as a scene agent.
        _isVrConversation = false;
        _autoType = AutoType.None;
        _lastClickTime = Time.time;
        //获取对话action
        var dao = DaoManager.Instance.GetDao(DBName.TaskActionDB) as TaskActionDao;
        _cNpcTellActions = dao.QueryByActionId(param.taskActionId);
        _npcMeta = DaoManager.Instance.Query(DBName.NpcListDB, param.npcId) as NpcListMeta;

        if (_cNpcTellActions == null || _cNpcTellActions.Count == 0)
        {
            Logger.LogDebug("task action not found");
            return;
        }

        _showText = _cNpcTellActions[0].Content;
        _isTalking = true;

        InitNpcData(param.npcId);
        SetTalkPos();
        ShowBackFunc();
        ShowCmdBtnByCfg();
    }

    /// <summary>
    /// 初始化npc数据
    /// </summary>
    /// <param name="npcId">npcid</param>
    private void InitNpcData(string npcId)
    {
        // Same lookup that OnShow does for server tells; if it fails, _npcData and _isPlayerAppr
        // keep their earlier values.
        var npcObj = CharManager.Instance.GetNpcAgentByNpcId(npcId);
        var comNpc = npcObj.GetComponent<ComNpc>();
        if (comNpc == null)
        {
            Logger.LogError("没找到npc, NpcId是：" + npcId);
            return;
        }
        _npcData = comNpc.comProp.propertyData;
        _isPlayerAppr = comNpc.isPlayerAppr;
    }
    
    /// <summary>
    /// 根据配置显示命令按钮
    /// </summary>
    private void ShowCmdBtnByCfg()
    {
        // Exactly one item is rendered, and OnCmdItemRender fills it from the last action row; the
        // skip button is hidden in this mode.
        if (_cNpcTellActions == null || _cNpcTellActions.Count == 0)
        {
            return;
        }

        _uiMid.btnSkip.visible = false;
        _uiMid.listCmds.numItems = 1;
        _uiMid.listCmds.visible = true;
    }
    #endregion
}
