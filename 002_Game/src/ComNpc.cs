/*
 * Provides the character component for NPC entities. It is keyed by a string NPC id taken from
 * property data and cut at its first underscore, and the matching NPC list row drives naming,
 * scale, scripts, icons and which appearance path is used. CreateModel picks a route: obstacle
 * NPCs load one wall effect prefab, NPCs with an appearance id load a whole body through the base
 * class, NPCs whose row has a job copy its player appearance id, job and sex into property data
 * and load every part like a player, and the rest load a whole body. Each finished part calls
 * OnLoadOneApprAll, which for player-style NPCs waits until every part is done before running
 * OnLoadAllAppr and the visibility update. OnLoadAllAppr sets the gather and activity box flags
 * that decide whether an interaction component is requested.
 */
using System;
using System.Linq;
using UnityEngine;

public class ComNpc : ComChar
{
    public static Vector3 defaultEulerAngle = Vector3.zero;

    /// <summary>
    /// Set only in CreateModel when the NPC row has a job; it switches LoadAppr and
    /// GetAppearanceMeta to the player-style path.
    /// </summary>
    bool _isPlayerAppr = false;
    public bool isPlayerAppr { get { return _isPlayerAppr; } }
    bool _isACBoxNpc=false;//是否是活动宝箱
    public bool IsACBoxNpc { get { return _isACBoxNpc; } }

    /// <summary>
    /// Queried in OnInit and queried again in CreateModel if still null; most getters below read it
    /// without a null check.
    /// </summary>
    NpcListMeta _npcListMeta;

    /// <summary>
    /// Set in OnLoadAllAppr for the gather NPC types; it also makes IsClickSnedNpcTell return
    /// false.
    /// </summary>
    bool _isShowGather;//是否展示采集界面 即表示能够采集的npc
    public bool IsShowGather { get { return _isShowGather; } }

    /// <summary>
    /// Map obstacle created by InitObstacle and removed in OnDestroy.
    /// </summary>
    Entity _obstacle;
    protected override void OnInit(object data)
    {
        base.OnInit(data);

        string npcId = GetNpcId();
        // For example, NPC id "1001" and object id 7 give "<objType>_1001_7".
        string name = string.Format("{0}_{1}_{2}", _agent.objType, npcId, _agent.objId);
        if (!_agent.isInUI)
        {
            _agent.SetGameObjectName(name);
        }
        _npcListMeta = Singleton<DaoManager>.Instance.Query(DBName.NpcListDB, GetNpcId()) as NpcListMeta;

        if (_agent.type == EnumEntityType.Player)
        {
            _comHeadBar = _agent.GetComponent<ComHeadBar>();
        }

    }

    protected override void LoadModelMeta()
    {
        int apprId = comProp.propertyData.GetAppr();
        // An appearance id of 0 or less leaves _modelMeta untouched, which is the case for
        // player-style NPCs before CreateModel fills the id.
        if (apprId > 0)
        {
            _modelMeta = (Singleton<DaoManager>.Instance.Query(DBName.ModelDB, apprId) as ModelMeta);
            if (_modelMeta == null)
            {
                Logger.LogError(string.Format("ModelDB读取失败:name = {0} apprId = {1}", _agent.GetGameObjectName(), apprId));
                return;
            }
        }
    }

    public void InitObstacle()
    {
        if (_npcListMeta.NpcType == EnumNpcType.Obstacle)
        {
            // The obstacle takes the agent's current position and Y angle; _npcListMeta must
            // already be loaded because NpcType is read without a null check.
            _obstacle = CharManager.Instance.CreateMapObstacle(_agent.GetPos(), EnumObstacleType.Client, 1,
                _agent.GetAngleY(), new Vector3(11f, 5.5f, 1));
        }
    }
    public string GetNpcId()
    {
        // For example, "1001_3" becomes "1001"; an id without an underscore is returned unchanged.
        string npcId = comProp.propertyData.GetStrValue(PropCode.Attr_NpcId);
        //表现_动作掐掉
        if (npcId.Contains('_'))
        {
            npcId = npcId.Substring(0, npcId.IndexOf("_"));
        }
        return npcId;
    }

    public bool IsHideInList()
    {
        return _npcListMeta.IsHideInList;
    }

    public override string GetName()
    {
        return _npcListMeta.NpcName;
    }
    public EnumNpcType GetNpcType()
    {
        return _npcListMeta.NpcType;
    }
    public string GetNpcScript()
    {
        return _npcListMeta.Script;
    }
    public override Vector3 GetLightRot()
    {
        return _npcListMeta.LightRot;
    }
    public string GetNpcTop()
    {
        return _npcListMeta.NpcTop;
    }

