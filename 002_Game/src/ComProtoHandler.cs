/*
 * Queues server move and attack commands for a character and plays them one at a time. AddProto
 * appends, and HandleProto takes the head and starts it while _isHandlingCmd marks it as in
 * progress. HandleProtoEnd with the matching command type clears that mark and starts the next
 * one, and CheckSceneObjProto forces the queue on if it stalls for 300 frames. Hurt and death
 * messages are attached to the queued attack or move they belong to, matched by AttackIndex or
 * MoveIndex, or applied at once when none is queued. The hero's own commands are skipped unless a
 * recording is playing back.
 */
using System.Collections.Generic;
using NetCmd;
using Google.Protobuf;
using UnityEngine;

public class ComProtoHandler : ComBase
{
    private List<ProtoData> _protoQueue = new List<ProtoData>();
    /// <summary>
    /// Static, so it affects every handler. Once GMMove2Jump sets it, walks and jump landings snap
    /// straight to the server position instead of animating, and jump starts end at once.
    /// </summary>
    private static bool _isGMMove2Jump = false;

    public static void GMMove2Jump()
    {
        _isGMMove2Jump = true;
    }

    protected override void OnInit(object data)
    {
        // Logs and returns for other entity types. Nothing else here stops the component from
        // being used.
        if (_agent.type != EnumEntityType.Character)
        {
            Logger.LogError("特殊角色不能挂载ComProtoHandler:" + _agent.GetGameObjectName());
            return;
        }
    }

    public void AddProto(ServerCmdDef cmd, IMessage proto)
    {
        if (_agent.isHero && !DeveloperMode.isPlayingRecord)
        {
            return;
        }

        if (isDebug && _tfDebug == null)
        {
            _tfDebug = new GameObject("Debug").transform;
            _agent.SetChild(_tfDebug);
        }

        // A disabled or not yet initialised agent does not queue anything. Moves only snap its
        // position and facing, and other commands are dropped.
        if (_agent.isEnable && _agent.isInitFinish)
        {
            if (_protoQueue.Count == 0)
            {
                AddToList(cmd, proto);
                if (_isHandlingCmd == ServerCmdDef.NONE)
                {
                    // With an empty queue and nothing in progress, the new command starts in this
                    // same call.
                    HandleProto();
                }
                else if (cmd == ServerCmdDef.OBJ_MOVE && _isHandlingCmd == ServerCmdDef.OBJ_MOVE && !_isJumping && !_isCharging)
                {
                    ObjMove objMove = proto as ObjMove;
                    if (objMove.MoveType == (int)EnumMoveType.STOP || objMove.MoveType == (int)EnumMoveType.BACK || objMove.MoveType == (int)EnumMoveType.SHUNYI || objMove.MoveType == (int)EnumMoveType.HIT_BACK || objMove.MoveType == (int)EnumMoveType.JUMP_START || objMove.MoveType == (int)EnumMoveType.TURN)
                    {
                        HandleProtoEnd(ServerCmdDef.OBJ_MOVE);
                    }
                }
            }
            else
            {
                AddToList(cmd, proto);
            }
        }
        else
        {
            if (cmd == ServerCmdDef.OBJ_MOVE)
            {
                ObjMove objMove = proto as ObjMove;
                // Server coordinates are fixed point with a scale of 0.0001. For example, NewX =
                // 123456 gives x = 12.3456. The server's Y is the client's z, and H is the height.
                _agent.SetServerPos(objMove.NewX * 0.0001f, objMove.NewH * 0.0001f, objMove.NewY * 0.0001f, true);
                _agent.GetComponent<ComTweenDir>().TurnToAngle(objMove.Rotation);
            }
        }
    }

    private void AddToList(ServerCmdDef cmd, IMessage proto)
    {
        ProtoData protoData = new ProtoData{cmd = cmd, proto = proto};
        if (isDebug)
        {
            // Debug markers are named after the command and parented under _tfDebug. HandleProto
            // destroys each one when its command is dequeued.
            protoData.goDebug = new GameObject();
            if (cmd == ServerCmdDef.OBJ_ATTACK)
            {
                protoData.goDebug.name = string.Format("{0}_{1}", cmd.ToString(), (proto as ObjAttack).SkillCode);
            }
            else if (cmd == ServerCmdDef.OBJ_MOVE)
            {
                protoData.goDebug.name = string.Format("{0}_({1},{2},{3})", cmd.ToString(), (proto as ObjMove).NewX, (proto as ObjMove).NewH, (proto as ObjMove).NewY);
            }
            else
            {
                return;
            }

            protoData.goDebug.transform.SetParent(_tfDebug);
        }

        _protoQueue.Add(protoData);
    }

