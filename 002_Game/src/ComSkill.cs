/*
 * Runs one skill at a time for its entity. StartSkill picks a SkillBase subclass from the meta's
 * SpecialType, starts it and keeps it as the current skill, and isEnable marks a skill in progress
 * until OnFinish. While enabled, server movement commands, hurt packets and animation events are
 * routed to the current skill. With no skill running, movement commands place the entity at the
 * server position and hurts go straight to CharModule or ComProtoHandler. Callbacks registered
 * with SetOnFinishOrCancel fire once, on the next finish or cancel.
 */
using System;
using UnityEngine;

public class ComSkill : ComBase
{
    /// <summary>
    /// Kept after the start so OnRetError can look up the targeted entity; it is cleared only in
    /// OnDestroy.
    /// </summary>
    private Entity _targetAgent = null;
    private Vector3 _targetPos = Vector3.zero;
    private SkillBase _curSkill = null;
    /// <summary>
    /// Multicast callback list, emptied each time it is invoked.
    /// </summary>
    private Action _onFinishOrCancel = null;

    protected override void OnInit(object data)
    {

    }

    protected override void OnEnable()
    {

    }

    /// <summary>
    /// A running skill is finished with true and dropped, so disabling the component ends it.
    /// </summary>
    protected override void OnDisable()
    {
        if (_curSkill != null)
        {
            _curSkill.OnFinish(true);
            _curSkill = null;
        }
    }

    public override void OnUpdate(float deltaTime)
    {
        if (_curSkill != null)
        {
            _curSkill.OnUpdate(deltaTime);
        }
    }

    /// <summary>
    /// Returns without any change when ComChar reports that the skill does not fit the current
    /// model. The branches are tested in order, and the transfiguration and wing-charge branches
    /// also read SkillPlayerMeta fields. A meta that matches none of them runs as a plain
    /// SkillBase, which replaces the previous current skill.
    /// </summary>
    public void StartSkill(SkillMeta meta, Vector3 targetPos, Entity targetAgent, int skillIndex = 0, float speedRate = 1)
    {
        if (!_agent.GetComponent<ComChar>().IsSkillMatchingModel(meta))
            return;
        if (_agent.isHero)
            Singleton<ToolManager>.Instance.StopProgramBarForSkill();
        isEnable = true;
        _targetPos = targetPos;
        _targetAgent = targetAgent;
        if (meta.SpecialType == EnumSkillSpecialType.Charge)
        {
            _curSkill = new SkillCharge(_agent, meta);
        }
        else if (meta.SpecialType == EnumSkillSpecialType.DragonCharge)
        {
            _curSkill = new SkillDragonCharge(_agent, meta);
        }
        else if (meta.SpecialType == EnumSkillSpecialType.DragonTransfiguration && (meta as SkillPlayerMeta).IsTransfiguration)
        {
            _curSkill = new SkillDragonTransfiguration(_agent, meta);
        }
        else if (meta.SpecialType == EnumSkillSpecialType.JumpBack)
        {
            _curSkill = new SkillJumpBack(_agent, meta);
        }
        else if (meta.SpecialType == EnumSkillSpecialType.Flash)
        {
            _curSkill = new SkillFlash(_agent, meta);
        }
        else if (meta.SpecialType == EnumSkillSpecialType.WingFly)
        {
            _curSkill = new SkillWingFly(_agent, meta);
        }
        else if (meta.SpecialType == EnumSkillSpecialType.WingNormal && (meta as SkillPlayerMeta).WingSubType == EnumSkillSpecialWingSubType.Charge)
        {
            _curSkill = new SkillWingCharge(_agent, meta);
        }
        else
        {
            _curSkill = new SkillBase(_agent, meta);
        }
        _curSkill.Start(_targetPos, _targetAgent, skillIndex, speedRate);
        _agent.GetComponent<ComChar>(false).SetAtkIdle();
    }

    /// <summary>
    /// Only character entities with a running skill that is not a normal attack play the start
    /// effect.
    /// </summary>
    public void PlaySkillStartEffect()
    {
        if (!isEnable)
            return;
        if (_agent.objType != ObjType.Char)
            return;
        int skillId = _curSkill.skillMeta.SkillID;
        if (Singleton<SkillModule>.Instance.IsNormalAttackSkillId(skillId))
            return;
        _curSkill.PlaySkillStartEffect();
    }

