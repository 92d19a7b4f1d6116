/*
 * Plays animations for NPCs and pets on a Unity Animator in response to action requests.
 * PlayActionByActionType turns an action type into a clip name and speed from the character's
 * config string, and PlayActionByAnimName filters the request before handing it to PlayAnim along
 * with its effect, audio and callback. PlayAnim plays Damage on animator layer 1 and every other
 * type on layer 0, tracking them in _curActionInfoLayer1 and _curActionInfo. It schedules timers
 * that end Once actions when their clip finishes. UpdateAnim must cache the appearance first, or
 * every play is dropped and every clip length reads as zero.
 */
using System;
using UnityEngine;

public class ComActionNpc : ComAction
{
    /// <summary>
    /// Cached by UpdateAnim; supplies the animator and the clip-name overrides used for length
    /// lookups.
    /// </summary>
    ApprInfo _apprInfo;
    /// <summary>
    /// The Damage action on layer 1. While it is set, new Damage requests are ignored;
    /// StopActionLayer1 clears it.
    /// </summary>
    ActionInfo _curActionInfoLayer1;
    string _curActionName = "";
    /// <summary>
    /// Last layer-0 state played; Damage never updates it. Replaying the same name restarts the
    /// clip from zero instead of crossfading.
    /// </summary>
    string _curStateName = string.Empty;
    /// <summary>
    /// _timer ends layer-0 actions and _timer1 ends the layer-1 Damage action; each is stopped
    /// before being replaced or on destroy.
    /// </summary>
    Timer _timer;
    Timer _timer1;

    /// <summary>
    /// Only refreshes the cached appearance; isSync is not used here.
    /// </summary>
    public override void UpdateAnim(bool isSync = false)
    {
        _apprInfo = _agent.GetComponent<ComChar>().GetApprInfo();
    }

    protected override void PlayActionByActionType(ActionInfo actionInfo)
    {
        var actionType = actionInfo.actionType;
        if (actionType == EnumActionType.Damage && _curActionInfoLayer1 != null) //当前正在播放的动作优先级大于或等于受击动作，则不播放受击动作
        {
            return;
        }

        string animStr = _agent.GetComponent<ComChar>().GetAnimSpeedAndNameByActionType(actionType, actionInfo.step);
        // No config for this action: a Play request stops the current Play by priority, and the
        // callback fires with zero length.
        if (string.IsNullOrEmpty(animStr))
        {
            if (actionInfo.actionType == EnumActionType.Play)
            {
                StopActionByPriority(actionInfo.actionType);
            }
            actionInfo.DoCallback(0);
            return;
        }

        //GetAnimSpeedAndNameByActionType可能会获取到Ex1,2,3的动作
        if (actionType == EnumActionType.Ex1 || actionType == EnumActionType.Ex2 || actionType == EnumActionType.Ex3)
        {
            // For Ex types the config is a comma list of index:speed pairs rather than
            // "speed|name".
            var (exAnimName,exAnimSpeed) = GetExAnimNameAndSpeed(actionType, animStr);
            if (string.IsNullOrEmpty(exAnimName))
            {
                return;
            }
            actionInfo.animName = exAnimName;
            actionInfo.animSpeed = exAnimSpeed;
        }
        else
        {
            // Config format is "speed|name" with speed in percent, e.g. "150|run" gives animName
            // "run" and animSpeed 1.5.
            string[] speedAndName = animStr.Split('|');
            actionInfo.animName = speedAndName[1];
            actionInfo.animSpeed = int.Parse(speedAndName[0]) * 0.01f;
        }
        PlayActionByAnimName(actionInfo);
    }

    /// <summary>
    /// Parses a list such as "1:120,3:80" into index/speed pairs; entries without a colon are
    /// skipped and later duplicates overwrite earlier ones. With that input, Ex2 gives ("ex2", 1)
    /// because key 2 is absent, and Ex3 gives ("ex3", 0.8). Any non-Ex type returns ("", 1).
    /// </summary>
    public ValueTuple<string,float> GetExAnimNameAndSpeed(EnumActionType actionType, string cfgStr)
    {
        string[] entries = cfgStr.Split(",");
        var speedByIndex = new System.Collections.Generic.Dictionary<string, string>();
        string resultName = "";
        float resultSpeed = 1f;
        for (int i = 0; i < entries.Length; i++)
        {
            string[] pair = entries[i].Split(":");
            if (pair.Length > 1)
            {
                speedByIndex[pair[0]] = pair[1];
            }
        }

        if (actionType == EnumActionType.Ex1)
        {
            resultName = "ex1";
            if (speedByIndex.ContainsKey("1"))
            {
                resultSpeed = int.Parse(speedByIndex["1"]) * 0.01f;
            }
            
        }
        else if (actionType == EnumActionType.Ex2)
        {
            resultName = "ex2";
            if (speedByIndex.ContainsKey("2"))
            {
                resultSpeed = int.Parse(speedByIndex["2"]) * 0.01f;
            }
        }
        else if (actionType == EnumActionType.Ex3)
        {
            resultName = "ex3";
            if (speedByIndex.ContainsKey("3"))
            {
                resultSpeed = int.Parse(speedByIndex["3"]) * 0.01f;
            }
        }

        return (resultName,resultSpeed);
    }
    
