/*
 * Represents one scene object. It builds a GameObject with a Root child for attachments and an
 * ApprRoot child for the model. It keeps a list of ComBase components that it creates on demand,
 * updates each frame and tears down with the object. Visibility is reference-counted by string
 * reasons, and every entity starts hidden for the reason "Load". Position is kept twice: as the
 * server position, and as the rendered position with the model offset applied; SetServerPos
 * decides when the second follows the first. HP/MP messages become property updates, damage popups
 * and ranking broadcasts.
 */
using System.Collections.Generic;
using DG.Tweening;
using Newtonsoft.Json;
using Proto;
using UnityEngine;
using FairyGUI;

public class Entity
{
    ///类型枚举
    private EnumEntityType _type;
    /// UI预制体信息
    private UIModelInfo _uiModelInfo;
    /// 主件
    private GameObject _gameObject;
    private Transform _transform;
    /// 挂载件---特效、血条
    private Transform _tfRoot;
    /// 外观件
    private Transform _tfAppr;
    /// 是否可用
    private bool _isEnable;
    /// ObjId
    private uint _objId;
    /// 类型
    private ObjType _objType = ObjType.Unknown;
    /// 监听系统
    private Messenger<object> _messager = new Messenger<object>();
    /// 缓存组件
    private Dictionary<System.Type, ComBase> _comptTypeCache = new Dictionary<System.Type, ComBase>();
    /// 组件集合
    private List<ComBase> _listCompts = new List<ComBase>(8);
    /// 是否销毁
    private bool _isDestroy;

    public bool isTry;
    public bool isPriorityTarger;

    /// <summary>
    /// Replaced only when a non-null value is set.
    /// </summary>
    private PlayerPropertyData playerData;
    public float hitTime;
    public int sortOrder;

    public EnumEntityType type => _type;
    public bool isInUI => _type == EnumEntityType.UI;
    public UIModelInfo uiModelInfo => _uiModelInfo;
    public Transform tfRoot => _tfRoot;
    public Transform tfAppr => _tfAppr;
    public bool isEnable => _isEnable;

    /// <summary>
    /// Position reported by the server, after any height fix.
    /// </summary>
    private Vector3 _serverPos = Vector3.zero;
    /// <summary>
    /// Rendered position; for non-UI entities it includes the model offset. Vector3.zero counts as
    /// never placed, which makes the next SetServerPos move the transform.
    /// </summary>
    private Vector3 _pos = Vector3.zero;
    /// <summary>
    /// Looked up lazily on the GameObject by SetServerPos and cached once found.
    /// </summary>
    private CharInfo _charInfo;
    public uint objId { get { return _objId; } set { _objId = value; } }
    public ObjType objType { get { return _objType; } set { _objType = value; } }
    public bool isDestroy => _isDestroy;

    public bool isHero { get; }
    public bool isPet { get; private set; }
    public bool isDerivant { get; private set; }
    public bool canInitGetComponent { get; private set; }


    /// <summary>
    /// Takes a fresh id from CharManager. isHero stays false and the type keeps its default, so the
    /// object is named from ObjType and id.
    /// </summary>
    public Entity()
    {
        _objId = MonoSingleton<CharManager>.Instance.GetNewId();
        CreateGameObject();
    }

    public Entity(uint objId, ObjType objType, Vector3 serverPos, EnumEntityType type = EnumEntityType.Normal, UIModelInfo uiModelInfo = null)
    {
        if (Application.isEditor)
            Logger.LogDebug($"创建Entity:objId = {objId}");
        _objId = objId;
        _objType = objType;
        _type = type;
        _uiModelInfo = uiModelInfo;
        // isHero must be set before CreateGameObject, because it picks the Hero_ name prefix.
        isHero = _objId == Singleton<HeroModel>.Instance.GetHeroObjId();
        isPet = false;
        isDerivant = false;
        canInitGetComponent = false;
        CreateGameObject();

        // While a scene loads, the position is stored without height fixing and the entity stays
        // disabled. UpdatePos later enables it and re-applies the server position with height
        // fixing.
        if (MonoSingleton<LoadSceneManager>.Instance.isLoading)
        {
            SetServerPos(serverPos, false, true);
        }
        else
        {
            SetServerPos(serverPos);
            _isEnable = true;
        }
    }

    public void SetUIModelInfo(UIModelInfo uiModelInfo)
    {
        _uiModelInfo = uiModelInfo;
    }