    private void HandleProto()
    {
        if (_agent.isHero && !DeveloperMode.isPlayingRecord)
        {
            return;
        }

        if (_protoQueue.Count == 0)
            return;
        ComPlayer comPlayer = _agent.GetComponent<ComPlayer>(false);
        // While transfigured, the queue is held. Nothing is dequeued and _isHandlingCmd is left as
        // it was.
        if(comPlayer != null && comPlayer.onTransfiguration)
            return;
        ProtoData protoData = _protoQueue[0];
        // This only logs. The head command is still dequeued and replaces whatever was marked as
        // in progress.
        if(_isHandlingCmd != ServerCmdDef.NONE && protoData.cmd == ServerCmdDef.OBJ_MOVE && (protoData.proto as ObjMove).MoveType != 19)
        {
            // 只有在处理原地滑动时，可以正常处理下个走路或跳跃 服务器回个19表示原地滑动结束 开始下一个移动 此时客户端还在滑动
            if (_isHandlingCmd != ServerCmdDef.OBJ_MOVE || _isJumping)
            {
                Logger.LogError("只有正在走路时允许再处理走路");
            }
        }
        _protoQueue.RemoveAt(0);
        if (protoData.goDebug != null)
        {
            Object.Destroy(protoData.goDebug);
            protoData.goDebug = null;
        }
        _isHandlingCmd = protoData.cmd;
        _handlingCmdFrame = Time.frameCount;
        // The flags are cleared for every new command. Only the JUMP_START and SHOULDER_CHARGE
        // branches set them again.
        _isJumping = false;
        _isCharging = false;
        switch (protoData.cmd)
        {
            case ServerCmdDef.OBJ_MOVE:
                ObjMove objMove = protoData.proto as ObjMove;
                _serverTick = objMove.ServerTick;
                _agent.GetComponent<ComChar>().aiHState = (EnumAIHState)objMove.AiHState;
                EnumMoveType moveType = (EnumMoveType)objMove.MoveType;
                switch (moveType)
                {
                    // START and TURN finish straight away, so the next queued command runs in the
                    // same call.
                    case EnumMoveType.START:
                        HandleProtoEnd(ServerCmdDef.OBJ_MOVE);
                        break;
                    case EnumMoveType.TURN:
                        _agent.SetAngleY(objMove.Rotation);
                        HandleProtoEnd(ServerCmdDef.OBJ_MOVE);
                        break;
                    case EnumMoveType.BACK:
                    case EnumMoveType.HIT_BACK:
                    case EnumMoveType.WALK:
                    case EnumMoveType.RUN:
                    case EnumMoveType.STOP:
                        // FixPosHeight adjusts the height against the map. SetTargetPos then moves
                        // the agent there at a rate from GetSpeedRateByServerTime, and the move
                        // stays in progress until HandleProtoEnd(OBJ_MOVE) is called.
                        Vector3 pos = Singleton<MapManager>.Instance.FixPosHeight(new Vector3(objMove.NewX * 0.0001f, objMove.NewH * 0.0001f, objMove.NewY * 0.0001f));
                        if (_isGMMove2Jump)
                        {
                            _agent.SetServerPos(pos, false, true);
                            HandleProtoEnd(ServerCmdDef.OBJ_MOVE);
                        }
                        else
                        {
                            _agent.SetServerPos(pos);
                            float moveSpeedRate = Singleton<TimeManager>.Instance.GetSpeedRateByServerTime(objMove.ServerTick);
                            _agent.GetComponent<ComMove>().SetTargetPos(moveType, pos, moveSpeedRate);
                        }
                        break;
                    case EnumMoveType.JUMP_START:
                        if (_isGMMove2Jump)
                        {
                            HandleProtoEnd(ServerCmdDef.OBJ_MOVE);
                        }
                        else
                        {
                            _agent.GetComponent<ComTweenDir>().TurnToAngle(objMove.Rotation);
                            float speed;
                            // Equal start and end x/y means a jump in place, so the forward speed
                            // is 0. Otherwise the agent's run speed is used.
                            if (objMove.NowX == objMove.NewX && objMove.NowY == objMove.NewY)
                            {
                                speed = 0;
                            }
                            else
                            {
                                speed = _agent.GetComponent<ComMove>().GetRunSpeed();
                            }

                            ComJump comJump = _agent.GetComponent<ComJump>();
                            comJump.StartJump(objMove.Rotation, speed);
                            // A death that AddDie attached to this move is handed to the jump. In
                            // the shown code, only this branch and SetNoMoveFromBuff read
                            // protoDie.
                            if (protoData.protoDie != null)
                            {
                                comJump.AddDie(protoData.protoDie);
                            }

                            _isJumping = true;
                        }
                        break;
                    case EnumMoveType.JUMP_END:
                        Vector3 landPos = Singleton<MapManager>.Instance.FixPosHeight(new Vector3(objMove.NewX * 0.0001f, objMove.NewH * 0.0001f, objMove.NewY * 0.0001f));
                        if (_isGMMove2Jump)
                        {
                            _agent.SetServerPos(landPos, false, true);
                        }
                        else
                        {
                            _agent.SetServerPos(landPos);
                        }
                        _agent.GetComponent<ComTweenDir>().TurnToAngle(objMove.Rotation);
                        HandleProtoEnd(ServerCmdDef.OBJ_MOVE);
                        break;
                    // The fly, flash and charge branches do not call HandleProtoEnd. The queue
                    // stays blocked until something ends the move or CheckSceneObjProto times out.
                    case EnumMoveType.MOVE_FLY_UP:
                        Vector3 flyUpPos = new Vector3(objMove.NewX * 0.0001f, objMove.NewH * 0.0001f, objMove.NewY * 0.0001f);
                        _agent.GetComponent<ComSkill>().Fly(flyUpPos);
                        break;
                    case EnumMoveType.MOVE_FLY_DOWN:
                        Vector3 flyDownPos = new Vector3(objMove.NewX * 0.0001f, objMove.NewH * 0.0001f, objMove.NewY * 0.0001f);
                        if (_agent.GetComponent<ComSkill>().isEnable && _agent.GetComponent<ComSkill>().isSkillCharge())
                        {
                            _agent.GetComponent<ComSkill>().Down(flyDownPos);
                        }
                        else
                        {
                            _agent.GetComponent<ComFlyDown>().StartFlyDown(flyDownPos, objMove.Rotation);
                        }
                        break;
                    case EnumMoveType.SHUNYI:
                        Vector3 flashPos = new Vector3(objMove.NewX * 0.0001f, objMove.NewH * 0.0001f, objMove.NewY * 0.0001f);
                        _agent.GetComponent<ComSkill>().Flash(flashPos);
                        break;
                    case EnumMoveType.SHOULDER_CHARGE:
                        Vector3 chargePos = new Vector3(objMove.NewX * 0.0001f, objMove.NewH * 0.0001f, objMove.NewY * 0.0001f);
                        _agent.GetComponent<ComSkill>().Charge(chargePos);
                        _isCharging = true;
                        break;
                }
                break;
            case ServerCmdDef.OBJ_ATTACK:
                ObjAttack objAttack = protoData.proto as ObjAttack;
                _serverTick = objAttack.ServerTick;
                GameData queryMap = new GameData();
                queryMap["skillId"] = objAttack.SkillCode;
                // A skill level of 0 is looked up as level 1.
                queryMap["level"] = objAttack.SkillLevel == 0 ? 1 : objAttack.SkillLevel;
                SkillMeta skillData = Singleton<DaoManager>.Instance.Query(DBName.SkillDB, queryMap) as SkillMeta;
                Entity attacker = MonoSingleton<CharManager>.Instance.GetAgentByObjId(objAttack.ObjID);
                // When the hero is the target of a menacing attacker, this agent goes into battle
                // AI state and the attacker is recorded as hurting the hero. An enemy attacker is
                // also set as the auto-beat target.
                if (objAttack.TargetID == Singleton<HeroModel>.Instance.GetHeroObjId() && attacker.GetComponent<ComChar>().isMenace())
                {
                    if (attacker.GetComponent<ComChar>().isEnemy())
                    {
                        Singleton<AISearchTargetModel>.Instance.SetAutoBeatAgent(attacker);
                    }
                    _agent.GetComponent<ComChar>().aiHState = EnumAIHState.eAIHState_Battle;
                    Singleton<AISearchTargetModel>.Instance.AddHurtMeEntity(attacker);
                }
                if (skillData == null)
                {
                    // With no skill data and a missing or dead attacker, the cached hurts are
                    // applied through DoHurt and the attack ends. With no skill data and a live
                    // attacker, the attack stays in progress.
                    ComChar comTarget = attacker.GetComponent<ComChar>(false);
                    if (comTarget == null || comTarget.IsDeadOrDeadState())
                    {
                        for (int i = 0, max = protoData.listHurt.Count; i < max; i++)
                        {
                            DoHurt(protoData.listHurt[i], protoData.isBulletHurt);
                        }
                        HandleProtoEnd(ServerCmdDef.OBJ_ATTACK);
                    }
                }
                else
                {
                    // 先停止移动，再释放技能
                    _agent.GetComponent<ComMove>().StopMove();
                    Entity target = null;
                    if (objAttack.TargetID > 0)
                    {
                        target = MonoSingleton<CharManager>.Instance.GetAgentByObjId(objAttack.TargetID);
                    }

                    Vector3 targetPos = new Vector3(objAttack.TargetX * 0.0001f, objAttack.TargetH * 0.0001f, objAttack.TargetY * 0.0001f);
                    _agent.SetAngleY(objAttack.TargetRotation);
                    ComSkill comSkill = _agent.GetComponent<ComSkill>();
                    float speedRate = Singleton<TimeManager>.Instance.GetSpeedRateByServerTime(objAttack.ServerTick);
                    // The skill starts, and then the hurts collected while the attack was queued
                    // are passed to ComSkill.DoHurt.
                    comSkill.StartSkill(skillData, targetPos, target, objAttack.AttackIndex, speedRate);
                    comSkill.PlaySkillStartEffect();
                    for (int i = 0, max = protoData.listHurt.Count; i < max; i++)
                    {
                        comSkill.DoHurt(protoData.listHurt[i], protoData.isBulletHurt, comSkill.isEnable);
                    }
                }

                break;
            default:
                Logger.LogError("ComProtoHandler协议处理未实现:");
                break;
        }
    }