    public void CancelSkill(int skillId)
    {
        if (!isEnable)
            return;
        // For any negative id, a charge, flash or fly skill already marked successful keeps
        // running, and the method returns before the callbacks fire.
        if (skillId < 0)
        {
            if (isSkillCharge() || isSkillFlash() || isSkillFly())
            {
                if (_curSkill.isSuccess)
                {
                    return;
                }
            }
        }

        // The ids -1, -2 and -3 act as wildcards, and any other value is compared with the current
        // SkillID. Example: -2 while a non-normal skill runs cancels nothing.
        if (skillId == -1)
        {
            // 取消所有非普通攻击技能
            if (!Singleton<SkillModule>.Instance.IsNormalAttackSkillId(_curSkill.skillMeta.SkillID))
            {
                _curSkill.CancelSkill();
            }
        }
        else if (skillId == -2)
        {
            // 取消所有普通攻击技能
            if (Singleton<SkillModule>.Instance.IsNormalAttackSkillId(_curSkill.skillMeta.SkillID))
            {
                _curSkill.CancelSkill();
            }
        }
        else if (skillId == -3)
        {
            // 取消所有技能
            _curSkill.CancelSkill();
        }
        else if (_curSkill.skillMeta.SkillID == skillId)
        {
            _curSkill.CancelSkill();
        }
        // Runs even when nothing matched, so pending callbacks fire on any cancel request that got
        // past the checks above.
        OnFinishOrCancelCall();
    }

    public void OnFinish(SkillBase skillBase)
    {
        if (!isEnable)
            return;
        // The skill kinds are read before isEnable is cleared, because the isSkill checks return
        // false once it is false.
        var isCharge = isSkillCharge();
        var isFlash = isSkillFlash();
        var isFly = isSkillFly();
        isEnable = false;
        _agent.GetComponent<ComAction>(false)?.StopActionByPriority(EnumActionType.Skill);
        // For other entities and for record playback, a skill that is not charge, flash or fly and
        // has a non-negative index reports the end of OBJ_ATTACK to ComProtoHandler.
        if (!_agent.isHero || DeveloperMode.isPlayingRecord)
        {
            if (!isCharge && !isFlash && !isFly && skillBase.SkillIndex >= 0)
            {
                _agent.GetComponent<ComProtoHandler>().HandleProtoEnd(ServerCmdDef.OBJ_ATTACK);
            }
        }

        OnFinishOrCancelCall();
    }

    //当前技能状态是否为飞行状态
    public bool isSkillFly()
    {
        return isEnable && _curSkill is SkillWingFly;
    }

    public bool isSkillFlash()
    {
        return isEnable && _curSkill is SkillFlash;
    }

    //当前技能状态是否为冲锋状态
    public bool isSkillCharge()
    {
        return isEnable && (_curSkill is SkillCharge || _curSkill is SkillDragonCharge || _curSkill is SkillJumpBack || _curSkill is SkillWingCharge);
    }

    public bool IsTransfiguration()
    {
        return isEnable && _curSkill is SkillDragonTransfiguration;
    }

    public bool IsDerivant()
    {
        return isEnable && _curSkill.skillMeta.SpecialType == EnumSkillSpecialType.Derivant;
    }

    /// <summary>
    /// IsNormalAttack and the phase queries below do not test isEnable and read _curSkill directly,
    /// so they need StartSkill to have run at least once.
    /// </summary>
    public bool IsNormalAttack()
    {
        return Singleton<SkillModule>.Instance.IsNormalAttackSkillId(_curSkill.skillMeta.SkillID);
    }

    public bool IsStart()
    {
        return _curSkill.IsStart();
    }

    public bool IsCasting()
    {
        return _curSkill.IsCasting();
    }

    public bool IsRelease()
    {
        return _curSkill.IsRelease();
    }

    public bool IsAfterRelease()
    {
        return _curSkill.IsAfterRelease();
    }

    public bool IsFinish()
    {
        return _curSkill.IsFinish();
    }

    /// <summary>
    /// The finished skill stays in _curSkill, so these getters still report its values afterwards;
    /// before any start they give null or 0.
    /// </summary>
    public SkillMeta GetSkillMeta()
    {
        SkillMeta skillMeta = null;
        if (_curSkill != null)
        {
            skillMeta = _curSkill.skillMeta;
        }

        return skillMeta;
    }

    public int GetSkillIndex()
    {
        if (_curSkill != null)
        {
            return _curSkill.SkillIndex;
        }

        return 0;
    }

    public int GetSkillHitIndex()
    {
        if (_curSkill != null)
        {
            return _curSkill.SkillHitIndex;
        }

        return 0;
    }

    public void SetSuccess(int skillIndex)
    {
        if(_curSkill!=null)
            _curSkill.SetSuccess(skillIndex);
    }
    

    /// <summary>
    /// With no skill running, the entity jumps to the server position; during another kind of skill
    /// the call is ignored.
    /// </summary>
    public void Fly(Vector3 targetPos)
    {
        if (!isEnable)
        {
            _agent.SetServerPos(targetPos, true);
            return;
        }
            
        if (isSkillFly() && _curSkill is SkillWingFly)
        {
            (_curSkill as SkillWingFly).Fly(targetPos);
        }
    }