    /// 主元素创建
    private void CreateGameObject()
    {
        _gameObject = new GameObject();
        _transform = _gameObject.transform;
        _transform.SetParent(MonoSingleton<GameObjectMgr>.Instance.CacheRootTransform);
        var goName = "";
        if (isHero)
            goName = $"Hero_{_objId}";
        else
            goName = $"{_objType}_{_objId}";
        // UI entities get a UI_ prefix, so Monster_25 becomes UI_Monster_25.
        _gameObject.name = _type == EnumEntityType.UI ? $"UI_{goName}" : goName;

        var objRoot = new GameObject("Root");
        _tfRoot = objRoot.transform;
        _tfRoot.SetParent(_transform);
        _tfRoot.localPosition = Vector3.zero;

        // ApprRoot sits under Root and is the node that hiding moves away.
        var objApprRoot = new GameObject("ApprRoot");
        _tfAppr = objApprRoot.transform;
        _tfAppr.SetParent(_tfRoot);

        // Every entity starts hidden for the "Load" reason, which must be removed before the model
        // shows.
        SetHide(true, "Load");
    }

    ///是否初始化完成 
    public bool isInitFinish
    {
        get
        {
            // Passes false, so asking never creates a ComChar.
            var comChar = this.GetComponent<ComChar>(false);
            if (comChar == null)
            {
                return false;
            }
            return comChar.isInitFinish;
        }
    }

    // 因原因显示或隐藏
    public void SetHide(bool isHide, string reason)
    {
        // Reasons act as a reference count: the model hides when the first distinct reason is
        // added and shows only when the last is removed. With "Load" and "Camera" both present,
        // removing "Camera" keeps it hidden. Adding an existing reason or removing an absent one
        // changes nothing.
        if (isHide)
        {
            if (!_hsHideReason.Contains(reason))
            {
                _hsHideReason.Add(reason);
                if (_hsHideReason.Count == 1)
                {
                    HideGameObject();
                }
            }
        }
        else
        {
            if (_hsHideReason.Contains(reason))
            {
                _hsHideReason.Remove(reason);
                if (_hsHideReason.Count == 0)
                {
                    ShowGameObject();
                }
            }
        }
    }

    public bool IsHide()
    {
        return _hsHideReason.Count > 0;
    }

    public bool IsHideExceptLoad()
    {
        // True only when some reason other than "Load" hides the object: a single reason counts
        // only if it is not "Load", while two or more always count.
        if(_hsHideReason.Count == 0)
            return false;
        else if (_hsHideReason.Count > 1)
            return true;
        else
            return !_hsHideReason.Contains("Load");
    }

    /// 显示模型
    private void ShowGameObject()
    {
        // Showing returns the model to its local origin and re-enables the collider, except for
        // pets, whose collider stays off.
        _tfAppr.localPosition = Vector3.zero;
        var boxCollider = _gameObject.GetComponent<BoxCollider>();
        if (boxCollider != null)
        {
            if (isPet)
            {
                boxCollider.enabled = false;
            }
            else
            {
                boxCollider.enabled = true;
            }

        }
    }

    /// 隐藏模型
    private void HideGameObject()
    {
        // Hiding moves the model 10000 units down instead of deactivating the GameObject, and
        // turns the collider off.
        _tfAppr.localPosition = new Vector3(0, -10000, 0);
        var boxCollider = _gameObject.GetComponent<BoxCollider>();
        if (boxCollider != null)
        {
            boxCollider.enabled = false;
        }
    }

    /// <summary>
    /// Server second of the last appearance unload; starting at 0 lets the first check through.
    /// </summary>
    private int _checkHideTime;

    /// <summary>
    /// Runs on every update but acts only for non-hero players that are initialized and hidden for
    /// "Player_Limit", at most once per 2 server seconds. It then destroys the appearance, tells
    /// the head bar and hands the entity to LoadCharManager.
    /// </summary>
    private void CheckHide()
    {
        if (isHero == true || objType != ObjType.Player)
            return;
        if(Singleton<TimeManager>.Instance.ServerTimeSecInt - _checkHideTime < 2)
            return;
        if(!_hsHideReason.Contains("Player_Limit"))
            return;
        if (isInitFinish == false)
            return;

        // The timestamp is taken only when an unload happens, so the throttle counts from the last
        // unload.
        _checkHideTime = Singleton<TimeManager>.Instance.ServerTimeSecInt;
        Logger.LogDebugColor("卸载角色外观", "#00ffff");
        //卸载
        this.GetComponent<ComPlayer>(true)?.DestroyAllAppr();
        if(objType == ObjType.Player)
            this.GetComponent<ComHeadBar>(true)?.OnModelVisibleChange();
        MonoSingleton<LoadCharManager>.Instance.AddChar(this);
    }

