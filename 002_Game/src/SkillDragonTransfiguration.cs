/*
 * Runs a two-stage transformation. OnRelease plays the first-stage animation, and its callback
 * moves the skill to Releasing with the reported length as _aniTime. After animation plus
 * backswing, the skill goes on to OnAfterRelease only if Transfiguration was called; otherwise it
 * cancels 3 seconds later. OnAfterRelease rebuilds the model and opens a 3-second window, during
 * which AfterRelease requests the second-stage animation and OnTransfigurationTime resets the
 * window to that clip's length. OnFinish rebuilds the model again if the transformation state
 * differs and, for the hero, stores the server time as the animation end time.
 */
using UnityEngine;

public class SkillDragonTransfiguration : SkillBase
{
    /// <summary>
    /// Set only by Transfiguration. It gates the move to AfterRelease and the model check in
    /// OnFinish.
    /// </summary>
    private bool _isTransformation;
    /// <summary>
    /// True once the second-stage animation has started. It separates a normal end from a timeout.
    /// </summary>
    private bool _isShowEndAni;
    /// <summary>
    /// End window for AfterRelease: 3 seconds from OnAfterRelease, replaced by the second-stage
    /// length when that clip starts.
    /// </summary>
    private float _endAniTime;
    private float _endAniStartTime;
    /// <summary>
    /// Stays at its default when the agent is neither the hero nor has a ComPlayer.
    /// </summary>
    private EnumWeaponType _curWeaponTypeByStep2;

    public SkillDragonTransfiguration(Entity agent, SkillMeta meta) : base(agent, meta)
    {
        _skillHitIndex = 1;
        _isTransformation = false;

        // 变身使用的动画和武器相关，可能会被返回改变；需记录变身时的武器类型以保证动作的衔接
        if (agent.isHero)
        {
            _curWeaponTypeByStep2 = Singleton<SkillModule>.Instance.EquipWeaponType;
        }
        else if (agent.GetComponent<ComPlayer>(false) != null)
        {
            PlayerPropertyData data = agent.GetComponent<ComPlayer>(true).comProp.propertyData as PlayerPropertyData;
            _curWeaponTypeByStep2 = data.GetEquipWeaponType();
        }

        // Resets the stored animation end time to 0 for the skill id in SpecialTypeArg[0]. The
        // meta must be a SkillPlayerMeta with that argument, or this line throws.
        Singleton<SkillModule>.Instance.SetSkillAniEndTime(int.Parse((skillMeta as SkillPlayerMeta).SpecialTypeArg[0]), 0);
    }

    public override void OnUpdate(float deltaTime)
    {
        float curTime = Time.time;

        if (_step == EnumSkillStep.None)
        {
            return;
        }

        if (IsOverFrame())
        {
            OnFinish(true);
            return;
        }

        if (_step == EnumSkillStep.Casting)
        {
            // Casting ends once CastingTime has passed since _startTime.
            if (Time.time > _startTime + _meta.CastingTime)
            {
                OnRelease();
            }
        }
        else if (_step == EnumSkillStep.Releasing)
        {
            // Example: _aniTime 1.2 and Backswing 0.3 give a check at 1.5 s. A confirmed
            // transformation moves on; otherwise the skill cancels after 4.5 s.
            if (curTime > _startTime + _aniTime + _meta.Backswing)
            {
                if (_isTransformation)
                {
                    OnAfterRelease();
                }
                else if (!_isTransformation && curTime > _startTime + _aniTime + _meta.Backswing + 3)
                {
                    Logger.LogWarning("变身超过3秒未收到变身返回");
                    OnFinish(true);
                }
            }
        }
        else if (_step == EnumSkillStep.AfterRelease)
        {
            // While the owner is not initialised the window keeps running, so a long wait can end
            // in cancellation below.
            if (!_owner.isInitFinish)
            {
                return;
            }

            // After the second-stage clip starts, the skill ends normally once the clip's length
            // has passed. If the clip never starts, the 3-second window ends the skill as
            // cancelled.
            if (_isShowEndAni && curTime > _endAniStartTime + _endAniTime)
            {
                OnFinish();
            }
            else if (curTime > _endAniStartTime + _endAniTime)
            {
                OnFinish(true);
            }
            else if (!_isShowEndAni)
            {
                if (IsDead())
                {
                    OnFinish(true);
                    return;
                }

                // The second-stage animation id uses step 2 and the weapon type stored at
                // construction. The request repeats each frame until OnTransfigurationTime sets
                // _isShowEndAni.
                int animId = (_comAction as ComActionPlayer).GetAnimIdByActionType(EnumActionType.Skill, GetPlaySkillId(), 2, _curWeaponTypeByStep2);
                _comAction.PlayActionByPriority(EnumActionType.Skill, GetWrapMode(), false, 1, 1, animId, "", OnTransfigurationTime);
            }
        }
    }

