/*
 * Moves an entity each frame, either in a fixed joystick direction or along a queue of waypoints,
 * and reports the local hero's position to the server while it moves. SetTargetPos or
 * StartJoyStick load the target state and set isEnable. OnUpdate then steps the position by
 * GetSpeed() times the frame time, with MoveToNext popping waypoints and OnMoveFinish calling
 * StopMove and the stored callback when the list runs out or the end point is close enough.
 * OnEnable and OnDisable start and stop the looping pace animation, and OnDisable also clears the
 * targets, sends the stop message and resets the move type to STOP. Path searches go through one
 * static NavMeshAgent shared by every instance, and FindPathByNavigationAsync stitches long routes
 * together from partial searches spread over later frames.
 */
using FairyGUI;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// 移动
/// </summary>
public class ComMove : ComBase
{
    /// <summary>
    /// When true, OnEnable creates a capsule that OnUpdate moves to the agent's server position
    /// each frame, and OnDestroy removes it.
    /// </summary>
    public static bool isDebug = false;
    /// <summary>
    /// Shared multiplier applied to non-monster run and walk speeds in OnSpeedChange; a value above
    /// 1 also makes OnSyncUpdate report HORSE_RUN instead of RUN.
    /// </summary>
    public static float GM_Speed_Rate = 1f;

    private Transform _tfDebugServerPos;

    /// <summary>
    /// Largest height gap between the agent and the final target for which the ignore-distance
    /// check in OnUpdate may end the move.
    /// </summary>
    private const float MOVE_END_HEIGHT_OFFSET_RANGE = 3f;

    private ComProperty _comProperty;
    private ComAction _comAction;

    //移动方向
    private float _angle = float.MinValue;
    /// <summary>
    /// Joystick heading in degrees, or float.MinValue when none is set; OnUpdate moves along this
    /// heading while it is above float.MinValue and follows waypoints otherwise, and
    /// ClearTargetInfos resets it.
    /// </summary>
    public float angle
    {
        get
        {
            return _angle;
        }
    }
    /// <summary>
    /// Copy of the joystick angle taken by StopMove when called with isSkill, and float.MinValue
    /// after any other StopMove.
    /// </summary>
    private float _angleCache = float.MinValue;
    public float angleCache
    {
        get
        {
            return _angleCache;
        }
    }
    //移动类型
    private EnumMoveType _moveType = EnumMoveType.RUN;
    public EnumMoveType moveType
    {
        get
        {
            return _moveType;
        }
    }
    /// <summary>
    /// Pace used for the looping Run or Walk animation and for the STOP speed; SetTargetPos maps
    /// STOP, HIT_BACK and BACK to RUN, and OnDisable leaves it unchanged while resetting the move
    /// type.
    /// </summary>
    private EnumMoveType _paceMoveType = EnumMoveType.RUN;
    //寻路NavMeshAgent
    private static NavMeshAgent _navMeshAgent;
    //目标路点列表
    private List<Vector3> _targetList = new List<Vector3>();
    //当前路径点
    private Vector3 _curTargetPos = Vector3.zero;
    //最终目标点
    private Vector3 _targetPos = Vector3.zero;
    //移动速度系数
    private float _speedWalk = 0;
    /// <summary>
    /// Walk and run speeds in units per second, recomputed by OnSpeedChange whenever the watched
    /// property changes.
    /// </summary>
    private float _speedRun = 0;
    /// <summary>
    /// Per-path multiplier set by SetTargetPos and applied by GetSpeed to every type except ObRun.
    /// </summary>
    private float _speedRate = 1f;
    //移动完成回调
    private Action _finishCallback;
    //IGNORE_DISTANCE
    private float _ignoreDis = 0;

    //同步updatePos
    private double _lastSyncTime = 0;
    /// <summary>
    /// Minimum gap, in server-time seconds, between periodic position reports from OnSyncUpdate.
    /// </summary>
    private const float Sync_Seg = 0.4f;
    /// <summary>
    /// Set once the START message has gone out; OnSyncStop, OnEnable and OnDisable clear it, so the
    /// next move begins with a fresh START.
    /// </summary>
    private bool _isSendMoveStart;
    public bool isSendMoveStart
    {
        get
        {
            return _isSendMoveStart;
        }
    }

    /// <summary>
    /// While set, OnUpdate skips movement so the current run or walk animation keeps playing; only
    /// SetTargetPos clears it. For non-player entities it ends at _continuePlayActionEndTime, a
    /// realtimeSinceStartup value.
    /// </summary>
    private bool _isContinuePlayAction;
    private float _continuePlayActionEndTime;

    /// <summary>
    /// Position when the component was last enabled, used as the origin by IsMoveMoreThan.
    /// </summary>
    private Vector3 _startPos;