    protected override void PlayActionByAnimName(ActionInfo actionInfo)
    {
        // Each early exit fires the callback with zero length and recycles the ActionInfo, so the
        // caller must not reuse it.
        if (string.IsNullOrEmpty(actionInfo.animName))
        {
            actionInfo.DoCallback(0);
            ComAction.RecycleActionInfo(actionInfo, _agent);
            return;
        }

        if (_curActionName.Equals(actionInfo.animName))
        {
            actionInfo.DoCallback(0);
            ComAction.RecycleActionInfo(actionInfo, _agent);
            return;
        }

        if(_apprInfo == null)
        {
            actionInfo.DoCallback(0);
            ComAction.RecycleActionInfo(actionInfo, _agent);
            return;
        }

        // The effect component is optional, but the audio component is required. Audio plays only
        // within AudioManager's MaxDistance.
        _agent.GetComponent<ComEffect>(false)?.PlayActionEffect(actionInfo.actionType);
        PlayAnim(actionInfo, actionInfo.animSpeed);


        if (Singleton<ToolManager>.Instance.IsTargetInDistance(_agent.GetPos(), MonoSingleton<AudioManager>.Instance.MaxDistance))
        {
            _agent.GetComponent<ComAudioNpc>().PlayActionAudio(actionInfo.actionType);
        }

        //动作回调
        actionInfo.DoCallback(GetAnimLengthByAnimName(actionInfo.animName) / actionInfo.animSpeed);
    }

    void PlayAnim(ActionInfo actionInfo, float animSpeed = 1f)
    {
        string animName = actionInfo.animName;
        Animator animator;
        int layer = 0;

        if (actionInfo.actionType == EnumActionType.Damage)
        {
            layer = 1;
        }

        bool isFirst = false;
        // True until the first layer-0 action is stored; that first play snaps to the state
        // without crossfading.
        if (_curActionInfo == null)
        {
            isFirst = true;
        }

        if (layer == 1)
        {
            _curActionInfoLayer1 = actionInfo;
        }
        else
        {
            if (_curActionInfo != null)
            {
                // The previous layer-0 ActionInfo is recycled here, before it is replaced.
                RecycleActionInfo(_curActionInfo, _agent);
            }
            _curActionInfo = actionInfo;
            // Idle sets _playTime to 8–12 seconds ahead unless play is forbidden; any other action
            // pushes it to float.MaxValue.
            if(_isForbidPlay==false && _curActionInfo.actionType == EnumActionType.Idle)
            {
                _playTime = Time.time + UnityEngine.Random.Range(8f, 12f);
            }
            else
            {
                _playTime = float.MaxValue;
            }
        }

        if (_apprInfo != null && _apprInfo.animator != null)
        {
            animator = _apprInfo.animator;
            if (layer == 0 && _apprInfo.apprType != EnumApprType.Wing) //翅膀动作不需要播放速度，制作时候认为是动作标准速度
            {
                // Damage on layer 1 leaves the animator's current speed unchanged.
                animator.speed = animSpeed;
            }

            int hash = Animator.StringToHash(animName);
            // A missing state returns after _curActionInfo has been replaced but before isPlayed,
            // _curStateName or any end timer is set. It is logged only in the editor.
            if (!animator.HasState(layer, hash))
            {
                if (Application.isEditor)  
                {
                    Logger.LogError(_agent.GetComponent<ComChar>().GetApprInfo().gameObject.name + "的动作" + animName + "不存在");
                }
                return;
            }

            if (layer == 1)
            {
                // Layer 1 is shown only for Damage; any layer-0 play sets its weight to zero,
                // hiding a running hit overlay.
                animator.SetLayerWeight(1, 1f);
                animator.Play(hash, 1, 0f);
            }
            else
            {
                animator.SetLayerWeight(1, 0f);
                if (_curStateName == animName)
                {
                    animator.Play(hash, 0, 0f);
                }
                else
                {
                    // At this point _curActionInfo is already the new action. The first play and a
                    // pet's Play start at time 0. A TerriWarDoor's Ex3 and a Die that is not
                    // ClampForever jump to normalized time 1, the last frame. Everything else
                    // crossfades with a normalized duration of 0.05 times speed, e.g. 0.1 at speed
                    // 2.
                    if (isFirst == true || (_agent.objType == ObjType.Pet && _curActionInfo.actionType == EnumActionType.Play))
                    {
                        animator.Play(hash, 0, 0f);
                    }
                    else if (_agent.objType == ObjType.NPC && _agent.GetComponent<ComNpc>().GetNpcType() == EnumNpcType.TerriWarDoor && _curActionInfo.actionType == EnumActionType.Ex3)
                    {
                        animator.Play(hash, 0, 1f);
                    }
                    else if (actionInfo.actionType == EnumActionType.Die && actionInfo.wrapMode != WrapMode.ClampForever)
                    {
                        animator.Play(hash, 0, 1f);
                    }
                    else
                    {
                        animator.CrossFade(hash, 0.05f * animSpeed);
                    }
                }
            }
            _apprInfo.isPlayed = true;
        }

        if (actionInfo.actionType != EnumActionType.Damage)
        {
            _curStateName = animName;
        }
        // Cancels the pending end timer on the same layer so it cannot stop the new action.
        if (layer == 0 && _timer != null)
        {
            _timer.Stop();
            _timer = null;
        }
        else if (layer == 1 && _timer1 != null)
        {
            _timer1.Stop();
            _timer1 = null;
        }
        // Only Once actions with an enum value below 1000 get an end timer. HitFly gets none and
        // stays until something replaces it.
        if (actionInfo.wrapMode == WrapMode.Once && (int)actionInfo.actionType < 1000)
        {
            if (actionInfo.actionType == EnumActionType.HitFly)
            {
                return;
            }
            if (actionInfo.actionType == EnumActionType.Damage)
            {
                EnumActionType actionType = actionInfo.actionType;
                // The delay is the raw clip length, not divided by speed. The captured type lets
                // StopActionLayer1 ignore a newer Damage.
                _timer1 = Singleton<TimeManager>.Instance.DelayDoByTime(GetAnimLengthByAnimName(actionInfo.animName), delegate
                {
                    // The timer can fire after the agent is destroyed or before it finishes
                    // initialising, so both cases are skipped.
                    if (_agent == null || _agent.isDestroy || !_agent.isInitFinish)
                    {
                        return;
                    }
                    StopActionLayer1(actionType);
                });
            }
            else
            {
                EnumActionType actionType = actionInfo.actionType;
                int step = actionInfo.step;
                // The delay is clip length over speed, e.g. a 2 s clip at 1.5 ends after about
                // 1.33 s. Down step 1 chains into a looping Down step 2 instead of stopping.
                _timer = Singleton<TimeManager>.Instance.DelayDoByTime(GetAnimLengthByAnimName(actionInfo.animName) / animSpeed, delegate
                {
                    if (_agent == null || _agent.isDestroy || !_agent.isInitFinish)
                    {
                        return;
                    }
                    if (actionType == EnumActionType.Down && step == 1)
                    {
                        PlayActionByPriority(EnumActionType.Down, WrapMode.Loop, false, 2);
                        return;
                    }
                    StopActionByPriority(actionType);
                });
            }
        }
    }

