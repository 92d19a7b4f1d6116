/*
 * Provides the character component for monster entities. It reads the monster index from the
 * entity's property data and answers most questions by looking that index up in the monster table
 * through the shared DaoManager singleton. Initialization names the scene object, loads the model
 * row by appearance id and binds the NPC action component. The friend, enemy and menace checks
 * first run the building neutrality test during territory war, and the enemy and menace checks
 * then defer to the owning master's component when there is one. Size answers combine the model
 * row's radius with the monster row's scale.
 */
using UnityEngine;

public class ComMonster : ComChar
{
    protected override void OnInit(object data)
    {
        base.OnInit(data);

        int monsterId = GetMonsterId();
        // For example, monster index 1001 and object id 7 give "<objType>_1001_7"; an entity shown
        // in UI keeps its existing object name.
        string name = string.Format("{0}_{1}_{2}", _agent.objType, monsterId, _agent.objId);// 对定义赋值而已 如果在ui上就不变的
        if (!_agent.isInUI)
        {
            _agent.SetGameObjectName(name);
        }

        // The head bar is fetched only when the entity type is Player; otherwise _comHeadBar is
        // left as the base class set it.
        if (_agent.type == EnumEntityType.Player)
        {
            _comHeadBar = _agent.GetComponent<ComHeadBar>();
        }
    }

    protected override void LoadModelMeta()
    {
        int apprId = comProp.propertyData.GetAppr();
        _modelMeta = Singleton<DaoManager>.Instance.Query(DBName.ModelDB, apprId) as ModelMeta;
        // On a missing row the error is logged and _modelMeta stays null, which
        // PlayDieEffectAtDisAppear checks before use.
        if (_modelMeta == null)
        {
            Logger.LogError(string.Format("ModelDB读取失败:name = {0} apprId = {1}", _agent.GetGameObjectName(), apprId));
            return;
        }
    }

    public int GetMonsterId()
    {
        return (int)comProp.propertyData.GetIntValue(PropCode.Attr_MonsterIdx);
    }

    public override string GetName()
    {
        return (Singleton<DaoManager>.Instance.Query(DBName.MonsterDB, GetMonsterId()) as MonsterMeta).MonsterName;
    }

    public override string GetHeadPath()
    {
        return "ui://Main/zjm_gwfl";
    }
    public EnumMonsterType GetMonsterType()
    {
        return (Singleton<DaoManager>.Instance.Query(DBName.MonsterDB, GetMonsterId()) as MonsterMeta).MonsterType;
    }
    public override bool isFriend()
    {
        // A neutral building is neither friend nor enemy; otherwise friend is exactly the negation
        // of isEnemy.
        if (IsNeutral())
        {
            return false;
        }
        return !isEnemy();
    }

    public override bool isMenace()
    {
        if (IsNeutral())
        {
            return false;
        }
        // With no master entity, or a master without a ComPlayer, the monster counts as a menace;
        // otherwise the player master's answer is used.
        Entity master = GetMaster();
        ComPlayer masterCom = master?.GetComponent<ComPlayer>(false, null);
        if (master == null || masterCom == null)
        {
            return true;
        }
        return masterCom.isMenace();
    }

    public override bool isEnemy()
    {
        if (IsNeutral())
        {
            return false;
        }
        // A master id of 0 marks a wild monster, which is always an enemy unless neutral.
        if (GetMasterId() == 0) //无宿主为野怪
        {
            return true;
        }
        Entity master = GetMaster();
        ComChar masterCom = master?.GetComponent<ComChar>(false, null);
        // A master id is set but the entity or its ComChar is not found: this returns false,
        // unlike isMenace, which returns true in the same case.
        if (master == null || masterCom == null)
        {
            return false;
        }
        return masterCom.isEnemy();
    }
    private bool IsNeutral()
    {
        // All three must hold: the monster is a Building, a territory war is running, and
        // TerritoryModel does not report the attacker side.
        if (GetMonsterType() == EnumMonsterType.Building && Singleton<TerritoryModel>.Instance.IsInTerriWar() && !Singleton<TerritoryModel>.Instance.IsAttacker())
        {
            return true;
        }
        return false;
    }
    protected override void AddComAction()
    {
        _comAction = _agent.GetComponent<ComActionNpc>();
    }