    public void Flash(Vector3 targetPos)
    {
        if (!isEnable)
        {
            _agent.SetServerPos(targetPos, true);
            return;
        }
            
        if (isSkillFlash() && _curSkill is SkillFlash)
        {
            (_curSkill as SkillFlash).Flash(targetPos);
        }
    }

    /// <summary>
    /// Dispatches on the concrete skill type; the jump-back skill receives the position through
    /// JumpBack.
    /// </summary>
    public void Charge(Vector3 targetPos)
    {
        if (!isEnable)
        {
            _agent.SetServerPos(targetPos, true);
            return;
        }
        if (isSkillCharge())
        {
            if (_curSkill is SkillCharge)
                (_curSkill as SkillCharge).Charge(targetPos);
            else if (_curSkill is SkillDragonCharge)
                (_curSkill as SkillDragonCharge).Charge(targetPos);
            else if (_curSkill is SkillJumpBack)
                (_curSkill as SkillJumpBack).JumpBack(targetPos);
            else if (_curSkill is SkillWingCharge)
                (_curSkill as SkillWingCharge).Charge(targetPos);
        }
    }

    /// <summary>
    /// Only a wing charge skill handles this position.
    /// </summary>
    public void Down(Vector3 targetPos)
    {
        if (!isEnable)
        {
            _agent.SetServerPos(targetPos, true);
            return;
        }
            
        if (isSkillCharge() && _curSkill is SkillWingCharge)
        {
            (_curSkill as SkillWingCharge).Down(targetPos);
        }
    }

    public void Transfiguration()
    {
        if (!isEnable)return;
        if (IsTransfiguration() && _curSkill is SkillDragonTransfiguration)
        {
            (_curSkill as SkillDragonTransfiguration).Transfiguration();
        }
    }

    /// <summary>
    /// False whenever no skill is running; otherwise the current skill decides.
    /// </summary>
    public bool isForbidMove()
    {
        if (!isEnable)
            return false;
        return _curSkill.isForbidMove();
    }

    /// <summary>
    /// While a skill runs, every hurt, cached or not, goes to that skill. With none running, a
    /// cached hurt is logged and dropped. A live hurt goes to CharModule for the hero, as a bullet
    /// or normal hurt, and to the entity's ComProtoHandler otherwise.
    /// </summary>
    public void DoHurt(NetCmd.ObjHurtInfo hurt, bool isBulletHurt, bool isCache = false)
    {
        if (!isEnable)
        {
            if (isCache)
            {
                Logger.LogError("DoHurt cache error");
                return;
            }
                

            if (_agent.isHero)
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
                _agent.GetComponent<ComProtoHandler>().DoHurt(hurt, isBulletHurt);
            }

            return;
        }

        _curSkill.DoHurt(hurt, isBulletHurt, isCache);
    }

    // 冲锋动画事件
    public void HandleAnimEventCharge()
    {
        if (!isEnable)
            return;
        _curSkill.HandleAnimEventCharge();
    }

    //命中动画事件
    public void HandleAnimEventHit()
    {
        if (!isEnable)
            return;

        _curSkill.HandleAnimEventHit();
    }

    /// <summary>
    /// Animation events are dropped when no skill is running.
    /// </summary>
    public void HandleAnimEventJumpBack()
    {
        if (!isEnable)
            return;
        _curSkill.HandleAnimEventJumpBack();
    }

    /// <summary>
    /// Null is ignored; several actions can be queued, and all of them run together on the next
    /// OnFinish or CancelSkill.
    /// </summary>
    public void SetOnFinishOrCancel(Action action)
    {
        if(action == null)return;
        _onFinishOrCancel += action;
    }

    /// <summary>
    /// Clearing after invoking makes each registration fire only once.
    /// </summary>
    private void OnFinishOrCancelCall()
    {
        _onFinishOrCancel?.Invoke();
        _onFinishOrCancel = null;
    }

    public override void OnDestroy()
    {
        _curSkill?.OnDestroy();
        _curSkill = null;
        _targetAgent = null;
        base.OnDestroy();
    }

    /// <summary>
    /// Only error code 36 is handled. If the stored target is still known to CharManager and is a
    /// monster, its status property is set to Die and its ComDie runs Die. Without a stored target,
    /// nothing happens.
    /// </summary>
    public void OnRetError(int errorCode)
    {
        if (_targetAgent == null)
            return;

        if (errorCode == 36)
        {
            Entity entity = MonoSingleton<CharManager>.Instance.GetAgentByObjId(_targetAgent.objId);
            if (entity == null || entity.objType != ObjType.Monster)
                return;
            entity.GetComponent<ComProperty>(false)?.propertyData
                ?.SetIntValue(PropCode.Attr_Status, (int)ObjStatus.Die);
            entity.GetComponent<ComDie>(false)?.Die();
        }
    }
}