    public override void OnRelease()
    {
        // Only a skill still in Casting is released; later calls return at once.
        if (_step != EnumSkillStep.Casting)
        {
            return;
        }
        _isForbidMove = true;
        if (_meta.SelectType == SkillSelectType.Target || _meta.SelectType == SkillSelectType.Ground)
        {
            _owner.GetComponent<ComTweenDir>(true).TurnToLookAtPos(_targetPos);
        }

        if (_owner.objType == ObjType.Player)
        {
            if (IsDead())
            {
                OnFinish(true);
                return;
            }

            // _aniTime stays at float.MaxValue until the animation callback reports the real
            // length. The callback also restarts _startTime, so Releasing timing counts from the
            // clip start.
            _aniTime = float.MaxValue;
            int animId = (_comAction as ComActionPlayer).GetAnimIdByActionType(EnumActionType.Skill, GetPlaySkillId(), 1, _curWeaponType);
            _comAction.PlayActionByPriority(EnumActionType.Skill, GetWrapMode(), false, 1, 1, animId, "", (time) =>
            {
                _step = EnumSkillStep.Releasing;
                _startTime = Time.time;
                _aniTime = time;
            });
        }
        else
        {
            if (IsDead())
            {
                OnFinish(true);
                return;
            }

            _aniTime = float.MaxValue;
            // Non-player owners play the meta's named animation at its AnimationSpeed instead of
            // an animation id.
            _comAction.PlayActionByPriority(EnumActionType.Skill, GetWrapMode(), false, 1, _meta.AnimationSpeed, 0, _meta.AnimationName, (time) =>
            {
                _step = EnumSkillStep.Releasing;
                _startTime = Time.time;
                _aniTime = time;
            });
        }
        PlayReleaseEffAudio();
    }

    public void Transfiguration()
    {
        _isTransformation = true;
    }

    /// <summary>
    /// Callback for the second-stage clip: its length and start time replace the 3-second window.
    /// </summary>
    private void OnTransfigurationTime(float time)
    {
        _endAniTime = time;
        _endAniStartTime = Time.time;
        _isShowEndAni = true;
    }

    protected override WrapMode GetWrapMode()
    {
        return WrapMode.ClampForever;
    }

    public override void OnFinish(bool isCancel = false)
    {
        base.OnFinish(isCancel);

        // The model is rebuilt only after a confirmed transformation, and only when the two
        // IsTransformation results differ.
        if (_isTransformation)
        {
            ComPlayer player = (_owner.GetComponent<ComPlayer>(false));
            if (player != null)
            {
                // 之前是变身状态WS/AE和变身之后WS/AE不一样
                if (player.IsTransformation(true) != player.IsTransformation(false))
                {
                    player.TransfigurationCreateModel();
                }
            }
        }

        // For the hero, the skill id in SpecialTypeArg[0] gets the current server time as its
        // animation end time, on every finish including cancels.
        if (_owner.isHero)
        {
            Singleton<SkillModule>.Instance.SetSkillAniEndTime(int.Parse((skillMeta as SkillPlayerMeta).SpecialTypeArg[0]), Singleton<TimeManager>.Instance.ServerTimeSecDouble);
        }
    }

    public override void OnAfterRelease()
    {
        _step = EnumSkillStep.AfterRelease;

        // 变身动作播放结束后播
        _endAniTime = 3.0f;
        _endAniStartTime = Time.time;
        // The model is rebuilt as soon as the transformation is confirmed; OnFinish may rebuild it
        // again.
        _owner.GetComponent<ComPlayer>(true).TransfigurationCreateModel();
    }

    public override void CancelSkill()
    {
        // 现在只要成功了技能就不再取消，技能协议会指定之后的相应状态
        if (!_isSuccess)
        {
            for (int i = 0, length = _listEffRelease.Count; i < length; i++)
            {
                _listEffRelease[i].OnDestroy();
            }

            _listEffRelease.Clear();

            _owner.GetComponent<ComSkill>(true).OnFinish(this);
        }
        else
        {
            // After success nothing is torn down. The hero only stores the end time, here under
            // the meta's own SkillID rather than SpecialTypeArg[0].
            if (_owner.isHero)
            {
                Singleton<SkillModule>.Instance.SetSkillAniEndTime(skillMeta.SkillID, Singleton<TimeManager>.Instance.ServerTimeSecDouble);
            }
        }
    }

    /// <summary>
    /// SpecialTypeArg[1] equal to "1" swaps which of the two ids is played. Example: SkillID 1001
    /// with args {"2001","1"} gives 2001 for an owner with the ChangeToDragon job and 1001 for any
    /// other; with {"2001","0"} the results swap. Needs at least two arguments.
    /// </summary>
    public int GetPlaySkillId()
    {
        SkillPlayerMeta meta = _meta as SkillPlayerMeta;
        // 目前龙玉的资源
        if (_owner.GetComponent<ComPlayer>(true).GetJob() == EnumJob.ChangeToDragon)
        {
            if (meta.SpecialTypeArg[1] == "1")
            {
                return int.Parse(meta.SpecialTypeArg[0]);
            }
            return _meta.SkillID;
        }
        else
        {
            if (meta.SpecialTypeArg[1] == "1")
            {
                return _meta.SkillID;
            }
            return int.Parse(meta.SpecialTypeArg[0]);
        }
    }
}
