/*
 * Flies the entity along a fixed wing route. StartTrajectory stops movement, asks WingModule for
 * the flight and starts a timeout. PlayTrajectory then takes the route chosen in TrajectoryModel,
 * puts the entity at its start point, adjusts the camera and head bar, and builds a Bezier spline
 * with a walker object that crosses it in RouteTime. Each walker move copies the walker's
 * transform onto the entity and switches scripted camera views in order. Disabling or destroying
 * the component restores UI and camera and destroys the spline objects.
 */
using System.Collections.Generic;
using BezierSolution;
using UnityEngine;

public class ComTrajectory : ComBase
{
    /// <summary>
    /// Filled once by OnInitGetComponent and null until then.
    /// </summary>
    private ComMove _comMove = null;
    private ComCameraFollow _comCameraFollow = null;
    private ComActionPlayer _comAction = null;
    private GameObject _splineObj = null;
    /// <summary>
    /// Carries the walker; its transform is what the entity copies on each step.
    /// </summary>
    private GameObject _splinePlayerObj = null;
    private BezierSpline _spline = null;
    private BezierWalkerWithTime _walker = null;
    private WingFlyRouteMeta _playWingFlyRouteMeta = null;
    /// <summary>
    /// Copy of the route's perspectives, consumed from the front as walker time passes.
    /// </summary>
    private List<PerspectiveData> _listPerspective = null;
    /// <summary>
    /// The perspective now driving the camera; it is null while the camera follows the walker's
    /// rotation.
    /// </summary>
    private PerspectiveData _nowPerspectiveData = null;
    /// <summary>
    /// Camera distance from before the flight, restored by StopTrajectory when it is not zero.
    /// </summary>
    private float _tempCurDistance = 0f;
    private double _startTime = 0d;
    /// <summary>
    /// Set by PlayTrajectory; while it is false, the timeout in OnUpdate can disable the component.
    /// </summary>
    private bool _isPlay = false;

    protected override void OnInit(object data)
    {
        if (_agent.isInUI)
        {
            Logger.LogError("UI角色不能挂载ComJump:" + _agent.GetGameObjectName());
            return;
        }

        // Component lookup waits when the entity cannot resolve components yet, so
        // OnInitGetComponent can be called later.
        if (_agent.canInitGetComponent)
        {
            OnInitGetComponent();
        }
    }

    public override void OnInitGetComponent()
    {
        if (_isInitGetComponent)
            return;
        _isInitGetComponent = true;
        _comMove = _agent.GetComponent<ComMove>();
        _comCameraFollow = _agent.GetComponent<ComCameraFollow>();
        _comAction = _agent.GetComponent<ComActionPlayer>();
    }

    /// <summary>
    /// Resets _isPlay and the start time so the five-second timeout counts from this request.
    /// </summary>
    public void StartTrajectory(int traId)
    {
        isEnable = true;
        _isPlay = false;
        _startTime = Singleton<TimeManager>.Instance.ServerTimeSecDouble;
        _comMove.StopMove(false, false);
        Singleton<WingModule>.Instance.SendWingFixedFly(traId);
    }

    public override void OnUpdate(float deltaTime)
    {
        if (!isEnable)
            return;
        // Checks once every ten frames. Example: a flight started at server time 100.0 and still
        // not played at 105.2 has elapsed 5.2, so the component is disabled.
        if (Time.frameCount % 10 == 3)
        {
            var elapsed = Singleton<TimeManager>.Instance.ServerTimeSecDouble - _startTime;
            if(elapsed > 5 && !_isPlay)
                isEnable = false;
        }
    }

    protected override void OnDisable()
    {
        StopTrajectory();
        base.OnDisable();
    }

    public override void OnDestroy()
    {
        StopTrajectory();
        base.OnDestroy();
    }