    public void HandleProtoEnd(ServerCmdDef cmd)
    {
        if (_agent.isHero && !DeveloperMode.isPlayingRecord)
        {
            return;
        }

        // Only the command type in progress can be ended. A mismatch or an idle handler is
        // ignored, with an error logged only in the editor outside design projects.
        if (_isHandlingCmd != ServerCmdDef.NONE)
        {
            if (_isHandlingCmd != cmd)
            {
                if (Application.isEditor && !ResLoadConfig.isDesignProject)
                {
                    Logger.LogError(string.Format("HandleProtoEnd error:{0}", cmd));
                }

                return;
            }

            _isHandlingCmd = ServerCmdDef.NONE;
            _isJumping = false;
            _isCharging = false;
            HandleProto();
        }
        else
        {
            if (Application.isEditor && !ResLoadConfig.isDesignProject)
            {
                Logger.LogError("HandleProtoEnd error");
            }
        }
    }

    /// <summary>
    /// Calls HandleProto without clearing _isHandlingCmd. The next queued command simply replaces
    /// the one marked as in progress.
    /// </summary>
    public void HandleProtoReStart()
    {
        HandleProto();
    }

    /// <summary>
    /// Stops the action in progress and marks the handler idle, but does not start the next
    /// command. Queued commands wait for AddProto, HandleProtoReStart or CheckSceneObjProto.
    /// </summary>
    public void HandleProtoStop()
    {
        if (_agent.isHero && !DeveloperMode.isPlayingRecord)
        {
            return;
        }

        if (_isHandlingCmd != ServerCmdDef.NONE)
        {
            switch (_isHandlingCmd)
            {
                case ServerCmdDef.OBJ_MOVE:
                    _agent.GetComponent<ComMove>().StopMove();
                    break;
                case ServerCmdDef.OBJ_ATTACK:
                    _agent.GetComponent<ComSkill>().CancelSkill(-3);
                    break;
            }

            _isHandlingCmd = ServerCmdDef.NONE;
            _isJumping = false;
            _isCharging = false;
        }
    }

