/*
 * Drives an agent's death and revival through its other components, using three timer handles as
 * shared state. Die stops pending death and revive timers and cancels riding for a hero. If a
 * transfiguration is active, it defers death through a timer until the transfiguration ends.
 * PlayDie then disables skills, stops movement, clears buffs, plays the Die action and schedules
 * OnHeroDieAniEnd after the clip length. Relive waits 0.1 before PlayReliveAni runs the Relive
 * action and clears the hero's dead flag when it ends. Each Stop method stops one timer and nulls
 * its field, and the death callbacks check their field, so a stopped timer's late callback does
 * nothing.
 */
using UnityEngine;
using Proto;

public class ComDie : ComBase
{
    /// <summary>
    /// Timer that waits for a transfiguration to end before PlayDie runs; its callback returns at
    /// once when this field is null, which is how StopPlayDie cancels it.
    /// </summary>
    private Timer _playDieHandel;
    /// <summary>
    /// Delay of one die-clip length before OnHeroDieAniEnd(true); that method checks this field and
    /// ignores the call once it has been cleared.
    /// </summary>
    private Timer _playDieAniHandel;
    /// <summary>
    /// First holds the 0.1 delay set by Relive, then is replaced by the Relive clip-length delay
    /// that PlayReliveAni sets.
    /// </summary>
    private Timer _playReliveAniHandel;

    protected override void OnInit(object data)
    {
    }

    protected override void OnEnable()
    {
    }

    protected override void OnDisable()
    {
        // Stops and clears all three handles so that pending death or revive steps are cancelled
        // when the component is disabled.
        StopPlayReliveAni();
        StopPlayDieAni();
        StopPlayDie();
    }

    public override void OnUpdate(float deltaTime)
    {
        if (_agent.isHero)
        {
        }
    }

    public void StopPlayReliveAni()
    {
        if (_playReliveAniHandel != null)
        {
            _playReliveAniHandel.Stop();
            _playReliveAniHandel = null;
        }
    }

    public void StopPlayDieAni()
    {
        if (_playDieAniHandel != null)
        {
            _playDieAniHandel.Stop();
            _playDieAniHandel = null;
        }
    }

    public void StopPlayDie()
    {
        if (_playDieHandel != null)
        {
            _playDieHandel.Stop();
            _playDieHandel = null;
        }
    }

    public void Die(bool isPlayAction = true)
    {
        // Enabled here for the whole death and revive sequence; the end of the Relive animation,
        // the uninitialised-agent path in PlayReliveAni and ErrorDie turn it off again.
        isEnable = true;
        StopPlayDie();
        StopPlayReliveAni();
        // The hero component is null-checked below because non-hero agents may lack it; the skill
        // component is used without a check.
        ComHero heroCom = _agent.GetComponent<ComHero>(false);
        ComSkill skillCom = _agent.GetComponent<ComSkill>(true);
        if (heroCom != null)
        {
            if (heroCom.IsRiding())
            {
                heroCom.CancelRiding();
            }
            // Death is deferred while transfigured. The timer callback keeps returning while
            // heroCom.onTransfiguration is set. Once only the skill-side transfiguration remains,
            // it cancels that skill with reason Die, stops itself and calls PlayDie once.
            if (heroCom.onTransfiguration || skillCom.IsTransfiguration())
            {
                _playDieHandel = TimeManager.Instance.StartTimer(0, 0.3f, (time, isEnd) =>
                {
                    // Covers a callback that arrives after StopPlayDie, from Die, OnDisable or
                    // Relive, has already cleared the handle.
                    if (_playDieHandel == null)
                    {
                        return;
                    }
                    if (heroCom.onTransfiguration)
                    {
                        return;
                    }
                    if (skillCom.IsTransfiguration()) {
                        skillCom.CancelSkill((int)TransfigurationReason.Die);
                    }
                    // Clearing the handle first keeps this timer from calling PlayDie a second
                    // time.
                    StopPlayDie();
                    PlayDie(isPlayAction);
                });
                return;
            }
        }
        PlayDie(isPlayAction);
    }

