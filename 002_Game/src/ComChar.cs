/*
 * Builds a character's on-screen model from separately loaded appearance parts and keeps its
 * client-side display and combat-idle state. OnInit registers the entity, assigns comProp and runs
 * the LoadModelMeta and AddComAction hooks. Client entities then get their movement and protocol
 * components, while other entity types call CreateModel at once. Parts live in _dictApprInfos
 * keyed by EnumApprType; when loading finishes, OnLoadAllAppr sizes the collider, unhides the
 * entity, sets _isInitFinish and fires queued callbacks. OnUpdate then expires attack idle,
 * toggles part visibility by distance to the hero and probes the hero's ground, while the Bind
 * methods attach weapons and accessories to bones chosen by job, weapon type, riding state and
 * animation name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ComChar : ComBase
{
    /// <summary>
    /// True from the end of OnLoadAllAppr until DestroyAllAppr or TransfigurationCreateModel clears
    /// it; OnUpdate, SetAtkIdle and OnBeHit do nothing while it is false.
    /// </summary>
    public bool isInitFinish
    {
        get { return _isInitFinish; }
    }


    public EnumEnvironmentType EnvironmentType
    {
        get { return _environmentType; }
    }

    /// <summary>
    /// Setting the same value is ignored. Entering Battle plays the head-bar warning, but only when
    /// the entity has a ComMonster. Leaving Battle clears attack idle unless the new state is
    /// Aggro, so a Battle to Aggro change keeps the running attack-idle timer.
    /// </summary>
    public EnumAIHState aiHState
    {
        get
        {
            return _aiHState;
        }
        set
        {
            if (_aiHState == value)
            {
                return;
            }

            if (value == EnumAIHState.eAIHState_Battle)
            {
                ComMonster mon = _agent.GetComponent<ComMonster>(false);
                if (mon != null)
                {
                    ComHeadBar headBar = _agent.GetComponent<ComHeadBar>();
                    headBar.PlayFxWarning();
                }
            }
            else if (_aiHState == EnumAIHState.eAIHState_Battle && value != EnumAIHState.eAIHState_Aggro)
            {
                ClearAtkIdle();
            }

            _aiHState = value;
        }
    }

    public EnumApprType specialTypeReady;  //特殊资源待定type  由于asb无法回调 添加此字段做特殊资源延后处理
    /// <summary>
    /// IsSkillMatchingModel reads this: normal dragon skills need ChangeToDragon here, and other
    /// normal skills need None.
    /// </summary>
    public EnumApprType specialType;  // 特殊资源type
    public ComProperty comProp;
    protected ComAction _comAction;
    protected ComMove _comMove;
    protected ComJump _comJump;

    protected ComTrajectory _comTrajectory;
    protected ComHeadBar _comHeadBar;

    /// <summary>
    /// Holds one ApprInfo per part type, created on first LoadAppr for that type and reused
    /// afterwards. The binding methods index it directly, so the parts they name must already be
    /// present.
    /// </summary>
    protected Dictionary<EnumApprType, ApprInfo> _dictApprInfos = new Dictionary<EnumApprType, ApprInfo>();
    protected ModelMeta _modelMeta;

    /// <summary>
    /// Written only by SetModelColliderSize, as the bounds size multiplied by the x local scale;
    /// GetModelSize returns it for non-players.
    /// </summary>
    private UnityEngine.Vector3 _modelSize;
    private UnityEngine.Vector3 _modelSizeNoScale;
    private BoxCollider _boxCollider;
    protected bool _isInitFinish;
    private EnumEnvironmentType _environmentType;
    private EnumAIHState _aiHState;

    private System.Action<Entity> _onLoadFinishCall;
    // 0->无限制 n->n次尝试恢复容错次数 死亡中收到攻击尝试恢复此数次
    protected int _onDieAtkErrorCount = 5;

    /// <summary>
    /// Looping effect shown while the hero stands still in water; CheckEnvironment creates and
    /// moves it, and destroys it when the hero leaves water.
    /// </summary>
    private EffectOnPos _effStayInWater;

    /// <summary>
    /// Zero means attack idle is inactive; any positive value is the Time.realtimeSinceStartup
    /// deadline at which it ends.
    /// </summary>
    float _atkIdleEndTime = 0;//攻击待机结束时间戳
    public UnityEngine.Vector3 metaSize = Vector3.one;

    /// <summary>
    /// Default player sizes; the wing and riding sizes below fall back to these fields when the
    /// meta entry is missing or holds a zero vector.
    /// </summary>
    readonly UnityEngine.Vector3 DefModelSize = new UnityEngine.Vector3(1, 2.0f, 1);
    readonly UnityEngine.Vector3 _wingFlyModelSize = new UnityEngine.Vector3(1, 3.5f, 1);
    readonly UnityEngine.Vector3 _rideingModelSize = new UnityEngine.Vector3(1, 3f, 1);
    readonly UnityEngine.Vector3 _rideingFlyModelSize = new UnityEngine.Vector3(1, 7f, 1);

    /// <summary>
    /// Starts true. CheckModelShowOrHide pushes a new value to every part only when it changes, and
    /// OnLoadApprModel applies the current value to each newly loaded part.
    /// </summary>
    private bool _isShowModel = true;

    /// <summary>
    /// Looks up the wing meta by the Attr_WingID property; a null meta or a WingFlySize of
    /// Vector3.zero yields the built-in (1, 3.5, 1).
    /// </summary>
    private Vector3 WingFlyModelSize
    {
        get
        {
            var comProperty = _agent.GetComponent<ComProperty>();
            WingMeta data = Singleton<WingModel>.Instance.GetWingMetaForId((int)comProperty.propertyData.GetIntValue(PropCode.Attr_WingID));
            if (data == null || data.WingFlySize.Equals(Vector3.zero))
            {
                return _wingFlyModelSize;
            }
            else
            {
                return data.WingFlySize;
            }
        }
    }

    /// <summary>
    /// The riding meta is looked up by the Attr_Appr property; a null meta or a zero RideingSize
    /// yields (1, 3, 1).
    /// </summary>
    private Vector3 RideingModelSize
    {
        get
        {
            var comProperty = _agent.GetComponent<ComProperty>();
            RidingMeta data = Singleton<RidingModel>.Instance.GetRidingMetaForId((int)comProperty.propertyData.GetIntValue(PropCode.Attr_Appr));
            if (data == null || data.RideingSize.Equals(Vector3.zero))
            {
                return _rideingModelSize;
            }
            else
            {
                return data.RideingSize;
            }
        }
    }


    /// <summary>
    /// Same lookup as RideingModelSize but reads RideingFlySize, falling back to (1, 7, 1).
    /// </summary>
    private Vector3 RideingFlyModelSize
    {
        get
        {
            var comProperty = _agent.GetComponent<ComProperty>();
            RidingMeta data = Singleton<RidingModel>.Instance.GetRidingMetaForId((int)comProperty.propertyData.GetIntValue(PropCode.Attr_Appr));
            if (data == null || data.RideingFlySize.Equals(Vector3.zero))
            {
                return _rideingFlyModelSize;
            }
            else
            {
                return data.RideingFlySize;
            }
        }
    }


    #region 初始化 & 模型
    /// <summary>
    /// comProp is fetched with the init data before the LoadModelMeta and AddComAction hooks run,
    /// so those hooks and later helpers can read it.
    /// </summary>
    protected override void OnInit(object data)
    {
        _agent.SetGameObjectTag("Char");
        CharInfo charInfo = _agent.AddComponentOnGameObject<CharInfo>();
        charInfo.SetObjId(_agent.objId);
        charInfo.serverPos = _agent.GetServerPos();

        comProp = _agent.GetComponent<ComProperty>(true, data);

        // Sets the dead-but-hit tolerance used by OnHurtCheck: players tolerate 30 hurt events
        // while dead before forced recovery, others 5.
        if (_agent.objType == ObjType.Player)
        {
            _onDieAtkErrorCount = 30;
        }
        else
        {
            _onDieAtkErrorCount = 5;
        }

        LoadModelMeta();
        AddComAction();
        // Client entities only receive their protocol, tween, move and jump components here and do
        // not call CreateModel in this method; every other entity type builds its model
        // immediately.
        if (_agent.type == EnumEntityType.Client)
        {
            _agent.GetComponent<ComProtoHandler>(true);
            _agent.GetComponent<ComTweenDir>(true);

            _comMove = _agent.GetComponent<ComMove>(true);
            _comJump = _agent.GetComponent<ComJump>(true);

            // Of client entities, only the hero gets a trajectory component.
            if (_agent.isHero)
            {
                _comTrajectory = _agent.GetComponent<ComTrajectory>(true);
            } 
        }
        else
        {
            CreateModel();
        }
    }

    /// <summary>
    /// Empty in this class; subclasses set _modelMeta here. While it stays null, LoadAppr unloads
    /// the part instead of loading it.
    /// </summary>
    protected virtual void LoadModelMeta()
    {

    }

    public virtual string GetName()
    {
        return "";
    }

    //UI上玩家名字需要区分颜色
    public virtual string GetNameColor()
    {
        // Returns an RGB hex string without a leading '#', chosen by the first rule that matches.
        // For example, a non-hero player in another team who also has a red name gets E24535 from
        // the team rule, and the PK checks are never reached.
        string result = "";

        PlayerPropertyData playdata = comProp.propertyData as PlayerPropertyData;
        // 占领阵营战颜色
        if (_agent.objType == ObjType.Player && !_agent.isHero && Singleton<TerritoryModel>.Instance.IsInTerriWar() && playdata.GetIntValue(PropCode.Attr_GuildId) != Singleton<GuildModel>.Instance.GetGuildId())
        {
            result = "E24535";
        }
        //训练场颜色
        else if (_agent.objType == ObjType.Player && Singleton<ChampionshipsModel>.Instance.CheckIsMyObTeamMember(playdata.GetTeamId()))
        {
            result = "FFF8EA";
        }
            // 组队颜色
        else if (_agent.objType == ObjType.Player && !_agent.isHero && playdata.InTeamMode() && !Singleton<TeamModel>.Instance.IsMyTeamMeb(playdata.GetPlayerId()))
        {
            result = "E24535";
        }
        // 行会颜色 
        else if (!_agent.isHero && Singleton<GuildModel>.Instance.IsMyMebsOrGuildFriend(_agent.GetPlayerData().GetUnionId()))
        {
            result = "52a1ff";
        }
        else if (playdata.IsPurpleName())//紫名 pk值大于999
        {
            result = "BE79FF";
        }
        else if (playdata.IsYellowName())//黄名 pk值1-999
        {
            result = "FF8B00";
        }
        else if (playdata.IsRedName())//红名
        {
            result = "E24535";
        }
        else if (playdata.IsGuildName())//行会名字
        {
            result = "52a1ff";
        }
        else if (playdata.IsGMName())//gm名字
        {
            result = "87CEEB";
        }
        else
        {
            result = "FFF8EA";
        }

        return result;
    }

    public virtual string GetHeadPath()
    {
        return "";
    }

    public virtual bool isFriend()
    {
        return false;
    }

    public virtual bool isMenace()
    {
        return false;
    }

    /// 是否敌人
    public virtual bool isEnemy()
    {
        return false;
    }

    /// 是否为衍生物
    public virtual bool IsDerivative()
    {
        return false;
    }

    /// 是否为宠物
    public virtual bool IsPet()
    {
        return false;
    }

    /// 获取宠物//衍生物的主人
    public Entity GetMaster()
    {
        // Only pets and derivatives resolve their owner, by looking up the master object id in
        // CharManager; every other character returns null.
        if (IsDerivative() || IsPet())
        {
            return MonoSingleton<CharManager>.Instance.GetAgentByObjId(_agent.GetComponent<ComProperty>().propertyData.GetMaster());
        }
        else
        {
            return null;
        }
    }

    /// 获取宠物//衍生物的主人
    public uint GetMasterId()
    {
        // Unlike GetMaster, this returns the stored master id without checking whether the
        // character is a pet or a derivative.
        return _agent.GetComponent<ComProperty>().propertyData.GetMaster();
    }

    protected virtual void AddComAction()
    {

    }

    public virtual void CreateModel()
    {
        // The base model is a single TotalBody part; subclasses can override this to load more
        // parts.
        LoadAppr(EnumApprType.TotalBody);
    }

    /// <summary>
    /// 变身重建模型
    /// </summary>
    public virtual void TransfigurationCreateModel()
    {
        // Clearing the flag pauses OnUpdate and the combat methods until the rebuilt parts report
        // loaded through OnLoadAllAppr; any pending action info on ComActionPlayer is dropped
        // first.
        _isInitFinish = false;
        _agent.GetComponent<ComActionPlayer>(false)?.ClearReadyActionInfo();
        CreateModel();
    }

    public virtual void LoadAppr(EnumApprType apprType)
    {
        // The ApprInfo for a type is created once and reused on later loads of the same type.
        ApprInfo apprInfo;
        if (_dictApprInfos.ContainsKey(apprType))
        {
            apprInfo = _dictApprInfos[apprType];
        }
        else
        {
            apprInfo = new ApprInfo(_agent, this, apprType, _agent.objType);
            _dictApprInfos.Add(apprType, apprInfo);
        }

        // With no model meta, an existing part is unloaded and no born effect is set up.
        if (_modelMeta == null)
        {
            apprInfo.UnLoad();
            return;
        }
        apprInfo.Load(_modelMeta.Prefab, EnumWeaponType.None, EnumFashionType.No, "", 0, 0);
        _agent.GetComponent<ComEffect>(true).InitAction(EnumActionType.Born, _modelMeta.BornEffect);
    }

    /// <summary>
    /// Players take fixed or meta-driven sizes, with riding checked before wing flight. For
    /// example, a player who is riding and ride-flying with no meta size gets (1, 7, 1).
    /// Non-players, or a Player-typed entity that is not a ComPlayer, get the collider-derived or
    /// default size instead.
    /// </summary>
    public UnityEngine.Vector3 GetModelSize()
    {
        if (_agent.objType == ObjType.Player)
        {
            ComPlayer player = this as ComPlayer;
            if (player != null)
            {
                if (player.IsRiding())
                {
                    if (player.IsRideFlying())
                    {
                        return RideingFlyModelSize;
                    }
                    else
                    {
                        return RideingModelSize;
                    }
                }
                else if (player.IsGetFlying())
                {
                    return WingFlyModelSize;
                }
                else
                {
                    return DefModelSize;
                }
            }
            else
            {
                return DefModelSize;
            }
        }
        else
        {
            return _modelSize;
        }
    }

    /// <summary>
    /// Raw mesh bounds size from SetModelColliderSize, without the transform scale; it stays zero
    /// until that method has run.
    /// </summary>
    public UnityEngine.Vector3 GetNoScaleModelSize()
    {
        return _modelSizeNoScale;
    }

    /// <summary>
    /// Reads HeadBarOffsetY, which SetModelColliderSize also adds to the collider centre height;
    /// without a meta it returns 0.
    /// </summary>
    public float GetModelYOff()
    {
        if (_modelMeta != null)
        {
            return _modelMeta.HeadBarOffsetY;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Returns true only when a ComDie exists and is enabled; a missing or destroyed agent counts
    /// as not dead.
    /// </summary>
    public virtual bool IsDead()
    {
        if (_agent == null || _agent.isDestroy)
            return false;

        ComDie comEntityDie = _agent.GetComponent<ComDie>(false);
        if (comEntityDie == null)
            return false;

        return comEntityDie.isEnable;
    }

    /// <summary>
    /// Reads the death flag from the property data, which can be true before a ComDie is enabled;
    /// IsDeadOrDeadState combines both checks.
    /// </summary>
    public virtual bool IsDeadState()
    {
        if (_agent == null || _agent.isDestroy)
            return false;

        ComProperty comProperty = _agent.GetComponent<ComProperty>(false);
        if (comProperty == null || comProperty.propertyData == null)
            return false;

        return comProperty.propertyData.GetIsDie();
    }

    public bool IsDeadOrDeadState()
    {
        return IsDead() || IsDeadState();
    }

    public Transform GetApprTransform(EnumApprType apprType)
    {
        // Weapon and left-weapon requests resolve to the Hand part's transform.
        if (apprType == EnumApprType.Weapon || apprType == EnumApprType.LeftWeapon)
        {
            apprType = EnumApprType.Hand;
        }

        if (_dictApprInfos.ContainsKey(apprType))
        {
            // Returns null when the part is missing or its game object has not been created.
            return _dictApprInfos[apprType].gameObject?.transform;
        }
        return null;
    }

    /// <summary>
    /// 单个部位部件模型加载完毕
    /// </summary>
    public virtual void OnLoadApprModel(EnumApprType apprType, GameObject go)
    {
        // The loaded part is parented under the agent and its local transform is reset, so its
        // placement comes from the parent alone.
        Transform trans = go.transform;
        _agent.SetChild(trans);
        trans.localScale = Vector3.one;
        trans.localPosition = Vector3.zero;
        trans.localRotation = Quaternion.identity;

        // Applies the current visibility, so a part that finishes loading while the character is
        // out of range starts hidden.
        _dictApprInfos[apprType].SetModelShowOrHide(_isShowModel);
    }

    public virtual void OnLoadOneApprAll(EnumApprType apprType)
    {
        // The base class treats any single finished part as the whole model being loaded.
        OnLoadAllAppr();
    }

    public virtual void OnLoadAllAppr()
    {
        // Animation is updated and the collider is sized before the entity is unhidden and marked
        // initialized, and then the idle loop starts.
        _comAction.UpdateAnim();
        SetModelColliderSize();

        _agent.SetHide(false, "Load");
        _isInitFinish = true;
        CheckModelShowOrHide();

        _comAction.PlayActionByPriority(EnumActionType.Idle, WrapMode.Loop);
        if (_agent.type == EnumEntityType.Client)
        {
            // A client whose property data already says dead when the model finishes goes straight
            // into the death state.
            if (comProp.propertyData.GetIsDie())
            {
                _agent.GetComponent<ComDie>().Die(false);
            }
        }
        // Removes the character from the loading manager, which OnDestroy otherwise does for
        // characters that never finished loading.
        MonoSingleton<LoadCharManager>.Instance.RemoveChar(_agent);

        if (_modelMeta != null)
        {
            _agent.GetComponent<ComEffect>().PlayListEffect(_modelMeta.FollowEffects);
        }

        // Queued callbacks run once and are then cleared; callbacks added after this wait for the
        // next completed load.
        _onLoadFinishCall?.Invoke(_agent);
        _onLoadFinishCall = null;
        if (_agent.type == EnumEntityType.Client)
        {
            _agent.UpdataModelSize();
        }
    }
    #endregion

    #region 战斗
    // 进入攻击待机状态
    public void SetAtkIdle()
    {
        // Acts only for initialized, non-riding client entities. The first call, while the timer
        // is zero, plays AtkIdle (unless CanShowFightAim forbids it) and a monster's start-fight
        // line. Later calls only push the deadline forward: a hit at t=100 sets it to 110, and
        // another at 105 moves it to 115 without replaying the animation.
        if (!_isInitFinish) 
        {
            return;
        }
        
        if (_agent.type != EnumEntityType.Client)
        {
            return;
        }
        
        if (_agent.objType == ObjType.Player && _agent.GetComponent<ComPlayer>(false).IsRiding())
        {
            return;
        }

        if (_atkIdleEndTime <= 0)
        {
            if (CanShowFightAim())
            {
                _comAction.PlayActionByPriority(EnumActionType.AtkIdle, WrapMode.Loop);
            }

            // Monsters look up a start-fight talk line by monster id and show it on the head bar
            // only when the line is non-empty and the monster is not dead.
            if (_agent.objType == ObjType.Monster)
            {
                MonsterTalkDao dao = Singleton<DaoManager>.Instance.GetDao(DBName.MonsterTalkDB) as MonsterTalkDao;
                int talkMsgId = _agent.GetComponent<ComMonster>().GetMonsterId();
                var msg = dao.GetMonsterTalkMsg(talkMsgId, Constant.MonsterTalkType.StarFightTalk);
                if (!string.IsNullOrEmpty(msg) && !this.IsDead())
                {
                    _agent.GetComponent<ComHeadBar>(false)?.ShowTalkMsg(true, msg);
                }
            }
        }
        _atkIdleEndTime = Time.realtimeSinceStartup + 10f;
    }

    // 清除攻击待机
    public void ClearAtkIdle()
    {
        // Stops the animation only if attack idle was active, so repeated calls are harmless.
        if (_atkIdleEndTime > 0)
        {
            _atkIdleEndTime = 0;
            _comAction.StopActionByPriority(EnumActionType.AtkIdle);
        }
    }

    void CheckAtkIdleEnd()
    {
        // Polled from OnUpdate; ends attack idle once real time reaches the deadline and resets
        // the field to zero.
        if (_atkIdleEndTime > 0 && Time.realtimeSinceStartup >= _atkIdleEndTime)
        {
            _atkIdleEndTime = 0;
            _comAction.StopActionByPriority(EnumActionType.AtkIdle);
        }
    }

    // 是否处于攻击待机状态
    public bool IsAtkIdle()
    {
        return _atkIdleEndTime > 0 && Time.realtimeSinceStartup < _atkIdleEndTime;
    }
    #endregion

    public override void OnUpdate(float deltaTime)
    {
        // Nothing updates before the model has loaded or for non-client entities.
        if (!_isInitFinish)
        {
            return;
        }

        if (_agent.type != EnumEntityType.Client)
        {
            return;
        }

        CheckAtkIdleEnd();
        CheckModelShowOrHide();
        CheckEnvironment();
    }

    void CheckEnvironment()
    {
        // Only runs on every eighth frame and only for the hero, to limit raycasts.
        if (Time.frameCount % 8 != 0)
        {
            return;
        }

        if (!_agent.isHero)
        {
            return;
        }

        // Characters and hidden objects are excluded from the ray so it hits the ground rather
        // than bodies.
        string[] otherLayers = new string[]
        {
            "Char",
            "Hero",
            "NoShow"
        };

        RaycastHit hitInfo;
        // The ray starts 4 units above the position and travels 5 units, so it reaches 1 unit
        // below the feet; a miss is treated as Sky.
        if (Physics.Raycast(_agent.GetPos() + Vector3.up * 4, Vector3.down, out hitInfo, 5, ~LayerMask.GetMask(otherLayers)))
        {
            EnumEnvironmentType environmentType;
            // A layer that is not mapped in LayerToEnvironment counts as Ground.
            if (Constant.LayerToEnvironment.TryGetValue(hitInfo.collider.gameObject.layer, out environmentType))
            {
                _environmentType = environmentType;
            }
            else
            {
                _environmentType = EnumEnvironmentType.Ground;
            }

            if (_environmentType == EnumEnvironmentType.Water)
            {
                ComMove comMove = _agent.GetComponent<ComMove>();
                if (comMove != null && comMove.isEnable)
                {
                    // While walking, running or moving back, the looping stay effect stops looping
                    // and a one-shot effect spawns at the hit point, nudged 0.01 forward. The
                    // early return skips repositioning; the stay effect stays referenced, so a
                    // later still check can loop it again.
                    if (comMove.moveType == EnumMoveType.WALK
                        || comMove.moveType == EnumMoveType.RUN
                        || comMove.moveType == EnumMoveType.BACK)
                    {
                        if (_effStayInWater != null)
                        {
                            _effStayInWater.IsLoop(false);
                        }
                        EffectMeta effMeta = Singleton<DaoManager>.Instance.Query(DBName.EffectDB, 12, true) as EffectMeta;
                        Singleton<EffectManager>.Instance.PlayEffectOnPos(effMeta, hitInfo.point + _agent.GetForward() * 0.01f, _agent);
                        return;
                    }
                }

                // On the first still check in water the looping effect is created; this check then
                // returns without repositioning it.
                if (_effStayInWater == null)
                {
                    EffectMeta effMetaStays = Singleton<DaoManager>.Instance.Query(DBName.EffectDB, 22, true) as EffectMeta;
                    _effStayInWater = Singleton<EffectManager>.Instance.PlayEffectOnPos(effMetaStays, hitInfo.point, _agent);

                    _effStayInWater?.IsLoop(true);
                    return;
                }

                // An existing effect is only reused once it has loaded and is not destroyed;
                // otherwise it is left untouched until a later check.
                if (!_effStayInWater.IsDestroy() && _effStayInWater.IsLoadFinish())
                {
                    _effStayInWater.IsLoop(true);
                    _effStayInWater.SetPos(hitInfo.point);
                }
            }
            else if (_effStayInWater != null)
            {
                // Leaving water stops, destroys and forgets the stay effect, so re-entering water
                // creates a new one.
                _effStayInWater.IsLoop(false);
                _effStayInWater.OnDestroy();
                _effStayInWater = null;
            }
        }
        else
        {
            _environmentType = EnumEnvironmentType.Sky;
        }
    }

    public virtual void OnTurn()
    {
    }

    protected void CheckModelShowOrHide()
    {
        if (_agent.type != EnumEntityType.Client)
        {
            return;
        }
        
       
        // The hero is always shown, and other characters only within ShowModelRange of the hero.
        // Squared distances avoid a square root: with a range of 30, a distance of 29 gives 841 <
        // 900 and shows. With no hero agent, every non-hero is hidden.
        bool isShow = false;
        Entity iHeroAgent = MonoSingleton<CharManager>.Instance.GetHeroAgent();
        var config = Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0, true) as GlobalMeta;
        if (_agent.isHero || (iHeroAgent != null && Singleton<ToolManager>.Instance.CalcDistanceSquare(iHeroAgent.GetPos(), _agent.GetPos()) < config.ShowModelRange * config.ShowModelRange))
        {
            isShow = true;
        }

        // Parts are only touched on a change, because this also runs every frame from OnUpdate.
        if (isShow != _isShowModel)
        {
            _isShowModel = isShow;
            foreach (ApprInfo apprInfo in _dictApprInfos.Values)
            {
                apprInfo.SetModelShowOrHide(_isShowModel);
            }
        }
    }

    /// <summary>
    /// 初始化完成加载挂载在char上的buff特效,如结婚效果,战斗结束一直需要展示的buff
    /// </summary>
    protected void LoadEffectOnCharInitFinish()
    {
        // Buff effects that must stay on the character are loaded by ComBuff when one is present;
        // otherwise nothing happens.
        ComBuff comBuff = _agent.GetComponent<ComBuff>(false);
        if (comBuff != null)
        {
            comBuff.LoadEffectOnCharInitFinish();
        }
    }

    protected void SetModelColliderSize()
    {
        // A default Bounds is centred at the origin with zero size, so the merged box always
        // contains the origin. For example, a mesh spanning y 0 to 2 gives a size y of 2 and a
        // collider centre y of 1 plus the head-bar offset.
        Bounds bounds = new Bounds();
        foreach (KeyValuePair<EnumApprType, ApprInfo> kv in _dictApprInfos)
        {
            if (kv.Value.smr != null)
            {
                bounds.Encapsulate(kv.Value.smr.sharedMesh.bounds);
            }
        }

        _boxCollider = _agent.GetComponentOnGameObject<BoxCollider>();
        if (_boxCollider == null)
        {
            _boxCollider = _agent.AddComponentOnGameObject<BoxCollider>();
        }

        _boxCollider.size = bounds.size;
        _boxCollider.center = new Vector3(0, bounds.size.y * 0.5f + GetModelYOff(), 0);

        // Only the x local scale is applied, to all three axes of the scaled size.
        _modelSize = bounds.size * _boxCollider.transform.localScale.x;
        _modelSizeNoScale = bounds.size;

        SetCharLayer();
    }

    /// <summary>
    /// UI models take priority over the hero check, and the hero layer is distinct from Char;
    /// CheckEnvironment's raycast ignores both Char and Hero.
    /// </summary>
    public void SetCharLayer()
    {
        if (_agent.isInUI)
        {
            _agent.SetGameObjectLayer(LayerMask.NameToLayer("UIModel"));
        }
        else if (_agent.isHero)
        {
            _agent.SetGameObjectLayer(LayerMask.NameToLayer("Hero"));
        }
        else
        {
            _agent.SetGameObjectLayer(LayerMask.NameToLayer("Char"));
        }
    }

    // 合并部件骨骼，只能在OnLoadAnyAppr上调用
    protected virtual void CombineMesh(Transform root)
    {

    }

    public EnumJob GetJob(bool isOri = true)
    {
        // By default returns the raw job. With isOri false, a Dragon job whose ChangeToDragon part
        // has a loaded game object returns ChangeToDragon instead.
        if (isOri)
        {
            return (EnumJob) comProp.propertyData.GetIntValue(PropCode.Attr_Job);
        }
        else
        {
            if (IsTransformation(false) && comProp.propertyData.GetIntValue(PropCode.Attr_Job) == (long) EnumJob.Dragon)
            {
                return EnumJob.ChangeToDragon;
            }
            else
            {
                return (EnumJob) comProp.propertyData.GetIntValue(PropCode.Attr_Job);
            }
        }
    }

    public bool IsTransformation(bool prop = false)
    {
        // UI entities always report false. With prop true the property flag decides; otherwise the
        // presence of a loaded ChangeToDragon part decides.
        bool isTrans = false;
        if (!_agent.isInUI)
        {
            if (prop)
            {
                isTrans = comProp.propertyData.GetIntValue(PropCode.Attr_Transformation) != 0;
            }
            else
            {
                ApprInfo dragonInfo;
                if (_dictApprInfos.TryGetValue(EnumApprType.ChangeToDragon, out dragonInfo) && dragonInfo.gameObject != null)
                {
                    isTrans = true;
                }
            }
        }

        return isTrans;
    }

    public virtual bool IsTransChangeToDragon()
    {
        return false;
    }

    protected static List<EnumApprType> List_ApprType = new List<EnumApprType>() 
    {
        EnumApprType.Chest,
        EnumApprType.Hand,
        EnumApprType.Pants,
        EnumApprType.Boots,
        EnumApprType.Helm,
        EnumApprType.Hair,
        EnumApprType.Face,
        EnumApprType.WeaponExHand,
        EnumApprType.WeaponExBack,
        EnumApprType.Weapon,
        EnumApprType.LeftWeapon,
        EnumApprType.DragonClaw,
        EnumApprType.Star,
        EnumApprType.TotalBody,
        EnumApprType.TotalEffect,
        EnumApprType.HelmEffect,
        EnumApprType.ChestEffect,
        EnumApprType.RightHandEffect,
        EnumApprType.LeftHandEffect,
        EnumApprType.RightBootsEffect,
        EnumApprType.LeftBootsEffect,
        EnumApprType.Back,
        EnumApprType.Riding,
        EnumApprType.RidingBody,
        EnumApprType.RidingHead,
        EnumApprType.Wing,
    };

    #region 动作方面
    public string GetAnimSpeedAndNameByAnimId(int animId)
    {
        // When the millions digit is 3 the lookup uses 3 as its sex argument, otherwise the
        // character's sex. For example, 3012345 / 1000000 = 3 and 3 % 10 = 3. An id of 0 is logged
        // but still looked up, and a missing meta returns an empty path.
        int sex;
        if ((animId / 1000000) % 10 == 3)
        {
            sex = 3;
        }
        else
        {
            sex = (int) comProp.propertyData.GetSex();
        }
        if (animId == 0)
        {
            Logger.LogError("动作id为0");
        }

        long id = ActionDao.ConvertId(animId, sex);
        ActionMeta actionMeta = Singleton<DaoManager>.Instance.Query(DBName.ActionDB, id, true) as ActionMeta;
        if (actionMeta == null)
        {
            return "";
        }

        return actionMeta.Path;
    }

    public Transform FindBone(EnumApprType apprType, string boneName)
    {
        // The part must already be in the dictionary, because it is read with the indexer rather
        // than TryGetValue.
        return _dictApprInfos[apprType].FindBone(boneName);
    }
    #endregion

    /// 绑定角色武器，将武器绑定到对应的装备上
    public void BindWeapon(EnumActionType actionType, string animName = "")
    {
        // Binding only happens for a weapon part that exists, is usable and is not covered.
        if (!_dictApprInfos.ContainsKey(EnumApprType.Weapon))
        {
            return;
        }

        ApprInfo weaponApprAttach = _dictApprInfos[EnumApprType.Weapon];//attach物体的绑定信息
        if (!weaponApprAttach.isUseable || weaponApprAttach.isCovered)
        {
            return;
        }

        ApprInfo weaponApprTarget;//绑定目标物体的绑定信息
        // Chooses which part carries the bone. DragonSword skill animations in the listed set use
        // the hand part and all its other actions use the back part; a spear while riding uses the
        // back part; everything else uses the hand part.
        if (weaponApprAttach.weaponType == EnumWeaponType.DragonSword)
        {
            if (actionType == EnumActionType.Skill)
            {
                if (animName == "D2S_2attack_2" ||
                    animName == "D2S_3attack_down_1" ||
                    animName == "D2S_3attack_down_2" ||
                    animName == "D2S_3attack_down_3")
                {
                    weaponApprTarget = _dictApprInfos[EnumApprType.WeaponExHand];
                }
                else
                {
                    weaponApprTarget = _dictApprInfos[EnumApprType.WeaponExBack];
                }
            }
            else
            {
                weaponApprTarget = _dictApprInfos[EnumApprType.WeaponExBack];
            }
        }
        else if (weaponApprAttach.weaponType == EnumWeaponType.Spear && this is ComPlayer && (this as ComPlayer).IsRiding())
        {
            weaponApprTarget = _dictApprInfos[EnumApprType.WeaponExBack];
        }
        else
        {
            weaponApprTarget = _dictApprInfos[EnumApprType.WeaponExHand];
        }

        // Some named skill animations override the bone with a fixed hand or finger bone; all
        // other cases come from GetWeaponBoneName.
        string weaponBoneName = "";
        // 龙剑的一些技能绑定手上的骨骼
        if (weaponApprAttach.weaponType == EnumWeaponType.DragonSword && actionType == EnumActionType.Skill
                                                                      && (animName == "D2S_3attack_critical_1"
                                                                          || animName == "D2S_3attack_critical_2"
                                                                          || animName == "D2S_3attack_critical_3"))
        {
            weaponBoneName = "Bip01 R Hand";
        }
        // 矛的一些技能绑定手上的骨骼
        else if (weaponApprAttach.weaponType == EnumWeaponType.Spear && actionType == EnumActionType.Skill
                                                                    && (animName == "DS_3attack_critical_2"
                                                                        || animName == "DS_3attack_piercing_2"
                                                                        || animName == "DS_3attack_piercing_3"))
        {
            weaponBoneName = "Bip01 L Hand";
        }
        else if (weaponApprAttach.weaponType == EnumWeaponType.Spear && actionType == EnumActionType.Skill && animName == "DS_3attack_critical_3")
        {
            weaponBoneName = "Bip01 R Hand";
        }
        else if (weaponApprAttach.weaponType == EnumWeaponType.Spear && actionType == EnumActionType.Skill && animName == "DS_3attack_piercing_1")
        {
            weaponBoneName = "Bip01 R Finger02";
        }
        else
        {
            weaponBoneName = this.GetWeaponBoneName(actionType, EnumApprType.Weapon);
        }

        weaponApprAttach.tfWeaponBone = weaponApprTarget.FindBone(weaponBoneName);

        // 龙剑左手也需要绑定
        ApprInfo weaponApprLeftAttach = _dictApprInfos[EnumApprType.LeftWeapon];
        // The left weapon defaults to the same target part as the right one, and is only rebound
        // when it is usable.
        if (!weaponApprLeftAttach.isUseable)
        {
            return;
        }

        ApprInfo weaponApprLeftTarget;
        weaponApprLeftTarget = weaponApprTarget;
        // Two DragonSword skill animations move the left weapon to a different part than the right
        // one.
        if (weaponApprAttach.weaponType == EnumWeaponType.DragonSword && actionType == EnumActionType.Skill)
        {
            if (animName == "D2S_2attack_1")
            {
                weaponApprLeftTarget = _dictApprInfos[EnumApprType.WeaponExHand];
            }
            else if (animName == "D2S_3attack_down_1")
            {
                weaponApprLeftTarget = _dictApprInfos[EnumApprType.WeaponExBack];
            }
        }

        // 龙剑的一些技能绑定手上的骨骼
        if (weaponApprAttach.weaponType == EnumWeaponType.DragonSword && actionType == EnumActionType.Skill
                                                                      && (animName == "D2S_3attack_critical_2" || animName == "D2S_3attack_critical_3"))
        {
            weaponBoneName = "Bip01 L Hand";
        }
        else
        {
            weaponBoneName = this.GetWeaponBoneName(actionType, EnumApprType.LeftWeapon);
        }
        weaponApprLeftAttach.tfWeaponBone = weaponApprLeftTarget.FindBone(weaponBoneName);
    }

    /// 获取武器的绑定点
    private string GetWeaponBoneName(EnumActionType actionType, EnumApprType apprType)
    {
        // The switch uses the character's original job and its riding state. For example, a
        // Valkyrie with a crossbow outside skills gets CrossbowPosR or CrossbowPosL, while a
        // Valkyrie riding with any other weapon gets CrossbowPosL.
        ApprInfo apprInfoWeapon;
        bool tmpIsRiding = (this is ComPlayer) ? (this as ComPlayer).IsRiding() : false;

        switch (this.GetJob())
        {
            case EnumJob.Berserker:
                if (tmpIsRiding)
                    return "R_weapon";

                apprInfoWeapon = _dictApprInfos[EnumApprType.Weapon];
                if (apprInfoWeapon.weaponType == EnumWeaponType.BerserkerSword)
                {
                    if (actionType == EnumActionType.Skill)
                        return "R_weapon01";
                    else
                        return "R_weapon";
                }
                else
                {
                    return "R_weapon01";
                }
            case EnumJob.Dragon:
                apprInfoWeapon = _dictApprInfos[EnumApprType.Weapon];
                if (apprInfoWeapon.weaponType == EnumWeaponType.DragonSword)
                {
                    if (apprType == EnumApprType.Weapon)
                        return "R_weapon";
                    else
                        return "L_weapon";
                }
                else
                    return "R_weapon01";
            case EnumJob.Valkyrie:

                apprInfoWeapon = _dictApprInfos[EnumApprType.Weapon];
                if (apprInfoWeapon.weaponType == EnumWeaponType.Crossbow)
                {
                    if (actionType == EnumActionType.Skill)
                    {
                        if (apprType == EnumApprType.Weapon)
                            return "Bone-Weapon_Right";
                        else
                            return "Bone-Weapon_Left";
                    }
                    else
                    {
                        if (apprType == EnumApprType.Weapon)
                            return "CrossbowPosR";
                        else
                            return "CrossbowPosL";
                    }
                }
                if (tmpIsRiding)
                    return "CrossbowPosL";
                else
                    return "Bone-Weapon_Right";

            case EnumJob.Elementalist:
                if (tmpIsRiding)
                    return "Bip01 Neck";
                else
                    return "Bone_weapon";
            default:
                return "R_weapon01";
        }
    }

    //释放技能类型绑定type
    public void BindEffect()
    {
        // Each effect part is bound to its host part independently; parts that are not usable are
        // skipped.
        BindEffect(EnumApprType.TotalEffect);

        BindEffect(EnumApprType.HelmEffect);
        BindEffect(EnumApprType.ChestEffect);
        BindEffect(EnumApprType.RightHandEffect);
        BindEffect(EnumApprType.LeftHandEffect);
        BindEffect(EnumApprType.RightBootsEffect);
        BindEffect(EnumApprType.LeftBootsEffect);
    }

    // 更换技能类型不绑定武器， 
    private void BindEffect(EnumApprType apprType)
    {
        // The effect part must already exist in the dictionary, and is only bound when usable.
        ApprInfo apprInfo = _dictApprInfos[apprType];
        if (!apprInfo.isUseable)
        {
            return;
        }

        apprInfo.BindEffect2OtherAppr();
    }

    /// <summary>
    /// 绑定角色后翅膀，只需绑定到对应的武器上即可
    /// </summary>
    public void BindBack()
    {
        // The back part is bound to a bone on the hand part, named by the appearance meta. An
        // empty name leaves tfBackBone unchanged.
        ApprInfo apprInfoBack = _dictApprInfos[EnumApprType.Back];
        if (!apprInfoBack.isUseable)
        {
            return;
        }

        ApprInfo apprInfoWeapon = _dictApprInfos[EnumApprType.WeaponExHand];

        string boneName = this.GetBackBoneName(apprInfoBack);
        if (!String.IsNullOrEmpty(boneName))
        {
            apprInfoBack.tfBackBone = apprInfoWeapon.FindBone(boneName);
        }
    }

    /// <summary>
    /// 获取绑定后翅膀的绑定点
    /// </summary>
    private string GetBackBoneName(ApprInfo apprInfoBack)
    {
        // Non-players, and players without an appearance meta for this part, get an empty bone
        // name, which BindBack skips.
        if (this is not ComPlayer player)
        {
            return "";
        }

        AppearanceMeta appearanceMeta = player.GetAppearanceMeta(apprInfoBack.apprType, out EnumFashionType fashionType);
        if (appearanceMeta == null)
        {
            return "";
        }

        return appearanceMeta.Bone;
    }

    /// <summary>
    /// The dragon claw always attaches to the fixed left forearm bone of the hand part, when the
    /// claw part is usable.
    /// </summary>
    public void BindDragonClaw()
    {
        ApprInfo dragonClawAppr = _dictApprInfos[EnumApprType.DragonClaw];
        if (!dragonClawAppr.isUseable)
            return;

        ApprInfo weaponInfo = _dictApprInfos[EnumApprType.WeaponExHand];

        dragonClawAppr.tfDragonClawBone = weaponInfo.FindBone(this.GetDragonClawBoneName());
    }

    private string GetDragonClawBoneName()
    {
        return "Bip01 L Forearm";
    }

    /// 绑定角色钓鱼竿，将钓鱼竿绑定到对应的装备上
    public void BindFishingRod()
    {
        // The fishing rod is optional, so a missing or unusable part ends the binding quietly.
        if (!_dictApprInfos.ContainsKey(EnumApprType.FishingRod))
            return;

        ApprInfo fishRodApprAttach = _dictApprInfos[EnumApprType.FishingRod];//attach物体的绑定信息
        if (!fishRodApprAttach.isUseable)
            return;

        ApprInfo fishRodApprTarget = _dictApprInfos[EnumApprType.WeaponExHand];//绑定目标物体的绑定信息
        fishRodApprAttach.tfFishRodBone = fishRodApprTarget.FindBone(GetFishingRodBoneName());
    }

    /// 获取钓鱼竿的绑定点
    private string GetFishingRodBoneName()
    {
        // Jobs not listed get an empty bone name.
        switch (this.GetJob())
        {
            case EnumJob.Berserker:
                return "R_weapon01";
            case EnumJob.Dragon:
                return "Bip01 R Finger2";
            case EnumJob.Valkyrie:
                return "Bone-Weapon_Right";
            case EnumJob.Elementalist:
                return "Bip01 R Finger1";
            default:
                return "";
        }
    }

    public virtual bool CheckAttackAllow()
    {
        return false;
    }

    public virtual bool CanShowFightAim()
    {
        // Returns false for exactly three model indexes, which makes SetAtkIdle skip the AtkIdle
        // animation for them while still starting the timer.
        int idx = GetModelIdx();
        bool show = idx != 102001 && 
               idx != 102002 && 
               idx != 102003;
        
        return show;
    }

    public void OnBeHit(int skillId, int skillLevel)
    {
        // The skill meta is looked up by id and level together. A hit effect plays only when
        // BeHitEff is positive and its effect meta exists, and every hit then refreshes attack
        // idle.
        if (!_isInitFinish)
        {
            return;
        }

        GameData extendArg = new GameData();
        extendArg["skillId"] = skillId;
        extendArg["level"] = skillLevel;
        SkillMeta skillMeta = Singleton<DaoManager>.Instance.Query(DBName.SkillDB, extendArg, true) as SkillMeta;
        if (skillMeta != null && skillMeta.BeHitEff > 0)
        {
            EffectMeta effectMeta = Singleton<DaoManager>.Instance.Query(DBName.EffectDB, skillMeta.BeHitEff, true) as EffectMeta;
            if (effectMeta != null)
            {
                Singleton<EffectManager>.Instance.PlayEffectOnChar(effectMeta, _agent);
            }
        }
        _agent.GetComponent<ComChar>(false)?.SetAtkIdle();
    }

    public virtual string GetAnimSpeedAndNameByActionType(EnumActionType actionType, int step = 1)
    {
        // HitBack shares the attack-idle animation and EX1 to EX3 share ExAnim. Down picks by step
        // 1 to 3, and any other step leaves it empty and logs. Unlisted actions log and return
        // empty, while a null meta returns empty with no log. Empty Idle and Play entries are not
        // logged.
        string anim = string.Empty;
        if (_modelMeta != null)
        {
            switch (actionType)
            {
                case EnumActionType.Idle:
                    anim = _modelMeta.IdleAnim; break;
                case EnumActionType.HitBack:
                case EnumActionType.AtkIdle:
                    anim = _modelMeta.AtkIdleAnim; break;
                case EnumActionType.Walk:
                    anim = _modelMeta.WalkAnim; break;
                case EnumActionType.Run:
                    anim = _modelMeta.RunAnim; break;
                case EnumActionType.Die:
                    anim = _modelMeta.DieAnim; break;
                case EnumActionType.Damage:
                    anim = _modelMeta.DamageAnim1; break;
                case EnumActionType.Play:
                    anim = _modelMeta.PlayAnim; break;
                case EnumActionType.Miss:
                    anim = _modelMeta.MissAnim; break;
                case EnumActionType.Faint:
                    anim = _modelMeta.FaintAnim; break;
                case EnumActionType.EX1:
                case EnumActionType.EX2:
                case EnumActionType.EX3:
                    {
                        anim = _modelMeta.ExAnim;
                        break;
                    }
                case EnumActionType.Down:
                    {
                        if (step == 1)
                            anim = _modelMeta.DownAnim1;
                        else if (step == 2)
                            anim = _modelMeta.DownAnim2;
                        else if (step == 3)
                            anim = _modelMeta.DownAnim3;
                        break;
                    }
                case EnumActionType.HitFly:
                    anim = _modelMeta.HitFlyAnim; break;
                default:
                    Logger.LogError(string.Format("动作获取失败:actionId = {0}, name = {1}", actionType, _agent.GetGameObjectName()));
                    return string.Empty;
            }
            if (anim == "" && actionType != EnumActionType.Idle && actionType != EnumActionType.Play)
            {
                Logger.LogError(string.Format("动作未配置: ModelIdx = {0}, actionId = {1}", _modelMeta.ModelIdx, actionType));
            }
        }

        return anim;
    }

    public ApprInfo GetApprInfo()
    {
        // Returns the TotalBody part, which must already have been loaded.
        return _dictApprInfos[EnumApprType.TotalBody];
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        // The character is removed as an AI search target before its parts are destroyed.
        Singleton<AISearchTargetModel>.Instance.RemoveTarget(_agent);

        // A character that never finished loading is still registered with LoadCharManager, which
        // OnLoadAllAppr would otherwise have removed it from.
        if (!_isInitFinish)
        {
            MonoSingleton<LoadCharManager>.Instance.RemoveChar(_agent);
        }

        DestroyAllAppr();
    }

    public void DestroyAllAppr()
    {
        // Destroys every part, empties the dictionary and clears the init flag, so a later load
        // starts from fresh ApprInfo objects.
        foreach (ApprInfo apprInfo in _dictApprInfos.Values)
        {
            apprInfo.OnDestroy();
        }

        _dictApprInfos.Clear();
        _isInitFinish = false;
    }

    public int GetModelIdx()
    {
        // Returns 0 when no meta is loaded, which passes the CanShowFightAim check.
        if (_modelMeta != null)
        {
            return _modelMeta.ModelIdx;
        }
        return 0;
    }

    public float GetModelRadius()
    {
        if (_modelMeta != null)
        {
            return _modelMeta.Radius;
        }
        return 1.0f;
    }

    public void HideChar()
    {
        // The head bar is hidden and shown under the "HideChar" key, so these two calls pair with
        // each other.
        _agent.SetCharVisible(false);
        if (_comHeadBar != null)
        {
            _comHeadBar.SetHide(true, "HideChar");
        }
    }

    public void ShowChar()
    {
        _agent.SetCharVisible(true);
        if (_comHeadBar != null)
        {
            _comHeadBar.SetHide(false, "HideChar");
        }
    }

    public void ChangeModel()
    {
        // Destroys and forgets all parts, reloads the meta through the subclass hook, then
        // rebuilds; TransfigurationCreateModel clears the init flag.
        foreach (var item in _dictApprInfos)
        {
            item.Value.OnDestroy();
        }
        _dictApprInfos.Clear();
        LoadModelMeta();
        TransfigurationCreateModel();
    }

    public void AddToLoadFinish(Action<Entity> action)
    {
        // Callbacks are combined, so several can wait for one load; null is ignored.
        if (action != null)
        {
            _onLoadFinishCall += action;
        }
    }

    public Entity GetAgent()
    {
        return _agent;
    }

    public UnityEngine.Vector3 GetModelOffset()
    {
        if (_modelMeta != null)
        {
            return _modelMeta.Offset;
        }
        return UnityEngine.Vector3.zero;
    }

    public UnityEngine.Vector3 GetModelUIOffset()
    {
        if (_modelMeta != null)
        {
            return _modelMeta.UIOffset;
        }
        return UnityEngine.Vector3.zero;
    }

    public virtual EnumApprType GetDefaultApprType()
    {
        return EnumApprType.TotalBody;
    }

    public virtual float GetRadius()
    {
        return 1;
    }

    public virtual UnityEngine.Vector3 GetLightRot()
    {
        return Constant.defaultLEulerAngle;
    }

    public bool IsSkillMatchingModel(SkillMeta meta)
    {
        // Uses the entity's own init flag. Normal skills are treated as player skills: dragon
        // skills need specialType ChangeToDragon and other normal skills need None. Skills of any
        // other type match once initialized.
        bool isMatching = true;
        if (!_agent.isInitFinish)
        {
            isMatching = false;
        }
        else if (meta == null)
        {
            isMatching = false;
        }
        else if (meta.Type == EnumSkillType.Normal &&
                 (meta as SkillPlayerMeta).IsDragonSkill() &&
                 specialType != EnumApprType.ChangeToDragon)
        {
            isMatching = false;
        }
        else if (meta.Type == EnumSkillType.Normal &&
                 !(meta as SkillPlayerMeta).IsDragonSkill() &&
                 specialType != EnumApprType.None)
        {
            isMatching = false;
        }

        return isMatching;
    }

    public void OnHurtCheck()
    {
        // Only applies to monsters and non-hero players. Each hurt received while dead uses up one
        // unit of tolerance. For example, a monster with 5 left ignores five hurts, and the sixth
        // refills the count to 5, calls ErrorDie and sets the status property to 0.
        if (ObjType.Monster == _agent.objType || _agent.objType == ObjType.Player)
        {
            if (this.IsDeadOrDeadState() && !_agent.isHero)
            {
                if (_onDieAtkErrorCount > 0)
                {
                    _onDieAtkErrorCount--;
                    return;
                }

                if (DeveloperMode.isEnable && ObjType.Monster == _agent.objType)
                    Logger.LogError("怪物死亡中收到多次AtkHurt，怪物重新标记为存活");
                if (DeveloperMode.isEnable && _agent.objType == ObjType.Player)
                    Logger.LogError("角色死亡中收到多次AtkHurt，角色重新标记为存活");

                if (_agent.objType == ObjType.Player)
                {
                    _onDieAtkErrorCount = 10;
                }
                else
                {
                    _onDieAtkErrorCount = 5;
                }

                _agent.GetComponent<ComDie>(false)?.ErrorDie();
                _agent.GetComponent<ComProperty>(false)?.propertyData?.SetIntValue(PropCode.Attr_Status, 0, true);
            }
        }
    }
}