    /// <summary>
    /// The first call after a start sends START; later calls send RUN, or HORSE_RUN when
    /// GM_Speed_Rate is above 1, once more than Sync_Seg seconds of server time have passed, or at
    /// once when isForce is set. Non-heroes, forced motions, ObRun and skill charging send nothing.
    /// Each send also stores the position as the agent's server position.
    /// </summary>
    private void OnSyncUpdate(bool isForce)
    {
        if (!_agent.isHero)
        {
            return;
        }
        if (_moveType == EnumMoveType.BACK || _moveType == EnumMoveType.HIT_BACK || _moveType == EnumMoveType.SHOULDER_CHARGE
            || _moveType == EnumMoveType.MOVE_FLY_UP || _moveType == EnumMoveType.ObRun || _moveType == EnumMoveType.JUMP_BACK)
        {
            return;
        }
        if (_agent.GetComponent<ComSkill>().isSkillCharge())
        {
            return;
        }
        if (isForce || !_isSendMoveStart || Singleton<TimeManager>.Instance.ServerTimeSecDouble > _lastSyncTime + Sync_Seg)
        {
            Vector3 pos = _agent.GetPos();
            if (!_isSendMoveStart)
            {
                _isSendMoveStart = true;
                Singleton<CharModule>.Instance.SendMove(EnumMoveType.START, (int)_agent.GetAngleY(), pos, pos);
            }
            else
            {
                if (ComMove.GM_Speed_Rate > 1f)
                {
                    Singleton<CharModule>.Instance.SendMove(EnumMoveType.HORSE_RUN, (int)_agent.GetAngleY(), pos, pos);
                }
                else
                {
                    Singleton<CharModule>.Instance.SendMove(EnumMoveType.RUN, (int)_agent.GetAngleY(), pos, pos);
                }
            }
            _lastSyncTime = Singleton<TimeManager>.Instance.ServerTimeSecDouble;
            _agent.SetServerPos(pos, true, true);
        }
    }
    /// <summary>
    /// Sends STOP with the current position and clears the START flag so the next move starts over.
    /// ObRun is not excluded here; OnDisable skips this call for an ObRun pace instead.
    /// </summary>
    private void OnSyncStop()
    {
        if (!_agent.isHero)
        {
            return;
        }
        if (_moveType == EnumMoveType.BACK || _moveType == EnumMoveType.HIT_BACK || _moveType == EnumMoveType.SHOULDER_CHARGE || _moveType == EnumMoveType.MOVE_FLY_UP || _moveType == EnumMoveType.JUMP_BACK)
        {
            return;
        }
        if (_agent.GetComponent<ComSkill>().isSkillCharge())
        {
            return;
        }
        Vector3 pos = _agent.GetPos();
        Singleton<CharModule>.Instance.SendMove(EnumMoveType.STOP, (int)_agent.GetAngleY(), pos, pos);
        _isSendMoveStart = false;
        _agent.SetServerPos(pos, true, true);
    }

