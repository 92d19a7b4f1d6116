/*
 * Runs the wing take-off as a state machine advanced by OnUpdate. In Releasing it waits up to 3
 * seconds for Fly to deliver the target, then OnAfterRelease starts a MOVE_FLY_UP move. The move's
 * arrival callback destroys the release effects and applies the hits DoHurt queued. In
 * AfterRelease the cast ends only after both the rise and the animation-plus-backswing time are
 * done.
 */
using NetCmd;
using UnityEngine;

/// <summary>
/// 翅膀起飞。The cast is sent like any attack; the rise starts when the server's fly-up move (Fly)
/// arrives, and this cast's hits apply once the owner is up.
/// </summary>
public class SkillWingFly : SkillBase
{
    /// <summary>
    /// Private flags that are only ever set to true.
    /// </summary>
    private bool _isReadyMove;
    private bool _isFlyFinish;
    private bool _isHandleProtoEnd;

    public SkillWingFly(Entity agent, SkillMeta meta) : base(agent, meta)
    {
        // ApplyHurt reads the queue for index 1, then advances the index.
        _skillHitIndex = 1;
    }

    public override void OnUpdate(float deltaTime)
    {
        if (_step == EnumSkillStep.None)
        {
            return;
        }

        // Unlike SkillWingCharge, finishing at the frame limit leaves the owner wherever it is.
        if (IsOverFrame())
        {
            OnFinish(true);
            return;
        }

        if (_step == EnumSkillStep.Releasing)
        {
            // 其他玩家的起飞可能先收到伤害再收到移动，补一下防止协议卡住
            if (!_owner.isHero || DeveloperMode.isPlayingRecord)
            {
                // _isHandleProtoEnd limits this to one call per cast.
                if (!_isReadyMove && !_isHandleProtoEnd)
                {
                    _owner.GetComponent<ComProtoHandler>(false).HandleProtoEnd(ServerCmdDef.OBJ_ATTACK);
                    _isHandleProtoEnd = true;
                }
            }

            // OnAfterRelease changes _step, so this runs once unless its init check returns early.
            if (_isReadyMove)
            {
                OnAfterRelease();
            }
            else if (Time.time > _startTime + 3)
            {
                // With no Fly within 3 seconds of _startTime, the cast ends with OnFinish(true).
                Logger.LogWarning("起飞超过3秒未收到移动协议");
                OnFinish(true);
            }
        }
        else if (_step == EnumSkillStep.AfterRelease)
        {
            // Both are needed. With _aniTime 1.2 and Backswing 0.3, a rise finished at 0.8 s still
            // waits until 1.5 s after _startTime, while a rise taking 2 s ends the cast when it
            // arrives.
            if (_isFlyFinish && Time.time > _startTime + _aniTime + _meta.Backswing)
            {
                _comAction.StopActionByPriority(EnumActionType.Skill);
                OnFinish();
            }
        }
    }

    protected override WrapMode GetWrapMode()
    {
        // ClampForever keeps the last animation frame while the rise and backswing run.
        return WrapMode.ClampForever;
    }

    /// <summary>
    /// Stores the server's fly-up target; OnUpdate picks it up in the next Releasing frame.
    /// </summary>
    public void Fly(Vector3 targetPos)
    {
        _targetPos = targetPos;
        _isReadyMove = true;
    }

    public override void OnAfterRelease()
    {
        // Returning leaves _step at Releasing, so OnUpdate retries each frame until the frame
        // limit.
        if (IsCheckCancelByEntityInitUnFinish())
        {
            return;
        }

        _step = EnumSkillStep.AfterRelease;
        // Without a ComMove, the callback never runs and _isFlyFinish stays false, so only the
        // frame limit ends the cast.
        _owner.SetServerPos(_targetPos, true, false);
        _owner.GetComponent<ComMove>(false)?.SetTargetPos(EnumMoveType.MOVE_FLY_UP, _targetPos, 1, () =>
        {
            for (int i = 0, length = _listEffRelease.Count; i < length; i++)
            {
                _listEffRelease[i].OnDestroy();
            }
            _listEffRelease.Clear();

            // Hits are applied before _isFlyFinish is set, so they always land before the cast can
            // finish.
            ApplyHurt();
            _isFlyFinish = true;
        });
    }

    private void ApplyHurt()
    {
        // A null queue is skipped; otherwise each held hit goes to CharModule once.
        var queue = GetHurt(_skillHitIndex);
        if (queue != null)
        {
            while (queue.Count > 0)
            {
                Singleton<CharModule>.Instance.DoHurt(queue.Dequeue());
            }
        }
        _skillHitIndex++;
    }

    /// <summary>
    /// Hits from another skill or cast pass straight through; those of this cast wait for the rise.
    /// </summary>
    public override void DoHurt(ObjHurtInfo hurt, bool isBulletHurt, bool isCache)
    {
        // Compared with _meta.SkillID and _skillIndex; any mismatch is applied now, bullet hits
        // through DoBulletHurt.
        if (_meta.SkillID != hurt.HpMp.SkillID || _skillIndex != hurt.HpMp.AttackIndex)
        {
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
        // 服务器已确认时不取消，表现继续到位
        if (!_isSuccess)
        {
            // Effects are destroyed and ComSkill.OnFinish is called directly, not this skill's
            // OnFinish.
            for (int i = 0, length = _listEffRelease.Count; i < length; i++)
            {
                _listEffRelease[i].OnDestroy();
            }
            _listEffRelease.Clear();

            _owner.GetComponent<ComSkill>(true).OnFinish(this);
        }
    }
}
