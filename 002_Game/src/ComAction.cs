/*
 * Arbitrates which animation a character plays. It keeps one stored request per action type and
 * ranks types by their position in a fixed priority list. PlayActionByPriority builds a pooled
 * request and lets AddActionInfo decide whether it outranks what is stored. It then hands the
 * request to one of three virtual play hooks that subclasses implement. StopActionByPriority drops
 * a type and replays the best remaining stored one. Request objects come from, and return to, a
 * static pool shared by every instance, and an accepted Idle schedules a one-shot Play animation
 * that OnUpdate fires 8 to 12 seconds later.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering;

public class ComAction : ComBase
{
    // 动作优先级
    private static readonly List<EnumActionType> _aniPriority = new List<EnumActionType> //优先级：从左到右，从前到后
                                                                                         {
                                                                                             EnumActionType.SelectRole,
                                                                                             EnumActionType.CancelSelectRole,
                                                                                             EnumActionType.Relive,
                                                                                             EnumActionType.Die,
                                                                                             EnumActionType.Born,
                                                                                             EnumActionType.HitFly,
                                                                                             EnumActionType.Down,
                                                                                             EnumActionType.HitBack,
                                                                                             EnumActionType.Faint,
                                                                                             EnumActionType.JinZhongZhao,
                                                                                             EnumActionType.Jump,
                                                                                             EnumActionType.Skill,
                                                                                             EnumActionType.Fish,
                                                                                             EnumActionType.Damage,
                                                                                             EnumActionType.CancelFlyPrep,
                                                                                             EnumActionType.FlyPrep,
                                                                                             EnumActionType.Run,
                                                                                             EnumActionType.Walk,
                                                                                             EnumActionType.Miss,
                                                                                             EnumActionType.Collect,
                                                                                             EnumActionType.AtkIdle,
                                                                                             EnumActionType.Play,
                                                                                             EnumActionType.Idle
                                                                                         };

    /// <summary>
    /// One animation request. Instances are pooled and reused without being reset, so every path
    /// that takes one from the pool overwrites all nine fields.
    /// </summary>
    protected class ActionInfo
    {
        public EnumActionType actionType;
        public int animId; //技能表现动作ID
        public int step;
        public WrapMode wrapMode;
        public bool isForce;
        public string animName;
        public float animSpeed;
        public Action<float> callback;
        public bool changeSpeedByAspd;

        /// <summary>
        /// Takes an instance from the shared pool and copies every field into it. This gives the
        /// dictionary its own object, separate from the one passed to the play hooks.
        /// </summary>
        public ActionInfo Clone(Entity agent)
        {
            ActionInfo actionInfo = GetOrCreateActionInfo(agent, actionType);
            actionInfo.actionType = this.actionType;
            actionInfo.animId = this.animId;
            actionInfo.step = this.step;
            actionInfo.wrapMode = this.wrapMode;
            actionInfo.isForce = this.isForce;
            actionInfo.animName = this.animName;
            actionInfo.animSpeed = this.animSpeed;
            actionInfo.callback = this.callback;
            actionInfo.changeSpeedByAspd = this.changeSpeedByAspd;
            return actionInfo;
        }

        /// <summary>
        /// Overwrites this stored entry in place, so a repeated request of the same type replaces
        /// the earlier settings without taking another pooled object.
        /// </summary>
        public void Copy(ActionInfo actionInfo)
        {
            this.actionType = actionInfo.actionType;
            this.animId = actionInfo.animId;
            this.step = actionInfo.step;
            this.wrapMode = actionInfo.wrapMode;
            this.isForce = actionInfo.isForce;
            this.animName = actionInfo.animName;
            this.animSpeed = actionInfo.animSpeed;
            this.callback = actionInfo.callback;
            this.changeSpeedByAspd = actionInfo.changeSpeedByAspd;
        }

        /// <summary>
        /// Invokes the callback at most once: it is nulled after the call, so a second DoCallback
        /// on the same object does nothing.
        /// </summary>
        public void DoCallback(float animLength)
        {
            if (callback != null)
            {
                callback(animLength);
                callback = null;
            }
        }
    }

    /// <summary>
    /// Holds at most one stored request per action type; StopActionByPriority chooses from this set
    /// when an action is stopped.
    /// </summary>
    protected Dictionary<EnumActionType, ActionInfo> _dictActionInfo = new Dictionary<EnumActionType, ActionInfo>();
    /// <summary>
    /// Static, so pooled requests move freely between instances of every subclass.
    /// </summary>
    private static Stack<ActionInfo> _stackActionInfoPool = new Stack<ActionInfo>();

    /// <summary>
    /// Time.time at which the idle Play animation fires; float.MaxValue means none is pending.
    /// </summary>
    protected float _playTime = float.MaxValue;
    private ComChar _comChar;
    /// <summary>
    /// Request currently playing; subclasses read and set it, and it is cleared here when a
    /// one-shot action is interrupted.
    /// </summary>
    protected ActionInfo _curActionInfo;
    protected bool _isForbidPlay = false; //是否禁止播放默认动作-怠速/玩耍

    protected override void OnInit(object data)
    {
        _comChar = _agent.GetComponent<ComChar>();
    }

    ///开放给子类的接口
    public virtual void UpdateAnim(bool isSync = false)
    {
        //do nothing...
    }

    /// <summary>
    /// Play hooks are chosen by PlayActionByPriority and StopActionByPriority. Skills of Player
    /// objects go by animation id, skills of other objects go by animation name, and every other
    /// type goes by its action type. The base versions do nothing.
    /// </summary>
    protected virtual void PlayActionByActionType(ActionInfo actionInfo)
    {
        //do nothing...
    }

    protected virtual void PlayActionByActionId(ActionInfo actionInfo)
    {
        //do nothing...
    }

    protected virtual void PlayActionByAnimName(ActionInfo actionInfo)
    {
        //do nothing...
    }

    /// <summary>
    /// Base versions report a length of 0; subclasses that know the clips override them.
    /// </summary>
    public virtual float GetAnimLengthByActionType(EnumActionType actionType, int step = 1)
    {
        //do nothing...
        return 0;
    }

    public virtual float GetAnimLengthByAnimName(string animName)
    {
        //do nothing...
        return 0;
    }

    /// <summary>
    /// Pops a recycled request when the pool has one, otherwise allocates; a popped object still
    /// holds its previous values.
    /// </summary>
    private static ActionInfo GetOrCreateActionInfo(Entity agent, EnumActionType actionType)
    {
        if(_stackActionInfoPool.Count > 0)
            return _stackActionInfoPool.Pop();
        else 
            return new ActionInfo();
    }

    /// <summary>
    /// Null is ignored; the pushed object keeps its field values until the next taker overwrites
    /// them.
    /// </summary>
    protected static void RecycleActionInfo(ActionInfo actionInfo, Entity agent)
    {
        if (actionInfo == null)
            return;
        
        _stackActionInfoPool.Push(actionInfo);
    }

    /// 禁止播放Idle或Play动作
    public void ForbidPlay(bool isForbid = true)
    {
        // Turning the block on cancels any pending idle Play. Turning it off does not reschedule
        // one; that only happens when the next Idle is accepted.
        _isForbidPlay = isForbid;
        if (_isForbidPlay)
        {
            _playTime = float.MaxValue;
        }
    }

    /// 获取当前播放动作
    public EnumActionType GetCurActionType()
    {
        // With nothing playing, Idle is reported as the current type.
        if (_curActionInfo == null)
            return EnumActionType.Idle;

        return _curActionInfo.actionType;
    }

    public int GetCurActionId()
    {
        // Returns 0 when nothing is playing.
        if (_curActionInfo == null)
            return 0;

        return _curActionInfo.animId;
    }

    public void PlayActionByPriority(EnumActionType actionType, WrapMode wrapMode = WrapMode.Loop, bool isForce = false,
        int step = 1, float skillAnimSpeed = 1f, int skillAnimId = 0, string skillAnimName = "", Action<float> callback = null,
        bool changeSpeedByAspd = false)
    {
        // Requests made before ComChar finishes initializing are dropped, not queued.
        if (_comChar.isInitFinish == false)
            return;
        // Scales speed by attack speed, which the property stores as a percentage: with Attr_Aspd
        // 150 and speed 1, the result is 1.5. A value of 0 leaves the speed unchanged. The hero
        // reads from HeroModel, other entities from their own ComProperty.
        if (changeSpeedByAspd == true)
        {
            float aspd;
            if (_agent.isHero == true)
                aspd = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_Aspd) / 100f;
            else
                aspd = _agent.GetComponent<ComProperty>().propertyData.GetIntValue(PropCode.Attr_Aspd) / 100f;
            if (aspd != 0)
                skillAnimSpeed *= aspd;
        }
        // Every field is written below, so the stale values of a pooled object never leak through.
        var actionInfo = GetOrCreateActionInfo(_agent, actionType);
        actionInfo.actionType = actionType;
        actionInfo.step = step;
        actionInfo.wrapMode = wrapMode;
        actionInfo.isForce = isForce;
        actionInfo.animId = skillAnimId;
        actionInfo.animName = skillAnimName;
        actionInfo.animSpeed = skillAnimSpeed;
        actionInfo.callback = callback;
        actionInfo.changeSpeedByAspd = changeSpeedByAspd;
        // A rejected request goes straight back to the pool. On acceptance the object itself is
        // passed to a play hook while the dictionary holds a clone.
        if (AddActionInfo(actionInfo, isForce) == false)
        {
            RecycleActionInfo(actionInfo, _agent);
            return;
        }
        // Only an accepted Idle arms the idle Play timer, with a random delay of 8 to 12 seconds.
        // Any other accepted action, or Idle while playing is forbidden, disarms it. A rejected
        // request leaves the timer as it was.
        if (_isForbidPlay == false && actionInfo.actionType == EnumActionType.Idle)
        {
            _playTime = Time.time + UnityEngine.Random.Range(8.0f, 12.0f);
        }
        else
        {
            _playTime = float.MaxValue;
        }
        {
            if (actionInfo.actionType == EnumActionType.Skill)
            {
                if (_agent.objType == ObjType.Player)
                {
                    PlayActionByActionId(actionInfo);
                }
                else
                {
                    PlayActionByAnimName(actionInfo);
                }
            }
            else
            {
                PlayActionByActionType(actionInfo);
            }
        }
    }

    ///添加到字典
    private bool AddActionInfo(ActionInfo actionInfo, bool isForce = false)
    {
        //强制播放-怒吼|Play-因为Action表转表是，ANI时间会被转换为0；同时怒吼和Play是Action表里两个不会循环播放的动作，因此怒吼和Play是可以重复使用的
        if (!isForce)
        {
            // Unless forced, the request is compared with every stored one, and it is refused if
            // any stored type ranks higher. A refused looping request is still stored so it can
            // resume once the higher one stops; a refused one-shot request is discarded.
            foreach (ActionInfo storedActionInfo in _dictActionInfo.Values)
            {
                //优先级判断
                if (_aniPriority.IndexOf(actionInfo.actionType) > _aniPriority.IndexOf(storedActionInfo.actionType))
                {
                    //保存动作
                    if (actionInfo.wrapMode == WrapMode.Loop)
                    {
                        if (_dictActionInfo.ContainsKey(actionInfo.actionType))
                        {
                            _dictActionInfo[actionInfo.actionType].Copy(actionInfo);
                        }
                        else
                        {
                            _dictActionInfo.Add(actionInfo.actionType, actionInfo.Clone(_agent));
                        }
                    }

                    return false;
                }
            }
        }

        //优先播放
        if (_curActionInfo != null && _curActionInfo.wrapMode != WrapMode.Loop && _dictActionInfo.ContainsKey(_curActionInfo.actionType))
        {
            // A one-shot action being interrupted finishes here: its callback gets the clip
            // length, and its stored entry is recycled and removed so StopActionByPriority will
            // not replay it.
            _curActionInfo.DoCallback(GetAnimLength(_curActionInfo));
            RecycleActionInfo(_dictActionInfo[_curActionInfo.actionType], _agent);
            _dictActionInfo.Remove(_curActionInfo.actionType);
            _curActionInfo = null;
        }

        //保存动作
        if (actionInfo.actionType != EnumActionType.Damage) //由于被攻击后，播放完动作后需要播放受击的循环动作。因此，受击类型动作不保存。
        {
            // An existing entry of this type is overwritten in place; otherwise a pooled clone is
            // added, keeping the stored object distinct from the one that is played.
            if (_dictActionInfo.ContainsKey(actionInfo.actionType))
            {
                _dictActionInfo[actionInfo.actionType].Copy(actionInfo);
            }
            else
            {
                _dictActionInfo.Add(actionInfo.actionType, actionInfo.Clone(_agent));
            }
        }

        return true;
    }

    ///停止动作，根据优先级重新播放
    public void StopActionByPriority(EnumActionType actionType)
    {
        // Ignored until ComChar is initialized.
        if (_comChar.isInitFinish == false)
            return;
        // Idle is the fallback at the bottom of the list and cannot be removed this way.
        if (actionType == EnumActionType.Idle)
        {
            Debug.LogError("不能停止Idle动作");
            return;
        }

        if (_dictActionInfo.ContainsKey(actionType))
        {
            RecycleActionInfo(_dictActionInfo[actionType], _agent);
            _dictActionInfo.Remove(actionType);
        }

        var actionInfo = GetHighestPriorityActionInfo();
        // Returns without a restart when there is nothing to play or the best remaining action is
        // already the one playing.
        if (actionInfo == null || (_curActionInfo != null && _curActionInfo.actionType == actionInfo.actionType))
            return;
        
        
        //处于骑乘状态播放动作
        if (this is ComActionPlayer && !ComActionPlayer.IsRidingActionType(actionInfo.actionType) && _agent.objType == ObjType.Player && _agent.GetComponent<ComPlayer>(false).IsRiding())
        {
            // While riding, a candidate that is not a riding action is stopped too, which removes
            // it and retries with the next stored type. Each pass removes one entry, so the
            // recursion ends at a valid type, at Idle (which logs and returns), or at an empty
            // dictionary.
            StopActionByPriority(actionInfo.actionType);
            return;
        }
        //处于地面骑乘状态播放动作
        if (this is ComActionPlayer && !ComActionPlayer.IsFlyingActionType(actionInfo.actionType) && _agent.objType == ObjType.Player && _agent.GetComponent<ComPlayer>(false).IsGetFlying())
        {
            // Same recursion while flying, for candidates that are not flying action types.
            StopActionByPriority(actionInfo.actionType);
            return;
        }

        // A clone is played so the stored entry stays in the dictionary as its own object.
        actionInfo = actionInfo.Clone(_agent);

        if (actionInfo.actionType == EnumActionType.Skill)
        {
            if (_agent.objType == ObjType.Player)
            {
                PlayActionByActionId(actionInfo);
            }
            else
            {
                PlayActionByAnimName(actionInfo);
            }
        }
        else
        {
            PlayActionByActionType(actionInfo);
        }
    }

    ///查找最高优先
    private ActionInfo GetHighestPriorityActionInfo()
    {
        // Scans in priority order, so the first stored type found is the highest; with an empty
        // dictionary it logs and returns null.
        for (int i = 0, imax = _aniPriority.Count; i < imax; ++i)
        {
            if (_dictActionInfo.ContainsKey(_aniPriority[i]))
            {
                return _dictActionInfo[_aniPriority[i]];
            }
        }

        Logger.LogError($"[动作]当前优先级最高的动作:无 name = {_agent.GetGameObjectName()}");
        return null;
    }

    public override void OnUpdate(float deltaTime)
    {
        if (!_agent.isInitFinish)
            return;

        // _playTime is reset before playing, so the idle animation fires once per arming; playing
        // Play does not re-arm it.
        if (Time.time > _playTime)
        {
            _playTime = float.MaxValue;
            PlayActionByPriority(EnumActionType.Play, WrapMode.Once);

            // Monsters also show an idle line above their head when the talk table has one for
            // their id.
            if (_agent.objType == ObjType.Monster)
            {
                var monsterTalkDao = Singleton<DaoManager>.Instance.GetDao(DBName.MonsterTalkDB) as MonsterTalkDao;
                int monsterId = _agent.GetComponent<ComMonster>().GetMonsterId();
                string talkMsg = monsterTalkDao.GetMonsterTalkMsg(monsterId, Constant.MonsterTalkType.IdleTalk);
                if (!string.IsNullOrEmpty(talkMsg))
                {
                   _agent.GetComponent<ComHeadBar>(false)?.ShowTalkMsg(true, talkMsg);
                }
            }
        }
    }

    public override void OnDestroy()
    {
        // Returns every stored entry and the current request to the shared pool before the base
        // teardown.
        foreach (var storedActionInfo in _dictActionInfo.Values)
        {
            RecycleActionInfo(storedActionInfo, _agent);
        }

        _dictActionInfo.Clear();
        if (_curActionInfo != null)
        {
            RecycleActionInfo(_curActionInfo, _agent);
            _curActionInfo = null;
        }
        base.OnDestroy();
    }

    /// <summary>
    /// Base length is 0; unless a subclass overrides it, this is the value passed to callbacks of
    /// interrupted one-shot actions.
    /// </summary>
    protected virtual float GetAnimLength(ActionInfo actionInfo)
    {
        return 0;
    }
}
