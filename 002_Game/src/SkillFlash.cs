/*
 * Handles a blink skill. For the hero, SendAttack aims at the chosen _targetPos or, when that is
 * zero, picks a landing point along the facing direction. It scans 20 steps of 5% of SkillDistance
 * for an obstacle, then walks back until a NavMesh sample with positive height lies within range.
 * The server later supplies the destination through Flash, and OnUpdate calls OnAfterRelease,
 * which sets the server position and moves the owner. The move callback applies the hurts DoHurt
 * queued for this cast; without a destination within 3 seconds the skill cancels.
 */
using System.Collections.Generic;
using NetCmd;
using UnityEngine;
using UnityEngine.AI;

public class SkillFlash : SkillBase
{
    /// <summary>
    /// Set only by Flash. Releasing moves on as soon as it is true, with no animation event needed.
    /// </summary>
    private bool _isReadyMove;
    /// <summary>
    /// Set when the move completes. AfterRelease ends normally only after it.
    /// </summary>
    private bool _isFlashFinish;
    private bool _isHandleProtoEnd;

    public SkillFlash(Entity agent, SkillMeta meta) : base(agent, meta)
    {
        _skillHitIndex = 1;
    }

    protected override void SendAttack(Entity target)
    {
        // 其他玩家的技能等待服务器广播
        if (!_owner.isHero)
        {
            return;
        }

        float angle;
        // A zero _targetPos means no point was chosen. The direction then comes from the cached
        // movement angle, or from the camera yaw when no angle is cached (float.MinValue).
        if (_targetPos == Vector3.zero)
        {
            // 面向方向施法技
            ComMove comp = _owner.GetComponent<ComMove>(false);
            if (comp != null && comp.angleCache != float.MinValue)
            {
                angle = comp.angleCache;
            }
            else
            {
                angle = ComCameraFollow.cameraAngleY;
            }
            float convertAngle = angle * Mathf.Deg2Rad;

            Vector3 originPos = _owner.GetPos();
            _targetPos = originPos;

            // Yaw is measured from +z toward +x, so 90 degrees gives sin 1 and a step along +x.
            float sin = Mathf.Sin(convertAngle);
            float cos = Mathf.Cos(convertAngle);
            int max = 20;
            int i;
            // i ends at the last clear step, or at 0 if step 1 is blocked. With no obstacle the
            // loop exits with i = 21, so the first candidate lies 1.05 × SkillDistance out and
            // passes only if the NavMesh sample brings it back within range.
            for (i = 1; i <= max; i++)
            {
                float sampleTempX = originPos.x + sin * _meta.SkillDistance * i * 0.05f;
                float sampleTempZ = originPos.z + cos * _meta.SkillDistance * i * 0.05f;
                if (MonoSingleton<CharManager>.Instance.IsInObstacleFromConfig(new Vector3(sampleTempX, originPos.y, sampleTempZ)))
                {
                    i--;
                    break;
                }
            }

            // Each failure resets _targetPos to originPos, so every candidate is exactly i steps
            // out. Example: SkillDistance 10 with an obstacle at step 7 makes the first candidate
            // 6 × 0.05 × 10 = 3 units away, then 2.5, then 2. If none passes, the request carries
            // originPos.
            for (; i > 0; i--)
            {
                _targetPos.x += sin * _meta.SkillDistance * i * 0.05f;
                _targetPos.z += cos * _meta.SkillDistance * i * 0.05f;
                // 这个接口采样的范围参数指定的是某个方向的范围，不是一个圆形；y容错有限
                if (NavMesh.SamplePosition(_targetPos, out NavMeshHit hit, 1.8f, 1))
                {
                    _targetPos = hit.position;
                    _targetPos.y = Singleton<MapManager>.Instance.GetHeightFromScene(_targetPos);
                    // 这个必须要带Y取值判断，否则可以翻墙
                    if (_targetPos.y > 0 && Singleton<ToolManager>.Instance.CalcDistanceSquare(originPos, _targetPos) <= _meta.SkillDistance * _meta.SkillDistance)
                    {
                        break;
                    }
                    else
                    {
                        _targetPos = originPos;
                    }
                }
                else
                {
                    _targetPos = originPos;
                }
            }
        }
        else
        {
            // With a chosen point, the owner turns to face it and sends the resulting yaw.
            _owner.GetComponent<ComTweenDir>(true).TurnToLookAtPos(_targetPos);
            angle = _owner.GetAngleY();
        }

        Logger.LogDebug("请求施放技能:" + _meta.Name);
        // DoHurt compares this index with AttackIndex to find the hurts of this cast.
        _skillIndex = Singleton<CharModule>.Instance.GetProtoIndex();
        // Blink requests carry no target id.
        Singleton<CharModule>.Instance.SendAttack(_skillIndex, _meta.SkillID, _targetPos, 0, (int)Mathf.Round(angle));
    }