    public string GetNpcClientParam()
    {
        return _npcListMeta.ClientParam;
    }
    public override string GetHeadPath()
    {
        return Singleton<ToolManager>.Instance.GetNpcHead(GetNpcId());
    }
    public string GetNpcMapIcon()
    {
        return Singleton<MapManager>.Instance.GetNpcMapIconByNpcId(GetNpcId());
    }
    protected override void AddComAction()
    {
        // NPCs with their own model use the NPC action component; the others use the player action
        // component, marked as an NPC.
        if (comProp.propertyData.GetAppr() > 0)
        {
            _comAction = _agent.GetComponent<ComActionNpc>();
        }
        else
        {
            _comAction = _agent.GetComponent<ComActionPlayer>();
            (_comAction as ComActionPlayer).SetIsNpc();
        }

    }

    public override bool CheckAttackAllow()
    {
        return false;
    }

    public void InitScale()
    {
        // Applied even when the entity is shown in UI.
        float scale = _npcListMeta.ApprScale;
        metaSize.Set(scale, scale, scale);
        _agent.SetScale(metaSize);
    }
    public override void CreateModel()
    {
        int apprId = comProp.propertyData.GetAppr();
        // The obstacle check runs before the appearance id check, so an obstacle NPC loads the
        // wall even when it has an appearance id.
        if (_npcListMeta != null && _npcListMeta.NpcType == EnumNpcType.Obstacle)
        {
            LoadAppr(EnumApprType.NPCObstacle);
            return;
        }
        if (apprId > 0)
        {
            LoadAppr(EnumApprType.TotalBody);
            return;
        }

        if (null == _npcListMeta)
        {
            _npcListMeta = (Singleton<DaoManager>.Instance.Query(DBName.NpcListDB, GetNpcId()) as NpcListMeta);
        }
        // Writing Appr, Job and Sex into property data lets GetJob, GetSex and the appearance
        // lookups below treat this NPC like a player.
        if ((int)_npcListMeta.Job > 0)
        {
            _isPlayerAppr = true;
            comProp.propertyData.SetIntValue(PropCode.Attr_Appr, _npcListMeta.PlayerApprId);
            comProp.propertyData.SetIntValue(PropCode.Attr_Job, (int)_npcListMeta.Job);
            comProp.propertyData.SetIntValue(PropCode.Attr_Sex, (int)_npcListMeta.Sex);

            // Loads every part type in List_ApprType; each completion reports back through
            // OnLoadOneApprAll.
            for (int i = 0, max = List_ApprType.Count; i < max; i++)
            {
                LoadAppr(List_ApprType[i]);
            }
        }
        else
        {
            LoadAppr(EnumApprType.TotalBody);
        }
    }


