/*
 * Handles a backward leap. For the hero, SendAttack reads the leap distance and an angle offset
 * from SpecialTypeArg. Along the owner's yaw plus that offset, it scans 20 steps of 5% of the
 * distance for an obstacle, then walks back to the first NavMesh sample with positive height
 * within range. OnUpdate waits until JumpBack supplies the destination and the JumpBack animation
 * event fires, cancelling on a 3-second or _aniTime timeout. OnAfterRelease sets the server
 * position and moves the owner; landing applies hurts queued under the current hit index.
 * DestroyEff clears release effects on landing, cancel, finish and destroy.
 */
using System.Collections.Generic;
using NetCmd;
using UnityEngine;
using UnityEngine.AI;

public class SkillJumpBack : SkillBase
{
    /// <summary>
    /// Set only by JumpBack. Together with _isReachEventJumpBack, it lets Releasing move on.
    /// </summary>
    private bool _isReadyMove;
    private bool _isReachEventJumpBack;
    private bool _isJumpBackFinish;
    private bool _isHandleProtoEnd;

    public SkillJumpBack(Entity agent, SkillMeta meta) : base(agent, meta)
    {
        // The hit index starts at 1 and advances after each landing.
        _skillHitIndex = 1;
    }

    protected override void SendAttack(Entity target)
    {
        // 其他玩家的技能等待服务器广播
        if (!_owner.isHero)
        {
            return;
        }

        SkillPlayerMeta meta = _meta as SkillPlayerMeta;
        // 后跃技能的距离
        float dis = int.Parse(meta.SpecialTypeArg[0]) * 0.0001f;
        // 后跃的偏移角度
        float offsetAngle = meta.SpecialTypeArg.Length > 1 ? int.Parse(meta.SpecialTypeArg[1]) : 0;

        float convertAngle = (_owner.GetAngleY() + offsetAngle) * Mathf.Deg2Rad;
        Vector3 originPos = _owner.GetPos();
        _targetPos = originPos;

        float sin = Mathf.Sin(convertAngle);
        float cos = Mathf.Cos(convertAngle);

        int max = 20;
        int i;
        // i ends at the last clear step. With no obstacle the loop exits at 21, which puts the
        // first candidate 1.05 × dis out.
        for (i = 1; i <= max; i++)
        {
            float sampleTempX = originPos.x + sin * dis * i * 0.05f;
            float sampleTempZ = originPos.z + cos * dis * i * 0.05f;
            if (MonoSingleton<CharManager>.Instance.IsInObstacleFromConfig(new Vector3(sampleTempX, originPos.y, sampleTempZ)))
            {
                i--;
                break;
            }
        }

        // Each failed candidate resets to originPos, so each try is exactly i steps out. If all
        // fail, the request carries originPos.
        for (; i > 0; i--)
        {
            _targetPos.x += sin * dis * i * 0.05f;
            _targetPos.z += cos * dis * i * 0.05f;
            // 这个接口采样的范围参数指定的是某个方向的范围，不是一个圆形；y容错有限
            if (NavMesh.SamplePosition(_targetPos, out NavMeshHit hit, 1.8f, 1))
            {
                _targetPos = hit.position;
                _targetPos.y = Singleton<MapManager>.Instance.GetHeightFromScene(_targetPos);
                // 这个必须要带Y取值判断，否则可以翻墙
                if (_targetPos.y > 0 && Singleton<ToolManager>.Instance.CalcDistanceSquare(originPos, _targetPos) <= dis * dis)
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

        Logger.LogDebug("请求施放技能:" + _meta.Name);
        _skillIndex = Singleton<CharModule>.Instance.GetProtoIndex();
        // The yaw sent is the owner's facing, not the offset leap direction. The target id is sent
        // when there is a target.
        Singleton<CharModule>.Instance.SendAttack(_skillIndex, _meta.SkillID, _targetPos, target?.objId ?? 0, (int)Mathf.Round(_owner.GetAngleY()));
    }

    public override void OnUpdate(float deltaTime)
    {
        if (_step == EnumSkillStep.None)
        {
            return;
        }

        if (IsOverFrame())
        {
            OnFinish(true);
            // After the cancel, a received destination more than 2 units away (squared 4) is
            // forced as the server position.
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
                if (!_isReadyMove && !_isHandleProtoEnd)
                {
                    // 后跃的协议有可能会先收到伤害，再收到走动，所以这起来补一下防止卡死
                    _owner.GetComponent<ComProtoHandler>(false).HandleProtoEnd(ServerCmdDef.OBJ_ATTACK);
                    _isHandleProtoEnd = true;
                }
            }

            float curTime = Time.time;
            // Checks run in order: both flags set moves on to AfterRelease; no destination after 3
            // s cancels; a destination but no event after _aniTime also cancels.
            if (_isReadyMove && _isReachEventJumpBack)
            {
                OnAfterRelease();
            }
            else if (!_isReadyMove && curTime > _startTime + 3)
            {
                Logger.LogWarning("后跃超过3秒未收到移动协议");
                OnFinish(true);
            }
            else if (!_isReachEventJumpBack && curTime > _startTime + _aniTime)
            {
                if (Application.isEditor)
                {
                    Logger.LogError($"技能{_meta.SkillID}的动作未绑定动画事件JumpBack");
                }
                OnFinish(true);
            }
        }
        else if (_step == EnumSkillStep.AfterRelease)
        {
            // Ends only after animation plus backswing and a finished landing.
            if (Time.time > _startTime + _aniTime + _meta.Backswing)
            {
                if (_isJumpBackFinish)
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

    public override void HandleAnimEventJumpBack()
    {
        _isReachEventJumpBack = true;
    }

    public void JumpBack(Vector3 targetPos)
    {
        _targetPos = targetPos;
        _isReadyMove = true;
    }

    public override void OnAfterRelease()
    {
        // When this returns true nothing changes, and OnUpdate repeats the call next frame.
        if (IsCheckCancelByEntityInitUnFinish())
        {
            return;
        }

        _step = EnumSkillStep.AfterRelease;

        // 强制设置服务器位置
        _owner.SetServerPos(_targetPos, isForceSync: false);

        // On landing, effects are destroyed, hurts under the current hit index are applied, and
        // the index advances.
        _owner.GetComponent<ComMove>(false)?.SetTargetPos(EnumMoveType.JUMP_BACK, _targetPos, 1, () =>
        {
            DestroyEff();

            Queue<ObjHurtInfo> queue = GetHurt(_skillHitIndex);
            if (queue != null)
            {
                while (queue.Count > 0)
                {
                    Singleton<CharModule>.Instance.DoHurt(queue.Dequeue());
                }
            }
            _skillHitIndex++;

            _isJumpBackFinish = true;
        });
    }

    /// <summary>
    /// Only a cast that was not successfully released is torn down; a successful leap is left to
    /// reach its landing.
    /// </summary>
    public override void CancelSkill()
    {
        // 未成功释放时取消，表现端马上结束。成功时表现端未到位置，服务器已到位置
        if (!_isSuccess)
        {
            DestroyEff();
            _owner.GetComponent<ComSkill>(true).OnFinish(this);
        }
    }

    public override void OnFinish(bool isCancel = false)
    {
        // Effects are removed on every finish, cancelled or not, before the base runs.
        DestroyEff();
        base.OnFinish(isCancel);
    }

    public override void OnDestroy()
    {
        DestroyEff();
        base.OnDestroy();
    }

    /// <summary>
    /// A repeated call finds an empty list and does nothing more, so the overlapping calls from
    /// landing, cancel, finish and destroy do not conflict.
    /// </summary>
    public void DestroyEff()
    {
        for (int i = 0, length = _listEffRelease.Count; i < length; i++)
        {
            _listEffRelease[i].OnDestroy();
        }

        _listEffRelease.Clear();
    }
}
