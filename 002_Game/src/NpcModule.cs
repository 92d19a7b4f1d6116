/*
 * Drives NPC interaction. A click on an NPC either opens a client-side panel at once or sends a
 * click request and marks it pending. The server's tell message is checked against distance,
 * parsed into chat text and commands, and shown in DialogView. The pending flag is cleared by a
 * rejected tell, by the close message or by a 5-second timer. The class also keeps an NPC shop
 * bought-count cache, refreshes task markers on NPCs and evaluates task-based NPC visibility
 * rules.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Google.Protobuf;
using UnityEngine;
using Module;
using Module.Guild;

/// <summary>
/// Payload handed to DialogView for NPCs whose dialogue is run on the client. It holds the task
/// action id parsed from the NPC's client param, plus the NPC id.
/// </summary>
public class ParamClientNpcTell
{
    public int taskActionId;
    public string npcId;
}
public class NpcModule : Singleton<NpcModule>
{
    /// <summary>
    /// 是否已向服务器发送npc对话
    /// </summary>
    private bool _isSendNpcTell = false;
    /// <summary>
    /// The flag stays true from a sent click until a tell is rejected, the close message arrives or
    /// the timer fires. A tell that opens the dialog leaves it set.
    /// </summary>
    public bool IsSendNpcTell => _isSendNpcTell;

    /// <summary>
    /// The pending timeout; SetIsSendNpcTell stops and drops it on every call.
    /// </summary>
    private Timer _timer;

    public Entity GatherNpc { get; set; }

    /// <summary>
    /// Bought counts for NPC shops, kept apart from MarketModule's cache for system shops.
    /// </summary>
    private List<ShopBuyInfo> _buyInfos = new List<ShopBuyInfo>();

    public override void Init()
    {
        // npc提示
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.NPC_TELL, OnNpcTell);
        // 关闭npc对话
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.NPC_CLOSE, OnCloseNpcTell);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.NEW_SHOPNPC_MYBUYLIST, OnNpcLimitBuyRes);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.NEW_SHOPNPC_BUY_RET, OnNpcBuyRes);
    }

    public override void Dispose()
    {
    }

    // @圈叉:1:实物：66@1:代币：67
    // !圈感:ID
    // $圈客户端交互：36
    public void OnNpcTell(IMessage obj)
    {
        var req = obj as NetCmd.NpcCommand;
        // Each rejection below clears the pending flag and removes the "NpcTell" lock mask that
        // SendNPCTell puts up.
        Entity agent = MonoSingleton<CharManager>.Instance.GetAgentByObjId(req.ObjID);
        if (agent == null)
        {
            SetIsSendNpcTell(false);
            MonoSingleton<UIMgr>.Instance.HideUILockMask("NpcTell");
            return;
        }

        // The NPC must still be within 2.8 units, as judged by IsTargetInDistance on its position.
        if (!Singleton<ToolManager>.Instance.IsTargetInDistance(agent.GetPos(), 2.8f))
        {
            SetIsSendNpcTell(false);
            MonoSingleton<UIMgr>.Instance.HideUILockMask("NpcTell");
            return;
        }

        // A zero vector, or one within 1 unit of (-100000, -100000, -100000), counts as no AI
        // target. Otherwise the NPC must lie within 2.8 units of that target, or the tell is
        // dropped.
        Vector3 targetPos = Singleton<AIModel>.Instance.GetCurTargetPos();
        if (targetPos != Vector3.zero
            && Vector3.Distance(targetPos, new Vector3(-100000f, -100000f, -100000f)) > 1f
            && Vector3.Distance(agent.GetPos(), targetPos) > 2.8f)
        {
            SetIsSendNpcTell(false);
            MonoSingleton<UIMgr>.Instance.HideUILockMask("NpcTell");
            return;
        }


        var npc = agent.GetComponent<ComNpc>();
        NpcTellnfo info = new NpcTellnfo();
        info.objId = req.ObjID;
        info.npcId = npc.GetNpcId();
        info.npcName = npc.GetName();
        string chat;
        List<NpcTellCmd> cmds;
        // chat receives the plain text lines and cmds receives the '@' and '$' commands, as parsed
        // by ParseNpcTellInfo.
        ParseNpcTellInfo(req.StrCommand, out chat, out cmds);
        info.chat = chat;
        info.sCmd = cmds;

        // An open DialogView is updated in place by broadcast. Otherwise every panel except
        // DialogView and GMFPSView is hidden first, and then the view is opened with info.
        if (MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.DialogView))
        {
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnNpcTell, info);
        }
        else
        {
            MonoSingleton<UIMgr>.Instance.HideAllExclude(new HashSet<string> {
                UIDefine.DialogView.name, UIDefine.GMFPSView.name, });
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.DialogView, 0, false, info);
            // The guide event is raised only when the dialog was newly opened while a user guide
            // is running.
            if (MonoSingleton<UIMgr>.Instance.UserGuideState != UserGuideState.none)
            {
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.UserguildOpenpanel);
            }
            
        }
    }

    public void OnCloseNpcTell(IMessage obj)
    {
        // The dialog is hidden only if it is shown, but the pending flag and its timer are cleared
        // either way.
        if (MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.DialogView))
        {
            MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.DialogView, false);
        }

        SetIsSendNpcTell(false);
    }

    public void ParseNpcTellInfo(string cmdStr, out string chats, out List<NpcTellCmd> cmds)
    {
        // Each line is classified by its first character: '@' gives a server command (cmdType 1),
        // '$' a client command (cmdType 2), '#' is ignored and anything else is chat. For example,
        // "Hello\n@Buy:shop&12\nBye" gives chat "Hello\nBye" and one command with content "Buy",
        // type "shop" and parms ["12"].
        var lines = cmdStr.Split('\n');
        cmds = new List<NpcTellCmd>();
        StringBuilder str = new StringBuilder();
        foreach (var line in lines)
        {
            if (string.IsNullOrEmpty(line))
            {
                continue;
            }

            // Convert.ToInt32 on a char yields its UTF-16 code, so 64, 36 and 35 are '@', '$' and
            // '#'.
            int iType = System.Convert.ToInt32(line[0]);
            if (iType == 64) // @
            {
                var cmd = ParseNpcTellCmd(line);
                // A line without a colon parses to null and is dropped.
                if (cmd != null)
                {
                    NpcTellCmd t = new NpcTellCmd();
                    cmd.cmdType = 1;
                    t.cmd = cmd;
                    cmds.Add(t);
                }
            }
            else if (iType == 36) // $
            {
                var cmd = ParseClientTellCmd(line);
                if (cmd != null)
                {
                    // The leading command of a '$' line is tagged 2, while its finishInfos keep
                    // cmdType 1.
                    cmd.cmd.cmdType = 2;
                    cmds.Add(cmd);
                }
            }
            else if (iType == 35) // #
            {
                // 貌似这种指令没什么卵用
            }
            else // 可能这些会加*吧
            {
                if (!string.IsNullOrEmpty(line))
                {
                    // Newlines go only between kept chat lines, so the text has no leading or
                    // trailing newline.
                    if (str.Length != 0)
                    {
                        str.Append("\n");
                    }

                    str.Append(line);
                }
            }
        }

        chats = str.ToString();
    }

    public Cmd ParseNpcTellCmd(string line)
    {
        if (string.IsNullOrEmpty(line))
        {
            return null;
        }

        Cmd cmd = null;
        // Only the text before the first colon and between the first and second colons is read;
        // for example, "@Buy:shop&12&3" gives content "Buy", type "shop" and parms ["12","3"].
        string[] field = line.Split(":");

        if (field.Length >= 2)
        {
            var cmds = field[1].Split('&');
            if (cmds.Length > 0)
            {
                cmd = new Cmd();
                cmd.content = field[0].Replace("@", "");
                cmd.type = cmds[0];
                cmd.parms = new List<string>();
                for (int i = 1; i < cmds.Length; i++)
                {
                    cmd.parms.Add(cmds[i]);
                }
            }
        }

        return cmd;
    }

    /// <summary>
    /// Splits a '$' line on '@'. The first segment becomes the shown command and each later segment
    /// becomes a finish command. For example, "$face:0&amp;a@Done:finish&amp;5" gives cmd content
    /// "face", type "0" and parms ["a"], plus one finishInfo with content "Done", type "finish" and
    /// parms ["5"].
    /// </summary>
    private NpcTellCmd ParseClientTellCmd(string line)
    {
        if (string.IsNullOrEmpty(line))
        {
            return null;
        }

        string[] cmds = line.Split("@");
        if (cmds.Length == 0)
        {
            return null;
        }

        var npcTellCmd = new NpcTellCmd();
        npcTellCmd.finishInfos = new List<Cmd>();
        for (int i = 0; i < cmds.Length; i++)
        {
            string[] field = cmds[i].Split(":");
            string content = field[0];
            // Every segment must contain a colon, because field[1] is read without a length check.
            var fields = field[1].Split('&');

            if (i == 0)
            {
                npcTellCmd.cmd = new Cmd();
                // 第一位是展示的表情。<face:0>
                npcTellCmd.cmd.content = content.Replace("$", "");
                npcTellCmd.cmd.type = fields[0];
                npcTellCmd.cmd.parms = new List<string>();
                for (int j = 1; j < fields.Length; j++)
                {
                    npcTellCmd.cmd.parms.Add(fields[j]);
                }
            }
            else
            {
                var cmd = new Cmd();
                cmd.content = content;
                cmd.type = fields[0];
                cmd.parms = new List<string>();
                cmd.cmdType = 1;
                for (int j = 1; j < fields.Length; j++)
                {
                    cmd.parms.Add(fields[j]);
                }

                npcTellCmd.finishInfos.Add(cmd);
            }
        }

        return npcTellCmd;
    }

    public void SendNpcCmd(uint objId, string cmdStr)
    {
        var req = new NetCmd.NpcCommand();
        req.ObjID = objId;
        req.StrCommand = cmdStr;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.NPC_COMMAND, req);
    }

    public void SendNPCTell(uint objId)
    {
        // npc说明了交互方式
        Entity agent = MonoSingleton<CharManager>.Instance.GetAgentByObjId(objId);
        // The checks run in order and the first matching NPC type wins. Only the last branch talks
        // to the server, and a null agent skips every branch.
        if (agent != null && agent.GetComponent<ComNpc>().GetNpcType() == EnumNpcType.TerriWarBuffTrader)
        {
            // While the buff purchase function is closed, the click does nothing.
            if (Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.TerriWarBuyBuff) == false)
            {
                return;
            }

            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.TerritoryBuffView);
            return;
        }

        if (agent != null && agent.GetComponent<ComNpc>().GetNpcType() == EnumNpcType.ClientNpcTell)
        {
            ParamClientNpcTell param = new ParamClientNpcTell();
            // int.Parse needs the NPC's client param to be a plain integer and throws otherwise.
            param.taskActionId = int.Parse(agent.GetComponent<ComNpc>().GetNpcClientParam());
            param.npcId = agent.GetComponent<ComNpc>().GetNpcId();
            
            MonoSingleton<UIMgr>.Instance.HideAllExclude(new HashSet<string> {
                UIDefine.DialogView.name, UIDefine.GMFPSView.name, });
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.DialogView, 0, false, param);
            return;
        }
        
        if (agent != null && agent.GetComponent<ComNpc>().GetNpcType() == EnumNpcType.WingAltar)
        {
            // WingAltar NPCs pass their npc id, parsed as an integer, as the panel index.
            int index = int.Parse(agent.GetComponent<ComNpc>().GetNpcId()); // npc表提供
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.WingAltarView,0,false,index);
            return;
        }
        
        //需要与服务器沟通的
        if (agent != null && agent.GetComponent<ComNpc>().IsClickSnedNpcTell())
        {
            // OnNpcTell hides this mask under the same name when it rejects a tell.
            MonoSingleton<UIMgr>.Instance.ShowUILockMask("NpcTell", 10, null);
            var req = new NetCmd.ClickNpc();
            req.ObjID = objId;
            MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.CLICK_NPC, req);
            SetIsSendNpcTell(true);

            // The timer must start after SetIsSendNpcTell(true), because that call stops any
            // current timer; in the reverse order the new timeout would be cancelled at once. With
            // no reply within 5 seconds, the flag drops back to false.
            _timer = Singleton<TimeManager>.Instance.DelayDoByTime(5f, () => { SetIsSendNpcTell(false); });
        }
    }

    public void SetIsSendNpcTell(bool value)
    {
        // Stopping first means any later call cancels a pending timeout. A repeated click restarts
        // the 5-second window instead of stacking timers.
        StopTimer();
        _isSendNpcTell = value;
    }

    private void StopTimer()
    {
        if (_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }
    }

    public void UpdateNpcStateEff(TaskData taskData, TaskState state)
    {
        // In the Accept state the marker goes on the NPC that gives the task; every other state
        // targets the task's aim NPC.
        string npcCode = state == TaskState.Accept ? taskData.GetTaskNpcCode() : taskData.GetTaskAimNpc();
        if (string.IsNullOrEmpty(npcCode))
        {
            return;
        }

        Entity entity = MonoSingleton<CharManager>.Instance.GetNpcAgentByNpcId(npcCode);
        if (entity == null)
        {
            return;
        }

        // NPCs without a ComNpcInteractive component are skipped.
        ComNpcInteractive com = entity.GetComponent<ComNpcInteractive>(false);
        if (com != null)
        {
            com.UpdateTaskStateEff(state);
        }
    }
    
    /// <summary>
    /// 接收或者提交交任务点击特效
    /// </summary>
    /// <param name="npcCode"></param>
    /// <param name="state"></param>
    public void UpdateNpcStateEff(string npcCode, TaskState state)
    {
        if (string.IsNullOrEmpty(npcCode))
        {
            return;
        }

        Entity entity = MonoSingleton<CharManager>.Instance.GetNpcAgentByNpcId(npcCode);
        if (entity == null)
        {
            return;
        }

        ComNpcInteractive com = entity.GetComponent<ComNpcInteractive>(false);
        if (com != null)
        {
            com.UpdateTaskStateEff(state);
        }
    }

    private void OnNpcLimitBuyRes(IMessage message)
    {
        // The cache is rebuilt from scratch, since the reply is taken as the full list of NPC shop
        // bought counts.
        _buyInfos.Clear();
        var buyInfo = message as NetCmd.MallBuyNumberInfo;
        foreach (var shopInfo in buyInfo.BuyShopInfo)
        {
            UpdateShopBuyInfo(shopInfo.ShopID, shopInfo.Num);
        }
    }

    private void OnNpcBuyRes(IMessage message)
    {
        var ret = message as NetCmd.NpcShopBuy;
        // A tip is shown for every result code; for example, Ret 2 gives "NpcShopBuyError_2". Only
        // Ret 0 updates the count and notifies the UI.
        Singleton<ToolManager>.Instance.ShowTipLineByLanguageId($"NpcShopBuyError_{ret.Ret}");
        if (ret.Ret == 0)
        {
            // NpcShopBuy_ replaces the stored count for this shop id.
            UpdateShopBuyInfo(ret.NpcShopId, ret.NpcShopBuy_);
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnBuyShopRet);
        }
    }

    private void UpdateShopBuyInfo(int shopId, int buyNum)
    {
        bool isUpdate = false;
        // There is no break, so all entries with this id are overwritten. A new entry is appended
        // when none matches.
        foreach (var data in _buyInfos)
        {
            if (data.shopId == shopId)
            {
                data.hasBuyNum = buyNum;
                isUpdate = true;
            }
        }

        if (!isUpdate)
        {
            var item = new ShopBuyInfo();
            item.shopId = shopId;
            item.hasBuyNum = buyNum;
            _buyInfos.Add(item);
        }
    }

    public void SendSystemShopBuy(string npcCode, int shopId, int buyNum)
    {
        var req = new NetCmd.NpcShopBuy();
        req.NpcCode = npcCode;
        req.NpcShopId = shopId;
        req.BuyNum = buyNum;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.NEW_BPCSHOP_BUY, req);
    }

    public int GetHasBuyNum(int shopId)
    {
        foreach (var data in _buyInfos)
        {
            if (data.shopId == shopId)
            {
                return data.hasBuyNum;
            }
        }

        // A shop that was never reported counts as zero bought.
        return 0;
    }

    /// <summary>
    /// Returns true when the NPC's hide rule holds, or when a show rule is configured and does not
    /// hold. An NPC with neither rule gives false.
    /// </summary>
    public bool GetTaskNpcIsVisbile(string npcId)
    {
        bool _ret = false;
        NpcListMeta _npcMeta = Singleton<DaoManager>.Instance.Query(DBName.NpcListDB, npcId, true) as NpcListMeta;
        TaskState _state;
        // Hide rules: TaskPeriod holds for any task state except None, TaskIng holds for Unfinish,
        // Finish or Submit, and TaskCompletion holds for Finish or when the season task is passed.
        switch (_npcMeta.HideType)
        {
            case EnumNpcVisbileType.TaskPeriod:
                _state = Singleton<TaskModule>.Instance.GetTaskState(_npcMeta.HideParam);
                _ret = _state != TaskState.None;
                break;
            case EnumNpcVisbileType.TaskIng:
                _state = Singleton<TaskModule>.Instance.GetTaskState(_npcMeta.HideParam);
                _ret = _state == TaskState.Submit || _state == TaskState.Unfinish || _state == TaskState.Finish;
                break;
            case EnumNpcVisbileType.TaskCompletion:
                _state = Singleton<TaskModule>.Instance.GetTaskState(_npcMeta.HideParam);
                bool _sState = Singleton<SeasonModel>.Instance.GetIsSeasonTaskPassed(_npcMeta.HideParam);
                _ret = _state == TaskState.Finish || _sState == true;
                break;
        }

        // A met hide rule decides at once, and the show rule is never consulted.
        if (_ret)
        {
            return _ret;
        }

        // Starting at true means a ShowType outside these three cases leaves _ret true, so the
        // method returns false.
        _ret = true;
        switch (_npcMeta.ShowType)
        {
            case EnumNpcVisbileType.TaskPeriod:
                _state = Singleton<TaskModule>.Instance.GetTaskState(_npcMeta.ShowParam);
                _ret = _state != TaskState.None;
                break;
            case EnumNpcVisbileType.TaskIng:
                _state = Singleton<TaskModule>.Instance.GetTaskState(_npcMeta.ShowParam);
                _ret = _state == TaskState.Submit || _state == TaskState.Unfinish || _state == TaskState.Finish;
                break;
            case EnumNpcVisbileType.TaskCompletion:
                _state = Singleton<TaskModule>.Instance.GetTaskState(_npcMeta.ShowParam);
                // Unlike the hide rule, this TaskCompletion check ignores season task progress.
                // For example, ShowType TaskIng with task state None sets _ret to false, so the
                // method returns true.
                _ret = _state == TaskState.Finish;
                break;
        }

        return !_ret;
    }
}
