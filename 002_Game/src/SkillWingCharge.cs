/*
 * Runs a wing charge as a state machine over SkillBase's _step, advanced by OnUpdate each frame.
 * In Releasing it waits up to 3 seconds for Charge to deliver the charge target, and then
 * OnAfterRelease moves the owner there with a SHOULDER_CHARGE move. In AfterRelease, once that
 * move has ended and Down has supplied the landing point, StartDown flies the owner down. On
 * arrival it clears the release effects and drains the hits DoHurt queued.
 */
using NetCmd;
using UnityEngine;

/// <summary>
/// 翅膀冲锋：空中冲向服务器给的位置（Charge），再落到服务器给的落点（Down）。The cast is sent like any
/// attack; this cast's hits apply on landing.
/// </summary>
public class SkillWingCharge : SkillBase
{
    /// <summary>
    /// These private flags are only ever set to true, each marking one step the cast has passed.
    /// </summary>
    private bool _isReadyMove;
    private bool _isChargeFinish;
    private bool _isReadyDown;
    private bool _isDownStart;
    private bool _isDownFinish;
    private bool _isHandleProtoEnd;
    /// <summary>
    /// Meaningful only once _isReadyDown is true.
    /// </summary>
    private Vector3 _downPos;

    public SkillWingCharge(Entity agent, SkillMeta meta) : base(agent, meta)
    {
        // StartDown reads queued hits through GetHurt(_skillHitIndex) starting at 1, then advances
        // the index.
        _skillHitIndex = 1;
    }

    public override void OnUpdate(float deltaTime)
    {
        if (_step == EnumSkillStep.None)
        {
            return;
        }

        // The frame limit is checked before any step logic, so it ends the cast even while still
        // waiting for a message.
        if (IsOverFrame())
        {
            OnFinish(true);
            // 超时时已收到落点而离得太远，直接放到落点
            if (_isReadyDown && Singleton<ToolManager>.Instance.CalcDistanceSquare(_owner.GetPos(), _downPos) > 4)
            {
                _owner.SetServerPos(_downPos, true, true);
            }
            return;
        }

        if (_step == EnumSkillStep.Releasing)
        {
            // For other entities, or during record playback, HandleProtoEnd for OBJ_ATTACK is
            // called once while the charge target has not arrived, guarded by _isHandleProtoEnd.
            if (!_owner.isHero || DeveloperMode.isPlayingRecord)
            {
                if (!_isReadyMove && !_isHandleProtoEnd)
                {
                    _owner.GetComponent<ComProtoHandler>(false).HandleProtoEnd(ServerCmdDef.OBJ_ATTACK);
                    _isHandleProtoEnd = true;
                }
            }

            // OnAfterRelease changes _step, so this branch normally runs once.
            if (_isReadyMove)
            {
                OnAfterRelease();
            }
            else if (Time.time > _startTime + 3)
            {
                // Ends through the same OnFinish(true) call as the frame limit.
                Logger.LogWarning("翅膀冲锋超过3秒未收到移动协议");
                OnFinish(true);
            }
        }
        else if (_step == EnumSkillStep.AfterRelease)
        {
            // 冲锋到位且收到落点后才开始下落
            if (_isChargeFinish && _isReadyDown && !_isDownStart)
            {
                // Waits for both the charge move's callback and Down, in whichever order they
                // arrive; _isDownStart keeps StartDown from running twice.
                StartDown();
            }
            else if (_isDownFinish)
            {
                // _isDownFinish is set only by StartDown's arrival callback.
                _comAction.StopActionByPriority(EnumActionType.Skill);
                OnFinish();
            }
        }
    }

    protected override WrapMode GetWrapMode()
    {
        // ClampForever holds the last animation frame, so the pose stays for as long as the charge
        // and landing take.
        return WrapMode.ClampForever;
    }

    /// <summary>
    /// Called with the server's charge target; OnUpdate acts on it in the next Releasing frame.
    /// </summary>
    public void Charge(Vector3 targetPos)
    {
        _targetPos = targetPos;
        _isReadyMove = true;
    }

    /// <summary>
    /// May arrive before or after the charge ends; it is only stored here.
    /// </summary>
    public void Down(Vector3 targetPos)
    {
        _downPos = targetPos;
        _isReadyDown = true;
    }

    public override void OnAfterRelease()
    {
        // Returning here leaves _step at Releasing with _isReadyMove true, so OnUpdate calls this
        // again each frame until the frame limit.
        if (IsCheckCancelByEntityInitUnFinish())
        {
            return;
        }

        _step = EnumSkillStep.AfterRelease;
        // If the owner has no ComMove, ?. skips the move, _isChargeFinish never becomes true, and
        // only the frame limit ends the cast.
        _owner.SetServerPos(_targetPos, true, false);
        _owner.GetComponent<ComMove>(false)?.SetTargetPos(EnumMoveType.SHOULDER_CHARGE, _targetPos, 1, () =>
        {
            _isChargeFinish = true;
        });
    }

    private void StartDown()
    {
        _isDownStart = true;
        _owner.SetServerPos(_downPos, true, false);
        _owner.GetComponent<ComMove>(false)?.SetTargetPos(EnumMoveType.MOVE_FLY_DOWN, _downPos, 1, () =>
        {
            // Release effects end on arrival; the list is cleared so they are not destroyed twice.
            for (int i = 0, length = _listEffRelease.Count; i < length; i++)
            {
                _listEffRelease[i].OnDestroy();
            }
            _listEffRelease.Clear();

            // A null queue means nothing was queued; draining sends each held hit to CharModule
            // once.
            var queue = GetHurt(_skillHitIndex);
            if (queue != null)
            {
                while (queue.Count > 0)
                {
                    Singleton<CharModule>.Instance.DoHurt(queue.Dequeue());
                }
            }
            _skillHitIndex++;
            _isDownFinish = true;
        });
    }

    /// <summary>
    /// Hits from another skill or cast pass straight through; those of this cast wait for the landing.
    /// </summary>
    public override void DoHurt(ObjHurtInfo hurt, bool isBulletHurt, bool isCache)
    {
        // A hit belongs to this cast only if both SkillID and AttackIndex match; the same skill
        // with another cast's AttackIndex is applied at once.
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
        // After _isSuccess the cancel does nothing and the charge plays out; otherwise effects are
        // destroyed and ComSkill is told directly that the skill ended.
        if (!_isSuccess)
        {
            for (int i = 0, length = _listEffRelease.Count; i < length; i++)
            {
                _listEffRelease[i].OnDestroy();
            }
            _listEffRelease.Clear();

            _owner.GetComponent<ComSkill>(true).OnFinish(this);
        }
    }
}
