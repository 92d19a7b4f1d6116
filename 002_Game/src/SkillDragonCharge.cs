/*
 * Drives a charge skill. For the hero, SendAttack pathfinds to _targetPos without blocking. It
 * rejects paths that miss the target or run more than twice the straight-line distance, pulls the
 * end point back by the caster's and target's radii, and sends that point to CharModule. OnUpdate
 * then waits in Releasing until Charge supplies a destination and HandleAnimEventCharge fires. It
 * cancels after 3 seconds without a destination, or after _aniTime without the event.
 * OnAfterRelease moves the owner along a fresh path, and its arrival callback applies the hurts
 * DoHurt queued for this cast and sets _isChargeFinish, which lets AfterRelease end.
 */
using System.Collections.Generic;
using System.Linq;
using NetCmd;
using UnityEngine;

public class SkillDragonCharge : SkillBase
{
    /// <summary>
    /// Set only by Charge. Until it is true, Releasing cannot advance, and it also decides whether
    /// an over-frame finish forces the server position to _targetPos.
    /// </summary>
    private bool _isReadyMove;
    /// <summary>
    /// Set by the Charge animation event. Releasing needs it together with _isReadyMove.
    /// </summary>
    private bool _isReachEventCharge;
    /// <summary>
    /// Set when the charge movement completes. AfterRelease finishes normally only once it is true.
    /// </summary>
    private bool _isChargeFinish;
    /// <summary>
    /// Limits the HandleProtoEnd call in OnUpdate to a single call per instance.
    /// </summary>
    private bool _isHandleProtoEnd;

    public SkillDragonCharge(Entity agent, SkillMeta meta) : base(agent, meta)
    {
        // Hurts are queued by hit index. The first landing flushes index 1 and then advances it.
        _skillHitIndex = 1;
    }

    protected override void SendAttack(Entity target)
    {
        // Only the hero sends a request; for any other owner this method does nothing.
        if (_owner.isHero)
        {
            // If the owner has no ComMove, the callback never runs and no request is sent.
            _owner.GetComponent<ComMove>(false)?.FindPathByNavigationAsync(_targetPos, (path) =>
            {
                bool isNeedCalcDir = false;
                if (path != null && path.Length > 0)
                {
                    // A one-point path, or two points less than 0.1 apart (squared 0.01), is
                    // accepted only when its last point lies within 0.1 of _targetPos. Any longer
                    // path is accepted as is, and a null or empty path is rejected.
                    if (path.Length == 1 || (path.Length == 2 && Singleton<ToolManager>.Instance.CalcDistanceSquare(path[0], path[1]) < 0.01f))
                    {
                        if (Singleton<ToolManager>.Instance.CalcDistanceSquare(_targetPos, path[path.Length - 1]) > 0.01f)
                        {
                            Logger.LogDebug("寻路结果离目标点太远，视作寻路失败");
                        }
                        else
                        {
                            isNeedCalcDir = true;
                        }
                    }
                    else
                    {
                        isNeedCalcDir = true;
                    }
                }

                if (!isNeedCalcDir)
                {
                    if (Application.isEditor)
                    {
                        Logger.LogError("冲锋寻路失败");
                    }
                    // A rejected path ends the skill as cancelled before anything is sent.
                    OnFinish(true);
                    return;
                }

                List<Vector3> points;
                if (path == null || path.Length == 0)
                {
                    points = new List<Vector3> { _targetPos };
                }
                else
                {
                    points = path.ToList();
                }

                // dis is the squared straight-line distance to the target, and dis2 sums the
                // segment lengths from the current position through every waypoint. Example: going
                // from (0,0,0) via (3,0,0) to (3,0,4) gives dis2 = 3 + 4 = 7 and dis = 25, so 49 ≤
                // 100 and the charge is allowed.
                float dis = Singleton<ToolManager>.Instance.CalcDistanceSquare(_owner.GetPos(), _targetPos);
                float dis2 = 0;
                for (int i = 0, length = points.Count; i < length; i++)
                {
                    Vector3 dir;
                    if (i == 0)
                    {
                        dir = points[i] - _owner.GetPos();
                    }
                    else
                    {
                        dir = points[i] - points[i - 1];
                    }
                    dis2 += dir.magnitude;
                }
                // dis is a squared distance, so dis * 4 is the square of twice the straight-line
                // distance. dis2 is the path length, so it is squared for the comparison. Example: a
                // straight distance of 5 gives a limit of 10.
                if (dis2 * dis2 > dis * 4)
                {
                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Battle_TooFar"));
                    OnFinish(true);
                    return;
                }

                // extraDis is the caster's radius plus the target's radius when the target is a
                // monster or a player. For other object types only the caster's radius counts.
                float extraDis = _owner.GetComponent<ComPlayer>(true).GetRadius();
                if (target.objType == ObjType.Monster)
                {
                    extraDis += target.GetComponent<ComMonster>(true).GetRadius();
                }
                else if (target.objType == ObjType.Player)
                {
                    extraDis += target.GetComponent<ComPlayer>(true).GetRadius();
                }
                // A single point gets the current position prepended, so there is always a last
                // segment to shorten.
                if (points.Count == 1)
                {
                    points.Insert(0, _owner.GetPos());
                }
                // dis is reused as the squared length of the last segment. If that segment is
                // shorter than extraDis, the last point is dropped; otherwise the end moves back
                // toward the previous point by extraDis. Example: segment (0,0,0) to (10,0,0) with
                // extraDis 1.5 gives dis = 100 and a new end of (10,0,0) + (-10,0,0) × 1.5 / 10 =
                // (8.5,0,0).
                dis = Singleton<ToolManager>.Instance.CalcDistanceSquare(points[points.Count - 2], points[points.Count - 1]);
                if (dis < extraDis * extraDis)
                {
                    points.RemoveAt(points.Count - 1);
                }
                else
                {
                    // 修改冲锋的最终位置
                    Vector3 temp = (points[points.Count - 2] - points[points.Count - 1]) * extraDis / Mathf.Sqrt(dis) + points[points.Count - 1];
                    // The shifted point may not lie on the ground, so its height is sampled again
                    // from the scene.
                    temp.y = Singleton<MapManager>.Instance.GetHeightFromScene(temp, 0.5f, 6f);
                    points[points.Count - 1] = temp;
                }

                Logger.LogDebug("请求施放技能:" + _meta.Name);
                // DoHurt compares this index with AttackIndex to recognise the hurts that belong
                // to this cast.
                _skillIndex = Singleton<CharModule>.Instance.GetProtoIndex();
                // The shortened end point goes to the server, along with the target id (or 0) and
                // the yaw rounded to whole degrees.
                Singleton<CharModule>.Instance.SendAttack(_skillIndex, _meta.SkillID, points[points.Count - 1], target?.objId ?? 0, (int)Mathf.Round(_owner.GetAngleY()));
            }, isFindNearest: true);
        }
    }

