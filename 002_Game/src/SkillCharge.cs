/*
 * Handles a charge skill. For the hero, it checks that the straight line to the target point is
 * free and that a navigation path is not much longer than the direct distance. It then sends an
 * attack whose end point stops short of the target by both radii. After release it waits for a
 * move target through Charge, runs the owner along a navigation path with a shoulder-charge move,
 * applies queued damage on arrival and finishes 0.2 seconds later. Every damage packet of this
 * cast is queued and released from the queues later.
 */
using Proto;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class SkillCharge : SkillBase
{
    /// <summary>
    /// Set by Charge once a move target for the charge has arrived; the end of release waits for
    /// it.
    /// </summary>
    private bool _isReadyMove;
    /// <summary>
    /// Set when the charge movement has ended, together with _finishTime.
    /// </summary>
    private bool _isChargeFinish;
    /// <summary>
    /// Keeps the OBJ_ATTACK end notice from being sent more than once.
    /// </summary>
    private bool _isHandleProtoEnd;
    /// <summary>
    /// Time after which the AfterRelease step may finish; float.MaxValue until the movement ends.
    /// </summary>
    private float _finishTime = float.MaxValue;

    public SkillCharge(Entity agent,SkillMeta meta) : base(agent, meta)
    {
        _skillHitIndex = 1;
    }

    protected override void SendAttack(Entity target)
    {
        if (!_owner.isHero)
        {
            return;
        }

        Vector3 pos = _owner.GetPos();
        bool findPath = true;
        // Samples 20 points along the straight line at 5%, 10% and so on up to 100% of the way,
        // and cancels on the first one inside a configured obstacle.
        for (int i = 1; i <= 20; i++)
        {
            var testPos = new Vector3(pos.x + (_targetPos.x - pos.x) * i * 0.05f, pos.y, pos.z + (_targetPos.z - pos.z) * i * 0.05f);
            if (MonoSingleton<CharManager>.Instance.IsInObstacleFromConfig(testPos))
            {
                findPath = false;
                break;
            }
        }

        if (!findPath)
        {
            OnFinish(true);
            return;
        }
        
        _owner.GetComponent<ComMove>(true).FindPathByNavigationAsync(_targetPos, (Vector3[] path) =>
            {
                var isValid = false;
                if (path != null && path.Length > 0)
                {
                    // A one-point path, or two points less than 0.1 apart, counts only if its end
                    // lies within 0.1 of the target point (a squared distance of 0.01).
                    if (path.Length == 1 || (path.Length == 2 && Singleton<ToolManager>.Instance.CalcDistanceSquare(path[0], path[1]) < 0.01f))
                    {
                        if (Singleton<ToolManager>.Instance.CalcDistanceSquare(_targetPos, path[path.Length - 1]) <=
                            0.01f)
                        {
                            isValid = true;
                        }
                        else
                        {
                            Logger.LogDebug("寻路结果离目标点太远，视作寻路失败");
                        }
                    }
                    else
                    {
                        isValid = true;
                    }
                }
    
                if (!isValid)
                {
                    if (UnityEngine.Application.isEditor)
                    {
                        Logger.LogError("冲锋寻路失败");
                    }
                    OnFinish(true);
                    return;
                }
   
                List<Vector3> pathList;
                if (path == null || path.Length == 0)
                {
                    pathList = new List<Vector3>();
                    pathList.Add(_targetPos);
                }
                else
                {
                    pathList = path.ToList();
                }

                // distance is squared while dis is the path length, so the check allows a path up
                // to twice the straight distance. For example, a straight distance of 5 (squared
                // 25) and a path of 11 gives 121 > 100, which is too far.
                var distance = Singleton<ToolManager>.Instance.CalcDistanceSquare(_owner.GetPos(), _targetPos);
                float dis = 0;
                for (int i = 0, cnt = pathList.Count; i < cnt; i++)
                {
                    if (i == 0)
                    {
                        dis += (pathList[i] - _owner.GetPos()).magnitude;
                    }
                    else
                    {
                        dis += (pathList[i] - pathList[i - 1]).magnitude;
                    }
                }
    
                if (dis * dis > distance * 4)
                {
                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Battle_TooFar"));

                    OnFinish(true);
                    return;
                }
                // Combined radius of the owner and a monster or hero target, so the charge stops
                // at contact.
                var radius = _owner.GetComponent<ComPlayer>(true).GetRadius();
                if (target.objType == ObjType.Monster)
                {
                    radius += target.GetComponent<ComMonster>(true).GetRadius();
                }
                else if (target.objType == ObjType.Hero)
                {
                    radius += target.GetComponent<ComPlayer>(true).GetRadius();
                }
                
                // A one-point path starts its final segment at the owner.
                if (pathList.Count == 1)
                {
                    pathList.Insert(0, _owner.GetPos());
                }
                distance = Singleton<ToolManager>.Instance.CalcDistanceSquare(pathList[pathList.Count - 2], pathList[pathList.Count - 1]);

                // A last segment shorter than the radius is dropped. Otherwise the end point is
                // pulled back along that segment by the radius, e.g. from (10,0,0) toward (0,0,0)
                // with radius 1.5 gives (8.5,0,0), which is then set to the scene height.
                if (distance < radius * radius)
                {
                    pathList.RemoveAt(pathList.Count - 1);
                }
                else
                {
                    var pos = (pathList[pathList.Count - 2] - pathList[pathList.Count - 1]) * radius / Mathf.Sqrt(distance) + pathList[pathList.Count - 1];
                    pos.y = Singleton<MapManager>.Instance.GetHeightFromScene(pos, 0.5f);
                    pathList[pathList.Count - 1] = pos;
                }

                Logger.LogDebug("请求施放技能:" + _meta.Name);
                // The request sends the shortened end point, not _targetPos.
                _skillIndex = Singleton<CharModule>.Instance.GetProtoIndex();
                Singleton<CharModule>.Instance.SendAttack(_skillIndex, _meta.SkillID, pathList[pathList.Count - 1], target != null ? target.objId : 0, (int)Mathf.Round(_owner.GetAngleY()));
            },
            true, 100, false);

    }

    /// <summary>
    /// On timeout, a skill that already received its move target puts the owner at that point when
    /// the owner is more than 2 units away (squared distance 4).
    /// </summary>
    public override void OnUpdate(float deltaTime)
    {
        if (_step == EnumSkillStep.None)
        {
            return;
        }
        if (IsOverFrame())
        {
            OnFinish(true);
            if (_isReadyMove &&
                Singleton<ToolManager>.Instance.CalcDistanceSquare(_owner.GetPos(), _targetPos) > 4)
            {
                _owner.SetServerPos(_targetPos, true, true);
            }
            return;
        }
        if (_step == EnumSkillStep.Releasing)
        {
            // For non-hero owners, or during record playback, the OBJ_ATTACK protocol is marked as
            // handled once before the move target arrives.
            if (!_owner.isHero || DeveloperMode.isPlayingRecord)
            {
                if (!_isReadyMove && !_isHandleProtoEnd)
                {
                    _owner.GetComponent<ComProtoHandler>(false).HandleProtoEnd(ServerCmdDef.OBJ_ATTACK);
                    _isHandleProtoEnd = true;
                }
            }

            var time = Time.time;
            // Release ends after the animation plus backswing only if the move target has come.
            // Without it, the charge is cancelled 3 seconds after entering Releasing.
            if (_isReadyMove && time > _startTime + _aniTime + _meta.Backswing)
            {
                OnAfterRelease();
            }
            // 认为服务器没有发来移动协议,直接完成状态
            else if (!_isReadyMove && time > _startTime + 3)
            {
                Logger.LogWarning("冲锋超过3秒未收到移动协议");
                OnFinish(true);
            }
        }
        else if (_step == EnumSkillStep.AfterRelease)
        {
            // Finishes once the charge movement has ended and its 0.2 second delay has passed,
            // first stopping the skill action held by ClampForever.
            if (Time.time >= _finishTime && _isChargeFinish)
            {
                _finishTime = float.MaxValue;
                
                _comAction.StopActionByPriority(EnumActionType.Skill);
                
                OnFinish();
            }
        }
    }

    /// <summary>
    /// The charge pose holds its last frame until the action is stopped in OnUpdate.
    /// </summary>
    protected override WrapMode GetWrapMode()
    {
        return WrapMode.ClampForever;
    }

    /// <summary>
    /// Receives the move target for the charge; a later call overwrites _targetPos.
    /// </summary>
    public void Charge(Vector3 targetPos)
    {
        _targetPos = targetPos;
        _isReadyMove = true;
    }

    /// <summary>
    /// Moves the owner along a navigation path to _targetPos, or straight to it when no path comes
    /// back. On arrival it applies the damage queued for the current hit index, advances the hit
    /// index and starts the 0.2 second finish delay.
    /// </summary>
    public override void OnAfterRelease()
    {
        if (IsCheckCancelByEntityInitUnFinish())
        {
            return;
        }

        _step = EnumSkillStep.AfterRelease;

        _finishTime = float.MaxValue;
        _owner.GetComponent<ComMove>(false)?.FindPathByNavigationAsync(_targetPos, (Vector3[] path) =>
            {
                // The server position is set to the target before the visible move starts.
                _owner.SetServerPos(_targetPos, true, false);

                List<Vector3> posList;
                if (path == null || path.Length == 0)
                {
                    posList = new List<Vector3>();
                    posList.Add(_targetPos);
                }
                else
                {
                    posList = path.ToList();
                }
                _owner.GetComponent<ComMove>(false)?.SetTargetPos(EnumMoveType.SHOULDER_CHARGE, posList, 1f, () =>
                {
                    // 释放完成后销毁所有已经播放的释放特效
                    for (int i = 0, cnt = _listEffRelease.Count; i < cnt; i++)
                    {
                        _listEffRelease[i].OnDestroy();
                    }
                    _listEffRelease.Clear();

                    var hurt = GetHurt(_skillHitIndex);
                    if (hurt != null)
                    {
                        while (hurt.Count > 0)
                        {
                            Singleton<CharModule>.Instance.DoHurt(hurt.Dequeue());
                        }
                    }
                    _skillHitIndex++;
                    _finishTime = Time.time + 0.2f;
                    _isChargeFinish = true;
                });
            },
            true, 100, false);
        
    }

    /// <summary>
    /// Every packet of this cast is queued by segment, whatever its bullet or hit state, to be
    /// applied from the queues later.
    /// </summary>
    public override void DoHurt(NetCmd.ObjHurtInfo hurt, bool isBulletHurt, bool isCache )
    {
        if (_meta.SkillID != hurt.HpMp.SkillID || _skillIndex != hurt.HpMp.AttackIndex)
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
        else
        {
            HurtEnqueue(hurt);
        }
    }

    /// <summary>
    /// Only acts before the server has confirmed the cast, so a confirmed charge keeps going.
    /// Unlike the base version, it does not cancel turning.
    /// </summary>
    public override void CancelSkill()
    {
        if (!_isSuccess)
        {
            for (int i = 0, cnt = _listEffRelease.Count; i < cnt; i++)
            {
                _listEffRelease[i].OnDestroy();
            }
            _listEffRelease.Clear();
            _owner.GetComponent<ComSkill>(true).OnFinish(this);
        }
    }

    /// <summary>
    /// Destroys the release effects before the base clears the list, so effects still playing at
    /// finish are removed.
    /// </summary>
    public override void OnReset()
    {
        for (int i = 0, cnt = _listEffRelease.Count; i < cnt; i++)
        {
            _listEffRelease[i].OnDestroy();
        }
        _listEffRelease.Clear();

        base.OnReset();
    }
}