    public override void OnUpdate(float deltaTime)
    {
        if (_step == EnumSkillStep.None)
        {
            return;
        }

        // On over-frame the skill ends as cancelled. A received destination more than 2 units away
        // (squared 4) is then forced as the server position.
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
            if (!_owner.isHero || DeveloperMode.isPlayingRecord)
            {
                // Other players and record playback call HandleProtoEnd once while no destination
                // has arrived.
                if (!_isReadyMove && !_isHandleProtoEnd)
                {
                    // 闪烁的协议有可能会先收到伤害，再收到走动，所以这起来补一下防止卡死
                    _owner.GetComponent<ComProtoHandler>(false).HandleProtoEnd(ServerCmdDef.OBJ_ATTACK);
                    _isHandleProtoEnd = true;
                }
            }

            float curTime = Time.time;
            // No destination after 3 seconds cancels the skill.
            if (_isReadyMove)
            {
                OnAfterRelease();
            }
            else if (!_isReadyMove && curTime > _startTime + 3)
            {
                Logger.LogWarning("闪现超过3秒未收到移动协议");
                OnFinish(true);
            }
        }
        else if (_step == EnumSkillStep.AfterRelease)
        {
            // Ends only after animation plus backswing and a finished move.
            if (Time.time > _startTime + _aniTime + _meta.Backswing)
            {
                if (_isFlashFinish)
                {
                    _comAction.StopActionByPriority(EnumActionType.Skill);
                    OnFinish();
                }
            }
        }
    }

    protected override WrapMode GetWrapMode()
    {
        return WrapMode.ClampForever;
    }

    public void Flash(Vector3 targetPos)
    {
        _targetPos = targetPos;
        _isReadyMove = true;
    }

    public override void OnAfterRelease()
    {
        // When this check returns true nothing changes, so OnUpdate calls this again next frame
        // while the step is still Releasing.
        if (IsCheckCancelByEntityInitUnFinish())
        {
            return;
        }

        _step = EnumSkillStep.AfterRelease;

        // 强制设置服务器位置
        _owner.SetServerPos(_targetPos, isForceSync: false);

        // Movement reuses the JUMP_BACK move type. On arrival, effects are cleared, hurts queued
        // under the current hit index are applied, and the index advances.
        _owner.GetComponent<ComMove>(false)?.SetTargetPos(EnumMoveType.JUMP_BACK, _targetPos, 1, () =>
        {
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

            _isFlashFinish = true;
        });
    }

    public override void DoHurt(ObjHurtInfo hurt, bool isBulletHurt = false, bool isCache = false)
    {
        // 释放同技能的不同类型伤害
        if (_meta.SkillID != hurt.HpMp.SkillID || _skillIndex != hurt.HpMp.AttackIndex)
        {
            // Hurts of another skill or cast are applied at once; this cast's hurts wait for the
            // landing.
            if (isBulletHurt)
                Singleton<CharModule>.Instance.DoBulletHurt(hurt);
            else
                Singleton<CharModule>.Instance.DoHurt(hurt);
        }
        else
        {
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

            // Only an unsuccessful cast is torn down; a successful blink is left to land.
            _owner.GetComponent<ComSkill>(true).OnFinish(this);
        }
    }
}