    public override void LoadAppr(EnumApprType apprType)
    {
        if (_isPlayerAppr == true)
        {
            ApprInfo info;
            // One ApprInfo is cached per part type in _dictApprInfos, so reloading a part reuses
            // its entry.
            if (_dictApprInfos.ContainsKey(apprType))
            {
                info = _dictApprInfos[apprType];
            }
            else
            {
                info = new ApprInfo(_agent, this, apprType, _agent.objType);
                _dictApprInfos.Add(apprType, info);
            }

            CharPropertyData charPropData = comProp.propertyData;
            AppearanceMeta apprMeta;
            if (apprType == EnumApprType.WeaponExHand)
            {
                EnumJob job = GetJob();
                string path = string.Empty;
                EnumSex sex = charPropData.GetSex();
                if (sex == EnumSex.Boy)
                {
                    // The job enum's name forms the path: job Dragon and a boy give
                    // "Prefab/WeaponEx/DragonHand.prefab", and a girl gets the "_W" variant.
                    path = string.Format("Prefab/WeaponEx/{0}Hand.prefab", job);
                }
                else if (sex == EnumSex.Girl)
                {
                    path = string.Format("Prefab/WeaponEx/{0}Hand_W.prefab", job);
                }
                info.Load(path, EnumWeaponType.None);
            }
            else if (apprType == EnumApprType.WeaponExBack)
            {
                EnumJob job = GetJob();
                //这里只有龙鸣后面需要挎剑
                if (job == EnumJob.Dragon)
                {
                    string path = string.Empty;
                    EnumSex sex = charPropData.GetSex();
                    if (sex == EnumSex.Boy)
                    {
                        path = string.Format("Prefab/WeaponEx/{0}Back.prefab", job);
                    }
                    else if (sex == EnumSex.Girl)
                    {
                        path = string.Format("Prefab/WeaponEx/{0}Back_W.prefab", job);
                    }
                    info.Load(path, EnumWeaponType.None);
                }
                else
                {
                    info.UnLoad();
                }
            }
            else if (apprType == EnumApprType.LeftWeapon)
            {
                bool showLeftWeapon = false;
                EnumJob job = GetJob();
                if (job == EnumJob.Dragon)
                {
                    // The left weapon depends on the Weapon entry already cached with the matching
                    // weapon type when this runs: DragonSword for Dragon, Crossbow for Valkyrie;
                    // otherwise the part is unloaded.
                    if (_dictApprInfos.ContainsKey(EnumApprType.Weapon)
                        && _dictApprInfos[EnumApprType.Weapon].weaponType == EnumWeaponType.DragonSword)
                    {
                        showLeftWeapon = true;
                    }
                }
                else if (job == EnumJob.Valkyrie)
                {
                    if (_dictApprInfos.ContainsKey(EnumApprType.Weapon)
                        && _dictApprInfos[EnumApprType.Weapon].weaponType == EnumWeaponType.Crossbow)
                    {
                        showLeftWeapon = true;
                    }

                }
                if (showLeftWeapon == false)
                {
                    info.UnLoad();
                }
                else
                {
                    apprMeta = GetAppearanceMeta(apprType);
                    if (apprMeta != null)
                    {
                        info.Load(apprMeta.Prefab, apprMeta.WeaponType);
                    }
                    else
                    {
                        info.UnLoad();
                    }
                }
            }
            else
            {
                apprMeta = GetAppearanceMeta(apprType);
                if (apprMeta != null)
                {
                    info.Load(apprMeta.Prefab, apprMeta.WeaponType);
                }
                else
                {
                    info.UnLoad();
                }
            }
        }
        else
        {
            // Obstacle NPCs load the fixed wall effect prefab for whatever part type is asked; all
            // other NPCs use the base loader.
            if (_npcListMeta != null && _npcListMeta.NpcType == EnumNpcType.Obstacle)
            {
                ApprInfo info;
                if (_dictApprInfos.ContainsKey(apprType))
                {
                    info = _dictApprInfos[apprType];
                }
                else
                {
                    info = new ApprInfo(_agent, this, apprType, _agent.objType);
                    _dictApprInfos.Add(apprType, info);
                }
                info.Load("Prefab/Effect/Scene/fx_Airwall.prefab", EnumWeaponType.None);
            }
            else
            {
                base.LoadAppr(apprType);
            }

        }
    }
    private AppearanceMeta GetAppearanceMeta(EnumApprType apprType)
    {
        int apprId;
        if (_isPlayerAppr)
        {
            // A player-style NPC uses the row's PlayerApprId for every part; others use the
            // property data's id for that part type.
            apprId = _npcListMeta.PlayerApprId;
        }
        else
        {
            EnumFashionType fashionType;
            apprId = comProp.propertyData.GetApprId(apprType, out fashionType, _agent.isTry, false);
        }
        // An id of 0 falls back to the initial appearance row for the current sex and job.
        if (apprId == 0)
        {
            CharPropertyData charPropData = comProp.propertyData;
            int initId = AppearanceInitDao.ConvertId((int)charPropData.GetSex(), (int)charPropData.GetJob());
            apprId = (Singleton<DaoManager>.Instance.Query(DBName.AppearanceInitDB, initId) as AppearanceInitMeta).ApprId;
        }
        if (apprType == EnumApprType.LeftWeapon)
        {
            // The left weapon shares the Weapon entry in the appearance table, so its lookup uses
            // the Weapon type.
            apprType = EnumApprType.Weapon;
        }
        long id = AppearanceDao.ConvertId(apprId, (int)apprType);
        return Singleton<DaoManager>.Instance.Query(DBName.AppearanceDB, id, false) as AppearanceMeta;
    }


    public override void OnLoadOneApprAll(EnumApprType apprType)
    {
        if (apprType == EnumApprType.NPCObstacle)
        {
            // The wall is stretched on X only, e.g. ApprScale 3 gives a local scale of (3, 1, 1).
            _dictApprInfos[apprType].gameObject.transform.localScale = new UnityEngine.Vector3(_npcListMeta.ApprScale, 1f, 1f);
        }
        if (isPlayerAppr)
        {
            //为玩家身形的NPC也需要一帮一的加载模型 避免外观变化不彻底
            for (int i = 0, max = List_ApprType.Count; i < max; i++)
            {
                // Any part missing, unfinished or still changing stops here; the last part to
                // finish passes all checks and triggers OnLoadAllAppr once.
                if (_dictApprInfos.ContainsKey(List_ApprType[i]) == false)
                {
                    return;
                }
                if (_dictApprInfos[List_ApprType[i]].isLoadFinish == false)
                {
                    return;
                }
                if (_dictApprInfos[List_ApprType[i]].isChanging == true)
                {
                    return;
                }
            }

        }
        OnLoadAllAppr();
        UpdataShowNpc();
    }

