/*
 * Drives a follow camera through a three-level rig. CameraParent3 sits at the agent's position
 * plus a look-at offset and carries pitch and yaw. CameraParent2 is pushed back along local z by
 * the chosen distance, CameraParent1 is pulled forward by the gap between the chosen and the
 * temporary (occlusion-shortened) distance, and the main camera below it only receives shake
 * offsets. Each update re-centres the rig, reacts to minimum-distance changes, shake and the mouse
 * wheel, while late update either advances a scripted lerp or auto-turns behind the hero during
 * pathfinding. Drag and pinch events rotate and zoom, and after most moves CheckCover casts rays
 * that shorten the temporary distance when geometry blocks the view. Event code can take the rig
 * over with SetCameraLookAt until ReleaseCameraControl, and distances and pitch are saved to and
 * restored from GlobalModel.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComCameraFollow : ComBase
{
    /// <summary>
    /// Angles are in degrees and distances in world units along the rig's local z; the pitch limits
    /// are applied only while dragging in OnTurnMove, and DEFAULT_ANGLE_X is the fallback pitch for
    /// D2p5 while the 3D value serves every other mode.
    /// </summary>
    private const float DEFAULT_ANGLE_X = 25f;                // 默认仰角
    private const float DEFAULT_ANGLE_X_3D = 17f;             // 默认仰角
    private const float MAX_ANGLE_X = 70f;                    // 仰角上限
    private const float MIN_ANGLE_X = -15f;                   // 仰角下限
    private const float DEFAULT_DIS = 5f;                     // 默认距离
    private const float MAX_DIS = 10f;                        // 距离上限
    /// <summary>
    /// Scaled by 100 and by frame time in CheckScale, so wheel and pinch input become a per-frame
    /// distance change.
    /// </summary>
    private const float ScrollSpeed = 4f;                     // 鼠标滚轮速度
    /// <summary>
    /// Shake_Speed scales time inside the Perlin noise sample, and Shake_Duration is restarted by
    /// every accepted StartShake.
    /// </summary>
    private const float Shake_Speed = 25f;                    // 震动速度
    private const float Shake_Duration = 0.2f;                // 震动时长
    /// <summary>
    /// Used instead of the current distance as CameraParent2's pull-back while FocusOnAgent has the
    /// view locked on another character.
    /// </summary>
    private const float LOCK_CAMERA_DISTANCE = 3f;            // 锁定视角时距离主角距离
    /// <summary>
    /// Both limits are compared with the horizontal angle between the hero's back and the
    /// hero-to-camera direction in TurnToBack; differences under 3 or over 177 degrees cause no
    /// turn.
    /// </summary>
    private const float AUTO_TURN_ANGLE_THRESHOLD = 3f;       // 自动转向角度差异阈值
    private const float AUTO_TURN_ANGLE_MAX = 177f;           // 自动转向角度限制（避免近似身后转向时转头过大）

    /// <summary>
    /// 主摄像机绕主角偏移高度
    /// </summary>
    private readonly Vector3 _baseCameraLookAtOffset = new Vector3(0f, 1.5f, 0f);
    /// <summary>
    /// 主摄像机绕飞翅飞行模式偏移高度
    /// </summary>
    private readonly Vector3 _baseCameraLookAtFlyOffset = new Vector3(0f, 2.5f, 0f);
    /// <summary>
    /// 主摄像机绕飞翅战斗飞行模式主角偏移高度
    /// </summary>
    private readonly Vector3 _baseCameraLookAtFlyBattleOffset = new Vector3(0f, 3.6f, 0f);
    /// <summary>
    /// 主摄像机骑乘时高度
    /// </summary>
    private readonly Vector3 _baseCameraLookAtRideOffset = new Vector3(0f, 1.5f, 0f);
    /// <summary>
    /// 主摄像机骑乘飞行模式时高度
    /// </summary>
    private readonly Vector3 _baseCameraLookAtRideFlyOffset = new Vector3(0f, 3.5f, 0f);

    // 视角类型
    private EnumCameraFollowType _cameraFollowType;
    // 镜头移动类型
    private enum EnumCameraMoveType
    {
        /// <summary>
        /// ZoomIn marks that CheckCover shortened the view for an obstacle and makes further cover
        /// checks return early until something resets the type; ZoomOut means the temporary
        /// distance is shorter than the chosen one, so the next CheckCover first restores the full
        /// distance and tests again.
        /// </summary>
        Normal = 0,                       // 常规
        ZoomIn = 1,                       // 拉近
        ZoomOut = 2,                      // 拉远
    }
    private EnumCameraMoveType _moveType;
    // 摄像机
    private Transform _tfCamera;
    // 摄像机父节点1
    private Transform _tfParent1;
    // 摄像机父节点2
    private Transform _tfParent2;
    // 摄像机父节点3 呼吸效果用
    private Transform _tfParent3;
    // 摄像机平面
    private static Transform _tfPlane;
    // 参数
    private CameraParam _param;
    /// <summary>
    /// 默认仰角
    /// </summary>
    private static float _cameraAngleX = DEFAULT_ANGLE_X;
    /// <summary>
    /// 默认偏航角
    /// </summary>
    private static float _cameraAngleY = 0f;
    /// <summary>
    /// 上次距离
    /// </summary>
    private float _lastDistance = DEFAULT_DIS;
    /// <summary>
    /// 当前距离
    /// </summary>
    private float _curDistance = DEFAULT_DIS;
    /// <summary>
    /// 临时距离
    /// </summary>
    private float _tempDistance = DEFAULT_DIS;
    /// <summary>
    /// 最小距离的记录值
    /// </summary>
    private float _lastMinDis;
    /// <summary>
    /// 遮挡层
    /// </summary>
    private int _layerMask;
    /// <summary>
    /// Used only by the PVP editor raycasts that place or remove map points.
    /// </summary>
    private int _layerMaskGround;
    /// <summary>
    /// 锁定视角
    /// </summary>
    private bool _isLock;
    /// <summary>
    /// 当前屏幕转动视角后默认不会再自动回正视角
    /// </summary>
    private bool _hasTurnMove;
    /// <summary>
    /// 拉近原因列表
    /// </summary>
    private List<string> _listHideReason = new List<string>();
    // 轨迹组件
    private ComTrajectory _comTrajectory;
    // 移动组件
    private ComMove _comMove;

    #region 震动

    // 按下位置
    private Vector2 _clickStartPos;
    // 本地视角起始角度
    private Vector3 _clickStartEuler;
    /// <summary>
    /// 是否正在震动
    /// </summary>
    private bool _isShaking = false;
    /// <summary>
    /// 震动强度
    /// </summary>
    private float _shakeIntensity = 0f;
    /// <summary>
    /// 震动结束时间
    /// </summary>
    private float _shakeEndTime = 0f;

    #endregion

    #region 事件相关

    // 事件是否已经应用，表示摄像机已脱离主角控制
    private bool _isCameraControlled = false;
    // 事件中摄像机开始运动
    private bool _isLerping = false;
    // 事件摄像机目标点位置
    private Vector3 _targetPosition;
    // 事件摄像机目标点角度
    private Quaternion _targetRotation;
    // 事件摄像机运动时间
    private float _lerpDuration;
    // 事件摄像机已经运动时间
    private float _lerpElapsedTime;

    #endregion

    /// <summary>
    /// 获取当前偏航角
    /// </summary>
    /// <returns>当前偏航角值</returns>
    public static float cameraAngleY
    {
        // The backing field is static, so every instance reads and writes one shared yaw; rotation
        // code keeps it in step with CameraParent3.
        get { return _cameraAngleY; }
    }

    // 模型缩放比例（优化：缓存避免每帧深拷贝和90次哈希查找）
    private float _cachedModelScale = 1f;
    private float ModelScale
    {
        get
        {
            // The cache is refetched whenever it holds exactly 1, so a model whose real scale is 1
            // is queried on every read; ReadCamera and OnMineChangeFigure refresh it directly.
            if (_cachedModelScale == 1f && _agent != null)
            {
                _cachedModelScale = _agent.GetModelPer();
            }
            return _cachedModelScale;
        }
    }

    // 最小缩放距离
    private float MinDis
    {
        get
        {
            // Wing flying or an enabled trajectory takes priority over battle flying; all three
            // limits come from CameraParam, so _param must have been set by ReadCamera before this
            // is read.
            bool isFlying = Singleton<HeroModel>.Instance.IsGetFlying() ||
                           (_comTrajectory != null && _comTrajectory.isEnable);
            if (isFlying)
            {
                return _param.minFlyDis;
            }

            /// 战斗飞行判断
            if (Singleton<HeroModel>.Instance.IsBattleFlying())
            {
                return _param.minBattleDis;
            }

            return _param.minDis;
        }
    }
    // 摄像机自动旋转速度
    private float RotationSpeed
    {
        get
        {
            return _param.rotationSpeed;
        }
    }

    /// <summary>
    /// Every listener added here through EventCenter is removed in OnDestroy; HeroObjAppear
    /// rebuilds the rig through ReadCamera, and the follow type read here is refreshed later only
    /// by OnCameraDefault.
    /// </summary>
    protected override void OnInit(object data)
    {
        Singleton<EventCenter>.Instance.AddListener(EventEnum.CameraDefaultAngle, OnCameraDefault);

        Singleton<EventCenter>.Instance.AddListener(EventEnum.TurnDown, OnTurnDown);
        Singleton<EventCenter>.Instance.AddListener(EventEnum.TurnMove, OnTurnMove);
        Singleton<EventCenter>.Instance.AddListener(EventEnum.TurnUp, OnTurnUp);

        Singleton<EventCenter>.Instance.AddListener(EventEnum.PinchGesture, OnPinchGesture);
        Singleton<EventCenter>.Instance.AddListener(EventEnum.HeroStopMove, OnHeroStopMove);
        Singleton<EventCenter>.Instance.AddListener(EventEnum.HeroObjAppear, ReadCamera);

        Singleton<PropertyObserverManager>.Instance.AddMineListener(
            PropCode.ChangeFigure,
            OnMineChangeFigure
        );
        
        // The occlusion mask includes NoShow, which is the layer given to the plane from
        // InitCameraPlane, so occlusion rays can hit that plane.
        _layerMask = LayerMask.GetMask(new[] { "Default", "Building", "Ground", "NoShow", "Collider", "Clip1", "Clip2", "Clip3", "Clip4", "Clip5" });
        _cameraFollowType = Singleton<GlobalModel>.Instance.GetCameraFollowType();
        _layerMaskGround = LayerMask.GetMask(new[] { "Ground" });
    }

    public override void OnInitGetComponent()
    {
        // Only hero entities get a trajectory component; for others it stays null and the flying
        // checks treat it as absent.
        _comTrajectory = _agent.type == EnumEntityType.Hero ? _agent.GetComponent<ComTrajectory>() : null;
        _comMove = _agent.GetComponent<ComMove>();
    }

    /// <summary>
    /// Nothing moves while locked or during a scene load; the rig is built lazily if missing, then
    /// the pivot is re-centred before distance, shake and wheel handling so they work from this
    /// frame's position.
    /// </summary>
    public override void OnUpdate(float deltaTime)
    {
        if (_isLock || MonoSingleton<LoadSceneManager>.Instance.isLoading)
        {
            return;
        }

        if (_tfParent3 == null)
        {
            ReadCamera();
        }

        // Ignored while event code controls the camera; during a lerp this only moves the lerp
        // target.
        SetCameraPos(_agent.GetPos() + GetCameraLookAtOffset());

        DisChangeCheckScale();
        UpdateShakeEffect();
        CheckMouseWheelScroll();
    }

    public override void OnLateUpdate()
    {
        // A running lerp replaces auto-turning for the frame.
        if (_isLerping)
        {
            OnLerpSetCameraLookAt();
            return;
        }
        TurnToBack();
    }

    public override void OnDestroy()
    {
        Singleton<EventCenter>.Instance.RemoveListener(EventEnum.CameraDefaultAngle, OnCameraDefault);

        Singleton<EventCenter>.Instance.RemoveListener(EventEnum.TurnDown, OnTurnDown);
        Singleton<EventCenter>.Instance.RemoveListener(EventEnum.TurnMove, OnTurnMove);
        Singleton<EventCenter>.Instance.RemoveListener(EventEnum.TurnUp, OnTurnUp);

        Singleton<EventCenter>.Instance.RemoveListener(EventEnum.PinchGesture, OnPinchGesture);
        Singleton<EventCenter>.Instance.RemoveListener(EventEnum.HeroStopMove, OnHeroStopMove);
        Singleton<EventCenter>.Instance.RemoveListener(EventEnum.HeroObjAppear, ReadCamera);

        base.OnDestroy();
    }

    /// <summary>
    /// 读取摄像机
    /// </summary>
    public void ReadCamera(object obj = null)
    {
        // Aborts during loading and when the scene has no main camera, leaving any earlier rig as
        // it was.
        if(MonoSingleton<LoadSceneManager>.Instance.isLoading)
        {
            return;
        }
        // 先判断是否有摄像机
        if (Camera.main == null || Camera.main.transform == null)
        {
            Logger.LogError("场景没有主摄像机");
            return;
        }

        // Order matters: saved values first, then the rig and plane, then CameraParam, which is
        // looked up on CameraParent3, so the hierarchy must exist before it.
        InitParamValue();
        _isLock = false;
        
        InitCameraHierarchy();
        InitCameraPlane();

        if (_param == null)
        {
            _param = _tfParent3.GetComponent<CameraParam>() ?? _tfParent3.gameObject.AddComponentWithLog<CameraParam>();
        }

        // 初始化缓存值
        _cachedModelScale = _agent.GetModelPer();
        // Yaw snaps to the agent's facing, while pitch keeps the value restored by InitParamValue.
        _cameraAngleY = _agent.GetAngleY();
        SetCameraPosAndRotation(_agent.GetPos(), _cameraAngleX, _cameraAngleY);
        // CameraParent2 goes to -cur and CameraParent1 to cur - temp, so the camera ends up temp
        // units behind the pivot; with cur 5 and temp 3, Parent2 is at -5 and Parent1 at +2,
        // putting the camera at -3.
        _tfParent2.localPosition = new Vector3(0f, 0f, -_curDistance);
        _tfParent1.localPosition = new Vector3(0f, 0f, _curDistance - _tempDistance);
        ResetCameraEffectRotation();
    }

    /// <summary>
    /// Zero from GlobalModel means no saved value, so a saved pitch of exactly 0 also falls back to
    /// the default; D2p5 forces both distances to MAX_DIS (10).
    /// </summary>
    private void InitParamValue()
    {
        _curDistance = Singleton<GlobalModel>.Instance.GetCameraDistance();
        if (_cameraFollowType == EnumCameraFollowType.D2p5)
        {
            _curDistance = MAX_DIS;
        }
        else
        {
            if (_curDistance == 0f)
            {
                _curDistance = DEFAULT_DIS;
            }

        }
        _tempDistance = Singleton<GlobalModel>.Instance.GetCameraTempDistance();
        if (_cameraFollowType == EnumCameraFollowType.D2p5)
        {
            _tempDistance = _curDistance;
        }
        if (_tempDistance == 0f)
        {
            _tempDistance = DEFAULT_DIS;
        }

        _cameraAngleX = Singleton<GlobalModel>.Instance.GetCameraAngleX();
        if (_cameraAngleX == 0f)
        {
            _cameraAngleX = _cameraFollowType == EnumCameraFollowType.D2p5 ?
                DEFAULT_ANGLE_X : DEFAULT_ANGLE_X_3D;
        }
    }

    /// <summary>
    /// An existing CameraParent3 found by name is reused and its two children are looked up by name
    /// beneath it; only when none exists is the chain built, with the main camera reparented under
    /// Parent1 at zero local position and rotation.
    /// </summary>
    private void InitCameraHierarchy()
    {
        //填写摄像机
        _tfCamera = Camera.main.transform;

        // 当主摄父节点为空过>创建父子关系摄像机
        if (_tfParent3 == null)
        {
            GameObject go3 = GameObject.Find("CameraParent3");
            if (go3 == null)
            {
                _tfParent3 = new GameObject("CameraParent3").transform;
                _tfParent2 = new GameObject("CameraParent2").transform;
                _tfParent1 = new GameObject("CameraParent1").transform;
                _tfParent2.SetParent(_tfParent3);
                _tfParent1.SetParent(_tfParent2);
                _tfCamera.SetParent(_tfParent1);

                _tfParent2.localPosition = Vector3.zero;
                _tfParent1.localPosition = Vector3.zero;
                _tfCamera.localPosition = Vector3.zero;
                _tfParent2.localRotation = Quaternion.identity;
                _tfParent1.localRotation = Quaternion.identity;
                _tfCamera.localRotation = Quaternion.identity;
            }
            else
            {
                _tfParent3 = go3.transform;
                // 获得父子关系 摄像机
                _tfParent2 = _tfParent3.Find("CameraParent2");
                _tfParent1 = _tfParent2.Find("CameraParent1");
            }
        }
    }

    /// <summary>
    /// The plane is static, so it is created once for all instances and kept across scene loads by
    /// DontDestroyOnLoad; its renderer is off but the collider from CreatePrimitive remains for the
    /// occlusion rays.
    /// </summary>
    private void InitCameraPlane()
    {
        // 校验平面墙
        if (_tfPlane == null)
        {
            //添加平面墙
            GameObject go = GameObject.CreatePrimitive(PrimitiveType.Quad);
            go.name = "CameraPlane";
            go.layer = LayerMask.NameToLayer("NoShow");
            go.GetComponent<MeshRenderer>().enabled = false;
            GameObject.DontDestroyOnLoad(go);
            _tfPlane = go.transform;
            //修改平面墙
            _tfPlane.localScale = new Vector3(100, 1, 100);
        }
    }

    /// <summary>
    /// Refreshes the stored follow type in every mode, but only D2p5 resets to maximum distance,
    /// default pitch and the agent's yaw.
    /// </summary>
    private void OnCameraDefault(object obj)
    {
        _cameraFollowType = Singleton<GlobalModel>.Instance.GetCameraFollowType();

        if (_cameraFollowType != EnumCameraFollowType.D2p5)
        {
            return;
        }

        _curDistance = MAX_DIS;
        _tempDistance = _curDistance;
        _tfParent2.localPosition = new Vector3(0f, 0f, -_curDistance);
        _tfParent1.localPosition = new Vector3(0f, 0f, _curDistance - _tempDistance);

        // 角度置方正
        _cameraAngleX = DEFAULT_ANGLE_X;
        _cameraAngleY = _agent.GetAngleY();
        _tfParent3.rotation = Quaternion.Euler(_cameraAngleX, _cameraAngleY, 0f);
        // 效果
        ResetCameraEffectRotation();
    }

    // 设置摄像机位置
    private void SetCameraPos(Vector3 postion)
    {
        // Event control and a missing rig both make this a no-op, and during a lerp only the
        // target is replaced.
        if (_isCameraControlled)
        {
            return;
        }

        if (_tfParent3 == null)
        {
            return;
        }
        
        if (_isLerping)
        {
            _targetPosition = postion;
            return;
        }

        _tfParent3.position = postion;
    }

    // 设置摄像机位置
    public void SetCameraPosAndRotation(Vector3 basePos, float angleX, float angleY)
    {
        // Adds the look-at offset to basePos itself, so callers pass the agent's raw position;
        // during a lerp the pose becomes the new lerp target instead of being applied.
        if (_isCameraControlled)
        {
            return;
        }

        if (_isLerping)
        {
            _targetPosition = basePos + GetCameraLookAtOffset();
            _targetRotation = Quaternion.Euler(angleX, angleY, 0f);
            return;
        }
        
        _tfParent3.SetPositionAndRotation(
            basePos + GetCameraLookAtOffset(),
            Quaternion.Euler(angleX, angleY, 0f)
        );
    }

    /// <summary>
    /// 获取摄像机看向主角的偏移
    /// </summary>
    /// <returns></returns>
    private Vector3 GetCameraLookAtOffset()
    {
        // Checks run in priority order: wing flight or an active trajectory, battle flight, riding
        // on the ground, riding in flight, then the default. A non-zero per-wing or per-mount
        // offset replaces the built-in one, and the result is scaled by ModelScale, e.g. (0,1.5,0)
        // at scale 2 gives (0,3,0).
        if (Singleton<HeroModel>.Instance.IsGetFlying() ||
            (_comTrajectory != null && _comTrajectory.isEnable))
        {
            WingMeta wingMeta = Singleton<WingModel>.Instance.GetWingMeta();
            if (wingMeta != null)
            {
                if (!wingMeta.FlyOffset.Equals(Vector3.zero))
                {
                    return wingMeta.FlyOffset * ModelScale;
                }
            }
            return _baseCameraLookAtFlyOffset * ModelScale;
        }
        else if (Singleton<HeroModel>.Instance.IsBattleFlying())
        {
            WingMeta wingMeta = Singleton<WingModel>.Instance.GetWingMeta();
            if (wingMeta != null)
            {
                if (!wingMeta.FlyBattleOffset.Equals(Vector3.zero))
                {
                    return wingMeta.FlyBattleOffset * ModelScale;
                }
            }
            return _baseCameraLookAtFlyBattleOffset * ModelScale;
        } else if (Singleton<HeroModel>.Instance.IsRide() && 
            !Singleton<HeroModel>.Instance.IsRideFlying())
        {
            RidingMeta ridingMeta = Singleton<RidingModel>.Instance.GetRidingMeta();
            if (ridingMeta != null)
            {
                if (!ridingMeta.Offset.Equals(Vector3.zero))
                {
                    return ridingMeta.Offset * ModelScale;
                }
            }
            return _baseCameraLookAtRideOffset * ModelScale;
        } else if (Singleton<HeroModel>.Instance.IsRideFlying())
        {
            RidingMeta ridingMeta = Singleton<RidingModel>.Instance.GetRidingMeta();
            if (ridingMeta != null)
            {
                if (!ridingMeta.RideFlyOffset.Equals(Vector3.zero))
                {
                    return ridingMeta.RideFlyOffset * ModelScale;
                }
            }
            return _baseCameraLookAtRideFlyOffset * ModelScale;
        }
        return _baseCameraLookAtOffset * ModelScale;
    }

    /// <summary>
    /// With isdiff, Quaternion.Lerp moves a fraction of MAX_DIS * deltaTime per call, about 0.17 at
    /// 60 fps, and Lerp clamps t to 1 on long frames; the shared yaw is then read back from the
    /// result.
    /// </summary>
    public void SetRotation(Quaternion quaternion, bool isdiff = false)
    {
        if (_isCameraControlled)
        {
            return;
        }

        if (_isLerping)
        {
            _targetRotation = quaternion;
            return;
        }

        if (isdiff)
        {
            _tfParent3.rotation = Quaternion.Lerp(
                _tfParent3.rotation,
                quaternion,
                MAX_DIS * Time.deltaTime
            );
        }
        else
        {
            _tfParent3.rotation = quaternion;
        }
        _cameraAngleY = _tfParent3.rotation.eulerAngles.y;
    }

    /// <summary>
    /// 摄像机进入心法调整
    /// </summary>
    public void TurnToBack()
    {
        // Only D3Auto, unlocked, outside the PVP editor, while path-finding without auto-fight,
        // without a manual turn since the hero last stopped, and after the move component reports
        // moving more than 1.0.
        if (_isCameraControlled)
        {
            return;
        }

        if (Singleton<GlobalModel>.Instance.GetCameraFollowType() != EnumCameraFollowType.D3Auto)
        {
            return;
        }

        // 视角锁定时不生效
        if (_isLock)
        {
            return;
        }

        // PVP地图编辑时不要回正
        if (Singleton<ScenePVPEditorModel>.Instance.isEnable)
        {
            return;
        }

        // 非自动寻路状态不要回心法
        if (!Singleton<AIFindPathModel>.Instance.IsFindingPath() ||
            MonoSingleton<AIManager>.Instance.IsAutoFighting()
            || _hasTurnMove)
        {
            return;
        }

        if (!_comMove.isEnable || !_comMove.IsMoveMoreThan(1.0f))
        {
            return;
        }

        // Both vectors lose their vertical part, so the comparison is purely horizontal: camera
        // direction from the hero against the hero's back.
        Vector3 fromDir = Camera.main.transform.position - _agent.GetPos();
        Vector3 toDir = -_agent.GetForward();

        Vector3 fromHorizontalVector3 = fromDir - Vector3.Project(fromDir, Vector3.up);
        Vector3 toHorizontalVector3 = toDir - Vector3.Project(toDir, Vector3.up);

        float angle = Vector3.Angle(toHorizontalVector3, fromHorizontalVector3);
        if (Mathf.Abs(angle) < AUTO_TURN_ANGLE_THRESHOLD || Mathf.Abs(angle) > AUTO_TURN_ANGLE_MAX)
        {
            return;
        }

        // LookRotation of the agent's forward would also take that vector's pitch, so the previous
        // pitch is put back and roll zeroed after rotating; the yaw step is RotationSpeed *
        // deltaTime degrees.
        float pitch = _tfParent3.eulerAngles.x;
        // 摄像机只需要改变水平位置就可，不用理会垂直位置的情况
        var rotation = Quaternion.LookRotation(_agent.GetForward());
        _tfParent3.rotation = Quaternion.RotateTowards(
            from: _tfParent3.rotation,
            to: rotation,
            RotationSpeed * Time.deltaTime
        );
        _tfParent3.eulerAngles = new Vector3(pitch, _tfParent3.eulerAngles.y, 0f);
        // Resetting the move type lets CheckCover test again from the full distance after the
        // turn.
        _moveType = _tempDistance < _curDistance ?
            EnumCameraMoveType.ZoomOut : EnumCameraMoveType.Normal;

        CheckCover();
        _cameraAngleY = _tfParent3.rotation.eulerAngles.y;
        // 效果
        ResetCameraEffectRotation();
    }

    /// <summary>
    /// Puts the scene's camera effect transform back to world identity after rig rotation changes,
    /// when LoadSceneManager provides one.
    /// </summary>
    private void ResetCameraEffectRotation()
    {
        Transform tfCameraEffect = MonoSingleton<LoadSceneManager>.Instance.GetTfCameraEffect();
        if (tfCameraEffect != null)
        {
            tfCameraEffect.rotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// Re-centres the rig after an external position change and runs the occlusion test again.
    /// </summary>
    public void OnPosChanged()
    {
        if (_tfParent3 == null)
        {
            return;
        }
        SetCameraPos(_agent.GetPos() + GetCameraLookAtOffset());
        _moveType = _tempDistance < _curDistance ?
            EnumCameraMoveType.ZoomOut : EnumCameraMoveType.Normal;
        CheckCover();
    }

    /// <summary>
    /// 摄像机看向坐标A
    /// </summary>
    /// <param name="positionA"></param>
    /// <param name="positionB"></param>
    public void SetCameraLookAt(Vector3 positionA, Vector3 positionB, bool isLerp, float duration = 3f)
    {
        // Pivot goes to A looking toward B; equal points are ignored. Setting _isCameraControlled
        // turns the follow and rotation setters into no-ops until ReleaseCameraControl, even after
        // a lerp ends.
        if (_tfParent3 == null)
        {
            return;
        }
        Vector3 direction = positionB - positionA;
        if (direction == Vector3.zero)
        {
            return;
        }

        // 接管摄像机运动
        _isCameraControlled = true;
        _targetPosition = positionA;
        _targetRotation = Quaternion.LookRotation(direction);

        // 是否分帧赋值摄像机位置
        if (isLerp)
        {
            _isLerping = true;
            _lerpDuration = duration;
            _lerpElapsedTime = 0f;
        }
        else
        {
            _tfParent3.SetPositionAndRotation(_targetPosition, _targetRotation);

            // Temp is reset to the full distance so the cover check starts unshortened; the
            // statics copy the new angles.
            _tempDistance = _curDistance;
            _cameraAngleX = _tfParent3.eulerAngles.x;
            _cameraAngleY = _tfParent3.eulerAngles.y;

            UpdateCameraDistance();
            CheckCover();
            ResetCameraEffectRotation();
        }
    }

    /// <summary>
    /// 分帧处理
    /// </summary>
    private void OnLerpSetCameraLookAt()
    {
        // Each frame lerps from the current pose by the total progress, so motion front-loads;
        // with duration 3, at 1.5 s the pivot covers half of what remains. A zero duration yields
        // infinity, which Clamp01 turns into 1, ending on the first frame with a positive
        // deltaTime.
        _lerpElapsedTime += Time.deltaTime;
        float progress = Mathf.Clamp01(_lerpElapsedTime / _lerpDuration);

        if (progress >= 1.0f)
        {
            _tfParent3.SetPositionAndRotation(_targetPosition, _targetRotation);

            // 恢复接管摄像机运动
            _isLerping = false;
        }
        else
        {
            _tfParent3.SetPositionAndRotation(
                Vector3.Lerp(_tfParent3.position, _targetPosition, progress),
                Quaternion.Lerp(_tfParent3.rotation, _targetRotation, progress)
            );
        }

        _tempDistance = _curDistance;
        _cameraAngleX = _tfParent3.eulerAngles.x;
        _cameraAngleY = _tfParent3.eulerAngles.y;

        UpdateCameraDistance();
        CheckCover();
        ResetCameraEffectRotation();
    }

    /// <summary>
    /// 摄像机事件结束，赋值回主角
    /// </summary>
    public void ReleaseCameraControl(bool isLerp = true, float duration = 3f)
    {
        // Control is released at once, so during the return lerp OnUpdate's SetCameraPos keeps
        // moving the target with the agent.
        _isCameraControlled = false;

        if (isLerp)
        {
            _lerpDuration = duration;
            _lerpElapsedTime = 0f;

            _targetPosition = _agent.GetPos() + GetCameraLookAtOffset();
            _targetRotation = Quaternion.LookRotation(_agent.GetForward());

            _isLerping = true;
        }
        else
        {
            var rotation = Quaternion.LookRotation(_agent.GetForward());
            SetCameraPosAndRotation(_agent.GetPos() + GetCameraLookAtOffset(), rotation.eulerAngles.x, rotation.eulerAngles.y);
            _isLerping = false;
        }
    }

    /// <summary>
    /// 锁定角色
    /// </summary>
    public void LockToChar(object obj)
    {
        // Non-Entity payloads are ignored; an agent still loading gets FocusOnAgent as a
        // load-finish callback.
        if (!(obj is Entity agent))
        {
            return;
        }

        // 锁定摄像机
        _isLock = true;

        // 单角色出现后，服务器指引可跳
        if (agent.isInitFinish)
        {
            FocusOnAgent(agent);
        }
        else
        {
            agent.GetComponent<ComChar>().AddToLoadFinish(FocusOnAgent);
        }
    }

    private void FocusOnAgent(Entity agent)
    {
        // The lock check lets an UnLockCamera before loading finishes cancel the pending focus.
        if (!_isLock)
        {
            return;
        }
        // 隐藏所有角色
        MonoSingleton<CharManager>.Instance.HideAllCharExcept(agent);
        // 需要在角色生成后获得角色朝向才可锁定
        _isLock = true;

        // 修改参数
        float dis = MAX_DIS;
        // MAX_DIS (10) is passed as the pitch argument, so the locked view uses a 10-degree pitch
        // behind the character's facing.
        float angle = agent.GetAngleY() + 180f; //摄像机视角和角色视角是反向的，这里需要反转一下

        SetCameraPosAndRotation(agent.GetPos(), dis, angle);
        _tfParent2.localPosition = new Vector3(0f, 0f, -LOCK_CAMERA_DISTANCE);
        _tfParent1.localPosition = Vector3.zero;
        ResetCameraEffectRotation();
    }

    /// <summary>
    /// 解锁摄像机
    /// </summary>
    public void UnLockCamera(object obj)
    {
        // Yaw is kept from the rig's current rotation while pitch and both distances come from the
        // stored values.
        MonoSingleton<CharManager>.Instance.ShowAllChar();

        _isLock = false;
        _cameraAngleY = _tfParent3.rotation.eulerAngles.y;
        SetCameraPosAndRotation(_agent.GetPos(), _cameraAngleX, _cameraAngleY);
        _tfParent2.localPosition = new Vector3(0f, 0f, -_curDistance);
        _tfParent1.localPosition = new Vector3(0f, 0f, _curDistance - _tempDistance);
        ResetCameraEffectRotation();
    }

    // 非相机缩放不会调用广播，但是监听了自定义缩放过程中是否要广播心法类型改变
    // 检查距离缩放
    private bool DisChangeCheckScale()
    {
        // Skipped for D2p5; the first call only records MinDis, and later calls re-clamp only when
        // it changes, e.g. minDis 2 to minFlyDis 4 with cur 3 clamps cur up to 4. Setting
        // _lastDistance first makes that clamp the only change UpdateCameraDistance sees.
        if (_cameraFollowType == EnumCameraFollowType.D2p5)
        {
            return false;
        }
        if (_tfCamera == null)
        {
            return false;
        }
        //最小距离只有发生了变化才修改，避免每次调用都去重新设置角度
        if (_lastMinDis == 0f)
        {
            _lastMinDis = MinDis;
            return false;
        }
        if (_lastMinDis == MinDis)
        {
            return false;
        }
        _lastMinDis = MinDis;
        _lastDistance = _curDistance;

        UpdateCameraDistance();
        CheckCover();
        return true;
    }

    // 根据最新距离状态更新相机
    private void UpdateCameraDistance()
    {
        // Growing the distance raises temp to the new value unless an occlusion ZoomIn holds;
        // shrinking lowers temp only when cur falls below it, e.g. cur 6 and temp 4 scrolled to 3
        // gives temp 3 and Normal. Both distances are then saved.
        _curDistance = Mathf.Clamp(_curDistance, MinDis, GetMaxDistance());
        if (_curDistance > _lastDistance)
        {
            if (_moveType != EnumCameraMoveType.ZoomIn)
            {
                _tempDistance = _curDistance;
                _moveType = EnumCameraMoveType.Normal;
            }
        }
        else if (_curDistance < _lastDistance)
        {
            if (_curDistance < _tempDistance)
            {
                _tempDistance = _curDistance;
                _moveType = EnumCameraMoveType.Normal;
            }
        }
        _tfParent2.localPosition = new Vector3(0f, 0f, -_curDistance);
        _tfParent1.localPosition = new Vector3(0f, 0f, _curDistance - _tempDistance);

        Singleton<GlobalModel>.Instance.SaveCameraDistance(_curDistance);
        Singleton<GlobalModel>.Instance.SaveCameraTempDistance(_tempDistance);
    }

    /// <summary>
    /// PVP editing and GM mode allow 50 units instead of MAX_DIS.
    /// </summary>
    private float GetMaxDistance()
    {
        //PVP编辑状态或者GM开启状态
        if (Singleton<ScenePVPEditorModel>.Instance.isEnable ||
            MonoSingleton<AIManager>.Instance.IsGMMod)
        {
            return 50;
        }
        return MAX_DIS;
    }

    private void CheckMouseWheelScroll()
    {
        // 检查滚轮滚动
        float input = Input.GetAxis("Mouse ScrollWheel");
        // The legacy input axis returns 0 on frames without scrolling.
        if (input == 0f)
        {
            return;
        }

        CheckScale(input);
    }

    private void CheckScale(float input)
    {
        if (_cameraFollowType == EnumCameraFollowType.D2p5)
        {
            return;
        }
        if (_tfCamera == null)
        {
            return;
        }

        _lastDistance = _curDistance;
        // Positive input zooms in; input 0.1 at deltaTime 0.016 gives 0.1 * 100 * 0.016 * 4 = 0.64
        // units closer.
        _curDistance -= input * 100f * Time.deltaTime * ScrollSpeed;
        UpdateCameraDistance();
    }

    // input：距离，isWheel：是否鼠标滚轮
    public void SetScroll(float input, bool isWheel = false)
    {
        // Input is an absolute distance. Without isWheel, last equals input, so no growth or
        // shrink is detected and temp stays at input; with isWheel, from cur 5 to 8, temp starts
        // at 5 and is raised to 8 unless ZoomIn holds.
        _lastDistance = isWheel ? _curDistance : input;
        _tempDistance = _lastDistance;
        _curDistance = input;
        _tfParent1.localPosition = Vector3.zero;

        UpdateCameraDistance();
        CheckCover();
    }

    /// <summary>
    /// 设置隐藏摄像机碰撞平面
    /// </summary>
    public void SetHideCameraPlane(bool isHide, string reason)
    {
        // 开启
        if (isHide)
        {
            // 是否有冲突
            bool isConflict = false;
            // Reasons act as a set; a new reason passes false to the plane's SetVisible,
            // duplicates are ignored, and true is passed only once the list is empty, even when
            // the removed reason was never present.
            for (int i = 0, count = _listHideReason.Count; i < count; i++)
            {
                if (_listHideReason[i] == reason)
                {
                    isConflict = true;
                    break;
                }
            }
            if (!isConflict)
            {
                _listHideReason.Add(reason);
                _tfPlane.SetVisible(false);
            }
        }
        // 关闭
        else
        {
            for (int i = 0, count = _listHideReason.Count; i < count; i++)
            {
                if (_listHideReason[i] == reason)
                {
                    _listHideReason.RemoveAt(i);
                    break;
                }
            }
            if (_listHideReason.Count == 0)
            {
                _tfPlane.SetVisible(true);
            }
        }
    }

    /// <summary>
    /// Returns the chosen distance, not the occlusion-shortened temporary one.
    /// </summary>
    public float GetCurDistance()
    {
        return _curDistance;
    }

    /// <summary>
    /// Skipped in the PVP editor, before the hero finishes init and while an earlier ZoomIn holds;
    /// ZoomOut first restores the full distance so the test measures the unshortened view.
    /// </summary>
    private void CheckCover()
    {
        //PVP编辑状态不检测镜头遮挡
        if (Singleton<ScenePVPEditorModel>.Instance.isEnable)
        {
            return;
        }

        if (_tfCamera == null)
        {
            return;
        }

        // 主角不初始完成不需要角色圆弧向上偏移矫正
        if (!_agent.isInitFinish)
        {
            return;
        }

        // 镜头拉近状态不做判断
        if (_moveType == EnumCameraMoveType.ZoomIn)
        {
            return;
        }

        // 镜头拉远状态回归到常规
        if (_moveType == EnumCameraMoveType.ZoomOut)
        {
            _tempDistance = _curDistance;
            _moveType = EnumCameraMoveType.Normal;
            _tfParent2.localPosition = new Vector3(0f, 0f, -_curDistance);
            _tfParent1.localPosition = new Vector3(0f, 0f, _curDistance - _tempDistance);
        }

        // 开始运算
        Vector3 cameraPos = _tfParent1.position;
        Vector3 targetPos = _agent.GetPos() + GetCameraLookAtOffset();

        if (CheckIsNeedRoomIn(cameraPos, targetPos, out float dist))
        {
            _tempDistance = dist;
            _tfParent2.localPosition = new Vector3(0f, 0f, -_curDistance);
            _tfParent1.localPosition = new Vector3(0f, 0f, _curDistance - _tempDistance);
            _moveType = EnumCameraMoveType.ZoomIn;
        }
   }

    // 检查镜头是否贴着墙需要拉近镜头
    private bool CheckIsNeedRoomIn(Vector3 cameraPos, Vector3 targetPos, out float dist)
    {
        dist = 0f;
        // The collision plane is moved to half a unit above the agent before any ray is cast.
        _tfPlane.position = _agent.GetPos() + new Vector3(0f, 0.5f, 0f);

        // 进行多次射线检测，防止找不到障碍物
        // 每次射线取得结果后，需要比较哪个结果更近
        RaycastHit hitInfo;
        hitInfo = default(RaycastHit);
        int hitIndex = -1;
        float minHitDist = float.MaxValue;

        #region 摄像机视角正切外接矩形四个角的射线检测

        // The centre ray runs from the look-at point toward the camera and stops MinDis short of
        // it; the other four reach the near-plane corners just past the clip plane.
        CheckRaycast(targetPos, cameraPos - targetPos, Vector3.Distance(cameraPos, targetPos) - MinDis, ref hitIndex, ref minHitDist, ref hitInfo);

        Vector3 viewPos = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, Camera.main.nearClipPlane + 0.001f));
        CheckRaycast(targetPos, viewPos - targetPos, Vector3.Distance(viewPos, targetPos), ref hitIndex, ref minHitDist, ref hitInfo);

        viewPos = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, Camera.main.nearClipPlane + 0.001f));
        CheckRaycast(targetPos, viewPos - targetPos, Vector3.Distance(viewPos, targetPos), ref hitIndex, ref minHitDist, ref hitInfo);

        viewPos = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Camera.main.nearClipPlane + 0.001f));
        CheckRaycast(targetPos, viewPos - targetPos, Vector3.Distance(viewPos, targetPos), ref hitIndex, ref minHitDist, ref hitInfo);

        viewPos = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, Camera.main.nearClipPlane + 0.001f));
        CheckRaycast(targetPos, viewPos - targetPos, Vector3.Distance(viewPos, targetPos), ref hitIndex, ref minHitDist, ref hitInfo);

        #endregion

        #region 射线检测摄像机撞墙距离校正

        // The nearest hit's viewport depth is kept but x and y are forced to the centre, and depth
        // is at least just past the near plane; temp becomes the distance from the look-at point
        // to that central point.
        if (hitIndex >= 0)
        {
            // 取射线摄像机视角四个角点，最近射线碰撞点，让镜头拉回到距离射线碰撞点0.001以外的视锥范围矩形与射线碰撞点和视锥范围中心点连线的交点
            Vector3 viewportPos = Camera.main.WorldToViewportPoint(hitInfo.point);
            viewportPos.x = 0.5f;
            viewportPos.y = 0.5f;
            viewportPos.z = Mathf.Max(viewportPos.z, Camera.main.nearClipPlane + 0.001f);

            dist = Vector3.Distance(targetPos, Camera.main.ViewportToWorldPoint(viewportPos));
        }

        #endregion

        return hitIndex >= 0;
    }

    // 检测单条射线
    private void CheckRaycast(Vector3 origin, Vector3 direction, float maxDistance, ref int hitIndex, ref float minHitDist, ref RaycastHit hitInfo)
    {
        // minHitDist starts at float.MaxValue, so the first hit is always accepted; hitIndex
        // counts improvements, and callers only test whether it is non-negative.
        if (Physics.Raycast(origin, direction, out RaycastHit raycastHit, maxDistance, _layerMask))
        {
            float squareMagnitude = Singleton<ToolManager>.Instance.CalcDistanceSquare(origin, raycastHit.point, true);
            if (squareMagnitude < minHitDist)
            {
                hitIndex++;
                minHitDist = squareMagnitude;
                hitInfo = raycastHit;
            }
        }
    }

    /// <summary>
    /// 摄像机震动
    /// </summary>
    public void StartShake(float intensity)
    {
        // 判断开关开启
        if (!Singleton<SettingModel>.Instance.GetBool(SystemType.OpenShake))
        {
            return;
        }

        if (intensity <= 0f)
        {
            return;
        }

        // 震动中的情况
        if (_isShaking)
        {
            // 当前强度小于正在震动强度不做调整
            if (intensity < _shakeIntensity)
            {
                return;
            }
        }

        _isShaking = _isShaking = true;
        _shakeIntensity = intensity;
        _shakeEndTime = Time.time + Shake_Duration;
    }

    /// <summary>
    /// 处理震动效果
    /// </summary>
    private void UpdateShakeEffect()
    {
        if (!_isShaking || _tfCamera == null)
        {
            return;
        }

        float currentTime = Time.time;
        // When time runs out the camera is returned to the rig's zero so no offset lingers.
        if (currentTime >= _shakeEndTime)
        {
            _isShaking = false;
            _tfCamera.localPosition = Vector3.zero;
            return;
        }

        // 使用柏林噪声添加随机震动
        _tfCamera.localPosition = new Vector3(
                0f,
                Mathf.PerlinNoise(0, currentTime * Shake_Speed) * 2 - 1,
                0f
            ) * _shakeIntensity;
    }

    private void OnTurnDown(object obj)
    {
        // Drag payloads are screen positions as Vector2; OnTurnMove measures every move from this
        // start point and start rotation.
        _clickStartPos = (Vector2)obj;
        _clickStartEuler = _tfParent3.rotation.eulerAngles;
    }

    private void OnTurnMove(object obj)
    {
        // 这里不需要判断基础条件，按住左键才触发
        if (Singleton<ScenePVPEditorModel>.Instance.isEnable)
        {
            // In the PVP editor, holding left Ctrl or Alt consumes the drag so the camera does not
            // rotate.
            if (HandlePVPEditorInput())
            {
                return;
            }
        }

        if (_isLock || _tfParent3 == null)
        {
            return;
        }

        // 当前位置相对于按下位置的偏移量
        Vector2 currentValue = (Vector2)obj - _clickStartPos;
        float x;
        if (_cameraFollowType == EnumCameraFollowType.D2p5)
        {
            x = DEFAULT_ANGLE_X;
        }
        else
        {
            // Stored pitch is 0..360, so values over 180 become signed (350 to -10); 100 px of
            // vertical drag adds 10 degrees, clamped to -15..70, and 100 px horizontally adds 50
            // degrees of yaw.
            x = _clickStartEuler.x;
            if (x > 180)
            {
                x -= 360;
            }
            x += currentValue.y * 0.1f;
            x = Mathf.Clamp(x, MIN_ANGLE_X, MAX_ANGLE_X);
        }

        float y = _clickStartEuler.y + currentValue.x * 0.5f;
        _tfParent3.localEulerAngles = new Vector3(x, y, 0f);
        Singleton<GlobalModel>.Instance.SaveCameraAngleX(x);
        ResetCameraEffectRotation();

        _cameraAngleY = y;

        // A manual turn while the move component is enabled blocks TurnToBack until HeroStopMove
        // clears it.
        if (_comMove.isEnable)
        {
            if (!_hasTurnMove)
            {
                _hasTurnMove = true;
            }
        }

        _moveType = _tempDistance < _curDistance ?
             EnumCameraMoveType.ZoomOut : EnumCameraMoveType.Normal;
        CheckCover();
    }

    private void OnTurnUp(object obj)
    {

    }

    private void OnPinchGesture(object obj)
    {
        // The payload must be a boxed float; it follows the same path as wheel input.
        float pinch = (float)obj;
        CheckScale(pinch);
    }

    private void OnHeroStopMove(object obj)
    {
        _hasTurnMove = false;
    }

    // 模型尺寸改变时，镜头位置高度需要改变
    private void OnMineChangeFigure(PropertyData.Property property)
    {
        // A scale change alters the look-at offset, so the cache is refreshed before re-centring
        // and the cover check.
        if (_agent.isDestroy)
        {
            return;
        }

        // 更新缓存的模型缩放比例（优化：避免每帧deepcopy）
        _cachedModelScale = _agent.GetModelPer();

        // 镜头位置
        SetCameraPos(_agent.GetPos() + GetCameraLookAtOffset());

        _moveType = _tempDistance < _curDistance ?
             EnumCameraMoveType.ZoomOut : EnumCameraMoveType.Normal;
        CheckCover();
    }

    /// <summary>
    /// Left Ctrl adds and left Alt removes a point where a 100-unit ray from the mouse hits Ground;
    /// x and z snap to the grid and y is kept, e.g. gridWidth 2 turns x 3.4 into 4. Holding either
    /// key returns true even without a hit.
    /// </summary>
    private bool HandlePVPEditorInput()
    {

        // PVP地图编辑器功能
        if (Input.GetKey(KeyCode.LeftControl)) // 按住左Ctrl添加地图点
        {
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit,
                100f, _layerMaskGround))
            {
                // 网格吸附功能
                var gridWidth = Singleton<ScenePVPEditorModel>.Instance.gridWidth;
                Singleton<ScenePVPEditorModel>.Instance.AddPoint(new Vector3(
                    Mathf.Round(hit.point.x / gridWidth) * gridWidth, hit.point.y, Mathf.Round(hit.point.z / gridWidth) * gridWidth));
            }
            return true;
        }
        else if (Input.GetKey(KeyCode.LeftAlt)) // 按住左Alt删除地图点
        {
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit,
                100f, _layerMaskGround))
            {
                // 网格吸附功能
                var gridWidth = Singleton<ScenePVPEditorModel>.Instance.gridWidth;
                Singleton<ScenePVPEditorModel>.Instance.RemovePoint(new Vector3(
                    Mathf.Round(hit.point.x / gridWidth) * gridWidth, hit.point.y, Mathf.Round(hit.point.z / gridWidth) * gridWidth));
            }
            return true;
        }
        return false;
    }
}