    /// 设置对象名
    public void SetGameObjectName(string name)
    {
        _gameObject.name = name;
    }

    /// 获取对象名
    public string GetGameObjectName()
    {
        return _gameObject.name;
    }

    public string GetName()
    {
        // Passes true, so a missing ComChar is created first.
        return this.GetComponent<ComChar>(true)?.GetName();
    }

    /// 设置Tag
    public void SetGameObjectTag(string tag)
    {
        _gameObject.tag = tag;
    }

    ///修改层级
    public void SetGameObjectLayer(int layer)
    {
        Singleton<ToolManager>.Instance.SetLayerRecursively(_transform, layer);
    }

    ///添加组件-会在GameObject上
    public T AddComponentOnGameObject<T>() where T : Component
    {
        return _gameObject.AddComponentWithLog<T>();
    }

    ///获取组件-会在GameObject上
    public T GetComponentOnGameObject<T>() where T : Component
    {
        return _gameObject.GetComponent<T>();
    }

    /// 在子类中获取组件
    public T GetComponentOnGameObjectChildren<T>() where T : Component
    {
        return _gameObject.GetComponentInChildren<T>();
    }
    /// 在子类中获取组件
    public T[] GetComponentsOnGameObjectChildren<T>() where T : Component
    {
        return _gameObject.GetComponentsInChildren<T>();
    }
    /// 设置父节点y
    public void SetParent(Transform parent, bool isReset = false)
    {
        // With isReset, local position, rotation and scale are reset so the entity sits exactly on
        // the parent.
        _transform.SetParent(parent);
        if (isReset == true)
        {
            _transform.localPosition = Vector3.zero;
            _transform.localRotation = Quaternion.identity;
            _transform.localScale = Vector3.one;
        }
    }

    /// 作为子节点
    public void SetChild(Transform child)
    {
        // Children go under ApprRoot, so they move with the model when it is hidden.
        child.SetParent(_tfAppr);
    }

    ///修改缩放
    public void SetScale(Vector3 scale)
    {
        if (_transform != null)
        {
            _transform.localScale = scale;
        }
    }

    ///设置Y朝向-会调用OnTurn
    public void SetAngleY(float angle)
    {
        // OnTurn is called only when a ComChar exists. Once OnDestroy has cleared the transform,
        // the null check skips everything.
        if (_transform != null)
        {
            _transform.rotation = Quaternion.Euler(0, angle, 0);
            this.GetComponent<ComChar>(false)?.OnTurn();
        }
    }

    ///设置朝向-会调用OnTurn
    public void SetRotation(Quaternion rot)
    {
        if (_transform != null)
        {
            _transform.rotation = rot;
            this.GetComponent<ComChar>(false)?.OnTurn();
        }
    }

    ///获取Y朝向
    public float GetAngleY()
    {
        if (_transform != null)
            return _transform.rotation.eulerAngles.y;
        return 0;
    }

    public void SetServerPos(float x, float y, float z, bool isFixHeight = true, bool isForceSync = true)
    {
        SetServerPos(new Vector3(x, y, z), isFixHeight, isForceSync);
    }

    /// 修改服务端坐标-会修正高度|立即同步
    public void SetServerPos(Vector3 pos, bool isFixHeight = true, bool isForceSync = true)
    {
        // Items always get their height fixed and obstacles never do, whatever the caller passes.
        if (objType == ObjType.Item)
        {
            isFixHeight = true;
        }
        if (objType == ObjType.Obstacle)
        {
            isFixHeight = false;
        }

        // During scene loading the stored server position is left unfixed.
        if (isFixHeight && !MonoSingleton<LoadSceneManager>.Instance.isLoading)
        {
            _serverPos = Singleton<MapManager>.Instance.FixPosHeight(pos, 0);
        }
        else
        {
            _serverPos = pos;
        }
        if (_charInfo == null && _gameObject != null)
        {
            _charInfo = _gameObject.GetComponent<CharInfo>();
        }
        if (_charInfo != null)
        {
            _charInfo.serverPos = _serverPos;
        }
        // A non-hero player that has never been placed, with _pos still zero, is always moved.
        if (objType == ObjType.Player && !isHero && !isForceSync && _pos == Vector3.zero)
            isForceSync = true;
        // Otherwise the rendered position follows only on a forced sync; without one, the server
        // position is recorded and the transform stays where it is.
        if (isForceSync || _pos == Vector3.zero)
        {
            // The stored value goes through FixPosHeight here even during loading, when it was
            // stored unfixed.
            if (isFixHeight)
            {
                SetPos(Singleton<MapManager>.Instance.FixPosHeight(_serverPos, 0));
            }
            else
            {
                SetPos(_serverPos);
            }
        }
        // RoleMove is broadcast on every call, including calls that do not move the transform.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.RoleMove);
    }