    public void CheckSceneObjProto()
    {
        if (_protoQueue.Count == 0)
        {
            return;
        }

        // 300 frames after the last command started, which is about 10 seconds at 30 fps, a
        // non-empty queue is forced on. This happens even if the current command is still running.
        if (Time.frameCount < _handlingCmdFrame + 300)
        {
            return;
        }

        _isHandlingCmd = ServerCmdDef.NONE;
        _isJumping = false;
        _isCharging = false;
        HandleProto();
        Logger.LogDebug("ComProtoHandler卡住，强制继续执行");
    }

    public Vector3 SetNoMoveFromBuff()
    {
        Vector3 buffPos = Vector3.zero;
        ObjDie protoDie = null;
        // 反向遍历 清除掉Move，给出最后一次Move的坐标，供buff释放位移使用
        for (int i = _protoQueue.Count - 1; i >= 0; i--)
        {
            if (_protoQueue[i].cmd == ServerCmdDef.OBJ_MOVE)
            {
                // Only the newest move's position is kept. The method returns Vector3.zero when no
                // move was queued.
                if (buffPos == Vector3.zero)
                {
                    ObjMove objMove = _protoQueue[i].proto as ObjMove;
                    buffPos = new Vector3(objMove.NewX * 0.0001f, objMove.NewH * 0.0001f, objMove.NewY * 0.0001f);
                }
                if (_protoQueue[i].protoDie != null)
                {
                    // Later iterations reach older entries, so when several removed moves carry a
                    // death, the oldest one's death is applied.
                    protoDie = _protoQueue[i].protoDie;
                }
                _protoQueue.RemoveAt(i);
            }
        }

        _agent.GetComponent<ComMove>(false)?.StopMove(false, false, true);
        _agent.GetComponent<ComJump>(false)?.StopJump();
        if (protoDie != null)
        {
            Singleton<CharModule>.Instance.DoObjDie(_agent, protoDie);
        }
        return buffPos;
    }