    public override void OnUpdate(float deltaTime)
    {
        if (_step == EnumSkillStep.None)
        {
            return;
        }

        // When IsOverFrame reports true, the skill ends as cancelled. If a destination was already
        // received and the owner is more than 2 units from it (squared 4), the server position is
        // forced there.
        if (IsOverFrame())
        {
            OnFinish(true);
            if (_isReadyMove && Singleton<ToolManager>.Instance.CalcDistanceSquare(_owner.GetPos(), _targetPos, true) > 4)
            {
                _owner.SetServerPos(_targetPos, isForceSync: true);
            }
            return;
        }

        if (_step == EnumSkillStep.Releasing)
        {
            // For other players or during record playback, only the first frame without a
            // destination calls HandleProtoEnd.
            if (!_owner.isHero || DeveloperMode.isPlayingRecord)
            {
                if (!_isReadyMove && !_isHandleProtoEnd)
                {
                    // server的冲锋协议有可能会先收到伤害，再收到走动，所以这起来补一下防止卡死
                    _owner.GetComponent<ComProtoHandler>(false).HandleProtoEnd(ServerCmdDef.OBJ_ATTACK);
                    _isHandleProtoEnd = true;
                }
            }

            float curTime = Time.time;
            // Checks run in order. Both flags set moves on to AfterRelease; no destination after 3
            // seconds cancels; a destination but no Charge event after _aniTime also cancels.
            // Example: with _aniTime 1 and a destination at 0.5 s but no event, the skill cancels
            // just after 1 s.
            if (_isReadyMove && _isReachEventCharge)
            {
                OnAfterRelease();
            }
            else if (!_isReadyMove && curTime > _startTime + 3)
            {
                Logger.LogWarning("冲锋超过3秒未收到移动协议");
                OnFinish(true);
            }
            else if (!_isReachEventCharge && curTime > _startTime + _aniTime)
            {
                if (Application.isEditor)
                {
                    Logger.LogError($"技能{_meta.SkillID}的动作未绑定动画事件Charge");
                }
                OnFinish(true);
            }
        }
        else if (_step == EnumSkillStep.AfterRelease)
        {
            // AfterRelease needs both the elapsed time and the finished movement. Nothing else in
            // this method ends it, so a movement that never completes leaves only the over-frame
            // branch above.
            if (Time.time > _startTime + _aniTime + _meta.Backswing)
            {
                if (_isChargeFinish)
                {
                    _comAction.StopActionByPriority(EnumActionType.Skill);
                    OnFinish();
                }
            }
        }
    }