    ///获取服务端坐标
    public Vector3 GetServerPos()
    {
        return _serverPos;
    }

    ///直接修改位置
    public void SetPos(Vector3 pos)
    {
        // _pos holds the offset-applied value, so this early return compares the incoming position
        // against that.
        if (_pos == pos)
            return;
        
        // UI models are placed as given; world entities add ComChar's model offset.
        if (isInUI)
            _pos = pos;
        else
            _pos = pos + GetModelOffset();
        if (_transform != null)
        {
            _transform.position = _pos;
        }
        // The hero also notifies camera follow and publishes its position, without the offset, as
        // the global shader vector _HeroWorldPos.
        if (isHero)
        {
            this.GetComponent<ComCameraFollow>(true)?.OnPosChanged();
            Shader.SetGlobalVector("_HeroWorldPos", pos);
        }
    }

    public void SetLocalPostion(Vector3 pos)
    {
        if (_transform != null)
        {
            _transform.localPosition = pos;
        }
    }

    ///获取位置
    public Vector3 GetPos()
    {
        return _pos;
    }

    ///获取Vector2位置
    public Vector2 GetPosXZ()
    {
        return new Vector2(_pos.x, _pos.z);
    }

    ///直接修改玩家位置
    public void UpdatePos()
    {
        // Enables the entity and re-applies the stored server position with height fixing and a
        // forced sync.
        _isEnable = true;
        SetServerPos(_serverPos);
    }

    /// 获取旋转角度
    public Quaternion GetRotation()
    {
        return _transform.rotation;
    }

    public Vector3 GetForward()
    {
        return _transform.forward;
    }

    /// 获取欧拉角度
    public Vector3 GetEulerAngles()
    {
        return _transform.eulerAngles;
    }

    public Tweener DORotateQuaternion(Quaternion endValue, float duration)
    {
        return _transform.DORotateQuaternion(endValue, duration);
    }

    public Vector3 GetModelSize()
    {
        var com = GetComponent<ComChar>(false);
        // Scaled by the figure-change ratio from GetModelPer.
        if (com != null)
            return com.GetModelSize() * GetModelPer();
        return Vector3.zero;
    }

    public void UpdataModelSize()
    {
        var comChar = GetComponent<ComChar>();
        // Final scale is the figure ratio times ComChar.metaSize; for example, 1.5 times 2 gives
        // 3.
        SetScale(GetModelPer() * comChar.metaSize);
    }
    
    public float GetModelPer()
    {
        // ChangeFigure is stored in ten-thousandths: 15000 gives 1.5, and 0 means unchanged and
        // returns 1.
        var changeFigure = (int)GetComponent<ComProperty>().propertyData.GetIntValue(PropCode.ChangeFigure);
        if (changeFigure != 0)
        {
            return changeFigure * 0.0001f;
        }
        return 1;
    }

    public Vector3 GetNoScaleModelSize()
    {
        var com = GetComponent<ComChar>(false);
        if (com != null)
            return com.GetNoScaleModelSize() * GetModelPer();
        return Vector3.zero;
    }

    public float GetModelYOff()
    {
        var com = GetComponent<ComChar>(false);
        if (com != null)
            return com.GetModelYOff();
        return 0;
    }