    public void DoHurt(ObjHurtInfo hurt, bool isBulletHurt)
    {
        bool find = false;
        for (int i = 0, max = _protoQueue.Count; i < max; i++)
        {
            // A hurt is attached to the first queued attack with the same AttackIndex and applied
            // when that attack plays. isBulletHurt is overwritten each time, so the last hurt's
            // flag counts for the whole entry.
            if (_protoQueue[i].cmd == ServerCmdDef.OBJ_ATTACK && (_protoQueue[i].proto as ObjAttack).AttackIndex == hurt.HpMp.AttackIndex)
            {
                if (UnityEngine.Application.isEditor)
                {
                    if (hurt.IsDead == 1)
                    {
                        Logger.LogDebugColor($"缓存死亡Hurt包 hurt.HpMp.ObjID:{hurt.HpMp.ObjID} hurt.HpMp.AttackIndex:{hurt.HpMp.AttackIndex}", "#00ffff");
                    }
                    else
                    {
                        Logger.LogDebugColor($"缓存Hurt包 hurt.HpMp.ObjID:{hurt.HpMp.ObjID} hurt.HpMp.AttackIndex:{hurt.HpMp.AttackIndex}", "#00ffff");
                    }
                }
                _protoQueue[i].listHurt.Add(hurt);
                _protoQueue[i].isBulletHurt = isBulletHurt;
                find = true;
                break;
            }
        }

        if (!find)
        {
            if (isBulletHurt)
            {
                Singleton<CharModule>.Instance.DoBulletHurt(hurt);
            }
            else
            {
                Singleton<CharModule>.Instance.DoHurt(hurt);
            }
        }
    }

    public void AddDie(ObjDie proto)
    {
        for (int i = 0, max = _protoQueue.Count; i < max; i++)
        {
            // A death is attached to the first queued move with the same MoveIndex. With no match
            // it is applied at once.
            if (_protoQueue[i].cmd == ServerCmdDef.OBJ_MOVE && (_protoQueue[i].proto as ObjMove).MoveIndex == proto.MoveIndex)
            {
                _protoQueue[i].protoDie = proto;
                return;
            }
        }
        Singleton<CharModule>.Instance.DoObjDie(_agent, proto);
    }

    class ProtoData
    {
        /// <summary>
        /// The command type decides how proto is cast in HandleProto: ObjMove for OBJ_MOVE and
        /// ObjAttack for OBJ_ATTACK.
        /// </summary>
        public ServerCmdDef cmd;
        public IMessage proto;
        public List<ObjHurtInfo> listHurt = new List<ObjHurtInfo>();
        public ObjDie protoDie;
        public bool isBulletHurt;
        public GameObject goDebug;
    }

    /// <summary>
    /// Static switch for debug markers. It affects every handler.
    /// </summary>
    public static bool isDebug = false;
    private Transform _tfDebug;


    // 记录一下是那种协议没完整处理
    ServerCmdDef _isHandlingCmd = ServerCmdDef.NONE;
    /// <summary>
    /// Frame on which the current command was dequeued. CheckSceneObjProto times out from this
    /// frame.
    /// </summary>
    private int _handlingCmdFrame; // 开始处理的帧数
    
    private bool _isJumping = false;
    private bool _isCharging = false;
    /// <summary>
    /// Server tick of the last command that was started.
    /// </summary>
    private ulong _serverTick;
}