    void StopActionLayer1(EnumActionType actionType)
    {
        // Clears layer 1 only if the action still there has the type the timer was set for.
        if (_curActionInfoLayer1.actionType == actionType)
        {
            if (_apprInfo != null)
            {
                _apprInfo.animator.SetLayerWeight(1, 0f);
            }

            ComAction.RecycleActionInfo(_curActionInfoLayer1, _agent);
            _curActionInfoLayer1 = null;
        }
    }

    /// <summary>
    /// Uses the same "speed|name" parse and divides by speed, e.g. a 3 s clip with "50|name" gives
    /// 6. Returns 0 when there is no config.
    /// </summary>
    public override float GetAnimLengthByActionType(EnumActionType actionType, int step = 1)
    {
        string animStr = _agent.GetComponent<ComChar>().GetAnimSpeedAndNameByActionType(actionType, step);
        if (string.IsNullOrEmpty(animStr))
        {
            return 0;
        }

        string[] speedAndName = animStr.Split('|');
        string argAnimName = speedAndName[1];
        float animSpeed = int.Parse(speedAndName[0]) * 0.01f;
        return GetAnimLengthByAnimName(argAnimName) / animSpeed;
    }

    /// <summary>
    /// Maps the name through the appearance's overrides and returns the first controller clip with
    /// that name. Returns 0 for an empty name, a missing appearance or no match.
    /// </summary>
    public override float GetAnimLengthByAnimName(string animName)
    {
        if (string.IsNullOrEmpty(animName))
        {
            return 0;
        }
        if (_apprInfo == null)
        {
            return 0;
        }

        var clips = _apprInfo.animator.runtimeAnimatorController.animationClips;
        var overrideAnimName = _apprInfo.GetOverrideAnimName(animName);
        for (int i = 0, len = clips.Length; i < len; ++i)
        {
            if (clips[i].name == overrideAnimName)
            {
                return clips[i].length;
            }
        }

        return 0;
    }
    /// <summary>
    /// Stops both timers so their callbacks cannot run against a destroyed agent, then runs the
    /// base cleanup.
    /// </summary>
    public override void OnDestroy()
    {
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
}