    /// <summary>
    /// Needs TrajectoryModel.curPlayTrajectory to name a route with a known start point. The entity
    /// is positioned before CreateTrajectory because the walker object is created at the entity's
    /// position.
    /// </summary>
    public void PlayTrajectory()
    {
        isEnable = true;
        _isPlay = true;
        _playWingFlyRouteMeta = Singleton<TrajectoryModel>.Instance.GetTrajectoryMeta(Singleton<TrajectoryModel>.Instance.curPlayTrajectory);
        WingFlyPointMeta wingFlyPointMeta = Singleton<TrajectoryModel>.Instance.GetWingFlyPointMeta(_playWingFlyRouteMeta.StartPoint);
        _agent.SetPos(wingFlyPointMeta.Point);
        _agent.GetComponent<ComHeadBar>().SetHide(true, "inTrajectory");
        _startTime = Singleton<TimeManager>.Instance.ServerTimeSecDouble; 
        // A new list, so removing perspectives during the flight leaves the route meta untouched.
        _listPerspective = new List<PerspectiveData>(_playWingFlyRouteMeta.Perspective);
        _comAction.PlayActionByPriority(EnumActionType.Run, WrapMode.Loop, true);
        // Saved before SetScroll changes the distance.
        _tempCurDistance = _comCameraFollow.GetCurDistance();
        _comCameraFollow.SetHideCameraPlane(true, "InTrajectory");
        _comCameraFollow.SetScroll(8f, false);
        CreateTrajectory();
    }

