/*
 * Chooses and remembers the hero's combat target. It holds a LockTargetData for the hero, records
 * recent attackers, and answers target queries for skills and auto-fighting. HP update events mark
 * that the hero has engaged something, while SetAutoBeatAgent and HurtByAttacker set a lock when
 * no usable one exists. GetSkillTarget checks the locked target against a skill's select and
 * target types, falls back to SelectNearestTarget, and starts path finding when the target is out
 * of range. SetHeroAgent must run first: until then the lock data is null, the lock methods do
 * nothing, and the searches have no hero position to measure from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Spine;
using UnityEngine;

/// <summary>
/// 搜索寻找目标
/// </summary>
public class AISearchTargetModel : Singleton<AISearchTargetModel>
{
    /// <summary>
    /// Null until SetHeroAgent runs; each SetHeroAgent call replaces it with a fresh instance.
    /// </summary>
    public LockTargetData LockTargetData => _lockTargetData;

    /// <summary>
    /// Hero entity whose position is the origin for the range checks in GetSkillTarget and for most
    /// of the nearest-target searches.
    /// </summary>
    private Entity _hero;
    private ComHero _comHero;

    // 任何目标，被攻击、主动攻击、自动攻击
    private bool _hasAnyTarget = false;

    /// <summary>
    /// Result of the last task-aware monster search, and it is set to null when that search finds
    /// nothing. CheckNeedBackToTheBeginning exempts this entity from the range limit.
    /// </summary>
    private Entity _taskTarget; //任务目标
    private LockTargetData _lockTargetData;
    /// <summary>
    /// Recent attackers, oldest first, with no duplicates and at most 10 entries. GetHurtMeEntity
    /// empties the list on every call.
    /// </summary>
    private List<Entity> _hurtMeEntitys = new List<Entity>(10);//受击列表
    /// <summary>
    /// Maps each attacking player to the server second after which the entry counts as stale, which
    /// is the last hit time plus 60.
    /// </summary>
    private Dictionary<Entity,int> _hurtMePlayers = new Dictionary<Entity, int>(10);//受击玩家列表
    
    public override void Dispose()
    {
    }

    /// <summary>
    /// Subscribes to character updates so that HP changes can set _hasAnyTarget.
    /// </summary>
    public override void Init()
    {
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnCharUpdate, OnCharUpdate);
    }

    /// <summary>
    /// Replacing the lock data here discards any previously locked target. A null agent still
    /// produces lock data, built around a null hero.
    /// </summary>
    public void SetHeroAgent(Entity agent)
    {
        _hero = agent;
        _comHero = agent?.GetComponent<ComHero>();
        _lockTargetData = new LockTargetData(_hero);
    }

    /// <summary>
    /// 得到锁定目标
    /// </summary>
    /// <returns></returns>
    public Entity GetLockTarget()
    {
        // Returns null before SetHeroAgent has created the lock data.
        if (LockTargetData == null)
            return null;

        return LockTargetData.GetTarget();
    }

    /// <summary>
    /// 设置锁定目标
    /// </summary>
    /// <param name="entity"></param>
    public void SetLockTarget(Entity entity)
    {
        if (LockTargetData != null)
            LockTargetData.SetTarget(entity);
    }

    public void ClearTarget()
    {
        if (LockTargetData != null)
            LockTargetData.ClearTarget();
    }

    /// <summary>
    /// 当角色属性更新
    /// 之前没有目标，被可攻击的角色攻击时标记为有目标
    /// </summary>
    private void OnCharUpdate(object obj)
    {
        //判断之前是不是没有目标
        if (_hasAnyTarget)
            return;

        // Ignores payloads that are not CharUpdate, including null.
        if (obj == null || !(obj is UIEventParm.CharUpdate))
        {
            return;
        }

        UIEventParm.CharUpdate charUpdate = (UIEventParm.CharUpdate)obj;
        switch (charUpdate.optType)
        {
            case UIEventParm.CharUpdate.OptType.Hp:
                {
                    // 被攻击
                    var enemyChar = MonoSingleton<CharManager>.Instance.GetAgentByObjId(charUpdate.objId);
                    // Any HP update for a character that passes CheckAttackAllow sets the flag.
                    // Once it is set, later updates leave at the first check.
                    if (enemyChar == null || !enemyChar.GetComponent<ComChar>().CheckAttackAllow()) {
                        return;
                    }
        
                    _hasAnyTarget = true;
                    // Reset together with setting the flag, so it happens only on the first
                    // qualifying HP update.
                    Singleton<AIFindPathModel>.Instance.LastAutoFollowTime = 0;
                    break;
                }
        }
    }

    /// <summary>
    /// 自动保存目标角色
    /// </summary>
    /// <param name="target"></param>
    public void SetAutoBeatAgent(Entity target)
    {
        // Does nothing while the auto-beat setting is 0.
        if(Singleton<AutoAttackModel>.Instance.GetorAutoBeat == 0)
            return;
        
        if (_lockTargetData == null)
            return;
        
        // Ignores destroyed entities, the hero itself, and anything that is not an enemy.
        if(target == null || target.isDestroy || target.isHero || !target.GetComponent<ComChar>().isEnemy())
            return;

        // Acts only when the AI is idle and the current best agent is dead or missing, so a live
        // best agent is never replaced here.
        if (!Singleton<AIModel>.Instance.InIdle())
            return;
        
        if(!_lockTargetData.BestAgentIsDeadOrNull())
            return;
        
        //如果怪物不是宠物且当前没有挂机，开始自动攻击
        var monster = target.GetComponent<ComMonster>(false);
        // A monster that is not derivative, found while the hero is not auto-fighting, becomes the
        // best agent and starts auto attack.
        if (monster!=null && !monster.IsDerivative() && !MonoSingleton<AIManager>.Instance.IsAutoFighting())
		{
			_lockTargetData.SetBestAgent(target);
            MonoSingleton<AIManager>.Instance.StartAutoAttack();
		}

        //如果怪物是宠物，那么找到宠物的主人作为目标，避免玩家和宠物不停切换目标
        if (monster != null && monster.IsDerivative())
        {
            var monsterMaster = monster.GetMaster();
            if(monsterMaster == null || monsterMaster.isDestroy || monsterMaster.isHero || !monsterMaster.GetComponent<ComChar>().isEnemy())
                return;

            target = monsterMaster;
        }

        //PvE模式下不锁定玩家
        var findPlayer = target.GetComponent<ComPlayer>(false);
        // The player lock applies only outside peace mode, while auto-fighting, and when the final
        // target has ComPlayer. For example, an enemy player's pet hits the hero during
        // auto-fight: target becomes the master, and the master's agent is set as best agent.
        if(!Singleton<HeroModel>.Instance.heroData.InPeaceMode() && findPlayer != null && MonoSingleton<AIManager>.Instance.IsAutoFighting())
            _lockTargetData.SetBestAgent(findPlayer.GetAgent());
    }
    
    /// <summary>
    /// 点击角色事件
    /// </summary>
    /// <param name="agent"></param>
    public void OnClickChar(Entity agent)
    {
        // Null entities and items are ignored.
        if(agent == null)
            return;
        
        if(agent.objType == ObjType.Item)
            return;
        
        // Clicking a different character stops auto attack before it is locked. Clicking the
        // current lock only re-locks it.
        if (GetLockTarget() != agent)
            MonoSingleton<AIManager>.Instance.StopAutoAttack();

        SetLockTarget(agent);
    }

    public void RemoveTarget(Entity agent)
    {
        // Acts only when the removed entity is the current lock, clearing the lock and stopping
        // auto attack.
        if (GetLockTarget() == agent)
        {
            ClearTarget();
            MonoSingleton<AIManager>.Instance.StopAutoAttack();
        }
    }

    /// <summary>
    /// Reacts only when nothing is locked. A pet attacker makes its master the lock, and any other
    /// attacker is locked directly.
    /// </summary>
    public void HurtByAttacker(Entity attacker)
    {
        //受击二次开始反击
        if (GetLockTarget() == null)
        {
            var pet = attacker.GetComponent<ComPet>(false);
            if (pet == null)
            {
                //锁定攻击者
                SetLockTarget(attacker);
                return;
            }

            //锁定攻击者的主人
            SetLockTarget(pet.GetMaster());
        }
    }

    public void AddHurtMeEntity(Entity entity)
    {
        // Player attackers get an expiry of the current server second plus 60, refreshed on every
        // hit. For example, a hit at second 1000 stores 1060, and GetAllHurtMePlayers drops the
        // entry once server time exceeds 1060.
        if (entity.GetComponent<ComPlayer>(false) != null)
        {
            //攻击我的玩家清单
            if (_hurtMePlayers.ContainsKey(entity))
            {
                _hurtMePlayers[entity] = Singleton<TimeManager>.Instance.ServerTimeSecInt+60;
            }
            else
            {
                _hurtMePlayers.Add(entity, Singleton<TimeManager>.Instance.ServerTimeSecInt+60);
            }
        }
        
        // A repeat attacker is neither re-added nor moved, so its position in the list still
        // reflects its first hit.
        if (_hurtMeEntitys.Contains(entity))
            return;

        // Keeps the list at 10 entries by dropping the oldest one before adding.
        if (_hurtMeEntitys.Count >= 10)
        {
            _hurtMeEntitys.RemoveAt(0);
        }
        
        _hurtMeEntitys.Add(entity);
    }
    
    /// <summary>
    /// 得到被击的那个怪
    /// </summary>
    /// <returns></returns>
    public Entity GetHurtMeEntity(int monsterId = 0, bool isFindMonster = true)
    {
        // Scans from newest to oldest, skipping destroyed or non-attackable entries. With
        // monsterId 0 it takes the first non-player when isFindMonster is true, and the first
        // player otherwise. With a monsterId it takes the first monster whose id matches, falling
        // back to the monsterId 0 search.
        Entity target = null;
        //优先级
        if (monsterId == 0)
        {
            //执行查找，返回最近攻击玩家的目标
            //倒着循环
            for (int i = _hurtMeEntitys.Count - 1; i >= 0; --i)
            {
                var entity = _hurtMeEntitys[i];
                if(_hurtMeEntitys[i].isDestroy)
                    continue;
            
                var comChar = entity.GetComponent<ComChar>();
                if (!comChar.CheckAttackAllow()) continue;

                if (isFindMonster) {
                    // The test is on the ComChar component's runtime type, so player characters
                    // are identified by ComPlayer.
                    if (comChar is ComPlayer) continue;
                    target = entity;
                    break;
                }
                else {
                    if (comChar is ComPlayer) {
                        target = entity;
                        break;
                    }
                }
            }
        }
        else
        {
            //返回指定的目标
            for (int i = _hurtMeEntitys.Count - 1; i >= 0; --i)
            {
                var entity = _hurtMeEntitys[i];
                if(_hurtMeEntitys[i].isDestroy)
                    continue;

                var comChar = entity.GetComponent<ComChar>();
                if (!comChar.CheckAttackAllow()) continue;

                var comMonster = comChar as ComMonster;
                if (comMonster != null && comMonster.GetMonsterId() == monsterId)
                {
                    target = entity;
                    break;
                }
            }

            if (target == null)
            {
                // The list is still intact here because clearing happens only after the search.
                // The recursive call clears it as well.
                target = GetHurtMeEntity(0, isFindMonster);
            }
        }
        // Clears on every call, whether or not a target was found, so a second call returns null
        // until new hits arrive.
        _hurtMeEntitys.Clear();
        return target;
    }

    /// <summary>
    /// 获取攻击我的玩家
    /// </summary>
    /// <returns></returns>
    public Dictionary<uint, Entity> GetAllHurtMePlayers()
    {
        // Builds a new map keyed by objId and, as a side effect, removes destroyed or expired
        // players from _hurtMePlayers. The keys are copied to a list first so that entries can be
        // removed while looping.
        Dictionary<uint, Entity> players = new Dictionary<uint, Entity>();
        var keys = _hurtMePlayers.Keys.ToList();
        for (int i = 0; i < keys.Count; i++)
        {
            if (keys[i].isDestroy || _hurtMePlayers[keys[i]] < Singleton<TimeManager>.Instance.ServerTimeSecInt)
            {
                _hurtMePlayers.Remove(keys[i]);
                continue;
            }
            players.Add(keys[i].objId, keys[i]);
        }
        return players;
    }


    #region 技能目标处理

    /// <summary>
    /// Reports its outcome through skillTargetType. Null means the cast was abandoned, Goto means
    /// path finding was started toward the target, and None means cast now. The Master select type
    /// returns None immediately. None and Owner select types fall through to the final None, Owner
    /// with the caster as target.
    /// </summary>
    public void GetSkillTarget(Entity relEntity,SkillData skill, bool isFindTarget, Action useSkillFindPathAfter, out Entity target, out EnunSkillTargetType skillTargetType) {
        target = null;
        skillTargetType = EnunSkillTargetType.Null;
        EnumSkillSpecialType specialType = skill.Meta.SpecialType;
        SkillSelectType selectType = skill.Meta.SelectType;
        EnumSkillTargetType targetType = skill.Meta.TargetType;
        // The target stays null here and the method ends with None.
        if (selectType == SkillSelectType.None) {
            //这种技能的效果由策划按照客户端事先指定的方案，在技能生效时自己处理
            target = null;
        }
        else if (selectType == SkillSelectType.Master)
        {
            //目标是攻击者的主人
            target = relEntity.GetComponent<ComChar>().GetMaster();
            skillTargetType = EnunSkillTargetType.None;
            return;
        }
        else if (selectType == SkillSelectType.Owner)
        {
            //目标是技能释放者
            target = relEntity;
            Singleton<AIModel>.Instance.SetPosSkillTarget(relEntity,target);
        }
        else if (selectType == SkillSelectType.Target || selectType == SkillSelectType.Ground)
        {
            //目标是锁定的目标（血条那个目标）；地面（以技能释放者的位置作为生效中心）
            target = _lockTargetData.GetTarget();
            
            // These flags stay false when there is no target or the target is destroyed. In that
            // case the null target alone triggers reselection.
            ComChar comTarget = null;
            bool isDead = false; //目标角色已经死亡
            bool isFirend = false; //目标技能副作用，但是目标是友军
            bool isEnemy = false; //目标技能正面效果，但是目标是敌人
            bool isTargetHero = false;//不是英雄自己
            bool isNoInBattlePanle = false; //不在战斗队列
            if (target != null)
            {
                if (target.isDestroy) {
                    target = null;
                } else {
                    comTarget = target.GetComponent<ComChar>();
                    // Friend-only skills leave isSkillGoodSpell false, enemy-only skills leave
                    // isSkillBadSpell false, and FriendOrEnemy sets both. For example, an Enemy
                    // skill with the hero locked gives isTargetHero true, so a new target is
                    // searched. A Friend skill on a locked enemy gives isEnemy true.
                    bool isSkillGoodSpell = targetType == EnumSkillTargetType.Enemy || targetType == EnumSkillTargetType.FriendOrEnemy; //技能是正面效果
                    bool isSkillBadSpell = targetType == EnumSkillTargetType.Friend || targetType == EnumSkillTargetType.FriendOrEnemy; //技能是副作用
                    // Any dead target is rejected unless the skill is Relive.
                    isDead = specialType != EnumSkillSpecialType.Relive && comTarget.IsDeadOrDeadState(); //目标我方并死亡；不是复活技能，而且是是死亡状态
                    // Friendly targets are rejected for skills that are not Friend or
                    // FriendOrEnemy, but only while auto-fighting.
                    isFirend = !isSkillBadSpell && comTarget.isFriend() && MonoSingleton<AIManager>.Instance.IsAutoFighting(); //技能是正面效果; 目标是朋友
                    isEnemy = !isSkillGoodSpell && comTarget.isEnemy();//技能是副作用 && 目标是敌人
                    isTargetHero = !isSkillBadSpell && target.isHero;//不是英雄自己
                    // Targets that fail the AIManager battle panel check are rejected as well.
                    isNoInBattlePanle = !MonoSingleton<AIManager>.Instance.AtkBattlePanelCheck(target);
                }
            }

            if (target == null || isDead || isFirend || isEnemy || isTargetHero || isNoInBattlePanle)
            {
                //如果当前效果是副作用但是当前目标却是友军，那么需要清除当前的目标,找最近的别的目标
                //如果当前效果是正面效果但是当前目标却是敌人（魔法目标的误选中），那么需要清除当前的目标,找最近的别的目标
                //如果当前效果是复活，但是目标还没有倒地，那么需要清除当前的目标,找最近的别的目标
                //如果当前效果是正面效果，但是目标死亡了，那么需要清除当前的目标,找最近的别的目标
                //如果当前效果是副作用，但是目标是英雄自己，那么需要清除当前的目标,找最近的别的目标
                //如果当前目标不在挂机范围内,找最近的别的目标

                //检查是否开启自动寻找目标
                if (isFindTarget)
                {
                    //自动寻找最近的目标
                    if (targetType == EnumSkillTargetType.Enemy || targetType == EnumSkillTargetType.Friend || targetType == EnumSkillTargetType.FriendOrEnemy)
                    {
                        // When the rejection came from an enemy target, the replacement is
                        // searched with locking off, so the locked enemy stays. In every other
                        // case the new result, or null, becomes the lock.
                        if (isEnemy)
                        {
                            target = SelectNearestTarget(targetType, SkillSelectType.None, false, specialType);
                            if (target != null)
                                comTarget = target.GetComponent<ComChar>();
                        } 
                        else
                        {
                            target = SelectNearestTarget(targetType, SkillSelectType.None, true, specialType);
                            if (target != null)
                                comTarget = target.GetComponent<ComChar>();
                        }
                    }
                    else
                    {
                        //技能目标目标类型无法确定,停止战斗
                        MonoSingleton<AIManager>.Instance.StopAutoAttack();
                        Logger.LogError(@$"配置了前端未处理的技能生效类型 技能ID ：{skill.SkillId}");
                        return;
                    }
                }
                else
                {
                    //该技能没找到目标，停止战斗
                    MonoSingleton<AIManager>.Instance.StopAutoAttack();
                    return;
                }
            }
            else
            {
                // The lock passed the flag checks, so it is validated per target type, with a tip
                // and a stop on mismatch. For Friend, && binds first, so the test means "not a
                // friend, or a Relive skill whose target is not in the dead state".
                if (targetType == EnumSkillTargetType.Friend)
                {
                    //检查目标死没死
                    if (!comTarget.isFriend() || specialType == EnumSkillSpecialType.Relive && !comTarget.IsDeadState())
                    {
                        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Battle_Invalid_Target"));
                        MonoSingleton<AIManager>.Instance.StopAutoAttack();
                        return;
                    }
                }
                else if (targetType == EnumSkillTargetType.Enemy)
                {
                    //检查目标是不是敌人
                    if (!comTarget.isEnemy())
                    {
                        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Battle_Invalid_Target"));
                        MonoSingleton<AIManager>.Instance.StopAutoAttack();
                        return;
                    }
                }
                else if (targetType == EnumSkillTargetType.FriendOrEnemy)
                {
                    //检查目标是不是敌人或者友军
                    if (!comTarget.isFriend() && !comTarget.isEnemy())
                    {
                        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Battle_Invalid_Target"));
                        MonoSingleton<AIManager>.Instance.StopAutoAttack();
                        return;
                    }
                }
                else if (targetType == EnumSkillTargetType.Neutral)
                {
                    //不是敌友
                    if (comTarget.isFriend() || comTarget.isEnemy())
                    {
                        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Battle_Invalid_Target"));
                        MonoSingleton<AIManager>.Instance.StopAutoAttack();
                        return;
                    }
                }
            }

            // This covers results from either path. Short-circuiting keeps comTarget from being
            // read when target is null. Relive needs a dead target and every other skill needs a
            // live one. While auto-fighting, only a hero-cast skill is released silently and its
            // cache entry cleared. Otherwise a tip is shown and auto attack stops.
            if (target == null || (specialType == EnumSkillSpecialType.Relive && !comTarget.IsDeadState()) || (specialType != EnumSkillSpecialType.Relive && comTarget.IsDeadState()))
            {
                
                if (MonoSingleton<AIManager>.Instance.IsAutoFighting())
                {
                    if (relEntity.isHero)
                    {
                        //这里是对英雄的反击，不属于主动释放技能，所以屏蔽提示
                        Singleton<AutoAttackModel>.Instance.ReleaseSkill(skill.SkillId,true);
                        MonoSingleton<AIManager>.Instance.ClearSkillDataCacheById(skill.SkillId);
                    }
                }
                else
                {    
                    Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("AIManager_1");
                    MonoSingleton<AIManager>.Instance.StopAutoAttack();
                }
                //目标技能没有目标,中断不再向下执行
                return;
            }
            
            //设置技能目标
            Singleton<AIModel>.Instance.SetPosSkillTarget(relEntity,target);
            //检查目标是否在技能范围内
            if (skill.Meta.SkillDistance > 0)
            {
                // Effective range equals both radii plus the hero's bonus distance, plus
                // SkillDistance for a player caster or the SkillPetMeta CommandRange for any other
                // caster. For example, radii 0.5 and 0.5, bonus 0 and SkillDistance 3 give 4,
                // which is compared as 16 against the squared distance measured from the hero, not
                // the caster.
                float skillOriginDistance = 0;  //技能施法半径
                float skillActualDistance = 0;  //技能实际施法距离
                skillOriginDistance += target.GetComponent<ComChar>().GetRadius();
                skillOriginDistance += relEntity.GetComponent<ComChar>().GetRadius();
                skillOriginDistance += Singleton<HeroModel>.Instance.GetAddSkillDistance();
                Vector3 targetPos = target.GetPos();
                if (relEntity.GetComponent<ComPlayer>(false) != null) {
                    skillActualDistance = skill.Meta.SkillDistance + skillOriginDistance;
                } else {
                    skillActualDistance = ((SkillPetMeta)skill.Meta).CommandRange + skillOriginDistance;
                }
                if (Singleton<ToolManager>.Instance.CalcDistanceSquare(_hero.GetPos(),targetPos,true) > skillActualDistance*skillActualDistance)
                { 
                    // If the hero cannot move, the method returns with skillTargetType still Null.
                    if (_hero.GetComponent<ComHero>().CheckCanMove())
                    {
                        //目标不在技能释放范围内
                        if (relEntity.isHero)
                        {
                            //只有英雄自己的技能才会检查路径
                            MonoSingleton<AIManager>.Instance.SetSkillDataCache(skill);
                            //避免浮点数的误差导致核心计算问题，判定距离缩短0.1米
                            Singleton<AIFindPathModel>.Instance.StartFindPath(targetPos, skillActualDistance-0.1f, MonoSingleton<AIManager>.Instance.UseSkillFindPathAfter, false, false, true, true, true, 2f);
                        }
                        else
                        {
                            //PET自动寻路给英雄处理
                            var pet = relEntity.GetComponent<ComPet>(false);
                            if (pet != null)
                            {
                                // A pet owned by the hero raises isGotoRelPetSkill. Its path uses
                                // the callback the caller passed in, not AIManager's own callback.
                                if(pet.GetMaster().objId == _hero.objId) 
                                    MonoSingleton<AIManager>.Instance.isGotoRelPetSkill = true;
                            }
                            Singleton<AIFindPathModel>.Instance.StartFindPath(target.GetPos(), skillActualDistance-0.1f, useSkillFindPathAfter, false, false, true, false, true, 100f);
                        }
                        
                        // Goto tells the caller that movement has started and the cast must wait
                        // for the path callback. The stop distance is the range minus 0.1.
                        skillTargetType = EnunSkillTargetType.Goto;
                    }
                    return;
                }
            }

        }
        else if (selectType == SkillSelectType.Follower)
        {
            //目标是宠物或者分身，和英雄在同一阵营的宠物或者分身
            target = _lockTargetData?.GetTarget();
            // A Follower lock is valid only if it is a live pet or derivative. Otherwise a
            // Friend-type skill with auto search enabled looks for the nearest own follower.
            ComChar comTarget = null;
            if (target != null)
            {
                comTarget = target.GetComponent<ComChar>();
            }

            if (target == null || comTarget.IsDeadState() || (!comTarget.IsPet() && !comTarget.IsDerivative()))
            {
                //如果当前目标不是宠物或者分身状态，那么需要清除当前的目标,找最近的别的目标
                //如果当前目标寻找的的是友军，但是目标死了，那么需要清除当前的目标,找最近的别的目标
                //如果当前目标寻找的的是友军，但是目标不是友军，那么需要清除当前的目标,找最近的别的目标

                //检查是否开启自动寻找目标
                if (isFindTarget && (targetType == EnumSkillTargetType.Friend))
                {
                    //自动寻找最近的目标,再次尝试获取目标
                    SelectNearestTarget(targetType, SkillSelectType.Follower, true, specialType);
                    // SelectNearestTarget locks its result or clears the lock, so the lock is read
                    // back rather than using the return value.
                    target = _lockTargetData?.GetTarget();
                    if (target != null)
                        comTarget = target.GetComponent<ComChar>();
                }
                else
                {
                    // Reached for non-Friend target types or when auto search is off.
                    MonoSingleton<AIManager>.Instance.StopAutoAttack();
                    return;
                }
            }
            else
            {
                // Relive skills need a target in the dead state, and the target must be a friend.
                if (targetType == EnumSkillTargetType.Friend)
                {
                    //检查目标死没死
                    if (!comTarget.isFriend() || specialType == EnumSkillSpecialType.Relive && !comTarget.IsDeadState())
                    {
                        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Battle_Invalid_Target"));
                        MonoSingleton<AIManager>.Instance.StopAutoAttack();
                        return;
                    }
                }
            }

            // Unlike the Target branch, a hero-cast skill is released silently and its cache
            // cleared whether or not the hero is auto-fighting. The tip and stop are shown only
            // when not auto-fighting.
            if (target == null)
            {
                //技能没有目标，
                if (!MonoSingleton<AIManager>.Instance.IsAutoFighting())
                {
                    Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("AIManager_1");
                    MonoSingleton<AIManager>.Instance.StopAutoAttack();
                }

                if (relEntity.isHero)
                {
                    //这里是对英雄的反击，不属于主动释放技能，所以屏蔽提示
                    Singleton<AutoAttackModel>.Instance.ReleaseSkill(skill.SkillId,true);
                    MonoSingleton<AIManager>.Instance.ClearSkillDataCacheById(skill.SkillId);
                }
                   
                return;
            }

            //设置技能目标
            Singleton<AIModel>.Instance.SetPosSkillTarget(relEntity,target);
            
            //检查目标是否在技能范围内
            if (skill.Meta.SkillDistance > 0 || (skill.Meta.Type == EnumSkillType.Pet && ((SkillPetMeta)skill.Meta).CommandRange > 0))
            {
                // The range check also runs for pet skills whose CommandRange is positive, even
                // when SkillDistance is 0. The range is computed the same way as in the Target
                // branch.
                float skillOriginDistance = 0;  //技能施法半径
                float skillActualDistance = 0;  //技能实际施法距离
                skillOriginDistance += target.GetComponent<ComChar>().GetRadius();
                skillOriginDistance += relEntity.GetComponent<ComChar>().GetRadius();
                skillOriginDistance += Singleton<HeroModel>.Instance.GetAddSkillDistance();
                Vector3 targetPos = target.GetPos();
                if (relEntity.GetComponent<ComPlayer>(false) != null) {
                    skillActualDistance = skill.Meta.SkillDistance + skillOriginDistance;
                } else {
                    skillActualDistance = ((SkillPetMeta)skill.Meta).CommandRange + skillOriginDistance;
                }
                if (Singleton<ToolManager>.Instance.CalcDistanceSquare(_hero.GetPos(),targetPos,true) > skillActualDistance*skillActualDistance)
                {
                    if (_hero.GetComponent<ComHero>().CheckCanMove())
                    {
                        //目标不在技能释放范围内
                        if (relEntity.isHero)
                        {
                            //只有英雄自己的技能才会检查路径
                            MonoSingleton<AIManager>.Instance.SetSkillDataCache(skill);
                            Singleton<AIFindPathModel>.Instance.StartFindPath(targetPos, skillActualDistance-0.1f, MonoSingleton<AIManager>.Instance.UseSkillFindPathAfter, false, false, true, true, true, 100f);
                        }
                        else
                        {
                            //PET自动寻路给英雄处理
                            var pet = relEntity.GetComponent<ComPet>(false);
                            if (pet != null)
                            {
                                if(pet.GetMaster().objId == _hero.objId) 
                                    MonoSingleton<AIManager>.Instance.isGotoRelPetSkill = true;
                            }
                            // Both hero and pet paths here pass the same flag set and 100f,
                            // differing only in the callback.
                            Singleton<AIFindPathModel>.Instance.StartFindPath(targetPos, skillActualDistance-0.1f, useSkillFindPathAfter, false, false, true, true, true, 100f);
                        }
                        skillTargetType = EnunSkillTargetType.Goto;
                    }
                    return;
                }
            }
        }
        else
        {
            //此处可能有其他策划给的目标类型的拓展
            Logger.LogError(@$"技能攻击类型尚不支持:{selectType}");
            // Unsupported select types leave skillTargetType as Null.
            return;
        }

        // Reached when no range check applies or the target is already within range.
        skillTargetType = EnunSkillTargetType.None;
    }


    #endregion


    #region 目标查找

    private Entity _searchHurtTarget;
    private Entity _searchPlayerTarget;

    /// <summary>
    /// 根据规则查找最合适的目标（被攻击、田间挂机、主动攻击）
    /// </summary>
    public Entity SelectNearestTarget(EnumSkillTargetType findType = EnumSkillTargetType.Enemy, SkillSelectType selectType = SkillSelectType.None, bool isLock = true, EnumSkillSpecialType specialType = EnumSkillSpecialType.Normal )
    {
        // The search radius is AttackScopeRange while auto-fighting. Otherwise it is 15, or the
        // global SkyFightRang while flying in battle.
        Entity entity;
        if (MonoSingleton<AIManager>.Instance.IsAutoFighting()) {
            entity = GetNearestTarget(Singleton<AutoAttackModel>.Instance.AttackScopeRange, findType, selectType, specialType);
        }
        else {
                //非挂机情况 搜索范围15米，空战地图使用配置的范围
                GlobalMeta meta = Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0) as GlobalMeta;
                // Default radius used outside auto-fight when not flying in battle.
                float searchDis = 15f;
                if (Singleton<HeroModel>.Instance.IsBattleFlying())
                {
                    searchDis = meta.SkyFightRang; 
                }
                entity = GetNearestTarget(searchDis, findType, selectType, specialType );
        }

        if (entity == null)
        {
            // With isLock set, a failed search also clears the existing lock.
            if (isLock)
                Singleton<AISearchTargetModel>.Instance.LockTargetData.SetTarget(null);

            return null;
        }

        //检查人物是否应该回到出生点
        //太远的话重新回到挂机点
        if (MonoSingleton<AIManager>.Instance.IsAutoFighting() && CheckNeedBackToTheBeginning(entity, true))
        {
            // CheckNeedBackToTheBeginning, called with isBack true, has already started a path
            // back to autoFightCentre. The out-of-area candidate is therefore dropped and the lock
            // cleared.
            if (isLock)
                Singleton<AISearchTargetModel>.Instance.LockTargetData.SetTarget(null);

            return null;
        }

        //锁定目标
        if (isLock)
            Singleton<AISearchTargetModel>.Instance.LockTargetData.SetTarget(entity);
        
        return entity;
    }

    /// <summary>
    /// 根据限制规则查找目标
    /// </summary>
    /// <param name="dis"></param>
    /// <param name="findType"></param>
    /// <param name="selectType"></param>
    /// <returns></returns>
    public Entity GetNearestTarget(float dis = float.MaxValue,EnumSkillTargetType findType = EnumSkillTargetType.Enemy, SkillSelectType selectType = SkillSelectType.None, EnumSkillSpecialType specialType = EnumSkillSpecialType.Normal)
    {
        // Follower selection maps Enemy to filtration 2 (others' followers) and Friend to 1 (own
        // followers). Any other type stays 0, which skips every candidate and yields null.
        Entity entity = null;

        //分身或宠物技能
        if (selectType == SkillSelectType.Follower)
        {
            int filtration = 0; //0不查找 ；1 寻找我的宠物+分身+召唤物 ； 2寻找别人的宠物+分身+召唤物
            if (findType == EnumSkillTargetType.Enemy) {
                filtration = 2;
            }
            else if (findType == EnumSkillTargetType.Friend) {
                filtration = 1;
            }
            entity = GetNearestFollowerTarget(dis, filtration);
        }
        else
        {
            //寻找敌人
            if (findType == EnumSkillTargetType.Enemy || findType == EnumSkillTargetType.FriendOrEnemy)
                entity = GetNearestEnemyTarget(dis);
            
            //寻找友军
            if (entity == null && (findType == EnumSkillTargetType.Friend || findType == EnumSkillTargetType.FriendOrEnemy)) {
                // For FriendOrEnemy an enemy always wins, and friends are searched only when no
                // enemy was found.
                entity = GetNearestFriendTargetByLowestCurHp(dis, specialType);
            }
        }

        return entity;
    }

    /// <summary>
    /// 获取最近的敌人目标
    /// </summary>
    /// <param name="dis"></param>
    /// <returns></returns>
    public Entity GetNearestEnemyTarget(float dis = float.MaxValue)
    {
        //找怪物（当客户端处于挂机中、并避免误搜到坐骑上的灵兽）
        Entity entity = GetNearestEnemyMonsterTarget(dis, true);
        // Monsters tied to the current task are tried first. If none is found, the most recent
        // attacker is taken, a monster when the switch setting is on and a player when it is off.
        // GetHurtMeEntity empties the attacker list as it does so.
        bool switchTarget = Singleton<SettingModel>.Instance.GetBool(SystemType.SwitchTarget);

        if (entity == null) {
            entity = GetHurtMeEntity(0, switchTarget);
        }
        else
        {
            ComMonster comMonster = null;

            if (comMonster != null)
            {
                var target = GetHurtMeEntity(comMonster.GetMonsterId(), switchTarget);
                if (target != null)
                    entity = target;
            }
        }

        // With switching on, any monster is tried before players. With switching off, players are
        // tried before monsters. Players are considered only off safe maps, outside safe areas,
        // and on a PvP map or in PvP mode.
        if (switchTarget) {
            if (entity == null)
                entity = GetNearestEnemyMonsterTarget(dis);
            
            //自动切换目标
            //是否可以pk
            //非安全区域
            //英雄没有处于安全区
            if (entity == null
                    && !Singleton<MapModel>.Instance.IsSafeMap()
                    && !Singleton<HeroModel>.Instance.heroData.InSafeArea()
                    && (Singleton<MapModel>.Instance.IsPVPMap() || Singleton<HeroModel>.Instance.heroData.InPvPMode())) {
                entity = GetNearestEnemyPlayerTarget(dis);
            }
        }
        //开关关闭的情况下，网络消息3会收不到，无法正确处理PK态
        else {
            if (entity == null
                && !Singleton<MapModel>.Instance.IsSafeMap()
                && !Singleton<HeroModel>.Instance.heroData.InSafeArea()) {
                if (Singleton<MapModel>.Instance.IsPVPMap()
                    || Singleton<HeroModel>.Instance.heroData.InPvPMode()) {
                    entity = GetNearestEnemyPlayerTarget(dis);
                }
            }
            if (entity == null) {
                entity = GetNearestEnemyMonsterTarget(dis);
            }
        }

        return entity;
    }

    /// <summary>
    /// 找最近的正在战斗模式的敌对怪物
    /// </summary>
    /// <param name="dis"></param>
    /// <param name="findTaskTraget"></param>
    /// <returns></returns>
    public Entity GetNearestEnemyMonsterTarget(float dis = float.MaxValue, bool findTaskTraget = false)
    {
        //查找怪物类型的目标
        List<Entity> entitys = MonoSingleton<CharManager>.Instance.GetAllMonster();
        // Returns the nearest monster that passes the attack, invincibility, range, battle panel
        // and height filters. In task mode only monsters whose id is in the task's aim list count.
        Entity entity = null;

        List<int> aimMonsterId = null;

        //只找最近的,找到最近的怪物
        if (entitys.Count > 0)
        {
            if (findTaskTraget)
            {
                aimMonsterId =  Singleton<TaskModule>.Instance.GetAimMonsterId().ConvertAll(a => int.Parse(a));
            }

            float nearestDis = float.MaxValue;
            //战场全场搜索(挂机去除,遮挡高度)
            //对于在拼杀竞技场中的玩家，要求距离假人中心点的距离x,y,z各自小于等于拼杀竞技场的边长的一半，不再搜寻怪物或者角色。
            float AutoBattleHeight = Singleton<MapModel>.Instance.AutoBattleHeight();
            // Only the y of autoFightCentre is used. For example, with centre y 10 and
            // AutoBattleHeight 3, a monster at y 14 is skipped while auto-fighting.
            float startPos = MonoSingleton<AIManager>.Instance.autoFightCentre.y;
            for (int i = 0; i < entitys.Count; i++)
            {
                if (entitys[i].GetComponent<ComChar>().CheckAttackAllow())
                {
                    //屏蔽无敌状态的目标
                    long huxiState = entitys[i].GetComponent<ComProperty>().propertyData.GetIntValue(PropCode.Attr_WuDi);
                    // Monsters whose invincibility property equals Hu_Xi are skipped.
                    if (huxiState == (long)EnumHuXiState.Hu_Xi)
                    {
                        continue;
                    }
                    
                    float distSq = Singleton<ToolManager>.Instance.CalcDistanceSquare(_hero.GetPos(),entitys[i].GetPos(),true);
                    // With the default dis of float.MaxValue, dis*dis overflows to positive
                    // infinity, so no distance is excluded.
                    if (distSq > dis*dis)
                        continue;
                    
                    //筛选掉战斗队列之外的对象（可能是归属等其他状态导致）
                    if (!MonoSingleton<AIManager>.Instance.AtkBattlePanelCheck(entitys[i]))
                        continue;

                    //遮挡高度不搜索
                    if (AutoBattleHeight > 0)
                    {
			            if (MonoSingleton<AIManager>.Instance.IsAutoFighting() && Math.Abs(entitys[i].GetPos().y - startPos) > AutoBattleHeight)
			            {
			                continue;
			            }
                    }
                    
                    if (nearestDis > distSq)
                    {
                        //根据规则找出最近的怪物
                        // 1、任务目标（挂机状态）
                        // 2、最近的怪物距离
                        if (findTaskTraget)
                        {
                            // In task mode a nearer monster that is not a task aim never replaces
                            // the current pick.
                            if (aimMonsterId.Contains(entitys[i].GetComponent<ComMonster>().GetMonsterId()))
                            {
                                nearestDis = distSq;
                                entity = entitys[i];
                            }
                        }
                        else
                        {
                            nearestDis = distSq;
                            entity = entitys[i];
                        }
                    }
                }
            }
        }

        if (findTaskTraget)
        {
            // Task searches always overwrite _taskTarget, including with null.
            _taskTarget = entity;
        }

        return entity;
    }

    /// <summary>
    /// 查找最近的其他玩家目标（非自己）
    /// </summary>
    /// <returns></returns>
    public Entity GetNearestEnemyPlayerTarget( float dis = float.MaxValue)
    {
        // Returns the nearest other player that passes CheckAttackAllow, the range limit and the
        // battle panel check. The hero is skipped.
        List<Entity> entitys = MonoSingleton<CharManager>.Instance.GetAllPlayers();
        Entity entity = null;
        if (entitys.Count > 0)
        {
            float nearestDis = float.MaxValue;
            for (int i = 0; i < entitys.Count; i++)
            {
                Entity player = entitys[i];
                //找玩家不需要找到自己
                if(player.isHero)
                    continue;
                if (player.GetComponent<ComChar>().CheckAttackAllow())
                {
                    float distSq = Singleton<ToolManager>.Instance.CalcDistanceSquare(_hero.GetPos(), player.GetPos(), true); 
                    if(distSq > dis*dis)
                        continue;
                    //搜索合法目标
                    if (!MonoSingleton<AIManager>.Instance.AtkBattlePanelCheck(player))
                        continue;
                    //实际搜索最近目标
                    if ( nearestDis > distSq)
                    {
                        nearestDis = distSq;
                        entity = player;
                    }
                }
            }
        }

        return entity;
    }
    
    /// <summary>
    /// 查找血量最低的友方目标
    /// </summary>
    /// <param name="dis"></param>
    /// <param name="specialType"></param>
    /// <returns></returns>
    public Entity GetNearestFriendTargetByLowestCurHp(float dis = float.MaxValue, EnumSkillSpecialType specialType = EnumSkillSpecialType.Normal)
    {
        //优先查找自己
        Entity friendEntity = null;
        // For non-Relive skills the hero is the starting candidate and the hero's current HP is
        // the threshold, so a teammate wins only with strictly lower HP. For example, hero 500,
        // teammates 300 and 200 gives the 200 teammate. Teammate distance is measured from
        // autoFightCentre, not the hero.
        if (specialType != EnumSkillSpecialType.Relive)
        {
            friendEntity = MonoSingleton<CharManager>.Instance.GetHeroAgent();
        }
        
        long minHp = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_CurHp);
        var heroTeam = Singleton<TeamModel>.Instance.GetTeamMebs();
        List<Entity> allPlayers = MonoSingleton<CharManager>.Instance.GetAllPlayers();
        foreach (var member in heroTeam)
        {
            if(member.PlayerId == Singleton<HeroModel>.Instance.GetPlayerId())
                continue;
            foreach (var player in allPlayers)
            {
                var comPlayer = player.GetComponent<ComPlayer>(false);
                // Matches each team member to its loaded player entity by player id, and teammates
                // not loaded are skipped.
                if (comPlayer == null || comPlayer.GetPlayerId() != member.PlayerId)
                    continue;
                //判断判断是否可以复活
                if (specialType == EnumSkillSpecialType.Relive)
                {
                    if(!comPlayer.IsDeadOrDeadState() || Singleton<ToolManager>.Instance.CalcDistanceSquare(MonoSingleton<AIManager>.Instance.autoFightCentre,player.GetPos(), true) >= dis*dis)
                        continue;
                    // break leaves only the inner loop, so a dead teammate later in team order
                    // overwrites this one. The result is the last qualifying member, and the hero
                    // is never a Relive candidate.
                    friendEntity = player;
                    break;
                }
                else
                {
                    if (Singleton<ToolManager>.Instance.CalcDistanceSquare(MonoSingleton<AIManager>.Instance.autoFightCentre,player.GetPos(), true) < dis*dis)
                    {
                        var curHp = player.GetPlayerData().GetCurHp();
                        if (curHp < minHp)
                        {
                            minHp = curHp;
                            friendEntity = player;   
                        }
                    }
                }
            }
        }

        return friendEntity;
    }

    /// <summary>
    /// 得到最近的跟随者，追随者包括召唤物，宠物，分身
    /// </summary>
    /// <param name="dis"></param>
    /// <param name="filtration"> 0 不查找 ；1 寻找我的跟随者 ；2寻找别人的跟随者  </param>
    /// <returns></returns>
    public Entity GetNearestFollowerTarget(float dis = float.MaxValue, int filtration = 0)
    {
        // Treats monsters and pets as one index range, with monsters first and accepted only if
        // derivative. Filtration 1 keeps followers whose master is the hero, 2 keeps others'
        // attackable followers, and 0 skips every candidate.
        Entity entity = null;
        
        //查找怪物类型的目标
        List<Entity> monsterEntitys = MonoSingleton<CharManager>.Instance.GetAllMonster();
        List<Entity> petEntitys = MonoSingleton<CharManager>.Instance.GetAllPet();
        if (monsterEntitys.Count > 0 || petEntitys.Count > 0)
        {
            float nearestDis = float.MaxValue;
            // Indexes past the monster count map into the pet list. For example, with 3 monsters
            // and 2 pets, i runs 0 to 4 and i = 3 reads pet 0.
            for (int i = 0; i < monsterEntitys.Count + petEntitys.Count; i++)
            {
                Entity follower;;
                if (i < monsterEntitys.Count)
                {
                    follower = monsterEntitys[i];
                    ComMonster comMonster = follower.GetComponent<ComMonster>();
                    if (!comMonster.IsDerivative())
                    {
                        continue;
                    }
                }
                else
                {
                    follower = petEntitys[i - monsterEntitys.Count];
                }

                //过滤掉不符合条件的entity
                ComChar followerComChar = follower.GetComponent<ComChar>();
                //寻找自己的
                if (filtration == 1)
                {
                    if (followerComChar.GetMaster().objId != _hero.objId)
                        continue;
                    if (Singleton<ToolManager>.Instance.CalcDistanceSquare(_hero.GetPos(), follower.GetPos(), true) > dis * dis)
                        continue;
                }
                //寻找别人的
                else if (filtration == 2)
                {
                    if (followerComChar.GetMaster().objId == _hero.objId)
                        continue;
                    if (Singleton<ToolManager>.Instance.CalcDistanceSquare(_hero.GetPos(), follower.GetPos(), true) > dis * dis)
                        continue;
                    if(!follower.GetComponent<ComChar>().CheckAttackAllow())
                        continue;
                }
                else
                {
                    continue;
                }
                if (Singleton<ToolManager>.Instance.CalcDistanceSquare(_hero.GetPos(), follower.GetPos(), true) > dis * dis)
                    continue;
                
                //筛选掉战斗队列之外的对象（可能是归属等其他状态导致）
                if (!MonoSingleton<AIManager>.Instance.AtkBattlePanelCheck(follower))
                    continue;
                //根据规则找出最近的怪物
                if ( nearestDis > Singleton<ToolManager>.Instance.CalcDistanceSquare(_hero.GetPos(),follower.GetPos(),true))
                {
                    nearestDis = Singleton<ToolManager>.Instance.CalcDistanceSquare(_hero.GetPos(),follower.GetPos(),true);
                    entity = follower;
                }
            }
        }

        return entity;
    }
    #endregion

    /// <summary>
    /// 检查挂机人物是否需要回到出生点
    /// </summary>
    /// <param name="isBack"></param>
    /// <param name="offset"></param>
    /// <returns></returns>
    public bool CheckNeedBackToTheBeginning(Entity agent, bool isBack = true, float offset = 0)
    {
        // The current task target and dungeons without mapmeta.Stand never need to go back.
        // Otherwise the agent's squared distance from autoFightCentre is compared with
        // (AttackScopeRange + offset) squared. For example, range 20, offset 0 and agent 25 away
        // give 625 > 400, so the result is true and, with isBack set, a path to the centre starts.
        bool needBack = false;
        
        //对于任务目标（如巢穴内的寄生母体），此处直接跳过返回原始位置检查
        if (_taskTarget != null && _taskTarget.objId == agent.objId) {
            return needBack;
        }
        //对于副本，不使用该检查逻辑
        //对于迷你地图，不使用该检查逻辑
        if (Singleton<DungeonModel>.Instance.CheckInDungeon() && !Singleton<MapModel>.Instance.mapmeta.Stand) {
            return needBack;
        }
        
        //超出范围，则不允许去找目标
        var autoFightMaxDis = Singleton<AutoAttackModel>.Instance.AttackScopeRange + offset;
        needBack = Singleton<ToolManager>.Instance.CalcDistanceSquare(MonoSingleton<AIManager>.Instance.autoFightCentre, agent.GetPos(), true) > autoFightMaxDis*autoFightMaxDis;
        if (needBack)
        {
            if (isBack)
                Singleton<AIFindPathModel>.Instance.StartFindPath(MonoSingleton<AIManager>.Instance.autoFightCentre, 0,
                    null, false, false, true, true, true, 100f);
        }
        
        return needBack;
    }





}