    protected override WrapMode GetWrapMode()
    {
        // ClampForever holds the last frame, so the pose stays until StopActionByPriority runs in
        // AfterRelease.
        return WrapMode.ClampForever;
    }

    public override void HandleAnimEventCharge()
    {
        _isReachEventCharge = true;
    }

    /// <summary>
    /// The destination passed here replaces the locally computed _targetPos used by OnAfterRelease
    /// and by the over-frame position check.
    /// </summary>
    public void Charge(Vector3 targetPos)
    {
        _targetPos = targetPos;
        _isReadyMove = true;
    }

    public override void OnAfterRelease()
    {
        // The step changes first, so the Releasing branch of OnUpdate does not call this again
        // while the path search is pending.
        _step = EnumSkillStep.AfterRelease;

        // A second path search runs from the current position. A null or empty result falls back
        // to a straight move to _targetPos.
        _owner.GetComponent<ComMove>(false)?.FindPathByNavigationAsync(_targetPos, (path) =>
        {
            // 强制设置服务器位置
            _owner.SetServerPos(_targetPos, isForceSync: false);

            List<Vector3> points;
            if (path == null || path.Length == 0)
            {
                points = new List<Vector3> { _targetPos };
            }
            else
            {
                points = path.ToList();
            }

            _owner.GetComponent<ComMove>(false)?.SetTargetPos(EnumMoveType.SHOULDER_CHARGE, points, 1, () =>
            {
                // On arrival, release effects are destroyed, every hurt queued under the current
                // hit index is applied, the index advances, and _isChargeFinish lets AfterRelease
                // finish.
                for (int i = 0, length = _listEffRelease.Count; i < length; i++)
                {
                    _listEffRelease[i].OnDestroy();
                }
                _listEffRelease.Clear();

                Queue<ObjHurtInfo> queue = GetHurt(_skillHitIndex);
                if (queue != null)
                {
                    while (queue.Count > 0)
                    {
                        Singleton<CharModule>.Instance.DoHurt(queue.Dequeue());
                    }
                }
                _skillHitIndex++;

                _isChargeFinish = true;
            });
        }, isFindNearest: true);
    }

    public override void DoHurt(ObjHurtInfo hurt, bool isBulletHurt = false, bool isCache = false)
    {
        // 释放同技能的不同类型伤害
        if (_meta.SkillID != hurt.HpMp.SkillID || _skillIndex != hurt.HpMp.AttackIndex)
        {
            // Hurts from another skill, or from another cast of this skill, are applied at once.
            if (isBulletHurt)
                Singleton<CharModule>.Instance.DoBulletHurt(hurt);
            else
                Singleton<CharModule>.Instance.DoHurt(hurt);
        }
        else
        {
            // Hurts of this cast wait in the queue so they are applied when the owner lands.
            HurtEnqueue(hurt);
        }
    }

    public override void CancelSkill()
    {
        // 未成功释放时取消，表现端马上结束。成功时表现端未到位置，服务器已到位置
        if (!_isSuccess)
        {
            for (int i = 0, length = _listEffRelease.Count; i < length; i++)
            {
                _listEffRelease[i].OnDestroy();
            }

            _listEffRelease.Clear();

            // Only an unsuccessful cast is torn down here; after success this method does nothing.
            _owner.GetComponent<ComSkill>(true).OnFinish(this);
        }
    }

    public override void OnReset()
    {
        // Release effects are destroyed and cleared before the base reset runs.
        for (int i = 0, length = _listEffRelease.Count; i < length; i++)
        {
            _listEffRelease[i].OnDestroy();
        }

        _listEffRelease.Clear();

        base.OnReset();
    }
}
