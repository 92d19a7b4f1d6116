/*
 * Provides the character component for pet entities. It reads the pet index from property data,
 * caches the matching pet row at initialization, and uses that row for the name, icons, scale and
 * light rotation. Hostility follows the owning master: a pet with no master, or whose master has
 * no player component, counts as an enemy, and friend is the negation of that. Pets are never
 * reported as attackable, and each loaded part gets an animation event hook bound to this entity.
 */
using UnityEngine;

public class ComPet : ComChar
{
    PetMeta _petMeta;
    protected override void OnInit(object data)
    {
        base.OnInit(data);
        int petId = GetPetId();
        // The cached row may be null; GetName checks for that, while the icon, scale and light
        // getters read it directly.
        _petMeta = (Singleton<DaoManager>.Instance.Query(DBName.PetDB, petId) as PetMeta);
        // For example, pet index 12 and object id 7 give "<objType>_12_7"; an entity shown in UI
        // keeps its existing object name.
        string name = string.Format("{0}_{1}_{2}", _agent.objType, petId, _agent.objId);// 对定义赋值而已 如果在ui上就不变的
        if (!_agent.isInUI)
        {
            _agent.SetGameObjectName(name);
        }

        if (_agent.type == EnumEntityType.Player)
        {
            _comHeadBar = _agent.GetComponent<ComHeadBar>();
        }

    }
    protected override void LoadModelMeta()
    {
        int apprId = comProp.propertyData.GetAppr();

        _modelMeta = (Singleton<DaoManager>.Instance.Query(DBName.ModelDB, apprId) as ModelMeta);
        if (_modelMeta == null)
        {
            Logger.LogError(string.Format("ModelDB读取失败:name = {0} apprId = {1}", _agent.GetGameObjectName(), apprId));
            return;
        }
    }

    public int GetPetId()
    {
        return (int)comProp.propertyData.GetIntValue(PropCode.Attr_Pet_Idx);
    }

    public override string GetName()
    {
        string name = string.Empty;
        // A missing pet row yields an empty name.
        if (_petMeta!=null)
        {
            name = _petMeta.Name;
        }
        return name;
    }
    public override string GetHeadPath()
    {
        return Singleton<ToolManager>.Instance.Format(Constant.PetIcon, _petMeta.Apprname);
    }
    public string GetPetEleIcon()
    {
        // The icon name is "PetEle_" followed by the string form of ElementProperty, then passed
        // through the PetIcon format.
        return Singleton<ToolManager>.Instance.Format(Constant.PetIcon, string.Format("PetEle_{0}", _petMeta.ElementProperty));
    }
    public override bool isFriend()
    {
        return !isEnemy();
    }
    public override bool isEnemy()
    {
        Entity master = GetMaster();
        ComPlayer masterCom = master?.GetComponent<ComPlayer>(false, null);
        if (master == null||masterCom==null)
        {
            // With no master, or a master without a ComPlayer, the pet counts as an enemy;
            // otherwise the player master's answer is used.
            return true;
        }
        return masterCom.isEnemy();
    }
    protected override void AddComAction()
    {
        _comAction = _agent.GetComponent<ComActionNpc>();
    }

    public override void OnLoadApprModel(EnumApprType apprType, GameObject go)
    {
        base.OnLoadApprModel(apprType, go);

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
    public override bool IsPet()
    {
        return true;
    }
    public override bool CheckAttackAllow()
    {
        return false;
    }

    public void InitScale()
    {
        // Entities shown in UI keep their scale here; InitUIScale applies ApprScaleUI instead.
        if (_agent.isInUI)
        {
            return;
        }
        float scale =_petMeta.ApprScale;
        metaSize.Set(scale, scale, scale);
        _agent.SetScale(metaSize);
    }


    public override void InitUIScale()
    {
        float scale = _petMeta.ApprScaleUI;
        metaSize.Set(scale, scale, scale);
        _agent.SetScale(metaSize);
    }

    public override float GetRadius()
    {
        float radius;
        // Queries the pet row again by index; e.g. model radius 0.6 and ApprScale 2 give 1.2, and
        // any result under 1 is raised to 1.
        PetMeta meta = (Singleton<DaoManager>.Instance.Query(DBName.PetDB, GetPetId()) as PetMeta);

        radius = _modelMeta.Radius;

        if (meta == null)
        {
            radius = _modelMeta.Radius;
        }
        else
        {
            radius = _modelMeta.Radius * meta.ApprScale;
        }
        if (radius < 1)
        {
            radius = 1;
        }
        return radius;
    }
    public override Vector3 GetLightRot()
    {
        return _petMeta.LightRot;
    }
}