    private void PlayDie(bool isPlayAction = true)
    {
        if (_agent.isHero)
        {
            // When the hero dies, all UI is hidden before the death sequence begins.
            UIMgr.Instance.HideAll();
        }
        // Cancels an earlier death's animation delay, so only this death reaches OnHeroDieAniEnd.
        StopPlayDieAni();
        _agent.GetComponent<ComSkill>(true).isEnable = false;
        _agent.GetComponent<ComMove>(true).StopMove();
        _agent.GetComponent<ComBuff>(true).ClearBuff();
        if (_agent.isHero)
        {
            _agent.GetComponent<ComHero>(true).SetDead(true);
            AIManager.Instance.StopAutoAttack();
            AIManager.Instance.StopAutoFight();
            AIManager.Instance.StopFollow();
            AIFindPathModel.Instance.StopFindPath();
            UserGuideModule.Instance.CutGuide();
        }

        ComAction comAction = _agent.GetComponent<ComAction>(false);
        // With an action, the clip length reported by the callback sets the delay: for a clip
        // length of 1.2, OnHeroDieAniEnd(true) runs 1.2 later. Otherwise Die is played once with
        // WrapMode.Default if a ComAction exists, and the end step runs at once with isByTimer
        // false, so it skips the handle check.
        if (isPlayAction && comAction != null)
        {
            comAction.PlayActionByPriority(EnumActionType.Die, WrapMode.ClampForever, isForce: false, 1,1,0,"",
                (acLen) =>
                {
                    _playDieAniHandel = TimeManager.Instance.DelayDoByTime(acLen, () => OnHeroDieAniEnd(true));
                });
        }
        else
        {
            comAction?.PlayActionByPriority(EnumActionType.Die, WrapMode.Default, isForce: false);
            OnHeroDieAniEnd(false);
        }
        // A monster with a DieTalk message shows that message and keeps its head bar for 2.0
        // before hiding it with reason "Die". Every other agent hides its head bar at once.
        bool useFakeDie = false;
        if (_agent.objType == ObjType.Monster)
        {
            var monsterTalkDao = DaoManager.Instance.GetDao(DBName.MonsterTalkDB) as MonsterTalkDao;
            var monsterId = _agent.GetComponent<ComMonster>(true).GetMonsterId();
           string dieMsg = monsterTalkDao.GetMonsterTalkMsg(monsterId, Constant.MonsterTalkType.DieTalk);
            if (!string.IsNullOrEmpty(dieMsg))
            {
                useFakeDie = true;
                _agent.GetComponent<ComHeadBar>(false)?.ShowTalkMsg(true, dieMsg);
            }
        }
        if (!useFakeDie)
        {
            _agent.GetComponent<ComHeadBar>(false)?.SetHide(true, "Die");
        }
        else {
            TimeManager.Instance.DelayDoByTime(2.0f, () => { _agent.GetComponent<ComHeadBar>(false)?.SetHide(true, "Die"); });
        }
        _agent.GetComponent<ComChar>(false)?.ClearAtkIdle();
    }

    /// <summary>
    /// A call from the die-animation timer continues only while its handle is still set. A live hero
    /// that is no longer in the dead state only hides the death UI.
    /// </summary>
    private void OnHeroDieAniEnd(bool isByTimer)
    {
        if (isByTimer && _playDieAniHandel == null)
        {
            return;
        }
        StopPlayDieAni();
        if (_agent.isHero && !_agent.isDestroy && !_agent.GetComponent<ComHero>(true).IsDeadState())
        {
            Singleton<CharModel>.Instance.OnDieHideUI();
            return;
        }

        // A hero records the death in heroDieData and is hidden in observer mode. Another agent is
        // hidden only if it has a ComProperty and its Attr_Observe value is non-zero.
        if (_agent.isHero)
        {
            Singleton<CharModel>.Instance.heroDieData.Die();
            _agent.SetHide(Singleton<HeroModel>.Instance.IsObMod(), "ObMod");
        }
        else
        {
            var prop_com = _agent.GetComponent<ComProperty>(false);
            if (prop_com != null)
            {
                _agent.SetHide(prop_com.propertyData.GetIntValue(PropCode.Attr_Observe)!=0, "ObMod");
            }
        }
        
        // Every call that gets past the two early returns broadcasts OnCharDie with the agent's
        // id.
        UIMgr.Instance.Broadcast(UIEventType.OnCharDie, _agent.objId);
    }

    /// <summary>
    /// This sets the hero's dead flag to true rather than clearing it; the flag goes false only in
    /// the Relive end callback. The head bar is shown again at once, using the same "Die" reason
    /// that PlayDie used to hide it.
    /// </summary>
    public void Relive()
    {
        if (_agent.isHero)
        {
            _agent.GetComponent<ComHero>(true).SetDead(true);
        }
        StopPlayDie();
        _playReliveAniHandel = TimeManager.Instance.DelayDoByTime(0.1f, PlayReliveAni);
        //延迟执行回调保证角色完全初始化后获取actionController
        _agent.GetComponent<ComHeadBar>(false)?.SetHide(false, "Die");
    }

    private void PlayReliveAni()
    {
        // If the agent is still not initialised after the 0.1 delay, no Relive animation plays and
        // the component is simply disabled.
        if (!_agent.isInitFinish)
        {
            isEnable = false;
            return;
        }
        // Clears the 0.1 delay handle before it is replaced by the clip-length delay below.
        StopPlayReliveAni();
        //播放复活动画，播完后结束
        _agent.GetComponent<ComAction>(true).PlayActionByPriority(EnumActionType.Relive, WrapMode.Once, isForce: false, 1, 1.0f, 0, "",
            (actionLen) =>
            {
                // After the clip length, the dead flag is cleared and the Relive action stops,
                // unless the agent was destroyed or this timer was stopped in the meantime.
                _playReliveAniHandel = TimeManager.Instance.DelayDoByTime(actionLen, () =>
                {
                    if (_agent.isDestroy)
                    {
                        return;
                    }
                    if (_agent.isHero)
                    {
                        _agent.GetComponent<ComHero>(true).SetDead(false);
                    }
                    isEnable = false;
                    _agent.GetComponent<ComAction>(true).StopActionByPriority(EnumActionType.Relive);
                    Singleton<UserGuideModule>.Instance.CheckIsWait();
                });
            }
        );
        // The Die action is stopped right after the Relive action is requested.
        _agent.GetComponent<ComAction>(true).StopActionByPriority(EnumActionType.Die);
    }

    /// <summary>
    /// Disables the component and stops the Die action without touching any timer or the hero's
    /// dead flag.
    /// </summary>
    public void ErrorDie()
    {
        isEnable = false;
        _agent.GetComponent<ComAction>(true).StopActionByPriority(EnumActionType.Die);
    }
}