    ///获取组件
    /// beAdd:若没找到组件，是否添加它。
    public T GetComponent<T>(bool beAdd = true, object initData = null) where T : ComBase, new()
    {
        // Looks in the type cache first, then scans the list with an as-cast. A component whose
        // class derives from T therefore also satisfies the request, and is cached under T.
        System.Type type = typeof(T);
        ComBase component = null;
        // 从缓存中查找
        if (_comptTypeCache.TryGetValue(type, out component))
        {
            return component as T;
        }

        // 从遍历列表中查找
        for (int i = 0, imax = _listCompts.Count; i < imax; ++i)
        {
            T found = _listCompts[i] as T;
            if (found != null)
            {
                _comptTypeCache[type] = found;
                return found;
            }
        }

        // 查找失败。添加它
        if (beAdd)
        {
            if (isDestroy)
            {
                Logger.LogError("此Entity对象已经销毁，不再AddComponent");
                return null;
            }
            T newComponent = new T();
            _listCompts.Add(newComponent);
            _comptTypeCache.Add(type, newComponent);
            newComponent.Initialize(this, initData);
            return newComponent;
        }

        return null;
    }

    /// 添加消息监听
    public void AddListener(EventEnum eType, System.Action<object> eListener)
    {
        // Event keys are the enum names, so a listener and a broadcast meet only when they use the
        // same EventEnum value.
        _messager.AddListener(eType.ToString(), eListener);
    }

    /// 移除消息监听
    public void RemoveListener(EventEnum eType, System.Action<object> eListener)
    {
        _messager.RemoveListener(eType.ToString(), eListener);
    }

    /// 发送消息监听
    public void Broadcast(EventEnum eType, object eData)
    {
        _messager.Broadcast(eType.ToString(), eData);
    }

    ///更新
    public void OnUpdate(float deltaTime)
    {
        // The count is read once, so components added during this pass are first updated on the
        // next frame.
        for (int i = 0, imax = _listCompts.Count; i < imax; ++i)
        {
            _listCompts[i].OnUpdate(deltaTime);
        }
        // CheckHide runs after all components have updated.
        CheckHide();
    }

    ///延迟更新
    public void OnLateUpdate()
    {
        for (int i = 0, imax = _listCompts.Count; i < imax; i++)
        {
            _listCompts[i].OnLateUpdate();
        }
    }

    ///附带移除
    public void OnDestroy()
    {
        // The destroyed flag is set first, so GetComponent calls made during component teardown
        // return null instead of adding new components.
        _isDestroy = true;
        Singleton<EffectManager>.Instance.DestroyAgent(this);
        for (int i = 0, imax = _listCompts.Count; i < imax; i++)
        {
            _listCompts[i].OnDestroy();
        }
        _listCompts.Clear();
        _comptTypeCache.Clear();
        _messager.RemoveAll();
        UnityEngine.Object.Destroy(_gameObject);
        // Clearing these references makes the null-guarded setters, such as SetScale and
        // SetAngleY, do nothing afterwards.
        _gameObject = null;
        _transform = null;
    }

    /// 设置玩家数据
    public void SetPlayerData(PlayerPropertyData playerData)
    {
        // A null argument is ignored and the previous data is kept.
        if (playerData != null)
        {
            this.playerData = playerData;
        }
    }

    /// 获取玩家数据
    public PlayerPropertyData GetPlayerData()
    {
        if (playerData != null)
            return playerData;

        return null;
    }

    public void SetCharVisible(bool visible)
    {
        if (visible == false)
        {
            // Camera visibility uses its own reason, so it combines with the other hide reasons
            // instead of overriding them.
            SetHide(true, "Camera");
        }
        else
        {
            SetHide(false, "Camera");
        }
    }

    // 获取模型偏移
    public Vector3 GetModelOffset()
    {
        var com = GetComponent<ComChar>(false);
        if (com == null)
            return Vector3.zero;
        return com.GetModelOffset();
    }

    public Vector3 GetModelUIOffset()
    {
        var com = GetComponent<ComChar>(false);
        if (com == null)
            return Vector3.zero;
        return com.GetModelUIOffset();
    }

    /// <summary>
    /// Distinct reasons currently hiding the model. The field initializer runs before any
    /// constructor body, so CreateGameObject can already use it.
    /// </summary>
    private HashSet<string> _hsHideReason = new HashSet<string>();

