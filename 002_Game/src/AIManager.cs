/*
 * Runs the hero's automatic behaviour every frame: potion use, pet skills, path following,
 * auto-fight and follow-up attacks after a manual skill. Update checks its branches in priority
 * order, and at most one of pet skill, follow, auto-fight or auto-attack runs in a frame. The
 * fight branch picks up drops, paths to portals, chooses a target and a skill, and either casts at
 * once or paths into range and casts on arrival. The branches share a cached skill, a pending
 * pick-up setting and a set of timestamps that limit how often each step can act. SetHeroAgent
 * must be called first, because most paths dereference _hero without a null check.
 */
using System;
using System.Collections.Generic;


using UnityEngine;

/// <summary>
/// A single scene instance through MonoSingleton; Unity drives it by calling Update each frame.
/// </summary>
public class AIManager : MonoSingleton<AIManager>
{
    public bool IsGMMod = false;
    /// <summary>
    /// Set only by SetHeroAgent; the fight, attack and skill paths read it, and most of them do not
    /// check it for null.
    /// </summary>
    private Entity _hero;
    /// <summary>
    /// Null when SetHeroAgent gets null; in that case Update skips the manual-attack branch.
    /// </summary>
    private ComHero _comHero;

    //自动攻击（自动战斗）
    private bool _isAutoAttack;//标记是否自动战斗
    /// <summary>
    /// The backing field is also written directly by SetLockTarget, SetSkillDataCache and UseSkill,
    /// which skips both the derivant guard and the UI broadcast in the property setter.
    /// </summary>
    private SkillData _skillDataCache = null;//技能缓存（播放完此技能则停止自动战斗）
    /// <summary>
    /// Holds a "startAction" delegate that UseSkill runs once after the next successful StartSkill;
    /// it chains a skill behind the summon skill it needs.
    /// </summary>
    private GameData _skillDataCacheArgs;
    /// <summary>
    /// Read-only view of the hero position captured by StartAutoFight.
    /// </summary>
    public Vector3 autoFightCentre => _autoFightCentre;
    public SkillData skillDataCache {
        get {
            return _skillDataCache;
        }
        private set {
            // While the hero exists, is not destroyed and its current skill reports IsDerivant,
            // every assignment is ignored, including null, and no broadcast is sent.
            if (null != _hero && !_hero.isDestroy && _hero.GetComponent<ComSkill>().IsDerivant())
                return;

            _skillDataCache = value;
            ///更新技能栏显示
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.UpdateSkillCache);
        }
    }

    //自动搜寻目标（自动战斗）
    private bool _isAutoFighting;//标记是否自动搜寻目标
    /// <summary>
    /// None means no pick-up is pending. UsePickUpItem sets it, while StartAutoFight and
    /// CancelPickUp reset it; any other value makes the fight and attack loops work only on picking
    /// up.
    /// </summary>
    private AIData.PickUpSetting _pickUpSetting;//搜寻状态拾取物品设置
    /// <summary>
    /// Set when a non-pathing pick-up attempt finds a drop out of range; AutoFightAttack then
    /// retries with pathing enabled.
    /// </summary>
    private bool _isPickUpTwice = false;//自动寻路附近没有目标，再来一次，当过来寻路拾取失败，怪物出现的时候，主角一直无动作情况
    /// <summary>
    /// Shared throttle stamp for AutoFightControllerCheck; it is pushed forward while a non-normal
    /// skill plays.
    /// </summary>
    private float _lastAutoFightTime;//最近一次自动搜寻目标，自动释放技能或自动移动时间
    /// <summary>
    /// Unlike the other stamps, this one stores the next allowed time (now + 0.5 s), not the last
    /// time.
    /// </summary>
    private float _lastAutoFindMoveTime;//最近一次自动寻路时间(给3D取值作距离优化用的)
    /// <summary>
    /// Pick checks run at most every 0.5 s after this stamp. OnPickSucceed resets it to 0 so the
    /// next check runs at once.
    /// </summary>
    private float _lastPickUpTime; //最近一次拾取时间
    private float _lastMedicineTime; //最近一次药品恢复
    private float _lastPetTime;//最近一次宠物技能
    private float _lastAutoPetTime; //最近一次自动使用宠物技能
    /// <summary>
    /// Stores the next allowed wander time in whole server seconds, not the last wander time.
    /// </summary>
    private float _lastWalkAroundAtWill = 0f;

    /// <summary>
    /// Counts SearchTargetPlace calls, not seconds. The first search fires on the 30th call and the
    /// counter then drops to 20, so later searches fire every 10 calls; reaching the dungeon
    /// trigger resets it to 0.
    /// </summary>
    private int _searchNewPlaceTime = 0;

    /// 挂机中心
    private Vector3 _autoFightCentre;

    /// <summary>
    /// While true, Update does nothing but the potion check and GotoUsePetSkill; StopAutoFight and
    /// StopAutoAttack clear it.
    /// </summary>
    public bool isGotoRelPetSkill = false;
    public bool isAddPetFood = false;
    private bool _hasAnyTarget = false;


    /// <summary>
    /// Pass null to clear the hero; _comHero then becomes null through the null-conditional. The
    /// same agent is forwarded to the three AI models so they all act on one hero.
    /// </summary>
    public void SetHeroAgent(Entity agent)
    {
        _hero = agent;
        _comHero = agent?.GetComponent<ComHero>();
        Singleton<AIModel>.Instance.SetHeroAgent(agent);
        Singleton<AISearchTargetModel>.Instance.SetHeroAgent(agent);
        Singleton<AIFindPathModel>.Instance.SetHeroAgent(agent);
    }

    /// <summary>
    /// Forwards preloading to the AI and path-finding models; Update stays idle while AIModel
    /// reports it is still loading.
    /// </summary>
    public void PreLoad()
    {
        Singleton<AIModel>.Instance.PreLoad();
        Singleton<AIFindPathModel>.Instance.PreLoad();
    }

    private void Update()
    {
        //读取配置
        if (Singleton<AIModel>.Instance.IsWaitLoading())
            return;

        // Placed before every early return, so potions are still used during pet-skill jumps,
        // following and fighting.
        DoAutoMedicineCheck();

        // A requested pet-skill jump takes the whole frame, ahead of following and fighting.
        if (isGotoRelPetSkill)//跳转使用宠物技能
        {
            GotoUsePetSkill();
            return;
        }

        //自动寻路
        if (Singleton<AIFindPathModel>.Instance.IsAutoFollowing())
        {
            // Active path following has priority over both auto-fight and auto-attack.
            Singleton<AIFindPathModel>.Instance.FollowTo();
            return;
        }

        if (_isAutoFighting)
        {
            DoAutoFighting();
        }
        else if (null != _comHero)
        {
            // The attack branch runs when the hero is attack-idle or the dungeon-stage update
            // returns false. A leftover Tips path hint is hidden and reset before attacking.
            if (_comHero.IsAtkIdle() || !Singleton<AIFindPathModel>.Instance.UpdataDupStage())
            {
                if (Singleton<AIFindPathModel>.Instance.GetIsFinding() == AIData.EnumFindPathState.Tips)
                {
                    Singleton<AIFindPathModel>.Instance.HideFindPath();
                    Singleton<AIFindPathModel>.Instance.SetIsFinding(AIData.EnumFindPathState.None);
                }
                DoAutoAttack();
            }
        }
    }

    /// <summary>
    /// Delegates to AISearchTargetModel, which owns the lock target.
    /// </summary>
    public Entity GetLockTarget()
    {
        return Singleton<AISearchTargetModel>.Instance.GetLockTarget();
    }

    public void SetLockTarget(Entity agent)
    {
        // Clears the cached skill field directly, with no derivant guard and no broadcast, so a
        // skill queued for the old target is not cast at the new one.
        _skillDataCache = null;
        Singleton<AISearchTargetModel>.Instance.SetLockTarget(agent);
    }

    public bool IsAutoFighting()
    {
        return _isAutoFighting;
    }

    /// 开始自动战斗
    public void StartAutoFight()
    {
        // The hero comes from CharManager here, while the range check below uses _hero; both must
        // refer to the same hero.
        var heroAgent = MonoSingleton<CharManager>.Instance.GetHeroAgent();
        if (null == heroAgent)
            return;

        _isAutoFighting = true;

        Singleton<TaskModule>.Instance.SetCurrentRollTaskState(RollTaskState.AutoFight);

        isAddPetFood = true;
        _pickUpSetting = AIData.PickUpSetting.None;
        // The wander and return-to-centre logic later measures from this position.
        _autoFightCentre = heroAgent.GetPos();

        var target = GetLockTarget();
        if (null != target)
        {
            GlobalMeta meta = Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0) as GlobalMeta;
            // A previous lock target is kept only if it passes the flying-state check and lies
            // within CancelSelectRange. Distances are compared squared: with a range of 10, a
            // squared distance of 101 clears the target.
            if (!AtkBattlePanelCheck(target) || Singleton<ToolManager>.Instance.CalcDistanceSquare(_hero.GetPos(), target.GetPos(), true) > meta.CancelSelectRange * meta.CancelSelectRange)
            {
                Singleton<AISearchTargetModel>.Instance.LockTargetData.ClearTarget();
            }
        }

        // Stops team following, which would otherwise take priority in Update and block the fight
        // branch.
        StopFollow();
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.MainAutoFight);
    }

    /// 结束自动战斗
    public void StopAutoFight()
    {
        // Leaves _pickUpSetting and the skill cache as they are; the attack branch can still act
        // on them.
        _isAutoFighting = false;
        isGotoRelPetSkill = false;
        Singleton<TaskModule>.Instance.SetCurrentRollTaskState(RollTaskState.AutoGo);
        Singleton<AIModel>.Instance.CancelEnterDungeon();
        Singleton<TaskModule>.Instance.ClearAimMonsterId();

        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.MainAutoFight);
    }

    /// <summary>
    /// Returns Get when the nearest drop was in range and a pick request was sent, None when there
    /// is no drop, and RankOut when the drop is out of range. With the "autopick" privilege, mode 2
    /// requests every nearby drop; otherwise mode 1 requests only this one.
    /// </summary>
    private AIData.PickUpOptType DoAutoPickUp(bool isFindPath = false)
    {
        var drop = MonoSingleton<CharManager>.Instance.GetNearestCanPickUpDrop();
        if (null == drop || drop.isDestroy)
            return AIData.PickUpOptType.None;

        var dropTestCom = drop.GetComponent<ComDrop>();
        if (dropTestCom.IsInHeroPickUpRange())
        {
            //拾取物品
            if (Singleton<RechargeModule>.Instance.GetPrivilege("autopick") <= 0)//拾取一个
            {
                Singleton<CharModule>.Instance.SendPickUpItem(1, new List<Entity>() { drop });
            }
            else //范围内全部
            {
                var list = MonoSingleton<CharManager>.Instance.GetNearestCanPickUpDropList();
                Singleton<CharModule>.Instance.SendPickUpItem(2, list);
            }
            return AIData.PickUpOptType.Get;
        }

        //寻路移动，拾取物品目标点寻到目标物所在地左右3米范围内的静止点，2米范围内认为到达目标物
        //碰撞体积，角色寻找拾取物距离到达角色位置1.1+0.5，拾取物寻找了角色距离<1.1+0.5，都正在移动的情况下，角色不能拾取
        if (isFindPath)
        {
            int priv = Singleton<RechargeModule>.Instance.GetPrivilege("autopick");
            // With the privilege, the configured RangePick is divided by 10000; without it the
            // range is 3. The path stops 0.1 short, so a RangePick of 30000 gives a stop distance
            // of 2.9.
            float findDis = priv > 0 ? (Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0) as GlobalMeta).RangePick / 10000 : 3f;
            Singleton<AIFindPathModel>.Instance.StartFindPath(
                drop.GetPos(),
                findDis - 0.1f,
                () =>
                {
                    // The drop can vanish or become unpickable during the walk, so the arrival
                    // callback checks again before sending anything.
                    if (null == drop || drop.isDestroy)
                        return;

                    if (!dropTestCom.IsCanPickUp())
                        return;

                    // UsePick is a one-shot setting and is consumed when the walk arrives.
                    if (_pickUpSetting == AIData.PickUpSetting.UsePick)
                        _pickUpSetting = AIData.PickUpSetting.None;

                    // Uses the privilege read when the path started, not its value on arrival.
                    if (priv <= 0)//拾取一个
                    {
                        Singleton<CharModule>.Instance.SendPickUpItem(1, new List<Entity>() { drop });
                    }
                    else
                    {
                        var list = MonoSingleton<CharManager>.Instance.GetNearestCanPickUpDropList();
                        Singleton<CharModule>.Instance.SendPickUpItem(2, list);
                    }
                },
                false, false, true, true, true, 100f);
        }

        return AIData.PickUpOptType.RankOut;
    }

    private void DoAutoMedicineCheck()
    {
        //冷却
        var tempTime = Time.time;
        // At most one potion check per second. The stamp starts at 0, so the first check happens
        // once Time.time reaches 1.
        if (tempTime - _lastMedicineTime < 1)
        {
            return;
        }
        _lastMedicineTime = tempTime;

        //主角可用
        var heroAgent = MonoSingleton<CharManager>.Instance.GetHeroAgent();
        // Skips the check while the hero is missing, dead, destroyed or has no hero data.
        if (null == heroAgent || heroAgent.GetComponent<ComHero>().IsDeadOrDeadState() || heroAgent.isDestroy ||
            Singleton<HeroModel>.Instance.heroData == null)
            return;

        //吃药，血
        DoAutoMedicine(PropCode.Attr_CurHp);
        //吃药，蓝
        if (Singleton<HeroModel>.Instance.GetCharacterCreation().JobConsume == EnumJobConsume.Mp)
            DoAutoMedicine(PropCode.Attr_CurMp);
    }

    private void DoAutoMedicine(PropCode propCode)
    {
        // Any prop code other than HP or MP leaves the list null, so the method returns without
        // acting.
        float value = 100;
        List<AutoAttackData.ItemInfoSetting> list = null;
        //血
        if (propCode == PropCode.Attr_CurHp)
        {
            value = Singleton<HeroModel>.Instance.heroData.GetHpPercent() * 100;
            list = Singleton<AutoAttackModel>.Instance.hpItemSetting;
        }
        //蓝
        if (propCode == PropCode.Attr_CurMp)
        {
            value = Singleton<HeroModel>.Instance.heroData.GetMpPercent() * 100;
            list = Singleton<AutoAttackModel>.Instance.mpItemSetting;
        }

        // A full bar (exactly 100 percent) never triggers a potion.
        if (value == 100 || null == list)
        {
            return;
        }

        //从百分比低的开始吃
        foreach (var autoSetting in list)
        {
            //满足吃药需求
            if (value <= autoSetting.value)
            {
                //吃药并添加CD状态
                bool isUsed = Singleton<ItemModel>.Instance.UseAutoAttackItem(autoSetting.itemId);
                if (isUsed) { return; }
            }
            else
            {
                continue;
            }
        }
    }

    private void GotoUsePetSkill()
    {
        //冷却
        var tempTime = Time.time;
        // Re-casts the main pet skill every 0.15 s while isGotoRelPetSkill stays set; this method
        // never clears the flag.
        if (tempTime - _lastPetTime < 0.15f)
            return;
        _lastPetTime = tempTime;

        Singleton<PetModel>.Instance.PetUseSkill(Singleton<PetModel>.Instance.NowMainSkillPet);
    }

    /// <summary>
    /// A pure time gate: it returns true at most once per 0.5 s. It is evaluated first in
    /// DoAutoFighting, so the window restarts even when the pet switch is off or the pet cannot
    /// cast.
    /// </summary>
    private bool AutoUsePetSkill()
    {
        var tempTime = Time.time;

        if (tempTime - _lastAutoPetTime < 0.5f)
            return false;

        _lastAutoPetTime = tempTime;

        return true;
    }

    /// 自动战斗
    private void DoAutoFighting()
    {
        //主角可用
        if (!AutoFightHeroCheck())
            return;

        //拾取物品，优先级高，当自动战斗在移动或者恢复到出生状态，才将状态恢复至出生状态
        AutoFightPickCheck();

        //有拾取物品的情况下，不做其他
        if (_pickUpSetting != AIData.PickUpSetting.None)
            return;

        //控制状态检测
        if (!AutoFightControllerCheck())
            return;

        //宠物技能
        if (AutoUsePetSkill()
            && Singleton<AutoAttackModel>.Instance.GetAutoPetSkill == 1//宠物技能开关
            && Singleton<PetModel>.Instance.CanAutoReleasePetSkill(Singleton<PetModel>.Instance.NowMainSkillPet, false, false))
        {
            // A pet cast takes the frame, and the attack waits for a later one.
            Singleton<PetModel>.Instance.PetUseSkill(Singleton<PetModel>.Instance.NowMainSkillPet, true, true);
            return;
        }

        //传送门
        if (AutoFightMoveToTrans())
            return;

        //自动搜寻目标、使用技能
        AutoFightAttack();
    }

    /// <summary>
    /// Returns false for a missing or dead hero; public so other code can ask whether auto-fight
    /// may act.
    /// </summary>
    public bool AutoFightHeroCheck()
    {
        if (null == _hero)
        {
            return false;
        }

        if (_hero.GetComponent<ComHero>().IsDeadOrDeadState())
            return false;

        return true;
    }

    /// 控制状态检测
    private bool AutoFightControllerCheck()
    {
        float tempTime = Time.time;

        var comSkillTest = _hero.GetComponent<ComSkill>();
        if (comSkillTest.isEnable)
        {
            if (!comSkillTest.IsNormalAttack())
            {
                _lastAutoFightTime = tempTime;
                return false;
            }
        }
        else
        {
            if (tempTime - _lastAutoFightTime < 0.15f)
            {
                //限制控制频率
                return false;
            }
            _lastAutoFightTime = tempTime;
        }

        ///如果移动组件在，说明在处于寻路状态，判断次寻路状态是自动寻路还是随机走动
        ComMove comMove = _hero.GetComponent<ComMove>(false);
        if (null != comMove && comMove.isEnable)
        {
            if (null != skillDataCache)
            {
                ///有技能缓存，而且不是普通攻击技能，才可以中断当前状态继续执行缓存技能
                if (Singleton<SkillModule>.Instance.IsNormalAttackSkillId(skillDataCache.SkillId))
                {
                    // A cached normal attack is not worth interrupting movement for, so it is
                    // discarded.
                    skillDataCache = null;
                }
                else
                {
                    return true;
                }
            }

            ///在寻路状态中，每帧执行ai控制器和移动控制器处理，性能消耗
            ///每0.5秒执行一次
            if (_lastAutoFindMoveTime < Time.time)
            {
                _lastAutoFindMoveTime = Time.time + 0.5f;
                return true;
            }

            return false;
        }

        return true;

    }

    private void AutoFightPickCheck()
    {
        float tempTime = Time.time;
        // At most one pick attempt per 0.5 s. A Get result leaves the stamp as it was, so the next
        // frame tries again at once to grab more drops.
        if (tempTime - _lastPickUpTime < 0.5f)
        {
            return;
        }

        AIData.PickUpOptType opt;
        if (_pickUpSetting == AIData.PickUpSetting.None)
        {
            // Without a pending pick-up, only in-range drops are taken and no pathing starts.
            opt = DoAutoPickUp();
            if (opt != AIData.PickUpOptType.Get)
            {
                _lastPickUpTime = tempTime;
            }
            // RankOut arms the pathing retry in AutoFightAttack. Any other result disarms it.
            _isPickUpTwice = opt == AIData.PickUpOptType.RankOut;
            return;
        }

        //满足技能释放控制状态频率
        if (!AutoFightControllerCheck())
        {
            _lastPickUpTime = tempTime;
            return;
        }

        // With a pending pick-up, the check waits for the controller gate and then paths to the
        // drop. UsePick is cleared unless the drop is still out of range.
        opt = DoAutoPickUp(true);
        if (_pickUpSetting == AIData.PickUpSetting.UsePick && opt != AIData.PickUpOptType.RankOut)
        {
            _pickUpSetting = AIData.PickUpSetting.None;
        }
        if (opt != AIData.PickUpOptType.Get)
        {
            _lastPickUpTime = tempTime;
        }
        _isPickUpTwice = false;//成功寻路到目标物，再来寻找拾取物情况不考虑
    }

    ///到达传送门自动传送
    private bool AutoFightMoveToTrans()
    {
        var territoryModel = Singleton<TerritoryModel>.Instance;

        // Portal seeking is off in these territory and guild dungeons.
        if (territoryModel.IsInTerriToryKaiHuang() || Singleton<GuildDungeonModel>.Instance.IsInGuildDungeon())
            return false;

        var mapModel = Singleton<MapModel>.Instance;
        if (mapModel.IsDungeonMap())
        {
            var dictMapTrans = MonoSingleton<CharManager>.Instance.GetDictMapTrans();
            // Paths to the first enabled map portal in the dictionary's enumeration order, with a
            // stop distance of 0. Returning true skips attacking this frame.
            foreach (var item in dictMapTrans.Values)
            {
                if (item.objType != ObjType.MapTrans || !item.GetComponent<ComMapTrans>().isEnable)
                    continue;

                Singleton<AIFindPathModel>.Instance.StartFindPath(item.GetPos(), 0f, null, false, false, true, false, true, 100f);
                return true;
            }
        }

        return false;
    }

    /// 自动搜寻目标、使用技能（自动战斗）
    private void AutoFightAttack()
    {
        //搜索目标处理
        var atkTarget = GetLockTarget();
        //判断目标是否有效（死亡、消失）
        if (null != atkTarget)
        {
            // The lock target is dropped when it is destroyed, no longer attackable, or
            // CheckNeedBackToTheBeginning flags it with a distance argument of 10.
            if(atkTarget.isDestroy || !atkTarget.GetComponent<ComChar>().CheckAttackAllow() || Singleton<AISearchTargetModel>.Instance.CheckNeedBackToTheBeginning(atkTarget, true, 10f))
            {
                Singleton<AISearchTargetModel>.Instance.LockTargetData.ClearTarget();
                atkTarget = null;
            }
        }

        //没有拾取，那么说明寻路结束到目标物的移动控制频率势必大于拾取控制频率，这里按照控制器控制频率来
        AIData.PickUpOptType pickupOpt = AIData.PickUpOptType.None;
        // A Get or RankOut result here sends control to the else branch and returns, so picking up
        // takes precedence over attacking.
        if (_isPickUpTwice)
            pickupOpt = DoAutoPickUp(true);
        //控制状态检测
        //自动寻找怪物的情况下，当发现怪物时，需要中断寻路行为，过滤部分表现
        bool isMove = _hero.GetComponent<ComMove>().isEnable;
        bool isStopFindPath = !isMove;//没有寻路移动状态时
        // _hasAnyTarget has to be set for movement to be interrupted by a fight.
        bool isInterruptFindPathToFight = isMove && _hasAnyTarget && Singleton<AIModel>.Instance.IsInterruptFindPathToFight();//寻路状态下，当大于指定距离时打断寻路
        // A new target is searched only while standing still or when the move may be interrupted.
        // Otherwise the current movement continues untouched.
        if (pickupOpt == AIData.PickUpOptType.None && ((isStopFindPath) || isInterruptFindPathToFight))
        {
            if (null == atkTarget || atkTarget.isDestroy || atkTarget.GetComponent<ComChar>().IsDeadOrDeadState())
            {
                // Looks for the nearest target within the configured attack scope range.
                atkTarget = Singleton<AISearchTargetModel>.Instance.GetNearestTarget(Singleton<AutoAttackModel>.Instance.AttackScopeRange);
                if (null == atkTarget || Singleton<AISearchTargetModel>.Instance.CheckNeedBackToTheBeginning(atkTarget, !isInterruptFindPathToFight, 0f))//未找到要搜索的目标对象
                {
                    // With no usable target, the lock and the cached skill are cleared and the
                    // hero searches the map instead.
                    Singleton<AISearchTargetModel>.Instance.LockTargetData.SetTarget(null);

                    skillDataCache = null;
                    SearchTargetPlace();
                    return;
                }
                //设置最佳搜索对象
                Singleton<AISearchTargetModel>.Instance.LockTargetData.SetTarget(atkTarget);
            }
        }
        else
        {
            return;
        }

        //获取有效技能
        var (skillData, range) = GetSkillByTargetRange(atkTarget);
        // A negative range means the target is invalid or no candidate skill has any distance.
        if (range < 0)
        {
            return;
        }

        if (null != skillData)
        {
            skillDataCache = skillData;
        }

        // Range 0 means a skill can be cast now. Otherwise the hero paths to 0.1 inside the range,
        // and on arrival UseSkillFindPathAfter casts whatever is then cached; an empty cache means
        // nothing is cast.
        if (null != skillData && range == 0)
        {
            UseSkillFindPathAfter();
        }
        else
        {
            Singleton<AIFindPathModel>.Instance.StartFindPath(atkTarget.GetPos(),
                range - 0.1f,
                UseSkillFindPathAfter,
                false, false, true, false, true, 100f);
        }


    }

    public bool CanSearchTarget()
    {
        // Searching stops once the dungeon is won.
        if (Singleton<DungeonModel>.Instance.IsOverWin())
            return false;

        return true;
    }

    public void SearchTargetPlace()
    {
        if (!CanSearchTarget())
        {
            return;
        }

        //怪物出现间隔时间大于30(34秒左右，开启挂机到第一次怪物刷新需要30秒）
        _searchNewPlaceTime++;
        if (_searchNewPlaceTime < 30)
        {
            return;
        }
        // Dropping the counter to 20 instead of 0 makes later searches fire every 10 calls.
        _searchNewPlaceTime = 20;

        // Only in normal dungeons on maps without the Stand flag, and only when a trigger point is
        // known.
        if (!Singleton<MapModel>.Instance.mapmeta.Stand && Singleton<DungeonModel>.Instance.CheckInNormalDungeon() && null != Singleton<DungeonModel>.Instance.curDupTriggerMeta)
        {
            var duplicateTriggerMeta = Singleton<DungeonModel>.Instance.curDupTriggerMeta;
            // The meta's H value becomes the vertical axis; X and Y become the ground-plane x and
            // z.
            var pos = new Vector3(
                duplicateTriggerMeta.X,
                duplicateTriggerMeta.H,
                duplicateTriggerMeta.Y
            );
            // Within 2 units of the trigger (a squared distance under 4) on the same map, the
            // server is asked for monster positions and the counter restarts from 0.
            if (duplicateTriggerMeta.MapCode == Singleton<MapModel>.Instance.mapCode
                && Singleton<ToolManager>.Instance.CalcDistanceSquare(pos, _hero.GetPos(), true) < 2 * 2)
            {
                Singleton<GameModule>.Instance.SendMapMesterPos();
                _searchNewPlaceTime = 0;
            }
            else
            {
                // Otherwise the hero paths to the trigger, which may be on another map given its
                // MapCode.
                Singleton<AIFindPathModel>.Instance.StartFindPath(
                    duplicateTriggerMeta.MapCode,
                    pos,
                    null);
                _hasAnyTarget = false;
            }
            return;
        }

        //在自动战斗搜索范围随机走动
        WalkAroundAtWill(Singleton<AutoAttackModel>.Instance.AttackScopeWaitRange);
    }

    /// <summary>
    /// Object id 0 means the server gave no target, so the hero wanders. Otherwise the coordinates
    /// are in 1/10000 units: x = 125000 becomes 12.5. The h value becomes the vertical axis.
    /// </summary>
    public void SetServerSearchTargetPos(uint objId, int x, int h, int y)
    {
        if (objId == 0)
        {
            WalkAroundAtWill(Singleton<AutoAttackModel>.Instance.AttackScopeWaitRange);
        }
        else
        {
            Singleton<AIFindPathModel>.Instance.StartFindPath(
                    new Vector3(x * 0.0001f, h * 0.0001f, y * 0.0001f),
                    0f, null, false, false, true, true, true, 100f);
        }
    }

    /// 随机走动
    /// <param name="range">活动范围（为0的话则走动到挂机中心）</param>
    public void WalkAroundAtWill(float range = 40f)
    {
        // Range 0 sends the hero straight back to the fight centre, without the 3 s throttle.
        if (range == 0)
        {
            Singleton<AIFindPathModel>.Instance.StartFindPath(autoFightCentre, 0f, null, false, false, true, true, true, 100f);
            return;
        }

        if (_lastWalkAroundAtWill > Singleton<TimeManager>.Instance.ServerTimeSecInt)
            return;
        // Allows at most one wander per 3 server seconds. The slot is used up even if the raycast
        // below misses.
        _lastWalkAroundAtWill = Singleton<TimeManager>.Instance.ServerTimeSecInt + 3;//需要求服务器给定时间

        var tmpHero = MonoSingleton<CharManager>.Instance.GetHeroAgent();
        Vector2 wanderPos = Singleton<ToolManager>.Instance.GetRandomInCircle(range);//目标点

        var heroPos = tmpHero.GetPos();
        RaycastHit hit;
        // Picks a random point within the range around the hero, casts down from 100 units above
        // it for up to 200 units, and keeps only hits on the Ground layer. A miss means no move.
        if (Physics.Raycast(new Vector3(heroPos.x + wanderPos.x, heroPos.y + 100, heroPos.z + wanderPos.y), Vector3.down, out hit, 200, LayerMask.GetMask("Ground")))
        {
            //只在野区转圈圈
            //安全区、副本内转圈圈，随机移动范围进行调整
            bool curIsPlayerKill = Singleton<AutoAttackModel>.Instance.GetAttackScope == 1;
            bool curIsInDungeon = Singleton<DungeonModel>.Instance.CheckInDungeon();
            bool curDistange = Singleton<ToolManager>.Instance.CalcDistanceSquare(_autoFightCentre, hit.point, true) > Singleton<AutoAttackModel>.Instance.AttackScopeRange * Singleton<AutoAttackModel>.Instance.AttackScopeRange;
            // In attack scope 1 outside dungeons, a point beyond AttackScopeRange from the centre
            // sends the hero back to the centre instead.
            if (curIsPlayerKill && !curIsInDungeon && curDistange)
            {
                //回到安全区出生地
                Singleton<AIFindPathModel>.Instance.StartFindPath(_autoFightCentre, 0f, null, false, false, true, true, true, 100f);
            }
            else
            {
                Singleton<AIFindPathModel>.Instance.StartFindPath(hit.point, 0f, null, false, false, false, true, true, 100f);
            }
        }
    }

    /// 衡量目标点，若不满足释放条件则自动寻路
    private (SkillData, float) GetSkillByTargetRange(Entity atkTarget)
    {

        //上一次技能释放条件(普攻每次都可以使用)
        if (null == atkTarget || !AtkBattlePanelCheck(atkTarget))
        {
            // A target that fails the flying-state check is released here, so the next search can
            // pick another one.
            Singleton<AISearchTargetModel>.Instance.LockTargetData.ClearTarget();
            return (null, -1f);
        }

        SkillData skillData = null;

        float localRange = 0;     //有效范围
        float cacheMaxRange = 0;  //最远
        float maxRange = 0;       //最优施放距离

        //单位碰撞体积范围
        float radius = 0f;
        // Reach includes the target's body radius plus the hero's extra skill distance. Distances
        // are compared squared.
        if (atkTarget.objType == ObjType.Monster)
        {
            radius += atkTarget.GetComponent<ComMonster>().GetRadius();
        }
        else if (atkTarget.objType == ObjType.Player)
        {
            radius += atkTarget.GetComponent<ComPlayer>().GetRadius();
        }

        //技能软距离
        radius += Singleton<HeroModel>.Instance.GetAddSkillDistance();

        //当前攻击技能
        if (null != skillDataCache && skillDataCache.Meta.Type == EnumSkillType.Player && ((skillDataCache.Meta as SkillPlayerMeta).Faction != 0))
        {
            var data = skillDataCache;

            float distance = data.Meta.SkillDistance + radius;

            if (SkillCanRelease(data))
            {
                //单位直接距离判断

                if (Singleton<ToolManager>.Instance.CalcDistanceSquare(_hero.GetPos(), atkTarget.GetPos(), true) < distance * distance
                    || data.Meta.SkillDistance == 0)
                {
                    return (data, 0f);
                }
                //寻路

                return (data, distance);
            }

            // An uncastable cached skill is dropped, and the automatic choices below take over.
            skillDataCache = null;
        }

        //自动选择技能
        {
            // maxRange tracks the longest candidate distance even when the skill cannot be cast.
            // It is used as a path distance when nothing is castable.
            var data = Singleton<AutoAttackModel>.Instance.ReadyReleaseAutoSkill();
            if (null != data)
            {
                float distance = data.Meta.SkillDistance + radius;
                maxRange = maxRange < distance ? distance : maxRange;
                if (SkillCanRelease(data))
                {
                    //单位直接距离判断
                    if (Singleton<ToolManager>.Instance.CalcDistanceSquare(_hero.GetPos(), atkTarget.GetPos(), true) < distance * distance
                        || data.Meta.SkillDistance == 0)
                    {
                        return (data, 0f);
                    }

                    if (localRange < distance)
                    {
                        localRange = distance;
                        skillData = data;
                    }
                }
                else
                {
                    // A chosen auto skill that cannot be cast is reported back to AutoAttackModel
                    // with false.
                    Singleton<AutoAttackModel>.Instance.ReleaseSkill(data.SkillId, false);
                }
            }
        }

        //普通攻击，寻路
        {
            // The normal attack counts only if its kind is Damage. Unlike the other skills, a
            // SkillDistance of 0 gets no in-range shortcut here.
            var skillId = Singleton<SkillModule>.Instance.GetNextNormalSkillId();

            var data = Singleton<SkillModule>.Instance.GetSkillData(skillId);

            if (null != data
                && (data.Meta as SkillPlayerMeta).Kind == SkillKind.Damage)
            {
                float distance = data.Meta.SkillDistance + radius;

                maxRange = maxRange < distance ? distance : maxRange;

                if (SkillCanRelease(data))
                {

                    //单位直接距离判断
                    if (Singleton<ToolManager>.Instance.CalcDistanceSquare(_hero.GetPos(), atkTarget.GetPos(), true) < distance * distance)
                    {
                        return (data, 0f);
                    }

                    if (localRange < distance)
                    {
                        localRange = distance;
                        skillData = data;
                    }
                }
            }
        }

        // Example: radius 0.5 plus 0.5, an auto skill of distance 6 on cooldown and a ready normal
        // attack of distance 2, with the hero 5 away. maxRange becomes 7, the normal attack gives
        // 3, and since 25 ≥ 9 the result is (normal, 3), so the hero paths to 2.9.
        localRange = localRange == 0 ? maxRange : localRange;
        localRange = localRange == 0 ? -1 : localRange;

        return (skillData, localRange);
    }

    private bool SkillCanRelease(SkillData skillData)
    {

        if (null == skillData)
            return false;

        // Re-reads the hero's own skill entry by id, so cooldown and meta come from SkillModule
        // rather than from the passed object.
        var skill = Singleton<SkillModule>.Instance.GetSkillData(skillData.SkillId);

        //技能是否CD状态
        if (null == skill || skill.IsInCd())
            return false;

        // Player skills need the current weapon type and enough MP. Fly skills do not need MP.
        if (skillData.Meta.Type == EnumSkillType.Player &&
            !(skill.Meta as SkillPlayerMeta).WeaponType.Contains(Singleton<SkillModule>.Instance.CurWeaponType))
            return false;

        //魔法是否足够
        if (skillData.Meta.Type == EnumSkillType.Player &&
            !(skill.Meta as SkillPlayerMeta).IsFlySkill &&
            Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_CurMp) < (skill.Meta as SkillPlayerMeta).NeedMp)
            return false;

        //是否悬空（任何技能都能用）
        var isFlying = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_Liftoff) != 0;
        // While airborne, only player fly skills are allowed. On the ground, fly skills are
        // refused, and wing-fly skills also need a map area that permits them.
        if (isFlying)
        {
            //非飞行技能不可用
            if (skillData.Meta.Type != EnumSkillType.Player ||
                !(skill.Meta as SkillPlayerMeta).IsFlySkill)
            {
                return false;
            }
        }

        //是否非悬空（飞行技能不可用）
        if (!isFlying && skillData.Meta.Type == EnumSkillType.Player &&
            (skill.Meta as SkillPlayerMeta).IsFlySkill)
            return false;

        //屠龙翅膀技能限制判断
        if (!isFlying
            && skillData.Meta.Type == EnumSkillType.Player
            && (skill.Meta as SkillPlayerMeta).IsWingFlySkill
            && !Singleton<MapModel>.Instance.IsWingFlySkillArea())
            return false;

        return true;
    }

    /// 自动使用技能（自动战斗）
    private void DoAutoAttack()
    {
        // A missing or destroyed hero ends the follow-up attack mode.
        if (null == _hero || _hero.isDestroy)
        {
            StopAutoAttack();
            return;
        }

        // A pending pick-up takes over the attack loop until it is resolved.
        if (_pickUpSetting != AIData.PickUpSetting.None)
        {
            PickCheck();
            return;
        }

        if (_isAutoAttack && !Singleton<HeroModel>.Instance.IsBattleFlying())
        {
            // Unless GetorAutoAttack is 1, the follow-up stops once the best target is dead or
            // gone. Nothing runs while battle-flying.
            if (Singleton<AutoAttackModel>.Instance.GetorAutoAttack != 1 && Singleton<AISearchTargetModel>.Instance.LockTargetData.BestAgentIsDeadOrNull())
            {
                StopAutoAttack();
                return;
            }
        }
        else
        {
            return;
        }

        var comSkill = _hero.GetComponent<ComSkill>();
        // Waits for the current skill to finish, then casts the cached skill or the next normal
        // attack.
        if (comSkill.isEnable)
        {
            return;
        }

        if (null == skillDataCache)
        {
            ReleaseNormalAttack(false);
        }
        else
        {
            ReleaseSkill(skillDataCache);
        }
    }


    /// 开始手动战斗
    public void StartAutoAttack()
    {
        // Only sets the flag; DoAutoAttack acts on it when Update reaches the attack branch.
        _isAutoAttack = true;
    }

    /// 结束手动战斗
    public void StopAutoAttack()
    {
        _isAutoAttack = false;
        isGotoRelPetSkill = false;
        // Goes through the property, so a playing derivant skill keeps its cache.
        skillDataCache = null;

        Singleton<AISearchTargetModel>.Instance.LockTargetData?.SetBestAgent(null);
    }

    private void PickCheck()
    {
        float tempTime = Time.time;
        // Same 0.5 s pick throttle and controller gate as AutoFightPickCheck.
        if (tempTime - _lastPickUpTime < 0.5f)
        {
            return;
        }

        //满足技能释放控制状态频率
        if (!AutoFightControllerCheck())
        {
            _lastPickUpTime = tempTime;
            return;
        }

        var ret = DoAutoPickUp(true);
        //开启了寻路，在关闭的情况拾取了
        if (_pickUpSetting == AIData.PickUpSetting.UsePick)
        {
            // A pending UsePick ends when the drop is gone or picked. It stays while the drop is
            // still out of range.
            if (ret == AIData.PickUpOptType.None || ret == AIData.PickUpOptType.Get)
            {
                _pickUpSetting = AIData.PickUpSetting.None;
            }
        }
        if (ret != AIData.PickUpOptType.Get)
        {
            _lastPickUpTime = tempTime;
        }
    }

    public void OnPickSucceed()
    {
        // Zeroing the stamp lets the very next pick check run.
        _lastPickUpTime = 0f;
    }

    public void OnUpdate(float deltaTime)
    {
        // Advances the path-finding effect each call; deltaTime is not used.
        Singleton<AIFindPathModel>.Instance.UpdataFindEff();
    }

    /// 释放普通攻击（手动战斗）
    public void ReleaseNormalAttack(bool isFindTarget)
    {
        //打断拾取
        CancelPickUp();

        var heroAgent = _hero;

        ComHero comHeroTest = heroAgent.GetComponent<ComHero>();

        // Editor-only logs explain each refusal; builds refuse silently.
        if (comHeroTest.IsDeadOrDeadState())
        {
            if (Application.isEditor)
                Logger.LogDebugColor("主角已死亡，不能使用技能", "#00ffff");
            return;
        }

        else if (comHeroTest.onTransfiguration)
        {
            if (Application.isEditor)
                Logger.LogDebugColor("主角正在处理变身，不能使用技能", "#00ffff");
            return;
        }

        else if (heroAgent.GetComponent<ComJump>().isEnable)
        {
            if (Application.isEditor)
                Logger.LogDebugColor("跳跃时不能使用技能", "#00ffff");
            return;
        }

        else if (heroAgent.GetComponent<ComTrajectory>().isEnable)
        {
            if (Application.isEditor)
                Logger.LogDebugColor("轨迹动画时不能使用技能", "#00ffff");
            return;
        }

        else if (heroAgent.GetComponent<ComSkill>().isEnable)
        {
            if (Application.isEditor)
                Logger.LogDebugColor("上一个技能正在使用时，不能使用技能", "#00ffff");
            return;
        }

        var comBuff = heroAgent.GetComponent<ComBuff>(false);
        // Normal attacks are blocked by BUFF_NOATTACK, while ReleaseSkill checks BUFF_NOCASTSKILL.
        if (null != comBuff && comBuff.IsInState(EnumBuffState.BUFF_NOATTACK))
        {
            if (Application.isEditor)
                Logger.LogDebugColor("debuff限制，不能使用技能", "#00ffff");
            return;
        }

        var skillId = Singleton<SkillModule>.Instance.GetNextNormalSkillId();

        var skillData = Singleton<SkillModule>.Instance.GetSkillData(skillId);

        // Cooldown, weapon, MP and flight rules apply before the common checks in UseSkill.
        if (!SkillCanRelease(skillData))
            return;


        ///普通攻击直接响应
        UseSkill(skillData, isFindTarget);
    }

    /// 释放技能（手动战斗）
    public void ReleaseSkill(SkillData skill, bool isFindTarget = true)
    {
        // Does not cancel pick-ups and does not check a playing skill, so UseSkill can cache the
        // skill instead of dropping it.
        var heroAgent = _hero;
        ComHero comHeroTest = heroAgent.GetComponent<ComHero>();

        if (comHeroTest.IsDeadOrDeadState())
        {
            if (Application.isEditor)
                Logger.LogDebugColor("主角已死亡，不能使用技能", "#00ffff");
            return;
        }

        else if (comHeroTest.onTransfiguration)
        {
            if (Application.isEditor)
                Logger.LogDebugColor("主角正在处理变身，不能使用技能", "#00ffff");
            return;
        }

        else if (heroAgent.GetComponent<ComJump>().isEnable)
        {
            if (Application.isEditor)
                Logger.LogDebugColor("跳跃时不能使用技能", "#00ffff");
            return;
        }

        else if (heroAgent.GetComponent<ComTrajectory>().isEnable)
        {
            if (Application.isEditor)
                Logger.LogDebugColor("轨迹动画时不能使用技能", "#00ffff");
            return;
        }

        var comBuff = heroAgent.GetComponent<ComBuff>(false);
        if (null != comBuff && comBuff.IsInState(EnumBuffState.BUFF_NOCASTSKILL))
        {
            if (Application.isEditor)
                Logger.LogDebugColor("debuff限制，不能使用技能", "#00ffff");
            return;
        }

        ///其他技能响应频率控制，在其他状态拾取主角并不立即执行技能：包括手动操作技能面板
        UseSkill(skill, isFindTarget);
    }

    /// <summary>
    /// Casts the skill or queues it. A skill the SkillModule refuses is cached when cacheable.
    /// During special displacement it is dropped. While another skill plays it is cached, and
    /// DoAutoAttack retries it later.
    /// </summary>
    private void UseSkill(SkillData skill, bool isFindTarget)
    {
        if (null == skill)
        {
            if (Application.isEditor)
                Logger.LogDebugColor("技能数据为空，不能使用技能", "#00ffff");
            return;
        }

        var heroAgent = _hero;
        if (!heroAgent.isInitFinish)
        {
            if (Application.isEditor)
                Logger.LogDebugColor("主角未加载完，不能使用技能", "#00ffff");
            return;
        }

        if (!Singleton<SkillModule>.Instance.CheckSkillCanRelease(skill))
        {
            //技能可以缓存
            if (Singleton<SkillModule>.Instance.CheckSkillCanCache(skill))
            {
                skillDataCache = skill;

            }
            if (Application.isEditor && !_isAutoFighting)
                Logger.LogDebugColor("不满足使用条件，不能使用技能", "#00ffff");
            return;
        }

        var moveType = heroAgent.GetComponent<ComMove>().moveType;
        if ((moveType == EnumMoveType.BACK) || (moveType == EnumMoveType.SHUNYI)
             || (moveType == EnumMoveType.HIT_BACK) || (moveType == EnumMoveType.SHOULDER_CHARGE)
             || (moveType == EnumMoveType.JUMP_BACK))
        {
            if (Application.isEditor && !_isAutoFighting)
                Logger.LogDebugColor("特殊位移中，不能使用技能", "#00ffff");
            return;
        }

        if (heroAgent.GetComponent<ComHero>().onTransfiguration)
        {
            if (Application.isEditor)
                Logger.LogDebugColor("变身处理中，不能使用技能", "#00ffff");
            return;
        }

        ///操作频率控制
        if (heroAgent.GetComponent<ComSkill>().isEnable)
        {
            skillDataCache = skill;
            return;
        }

        // 释放分身攻击 (宠物和灵兽)
        SkillPlayerMeta playerSkillMeta = skill.Meta as SkillPlayerMeta;
        // A derivant skill whose follower type (argument 0) has no follower yet casts the summon
        // skill (argument 1) first. startAction then re-caches the original skill and recasts it
        // when that cast finishes or is cancelled, if the follower now exists.
        if (skill.Meta.SpecialType == EnumSkillSpecialType.Derivant && playerSkillMeta.SpecialTypeArg != null &&
            MonoSingleton<CharManager>.Instance.GetMyDerivantByIsFollow((EnumisFollowerType)int.Parse(playerSkillMeta.SpecialTypeArg[0])) == null)
        {
            var petSkillData = Singleton<SkillModule>.Instance.GetSkillData(int.Parse(playerSkillMeta.SpecialTypeArg[1]));
            _skillDataCache = null;

            if (null != petSkillData)
            {
                _skillDataCacheArgs = new GameData();
                Action startAction = () =>
                {
                    var comSkill = _hero.GetComponent<ComSkill>();
                    _skillDataCache = skill;
                    comSkill.SetOnFinishOrCancel(() =>
                    {
                        if (null != MonoSingleton<CharManager>.Instance.GetMyDerivantByIsFollow((EnumisFollowerType)int.Parse(playerSkillMeta.SpecialTypeArg[0])))
                            UseSkill(skillDataCache, isFindTarget);
                    });
                };

                _skillDataCacheArgs["startAction"] = startAction;
                UseSkill(petSkillData, isFindTarget); // 先使用分身技能

            }
            else
            {
                // Without summon skill data, the original skill is not cast and only a tip is
                // shown.
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("AIManager_2"));
            }

            return;
        }

        //搜素技能目标
        Singleton<AISearchTargetModel>.Instance.GetSkillTarget(heroAgent, skill, isFindTarget, null,
                                                              out var agent, out var result);

        // Only a Valid target search result lets the cast go on.
        if (result != EnunSkillTargetType.Valid)
        {
            return;
        }

        // The hero dismounts before casting.
        var rideId = heroAgent.GetComponent<ComPlayer>().GetRidingId();
        if (rideId > 0)
            Singleton<RidingModule>.Instance.SendRidingUnRide(rideId);

        skillDataCache = null;
        heroAgent.GetComponent<ComMove>().StopMove(false);
        heroAgent.GetComponent<ComSkill>().StartSkill(skill.Meta, Singleton<AIModel>.Instance.GetPosSkillTarget(), agent);
        Singleton<AutoAttackModel>.Instance.ReleaseSkill(skill.SkillId);
        // The cache is cleared before startAction runs, so a derivant chain can put its pending
        // skill back afterwards.
        skillDataCache = null;

        if (null != _skillDataCacheArgs && null != _skillDataCacheArgs["startAction"])
        {
            (_skillDataCacheArgs["startAction"] as Action)?.Invoke();
            // The chain runs once per summon cast.
            _skillDataCacheArgs["startAction"] = null;
        }

        //手动攻击（技能）
        if (agent != null && agent.GetComponent<ComChar>().isEnemy())
        {
            if (skill.Meta.SelectType == SkillSelectType.Target || skill.Meta.SelectType == SkillSelectType.Ground)
            {
                _isAutoAttack = true;
            }
        }
        else
        {
            StopAutoAttack();
        }
    }

    public void SetSkillDataCache(SkillData skilldata)
    {
        // Writes the field directly: no derivant guard and no UI broadcast.
        _skillDataCache = skilldata;
    }

    public void ClearSkillDataCacheById(int skillId)
    {
        // Clears only when that skill is the one cached, going through the guarded property.
        if (skillDataCache?.SkillId == skillId)
        {
            skillDataCache = null;
        }
    }

    public void UsePickUpItem(AIData.PickUpSetting pickUpSetting)
    {
        var drop = MonoSingleton<CharManager>.Instance.GetNearestCanPickUpDrop();
        if (null == drop || drop.isDestroy)
            return;

        // In range, the drop is requested at once and no setting is stored. Out of range, the
        // setting is stored so the fight or attack loop paths to it.
        if (drop.GetComponent<ComDrop>().IsInHeroPickUpRange())
        {
            //拾取物品
            if (Singleton<RechargeModule>.Instance.GetPrivilege("autopick") <= 0)//拾取一个
            {
                Singleton<CharModule>.Instance.SendPickUpItem(1, new List<Entity>() { drop });
            }
            else //范围内全部
            {
                var list = MonoSingleton<CharManager>.Instance.GetNearestCanPickUpDropList();
                Singleton<CharModule>.Instance.SendPickUpItem(2, list);
            }
            return;
        }

        _pickUpSetting = pickUpSetting;
    }

    public void CancelPickUp()
    {
        _pickUpSetting = AIData.PickUpSetting.None;
    }

    public void UseSkillFindPathAfter()
    {
        // Called when a path ends. It reads the raw field, so a skill cleared during the walk is
        // not cast.
        if (null == _skillDataCache)
            return;

        ReleaseSkill(_skillDataCache);
    }

    public void StartFollowTeamPlayer(string playerId, string playerName)
    {
        Singleton<AIFindPathModel>.Instance.StartFollowTeamPlayer(playerId, playerName);
    }

    public void StopFollow()
    {
        Singleton<AIFindPathModel>.Instance.StopFollow();
    }

    ///目标状态满足当前搜索条件（严格匹配搜索阵营、模式）
    public bool AtkBattlePanelCheck(Entity atkTarget)
    {
        //分别判断飞行和非飞行状态的搜索
        if (Singleton<MapModel>.Instance.IsUseWingSkill())
        {
            var property = atkTarget.GetComponent<ComProperty>(false);
            if (property == null)
                return false;
            // A player counts as flying from its property data. Other targets count as flying when
            // within 0.5 of the fly nav-mesh height: with height 50, a monster at y 49.7 counts as
            // flying.
            var navMeshAreaCheck = atkTarget.objType == ObjType.Player ? property.propertyData.IsBattleFlying() : Math.Abs(atkTarget.GetPos().y - Singleton<MapModel>.Instance.FlyNavMeshHeight()) <= 0.5f;
            //自己
            if (Singleton<HeroModel>.Instance.IsBattleFlying())
            {
                // A battle-flying hero may target anyone. A grounded hero only targets grounded
                // units.
                return true;
            }
            return !navMeshAreaCheck;//只匹配地面上的除飞行地图外的其他地图搜索对象
        }
        return true;
    }
}