    /// <summary>
    /// Shows the main view again unless a scene is loading or the view is already shown, undoing
    /// the HideAll done in CreateTrajectory.
    /// </summary>
    public void StopTrajectory()
    {
        if (!MonoSingleton<LoadSceneManager>.Instance.isLoading && !MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.MainView))
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.MainView);
        _agent.GetComponent<ComHeadBar>().SetHide(false, "inTrajectory");
        _comCameraFollow.ReleaseCameraControl(true, 0.5f);
        if(_tempCurDistance != 0f)
            _comCameraFollow.SetScroll(_tempCurDistance);
        _comCameraFollow.SetHideCameraPlane(false, "InTrajectory");
        DestroyTrajectory();
    }

    private void CreateTrajectory()
    {
        // For the hero, spline objects left from an earlier flight are destroyed and an error is
        // logged before new ones are made; other entities reuse existing objects.
        if (_agent.isHero)
        {
            if (_splineObj != null || _splinePlayerObj != null)
            {
                if (_splineObj != null)
                {
                    GameObject.DestroyImmediate(_splineObj);
                }

                if (_splinePlayerObj != null)
                {
                    GameObject.DestroyImmediate(_splinePlayerObj);
                }
                Logger.LogError("玩家上一个轨迹动画对象还在，请排查原因");
            }
        }

        if (_splineObj == null)
        {
            _splineObj = new GameObject(string.Format("ComSpline_{0}", _agent.objId));
            GameObjectEx.SetParent(_splineObj, Singleton<TrajectoryModel>.Instance.tfSceneObjRoot);
            _spline = _splineObj.AddComponent<BezierSpline>();
        }

        if (_splinePlayerObj == null)
        {
            _splinePlayerObj = new GameObject(string.Format("ComSplinePlayer_{0}", _agent.objId));
            GameObjectEx.SetParent(_splinePlayerObj, Singleton<TrajectoryModel>.Instance.tfSceneObjRoot);
            _splinePlayerObj.transform.position = _agent.GetPos();
            _walker = _splinePlayerObj.AddComponent<BezierWalkerWithTime>();
        }
        // Each middle point is inserted at its own index, so the spline follows the MiddlePoint
        // order; control points are set as local offsets.
        for (int index = 0; index < _playWingFlyRouteMeta.MiddlePoint.Count; index++)
        {
            int middlePointId = _playWingFlyRouteMeta.MiddlePoint[index];
            WingFlyPointMeta middlePointMeta = Singleton<TrajectoryModel>.Instance.GetWingFlyPointMeta(middlePointId);
            BezierPoint middlePoint = _spline.InsertNewPointAt(index);
            middlePoint.position = middlePointMeta.Point;
            middlePoint.precedingControlPointLocalPosition = middlePointMeta.PreControlPos;
            middlePoint.followingControlPointLocalPosition = middlePointMeta.FolControlPos;
            middlePoint.normal = middlePointMeta.Normal;
            middlePoint.Refresh();
        }
        _walker.travelMode = TravelMode.Once;
        _walker.spline = _spline;
        _walker.travelTime = _playWingFlyRouteMeta.RouteTime;

        // On arrival, the component is disabled, running stops, the head bar returns and the
        // entity is placed exactly on the end point; the current yaw is then applied again.
        _walker.onPathCompleted.AddListener(() =>
        {
            isEnable = false;
            _comAction.StopActionByPriority(EnumActionType.Run);
            _agent.GetComponent<ComHeadBar>().SetHide(false, "inTrajectory");
            int endWingFlyPointId = _playWingFlyRouteMeta.EndPoint;
            WingFlyPointMeta endWingFlyPointMeta = Singleton<TrajectoryModel>.Instance.GetWingFlyPointMeta(endWingFlyPointId);
            _agent.SetPos(new Vector3(endWingFlyPointMeta.Point.x, endWingFlyPointMeta.Point.y, endWingFlyPointMeta.Point.z));
            _agent.SetAngleY(_agent.GetAngleY());
        });
        
        _walker.onMoveed.AddListener(() =>
        {
            MonoSingleton<CharManager>.Instance.GetHeroAgent();
            _agent.SetPos(_splinePlayerObj.transform.position);
            _agent.SetRotation(_splinePlayerObj.transform.rotation);

            _comCameraFollow.SetRotation(_splinePlayerObj.transform.rotation);
            // Only the front perspective is examined. Example: travelTime 20 and NormalizedT 0.3
            // give 6 seconds, so a view spanning 5 to 10 becomes active and is removed, while a
            // view whose end has already passed is removed without being shown.
            if (_listPerspective.Count > 0 && _nowPerspectiveData == null)
            {
                PerspectiveData perspective = _listPerspective[0];
                float walkerCurTime = _walker.travelTime * _walker.NormalizedT;
                if (walkerCurTime > perspective.startTime)
                {
                    if (walkerCurTime < perspective.endTime)
                    {
                        _nowPerspectiveData = perspective;
                        _comCameraFollow.SetCameraLookAt(_nowPerspectiveData.formPos, _nowPerspectiveData.lookAtPos, _nowPerspectiveData.isTween, 3f);
                    }
                    _listPerspective.RemoveAt(0);
                }
                else
                {
                    _comCameraFollow.SetRotation(_splinePlayerObj.transform.rotation);
                }
            }
            else
            {
                // The active view holds the camera until walker time passes its endTime. Control
                // is then released over 3 seconds, and rotation following resumes on the next
                // step.
                if (_nowPerspectiveData != null)
                {
                    float walkerCurTime = _walker.travelTime * _walker.NormalizedT;
                    if (walkerCurTime > _nowPerspectiveData.endTime)
                    {
                        _comCameraFollow.ReleaseCameraControl(true, 3f);
                        _nowPerspectiveData = null;
                    }
                }
                else
                    _comCameraFollow.SetRotation(_splinePlayerObj.transform.rotation);
            }
        });
        MonoSingleton<UIMgr>.Instance.HideAll(false, false, true);
    }

    /// <summary>
    /// DestroyImmediate removes both objects at once, and the walker's listeners go with it.
    /// </summary>
    private void DestroyTrajectory()
    {
        if (_splineObj != null)
        {
            GameObject.DestroyImmediate(_splineObj);
        }

        if (_splinePlayerObj != null)
        {
            GameObject.DestroyImmediate(_splinePlayerObj);
        }
    }
}