    public override void OnLoadApprModel(EnumApprType apprType, GameObject go)
    {
        base.OnLoadApprModel(apprType, go);

        // Reuses an AnimEvent already on the loaded part or adds one, then binds it to this entity
        // and part type.
        AnimEvent animEvent = go.GetComponent<AnimEvent>();
        if (animEvent == null)
        {
            animEvent = go.AddComponentWithLog<AnimEvent>();
        }
        animEvent.Init(_agent, apprType);
    }

    public override void OnLoadAllAppr()
    {
        base.OnLoadAllAppr();

        if (_agent.isInUI)
        {
            _agent.uiModelInfo.OnLoadAllAppr();
        }
    }

    public override bool CheckAttackAllow()
    {
        // Attack is allowed only on an enemy that is neither dead nor in a dead state.
        return isEnemy()&&!IsDeadOrDeadState();
    }

    public float GetApprScale()
    {
        MonsterMeta meta = Singleton<DaoManager>.Instance.Query(DBName.MonsterDB, GetMonsterId()) as MonsterMeta;
        if (meta==null)
        {
            return 1;
        }
        return meta.ApprScale;
    }

     public override float GetRadius()
    {
        // For example, model radius 0.8 and ApprScale 1.5 give 1.2; radius 0.5 and scale 1.5 give
        // 0.75, which is raised to the minimum of 1.
        float radius;
        MonsterMeta meta = Singleton<DaoManager>.Instance.Query(DBName.MonsterDB, GetMonsterId()) as MonsterMeta;
        if (meta==null)
        {
            radius = _modelMeta.Radius;
        }
        else
        {
            radius = _modelMeta.Radius * meta.ApprScale;
        }
        if(radius<1)
        {
            radius = 1;
        }
        return radius;
    }

    public void InitScale()
    {
        // Entities shown in UI keep their scale untouched.
        if (_agent.isInUI)
        {
            return;
        }
        float scale =(Singleton<DaoManager>.Instance.Query(DBName.MonsterDB, GetMonsterId()) as MonsterMeta).ApprScale;
        // metaSize is reused and filled with one uniform value before being applied to the agent.
        metaSize.Set(scale, scale, scale);
        _agent.SetScale(metaSize);
    }

    public void PlayDieEffectAtDisAppear()
    {
        // A DieEffect of 0 or less means no effect is played; otherwise the effect plays at the
        // entity's current position.
        if (_modelMeta != null && _modelMeta.DieEffect > 0)
        {
            EffectMeta effMeta = Singleton<DaoManager>.Instance.Query(DBName.EffectDB, _modelMeta.DieEffect) as EffectMeta;
            if (effMeta != null)
            {
                Singleton<EffectManager>.Instance.PlayEffectOnPos(effMeta, _agent.GetPos(), _agent);
            }
        }
    }
    public bool IsNormalAttackSkillId(int skillId)
    {
       // True when the given skill is the monster row's BaseSkill.
       return (Singleton<DaoManager>.Instance.Query(DBName.MonsterDB, GetMonsterId()) as MonsterMeta).BaseSkill == skillId;
    }


    public override bool IsDerivative()
    {
        // Reads the flag through a fresh ComProperty lookup on the agent rather than the comProp
        // field.
        return _agent.GetComponent<ComProperty>().propertyData.GetIsDerivant();
    }
    public EnumisFollowerType GetIsFollowerType()
    {
        return (Singleton<DaoManager>.Instance.Query(DBName.MonsterDB, GetMonsterId()) as MonsterMeta).FollowerType;
    }
    public int GetEscapeTime()
    {
        return (int)comProp.propertyData.GetIntValue(PropCode.Attr_EscapeTime);
    }
    public MonsterMeta GetMeta()
    {
        return Singleton<DaoManager>.Instance.Query(DBName.MonsterDB, GetMonsterId()) as MonsterMeta;
    }
    public bool IsStaticMonster()
    {
        return GetMonsterType() == EnumMonsterType.Building;
    }
}
