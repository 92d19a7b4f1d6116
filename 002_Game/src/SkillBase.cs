/*
 * Drives one skill of an entity through its phases: Start, casting, release, after-release and
 * finish. OnUpdate advances it each frame, and so do callbacks from the action component and hit
 * animation events. Start resets the per-cast state and, for the hero, sends the attack. OnCasting
 * and OnRelease play the skill action, and the action callback switches the skill to Releasing
 * with the animation length. Damage packets from the server come in through DoHurt and are either
 * applied at once or held in per-segment queues until HandleAnimEventHit or a bullet reaches that
 * segment. OnFinish and OnDestroy flush whatever is still queued.
 */
using FairyGUI;
using LitJson;
using Newtonsoft.Json;
using Proto;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillBase
{
    /// <summary>
    /// Current phase. None means idle, and OnUpdate does nothing until Start sets it to Start
    /// again.
    /// </summary>
    protected EnumSkillStep _step;
    protected SkillMeta _meta;
    protected Entity _owner;
    protected Entity _target;
    protected Vector3 _targetPos;
    protected int _skillIndex;
    /// <summary>
    /// Time.time when the current phase began: set on entering Casting, then set again when the
    /// action callback moves the skill to Releasing.
    /// </summary>
    protected float _startTime;
    /// <summary>
    /// Animation length reported by the action callback. OnRelease sets it to float.MaxValue first,
    /// so a Releasing deadline cannot pass before the real length is known.
    /// </summary>
    protected float _aniTime;
    /// <summary>
    /// Number of hit animation events since Start. It is compared with the HurtSegmentIdx of server
    /// packets to decide whether their damage may be shown yet.
    /// </summary>
    protected int _skillHitIndex;
    protected float _speedRate;
    protected ComAction _comAction;
    /// <summary>
    /// Bullet effect currently flying for the latest hit, or null. The bullet's own callback clears
    /// it when it lands.
    /// </summary>
    protected EffectBullet _effBullet;
    protected bool _isForbidMove;
    /// <summary>
    /// Set once the latest hit has landed, either directly or through the bullet callback. After
    /// that, bullet damage for this cast is applied without queuing.
    /// </summary>
    protected bool _isHit;
    protected bool _isPlaySound;
    /// <summary>
    /// Hero only: lets Releasing put off OnAfterRelease by one update when the animation still has
    /// more events than the hits counted so far.
    /// </summary>
    protected bool _isAniWaitForEndOfFrame;
    protected EnumWeaponType _curWeaponType;
    /// <summary>
    /// Frame deadline, set in the constructor to 300 frames later. Start does not move it, and
    /// IsOverFrame compares against it.
    /// </summary>
    private int _overFrame;

    public int SkillIndex { get { return _skillIndex; } }
    public int SkillHitIndex { get { return _skillHitIndex; } }

    public SkillMeta skillMeta { get { return _meta; } }

    /// <summary>
    /// Effects started from ReleaseEffs, kept so that CancelSkill and subclasses can destroy them
    /// early.
    /// </summary>
    protected List<EffectBase> _listEffRelease = new List<EffectBase>();

    /// <summary>
    /// The weapon type comes from the skill module for the hero and from the player property data
    /// for other entities that have ComPlayer. Entities without ComPlayer keep the enum default.
    /// </summary>
    public SkillBase(Entity agent, SkillMeta meta)
    {
        _owner = agent;
        _meta = meta;

        if (agent.isHero)
        {
            _curWeaponType = Singleton<SkillModule>.Instance.CurWeaponType;
        }
        else
        {
            if(agent.GetComponent<ComPlayer>(false) != null)
            {
                var prop = agent.GetComponent<ComPlayer>(true).comProp.propertyData as PlayerPropertyData;
                if (prop != null)
                {
                    _curWeaponType = prop.GetWeaponType();
                }

                if(_meta.Type == EnumSkillType.Player)
                {
                    var playerSkillMeta = _meta as SkillPlayerMeta;
                    // A Player skill with a non-empty WeaponType list falls back to the first
                    // entry when the current weapon is not in the list, e.g. list [B, C] with
                    // weapon A gives B.
                    if(playerSkillMeta.WeaponType.Count > 0 && !playerSkillMeta.WeaponType.Contains(_curWeaponType))
                    {
                        _curWeaponType = playerSkillMeta.WeaponType[0];
                    }
                }
            }
        }

        // Timeout counted in frames from creation. At 60 frames per second, 300 frames is about
        // five seconds.
        _overFrame = Time.frameCount + 300;

        // Called after _owner and _meta are set, so overrides can read them. A subclass
        // constructor body runs only after this returns.
        OnInit();
    }

    public virtual void OnInit()
    {
        _comAction = _owner.GetComponent<ComAction>(false);
    }

    /// <summary>
    /// Advances only the time-driven phases: Casting ends after CastingTime, and Releasing ends
    /// after the animation length plus Backswing. Other calls move the skill out of the Start and
    /// AfterRelease phases.
    /// </summary>
    public virtual void OnUpdate(float deltaTime)
    {
        if (_step == EnumSkillStep.None)
        {
            return;
        }
        // A skill still active past the frame deadline is finished as a cancel, which still
        // flushes its queued damage.
        if (IsOverFrame())
        {
            OnFinish(true);
            return;
        }


        if (_step == EnumSkillStep.Casting)
        {
            // E.g. a cast that began at 10.0 with CastingTime 0.5 releases on the first update
            // after 10.5.
            if (Time.time > _startTime + _meta.CastingTime)
            {
                OnRelease();
            }
        }
        else if (_step == EnumSkillStep.Releasing)
        {
            if (Time.time > _startTime + _aniTime + _meta.Backswing)
            {
                // If the hero animation has more events than the hits counted so far, the flag is
                // cleared and one update is skipped. The next update past the deadline then calls
                // OnAfterRelease regardless, e.g. 3 events with 2 hits waits one update.
                if (_owner.isHero && _isAniWaitForEndOfFrame)
                {
                    var animId = ((ComActionPlayer)_comAction).GetAnimIdByActionType(EnumActionType.Skill,skillMeta.SkillID, 1, _curWeaponType);
                    int isAniEnd = _owner.GetComponent<ComActionPlayer>(false).GetAnimEventLengthByAnimId(animId);

                    if(isAniEnd > _skillHitIndex)
                    {
                        _isAniWaitForEndOfFrame = false;
                        return;
                    }
                }
                
                OnAfterRelease();
            }
        }
    }

    public void PlaySkillStartEffect()
    {
        // Goes through PlayEff, so the effect's configured type decides where it appears.
        int effectId = 1000;
        PlayEff(effectId);
    }
    protected virtual WrapMode GetWrapMode()
    {
        return WrapMode.Once;
    }

    // 技能是否成功放出
    protected bool _isSuccess;
    public bool isSuccess { get { return _isSuccess; } }
    // 设置技能成功放出
    public void SetSuccess(int skillIndex)
    {
        if (_skillIndex == skillIndex)
            _isSuccess = true;
    }

    /// <summary>
    /// Phases in the order a cast moves through them. OnReset returns the skill to None.
    /// </summary>
    protected enum EnumSkillStep
    {
        None,
        Start,
        Casting,
        Releasing,
        AfterRelease,
        Finish,
    }

    /// <summary>
    /// Resets the per-cast flags and faces the target (Target skills, when a target is given) or
    /// the ground point. SendAttack runs before OnCasting so that the hero's _skillIndex already
    /// holds the protocol index. If SendAttack finishes the skill, OnReset leaves the step at None
    /// and OnCasting returns without doing anything.
    /// </summary>
    public virtual void Start(Vector3 targetPos, Entity target, int skillIndex, float speedRate)
    {
        _target = target;
        _targetPos = targetPos;
        _skillIndex = skillIndex;
        _speedRate = speedRate;

        _skillHitIndex = 0;
        _step = EnumSkillStep.Start;
        _isForbidMove = false;
        _isHit = false;
        _isPlaySound = false;
        _isAniWaitForEndOfFrame = true;
        if (_meta.SelectType == SkillSelectType.Target)
        {
            if (_target != null)
            {
                _owner.GetComponent<ComTweenDir>(true).TurnToLookAtPos(_target.GetPos());
            }
        }
        else if (_meta.SelectType == SkillSelectType.Ground)
        {
            _owner.GetComponent<ComTweenDir>(true).TurnToLookAtPos(_targetPos);
        }

        SendAttack(target);

        OnCasting();
    }

    protected virtual void SendAttack(Entity target)
    {
        // Only the hero sends the request here. The protocol index replaces the caller's
        // skillIndex, and DoHurt and SetSuccess later match against it. The owner's Y angle is
        // rounded to an int.
        if (_owner.isHero)
        {
            //记录主角下的普通技能
            Singleton<SkillModule>.Instance.SetNormalSkill(_meta.SkillID);
            Logger.LogDebug("请求施放主角技能:" + _meta.Name);

            _skillIndex = Singleton<CharModule>.Instance.GetProtoIndex();
            Singleton<CharModule>.Instance.SendAttack(_skillIndex, _meta.SkillID, _targetPos, target != null ? target.objId : 0, (int)Mathf.Round(_owner.GetAngleY()));
        }
    }

    /// <summary>
    /// Only proceeds from the Start phase. With a casting time, movement is locked and the skill
    /// action plays while OnUpdate waits. With a CastingTime of zero or below, it releases within
    /// the same call.
    /// </summary>
    public virtual void OnCasting()
    {
        if (_step != EnumSkillStep.Start)
        { 
            return;
        }
        if (IsCheckCancelByEntityInitUnFinish())
        {
            return;
        }

        _step = EnumSkillStep.Casting;
        _startTime = Time.time;

        if (_meta.CastingTime > 0)
        {
            _isForbidMove = true;

            if (_meta.SelectType == SkillSelectType.Target ||
                _meta.SelectType == SkillSelectType.Ground)
            {
                _owner.GetComponent<ComTweenDir>(true).TurnToLookAtPos(_targetPos);
            }

            var isNormalSkill = Singleton<SkillModule>.Instance.IsNormalAttackSkillId(_meta.SkillID);
            // Attack-speed scaling of the action applies only to normal attack skills.
            _comAction.PlayActionByPriority(EnumActionType.Skill, GetWrapMode(), false, 1, _speedRate, changeSpeedByAspd: isNormalSkill);

            PlayCastingEffAudio();
        }
        else
        {
            OnRelease();
        }
    }

    public virtual void PlayCastingEffAudio()
    {

    }
    /// <summary>
    /// Plays one configured effect according to the kind stored in EffectDB: on the target point,
    /// as a bullet toward the target entity or point, on or at the target, or on or at the owner.
    /// When nothing can be played, the callback runs at once and null is returned. This covers an
    /// id of zero or below, no config, a bullet speed of zero or below, and an owner or target that
    /// is missing, not initialised or hidden. Callers waiting on the callback, such as the bullet
    /// hit in HandleAnimEventHit, can therefore still go on.
    /// </summary>
    public virtual EffectBase PlayEff(int effectId, System.Action callback = null)
    {
        if (effectId <= 0)
        {
            callback?.Invoke();
            return null;
        }

        var meta = Singleton<DaoManager>.Instance.Query(DBName.EffectDB, effectId, true) as EffectMeta;
        if (meta == null)
        {
            callback?.Invoke();
            return null;
        }

        EffectBase effectBase = null;

        if (meta.Type == EnumEffectType.OnPosition)
        {
            effectBase = Singleton<EffectManager>.Instance.PlayEffectOnPos(meta, _targetPos, _owner, callback);
        }
        else if (meta.Type == EnumEffectType.BulletToRole)
        {
            if (_meta.BulletSpeed <= 0)
            {
                Logger.LogError(string.Format("技能子弹速度配置错误, id = {0}", _meta.SkillID));
                callback?.Invoke();
                return null;
            }

            // The bullet carries the skill id, cast index and current hit index, so its damage can
            // be matched to this cast and segment.
            effectBase = Singleton<EffectManager>.Instance.PlayEffectBullet(_meta.SkillID, _skillIndex, _skillHitIndex, meta, _owner, EnumBulletTargetType.Role, _target, _targetPos, _meta.BulletSpeed, _curWeaponType, callback);
        }
        else if (meta.Type == EnumEffectType.BulletToPos)
        {
            if (_meta.BulletSpeed <= 0)
            {
                Logger.LogError(string.Format("技能子弹速度配置错误, id = {0}", _meta.SkillID));
                callback?.Invoke();
                return null;
            }

            effectBase = Singleton<EffectManager>.Instance.PlayEffectBullet(_meta.SkillID, _skillIndex, _skillHitIndex, meta, _owner, EnumBulletTargetType.Pos, _target, _targetPos, _meta.BulletSpeed, _curWeaponType, callback);
        }
        else if (meta.Type == EnumEffectType.OnTarget)
        {
            if (_target == null || !_target.isInitFinish || _target.IsHide())
            {
                callback?.Invoke();
                return null;
            }

            effectBase = Singleton<EffectManager>.Instance.PlayEffectOnChar(meta, _target, callback);
        }
        else if (meta.Type == EnumEffectType.OnOwner)
        {
            if (!_owner.isInitFinish || _owner.IsHide())
            {
                callback?.Invoke();
                return null;
            }

            effectBase = Singleton<EffectManager>.Instance.PlayEffectOnChar(meta, _owner, callback);
        }
        else if (meta.Type == EnumEffectType.OnTargetPos)
        {
            if (_target == null || !_target.isInitFinish || _target.IsHide())
            {
                callback?.Invoke();
                return null;
            }

            effectBase = Singleton<EffectManager>.Instance.PlayEffectOnPos(meta, _target.GetPos(), _owner, callback);
        }
        else if (meta.Type == EnumEffectType.OnOwnerPos)
        {
            if (_owner == null || !_owner.isInitFinish || _owner.IsHide())
            {
                callback?.Invoke();
                return null;
            }

            effectBase = Singleton<EffectManager>.Instance.PlayEffectOnPos(meta, _owner.GetPos(), _owner, callback);
        }
        else if (meta.Type == EnumEffectType.OnAppr)
        {
            Logger.LogError(string.Format("技能不能创建绑定在外观部位上的特效"));
            return null;
        }

        return effectBase;
    }

    /// <summary>
    /// Only proceeds from the Casting phase. The step stays Casting until the action callback
    /// reports the animation length, and only then does it switch to Releasing with a fresh start
    /// time. The hero picks the animation by skill and weapon type, while others use the configured
    /// name and speed scaled by _speedRate.
    /// </summary>
    public virtual void OnRelease()
    {
        if(_step != EnumSkillStep.Casting)
        {
            return;
        }
        if (IsCheckCancelByEntityInitUnFinish())
        {
            return;
        }
        _isForbidMove = true;
        bool isNormalAttack = Singleton<SkillModule>.Instance.IsNormalAttackSkillId(_meta.SkillID);
        if (_owner.isHero)
        {
            _aniTime = float.MaxValue;

            var animId = ((ComActionPlayer)_comAction).GetAnimIdByActionType(EnumActionType.Skill,skillMeta.SkillID, 1, _curWeaponType);
            _comAction.PlayActionByPriority(EnumActionType.Skill, GetWrapMode(), false, 1, _speedRate,animId, changeSpeedByAspd:isNormalAttack, callback: time =>
            {
                _step = EnumSkillStep.Releasing;
                _startTime = Time.time;
                _aniTime = time;
            });
        }
        else
        {
            _aniTime = float.MaxValue;
            _comAction.PlayActionByPriority(EnumActionType.Skill,GetWrapMode(), false, 1, _meta.AnimationSpeed * _speedRate, skillAnimName: _meta.AnimationName, callback: time =>
            {
                _step = EnumSkillStep.Releasing;
                _startTime = Time.time;
                _aniTime = time;
            }, changeSpeedByAspd: isNormalAttack);

        }

        PlayReleaseEffAudio();
    }

    public virtual void PlayReleaseEffAudio()
    {
        // OnUpdate can call OnRelease again while the step is still Casting, so this flag limits
        // sound and release effects to one play per Start.
        if (_isPlaySound)
            return;

        _isPlaySound = true;

        for (int i = 0; i < skillMeta.ListReleaseAudioInfo.Count; i++)
        {
            MonoSingleton<AudioManager>.Instance.Play3DSound(skillMeta.ListReleaseAudioInfo[i].path, skillMeta.ListReleaseAudioInfo[i].delay, true, false, true, _owner.GetPos());
        }

        // Effects that could not be played come back as null and are not kept.
        _listEffRelease.Clear();
        EffectBase effect = null;
        for (int i = 0, cnt = _meta.ReleaseEffs.Count; i < cnt; i++)
        {
            effect = PlayEff(_meta.ReleaseEffs[i]);
            if (effect != null)
            {
                _listEffRelease.Add(effect);
            }
        }
    }

    // 播放技能伤害攻击的声音
    public void PlayNormalAttackAudio(Entity attacker, bool isCritical)
    {
        var data = new GameData();
        data["job"] = (int)attacker.GetComponent<ComChar>(true).GetJob(true);
        data["type"] = isCritical ? 12 : 1; // 伤害声音 , 12 是暴击声音

        // When no sound row matches the job and type, no sound plays.
        var soundMeta = Singleton<DaoManager>.Instance.Query(DBName.SoundPlayerDB, data) as SoundPlayerMeta;
        if (soundMeta != null)
            MonoSingleton<AudioManager>.Instance.Play3DSound(soundMeta.Sound, 0, true, false, true, attacker.GetPos());
}

    /// <summary>
    /// Base skills finish straight after release; SkillCharge overrides this step to move first.
    /// </summary>
    public virtual void OnAfterRelease()
    {
        if (IsCheckCancelByEntityInitUnFinish())
        {
            return;
        }
        _step = EnumSkillStep.AfterRelease;
        OnFinish();
    }

    /// <summary>
    /// Decides whether a server damage packet can be shown now or must wait for its hit. Packets of
    /// another skill or cast are passed straight on. Packets of this cast are queued by
    /// HurtSegmentIdx until the matching hit or bullet has happened.
    /// </summary>
    public virtual void DoHurt(NetCmd.ObjHurtInfo hurt, bool isBulletHurt, bool isCache)
    {
        if (isCache && UnityEngine.Application.isEditor)
        {
            if (hurt.IsDead == 1)
            {
                Logger.LogDebugColor($"执行缓存的死亡Hurt包 hurt.HpMp.ObjID:{hurt.HpMp.ObjID} hurt.HpMp.AttackIndex:{hurt.HpMp.AttackIndex}", "#00ffff");
            }
            else
            {
                Logger.LogDebugColor($"执行缓存的Hurt包 hurt.HpMp.ObjID:{hurt.HpMp.ObjID} hurt.HpMp.AttackIndex:{hurt.HpMp.AttackIndex}", "#00ffff");
            }
        }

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
            return;
        }
        else
        {
            if (isBulletHurt)
            {
                // Once the hit has landed, bullet damage goes through the plain DoHurt path.
                if (_isHit)
                {
                    Singleton<CharModule>.Instance.DoHurt(hurt);
                }
                else
                {
                    // With no bullet and no landed hit, the packet waits. With a bullet in flight,
                    // segments up to the bullet's hit index go on as bullet damage and later ones
                    // wait.
                    if (_effBullet == null)
                    {
                        HurtEnqueue(hurt);
                    }
                    else if (hurt.HpMp.HurtSegmentIdx <= _effBullet.skillHitIndex)
                    {
                        Singleton<CharModule>.Instance.DoBulletHurt(hurt);
                    }
                    else
                    {
                        HurtEnqueue(hurt);
                    }
                }
            }
            else
            {
                // Example: after one hit event _skillHitIndex is 1, so segment 1 applies now and
                // segment 2 waits for the next hit.
                if (_skillHitIndex >= hurt.HpMp.HurtSegmentIdx)
                {
                    Singleton<CharModule>.Instance.DoHurt(hurt);
                }
                else
                {
                    HurtEnqueue(hurt);
                }
            }
        }

        // 播放普通攻击声音 (暂定为普通攻击或者普通战法才播放)
        if (Singleton<SkillModule>.Instance.IsNormalAttackSkillId(_meta.SkillID))
        {
            // Reached only for packets of this cast, since other packets return above. The
            // attacker is looked up by the packet's attacker id.
            var attacker = MonoSingleton<CharManager>.Instance.GetAgentByObjId(hurt.HpMp.AttackerID);
            var isCritical = hurt.HpMp.Flag == ((int)(EnumHurtFlag.Critical));
            PlayNormalAttackAudio(attacker, isCritical);
        }
    }

    public virtual void HandleAnimEventCharge()
    {

    }

    public virtual void HandleAnimEventJumpBack()
    {

    }

    /// <summary>
    /// Called for each hit animation event. The hit count indexes BulletEff starting from 1, so the
    /// first hit plays BulletEff[0] and hits beyond the list play no bullet. Queued damage for this
    /// segment is handed to the bullet to apply on arrival, or applied at once when no bullet
    /// object came back.
    /// </summary>
    public void HandleAnimEventHit()
    {
        _skillHitIndex++;

        if (_meta.BulletEff.Count > 0)
        {
            if (_skillHitIndex <= _meta.BulletEff.Count)
            {
                // The callback clears the bullet and marks the hit as landed. PlayEff also runs it
                // at once when nothing is played, in which case the assignment leaves _effBullet
                // null.
                _effBullet = PlayEff(_meta.BulletEff[_skillHitIndex - 1], () => { _effBullet = null; _isHit = true; }) as EffectBullet;
                var hurt = GetHurt(_skillHitIndex);
                if (hurt != null)
                {
                    if (_effBullet != null)
                    {
                        _effBullet.SetHurt(hurt);
                    }
                    else
                    {
                        while (hurt.Count > 0)
                        {
                            Singleton<CharModule>.Instance.DoHurt(hurt.Dequeue());
                        }
                    }
                }
            }
        }
        else
        {
            // Without bullets, the hit lands on the animation event itself.
            _isHit = true;

            var hurt = GetHurt(_skillHitIndex);
            if (hurt != null)
            {
                while (hurt.Count > 0)
                {
                    Singleton<CharModule>.Instance.DoHurt(hurt.Dequeue());
                }
            }
        }
    }

    /// <summary>
    /// Stops turning, destroys the release effects and hands the skill back to ComSkill. The hero's
    /// animation end time is recorded only if the server confirmed the cast.
    /// </summary>
    public virtual void CancelSkill()
    {
        var tweenDir = _owner.GetComponent<ComTweenDir>(false);
        tweenDir?.CancelTurn();

        for (int i = 0, cnt = _listEffRelease.Count; i < cnt; i++)
        {
            _listEffRelease[i].OnDestroy();
        }
        _listEffRelease.Clear();

        if(_isSuccess && _owner.isHero)
        {
            Singleton<SkillModule>.Instance.SetSkillAniEndTime(skillMeta.SkillID, Singleton<TimeManager>.Instance.ServerTimeSecDouble);
        }

        var comSkill = _owner.GetComponent<ComSkill>(false);
        comSkill?.OnFinish(this);
    }

    /// <summary>
    /// Ends the cast: any damage still queued is flushed, the hero's animation end time is stored,
    /// ComSkill is told, and then the state is reset. Setting _isHit first means bullet packets
    /// that arrive later are applied directly instead of being queued again.
    /// </summary>
    public virtual void OnFinish(bool isCancel = false)
    {
        _step = EnumSkillStep.Finish;

        if (!IsAllHurt())
        {
            _isHit = true;

            // On a normal finish of a non-charge hero skill, the action config is looked up only
            // to log an error when it is missing. The damage is flushed either way.
            if (!isCancel &&
                _owner.isHero &&
                _meta.SpecialType != EnumSkillSpecialType.Charge &&
                _meta.SpecialType != EnumSkillSpecialType.DragonCharge)
            {
                if (_meta.Type != EnumSkillType.Player || ((SkillPlayerMeta)_meta).WingSubType != EnumSkillSpecialWingSubType.Charge)
                {
                    long animId = _owner.GetComponent<ComActionPlayer>(false).GetAnimIdByActionType(EnumActionType.Skill, _meta.SkillID, 1, _curWeaponType);
                    int actionType;
                    // Action variant: dragon form uses the dragon set, otherwise the character's
                    // sex decides. A dragon player skill forces the dragon set.
                    if (_owner.GetComponent<ComPlayer>(true).GetJob(false) == EnumJob.ChangeToDragon)
                    {
                        actionType = (int)EnumActionShowType.Dragon;
                    }
                    else
                    {
                       
                        actionType = (int)_owner.GetComponent<ComPlayer>(true).comProp.propertyData.GetSex();
                    }

                    if (_meta.Type == EnumSkillType.Player && ((SkillPlayerMeta)_meta).IsDragonSkill() && actionType != (int)EnumActionShowType.Dragon)
                    {
                        actionType = (int)EnumActionShowType.Dragon;
                    }

                    var id = ActionDao.ConvertId((int)animId, actionType);
                    var actionMeta = Singleton<DaoManager>.Instance.Query(DBName.ActionDB, id, true) as ActionMeta;
                    if (actionMeta == null)
                    {
                        Logger.LogError(string.Format("技能({0})动作配置不存在", id));
                    }
                }
            }
            DoAllHurt();
        }

        if (_owner.isHero)
        {
            Singleton<SkillModule>.Instance.SetSkillAniEndTime(skillMeta.SkillID, Singleton<TimeManager>.Instance.ServerTimeSecDouble);
        }

        _owner.GetComponent<ComSkill>(true).OnFinish(this);
        OnReset();
    }

    /// <summary>
    /// Returns to None so that OnUpdate idles. The cast index, hit count and hurt queues are left
    /// as they are; Start resets the hit count.
    /// </summary>
    public virtual void OnReset()
    {
        _target = null;
        _step = EnumSkillStep.None;
        _listEffRelease.Clear();
        _effBullet = null;
        _isForbidMove = false;
        //ani end flag
        _isAniWaitForEndOfFrame = true;
    }

    public bool isForbidMove()
    {
        return _isForbidMove;
    }

    public virtual void OnDestroy()
    {
        // Flushes queued damage on destroy unless a scene load is in progress.
        if(!MonoSingleton<LoadSceneManager>.Instance.isLoading)
        {
            DoAllHurt();
        }
    }

    /// <summary>
    /// Damage packets waiting for their hit, keyed by HurtSegmentIdx. Each queue is created on
    /// first use and drained by GetHurt callers, OnFinish or OnDestroy.
    /// </summary>
    protected Dictionary<int, Queue<NetCmd.ObjHurtInfo>> _queueHurtDic = new Dictionary<int, Queue<NetCmd.ObjHurtInfo>>();

    /// <summary>
    /// True when every queue is empty, including when no queue exists yet.
    /// </summary>
    protected bool IsAllHurt()
    {
        foreach (var kvp in _queueHurtDic)
        {
            if (kvp.Value.Count > 0)
            {
                return false;
            }
        }

        return true;
    }

    protected void DoAllHurt()
    {
        foreach (var kvp in _queueHurtDic)
        {
            var queue = kvp.Value;
            while (queue.Count > 0)
            {
                var info = queue.Dequeue();
                Singleton<CharModule>.Instance.DoHurt(info);
            }
        }
    }

    protected void HurtEnqueue(NetCmd.ObjHurtInfo hurt)
    {
        var index = hurt.HpMp.HurtSegmentIdx;
        Queue<NetCmd.ObjHurtInfo> queueHurt;
        if (!_queueHurtDic.TryGetValue(index, out queueHurt))
        {
            queueHurt = new Queue<NetCmd.ObjHurtInfo>();
            _queueHurtDic.Add(index, queueHurt);
        }

        queueHurt.Enqueue(hurt);
    }

    /// <summary>
    /// Returns the live queue for a segment, so a caller that dequeues empties it for everyone.
    /// Indexes below 1 read segment 1, e.g. a hit count of 0 reads segment 1. Returns null when
    /// nothing was queued for that segment.
    /// </summary>
    protected Queue<NetCmd.ObjHurtInfo> GetHurt(int hurtIndex)
    {
        hurtIndex = Mathf.Max(1, hurtIndex);

        Queue<NetCmd.ObjHurtInfo> queueHurt;
        if (_queueHurtDic.TryGetValue(hurtIndex, out queueHurt))
        {
            return queueHurt;
        }

        return null;
    }

    public bool IsStart()
    {
        return _step == EnumSkillStep.Start;
    }

    public bool IsCasting()
    {
        return _step == EnumSkillStep.Casting;
    }

    public bool IsRelease()
    {
        return _step == EnumSkillStep.Releasing;
    }

    public bool IsAfterRelease()
    {
        return _step == EnumSkillStep.AfterRelease;
    }

    public bool IsFinish()
    {
        return _step == EnumSkillStep.Finish;
    }

    /// <summary>
    /// False when the owner has no ComChar.
    /// </summary>
    protected bool IsDead()
    {
        var charObj = _owner.GetComponent<ComChar>(false);
        if (charObj == null)
        {
            return false;
        }
        return charObj.IsDead();
    }

    protected bool IsOverFrame()
    {
        bool ret = Time.frameCount > _overFrame;
        if (ret)
        {
            Logger.LogDebug("技能释放超时，打断释放");
        }
        return ret;
    }

    /// <summary>
    /// Cancels the skill and returns true only when the AI manager is in GM mode and the owner is
    /// the hero. Callers stop advancing the phase when it returns true.
    /// </summary>
    public bool IsCheckCancelByEntityInitUnFinish()
    {
        bool isCancel = false;
        if (MonoSingleton<AIManager>.Instance.IsGMMod && _owner.isHero)
        {
            isCancel = true;
        }

        if (isCancel)
        {
            CancelSkill();
        }
        return isCancel;
    }
}