    /// 设置和飘血
    public void OnHPMPChanged(NetCmd.ObjHpMp proto)
    {
        CharPropertyData property = GetComponent<ComProperty>().propertyData;

        var attacker = MonoSingleton<CharManager>.Instance.GetAgentByObjId(proto.AttackerID);
        if (proto.HpChange != 0)
        {
            // Current HP is written only if its last recorded update time, in server milliseconds,
            // is earlier than now; the timestamp is then advanced. Max HP is written whenever HP
            // changed.
            ulong curTime = (ulong)(Singleton<TimeManager>.Instance.ServerTimeSecDouble * 1000);
            if (property.upDataTimeMap[PropCode.Attr_CurHp] < curTime)
            {
                property.upDataTimeMap[PropCode.Attr_CurHp] = curTime;
                property.SetIntValue(PropCode.Attr_CurHp, proto.CurHP);
            }
            property.SetIntValue(PropCode.Attr_HpMax, proto.MaxHP);
        }
        if (proto.MpChange != 0)
        {
            property.SetIntValue(PropCode.Attr_CurMp, proto.CurMP);
            property.SetIntValue(PropCode.Attr_MpMax, proto.MaxMP);
        }
        if (proto.ShieldChange != 0)
        {
            property.SetIntValue(PropCode.Attr_CurSd, proto.CurShield);
        }

        var skillEle = Singleton<SkillModule>.Instance.GetSkillEle(proto.SkillID);
        // ElementHurt arrives with the opposite sign and is split out of HpChange. With HpChange
        // -120 and ElementHurt 20, elementHurt is -20 and hp is -100. This shows as a -100 popup
        // plus a -20 popup carrying the skill element.
        var elementHurt = proto.ElementHurt * -1;
        var hp = proto.HpChange - elementHurt;

        // Flag picks the popup. 0 shows the plain part and the element part when nonzero. 1 and 4
        // show a miss. 2 shows a critical hit even when hp is 0, plus any element part. 8 shows
        // reflected damage, and any other flag is logged.
        switch (proto.Flag)
        {
            case 0: //正常打击
                if (hp != 0)
                    MonoSingleton<HurtDisplayManager>.Instance.AddHurt(this, attacker, EnumHurtType.HP, hp, proto.SkillID);
                if (elementHurt != 0)
                    MonoSingleton<HurtDisplayManager>.Instance.AddHurt(this, attacker, EnumHurtType.HP, elementHurt, proto.SkillID, skillEle);
                break;
            case 1: //未命中
                MonoSingleton<HurtDisplayManager>.Instance.AddHurt(this, attacker, EnumHurtType.Miss, proto.HpChange, proto.SkillID);
                break;
            case 2:
                MonoSingleton<HurtDisplayManager>.Instance.AddHurt(this, attacker, EnumHurtType.Critical, hp, proto.SkillID);
                if (elementHurt != 0)
                    MonoSingleton<HurtDisplayManager>.Instance.AddHurt(this, attacker, EnumHurtType.HP, elementHurt, proto.SkillID, skillEle);
                break;
            case 4:
                MonoSingleton<HurtDisplayManager>.Instance.AddHurt(this, attacker, EnumHurtType.Miss, proto.HpChange, proto.SkillID);
                break;
            case 8: //反弹伤害
                MonoSingleton<HurtDisplayManager>.Instance.AddHurt(this, attacker, EnumHurtType.Rebound, proto.HpChange, proto.SkillID);
                break;
            default: //预留给其他特殊HP变化的情况
                Logger.LogError($"未处理的HP,MP等信息变化Flag:{proto.Flag}");
                break;
        }
        //伤害排行
        if (proto.HurtRank != null && proto.HurtRank.Playerid > 0)
        {
            // Rank updates go to the UI as a tuple of this object's id and the rank entry. Hurt
            // needs a positive player id; hate needs a positive player or object id.
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.UpdataHurt,
                (proto.ObjID, new HurtData(proto.HurtRank.Playerid, proto.HurtRank.PlayerName, proto.HurtRank.Hurt, proto.HurtRank.Time)));
        }

        //仇恨排行
        if (proto.HateRank != null && (proto.HateRank.Playerid > 0 || proto.HateRank.ObjID > 0))
        {
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.UpdataHate,
                (proto.ObjID, new HateData(proto.HateRank.Playerid, proto.HateRank.PlayerName, proto.HateRank.Hate, proto.HateRank.ObjID)));
        }
    }

    //是否宠物
    public void SetIsPet()
    {
        isPet = true;
    }

    //是否下坐骑
    public void SetIsDerivant()
    {
        isDerivant = true;
    }

    public void SetCanInitGetComponent()
    {
        // Sets the flag first, then calls OnInitGetComponent on each component in list order.
        canInitGetComponent = true;
        for (int i = 0, imax = _listCompts.Count; i < imax; ++i)
        {
            _listCompts[i].OnInitGetComponent();
        }
    }
}
