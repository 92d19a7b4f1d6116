/*
 * Drives the animation of a player, NPC or mount across all of its appearance parts (body, weapon,
 * wings, riding parts and so on), each of which has its own Animator. Non-skill requests are
 * turned into a numeric animation id by GetAnimIdByActionType and are mostly parked in
 * _readyActionInfo, which OnUpdate plays on the next frame; damage and mount actions play at once.
 * PlayAction resolves speed, effects, audio and the completion callback, then PlayAnim pushes the
 * state into every eligible Animator. Damage plays on Animator layer 1 as an overlay; everything
 * else plays on layer 0. One-shot clips arm a timer that chains to a looping step or stops the
 * action when the clip ends.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Random = UnityEngine.Random;

public class ComActionPlayer : ComAction
{
    /// <summary>
    /// Appearance parts of the agent, refreshed by UpdateAnim. Index 0 is the part whose Animator
    /// is used to look up clip lengths.
    /// </summary>
    private List<ApprInfo> _listApprInfo = new List<ApprInfo>();
    /// <summary>
    /// Name of the last layer-0 state played. It decides whether the next play restarts, snaps or
    /// cross-fades, and whether the weapon is rebound.
    /// </summary>
    private string _curStateName = string.Empty;
    /// <summary>
    /// The part whose Animator state SyncAnim copies to late-loaded parts.
    /// </summary>
    private ApprInfo _apprInfoWeaponExHand;
    private ApprInfo _apprInfoDragonClaw;
    private ApprInfo _apprInfoStar;
    /// <summary>
    /// Damage action currently shown on Animator layer 1, or null when the overlay is off.
    /// </summary>
    private ActionInfo _curActionInfoLayer1;
    /// <summary>
    /// Action waiting to be played on the next OnUpdate. Replacing it recycles the previous one.
    /// </summary>
    private ActionInfo _readyActionInfo;
    // 是否是NPC
    private bool _isNpc;
    /// <summary>
    /// Timer for the end of a one-shot layer-0 clip.
    /// </summary>
    private Timer _timer;
    private Timer _timer1; // 受击timer

    public void SetIsNpc()
    {
        _isNpc = true;
    }

    /// <summary>
    /// Re-reads the part list for players, NPCs and mounts; other object types keep the previous
    /// list. The weapon, dragon-claw and star references are cleared and re-picked, so a part type
    /// that is now absent ends up null. If several parts match a type, the last one wins.
    /// </summary>
    public override void UpdateAnim(bool isSync = false)
    {
	    // 更新外形数据
		if (_agent.objType == ObjType.Player)
		{
			_listApprInfo = _agent.GetComponent<ComPlayer>(true).GetApprInfos();
		}
		else if (_agent.objType == ObjType.NPC)
		{
			_listApprInfo = _agent.GetComponent<ComNpc>(true).GetApprInfos();
		}
	    else if(_agent.objType == ObjType.Riding)
	    {
		    _listApprInfo = _agent.GetComponent<ComRiding>(true).GetApprInfos();
	    }
	    _apprInfoWeaponExHand = null;
        _apprInfoDragonClaw = null;
        _apprInfoStar = null;
        for (int i = 0, max = _listApprInfo.Count; i < max; i++)
        {
            if (_listApprInfo[i].IsWeaponExHand())
            {
                _apprInfoWeaponExHand = _listApprInfo[i];
            }
            else if (_listApprInfo[i].IsDragonClaw())
            {
                _apprInfoDragonClaw = _listApprInfo[i];
            }
	        else if(_listApprInfo[i].IsStar())
	        {
				_apprInfoStar = _listApprInfo[i];
			}
        }
	    if (isSync)
	    {
		    SyncAnim();
	    }
    }
    
    /// <summary>
    /// Brings parts that have not played yet in line with the weapon part: same state, same
    /// normalized time and (wings excepted) same speed. Layer 1 is copied only while a damage
    /// overlay is active. Nothing happens without a weapon part.
    /// </summary>
    private void SyncAnim()
    {
	    if (_apprInfoWeaponExHand == null)
	    {
		    return;
	    }
        var stateInfo0 = _apprInfoWeaponExHand.animator.GetCurrentAnimatorStateInfo(0);
        var stateInfo1 = _apprInfoWeaponExHand.animator.GetCurrentAnimatorStateInfo(1);
	    for (int i = 0, max = _listApprInfo.Count; i < max; i++)
	    {
		    if (_listApprInfo[i].isPlayed == false && !_listApprInfo[i].IsWeaponExHand() && _listApprInfo[i].IsNoAction() == false)
		    {
				var animator = _listApprInfo[i].animator;
			    if (animator != null)
			    {
				    if (_listApprInfo[i].apprType != EnumApprType.Wing)
				    {
					    animator.speed = _apprInfoWeaponExHand.animator.speed;
				    }
				    animator.Play(stateInfo0.shortNameHash, 0, stateInfo0.normalizedTime);
				    if (_curActionInfoLayer1 != null)
				    {
					    animator.Play(stateInfo1.shortNameHash, 1, stateInfo1.normalizedTime);
				    }
					_listApprInfo[i].isPlayed = true;
				}
		    }
	    }
    }

    /// <summary>
    /// Waits until the agent has finished initialising. An NPC whose job value is zero or less does
    /// nothing at all. A queued action is played first, then the claw and star parts are
    /// repositioned, and finally the base update runs.
    /// </summary>
    public override void OnUpdate(float deltaTime)
    {
	    if (_agent.isInitFinish == false)
	    {
		    return;
	    }
		if (_isNpc == true && _agent.GetComponent<ComNpc>(false).comProp.propertyData.GetJob(true) <= 0)
		{
			return;
		}
        if (_readyActionInfo != null)
        {
            PlayAction(_readyActionInfo);
            _readyActionInfo = null;
        }

        // 需要每帧同步坐标到龙爪位置上
        if (_apprInfoDragonClaw != null)
        {
            _apprInfoDragonClaw.UpdateDragonClawPos();
        }

	    if (_apprInfoStar != null)
	    {
		    _apprInfoStar.UpdateStarPos();
	    }

	    base.OnUpdate(deltaTime);
    }

    /// <summary>
    /// Skill actions must not come through this path. A Damage request is dropped while a damage
    /// overlay is already showing. Any running or queued skill is cancelled before the new action
    /// replaces it.
    /// </summary>
    protected override void PlayActionByActionType(ActionInfo actionInfo)
    {
        if (actionInfo.actionType == EnumActionType.Skill)
        {
            Logger.LogError("技能不可使用GetActionIdByActionType");
            return;
        }

        if (actionInfo.actionType == EnumActionType.Damage && _curActionInfoLayer1 != null)
        {
            return;
        }

        CancelSkill();
        actionInfo.animId = GetAnimIdByActionType(actionInfo.actionType, 0, actionInfo.step);
        // Mounts and Damage play immediately. Every other action is deferred to the next OnUpdate,
        // so only the last request made within a frame is played.
        if (_agent.objType == ObjType.Riding || actionInfo.actionType == EnumActionType.Damage)
        {
            PlayAction(actionInfo);
            return;
        }
        if (_readyActionInfo != null)
        {
            RecycleActionInfo(_readyActionInfo, _agent);
        }
        _readyActionInfo = actionInfo;
    }

    /// <summary>
    /// 根据actionType得到actionId
    /// </summary>
    /// <param name="actionType"></param>
    /// <param name="skillID"></param>
    /// <param name="step">用于判定动作1和动作2</param>
    public int GetAnimIdByActionType(EnumActionType actionType, int skillID = 0, int step = 1, EnumWeaponType weapon = EnumWeaponType.None)
    {
        // HitBack has no animation of its own and reuses the AtkIdle id.
        if (actionType == EnumActionType.HitBack)
        {
            actionType = EnumActionType.AtkIdle;
        }
        
        int playType;
        // Play type by enum value: 100 or less → 1; 101–999 → 3; exactly 2000 → 4; any other value
        // of 1000 or more → 2.
        if ((int)actionType <= 100)
        {
            playType = 1;
        }
        else if ((int)actionType < 1000)
        {
            playType = 3;
        }
        else if((int)actionType == 2000)
        {
	        playType = 4;
        }
        else
        {
            playType = 2;
        }

        GameData param = new GameData();
        param["skillId"] = skillID;
        param["level"] = 1;
        ComChar comChar = _agent.GetComponent<ComChar>(true);
        // The skill table is queried only for Skill actions; otherwise skillMeta is null and the
        // job-based branches decide the weapon.
        SkillMeta skillMeta = actionType == EnumActionType.Skill ? Singleton<DaoManager>.Instance.Query(DBName.SkillDB, param, true) as SkillMeta : null;
        // Transformation and dragon skills take the first weapon type listed by the skill.
        if (skillMeta != null && skillMeta.Type == EnumSkillType.Player && ((skillMeta as SkillPlayerMeta).IsTransfiguration || (skillMeta as SkillPlayerMeta).IsDragonSkill()))
        {
            weapon = (skillMeta as SkillPlayerMeta).WeaponType[0];
        }
        else if (Constant.TransfigurationWeaponId.TryGetValue(comChar.GetJob(false), out EnumWeaponType weaponJob))
        {
            weapon = weaponJob;
        }
        else if (weapon == EnumWeaponType.None)
        {
            weapon = (EnumWeaponType)((int)comChar.GetJob(true) * 10);
            int weaponId = comChar.comProp.propertyData.GetApprId(EnumApprType.Weapon, out var fashionType, _agent.isTry, false);
            if (weaponId > 0)
            {
                long apprId = AppearanceDao.ConvertId(weaponId, 5);
                AppearanceMeta appearanceMeta = Singleton<DaoManager>.Instance.Query(DBName.AppearanceDB, apprId, true) as AppearanceMeta;
                if (appearanceMeta != null)
                {
                    weapon = appearanceMeta.WeaponType;
                }
            }
        }

        int actionTypeEx;
        if (actionType == EnumActionType.Skill)
        {
            // For skills, the skill id itself fills the five-digit field. GetSkillIdByActionInfo
            // recovers it from the finished id.
            actionTypeEx = skillID;
        }
        else if (_agent.objType == ObjType.Player)
        {
            ComPlayer comPlayer = comChar as ComPlayer;
            ComTrajectory comTrajectory = _agent.type == EnumEntityType.Local ? _agent.GetComponent<ComTrajectory>(false) : null;
            RidingMeta ridingMeta = comPlayer.GetRidingMeta();
            if (ridingMeta != null)
            {
                // Riding offsets the action value by 200 when the mount's RoleRidingAnim is 1, and
                // by 300 otherwise. For example, an action value of 5 becomes 205 or 305.
                actionTypeEx = (int)actionType + (ridingMeta.RoleRidingAnim == 1 ? 200 : 300);
            }
            else
            {
                // When not riding, flying, an enabled trajectory on a local agent, or the
                // fly-start/land actions add 400.
                actionTypeEx = (int)actionType + ((comPlayer.IsGetFlying() || (comTrajectory != null && comTrajectory.isEnable) || actionType == EnumActionType.FlyPrep || actionType == EnumActionType.CancelFlyPrep) ? 400 : 0);
            }
        }
        else if (_agent.objType == ObjType.Riding)
        {
            ComRiding comRiding = comChar as ComRiding;
            RidingMeta ridingMeta = comRiding.GetRidingMeta();
            if (ridingMeta != null)
            {
                actionTypeEx = (int)actionType + (ridingMeta.RoleRidingAnim == 1 ? 200 : 300);
            }
            else
            {
                actionTypeEx = (int)actionType;
            }
        }
        else
        {
            actionTypeEx = (int)actionType;
        }
        return int.Parse($"{playType}{((int)weapon).ToString("00")}{actionTypeEx.ToString("00000")}{step}");
    }

	/// <summary>
	/// Removes the trailing step digit (/10) and keeps the five-digit field (%100000). For example,
	/// "1"+"03"+"12345"+"1" → 10312345 → 12345. For non-skill actions it returns 0.
	/// </summary>
	private int GetSkillIdByActionInfo(ActionInfo actionInfo)
	{
	    int skillId = 0;
	    if (actionInfo.actionType == EnumActionType.Skill)
	    {
		    skillId = actionInfo.animId / 10 % 100000;
		}
	    return skillId;
	}

    /// <summary>
    /// Actions that already carry an animation id are always deferred to the next OnUpdate.
    /// </summary>
    protected override void PlayActionByActionId(ActionInfo actionInfo)
    {
        if (_readyActionInfo != null)
        {
            RecycleActionInfo(_readyActionInfo, _agent);
        }
        _readyActionInfo = actionInfo;
    }
    
    // 判定动作是否用骑行动作
    public static bool IsRidingActionType(EnumActionType actionType)
    {
        switch (actionType)
        {
            case EnumActionType.Idle:
            case EnumActionType.Run:
            case EnumActionType.Jump:
            case EnumActionType.Play:
                return true;
            default:
                return false;
        }
    }
    
    // 判定动作是否用飞行动作
    public static bool IsFlyingActionType(EnumActionType actionType)
    {
        switch (actionType)
        {
            case EnumActionType.Idle:
            case EnumActionType.Run:
            case EnumActionType.Jump:
            case EnumActionType.Skill:
            case EnumActionType.FlyPrep:
            case EnumActionType.CancelFlyPrep:
            case EnumActionType.Play:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// A player that is riding plays only riding-compatible actions, and a flying player plays only
    /// flight-compatible ones. Other requests return without invoking the callback. Mounts go
    /// straight to PlayAnim at speed 1, with no effect, audio or callback.
    /// </summary>
    private void PlayAction(ActionInfo actionInfo)
    {
        if (actionInfo == null)
        {
            return;
        }

        // 骑行状态不播放角色动作
        if (!IsRidingActionType(actionInfo.actionType) && _agent.objType == ObjType.Player &&
            _agent.GetComponent<ComPlayer>(false).IsRiding())
        {
            return;
        }

        // 飞行状态下不播放角色动作
        if (!IsFlyingActionType(actionInfo.actionType) && _agent.objType == ObjType.Player &&
            _agent.GetComponent<ComPlayer>(false).IsGetFlying())
        {
            return;
        }

        ComChar comChar = _agent.GetComponent<ComChar>(true);
        if (_agent.objType == ObjType.Riding)
        {
            PlayAnim(actionInfo);
            return;
        }
        
        // Fly start and land carry no table entry and run at the default "100", i.e. 100 %.
        string animSpeedAndName = "100";
        if (actionInfo.actionType != EnumActionType.FlyPrep && actionInfo.actionType != EnumActionType.CancelFlyPrep)
        {
            animSpeedAndName = comChar.GetAnimSpeedAndNameByAnimId(actionInfo.animId);
            if (string.IsNullOrEmpty(animSpeedAndName))
            {
                // With no animation data, the callback fires with 0 so that callers waiting on it
                // are not left hanging.
                actionInfo.DoCallback(0);
                return;
            }
        }
		var comEffect = _agent.GetComponent<ComEffect>(false);
        comEffect?.PlayActionEffect(actionInfo.actionType);
        
        // The table stores "speedPercent|stateName". For example, "120|run" with
        // actionInfo.animSpeed 1 gives 1.2, and a player running with a speed rate of 150 then
        // gets 1.2 × 1.5 = 1.8.
        float animSpeed = int.Parse(animSpeedAndName.Split('|')[0]) * 0.01f * actionInfo.animSpeed;
        // 角色动画速度*移动速度
        if (_agent.objType == ObjType.Player && actionInfo.actionType == EnumActionType.Run)
        {
            animSpeed *= _agent.GetComponent<ComPlayer>(false).comProp.propertyData.GetSpeedRate() * 0.01f;
        }
        PlayAnim(actionInfo, animSpeed);
        // The hero always plays action audio. Other local agents play it only within the audio
        // manager's maximum distance.
        if (_agent.isHero)
        {
            _agent.GetComponent<ComAudioPlayer>(true).PlayActionAudio(actionInfo.actionType,actionInfo.step);
        }else if (_agent.type == EnumEntityType.Local&&Singleton<ToolManager>.Instance.
	                  IsTargetInDistance(_agent.GetPos(), MonoSingleton<AudioManager>.Instance.MaxDistance))
        {
	        _agent.GetComponent<ComAudioPlayer>(true).PlayActionAudio(actionInfo.actionType,actionInfo.step);
        }
        // 动作播完回调
        actionInfo.DoCallback(GetAnimLengthByAnimId(actionInfo.animId) / animSpeed);
    }

    /// <summary>
    /// Pushes the action into every eligible Animator. tick records the last stage reached, so that
    /// an exception log shows where it failed before rethrowing.
    /// </summary>
    private void PlayAnim(ActionInfo actionInfo, float animSpeed = 1)
    {
	    ComChar comChar;
	    int tick = 0;
		try
        {
	        if (_agent.isInitFinish == false)
	        {
		        return;
	        }
			comChar = _agent.GetComponent<ComChar>(true);
	        string animName = "";
            if (_agent.objType != ObjType.Riding)
            {
                animName = GetAnimName(actionInfo.animId);
            }

            string rideAnimName = GetRideAnimName(actionInfo);
			tick = 1;

            // A skill animation that does not fit the current model is not played. If that skill
            // is the one currently running, it is cancelled.
            int skillID = GetSkillIdByActionInfo(actionInfo);
            if (skillID != 0)
            {
	            GameData param = new GameData();
	            param["skillId"] = skillID;
	            param["level"] = 1;
	            SkillMeta skillInfo = Singleton<DaoManager>.Instance.Query(DBName.SkillDB, param, false) as SkillMeta;
	            if (comChar.IsSkillMatchingModel(skillInfo) == false)
	            {
		            ComSkill comSkill = _agent.GetComponent<ComSkill>(true);
		            if (comSkill.isEnable)
		            {
			            if (comSkill.GetSkillMeta()?.SkillID  == skillID)
			            {
				            comSkill.CancelSkill(skillID);
			            }
		            }
		            return;
	            }
            }

            tick = 2;
            int layer = 0;
            if (actionInfo.actionType == EnumActionType.Damage)
            {
                layer = 1;
            }
            bool isForce = false;
            // Forcing a restart happens when nothing is playing yet, when the action demands it,
            // or when a layer-0 loop repeats the current action type.
            if (_curActionInfo == null)
            {
                isForce = true;
            }
            else
            {
                if (actionInfo.isForce)
                {
                    isForce = true;
                }
                else if (layer == 0 && _curActionInfo != null && actionInfo.actionType == _curActionInfo.actionType &&
                         actionInfo.wrapMode == WrapMode.Loop)
                {
                    isForce = true;
                }
            }
			tick = 3;
	        // Damage only sets the overlay. Any other action recycles the previous layer-0 action
	        // and becomes current.
	        if (layer == 1)
	        {
		        _curActionInfoLayer1 = actionInfo;
	        }
	        else
	        {
		        if (_curActionInfo != null)
		        {
			        RecycleActionInfo(_curActionInfo, _agent);
		        }
		        _curActionInfo = actionInfo;
		        // 玩家若为站立动作则设置一个闲置动作播放时间
		        if (!_isForbidPlay && _curActionInfo.actionType == EnumActionType.Idle)
		        {
			        // Standing still schedules _playTime at a random 8–12 s from now. Every other
			        // action pushes it out to float.MaxValue.
			        _playTime = Time.time + Random.Range(8f, 12f);
		        }
		        else
		        {
			        _playTime = float.MaxValue;
		        }
	        }
	        
	        tick = 4;
	        // The weapon is rebound only when the layer-0 state actually changes.
	        if (layer == 0 && _curStateName != animName)
            {
                // 绑定武器动作
                comChar.BindWeapon(actionInfo.actionType, animName);
            }
            
            int animNameHash = 0;
            if (_agent.objType != ObjType.Riding)
            {
	            animNameHash = Animator.StringToHash(animName);
            }
            int rideAnimNameHash = Animator.StringToHash(rideAnimName);
            tick = 5;
            for (int i = 0, max = _listApprInfo.Count; i < max; i++)
            {
                if(_listApprInfo[i].IsNoAction())
                {
                    continue;
                }
                
                // 骑行外形动作显示判定
                if ((_listApprInfo[i].apprType == EnumApprType.Riding || _listApprInfo[i].apprType == EnumApprType.RidingHead || _listApprInfo[i].apprType == EnumApprType.RidingBody) && IsRidingActionType(actionInfo.actionType) == false)
                {
                    continue;
                }
                
                // 飞行外形动作显示判定
                if (_listApprInfo[i].apprType == EnumApprType.Wing && IsFlyingActionType(actionInfo.actionType) == false)
                {
                    continue;
                }

                ApprInfo displayInfo = _listApprInfo[i];
                Animator animator = displayInfo.animator;
                if (animator == null)
                {
                    continue;
                }
                if (layer == 0 && _listApprInfo[i].apprType != EnumApprType.Wing)
                {
                    animator.speed = animSpeed;
                }
                int curAnimNameHash;
                // Riding parts use the mount-specific name when it hashes to something non-zero,
                // otherwise the character's name. Wings use a fly name derived from the current
                // action.
                if (_listApprInfo[i].apprType is EnumApprType.Riding or EnumApprType.RidingHead or EnumApprType.RidingBody)
                {
	                if(rideAnimNameHash != 0)
	                {
		                curAnimNameHash = rideAnimNameHash;
	                }
	                else
	                {
		                curAnimNameHash = animNameHash;
	                }
                }
                else if (_listApprInfo[i].apprType == EnumApprType.Wing)
                {
                    curAnimNameHash = Animator.StringToHash(GetFlyAnimName(actionInfo));
                }
                else
                {
                    curAnimNameHash = animNameHash;
                }
                // A missing state aborts the whole call. Parts later in the list are not played,
                // and neither _curStateName nor the timers are updated.
                if (animator.HasState(layer, curAnimNameHash) == false)
                {
                    if (Application.isEditor)
                    {
                        EnumJob job = _agent.GetComponent<ComChar>(true).GetJob(false);
                        Logger.LogError($"{job}的动作{animName}不存在");
                    }

                    return;
                }
                if (layer == 1)
                {
                    // An overlay that is already at full weight is not restarted, and the method
                    // ends here.
                    if (animator.GetLayerWeight(1) != 1)
                    {
                        animator.SetLayerWeight(1, 1);
                        animator.Play(curAnimNameHash, 1, 0);
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    // Any layer-0 play switches the damage overlay off.
                    animator.SetLayerWeight(1, 0);
                    if (actionInfo.actionType == EnumActionType.Die && actionInfo.wrapMode != WrapMode.ClampForever)
                    {
                        // A Die action without ClampForever jumps straight to the clip's end
                        // (normalized time 1).
                        animator.Play(curAnimNameHash, 0, 1);
                    }
                    else if(_curStateName == animName || animName == "DN_buf3")// buff特效动作特殊处理，不播放此动作
                    {
                        animator.Play(curAnimNameHash, 0, 0);
                    }
                    else
                    {
                        // Restarts from frame 0 on a forced play with no prior state, on an
                        // explicit force, or when re-entering the same state. Leaving a "Riding"
                        // state also snaps. Anything else cross-fades with a normalized transition
                        // of 0.05 × animSpeed.
                        if (isForce && (string.IsNullOrEmpty(_curStateName) || actionInfo.isForce || _curStateName == animName))
                        {
                            animator.Play(curAnimNameHash, 0, 0);
                        }
                        else if(_curStateName.Contains("Riding") == true && animName.Contains("Riding") == false)
                        {
	                        animator.Play(curAnimNameHash, 0, 0);
                        }
                        else
                        {
	                        animator.CrossFade(curAnimNameHash, 0.05f * animSpeed);
                        }
                    }
                }
                displayInfo.isPlayed = true;
            }
            tick = 6;
            // Damage leaves _curStateName at the underlying layer-0 state.
            if (actionInfo.actionType != EnumActionType.Damage)
            {
                _curStateName = animName;
            }
            // A layer-0 play cancels the pending follow-up timer of the previous layer-0 action.
            if (layer == 0 && _timer != null)
            {
                if (_timer != null)
                {
                    _timer.Stop();
                    _timer = null;
                }
            }
            else if (layer == 1 && _timer1 != null)
            {
                if (_timer1 != null)
                {
                    _timer1.Stop();
                    _timer1 = null;
                }
            }

            // Only one-shot actions below enum value 1000 arm an end timer. HitFly arms none and
            // stays until something else plays.
            if (actionInfo.wrapMode == WrapMode.Once && (int)actionInfo.actionType < 1000)
            {
                if(actionInfo.actionType == EnumActionType.HitFly)
                {
                    return;
                }
                if (actionInfo.actionType == EnumActionType.Damage)
                {
		            EnumActionType curActionType = actionInfo.actionType;
		            if (_timer1 != null)
                    {
                        _timer1.Stop();
                        _timer1 = null;
                    }
		            // The overlay timer uses the unscaled clip length and turns the overlay off
		            // only if a Damage action still occupies layer 1.
		            _timer1 = Singleton<TimeManager>.Instance.DelayDoByTime(GetAnimLengthByAnimId(actionInfo.animId), () =>
		            {
			            if (_agent == null || _agent.isDestroy || _agent.isInitFinish == false)
			            {
				            return;
			            }
			            StopActionLayer1(curActionType);
		            });
	            }
				else
	            {
		            EnumActionType curActionType = actionInfo.actionType;
		            int curStep = actionInfo.step;
                    if (curActionType == EnumActionType.Fish && curStep == 1)
                    {
                        (comChar as ComPlayer).StartFish();
                    }

		            // The fishing index is captured now so that the callback can tell whether a
		            // new fishing round began in the meantime.
		            int fishIndex = 0;
                    if (comChar is ComPlayer)
                    {
						fishIndex = (comChar as ComPlayer).GetFishIndex();
                    }
					// Fires after the speed-scaled clip length. The callback first ignores agents
					// that are destroyed or uninitialised.
					_timer = Singleton<TimeManager>.Instance.DelayDoByTime(GetAnimLengthByAnimId(actionInfo.animId) / animSpeed, () =>
		            {
			            if (curActionType == EnumActionType.Damage)
			            {
				            Logger.LogDebugColor($"[动作]Damage timer回调:{actionInfo.animId}", "#00ffff");
			            }
			            if (_agent == null || _agent.isDestroy || _agent.isInitFinish == false)
			            {
				            return;
			            }
			            // Step 1 of Down, Collect or Fish chains into its looping step 2, but only
			            // if the same action is still current and nothing is queued.
			            if (GetCurActionType() == EnumActionType.Down && curActionType == EnumActionType.Down && curStep == 1 && _readyActionInfo == null)
			            {
				            PlayActionByPriority(EnumActionType.Down, WrapMode.Loop, false, 2, 1f, 0, "", null, false);
				            return;
			            }
			            if (GetCurActionType() == EnumActionType.Collect && curActionType == EnumActionType.Collect && curStep == 1 && _readyActionInfo == null)
			            {
				            PlayActionByPriority(EnumActionType.Collect, WrapMode.Loop, false, 2, 1f, 0, "", null, false);
				            return;
			            }
			            if (GetCurActionType() == EnumActionType.Fish && curActionType == EnumActionType.Fish && curStep == 1 && _readyActionInfo == null)
			            {
				            // Fish loops only if no new fishing round started since the timer was
				            // armed.
				            if ((comChar as ComPlayer).GetFishIndex() == fishIndex)
				            {
					            PlayActionByPriority(EnumActionType.Fish, WrapMode.Loop, false, 2, 1f, 0, "", null, false);
				            }
				            return;
			            }
			            // The end of Fish step 3 ends fishing for the captured round instead of
			            // stopping the action.
			            if (curActionType == EnumActionType.Fish && curStep == 3)
			            {
                            (comChar as ComPlayer).StopFish(fishIndex);
                            return;
			            }
			            StopActionByPriority(curActionType);
		            });
	            }
                
            }
        }
        catch (Exception e)
        {
            Logger.LogError($"{"ErrorLastTick"} {tick} agentIsError = {_agent == null || _agent.isDestroy || _agent.isInitFinish == false}\n{e.Message}");
            throw;
        }
    }

    /// <summary>
    /// Ignores stale timers whose action type no longer matches the overlay. Otherwise it zeroes
    /// layer 1 on every animated part and recycles the overlay action.
    /// </summary>
    private void StopActionLayer1(EnumActionType actionType)
    {
        if (_curActionInfoLayer1.actionType == actionType)
        {
            for (int i = 0, max = _listApprInfo.Count; i < max; i++)
            {
                if (_listApprInfo[i]?.IsNoAction() ?? false)
                {
                    continue;
                }
                _listApprInfo[i]?.animator?.SetLayerWeight(1, 0);
            }
            RecycleActionInfo(_curActionInfoLayer1, _agent);
            _curActionInfoLayer1 = null;
        }
    }

    /// <summary>
    /// Returns the state name after '|' in the table entry, or "" when the id has no entry.
    /// </summary>
    private string GetAnimName(int actionId)
    {
        string animSpeedAndName = _agent.GetComponent<ComChar>(true).GetAnimSpeedAndNameByAnimId(actionId);
        if (string.IsNullOrEmpty(animSpeedAndName))
        {
            return "";
        }
        return animSpeedAndName.Split('|')[1];
    }

    /// <summary>
    /// A player that is not riding gets "". The fly variants are used only when the displayed
    /// riding model is the same as the actual riding model and the ride-fly status is 1. Mount
    /// agents always get the ground names. Actions without a riding variant return "".
    /// </summary>
    private string GetRideAnimName(ActionInfo actionInfo)
    {
	    int rideFly = 0;
        if (_agent.objType == ObjType.Player)
        {
            ComPlayer comPlayer = _agent.GetComponent<ComPlayer>(false);
            if (comPlayer.IsRiding() == false)
            {
                return "";
            }
            RidingModelMeta showRidingModelMeta = comPlayer.GetShowRidingModelMeta();
            RidingModelMeta ridingModelMeta = comPlayer.GetRidingModelMeta();
            if (showRidingModelMeta.ModelIdx == ridingModelMeta.ModelIdx)
            {
                rideFly = comPlayer.GetRideFlyStatus();
            }
            else
            {
	            rideFly = 0;
            }
        }
        switch (actionInfo.actionType)
        {
            case EnumActionType.Idle:
                return rideFly == 1 ? "fly_stand" : "stand";
            case EnumActionType.Run:
                return rideFly == 1 ? "fly_run" : "run";
            case EnumActionType.Jump:
                if (actionInfo.step == 1)
                {
                    return rideFly == 1 ? "fly_jump_1" : "jump_1";
                }
                return rideFly == 1 ? "fly_jump_2" : "jump_2";
            case EnumActionType.Play:
                return rideFly == 1 ? "fly_idle" : "idle";
            default:
                return "";
        }
    }

    /// <summary>
    /// Reads _curActionInfo, which for a layer-0 play is already the new action. For a damage
    /// overlay it is the ongoing base action. Non-players and unlisted action types get
    /// "Fly_Stand".
    /// </summary>
    private string GetFlyAnimName(ActionInfo actionInfo)
    {
        ComPlayer comPlayer = _agent.GetComponent<ComChar>(true) as ComPlayer;
	    string flyAnimName = "Fly_Stand";
	    if (comPlayer != null)
	    {
		    switch (_curActionInfo.actionType)
		    {
			    case EnumActionType.Play:
				    flyAnimName = "Fly_Idle";
				    break;

			    case EnumActionType.Idle:
				    flyAnimName = "Fly_Stand";
				    break;

			    case EnumActionType.Run:
				    flyAnimName = "Fly_Run";
				    break;

			    case EnumActionType.Jump:
                    if (actionInfo.step == 1)
                    {
	                    flyAnimName = "Fly_Jump1";

                    }
                    else
                    {
	                    flyAnimName = "Fly_Jump2";
                    }
				    break;
			    case EnumActionType.FlyPrep:
				    flyAnimName = "Fly_Start";
				    break;
			    case EnumActionType.CancelFlyPrep:
				    flyAnimName = "Fly_Land";
				    break;

		    }
	    }

	    return flyAnimName;
    }

    /// <summary>
    /// Both timers are stopped here so that their callbacks cannot run against a destroyed
    /// component.
    /// </summary>
    public override void OnDestroy()
    {
        _listApprInfo.Clear();
        if (_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }
        if (_timer1 != null)
        {
            _timer1.Stop();
            _timer1 = null;
        }
        base.OnDestroy();
    }

    /// <summary>
    /// Finds the clip by state name in the first part's controller and returns its length unscaled
    /// by speed. Returns 0 for id 0, an empty list, an unloaded part, a missing controller or an
    /// unmatched name.
    /// </summary>
    public float GetAnimLengthByAnimId(int actionId)
    {
        if (actionId == 0)
        {
            return 0;
        }

        if (_listApprInfo == null || _listApprInfo.Count == 0)
        {
            return 0;
        }

        if (!_listApprInfo[0].isLoadFinish)
        {
            return 0;
        }

        string animName = GetAnimName(actionId);
        Animator animator = _listApprInfo[0].animator;
        if (animator == null || animator.runtimeAnimatorController == null)
        {
            return 0;
        }

        AnimationClip[] animationClips = animator.runtimeAnimatorController.animationClips;
        for (int i = 0, iMax = animationClips.Length; i < iMax; i++)
        {
            if (animationClips[i].name == animName)
            {
                return animationClips[i].length;
            }
        }

        return 0;
    }

	/// <summary>
	/// Uses the same lookup as GetAnimLengthByAnimId, but returns how many animation events the
	/// clip has.
	/// </summary>
	public int GetAnimEventLengthByAnimId(int actionId)
    {
	    if (actionId == 0)
	    {
		    return 0;
	    }

	    if (_listApprInfo == null || _listApprInfo.Count == 0)
	    {
		    return 0;
	    }

	    if (!_listApprInfo[0].isLoadFinish)
	    {
		    return 0;
	    }

	    string animName = GetAnimName(actionId);
	    Animator animator = _listApprInfo[0].animator;
	    if (animator == null || animator.runtimeAnimatorController == null)
	    {
		    return 0;
	    }

	    AnimationClip[] animationClips = animator.runtimeAnimatorController.animationClips;
	    for (int i = 0, iMax = animationClips.Length; i < iMax; i++)
	    {
		    if (animationClips[i].name == animName)
		    {
			    return animationClips[i].events.Length;
		    }
	    }

	    return 0;
    }

	/// <summary>
	/// Logs the name and length of every clip in the first part's controller.
	/// </summary>
	public void PrintAllAnimLength()
    {
        StringBuilder str = new StringBuilder();
        str.Append("PrintAllAnimLength:\n");
        AnimationClip[] animationClips = _listApprInfo[0].animator.runtimeAnimatorController.animationClips;
        for (int i = 0, iMax = animationClips.Length; i < iMax; i++)
        {
            str.Append(animationClips[i].name).Append(" ").Append(animationClips[i].length).Append("\n");
        }
        Logger.LogDebug(str.ToString());
    }

    /// <summary>
    /// Drops the queued action so that the next OnUpdate plays nothing.
    /// </summary>
    public void ClearReadyActionInfo()
    {
        if (_readyActionInfo != null)
        {
            RecycleActionInfo(_readyActionInfo, _agent);
            _readyActionInfo = null;
        }
    }

    /// <summary>
    /// Uses the fixed reason code -3. It can cancel twice if both the current and the queued
    /// actions are skills.
    /// </summary>
    private void CancelSkill()
    {
        if (_curActionInfo != null && _curActionInfo.actionType == EnumActionType.Skill)
        {
            _agent.GetComponent<ComSkill>(true).CancelSkill(-3);
        }
        if (_readyActionInfo != null && _readyActionInfo.actionType == EnumActionType.Skill)
        {
            _agent.GetComponent<ComSkill>(true).CancelSkill(-3);
        }
    }

    /// <summary>
    /// Mirrors PlayAction's speed calculation, so the returned duration matches what the callback
    /// receives. Mounts and ids with no table entry return 0.
    /// </summary>
    protected override float GetAnimLength(ActionInfo actionInfo)
    {
        ComChar comChar = _agent.GetComponent<ComChar>(true);
        if (_agent.objType == ObjType.Riding)
        {
            return 0;
        }
        string animSpeedAndName = comChar.GetAnimSpeedAndNameByAnimId(actionInfo.animId);
        if (string.IsNullOrEmpty(animSpeedAndName))
        {
            return 0;
        }
        float animSpeed = int.Parse(animSpeedAndName.Split('|')[0]) * 0.01f * actionInfo.animSpeed;
        // 角色动画速度*移动速度
        if (_agent.objType == ObjType.Player && actionInfo.actionType == EnumActionType.Run)
        {
            animSpeed *= _agent.GetComponent<ComPlayer>(false).comProp.propertyData.GetSpeedRate() * 0.01f;
        }
        return GetAnimLengthByAnimId(actionInfo.animId) / animSpeed;
    }
}