    public override void OnLoadAllAppr()
    {
        if (_npcListMeta != null && _npcListMeta.NpcType == EnumNpcType.Obstacle)
        {
            // Obstacles skip the base completion and instead unhide, mark init finished, recheck
            // visibility and leave the load queue.
            _agent.SetHide(false, "Load");
            _isInitFinish = true;
            CheckModelShowOrHide();
            MonoSingleton<LoadCharManager>.Instance.RemoveChar(_agent);
        }
        else
        {
            base.OnLoadAllAppr();

            if (((_npcListMeta != null && _npcListMeta.NpcType == EnumNpcType.TerriWarDoorSwitch)|| 
                (_npcListMeta.NpcType == EnumNpcType.TerriWarBlessCrystal)||
                (_npcListMeta.NpcType == EnumNpcType.AirdropCollection)||
                (_npcListMeta.NpcType == EnumNpcType.TerriWarRedBlessCrystal)))
            {
                _isShowGather = true;
            }
        }
        // Runs before InitComInteractive because that method reads _isACBoxNpc.
        CheckIsACSpecial();
        InitComInteractive();
        if (_agent.isInUI)
        {
            _agent.uiModelInfo.OnLoadAllAppr();
        }
        InitTerriWarDoorState();
    }

    private void InitTerriWarDoorState()
    {
        // A door state of 1 keeps the door NPC looping the Ex3 action.
        if (GetNpcType()==EnumNpcType.TerriWarDoor&&Singleton<TerritoryModel>.Instance.TerriWarInfo.doorState == 1)
        {
            _comAction.PlayActionByPriority(EnumActionType.Ex3, WrapMode.Loop);
        }
    }

    #region Com扩展 组件
    void InitComInteractive()
    {
        if (!string.IsNullOrEmpty(GetNpcScript()) || _isACBoxNpc || IsShowGather)
        {
            // The returned component is discarded; the call runs only for NPCs with a script, the
            // activity box flag or the gather flag.
            _agent.GetComponent<ComNpcInteractive>();
        }
    }
    #endregion

    public  System.Collections.Generic.List<ApprInfo> GetApprInfos()
    {
         // Parts are collected in List_ApprType order, skipping those not created or not usable.
         System.Collections.Generic.List<ApprInfo> lst=new System.Collections.Generic.List<ApprInfo>();
        for (var i = 0; i < List_ApprType.Count; i++)
        {
            if (_dictApprInfos.ContainsKey(List_ApprType[i]))
            {
                var info = _dictApprInfos[List_ApprType[i]];
                if (info.isUseable)
                {
                    lst.Add(info);
                }
            }
        }
        return lst;
    }
    /// <summary>
    /// 判断是否是活动宝箱
    /// </summary>
    void CheckIsACSpecial()
    {
        _isACBoxNpc = Singleton<ACModel>.Instance.GetIsAcBoxNpc(GetNpcId());
        if (_isACBoxNpc && _comHeadBar != null)
        {
            // The head bar hide uses the "ACBox" reason key.
            _comHeadBar.SetHide(true, "ACBox");
        }
    }

    //判断是否隐藏 true 隐藏
    public void UpdataShowNpc()
    {
        // Hidden exactly when the entity is not in UI and NpcModule returns true for this NPC id;
        // the same value and reason key go to the head bar.
        bool ishide = (!_agent.isInUI && Singleton<NpcModule>.Instance.GetTaskNpcIsVisbile(GetNpcId()));
        _agent.SetHide(ishide, "NpcVisbile");
        if (_comHeadBar != null)
        {
            _comHeadBar.SetHide(ishide, "NpcVisbile");
        }
    }

    public bool IsClickSnedNpcTell()
    {
        // True only when an interaction component already exists and the NPC is not a gather NPC.
        if (_agent.GetComponent<ComNpcInteractive>(false, null) == null)
        {
            return false;
        }
        if (IsShowGather)
        {
            return false;
        }
        return true;
    }


    public override void OnDestroy()
    {
        base.OnDestroy();
        if (_obstacle != null)
        {
            // The obstacle is removed by its object id and the reference cleared, so a second
            // destroy call does nothing.
            CharManager.Instance.RemoveMapObstacle(_obstacle.objId);
            _obstacle = null;
        }
    }
}