    /// <summary>
    /// UI characters are rejected with an error before any component is looked up. OnSpeedChange
    /// runs once to seed the speeds and is then registered for property key 154, so later changes
    /// recompute them; OnDestroy removes the same listener.
    /// </summary>
    protected override void OnInit(object data)
    {
        if (_agent.isInUI)
        {
            Logger.LogError("UI角色不能挂载ComMove:" + _agent.GetGameObjectName());
            return;
        }
        _comProperty = _agent.GetComponent<ComProperty>();
        _comAction = _agent.GetComponent<ComAction>(false);
        OnSpeedChange(null, 0);
        Singleton<PropertyObserverManager>.Instance.AddListener(_agent.objId, 154, OnSpeedChange);
    }
    public override void OnDestroy()
    {
        if (isDebug && _tfDebugServerPos != null)
        {
            UnityEngine.Object.Destroy(_tfDebugServerPos.gameObject);
            _tfDebugServerPos = null;
        }
        Singleton<PropertyObserverManager>.Instance.RemoveListener(_agent.objId, 154, OnSpeedChange);
        base.OnDestroy();
    }
    /// <summary>
    /// The property's speed rate is used as a percentage. Monsters scale their table RunSpeed and
    /// WalkSpeed by it; everyone else scales the global speeds by it and by GM_Speed_Rate. Example:
    /// a rate of 120 and a run speed of 5 give 5 * 1.2 = 6. Both arguments are ignored, so the null
    /// call from OnInit behaves like a real change.
    /// </summary>
    public void OnSpeedChange(PropertyData.Property obj, uint objId)
    {
        if (_agent.objType == ObjType.Monster)
        {
            float rate = _comProperty.propertyData.GetSpeedRate() * 0.01f;
            int idx = (int)_comProperty.propertyData.GetIntValue(PropCode.Attr_MonsterIdx);
            MonsterMeta monsterMeta = Singleton<DaoManager>.Instance.Query(DBName.MonsterDB, idx) as MonsterMeta;
            _speedRun = monsterMeta.RunSpeed * rate;
            _speedWalk = monsterMeta.WalkSpeed * rate;
        }
        else
        {
            GlobalMeta globalMeta = Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0) as GlobalMeta;
            _speedRun = globalMeta.RunSpeed * ComMove.GM_Speed_Rate * _comProperty.propertyData.GetSpeedRate() * 0.01f;
            _speedWalk = globalMeta.WalkSpeed * ComMove.GM_Speed_Rate * _comProperty.propertyData.GetSpeedRate() * 0.01f;
        }
    }
    /// <summary>
    /// Picks the speed for the current move type and scales it by _speedRate; an unsupported type
    /// logs an error and yields 0.
    /// </summary>
    private float GetSpeed()
    {
        float fResult = 0;
        if (_moveType == EnumMoveType.WALK)
        {
            fResult = _speedWalk;
        }
        else if (_moveType == EnumMoveType.RUN || _moveType == EnumMoveType.BACK)
        {
            fResult = _speedRun;
        }
        else if (_moveType == EnumMoveType.STOP)
        {
            // A path started with STOP keeps the pace stored in _paceMoveType by SetTargetPos.
            if (_paceMoveType == EnumMoveType.WALK)
            {
                fResult = _speedWalk;
            }
            else
            {
                fResult = _speedRun;
            }
        }
        else if (_moveType == EnumMoveType.HIT_BACK)
        {
            GlobalMeta globalMeta = Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0) as GlobalMeta;
            fResult = globalMeta.JiTuiSpeed;
        }
        else if (_moveType == EnumMoveType.SHOULDER_CHARGE || _moveType == EnumMoveType.JUMP_BACK)
        {
            GlobalMeta globalMeta = Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0) as GlobalMeta;
            fResult = globalMeta.ChargeSpeed;
        }
        else if (_moveType == EnumMoveType.ObRun)
        {
            // ObRun chases _targetPos with a speed that grows with distance and returns early
            // without _speedRate. Beyond 20 units the server position is snapped to the target and
            // a speed of 10000 is used.
            float distance = Singleton<ToolManager>.Instance.CalcDistance(_agent.GetPos(), _targetPos);
            float speed;
            if (distance > 20f)
            {
                speed = 10000f;
                _agent.SetServerPos(_targetPos, true, true);
            }
            else
            {
                // a = 1 + (sqrt(d) - 0.5) / 1.5, so d = 0.25 gives exactly run speed, d = 4 gives
                // a = 2 and twice run speed, and d = 0 gives about 0.67 times run speed; the
                // result is then held between walk speed and five times run speed.
                float t = Mathf.Sqrt(distance);
                float a = 1f + (t - 0.5f) / 1.5f;
                speed = Math.Clamp(_speedRun * a, _speedWalk, _speedRun * 5f);
            }
            return speed;
        }
        else
        {
            Logger.LogError(string.Format("未支持的移动类型:{0}", _moveType));
        }
        return fResult * _speedRate;
    }

    /// <summary>
    /// The START flag is reset so the first OnSyncUpdate of this move sends START, and the start
    /// position is recorded for IsMoveMoreThan.
    /// </summary>
    protected override void OnEnable()
    {
        if (isDebug && _tfDebugServerPos == null)
        {
            _tfDebugServerPos = GameObject.CreatePrimitive(PrimitiveType.Capsule).transform;
        }
        _isSendMoveStart = false;
        // Forced and fly motions manage their own animations; other moves loop the pace stored in
        // _paceMoveType.
        if (_moveType != EnumMoveType.SHOULDER_CHARGE && _moveType != EnumMoveType.JUMP_BACK && _moveType != EnumMoveType.MOVE_FLY_UP && _moveType != EnumMoveType.MOVE_FLY_DOWN)
        {
            if (_moveType == EnumMoveType.HIT_BACK)
            {
                _comAction.PlayActionByPriority(EnumActionType.HitBack, WrapMode.Loop, false);
            }
            else
            {
                if (_paceMoveType == EnumMoveType.RUN || _paceMoveType == EnumMoveType.ObRun)
                {
                    _comAction.PlayActionByPriority(EnumActionType.Run, WrapMode.Loop, false);
                }
                else if (_paceMoveType == EnumMoveType.WALK)
                {
                    _comAction.PlayActionByPriority(EnumActionType.Walk, WrapMode.Loop, false);
                }
            }
        }
        _startPos = _agent.GetPos();
    }

    /// <summary>
    /// Teardown order matters. Targets are cleared, the animation for the type or pace is stopped,
    /// and the proto handler is told the move ended unless StopMove already did so for a continued
    /// animation. STOP is sent except for an ObRun pace, and only then is the type reset, so the
    /// checks above still see the old type.
    /// </summary>
    protected override void OnDisable()
    {
        _isSendMoveStart = false;
        ClearTargetInfos();
        if (_moveType == EnumMoveType.HIT_BACK)
        {
            _comAction.StopActionByPriority(EnumActionType.HitBack);
        }
        else if (_moveType != EnumMoveType.SHOULDER_CHARGE && _moveType != EnumMoveType.JUMP_BACK)
        {
            if (_paceMoveType == EnumMoveType.RUN || _paceMoveType == EnumMoveType.ObRun)
            {
                _comAction.StopActionByPriority(EnumActionType.Run);
            }
            else if (_paceMoveType == EnumMoveType.WALK)
            {
                _comAction.StopActionByPriority(EnumActionType.Walk);
            }
        }
        if (!_isContinuePlayAction)
        {
            HandleProtoEnd();
        }
        if (_paceMoveType != EnumMoveType.ObRun)
        {
            OnSyncStop();
        }
        _moveType = EnumMoveType.STOP;

        if (_agent.isHero)
        {
            Singleton<EventCenter>.Instance.Broadcast(EventEnum.HeroStopMove);
        }
    }
    /// <summary>
    /// Only non-hero entities, or any entity while a record is playing, and among those only
    /// Client-type entities, report the end of OBJ_MOVE to their ComProtoHandler.
    /// </summary>
    private void HandleProtoEnd()
    {
        if (!_agent.isHero || DeveloperMode.isPlayingRecord)
        {
            if (_agent.type == EnumEntityType.Client)
            {
                _agent.GetComponent<ComProtoHandler>().HandleProtoEnd(ServerCmdDef.OBJ_MOVE);
            }
        }
    }
    /// <summary>
    /// 清空目标信息
    /// </summary>
    public void ClearTargetInfos()
    {
        _ignoreDis = 0;
        // Resetting the angle switches OnUpdate from joystick mode to waypoint mode.
        _angle = float.MinValue;
        // A far-off sentinel instead of zero marks that there is no current waypoint; OnUpdate
        // compares against the same value before stepping.
        _curTargetPos = new Vector3(-100000, -100000, -100000);
        _targetPos = Vector3.zero;
        _targetList.Clear();
        // The pending callback is dropped without being called.
        _finishCallback = null;
    }
    /// <summary>
    /// 开始摇杆移动
    /// </summary>
    public void StartJoyStick(float angle)
    {
        // Joystick movement always runs at the run pace.
        _moveType = EnumMoveType.RUN;
        _paceMoveType = EnumMoveType.RUN;
        // Targets are cleared only when the heading changes. The first call always qualifies
        // because _angle starts at float.MinValue, while repeating the same angle leaves targets
        // and auto attack untouched.
        if (Math.Abs(_angle - angle) > 0)
        {
            ClearTargetInfos();
            _angle = angle;
            MonoSingleton<AIManager>.Instance.StopAutoAttack();
        }
        isEnable = true;
        // A hero that starts moving also stops the main view progress bar and any fishing, and
        // tells the server its action is now None.
        if (_agent.isHero)
        {
            Singleton<ToolManager>.Instance.StopMainViewProgramBar();
            if (_agent.GetComponent<ComPlayer>(false)?.IsFishing() == true)
            {
                _agent.GetComponent<ComPlayer>(false)?.StopFish();
                Singleton<CharModule>.Instance.SendSetAction(EnumAttrActionType.None);
            }
        }
    }
    /// <summary>
    /// 停止摇杆移动
    /// </summary>
    public void StopJoyStick()
    {
        // Only an active joystick run or walk is ended here; path moves (angle unset) and forced
        // motion types keep going.
        if (!isEnable)
        {
            return;
        }
        if (_moveType != EnumMoveType.WALK && _moveType != EnumMoveType.RUN)
        {
            return;
        }
        if(_angle == float.MinValue)
        {
            return;
        }
        isEnable = false;
    }

    /// <summary>
    /// The bool | operator evaluates both sides; the run speed is reported while moving or when
    /// ignoreEnable is set, and 0 otherwise.
    /// </summary>
    public float GetRunSpeed(bool ignoreEnable = false)
    {
        if (isEnable | ignoreEnable)
        {
            return _speedRun;
        }
        return 0;
    }

    /// <summary>
    /// 给定目标位置使用寻路自动移动
    /// </summary>
    /// <param name="moveType"></param>
    /// <param name="pos"></param>
    /// <param name="finishCallback"></param>
    public void SetTargetPos(EnumMoveType moveType, Vector3 pos, float speedRate = 1f, Action finishCallback = null, float ignoreDistance = 0)
    {
        // The single point is wrapped in a new list, so the caller holds no reference to the list
        // that MoveToNext consumes.
        SetTargetPos(moveType, new List<Vector3>() { pos }, speedRate, finishCallback, ignoreDistance);
    }
    /// <summary>
    /// 使用移动点自动移动
    /// </summary>
    /// <param name="pathList"></param>
    /// <param name="finishCallback"></param>
    /// <param name="moveType"></param>
    public void SetTargetPos(EnumMoveType moveType, List<Vector3> pathList, float speedRate = 1f, Action finishCallback = null, float ignoreDistance = 0)
    {
        // An empty path calls the callback at once and leaves the current move untouched.
        if (pathList.Count == 0)
        {
            if (finishCallback != null)
            {
                finishCallback();
            }
            return;
        }
        // The animation pace is kept in _paceMoveType; stop and knock-back types fall back to
        // running.
        if (moveType == EnumMoveType.STOP || moveType == EnumMoveType.HIT_BACK || moveType == EnumMoveType.BACK)
        {
            _paceMoveType = EnumMoveType.RUN;
        }
        else
        {
            _paceMoveType = moveType;
        }
        // The hit-back loop is stopped while _moveType still says HIT_BACK, before the new type
        // overwrites it.
        if (_moveType == EnumMoveType.HIT_BACK)
        {
            _comAction.StopActionByPriority(EnumActionType.HitBack);
        }
        _moveType = moveType;
        isEnable = true;
        // Clearing the continue flag lets OnUpdate move again after a StopMove that kept the
        // animation playing.
        _isContinuePlayAction = false;
        if (_agent.isHero)
        {
            Singleton<ToolManager>.Instance.StopMainViewProgramBar();
            if (_agent.GetComponent<ComPlayer>(false)?.IsFishing() == true)
            {
                _agent.GetComponent<ComPlayer>(false)?.StopFish();
                Singleton<CharModule>.Instance.SendSetAction(EnumAttrActionType.None);
            }
        }
        // Must run before the new targets are stored, because it empties the old list, resets the
        // angle to waypoint mode and drops the callback.
        ClearTargetInfos();
        // The caller's list object is kept, not copied, so MoveToNext removes waypoints from it as
        // they are reached and GetTargetList returns what remains.
        _targetList = pathList;
        // The last point, with its height fixed, is the final target used by the ignore-distance
        // check and by the ObRun speed.
        _targetPos = Singleton<MapManager>.Instance.FixPosHeight(pathList[pathList.Count - 1]);
        _speedRate = speedRate;
        _ignoreDis = ignoreDistance;
        _finishCallback = finishCallback;

        if (_agent.isHero)
        {
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnFindPathUpdate);
        }
        MoveToNext();
    }

    /// <summary>
    /// Runs one search now; if it ends further than 0.1 units from the target (squared distance
    /// 0.01), it keeps the head of the route and continues from its last point on later frames
    /// through FindPathAgain. While a search is pending, new requests are dropped without a
    /// callback, and a null callback is ignored.
    /// </summary>
    public void FindPathByNavigationAsync(Vector3 targetPos, Action<Vector3[]> callback, bool isFindNearest = true, float sampleMaxDistance = 100f, bool isShowFailTips = false)
    {
        if (_isFindingPath)
        {
            return;
        }
        if (callback == null)
        {
            return;
        }
        _isFindingPath = true;
        AddNavMeshAgent();
        var path = FindPathByNavigation(_agent.GetPos(), targetPos, isFindNearest, sampleMaxDistance, isShowFailTips);
        if (path == null || path.Length == 0 || Singleton<ToolManager>.Instance.CalcDistanceSquare(targetPos, path[path.Length - 1], false) < 0.01f)
        {
            _isFindingPath = false;
            callback(path);
        }
        else
        {
            _findPathTargetPos = targetPos;
            _findPathCallback = callback;
            _isFindNearest = isFindNearest;
            _sampleMaxDistance = sampleMaxDistance;
            _isShowFailTips = isShowFailTips;
            // Results of six or more corners keep only their first third, for example 9 corners
            // keep 3; shorter ones are kept whole.
            if (path.Length >= 6)
            {
                _tempPath = path.ToList().GetRange(0, path.Length / 3);
            }
            else
            {
                _tempPath = path.ToList();
            }
            // The first search counts as attempt one and FindPathAgain finishes at the fourth, so
            // at most three follow-up searches run.
            _findPathCount = 1;
            Timers.inst.CallLater(FindPathAgain);
        }
    }

    private bool _isFindingPath;
    private Vector3 _findPathTargetPos;
    private Action<Vector3[]> _findPathCallback; 
    private bool _isFindNearest;
    private float _sampleMaxDistance;
    private bool _isShowFailTips;
    private List<Vector3> _tempPath = new List<Vector3>();
    private int _findPathCount;

    /// <summary>
    /// Each follow-up searches from the last stored point. A failed search returns the route
    /// gathered so far; reaching the target or the attempt limit appends the whole result and calls
    /// back; otherwise only the first third is appended and another search is queued.
    /// </summary>
    private void FindPathAgain(object param)
    {
        var path = FindPathByNavigation(_tempPath[_tempPath.Count - 1], _findPathTargetPos, _isFindNearest, _sampleMaxDistance, _isShowFailTips);
        _findPathCount++;
        if (path == null || path.Length == 0)
        {
            _isFindingPath = false;
            _findPathCallback(_tempPath.ToArray());
            return;
        }
        if (_findPathCount >= 4 || Singleton<ToolManager>.Instance.CalcDistanceSquare(_findPathTargetPos, path[path.Length - 1], true) < 0.01f)
        {
            _tempPath.AddRange(path);
            _isFindingPath = false;
            _findPathCallback(_tempPath.ToArray());
        }
        else
        {
            _tempPath.AddRange(path.ToList().GetRange(0, path.Length / 3));
            Timers.inst.CallLater(FindPathAgain);
        }
    }

    /// <summary>
    /// Creates the one NavMeshAgent shared by every ComMove, kept across scene loads and left
    /// disabled, with zero speed and no auto repath. It must exist before FindPathByNavigation
    /// runs, which enables it only for the duration of a search.
    /// </summary>
    public void AddNavMeshAgent()
    {
        if (_navMeshAgent == null)
        {
            GameObject navMeshAgentGo = new GameObject("NavMeshAgent");
            UnityEngine.Object.DontDestroyOnLoad(navMeshAgentGo);
            _navMeshAgent = navMeshAgentGo.AddComponentWithLog<NavMeshAgent>();
            _navMeshAgent.speed = 0;
            _navMeshAgent.angularSpeed = 3000f;
            _navMeshAgent.acceleration = 1000;
            _navMeshAgent.autoBraking = false;
            _navMeshAgent.autoTraverseOffMeshLink = false;
            _navMeshAgent.autoRepath = false;
            _navMeshAgent.areaMask = 1;
            _navMeshAgent.enabled = false;
        }
    }

    /// <summary>
    /// Places the shared agent at the start, computes a path on area mask 1 and disables the agent
    /// again on every return. Returns null when the start is off the NavMesh, where a hero also
    /// stops auto attack and auto fight, or when the path is invalid and isFindNearest is false;
    /// otherwise returns the corners.
    /// </summary>
    private Vector3[] FindPathByNavigation(Vector3 startPos, Vector3 targetPos, bool isFindNearest = true, float sampleMaxDistance = 100f, bool isShowFailTips = false)
    {
        _navMeshAgent.transform.position = startPos;
        _navMeshAgent.enabled = true;

        NavMeshPath path = new NavMeshPath();
        _navMeshAgent.CalculatePath(targetPos, path);

        if (!_navMeshAgent.isOnNavMesh)
        {
            Logger.LogError(string.Format("{0}({1})不在寻路范围内", _agent.GetGameObjectName(), _agent.GetPos()));
            if (_agent.isHero)
            {
                MonoSingleton<AIManager>.Instance.StopAutoAttack();
                MonoSingleton<AIManager>.Instance.StopAutoFight();
            }
            _navMeshAgent.enabled = false;
            return null;
        }

        if (path.status == NavMeshPathStatus.PathInvalid)
        {
            //如果寻路失败或寻路到的目标点偏离给定点较远
            if (isFindNearest)
            {
                // An invalid path is retried toward the nearest NavMesh point within
                // sampleMaxDistance of the target; the tip shows only if that retry still fails.
                if (NavMesh.SamplePosition(targetPos, out NavMeshHit hit, sampleMaxDistance, 1))
                {
                    _navMeshAgent.CalculatePath(hit.position, path);
                }
                if (isShowFailTips && path.status == NavMeshPathStatus.PathInvalid)
                {
                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Nav_Error"));
                }
            }
            else
            {
                if (isShowFailTips)
                {
                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Nav_Error"));
                }
                _navMeshAgent.enabled = false;
                return null;
            }
        }

        if (_navMeshAgent.isOnNavMesh)
        {
            if (Application.isEditor)
            {
                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                stringBuilder.Append("寻路路径：");
                for (int i = 0, length = path.corners.Length; i < length; i++)
                {
                    stringBuilder.Append(string.Format("{0}", path.corners[i]));
                }
                Logger.LogDebug(stringBuilder.ToString());
            }
            _navMeshAgent.enabled = false;

            return path.corners;
        }
        else
        {
            _navMeshAgent.enabled = false;
            return null;
        }
    }

    /// <summary>
    /// Returns the live list, so callers see waypoints disappear as they are reached.
    /// </summary>
    public List<Vector3> GetTargetList()
    {
        return _targetList;
    }

    /// <summary>
    /// 获取当前移动的目标点
    /// </summary>
    /// <returns></returns>
    public Vector3 GetCurTargetPos()
    {
        return _curTargetPos;
    }

    /// <summary>
    /// 移动至下一个目标点
    /// </summary>
    private void MoveToNext()
    {
        if (_targetList.Count > 0)
        {
            _curTargetPos = Singleton<MapManager>.Instance.FixPosHeight(_targetList[0]);
            _targetList.RemoveAt(0);
            Vector2 curPos = _agent.GetPosXZ();
            Vector2 offset = new Vector2(_curTargetPos.x, _curTargetPos.z) - curPos;
            // A waypoint within 0.01 units of the agent horizontally (squared 0.0001) is skipped
            // by recursing to the next, which ends the move when none are left.
            if (offset.x * offset.x + offset.y * offset.y < 0.0001f)
            {
                MoveToNext();
                return;
            }
            // Hit back turns with its last flag set, jump back keeps its facing, and every other
            // type turns normally toward the waypoint.
            if (_moveType == EnumMoveType.HIT_BACK)
            {
                _agent.GetComponent<ComTweenDir>().TurnToLookAtPos(_curTargetPos, false, null, true);
            }
            else if (_moveType != EnumMoveType.JUMP_BACK)
            {
                _agent.GetComponent<ComTweenDir>().TurnToLookAtPos(_curTargetPos, false, null, false);
            }
            // Starting a leg also lets the hero send a position update if one is due.
            OnSyncUpdate(false);
        }
        else
        {
            OnMoveFinish();
        }
    }

    /// <summary>
    /// The callback is taken and cleared before StopMove runs, so a callback that starts a new move
    /// stores its own callback without it being overwritten. Forced types stop outright; others ask
    /// StopMove to keep the animation.
    /// </summary>
    private void OnMoveFinish()
    {
        Action finishCallback = _finishCallback;
        _finishCallback = null;
        switch(_moveType)
        {
            case EnumMoveType.BACK:
            case EnumMoveType.SHUNYI:
            case EnumMoveType.HIT_BACK:
            case EnumMoveType.SHOULDER_CHARGE:
            case EnumMoveType.JUMP_BACK:
            case EnumMoveType.ObRun:
                StopMove();
                break;
            default:
                StopMove(true);
                break;
        }
        if (finishCallback != null)
        {
            finishCallback();
        }
    }

    /// <summary>
    /// isNormal makes the call do nothing during forced or fly motions, and isSkill keeps the
    /// joystick angle in angleCache. With isContinuePlayAction, a non-hero Client entity stays
    /// enabled to keep its animation: players for STOP, WALK or RUN, other entities for WALK or RUN
    /// during 0.1 s of real time. Every other case clears isEnable.
    /// </summary>
    public void StopMove(bool isContinuePlayAction = false, bool isSkill = false, bool isNormal = false)
    {
        if (isNormal)
        {
            if (_moveType == EnumMoveType.BACK || _moveType == EnumMoveType.SHUNYI || _moveType == EnumMoveType.HIT_BACK || _moveType == EnumMoveType.SHOULDER_CHARGE
                || _moveType == EnumMoveType.MOVE_FLY_UP || _moveType == EnumMoveType.MOVE_FLY_DOWN || _moveType == EnumMoveType.JUMP_BACK)
            {
                return;
            }
        }
        if (isSkill)
        {
            _angleCache = _angle;
        }
        else
        {
            _angleCache = float.MinValue;
        }
        if (isContinuePlayAction && !_agent.isHero && _agent.type == EnumEntityType.Client)
        {
            if (_agent.objType == ObjType.Player)
            {
                if (moveType != EnumMoveType.STOP && moveType != EnumMoveType.WALK && moveType != EnumMoveType.RUN)
                {
                    isEnable = false;
                }
                else
                {
                    // HandleProtoEnd is called only on the first continued stop, so repeated stops
                    // do not report the end twice.
                    if (!_isContinuePlayAction)
                    {
                        _isContinuePlayAction = true;
                        HandleProtoEnd();
                    }
                }
            }
            else
            {
                if (moveType == EnumMoveType.WALK || moveType == EnumMoveType.RUN)
                {
                    _isContinuePlayAction = true;
                    HandleProtoEnd();
                    _continuePlayActionEndTime = Time.realtimeSinceStartup + 0.1f;
                }
                else
                {
                    isEnable = false;
                }
            }
        }
        else
        {
            isEnable = false;
        }
    }

    public override void OnUpdate(float deltaTime)
    {
        if (isDebug)
        {
            if (_tfDebugServerPos != null && _agent != null)
            {
                _tfDebugServerPos.position = _agent.GetServerPos();
            }
        }
        if (!isEnable)
        {
            return;
        }
        // A continued animation holds the position; non-players end it once the 0.1 s window has
        // passed.
        if (_isContinuePlayAction)
        {
            if (_agent.objType != ObjType.Player && Time.realtimeSinceStartup >= _continuePlayActionEndTime)
            {
                isEnable = false;
            }
            return;
        }
        if (_angle > float.MinValue)
        {
            //以方向移动
            float dir = _angle * Mathf.Deg2Rad;
            // Angle 0 moves along +z and 90 along +x, since x uses the sine and z the cosine.
            float moveSpeed = GetSpeed() * deltaTime;
            Vector3 toPos = _agent.GetPos();
            toPos.x += Mathf.Sin(dir) * moveSpeed;
            toPos.z += Mathf.Cos(dir) * moveSpeed;
            // The step is kept only if a NavMesh point lies within 1.8 units and the scene height
            // there is nonzero; otherwise the agent stands still this frame.
            if (NavMesh.SamplePosition(toPos, out NavMeshHit hit, 1.8f, 1))
            {
                toPos = hit.position;
                toPos.y = Singleton<MapManager>.Instance.GetHeightFromScene(toPos, 0.5f);
                if (toPos.y == 0)
                {
                    return;
                }
            }
            else
            {
                return;
            }
            if (MonoSingleton<CharManager>.Instance.IsInObstacleFromConfig(toPos))
            {
                return;
            }
            _agent.SetPos(toPos);
            OnSyncUpdate(false);
        }
        else
        {
            //以寻路结果移动
            OnSyncUpdate(false);
            // No stepping happens while the sentinel set by ClearTargetInfos marks that there is
            // no waypoint.
            if (Vector3.Distance(_curTargetPos, new Vector3(-100000, -100000, -100000)) > 0)
            {
                float moveSpeed = GetSpeed() * deltaTime;
                Vector2 curPos = _agent.GetPosXZ();
                Vector2 targetPos = new Vector2(_curTargetPos.x, _curTargetPos.z);
                float dis = Vector2.Distance(curPos, targetPos);
                Vector3 toPos;
                if (dis == 0)
                {
                    toPos = _curTargetPos;
                }
                else
                {
                    // Height follows the share of the horizontal gap covered: with 2 units left
                    // and a 0.5 step, curDis is 1.5 and y moves a quarter of the way toward the
                    // waypoint.
                    Vector2 toPos2d = Vector2.MoveTowards(curPos, targetPos, moveSpeed);
                    float curDis = Vector2.Distance(toPos2d, targetPos);
                    toPos = new Vector3(toPos2d.x, Mathf.Lerp(_agent.GetPos().y, _curTargetPos.y, (dis - curDis) / dis), toPos2d.y);
                }
                // The hero halts pathfinding through AIFindPathModel when the next step lands in a
                // static collider or configured obstacle; shoulder charge is exempt.
                if (_agent.isHero && moveType != EnumMoveType.SHOULDER_CHARGE)
                {
                    //没有走到终点，却在行走途中与终点象限发生了碰撞
                    if ((Singleton<MapManager>.Instance.IsInStaticCollider(toPos) || MonoSingleton<CharManager>.Instance.IsInObstacleFromConfig(toPos)))
                    {
                        Singleton<AIFindPathModel>.Instance.StopFindPath();
                        return;
                    }
                }
                toPos = Singleton<MapManager>.Instance.FixPosHeight(toPos);
                _agent.SetPos(toPos);
                // Ends the move once the agent is within _ignoreDis of the final target
                // horizontally and less than three units from it in height; with _ignoreDis 0 only
                // an exact horizontal match qualifies.
                if (Mathf.Abs(_targetPos.y - toPos.y) < MOVE_END_HEIGHT_OFFSET_RANGE
                    && Vector2.Distance(_agent.GetPosXZ(), new Vector2(_targetPos.x, _targetPos.z)) <= _ignoreDis)
                {
                    OnMoveFinish();
                    return;
                }
                // MoveTowards stops on the waypoint, and the leftover time is spent on the next
                // leg. Speed 5 and deltaTime 0.1 give a 0.5 step; with 0.2 to go, (0.5 - 0.2) / 5
                // = 0.06 s is passed to the recursive OnUpdate after MoveToNext.
                if (moveSpeed > dis)
                {
                    //计算剩余移动时间
                    float surTime = (moveSpeed - dis) / GetSpeed();
                    //进入下一个转折点
                    MoveToNext();
                    OnUpdate(surTime);
                }
            }
        }
    }

    /// <summary>
    /// Compares squared distance from the position recorded in OnEnable, so dis 3 means more than 9
    /// squared units.
    /// </summary>
    public bool IsMoveMoreThan(float dis)
    {
        return Singleton<ToolManager>.Instance.CalcDistanceSquare(_startPos, _agent.GetPos(), false) > (dis * dis);
    }
}
