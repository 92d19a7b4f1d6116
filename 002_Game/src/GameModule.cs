/*
 * Routes game-server traffic on the client: Init registers handlers for many server commands on
 * the hall connector, and the other methods either send requests or react to replies by updating
 * other singletons, showing tips or changing scenes. Some flows share state across calls:
 * SendSetAttackMode sets a flag that changes how the next attack-mode reply is announced, SendQuit
 * stores a callback that the quit acknowledgement runs once, and kick-out codes set a version
 * state that QuitGameByNewVersion consumes. Per-player save data lives in a dictionary that is
 * joined into a '#'-separated "key:value" string, compressed and sent, and rebuilt from a hero
 * string property when the observed property changes. Init must run before any save-data or
 * channel method, because it creates both collections.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using Google.Protobuf;
using NetCmd;
using UnityEngine;

public class GameModule : Singleton<GameModule>
{
    /// <summary>
    /// Save entries keyed by the integer value of SelfSaveDataType. Filled locally by SetSaveData
    /// or from the server string by ParseSelfSaveData, and serialized in enumeration order by
    /// SendSaveData.
    /// </summary>
    private Dictionary<int, string> _selfSaveData;
    /// <summary>
    /// Replaced as a whole by each channel-status notification, never edited in place.
    /// </summary>
    private List<ChannelData> _channelList;

    /// <summary>
    /// 是否已经发送设置攻击模式
    /// </summary>
    private bool _sendSetAttackMode = false;

    // 新版本状态: 0 无新版本，1 强制更新，2 可自行选择是否更新
    private int  _newVersionState = 0;
    /// <summary>
    /// Stays 1 or 2 from a kick-out notice until QuitGameByNewVersion acts on it and resets it to
    /// 0.
    /// </summary>
    public int newVersionState => _newVersionState;

    /// <summary>
    /// Set by SendQuit and run by OnQuitAck. A second SendQuit before the acknowledgement replaces
    /// the first action, so only the latest one runs.
    /// </summary>
    private Action _quitCallback = null;

    public void StartUp()
    {
    }

    public override void Dispose()
    {
    }

    public override void Init()
    {
        // The collections are created before the listeners are added, because the property
        // listener calls SetSelfSaveData, which clears _selfSaveData.
        _selfSaveData = new Dictionary<int, string>();
        _channelList = new List<ChannelData>();
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.BILLBOARD, OnStartGame);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.ENTER_GS_NOTIFY, EnterGsNotify);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_KICKOUT, OnKickOut);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_SERVER_TIME_ACK, OnServerTime);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWDAY_DATA_REFRESH_NTF, OnNewdayDataRefreshNtf);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_ALLOTSTATUSPOINT, OnAllotStatusPointAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_SaveSelfDataAck, OnSaveSelfDataAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_QUIT_ACK, OnQuitAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_JUMPGS, OnJumpGs);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_CHANNEL_STATUS_NTF, OnGetChannelsList);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_ACTIVECODE, ReceiveActiveCode);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_GET_ITEM_LIST, OnGetItemAward);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_MAP_MESTER_POS, MapMesterPos);
        // Both general status-code notifications share one handler.
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_GENERAL_SERVER_CODE_NTF, OnGenerErrorCode);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_GENERAL_SERVER_CODE_NTF2, OnGenerErrorCode);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_ATTACK_MODE, OnAttackMode);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_GENERAL_SERVER_CODE_NEW, OnGenerErrorCodeNew);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_RED_DOT_NOTICE, OnRedDotNotice);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_GAMEBOX_OPT, OnGameBoxGetOpt);
        // SetSelfSaveData takes an optional object so it fits the observer callback. Each
        // notification rebuilds the whole dictionary from the hero's stored string.
        Singleton<PropertyObserverManager>.Instance.AddMineListener(1118, SetSelfSaveData);
    }

    /// <summary>
    /// Code 0 is a plain kick and code 2 forces an update right away. Codes 1 and 3 record a forced
    /// (state 1) or optional (state 2) update, but only act now when there is no map meta or the
    /// map is normal; otherwise the state waits for a later QuitGameByNewVersion call. Other codes
    /// are ignored.
    /// </summary>
    private void OnKickOut(IMessage message)
    {
        KickOff kickOff = message as KickOff;
        if(kickOff.Code == 0)
        {
            Logger.LogDebug("被服务器踢下线");
            MonoSingleton<HallConnector>.Instance.Close();
            // QuitGame checks the TCP connection. If Close leaves it reported as disconnected, the
            // teardown runs at once instead of waiting for a quit acknowledgement.
            QuitGame();
            Singleton<ToolManager>.Instance.ShowCheck(string.Empty, LanguageManager.Get("Login_7"), null);
        }
        else if (kickOff.Code == 1)
        {
            _newVersionState = 1;
            if (Singleton<MapModel>.Instance.mapmeta == null || Singleton<MapModel>.Instance.IsNormalMap())
            {
                Logger.LogDebug("有新版本需要更新，返回登录");
                QuitGameByNewVersion();
            }
        }       
        else if(kickOff.Code == 2)
        {
            _newVersionState = 1;
            Logger.LogDebug("有新版本需要更新，强制返回登录");
            QuitGameByNewVersion();
        }
        else if (kickOff.Code == 3)
        {
            _newVersionState = 2;
            if (Singleton<MapModel>.Instance.mapmeta == null || Singleton<MapModel>.Instance.IsNormalMap())
            {
                Logger.LogDebug("有新版本需要更新，玩家可自行选择是否更新");
                QuitGameByNewVersion();
            }
        }
    }

    /// <summary>
    /// 通过新版本返回登录
    /// </summary>
    public void QuitGameByNewVersion()
    {
        // State 1 quits to login with no choice and shows Login_11. State 2 shows an OK/Cancel
        // dialog, and only its confirm action closes and quits. State 0 does nothing, so a
        // repeated call does nothing.
        if (_newVersionState == 1)
        {
            _newVersionState = 0;
            MonoSingleton<HallConnector>.Instance.Close();
            QuitGame();
            Singleton<ToolManager>.Instance.ShowCheck(string.Empty, LanguageManager.Get("Login_11"), null);
        }
        else if (_newVersionState == 2)
        {
            // The state is cleared before the dialog opens, so Cancel keeps the player in game
            // with state 0 and no later prompt.
            _newVersionState = 0;
            Singleton<ToolManager>.Instance.ShowCheck(string.Empty, LanguageManager.Get("Login_12"), () =>
            {
                MonoSingleton<HallConnector>.Instance.Close();
                QuitGame();
            }, null, UIParamTipCheck.CtType.OkAndCancel);
        }
    }

    /// <summary>
    /// 接收 - 攻击模式
    /// </summary>
    /// <param name="message"></param>
    private void OnAttackMode(IMessage message)
    {
        // With the flag set, the reply answers this client's own SendSetAttackMode. The flag is
        // cleared; Monk and Job get their own keys and Nation shows no tip. Without the flag,
        // every known mode is announced through the PVP_03 format with that mode's name key.
        // Unknown values are logged in both branches.
        SetAttackMode ackMsg = message as SetAttackMode;
        //进入游戏初始化的时候不需要弹出模式改变的提示
        if(_sendSetAttackMode)
        {
            // Clearing here ties one send to one reply; a second send before the reply still marks
            // only one reply as self-initiated.
            _sendSetAttackMode = false;
            if (ackMsg.Mode == (uint)AttackMode.Peace)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("PVP_03", LanguageManager.Get("PVP_04")));
            }
            else if (ackMsg.Mode == (uint)AttackMode.Monk)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PVP_12"));
            }
            else if (ackMsg.Mode == (uint)AttackMode.Job)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PVP_13"));
            }
            else if (ackMsg.Mode != (uint)AttackMode.Nation)
            {
                Logger.LogError(string.Format("收到前端未定义的攻击模式 ： {0}", ackMsg.Mode));
            }
        }
        else
        {
            if (ackMsg.Mode == (uint)AttackMode.Peace)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("PVP_03", LanguageManager.Get("PVP_04")));
            }
            else if (ackMsg.Mode == (uint)AttackMode.Monk)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("PVP_03", LanguageManager.Get("PVP_06")));
            }
            else if (ackMsg.Mode == (uint)AttackMode.Job)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("PVP_03", LanguageManager.Get("PVP_05")));
            }
            else if (ackMsg.Mode == (uint)AttackMode.Nation)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("PVP_03", LanguageManager.Get("PVP_15")));
            }
            else
            {
                Logger.LogError(string.Format("收到前端未定义的攻击模式 ： {0}", ackMsg.Mode));
            }
        }
        // Runs for every reply, unknown modes included, so the hero property always takes the
        // server's value.
        Singleton<HeroModel>.Instance.heroData.SetIntValue(PropCode.Attr_AttackMode, ackMsg.Mode);
    }

    private void OnGetChannelsList(IMessage message)
    {
        var ackMsg = message as AllGsStatus;
        // A fresh list is built, so a list a caller got earlier from OnGetChannels keeps its old
        // contents.
        List<ChannelData> channelList = new List<ChannelData>();
        foreach (var item in ackMsg.AllGs)
        {
            // Server indices start at 0 and channel numbers at 1: GsIdx 0 becomes channel 1.
            channelList.Add(new ChannelData(item.GsIdx + 1, (EnumGsState)item.Status));
        }

        _channelList = channelList;
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ON_CHANNELS_STATE, _channelList);
    }

    private void OnGenerErrorCode(IMessage message)
    {
        GeneralCode ackMsg = message as GeneralCode;
        Singleton<ToolManager>.Instance.ShowGeneralErrorCode(ackMsg.Code);
    }

    /// <summary>
    /// Turns a server code into a chat message. The template comes from the prompt table first. For
    /// chat types 4 or 8 with no prompt row, it comes from a guild event row (through the guild's
    /// code-to-event mapping) or from the Guild_Error_{code} language key. The template is then
    /// filled, may also go to the horse-race lamp, and is posted to chat.
    /// </summary>
    private void OnGenerErrorCodeNew(IMessage message)
    { 
        GeneralCode ackMsg = message as GeneralCode;
        string tip = string.Empty;
        NewPromptMeta promptMeta = Singleton<DaoManager>.Instance.Query(DBName.NewPromptDB, ackMsg.Code) as NewPromptMeta;
        if (promptMeta != null)
        {
            tip = promptMeta.Prompt;
        }
        else if (ackMsg.ChatType == 4 || ackMsg.ChatType == 8)
        {
            int eventID = Singleton<GuildModel>.Instance.ConvertErrCodeToGuildEventID(ackMsg.Code);
            if (eventID != 0)
            {
                GuildEventMeta guildEventMeta = Singleton<DaoManager>.Instance.Query(DBName.GuildEventDB,eventID,true) as GuildEventMeta;
                if (guildEventMeta != null)
                {
                    tip = guildEventMeta.Event;
                }
                else
                {
                    // A mapped guild event with no table row drops the message; no chat entry is
                    // made.
                    return;
                }
            }
            else
            {
                tip = LanguageManager.Get(string.Format("Guild_Error_{0}",ackMsg.Code));
            }
        }

        // Some codes use fixed parameter layouts. 10122 and 10128 carry a building index that is
        // shifted by one to form the Guild_Build_Name_ key, so index 2 gives Guild_Build_Name_3.
        // 10123 turns its third parameter into a GuildDutyName_ key.
        if (ackMsg.Code == 10122)
        {
            tip = string.Format(tip, ackMsg.ParamList[0].Param, LanguageManager.Get("Guild_Build_Name_" + 
                (int.Parse(ackMsg.ParamList[1].Param) + 1).ToString()), ackMsg.ParamList[2].Param);
        }else if (ackMsg.Code == 10123)
        {
            tip = string.Format(tip, ackMsg.ParamList[0].Param, ackMsg.ParamList[1].Param, LanguageManager.Get("GuildDutyName_"+ackMsg.ParamList[2].Param));
        }else if (ackMsg.Code == 10128)
        {
            tip = string.Format(tip, LanguageManager.Get("Guild_Build_Name_" +
                (int.Parse(ackMsg.ParamList[0].Param) + 1).ToString()), ackMsg.ParamList[1].Param);
        }
        else if(ackMsg.Code == 1000018)
        {
            // For 1000018 the second parameter is a monster id looked up in the monster table, and
            // the monster's name fills the second placeholder.
            int monsterId = int.Parse(ackMsg.ParamList[1].Param);
            MonsterMeta monsterMeta = Singleton<DaoManager>.Instance.Query(DBName.MonsterDB, monsterId, true) as MonsterMeta;
            tip = string.Format(tip, ackMsg.ParamList[0].Param, monsterMeta.MonsterName);
        }
        else if (ackMsg.Code == 1000019)
        {
            // Codes 1000019 to 1000021 drop the looked-up template and its parameters and use
            // fixed language keys.
            tip = LanguageManager.Get("RollTaskTip_3");

        }
        else if (ackMsg.Code == 1000020)
        {
            tip = LanguageManager.Get("RollTaskTip_4");
        }
        else if (ackMsg.Code == 1000021)
        {
            tip = LanguageManager.Get("RollTaskTip_5");
        }
        else
        {
            // Generic case: each parameter becomes display text according to its parameter type,
            // then all of them fill the template in order, so {0} takes the first parameter. With
            // no parameters the template is used as it is.
            if (ackMsg.ParamList.Count > 0)
            {
                var param = ackMsg.ParamList;
                var paramString = new string[param.Count];
                for (int i = 0; i < param.Count; i++)
                {
                    paramString[i] = LanguageManager.GetTextByParamTypeAndValue((EnumParamType)param[i].ParamType, param[i].Param);
                }
                tip = string.Format(tip, paramString);
            }
        }

        var chatType = ackMsg.ChatType;
        // Only prompt-table messages can reach the horse-race lamp. Chat type 9 goes there only
        // and skips chat. Types 11, 101, 103 and 104 go there and are then remapped to chat types
        // 8, 4, 1 and 15 for the chat entry. Other types reach chat unchanged.
        if (promptMeta != null)
        {
            if(chatType == 9)
            {
                Singleton<ChatModule>.Instance.AddHorseRaceLamp(promptMeta.Presys, tip, promptMeta.MapActivityType);
                return;
            }
            if (chatType == 11)
            {
                Singleton<ChatModule>.Instance.AddHorseRaceLamp(promptMeta.Presys, tip, promptMeta.MapActivityType);
                chatType = 8;
            }
            else if (chatType == 101)
            {
                Singleton<ChatModule>.Instance.AddHorseRaceLamp(promptMeta.Presys, tip, promptMeta.MapActivityType);
                chatType = 4;
            }
            else if (chatType == 103)
            {
                Singleton<ChatModule>.Instance.AddHorseRaceLamp(promptMeta.Presys, tip, promptMeta.MapActivityType);
                chatType = 1;
            }
            else if (chatType == 104)
            {
                Singleton<ChatModule>.Instance.AddHorseRaceLamp(promptMeta.Presys, tip, promptMeta.MapActivityType);
                chatType = 15;
            }
        }

        // The chat entry carries the final chat type, the server's map id and guild ids, and a
        // fixed annexe string.
        ChatInfo chatInfo = new ChatInfo();
        chatInfo.ChatType = chatType;
        chatInfo.ChatAnnexe = "|龖-";
        chatInfo.ChatMsg = tip;
        chatInfo.Mapid = ackMsg.Mapid;
        chatInfo.GuildIDs.AddRange(ackMsg.GuildIDs);
        Singleton<ChatModule>.Instance.OnChatMsg(chatInfo);
    }

    private void OnSaveSelfDataAck(IMessage message)
    {
        SelfDefData ackMsg = message as SelfDefData;
        // Only failures are reported; a zero result is silent.
        if(ackMsg.Result != 0)
        {
            Singleton<ToolManager>.Instance.ShowGeneralErrorCode(ackMsg.Result);
        }
    }

    private void SendQuit(Action callback)
    {
        // The callback is stored before sending so the acknowledgement handler can find it. The
        // quit request has no body.
        _quitCallback = callback;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.QUIT, null);
    }

    private void OnQuitAck(IMessage data)
    {
        // Invokes and then clears, so a repeated or unrequested acknowledgement runs nothing.
        _quitCallback?.Invoke();
        _quitCallback = null;
    }

    /// <summary>
    /// Registered for the billboard command. On it the client confirms the login, requests the mail
    /// list with arguments 0 and 50, and turns on the refine red dot.
    /// </summary>
    private void OnStartGame(IMessage data)
    {
        Logger.Log("#####发送登录确认消息");
        SendConfirmOnLogin();
        Singleton<EMailModule>.Instance.SendMailList(0, 50);
        Singleton<GoldEquipModel>.Instance.SetRefineRedDotState(true);
    }

    void SendConfirmOnLogin()
    {
        LogonInfo logonInfo = new LogonInfo();
        logonInfo.PackInfo = MonoSingleton<SDK.SDKManager>.Instance.GetAppName();
        logonInfo.UserType = MonoSingleton<LoginModule>.Instance.GetChannelName();
        logonInfo.AreaName = GlobalVar.serverInfo.showName;
        logonInfo.DeviceId = SystemInfo.deviceUniqueIdentifier;
        // Move records are requested only when developer mode and record writing are both enabled.
        logonInfo.IsSendMoveToSelf = DeveloperMode.isEnable && DeveloperMode.isWriteRecord;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.CONFIRM_ON_LOGIN, logonInfo);
    }

    private void EnterGsNotify(IMessage data)
    {
        // Sets the server time with its time-zone offset, the open time, MerServerCount and the
        // KfServerId-based server id before broadcasting OnFirstServerTime, so listeners of that
        // event see these values already set.
        MonoSingleton<GameManager>.Instance.isRequestServerTime = true;
        EnterGsNotify entergsNotifyMessage = data as EnterGsNotify;
        Singleton<TimeManager>.Instance.SetServerTime(entergsNotifyMessage.ServerTime, entergsNotifyMessage.TimeZoneOffset);
        Singleton<TimeManager>.Instance.SetServerOpenTimeByStr(entergsNotifyMessage.ServerOpenTime);
        Singleton<SeasonModel>.Instance.MerServerCount = entergsNotifyMessage.MerServerCount;
        Singleton<HeroModel>.Instance.SetServerId((int)entergsNotifyMessage.KfServerId);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnFirstServerTime);
    }

    public void RequestServerTime()
    {
        // The request has no body. S_SERVER_TIME_ACK replies go to OnServerTime, which calls the
        // single-argument SetServerTime.
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_SERVER_TIME_REQ, null);
    }

    private void OnServerTime(IMessage data)
    {
        ServerTime serverTime = data as ServerTime;
        Singleton<TimeManager>.Instance.SetServerTime(serverTime.Time);
    }

    private void OnNewdayDataRefreshNtf(IMessage data)
    {
    }

    private void OnAllotStatusPointAck(IMessage obj)
    {
        AllotStatusPoint msg = obj as AllotStatusPoint;
        // The result goes to ShowGeneralErrorCode with the eSkillError_{0} pattern whatever its
        // value. A zero result also broadcasts OnAllotPoint and plays a success sound at the
        // hero's position.
        Singleton<ToolManager>.Instance.ShowGeneralErrorCode(msg.Ret, "eSkillError_{0}");
        if (msg.Ret == 0)
        {
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnAllotPoint);
            MonoSingleton<AudioManager>.Instance.Play3DSound("Audio/ui/Jard_Success.wav",0.0f,true,false,true,MonoSingleton<CharManager>.Instance.GetHeroAgent().GetPos());
        }
    }

    public (bool, string) CheckEnterRoom()
    {
        // As written, this always returns (true, "").
        var isSuccess = true;
        var errMessage = "";

        return (isSuccess, errMessage);
    }

    public void SendActiveCode(string code, int sendType = 0)
    {
        ActiveCode activeCode = new ActiveCode();
        // Client type is fixed at 1; the send type comes from the caller and defaults to 0.
        var clienttype = 1;

        activeCode.Code = code;
        activeCode.Clienttype = clienttype;
        activeCode.Sendtype = sendType;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_ACTIVECODE, activeCode);
    }

    public void ReceiveActiveCode(IMessage obj)
    {
        ActiveCode msg = obj as ActiveCode;
        // Result 0 shows tips_2, 500205 shows tips_3, and any other result shows the server's own
        // error text.
        if (msg.Result == 0)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("tips_2");
        }
        else if (msg.Result == 500205)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("tips_3");
        }
        else
            Singleton<ToolManager>.Instance.ShowLineTip(msg.ErrMsg);
    }

    public void TryChangePlayer()
    {
        // The switch is refused when IsKFMap is true, with Setting_9 shown instead.
        if (Singleton<MapModel>.Instance.IsKFMap())
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Setting_9"));
            return;
        }
        ChangePlayer();
    }

    /// <summary>
    /// 切换角色
    /// </summary>
    public void ChangePlayer()
    {
        // The teardown action locks the UI for up to 10 seconds, clears game state and asks the
        // login module to reselect the role. On success it loads scene "52" and enters role
        // selection. On failure it closes the connection, loads the same scene and shows the login
        // view.
        Logger.LogDebug("切换角色，返回选角");
        Action refreshCharSelect = () =>
        {
            MonoSingleton<UIMgr>.Instance.ShowUILockMask("ChangePlayer", 10f);
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.LoadingView);
            HallConnector.isEnterGame = false;
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ReSetUI);
            MonoSingleton<GameManager>.Instance.Clear();
            Singleton<AIFindPathModel>.Instance.StopFindPath();
            Singleton<AlertModel>.Instance.ClearAlert();
            MonoSingleton<UIMgr>.Instance.HideAll(false,false,true);

            string roleName;
            // The role name comes from the live hero when one exists; otherwise it falls back to
            // the name the login module remembered.
            Entity hero = MonoSingleton<CharManager>.Instance.GetHeroAgent();
            if (hero != null)
            {
                roleName = hero.GetName();
            }
            else
            {
                roleName = MonoSingleton<LoginModule>.Instance.selectRoleName;
            }
            MonoSingleton<LoginModule>.Instance.ReselRoleReq(roleName, (isSuccess) =>
            {
                if (isSuccess)
                {
                    MonoSingleton<LoadSceneManager>.Instance.SwitchScene("52", () =>
                    {
                        // Both outcomes release the same ChangePlayer lock mask once the scene has
                        // loaded.
                        MonoSingleton<UIMgr>.Instance.HideUILockMask("ChangePlayer");
                        Singleton<LoginModel>.Instance.EnterSelectRole();
                    }, false);
                }
                else
                {
                    MonoSingleton<HallConnector>.Instance.Close();
                    MonoSingleton<LoadSceneManager>.Instance.SwitchScene("52", () =>
                    {
                        MonoSingleton<UIMgr>.Instance.HideUILockMask("ChangePlayer");
                        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.LoginView, 0, false, null, true, false, () =>
                        {
                            // Pushes loading progress to 1 of 1 once the login view is shown.
                            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.UpdateLoadingPrg, new UIEventParm.LoadingPrg(1f, 1f));
                        });
                    }, false);
                }
            });

        };
        // When connected, the teardown waits for the quit acknowledgement through SendQuit; if
        // that never arrives, the action never runs.
        if (MonoSingleton<HallConnector>.Instance.isTcpNetworkConnected())
        {
            SendQuit(refreshCharSelect);
        }
        else
        {
            refreshCharSelect();
        }
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public void QuitGame()
    {
        // Follows the same pattern as ChangePlayer but always ends at the login view. It also
        // stops auto fight, auto attack and follow, and closes the connection inside the action
        // before loading scene "52".
        Action refreshCharSelect = () =>
        {
            MonoSingleton<UIMgr>.Instance.ShowUILockMask("QuitGame", 10f);
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ReSetUI);
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.LoadingView);
            HallConnector.isEnterGame = false;
            MonoSingleton<GameManager>.Instance.Clear();
            MonoSingleton<AIManager>.Instance.StopAutoFight();
            MonoSingleton<AIManager>.Instance.StopAutoAttack();
            MonoSingleton<AIManager>.Instance.StopFollow();
            Singleton<AlertModel>.Instance.ClearAlert();
            MonoSingleton<UIMgr>.Instance.HideAll(false, false, true);
            MonoSingleton<HallConnector>.Instance.Close();
            MonoSingleton<LoadSceneManager>.Instance.SwitchScene("52", () =>
            {
                MonoSingleton<UIMgr>.Instance.HideUILockMask("QuitGame");
                MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.LoginView, 0, false, null, true, false, () =>
                {
                    MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.UpdateLoadingPrg, new UIEventParm.LoadingPrg(1f, 1f));
                });
            },false);
        };
        if(MonoSingleton<HallConnector>.Instance.isTcpNetworkConnected())
        {
            SendQuit(refreshCharSelect);
        }
        else
        {
            refreshCharSelect();
        }
    }

    public void SetSaveData(SelfSaveDataType type, string param, bool sendSave = true)
    {
        // Inserts or overwrites the entry for the type. Passing sendSave false lets callers batch
        // several changes and send once, and each send carries the whole dictionary, not just the
        // changed entry.
        int typeid = (int)type;
        if (_selfSaveData.ContainsKey(typeid))
        {
            _selfSaveData[typeid] = param;
        }
        else
        {
            _selfSaveData.Add(typeid, param);
        }
        if (sendSave)
        {
            SendSaveData();
        }
    }
    /// <summary>
    /// Joins the pairs, e.g. {3:"a", 7:"b"} becomes "3:a#7:b", then compresses with CompressZText
    /// and sends the result as SelfDefData.Data. Values must not contain '#' or ':', because
    /// ParseSelfSaveData splits on those characters.
    /// </summary>
    private void SendSaveData()
    {
        string str = "";
        int index = 0;
        foreach (var data in _selfSaveData)
        {
            using (zstring.Block())
            {
                // Only the first pair has no leading '#'; index counts pairs already written.
                if (index == 0)
                {
                    str += zstring.Format("{0}:{1}", data.Key, data.Value);
                }
                else
                {
                    str += zstring.Format("#{0}:{1}", data.Key, data.Value);
                }
            }
            index++;
        }

        // 压缩后发送
        string originalStr = str;
        // Encoding.Default gives the raw bytes to compress and also measures the compressed text
        // for the size log.
        byte[] bytes = System.Text.Encoding.Default.GetBytes(originalStr);
        string encryptStr = ToolManager.CompressZText(bytes);    // 发送给服务器的字串
        byte[] encryptBytes = System.Text.Encoding.Default.GetBytes(encryptStr);
        Logger.Log($"原文字节 : {bytes.Length}压缩字节 : {encryptBytes.Length}\n原文本：\n{originalStr}");
        SelfDefData selfDefData = new SelfDefData();
        selfDefData.Data = encryptStr;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_SAVE_SELF_DATA, selfDefData);
    }

    public void SetSelfSaveData(object obj = null)
    {
        // Cleared first, so an empty or missing property leaves the dictionary empty.
        _selfSaveData.Clear();
        string originalStr = Singleton<HeroModel>.Instance.GetStringProp(PropCode.Attr_SelfSaveData);
        if (string.IsNullOrEmpty(originalStr))
        {
            return;
        }
        // If DecompressZText or the parse of its output throws, the original string is parsed as
        // plain text instead, so uncompressed "key:value" text is still accepted. After a failed
        // parse of decompressed text, any entries it already added stay. An exception from the
        // fallback parse is not caught.
        try
        {
            string str = ToolManager.DecompressZText(originalStr);
            ParseSelfSaveData(str);
        }
        catch (Exception)
        {
            // 解压失败，原文输出
            ParseSelfSaveData(originalStr);
        }


    }

    public void ParseSelfSaveData(string str)
    {
        // Splits on '#' into entries and each entry on ':'. The first part must parse as an int
        // (int.Parse throws otherwise) and the second part becomes the value; "3:a#7:b" gives 3→a
        // and 7→b. Later duplicates overwrite earlier ones, and the dictionary is not cleared
        // here, so a direct call merges into what is already stored.
        var strs = str.Split('#');
        foreach (var v in strs)
        {
            var datas = v.Split(":");
            int key = int.Parse(datas[0]);
            if (_selfSaveData.ContainsKey(key))
            {
                _selfSaveData[key] = datas[1];
            }
            else
            {
                _selfSaveData.Add(key, datas[1]);
            }
        }
    }

    public string GetSaveDataByType(SelfSaveDataType type)
    {
        // Returns "" when the type has no entry, so a missing entry looks the same as a stored
        // empty string.
        if (_selfSaveData.ContainsKey((int)type))
        {
            return _selfSaveData[(int)type];
        }
        return "";
    }

    public List<ChannelData> OnGetChannels()
    {
        // Returns the list instance last set by OnGetChannelsList; it is empty until the first
        // channel notification.
        return _channelList;
    }

    private void OnJumpGs(IMessage obj)
    {
        var acceptmessage = obj as JumpGs;
        // Only positive Reslut values count as errors and are shown through the JumpGSResult_{0}
        // pattern; zero is silent.
        if (acceptmessage.Reslut > 0)
        {
			Singleton<ToolManager>.Instance.ShowGeneralErrorCode((int)acceptmessage.Reslut, "JumpGSResult_{0}");
        }
    }

    private void OnGetItemAward(IMessage message)
    {
        var msg = message as GetItemList;
        if (msg == null)
        {
            return;
        }
        // Src 1 skips the reward popup. Other sources convert the server items and show the popup
        // only when the converted list has at least one item.
        if (msg.Src != 1) // 物品来源npc，不显示获得物品ui
        {
            List<ItemInfo> list = Singleton<ToolManager>.Instance.ConvertServerItemsToItemInfoList(msg.List);
            if (list.Count > 0)
            {
                Singleton<ToolManager>.Instance.ShowItemReward(list);
            }
        }
    }

    public void SendMapMesterPos()
    {
        MapMonsterPosReq mapMonsterPosReq = new MapMonsterPosReq();
        // Ishpmax is sent as 0. S_MAP_MESTER_POS replies go to MapMesterPos.
        mapMonsterPosReq.Ishpmax = 0;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.MAP_MONSTER_POS_REQ, mapMonsterPosReq);
    }

    private void MapMesterPos(IMessage message)
    {
        var msg = message as MapMesterPos;
        if (msg == null)
        {
            return;
        }

        // The coordinates go to the AI manager in the order X, H, Y, together with the monster
        // object.
        MonoSingleton<AIManager>.Instance.SetServerSearchTargetPos(msg.Monsterobj, msg.X, msg.H, msg.Y);
    }

    public void RequestChannels()
    {
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_GET_CHANNEL_STATUS, null);
    }
    /// <summary>
    /// The channel number is sent unchanged as DesGs with destination X and Y at 0. S_JUMPGS
    /// replies go to OnJumpGs.
    /// </summary>
    public void SendJumpGS(int channel)
    {
        JumpGs body = new JumpGs();
        body.DesGs = (uint)channel;
        body.DesX = 0;
        body.DesY = 0;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_JUMPGS, body);
    }
    /// <summary>
    /// 发送 - 设置攻击模式
    /// </summary>
    /// <param name="attackMode"></param>
    public void SendSetAttackMode(AttackMode attackMode)
    {
        SetAttackMode setAttackModel = new SetAttackMode();
        setAttackModel.Mode = (uint)attackMode;
        // The flag is set before sending so that OnAttackMode announces the reply with the
        // self-initiated tips.
        _sendSetAttackMode = true;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.ATTACK_MODE, setAttackModel);
    }

    /// <summary>
    /// 收到红点提示请求OnRedDotNotice
    /// </summary>
    /// <param name="message"></param>
    private void OnRedDotNotice(IMessage message)
    {
        RedDotNotice ackMsg = message as RedDotNotice;
        //EMail 红点
        if (ackMsg.Functionid == 5)
        {
            Singleton<EMailModule>.Instance.SendMailList(0,50);
        }
    }

    /// <summary>
    /// 请求绑定手机领取奖励
    /// </summary>
    public void SendGetBindPhoneReward()
    {
        UINT_32 message = new UINT_32();
        // The request body is a single uint32 with value 1.
        message.Uint32Value = 1u;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_GETONETIMEREWARD, message);
    }

    /// <summary>
    /// 珑环盒请求
    /// </summary>
    /// <param name="opt">操作枚举 --1：靓号下载 --2：APP下载--3：APP状态--4：送vip等级礼包--5：送新服领取状态</param>
    /// <param name="giftID">1-5：领取vip等级礼包1-5  未领取状态需要发送0</param>
    public void SendGameBoxGetOpt(int opt, int giftID = 0)
    {
        GameBoxGetOpt message = new GameBoxGetOpt();
        message.Opt = opt;
        // The default GiftID of 0 is sent when no gift is being claimed.
        message.GiftID = (uint)giftID;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_GAMEBOX_OPT, message);
    }
    /// <summary>
    /// 珑环盒请求返回
    /// </summary>
    private void OnGameBoxGetOpt(IMessage message)
    {
        GameBoxGetOpt ackMsg = message as GameBoxGetOpt;
        // A null reply returns early. A nonzero RetCode is shown through the GameBoxGetOptError{0}
        // pattern and zero shows Global_UI_4; both paths then broadcast BoxAppDataUpdata.
        if (ackMsg == null)
        {
            return;
        }
        if (ackMsg.RetCode != 0)
        {
            Singleton<ToolManager>.Instance.ShowGeneralErrorCode(ackMsg.RetCode, "GameBoxGetOptError{0}");
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Global_UI_4");
        }

        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.BoxAppDataUpdata);
    }
}
