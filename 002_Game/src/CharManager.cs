/*
 * Creates, indexes, ticks and removes the client-side Entity objects for a scene. It turns server
 * ObjAppear messages and map metadata into entities parented under per-category pool transforms.
 * Each server-driven entity goes into _dictEntity and into its category dictionary keyed by objId.
 * Transfer circles, trajectories and obstacles live only in their own dictionaries and take ids
 * from a local counter. Unity's Update and LateUpdate tick the entities and the hero, and a
 * one-second FairyGUI timer runs the player, NPC and height visibility passes in that order; the
 * player and NPC passes both read and then replace _hsLastShowPlayerObjId. Removal goes through
 * RemoveAgentById or RemoveAll, which call OnDestroy and drop entities from their dictionaries,
 * with Add and Delete changes announced to the UI through CharUpdate.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

public class CharManager : MonoSingleton<CharManager>
{
    /// <summary>
    /// Counter behind GetNewId, used for the ids of entities the client creates itself: transfer
    /// circles, trajectories, landings and scene obstacles. Server-created entities use proto.ObjID
    /// instead.
    /// </summary>
    private uint _uId = 0;

    public uint GetNewId()
    {
        // Incremented before it is returned, so the first id handed out is 1 and 0 is not returned
        // until the uint wraps.
        _uId++;
        return _uId;
    }

    /// <summary>
    /// Created once in Init and kept across scene loads by DontDestroyOnLoad; the category
    /// transforms below are its children and serve as parents for new entities.
    /// </summary>
    private Transform _tfSceneObjRoot; //SceneObj对象池根节点
    private Transform _tfSceneObjHero; //主角池
    private Transform _tfSceneObjPlayer; //其他玩家池
    private Transform _tfSceneObjNpc; //NPC池
    private Transform _tfSceneObjMonster; //怪物池
    private Transform _tfSceneObjDrop; //掉落物池
    private Transform _tfSceneObjSceneEffect; //场景特效池
    private Transform _tfSceneObjPet; //宠物池
    private Transform _tfSceneObjMapTrans; //传送阵池
    /// <summary>
    /// Both trajectories and trajectory landings are parented here; there is no separate node for
    /// landings, obstacles or derivants.
    /// </summary>
    private Transform _tfSceneObjMapTrajectory; //轨迹池

    /// <summary>
    /// Also stored in _dictEntity and _dictPlayer under its objId; RemoveHero takes it out of both.
    /// </summary>
    private Entity _heroAgent; //主角的Entity

    /// <summary>
    /// Master index of server-created entities keyed by objId. Each player, monster, NPC, drop,
    /// scene effect and pet is also in its category dictionary below, and a derivant monster is in
    /// two of them. GetAgentByObjId only searches here.
    /// </summary>
    private Dictionary<uint, Entity> _dictEntity = new Dictionary<uint, Entity>(); //场景对象
    private Dictionary<uint, Entity> _dictPlayer = new Dictionary<uint, Entity>(); //玩家
    private Dictionary<uint, Entity> _dictNpc = new Dictionary<uint, Entity>(); //Npc
    private Dictionary<uint, Entity> _dictMonster = new Dictionary<uint, Entity>(); //怪物
    /// <summary>
    /// Subset of _dictMonster holding monsters whose master id is non-zero. CreateMonster adds them
    /// here and RemoveAgentById removes them together with their monster entry.
    /// </summary>
    private Dictionary<uint, Entity> _dictDerivant = new Dictionary<uint, Entity>(); //衍生物
    private Dictionary<uint, Entity> _dictDrop = new Dictionary<uint, Entity>(); //掉落
    private Dictionary<uint, Entity> _dictSceneEffect = new Dictionary<uint, Entity>(); //场景特效
    private Dictionary<uint, Entity> _dictPet = new Dictionary<uint, Entity>(); //宠物
    /// <summary>
    /// Entries here, in the two trajectory dictionaries and in both obstacle dictionaries are not
    /// in _dictEntity, so GetAgentByObjId and RemoveAgentById do not see them.
    /// </summary>
    private Dictionary<uint, Entity> _dictMapTrans = new Dictionary<uint, Entity>(); //传送阵
    private Dictionary<uint, Entity> _dictMapTrajectory = new Dictionary<uint, Entity>(); //轨迹
    private Dictionary<uint, Entity> _dictMapTrajectoryLanding = new Dictionary<uint, Entity>(); //轨迹落地
    /// <summary>
    /// Filled by CreateMapObstacle with counter ids and emptied entry by entry by
    /// RemoveMapObstacle.
    /// </summary>
    private Dictionary<uint, Entity> _dictObstacleFromScene = new Dictionary<uint, Entity>(); //场景障碍物
    /// <summary>
    /// Filled by CreateObstacle using the meta key as the id, so a key appears at most once;
    /// RemoveObstacle takes entries out.
    /// </summary>
    private Dictionary<uint, Entity> _dictObstacleFromConfig = new Dictionary<uint, Entity>(); //配置障碍物
    private List<Entity> _pickUpMatched = new List<Entity>();

    /// <summary>
    /// Time.frameCount at the last CheckSceneObjProto pass. It starts at 0, so the first pass waits
    /// until frame 180.
    /// </summary>
    private int _checkSceneObjProtoFrame = 0; //检查场景对象关联协议的帧数

    /// <summary>
    /// Ids shown by the most recent limit pass. An id found here that is still within 15 units of
    /// the hero is kept visible without being ranked again. The player pass and the NPC pass both
    /// read this set and both replace it.
    /// </summary>
    private HashSet<uint> _hsLastShowPlayerObjId = new HashSet<uint>();
    /// <summary>
    /// Players, monsters, NPCs and pets whose y is at least this much above the hero's are hidden
    /// by OnHandleHeightLimit.
    /// </summary>
    private float HeightLimit = 10.0f; //最大高度限制
    /// <summary>
    /// Used as a near distance: entities within 1.6 units of the main camera (2.56 squared) are
    /// hidden by OnHandleHeightLimit.
    /// </summary>
    private float FarLimit = 1.6f; //最远距离限制
    /// <summary>
    /// Used as the NPC cap in OnHandleNpcLimit; the player cap comes from settings instead.
    /// </summary>
    public const int MaxPlayerLimitCount = 15; //最大玩家显示数量

    protected override void Init()
    {
        // Guarded so the pool hierarchy is built only once. DontDestroyOnLoad keeps the root and
        // its children across scene changes.
        if (_tfSceneObjRoot == null)
        {
            GameObject sceneObjRoot = new GameObject("SceneObjRoot");
            DontDestroyOnLoad(sceneObjRoot);
            _tfSceneObjRoot = sceneObjRoot.transform;
            _tfSceneObjHero = new GameObject("Hero").transform;
            _tfSceneObjHero.SetParent(_tfSceneObjRoot);
            _tfSceneObjPlayer = new GameObject("Player").transform;
            _tfSceneObjPlayer.SetParent(_tfSceneObjRoot);
            _tfSceneObjNpc = new GameObject("Npc").transform;
            _tfSceneObjNpc.SetParent(_tfSceneObjRoot);
            _tfSceneObjMonster = new GameObject("Monster").transform;
            _tfSceneObjMonster.SetParent(_tfSceneObjRoot);
            _tfSceneObjDrop = new GameObject("Drop").transform;
            _tfSceneObjDrop.SetParent(_tfSceneObjRoot);
            _tfSceneObjSceneEffect = new GameObject("SceneEffect").transform;
            _tfSceneObjSceneEffect.SetParent(_tfSceneObjRoot);
            _tfSceneObjPet = new GameObject("Pet").transform;
            _tfSceneObjPet.SetParent(_tfSceneObjRoot);
            _tfSceneObjMapTrans = new GameObject("MapTrans").transform;
            _tfSceneObjMapTrans.SetParent(_tfSceneObjRoot);
            _tfSceneObjMapTrajectory = new GameObject("MapTrajectory").transform;
            _tfSceneObjMapTrajectory.SetParent(_tfSceneObjRoot);
        }

        // Calls OnTimer every second; a repeat count of -1 keeps the timer firing indefinitely.
        Timers.inst.Add(1f, -1, OnTimer);
    }

    /// <summary>
    /// Runs the three visibility passes once a second. The NPC pass runs after the player pass and
    /// replaces _hsLastShowPlayerObjId again. The height pass uses a different reason key,
    /// Pos_Limit, from the two limit passes.
    /// </summary>
    private void OnTimer(object param)
    {
        OnHandlePlayerLimit();
        OnHandleNpcLimit();
        OnHandleHeightLimit();
    }

    /// <summary>
    /// Ticks every entity in _dictEntity, plus transfer circles and trajectories, which are kept
    /// outside it; obstacles are not ticked. OnUpdate must not add or remove entries in the
    /// dictionary being iterated, because changing a Dictionary during foreach throws
    /// InvalidOperationException.
    /// </summary>
    public void Update()
    {
        float deltaTime = Time.deltaTime;

        foreach (var entity in _dictEntity.Values)
        {
            entity.OnUpdate(deltaTime);
        }

        foreach (var entity in _dictMapTrans.Values)
        {
            entity.OnUpdate(deltaTime);
        }

        foreach (var entity in _dictMapTrajectory.Values)
        {
            entity.OnUpdate(deltaTime);
        }

        foreach (var entity in _dictMapTrajectoryLanding.Values)
        {
            entity.OnUpdate(deltaTime);
        }

        // Throttled internally, so on most frames this returns straight away.
        CheckSceneObjProto();
    }

    /// <summary>
    /// Every 180 frames (3 seconds at 60 fps), asks each live, fully initialised player, monster,
    /// derivant and pet to run its ComProtoHandler check. For example, if the last pass ran at
    /// frame 1000, the next one runs at frame 1180 or later.
    /// </summary>
    private void CheckSceneObjProto()
    {
        int curFrame = Time.frameCount;
        if (curFrame < _checkSceneObjProtoFrame + 60 * 3)
        {
            return;
        }

        _checkSceneObjProtoFrame = curFrame;
        foreach (var entity in _dictPlayer.Values)
        {
            if (entity != null && !entity.isDestroy && entity.isInitFinish)
            {
                // Entities without a handler come back null here and are skipped by the
                // null-conditional call.
                var comHandler = entity.GetComponent<ComProtoHandler>(false);
                comHandler?.CheckSceneObjProto();
            }
        }

        foreach (var entity in _dictMonster.Values)
        {
            if (entity != null && !entity.isDestroy && entity.isInitFinish)
            {
                var comHandler = entity.GetComponent<ComProtoHandler>(false);
                comHandler?.CheckSceneObjProto();
            }
        }

        foreach (var entity in _dictDerivant.Values)
        {
            if (entity != null && !entity.isDestroy && entity.isInitFinish)
            {
                var comHandler = entity.GetComponent<ComProtoHandler>(false);
                comHandler?.CheckSceneObjProto();
            }
        }

        foreach (var entity in _dictPet.Values)
        {
            if (entity != null && !entity.isDestroy && entity.isInitFinish)
            {
                var comHandler = entity.GetComponent<ComProtoHandler>(false);
                comHandler?.CheckSceneObjProto();
            }
        }
    }

    /// <summary>
    /// The hero's late update runs first, then HeadBarManager refreshes every frame, even when
    /// there is no hero.
    /// </summary>
    public void LateUpdate()
    {
        if (_heroAgent != null)
        {
            _heroAgent.OnLateUpdate();
        }

        HeadBarManager.Instance.OnUpdate();
    }

    //获取主角对象
    public Entity GetHeroAgent()
    {
        return _heroAgent;
    }

    //通过objId获取代理对象
    public Entity GetAgentByObjId(uint objId)
    {
        // Only searches _dictEntity. An entry that is still present but marked destroyed is
        // reported as null, the same as an unknown id.
        if (_dictEntity.TryGetValue(objId, out var entity))
        {
            if (entity == null || entity.isDestroy)
            {
                return null;
            }

            return entity;
        }

        return null;
    }

    //通过name查找
    public Entity GetAgentByName(string name, ObjType objType)
    {
        // Picks the category dictionary from objType; any other type, such as MapTrans or
        // Obstacle, returns null. It then scans linearly and returns the first entity whose
        // GetName equals name, so duplicate names give whichever entity the dictionary yields
        // first.
        Dictionary<uint, Entity> dictEntity = null;
        switch (objType)
        {
            case ObjType.Player:
                dictEntity = _dictPlayer;
                break;
            case ObjType.Monster:
                dictEntity = _dictMonster;
                break;
            case ObjType.NPC:
                dictEntity = _dictNpc;
                break;
            case ObjType.Item:
                dictEntity = _dictDrop;
                break;
            case ObjType.SceneEffect:
                dictEntity = _dictSceneEffect;
                break;
            case ObjType.Pet:
                dictEntity = _dictPet;
                break;
        }

        if (null == dictEntity)
        {
            return null;
        }

        foreach (var entity in dictEntity.Values)
        {
            if (entity.GetName() == name)
            {
                return entity;
            }
        }

        return null;
    }

    //通过playerId查找角色
    public Entity GetAgentByPlayerId(string playerId)
    {
        // Scans all players, the hero included. A null entity or missing player data makes the
        // left side null, which never matches a non-null playerId.
        foreach (var entity in _dictPlayer.Values)
        {
            if (entity?.GetPlayerData()?.GetPlayerId() == playerId)
            {
                return entity;
            }
        }

        return null;
    }

    /// <summary>
    /// Builds a new list on each call, so the caller may change it without touching _dictPlayer.
    /// The hero is included.
    /// </summary>
    public List<Entity> GetAllPlayers()
    {
        List<Entity> players = new List<Entity>();
        foreach (var entity in _dictPlayer)
        {
            players.Add(entity.Value);
        }

        return players;
    }

    /// <summary>
    /// Same snapshot approach as GetAllPlayers; derivants are included because they are also
    /// monsters.
    /// </summary>
    public List<Entity> GetAllMonster()
    {
        List<Entity> list = new List<Entity>();
        foreach (var item in _dictMonster)
        {
            list.Add(item.Value);
        }

        return list;
    }

    public List<Entity> GetAllNpc()
    {
        List<Entity> list = new List<Entity>();
        foreach (var item in _dictNpc)
        {
            list.Add(item.Value);
        }

        return list;
    }

    public List<Entity> GetAllPet()
    {
        List<Entity> list = new List<Entity>();
        foreach (var item in _dictPet)
        {
            list.Add(item.Value);
        }

        return list;
    }

    public List<Entity> GetAllPick()
    {
        List<Entity> list = new List<Entity>();
        foreach (var item in _dictDrop)
        {
            list.Add(item.Value);
        }

        return list;
    }

    /// <summary>
    /// Linear scan for the NPC whose ComNpc id equals npcId, returning the first match or null.
    /// GetNpcById does the same search using Equals.
    /// </summary>
    public Entity GetNpcAgentByNpcId(string npcId)
    {
        foreach (var item in _dictNpc)
        {
            if (item.Value.GetComponent<ComNpc>().GetNpcId() == npcId)
            {
                return item.Value;
            }
        }

        return null;
    }

    /// <summary>
    /// Applies no auto-pick filters: a drop qualifies when it is pickable and ComDrop reports it
    /// inside the hero's pickup range.
    /// </summary>
    public List<Entity> GetCanPickUpDrop()
    {
        List<Entity> entities = new List<Entity>();
        foreach (var entity in _dictDrop.Values)
        {
            var comDrop = entity.GetComponent<ComDrop>();
            if (comDrop.IsCanPickUp())
            {
                if (comDrop.IsInHeroPickUpRange())
                {
                    entities.Add(entity);
                }
            }
        }

        return entities;
    }

    /// <summary>
    /// Returns the pickable drop closest to the hero by squared distance, or null. With auto pick
    /// on while auto fighting, drops are filtered by the configured kinds and qualities but not by
    /// range. Otherwise every pickable drop is a candidate, and while auto fighting, drops farther
    /// than AttackScopeRange + 5 from the auto-fight position are skipped. For example,
    /// AttackScopeRange 10 gives maxRange 225, so a drop 16 units away (256) is skipped.
    /// </summary>
    public Entity GetNearestCanPickUpDrop()
    {
        Entity nearestEntity = null;
        float nearestDistSq = float.MaxValue;
        ComDrop comDrop;
        float maxRange = AutoAttackModel.Instance.AttackScopeRange + 5;
        maxRange = maxRange * maxRange;

        if (AutoAttackModel.Instance.isOpenPick && AIManager.Instance.IsAutoFighting())
        {
            var itemKind = AutoAttackModel.Instance.GetItemKindData; //物品类型
            var itemQuality = AutoAttackModel.Instance.GetItemQualityData; //物品品质
            var equipQuality = AutoAttackModel.Instance.GetEquipQualityData; //装备品质
            _pickUpMatched.Clear();
            foreach (var entity in _dictDrop.Values)
            {
                comDrop = entity.GetComponent<ComDrop>();
                if (comDrop.IsCanPickUp())
                {
                    var kind = comDrop.GetKind();
                    var quality = comDrop.GetQuality();
                    // Equipment is checked only against the equipment quality list, and PAY items
                    // always pass. Any other kind must appear in both the kind list and the item
                    // quality list.
                    if (kind == EnumItemKind.EQUIP)
                    {
                        if (!equipQuality.Contains(quality))
                        {
                            continue;
                        }
                    }
                    else if (kind == EnumItemKind.PAY)
                    {
                    }
                    else
                    {
                        if (!itemKind.Contains((int)kind) || !itemQuality.Contains(quality))
                        {
                            continue;
                        }
                    }

                    // Strict less-than keeps the first drop found when two are equally close.
                    float distSqToPlayer = comDrop.GetDistSquareWithHero();
                    if (distSqToPlayer < nearestDistSq)
                    {
                        nearestDistSq = distSqToPlayer;
                        nearestEntity = entity;
                    }
                }
            }
        }
        else
        {
            bool isAuto = AIManager.Instance.IsAutoFighting();
            foreach (var entity in _dictDrop.Values)
            {
                comDrop = entity.GetComponent<ComDrop>();
                // While auto fighting and while IsBagOverload returns anything other than
                // EnumBagCapacity.Empty, drops flagged InAutoDropErr are also passed over.
                // Otherwise only pickability is checked.
                if (isAuto && ItemModel.Instance.IsBagOverload() != EnumBagCapacity.Empty)
                {
                    if (comDrop.InAutoDropErr)
                    {
                        continue;
                    }

                    if (!comDrop.IsCanPickUp())
                    {
                        continue;
                    }
                }
                else if (!comDrop.IsCanPickUp())
                {
                    continue;
                }

                float distSqToPlayer = comDrop.GetDistSquareWithHero();
                // Range to the auto-fight position is tested against maxRange only while auto
                // fighting; the distance to the hero still decides which drop is nearest.
                if (AIManager.Instance.IsAutoFighting() && comDrop.GetDistSquareWithAutoFightPos() > maxRange)
                {
                    continue;
                }

                if (distSqToPlayer < nearestDistSq)
                {
                    nearestDistSq = distSqToPlayer;
                    nearestEntity = entity;
                }
            }
        }

        return nearestEntity;
    }

    /// <summary>
    /// Returns every qualifying drop within the global RangePick radius of the hero, in dictionary
    /// order rather than sorted. RangePick is divided as an int, so the fraction is dropped. For
    /// example, RangePick 25000 gives range 2 and a squared limit of 4, while any value below 10000
    /// gives 0 and only a drop at the hero's exact position fits.
    /// </summary>
    public List<Entity> GetNearestCanPickUpDropList()
    {
        List<Entity> nearEntities = new List<Entity>();
        GlobalMeta meta = DaoManager.Instance.Query(DBName.GlobalDB, 0, true) as GlobalMeta;
        int range = meta.RangePick / 10000;
        float nearestDist = range * range;
        ComDrop comDrop;
        float maxRange = AutoAttackModel.Instance.AttackScopeRange + 5;
        maxRange = maxRange * maxRange;

        if (AutoAttackModel.Instance.isOpenPick && AIManager.Instance.IsAutoFighting())
        {
            var itemKind = AutoAttackModel.Instance.GetItemKindData; //物品类型
            var itemQuality = AutoAttackModel.Instance.GetItemQualityData; //物品品质
            var equipQuality = AutoAttackModel.Instance.GetEquipQualityData; //装备品质
            _pickUpMatched.Clear();
            foreach (var entity in _dictDrop.Values)
            {
                comDrop = entity.GetComponent<ComDrop>();
                if (comDrop.IsCanPickUp())
                {
                    var kind = comDrop.GetKind();
                    var quality = comDrop.GetQuality();
                    if (kind == EnumItemKind.EQUIP)
                    {
                        if (!equipQuality.Contains(quality))
                        {
                            continue;
                        }
                    }
                    else if (kind == EnumItemKind.PAY)
                    {
                    }
                    else
                    {
                        if (!itemKind.Contains((int)kind) || !itemQuality.Contains(quality))
                        {
                            continue;
                        }
                    }

                    float distSqToPlayer = comDrop.GetDistSquareWithHero();
                    // Inclusive bound, so a drop exactly on the range edge is included.
                    if (distSqToPlayer <= nearestDist)
                    {
                        nearEntities.Add(entity);
                    }
                }
            }
        }
        else
        {
            foreach (var entity in _dictDrop.Values)
            {
                comDrop = entity.GetComponent<ComDrop>();
                if (comDrop.IsCanPickUp())
                {
                    float distSqToPlayer = comDrop.GetDistSquareWithHero();
                    // As in GetNearestCanPickUpDrop, the auto-fight range filter applies only
                    // while auto fighting. This branch does not check InAutoDropErr.
                    if (AIManager.Instance.IsAutoFighting() && comDrop.GetDistSquareWithAutoFightPos() > maxRange)
                    {
                        continue;
                    }

                    if (distSqToPlayer <= nearestDist)
                    {
                        nearEntities.Add(entity);
                    }
                }
            }
        }

        return nearEntities;
    }

    /// <summary>
    /// Returns the live dictionary, not a copy. Callers that add or remove entries change what
    /// Update ticks and what RemoveAll destroys.
    /// </summary>
    public Dictionary<uint, Entity> GetDictMapTrans()
    {
        return _dictMapTrans;
    }

    public Dictionary<uint, Entity> GetDictMapTrajector()
    {
        return _dictMapTrajectory;
    }

    public Dictionary<uint, Entity> GetDictMapTrajectorLanding()
    {
        return _dictMapTrajectoryLanding;
    }

    //移除全部代理对象
    public void RemoveAll(bool isRemoveMapTrans, bool isRemoveMapTrajectory)
    {
        // Clears the lock target, removes the hero, then calls OnDestroy on every entity in
        // _dictEntity; the category dictionaries are only cleared because they hold the same
        // entities. Config and scene obstacles are always destroyed. Transfer circles go only when
        // isRemoveMapTrans is set, and trajectories with their landings only when
        // isRemoveMapTrajectory is set. LoadCharManager and the stored player positions are
        // cleared last.
        Logger.LogDebug("清除全部Entity");
        AISearchTargetModel.Instance.ClearTarget();
        // The hero goes first so it is destroyed once through RemoveHero and is no longer in
        // _dictEntity when the loop below runs.
        RemoveHero();
        foreach (var entity in _dictEntity.Values)
        {
            entity.OnDestroy();
        }

        _dictEntity.Clear();
        _dictPlayer.Clear();
        _dictMonster.Clear();
        _dictDerivant.Clear();
        _dictNpc.Clear();
        _dictDrop.Clear();
        _dictSceneEffect.Clear();
        _dictPet.Clear();

        foreach (var entity in _dictObstacleFromConfig.Values)
        {
            entity.OnDestroy();
        }

        _dictObstacleFromConfig.Clear();
        foreach (var entity in _dictObstacleFromScene.Values)
        {
            entity.OnDestroy();
        }

        _dictObstacleFromScene.Clear();
        if (isRemoveMapTrans)
        {
            foreach (var entity in _dictMapTrans.Values)
            {
                entity.OnDestroy();
            }

            _dictMapTrans.Clear();
        }

        if (isRemoveMapTrajectory)
        {
            foreach (var entity in _dictMapTrajectory.Values)
            {
                entity.OnDestroy();
            }

            _dictMapTrajectory.Clear();
            foreach (var entity in _dictMapTrajectoryLanding.Values)
            {
                entity.OnDestroy();
            }

            _dictMapTrajectoryLanding.Clear();
        }

        LoadCharManager.Instance.Clear();
        CharModel.Instance.ClearPlayerPos();
    }

    //移除主角对象
    private void RemoveHero(bool isRemoveOther = false)
    {
        // Detaches the hero from the AI, takes it out of both dictionaries, hands its position to
        // AudioManager and destroys it. With isRemoveOther set, it also removes players, monsters,
        // pets, NPCs, drops and scene effects, and destroys config obstacles. Transfer circles,
        // trajectories and scene obstacles are left in place.
        if (_heroAgent != null)
        {
            Logger.LogDebug($"清除主角Entity objId:{_heroAgent.objId}");
            AISearchTargetModel.Instance.ClearTarget();
            AIManager.Instance.SetHeroAgent(null);
            _dictEntity.Remove(_heroAgent.objId);
            _dictPlayer.Remove(_heroAgent.objId);
            // Runs before OnDestroy, using the hero's current position.
            AudioManager.Instance.ResetListenerParent(_heroAgent.GetPos());
            _heroAgent.OnDestroy();
            _heroAgent = null;
        }

        if (isRemoveOther)
        {
            // Ids are collected first because RemoveAgentById removes entries from _dictEntity,
            // and changing a Dictionary while it is being enumerated throws.
            List<uint> list = new List<uint>();
            foreach (var entity in _dictEntity.Values)
            {
                if (entity.objType == ObjType.Player ||
                    entity.objType == ObjType.Monster || entity.objType == ObjType.Pet ||
                    entity.objType == ObjType.NPC || entity.objType == ObjType.Item ||
                    entity.objType == ObjType.SceneEffect)
                {
                    list.Add(entity.objId);
                }
            }

            for (int i = 0; i < list.Count; i++)
            {
                RemoveAgentById(list[i]);
            }

            foreach (var entity in _dictObstacleFromConfig.Values)
            {
                entity.OnDestroy();
            }

            _dictObstacleFromConfig.Clear();
        }
    }

    //通过objId移除代理对象
    public void RemoveAgentById(uint objId)
    {
        // Logs an error and returns for unknown or destroyed ids. It clears the lock target if
        // that target is this entity, and sends the hero to RemoveHero(true), which also removes
        // the other characters. Otherwise it destroys the entity and removes it from _dictEntity
        // and its category dictionary. Players, monsters and NPCs also send a Delete to the UI;
        // drops, scene effects and pets do not.
        Entity entity = GetAgentByObjId(objId);
        if (null == entity)
        {
            Logger.LogError($"要删除的对象不存在 objId:{objId}");
            return;
        }

        //如果是当前锁定的目标，清除之
        Entity target = AIManager.Instance.GetLockTarget();
        if (null != target)
        {
            if (target.objId == objId)
            {
                AISearchTargetModel.Instance.ClearTarget();
            }
        }

        if (entity.isHero)
        {
            RemoveHero(true);
            return;
        }

        if (Application.isEditor)
        {
            Logger.LogDebug($"清除Entity:objId = {objId}");
        }

        entity.OnDestroy();
        _dictEntity.Remove(entity.objId);
        if (entity.objType == ObjType.Player)
        {
            _dictPlayer.Remove(entity.objId);
            CharUpdate(UIEventParm.CharUpdate.OptType.Delete, entity);
        }
        else if (entity.objType == ObjType.Monster)
        {
            _dictMonster.Remove(entity.objId);
            // Derivants are also in _dictDerivant, so both entries are removed.
            if (entity.isDerivant)
            {
                _dictDerivant.Remove(entity.objId);
            }

            CharUpdate(UIEventParm.CharUpdate.OptType.Delete, entity);
        }
        else if (entity.objType == ObjType.NPC)
        {
            _dictNpc.Remove(entity.objId);
            CharUpdate(UIEventParm.CharUpdate.OptType.Delete, entity);
        }
        else if (entity.objType == ObjType.Item)
        {
            _dictDrop.Remove(entity.objId);
        }
        else if (entity.objType == ObjType.SceneEffect)
        {
            _dictSceneEffect.Remove(entity.objId);
        }
        else if (entity.objType == ObjType.Pet)
        {
            _dictPet.Remove(entity.objId);
        }
    }

    //创建主角
    public void CreateHero(NetCmd.ObjAppear proto, PlayerPropertyData heroData)
    {
        // Replaces any existing hero and builds the new one under the Hero pool with ComHero. It
        // then registers it in _dictEntity and _dictPlayer, refreshes pet and derivant names, and
        // notifies the UI and AI. Finally it sets up the shadow renderer, queues the hero with
        // LoadCharManager and forces a terrain update.
        RemoveHero();

        Logger.LogDebug($"创建主角Entity objId:{proto.ObjID}");
        // Server coordinates are scaled by 0.0001, with server Y becoming Unity z and H becoming
        // height y. For example, X=125000, H=30000, Y=-50000 gives (12.5, 3, -5).
        var pos = new Vector3(proto.X * 0.0001f, proto.H * 0.0001f, proto.Y * 0.0001f);
        _heroAgent =
            new Entity(proto.ObjID, (ObjType)proto.ObjType, pos, EnumEntityType.Normal,
                null);
        _heroAgent.SetParent(_tfSceneObjHero);
        _heroAgent.GetComponent<ComHero>(true, heroData);
        _heroAgent.SetAngleY(proto.Rotation);
        _heroAgent.SetCanInitGetComponent();
        // Dictionary.Add throws if any entity already holds this objId; RemoveHero above frees
        // only the old hero's id.
        _dictEntity.Add(_heroAgent.objId, _heroAgent);
        _dictPlayer.Add(_heroAgent.objId, _heroAgent);
        UpdatePlayerFootman();

        CharUpdate(UIEventParm.CharUpdate.OptType.Add, _heroAgent);

        AIManager.Instance.SetHeroAgent(_heroAgent);

        if (_heroAgent != null)
        {
            // Reuses a CustomShadowMapRenderer already on the GameObject by calling its Init,
            // otherwise adds a new one.
            if (_heroAgent.GetComponentOnGameObject<CustomShadowMapRenderer>() == null)
            {
                _heroAgent.AddComponentOnGameObject<CustomShadowMapRenderer>();
            }
            else
            {
                _heroAgent.GetComponentOnGameObject<CustomShadowMapRenderer>().Init();
            }
        }

        LoadCharManager.Instance.AddChar(_heroAgent);
        // When no scene load is running, broadcasts a full (1.0, 1.0) loading progress.
        if (!LoadSceneManager.Instance.isLoading)
        {
            UIMgr.Instance.Broadcast(UIEventType.UpdateLoadingPrg,
                new UIEventParm.LoadingPrg(1.0f, 1.0f));
        }

        TerrainManager.Instance.OnUpdate(0.1f, true);
    }

    //创建玩家
    public void CreatePlayer(NetCmd.ObjAppear proto, PlayerPropertyData playerData,
        EnumEntityType type = EnumEntityType.Normal)
    {
        // A known objId is updated in place rather than rebuilt: movement stops, jumping is
        // disabled, the position is forced to the server value, and properties, rotation and
        // player data are refreshed. This path does not queue the entity with LoadCharManager
        // again.
        var pos = new Vector3(proto.X * 0.0001f, proto.H * 0.0001f, proto.Y * 0.0001f);
        if (_dictEntity.ContainsKey(proto.ObjID))
        {
            var entity = _dictEntity[proto.ObjID];
            entity.GetComponent<ComMove>().StopMove();
            entity.GetComponent<ComJump>().isEnable = false;
            entity.SetServerPos(pos, true);
            entity.GetComponent<ComPlayer>().comProp.UpdatePropertyData(proto.Objprops);
            entity.SetAngleY(proto.Rotation);
            entity.SetPlayerData(playerData);
            CharUpdate(UIEventParm.CharUpdate.OptType.Update, entity);
            return;
        }

        var agent = new Entity(proto.ObjID, (ObjType)proto.ObjType, pos, type, null);
        agent.SetParent(_tfSceneObjPlayer);
        agent.SetPlayerData(playerData);
        agent.GetComponent<ComPlayer>(true, playerData);
        agent.SetAngleY(proto.Rotation);
        _dictEntity.Add(agent.objId, agent);
        _dictPlayer.Add(agent.objId, agent);
        UpdatePlayerFootman();
        CharUpdate(UIEventParm.CharUpdate.OptType.Add, agent);

        LoadCharManager.Instance.AddChar(agent);
    }

    //创建怪物
    public void CreateMonster(NetCmd.ObjAppear proto)
    {
        // Unlike CreatePlayer, an existing objId is removed and rebuilt. A non-zero master id
        // marks the monster as a derivant: it is flagged, its head bar name is refreshed, and it
        // joins _dictDerivant as well as _dictMonster.
        var pos = new Vector3(proto.X * 0.0001f, proto.H * 0.0001f, proto.Y * 0.0001f);
        if (_dictEntity.ContainsKey(proto.ObjID))
        {
            RemoveAgentById(proto.ObjID);
        }

        var agent = new Entity(proto.ObjID, (ObjType)proto.ObjType, pos, EnumEntityType.Normal,
            null);
        agent.SetParent(_tfSceneObjMonster);
        ComMonster comMonster = agent.GetComponent<ComMonster>(true, proto.Objprops);
        comMonster.InitScale();
        agent.SetAngleY(proto.Rotation);
        _dictEntity.Add(agent.objId, agent);
        _dictMonster.Add(agent.objId, agent);
        if (comMonster.GetMasterId() != 0)
        {
            agent.SetIsDerivant();
            agent.GetComponent<ComHeadBar>().OnNameUpdate();
            _dictDerivant.Add(agent.objId, agent);
        }

        CharUpdate(UIEventParm.CharUpdate.OptType.Add, agent);
        LoadCharManager.Instance.AddChar(agent);
    }

    //创建NPC
    public void CreateNpc(NetCmd.ObjAppear proto)
    {
        // An existing objId is removed and rebuilt. The obstacle part of the NPC is set up after
        // scale and rotation are applied.
        var pos = new Vector3(proto.X * 0.0001f, proto.H * 0.0001f, proto.Y * 0.0001f);
        if (_dictEntity.ContainsKey(proto.ObjID))
        {
            RemoveAgentById(proto.ObjID);
        }

        var agent = new Entity(proto.ObjID, (ObjType)proto.ObjType, pos, EnumEntityType.Normal,
            null);
        agent.SetParent(_tfSceneObjNpc);
        ComNpc comNpc = agent.GetComponent<ComNpc>(true, proto.Objprops);
        comNpc.InitScale();
        agent.SetAngleY(proto.Rotation);
        comNpc.InitObstacle();
        _dictEntity.Add(agent.objId, agent);
        _dictNpc.Add(agent.objId, agent);
        CharUpdate(UIEventParm.CharUpdate.OptType.Add, agent);

        LoadCharManager.Instance.AddChar(agent);
    }

    //创建掉落
    public void CreateDrop(NetCmd.ObjAppear proto)
    {
        // Creates the drop only when its Attr_ItemOwner string equals the hero's player id. Drops
        // owned by anyone else, and repeats of an existing objId, are ignored without replacing
        // anything. Drops are not announced to the UI through CharUpdate.
        var pos = new Vector3(proto.X * 0.0001f, proto.H * 0.0001f, proto.Y * 0.0001f);
        if (!_dictEntity.ContainsKey(proto.ObjID))
        {
            CharPropertyData dropProperty = new CharPropertyData(proto.Objprops, proto.ObjID);
            string itemOwner = dropProperty.GetStrValue(PropCode.Attr_ItemOwner);
            string heroPlayerId = HeroModel.Instance.GetPlayerId();
            if (itemOwner == heroPlayerId)
            {
                Entity agent = new Entity(proto.ObjID, (ObjType)proto.ObjType, pos,
                    EnumEntityType.Normal, null);
                agent.SetParent(_tfSceneObjDrop);
                agent.GetComponent<ComDrop>(true, proto.Objprops).InitScale();
                agent.SetAngleY(proto.Rotation);
                _dictEntity.Add(agent.objId, agent);
                _dictDrop.Add(agent.objId, agent);
                LoadCharManager.Instance.AddChar(agent);
            }
        }
    }

    //创建场景特效
    public void CreateSceneEffect(NetCmd.ObjAppear proto)
    {
        // Ignores an objId that already exists. It always uses ObjType.SceneEffect rather than the
        // type in the proto, so RemoveAgentById finds the entity in _dictSceneEffect.
        var pos = new Vector3(proto.X * 0.0001f, proto.H * 0.0001f, proto.Y * 0.0001f);
        if (!_dictEntity.ContainsKey(proto.ObjID))
        {
            Entity agent = new Entity(proto.ObjID, ObjType.SceneEffect, pos,
                EnumEntityType.Normal, null);
            agent.SetParent(_tfSceneObjSceneEffect);
            agent.GetComponent<ComSceneEffect>(true, proto.Objprops);
            agent.SetAngleY(proto.Rotation);
            _dictEntity.Add(agent.objId, agent);
            _dictSceneEffect.Add(agent.objId, agent);

            LoadCharManager.Instance.AddChar(agent);
        }
    }

    //创建宠物
    public void CreatePet(NetCmd.ObjAppear proto)
    {
        // With same-model ban on, the pet is created only if its property with code 11 holds the
        // hero's ObjId; if that property is absent, the pet is created anyway. An existing objId
        // is removed and rebuilt.
        if (SettingModel.Instance.IsSameModelBan())
        {
            for (int i = 0; i < proto.Objprops.Count; i++)
            {
                // Only the first property with this code is checked; break ends the scan once it
                // has matched.
                if (proto.Objprops[i].ProperCode == 11)
                {
                    if ((uint)proto.Objprops[i].IntValue != HeroModel.Instance.heroData.ObjId)
                    {
                        return;
                    }
                    break;
                }
            }
        }

        var pos = new Vector3(proto.X * 0.0001f, proto.H * 0.0001f, proto.Y * 0.0001f);
        if (_dictEntity.ContainsKey(proto.ObjID))
        {
            RemoveAgentById(proto.ObjID);
        }

        var entity = new Entity(proto.ObjID, (ObjType)proto.ObjType, pos, EnumEntityType.Normal,
            null);
        entity.SetParent(_tfSceneObjPet);
        var comPet = entity.GetComponent<ComPet>(true, proto.Objprops);
        entity.SetIsPet();
        comPet.InitScale();
        entity.SetAngleY(proto.Rotation);
        _dictEntity.Add(entity.objId, entity);
        _dictPet.Add(entity.objId, entity);
        CharUpdate(UIEventParm.CharUpdate.OptType.Add, entity);

        LoadCharManager.Instance.AddChar(entity);
    }

    //创建传送阵
    public void CreateMapTrans(Vector3 pos, int transId)
    {
        // Takes server-scale coordinates and divides each axis by 10000, keeping x, y and z in
        // place. For example, (125000, 0, 50000) gives (12.5, 0, 5). The id comes from GetNewId,
        // and the entity lives only in _dictMapTrans.
        var spawnPos = new Vector3(pos.x * 0.0001f, pos.y * 0.0001f, pos.z * 0.0001f);
        var agent = new Entity(GetNewId(), ObjType.MapTrans, spawnPos,
            EnumEntityType.Normal, null);
        agent.SetParent(_tfSceneObjMapTrans);
        agent.GetComponent<ComMapTrans>(true, transId);
        _dictMapTrans.Add(agent.objId, agent);
        CharUpdate(UIEventParm.CharUpdate.OptType.Add, agent);

        LoadCharManager.Instance.AddChar(agent);
    }

    //创建轨迹
    public void CreateMapTrajectory(Vector3 pos, int transId)
    {
        // Unlike CreateMapTrans, the position is used unscaled, so callers pass world units.
        var spawnPos = new Vector3(pos.x, pos.y, pos.z);
        var agent = new Entity(GetNewId(), ObjType.Trajectory, spawnPos,
            EnumEntityType.Normal, null);
        agent.SetParent(_tfSceneObjMapTrajectory);
        agent.GetComponent<ComMapTrajectory>(true, transId);
        _dictMapTrajectory.Add(agent.objId, agent);
        CharUpdate(UIEventParm.CharUpdate.OptType.Add, agent);

        LoadCharManager.Instance.AddChar(agent);
    }

    //创建轨迹落点
    public void CreateMapTrajectoryLanding(Vector3 pos, int transId)
    {
        // Parented under the trajectory node like trajectories, but kept in its own dictionary;
        // the position is used unscaled.
        var spawnPos = new Vector3(pos.x, pos.y, pos.z);
        var agent = new Entity(GetNewId(), ObjType.TrajectoryLanding, spawnPos,
            EnumEntityType.Normal, null);
        agent.SetParent(_tfSceneObjMapTrajectory);
        agent.GetComponent<ComMapTrajectoryLanding>(true, transId);
        _dictMapTrajectoryLanding.Add(agent.objId, agent);
        CharUpdate(UIEventParm.CharUpdate.OptType.Add, agent);

        LoadCharManager.Instance.AddChar(agent);
    }

    /// <summary>
    /// Converts map metadata to world values. Positions are scaled by 0.0001 with PosY used as z,
    /// and the scale is divided by 100, so 150 becomes 1.5. ResourceWall obstacles use a fixed
    /// collider size instead of meta.Extents.
    /// </summary>
    public void CreateMapObstacle(MapDynamicBlockMeta meta)
    {
        var pos = new Vector3(meta.PosX * 0.0001f, meta.PosH * 0.0001f, meta.PosY * 0.0001f);
        Vector3 size;
        if (meta.Type == EnumObstacleType.ResourceWall)
        {
            size = new Vector3(11.0f, 5.5f, 1.0f);
        }
        else
        {
            size = meta.Extents;
        }

        CreateMapObstacle(pos, meta.Type, meta.Scale * 0.01f, meta.Angle, size);
    }

    //创建地图障碍物
    public Entity CreateMapObstacle(Vector3 pos, EnumObstacleType obstacleType, float scale,
        float angle,
        Vector3 size)
    {
        // Builds an unparented obstacle with a counter id, scales it along x, rotates it to angle
        // about y and gives it a BoxCollider of the given size. It goes into
        // _dictObstacleFromScene and is returned so the caller can keep its id for
        // RemoveMapObstacle.
        Entity entity = new Entity(GetNewId(), ObjType.Obstacle, pos, EnumEntityType.Normal,
            null);
        entity.GetComponent<ComMapObstacle>(true, obstacleType)
            .SetScaleX(scale);
        entity.SetAngleY(angle);
        entity.AddComponentOnGameObject<BoxCollider>().size = size;
        _dictObstacleFromScene.Add(entity.objId, entity);
        CharUpdate(UIEventParm.CharUpdate.OptType.Add, entity);

        LoadCharManager.Instance.AddChar(entity);
        return entity;
    }

    //移除地图障碍物
    public void RemoveMapObstacle(uint key)
    {
        // Unknown keys are ignored.
        if (_dictObstacleFromScene.TryGetValue(key, out Entity entity))
        {
            entity.OnDestroy();
            _dictObstacleFromScene.Remove(key);
        }
    }

    //重设角色位置,不用Warn提示
    public void ResetCharPos()
    {
        // Only entities in _dictEntity are repositioned; transfer circles, trajectories and
        // obstacles are left as they are.
        foreach (Entity entity in _dictEntity.Values)
        {
            entity.UpdatePos();
        }
    }

    //点击角色
    public void OnObjectClick(uint objId)
    {
        // Ignored for unknown or destroyed ids, because GetAgentByObjId returns null for both.
        Entity entity = GetAgentByObjId(objId);
        if (null != entity)
        {
            AISearchTargetModel.Instance.OnClickChar(entity);
        }
    }

    //通过npc id查找角色
    public Entity GetNpcById(string id)
    {
        foreach (var entity in _dictNpc.Values)
        {
            if (entity.GetComponent<ComNpc>().GetNpcId().Equals(id))
            {
                return entity;
            }
        }

        return null;
    }

    //角色数据更新,UI用到的角色数据发生变化，通知到UI更新
    private void CharUpdate(UIEventParm.CharUpdate.OptType opt, Entity agent)
    {
        // Entities flagged isInUI are never broadcast. Only Add and Delete have cases, so any
        // other opt, such as the Update sent by CreatePlayer, broadcasts nothing.
        if (!agent.isInUI)
        {
            switch (opt)
            {
                case UIEventParm.CharUpdate.OptType.Add:
                    UIMgr.Instance.Broadcast(UIEventType.OnCharUpdate,
                        new UIEventParm.CharUpdate(UIEventParm.CharUpdate.OptType.Add,
                            agent.objId));
                    break;
                case UIEventParm.CharUpdate.OptType.Delete:
                    UIMgr.Instance.Broadcast(UIEventType.OnCharUpdate,
                        new UIEventParm.CharUpdate(UIEventParm.CharUpdate.OptType.Delete,
                            agent.objId));
                    break;
            }
        }
    }

    //隐藏所有角色，除指定的对象
    public void HideAllCharExcept(Entity agent)
    {
        // agent must not be null, because its objId is read for each entity. Only _dictEntity is
        // walked, and entities without a ComChar are skipped.
        foreach (var item in _dictEntity)
        {
            var entity = item.Value;
            var comChar = entity.GetComponent<ComChar>(false);
            if (null != comChar && entity.objId != agent.objId)
            {
                comChar.HideChar();
            }
        }
    }

    //显示所有角色
    public void ShowAllChar()
    {
        // Walks only _dictEntity and skips entities without a ComChar.
        foreach (var item in _dictEntity)
        {
            var entity = item.Value;
            var comChar = entity.GetComponent<ComChar>(false);
            if (null != comChar)
            {
                comChar.ShowChar();
            }
        }
    }

    public Entity GetMonsterById(string id)
    {
        foreach (var entity in _dictMonster.Values)
        {
            if (entity.GetComponent<ComMonster>().GetMonsterId().Equals(id))
            {
                return entity;
            }
        }

        return null;
    }

    //获取我箭阵
    public Entity GetMyDerivantByIsFollow(EnumisFollowerType isFollow)
    {
        // A Null follower type returns null without searching. Otherwise returns the first
        // derivant whose follower type matches and whose master is the hero.
        if (isFollow == EnumisFollowerType.Null)
        {
            return null;
        }

        foreach (var entity in _dictDerivant.Values)
        {
            var comMonster = entity.GetComponent<ComMonster>();
            var followerType = comMonster.GetIsFollowerType();
            if (followerType == isFollow)
            {
                //看看是不是我的垂直召唤箭阵
                var master = comMonster.GetMaster();
                if (master != null && master.isHero)
                {
                    return entity;
                }
            }
        }

        return null;
    }

    //玩家角色限制
    private void OnHandlePlayerLimit()
    {
        // Decides which other players are shown under the Player_Limit reason, then shows or hides
        // pets and derivants according to their owner. The locked target and players who hurt the
        // hero are always shown. Next, players shown last time who are within 15 units stay shown.
        // The rest compete for the remaining slots by a score of squared distance plus a priority
        // weight. The hero is skipped here.
        if (_heroAgent == null || _heroAgent.isDestroy)
        {
            return;
        }

        HashSet<uint> shownPlayerIds = new HashSet<uint>();
        List<Entity> entities = new List<Entity>();
        var hurtMe = AISearchTargetModel.Instance.GetAllHurtMePlayers();
        double maxDist = 0.0;
        int maxDistIndex = -1;
        var target = AIManager.Instance.GetLockTarget();
        int maxLimit = SettingModel.Instance.GetNumberApp(SystemType.PlayerLimit);
        // Multi-player PVE maps cap the setting at 7; a setting of 5 stays 5.
        if (MapModel.Instance.IsMultiPlayerPVEMap() && maxLimit > 7)
        {
            maxLimit = 7;
        }

        int priorityModle = SettingModel.Instance.GetPriorityModelApp(SystemType.PriorityModel);
        // Weight added per priority step. For example, a team member at squared distance 400
        // scores 1000400 and an unrelated player at 100 scores 9000100, so the team member ranks
        // first.
        int sortOrderWeight = 1000000;
        //判断玩家（不包括主角）
        foreach (var entity in _dictPlayer.Values)
        {
            if (entity != null && !entity.isDestroy && !entity.isHero)
            {
                var comPlayer = entity.GetComponent<ComPlayer>(false);
                if (target == entity)
                {
                    shownPlayerIds.Add(entity.objId);
                    entity.SetHide(false, "Player_Limit");
                }
                else if (hurtMe.ContainsKey(entity.objId))
                {
                    shownPlayerIds.Add(entity.objId);
                    entity.SetHide(false, "Player_Limit");
                }
                else if (shownPlayerIds.Count >= maxLimit)
                {
                    // Once forced shows have filled the cap, every remaining player that is
                    // neither the target nor hurting the hero is hidden, in dictionary order.
                    entity.SetHide(true, "Player_Limit");
                }
                else
                {
                    float newDist =
                        ToolManager.Instance.CalcDistanceSquare(_heroAgent.GetPos(),
                            entity.GetPos());
                    // 225 is a squared distance, 15 units. A player shown last pass who is still
                    // that close keeps a slot without being ranked.
                    if (_hsLastShowPlayerObjId.Contains(entity.objId) && newDist < 225f)
                    {
                        shownPlayerIds.Add(entity.objId);
                        entity.SetHide(false, "Player_Limit");
                    }
                    else
                    {
                        // A lower battleType ranks earlier: 1 for team members, 2 for guild
                        // members, 3 for enemies and 9 for everyone else. Each test is enabled by
                        // its bit in priorityModle (1, 2, 4). With priorityModle 5, a guild member
                        // who is not in the team and not an enemy scores as 9.
                        int battleType = 9;
                        if ((priorityModle & 1) == 1 && TeamModel.Instance.IsMyTeamMeb(comPlayer.GetPlayerId()))
                        {
                            battleType = 1;
                        }
                        else if ((priorityModle & 2) == 2 && GuildModel.Instance.IsMyMebs(entity.GetPlayerData().GetPlayerId()))
                        {
                            battleType = 2;
                        }
                        else if ((priorityModle & 4) == 4 && comPlayer.isEnemy())
                        {
                            battleType = 3;
                        }

                        entity.sortOrder = battleType;
                        double finalDist = newDist + (entity.sortOrder * sortOrderWeight);
                        // entities holds the best candidates so far, at most as many as the slots
                        // left, and maxDistIndex points at the worst score. A full list admits a
                        // newcomer only if it beats that worst one, which is hidden and dropped
                        // before the worst is searched for again.
                        if (entities.Count < maxLimit - shownPlayerIds.Count)
                        {
                            entities.Add(entity);
                            if (finalDist > maxDist)
                            {
                                maxDist = finalDist;
                                maxDistIndex = entities.Count - 1;
                            }
                        }
                        else if (finalDist < maxDist)
                        {
                            entities[maxDistIndex].SetHide(true, "Player_Limit");
                            entities.RemoveAt(maxDistIndex);
                            entities.Add(entity);
                            maxDist = 0;
                            maxDistIndex = -1;
                            for (int i = 0, len = entities.Count; i < len; i++)
                            {
                                // Scores are recomputed from current positions rather than stored,
                                // using the same formula as finalDist.
                                double dist =
                                    ToolManager.Instance.CalcDistanceSquare(_heroAgent.GetPos(),
                                        entities[i].GetPos()) + (entities[i].sortOrder * sortOrderWeight);
                                if (dist > maxDist)
                                {
                                    maxDist = dist;
                                    maxDistIndex = i;
                                }
                            }
                        }
                        else
                        {
                            entity.SetHide(true, "Player_Limit");
                        }
                    }
                }
            }
        }

        // Candidates are shown only now, after every player has been ranked, and join the shown
        // set that the pet and derivant checks use.
        for (int i = 0, len = entities.Count; i < len; i++)
        {
            shownPlayerIds.Add(entities[i].objId);
            entities[i].SetHide(false, "Player_Limit");
        }

        // Stays 0 while hero data is missing, so in that case only pets or derivants whose master
        // id is 0 count as the hero's.
        uint masterId = 0;
        if (HeroModel.Instance.heroData != null)
        {
            masterId = HeroModel.Instance.heroData.ObjId;
        }

        //更新宠物状态
        foreach (var entity in _dictPet.Values)
        {
            if (entity != null && !entity.isDestroy)
            {
                if (target == entity)
                {
                    entity.SetHide(false, "Player_Limit");
                    continue;
                }

                var comPet = entity.GetComponent<ComPet>(false);
                var ownerId = comPet.comProp.propertyData.GetMaster();
                // The hero's own pets are always shown under Player_Limit. Under Fly_Battle, the
                // pet and its head bar follow the hero's battle-flying state.
                if (ownerId == masterId)
                {
                    entity.SetHide(false, "Player_Limit");
                    entity.SetHide(HeroModel.Instance.IsBattleFlying(), "Fly_Battle");
                    entity.GetComponent<ComHeadBar>(false)?.SetHide(HeroModel.Instance.IsBattleFlying(), "Fly_Battle");
                    continue;
                }

                // With same-model ban on, every pet that is neither owned by the hero nor the
                // locked target is hidden.
                if (SettingModel.Instance.IsSameModelBan())
                {
                    entity.SetHide(true, "Player_Limit");
                    continue;
                }

                // Other pets copy their owner's battle-flying state, or clear Fly_Battle when the
                // owner has no ComProperty. With no owner entity, the Fly_Battle state is left
                // unchanged.
                var owner = comPet.GetMaster();
                if (owner != null)
                {
                    var prop = owner.GetComponent<ComProperty>(false);
                    if (prop != null)
                    {
                        entity.SetHide(prop.propertyData.IsBattleFlying(), "Fly_Battle");
                        entity.GetComponent<ComHeadBar>(false)?.SetHide(prop.propertyData.IsBattleFlying(), "Fly_Battle");
                    }
                    else
                    {
                        entity.SetHide(false, "Fly_Battle");
                        entity.GetComponent<ComHeadBar>(false)?.SetHide(false, "Fly_Battle");
                    }
                }

                // A pet is shown when its owner is the locked target or one of the players shown
                // above.
                if ((target != null && ownerId == target.objId) || shownPlayerIds.Contains(ownerId))
                {
                    entity.SetHide(false, "Player_Limit");
                }
                else
                {
                    entity.SetHide(true, "Player_Limit");
                }
            }
        }

        //更新衍生物状态
        foreach (var entity in _dictDerivant.Values)
        {
            if (entity != null && !entity.isDestroy)
            {
                if (target == entity)
                {
                    entity.SetHide(false, "Player_Limit");
                    continue;
                }

                // Derivants follow the same owner rule as pets, without the Fly_Battle handling.
                var comMonster = entity.GetComponent<ComMonster>(false);
                var ownerId = comMonster.comProp.propertyData.GetMaster();
                if (ownerId == masterId)
                {
                    entity.SetHide(false, "Player_Limit");
                    continue;
                }

                if ((target != null && ownerId == target.objId) || shownPlayerIds.Contains(ownerId))
                {
                    entity.SetHide(false, "Player_Limit");
                }
                else
                {
                    entity.SetHide(true, "Player_Limit");
                }
            }
        }

        // Replaces the set with this pass's players; OnHandleNpcLimit, which runs next, reads and
        // replaces the same set.
        _hsLastShowPlayerObjId = shownPlayerIds;
    }

    /// <summary>
    /// Runs only on challenger maps and shows at most MaxPlayerLimitCount (15) NPCs under
    /// Player_Limit. It keeps the locked target and NPCs shown last time within 15 units, then the
    /// nearest by plain squared distance with no priority weight. It uses the same bounded
    /// candidate list as the player pass.
    /// </summary>
    private void OnHandleNpcLimit()
    {
        if (_heroAgent == null || _heroAgent.isDestroy)
        {
            return;
        }

        // 非挑战类型的地图不使用NPC限制
        if (!MapModel.Instance.IsChallengerMap())
        {
            return;
        }

        HashSet<uint> shownNpcIds = new HashSet<uint>();
        List<Entity> entities = new List<Entity>();
        double maxDist = 0.0;
        int maxDistIndex = -1;
        var target = AIManager.Instance.GetLockTarget();
        int maxLimit = MaxPlayerLimitCount;

        //判断NPC（不包括主角）
        foreach (var entity in _dictNpc.Values)
        {
            if (entity != null && !entity.isDestroy)
            {
                var comPlayer = entity.GetComponent<ComNpc>(false);
                if (target == entity)
                {
                    shownNpcIds.Add(entity.objId);
                    entity.SetHide(false, "Player_Limit");
                }
                else if (shownNpcIds.Count >= maxLimit)
                {
                    entity.SetHide(true, "Player_Limit");
                }
                else
                {
                    float newDist =
                        ToolManager.Instance.CalcDistanceSquare(_heroAgent.GetPos(),
                            entity.GetPos());
                    if (_hsLastShowPlayerObjId.Contains(entity.objId) && newDist < 225f)
                    {
                        shownNpcIds.Add(entity.objId);
                        entity.SetHide(false, "Player_Limit");
                    }
                    else
                    {
                        double finalDist = newDist;
                        if (entities.Count < maxLimit - shownNpcIds.Count)
                        {
                            entities.Add(entity);
                            if (finalDist > maxDist)
                            {
                                maxDist = finalDist;
                                maxDistIndex = entities.Count - 1;
                            }
                        }
                        else if (finalDist < maxDist)
                        {
                            entities[maxDistIndex].SetHide(true, "Player_Limit");
                            entities.RemoveAt(maxDistIndex);
                            entities.Add(entity);
                            maxDist = 0;
                            maxDistIndex = -1;
                            for (int i = 0, len = entities.Count; i < len; i++)
                            {
                                double dist =
                                    ToolManager.Instance.CalcDistanceSquare(_heroAgent.GetPos(),
                                        entities[i].GetPos());
                                if (dist > maxDist)
                                {
                                    maxDist = dist;
                                    maxDistIndex = i;
                                }
                            }
                        }
                        else
                        {
                            entity.SetHide(true, "Player_Limit");
                        }
                    }
                }
            }
        }

        for (int i = 0, len = entities.Count; i < len; i++)
        {
            shownNpcIds.Add(entities[i].objId);
            entities[i].SetHide(false, "Player_Limit");
        }

        _hsLastShowPlayerObjId = shownNpcIds;
    }

    /// <summary>
    /// Sets Pos_Limit on each player, monster, NPC and pet. An entity is hidden when it stands at
    /// least HeightLimit above the hero or within FarLimit of the main camera, and shown otherwise.
    /// The hero is in _dictPlayer and is tested too. For example, with the hero at y 2, a monster
    /// at y 12.5 is 10.5 higher and is hidden.
    /// </summary>
    private void OnHandleHeightLimit()
    {
        if (_heroAgent == null || _heroAgent.isDestroy)
        {
            return;
        }

        bool isHide;
        float heroY = _heroAgent.GetPos().y;
        float dist;

        //判断玩家（不包括主角）
        foreach (var entity in _dictPlayer.Values)
        {
            isHide = false;
            if (entity.GetPos().y - heroY >= HeightLimit)
            {
                isHide = true;
            }
            else
            {
                // Compared as squares: 1.6 × 1.6 = 2.56, so anything closer than 1.6 units to the
                // camera is hidden.
                dist = ToolManager.Instance.CalcDistanceSquare(UnityEngine.Camera.main.transform.position, entity.GetPos(), false);
                if (dist <= FarLimit * FarLimit)
                {
                    isHide = true;
                }
            }

            if (isHide)
            {
                entity.SetHide(true, "Pos_Limit");
            }
            else
            {
                entity.SetHide(false, "Pos_Limit");
            }
        }

        //判断怪物
        foreach (var entity in _dictMonster.Values)
        {
            isHide = false;
            if (entity.GetPos().y - heroY >= HeightLimit)
            {
                isHide = true;
            }
            else
            {
                dist = ToolManager.Instance.CalcDistanceSquare(UnityEngine.Camera.main.transform.position, entity.GetPos(), false);
                if (dist <= FarLimit * FarLimit)
                {
                    isHide = true;
                }
            }

            if (isHide)
            {
                entity.SetHide(true, "Pos_Limit");
            }
            else
            {
                entity.SetHide(false, "Pos_Limit");
            }
        }

        //判断NPC
        foreach (var entity in _dictNpc.Values)
        {
            isHide = false;
            var comNpc = entity.GetComponent<ComNpc>(false);
            // NPCs of type Obstacle skip both tests and are always shown under Pos_Limit.
            if (comNpc.GetNpcType() != EnumNpcType.Obstacle)
            {
                if (entity.GetPos().y - heroY >= HeightLimit)
                {
                    isHide = true;
                }
                else
                {
                    dist = ToolManager.Instance.CalcDistanceSquare(UnityEngine.Camera.main.transform.position, entity.GetPos(), false);
                    if (dist <= FarLimit * FarLimit)
                    {
                        isHide = true;
                    }
                }
            }

            if (isHide)
            {
                entity.SetHide(true, "Pos_Limit");
            }
            else
            {
                entity.SetHide(false, "Pos_Limit");
            }
        }

        //判断宠物
        foreach (var entity in _dictPet.Values)
        {
            isHide = false;
            if (entity.GetPos().y - heroY >= HeightLimit)
            {
                isHide = true;
            }
            else
            {
                dist = ToolManager.Instance.CalcDistanceSquare(UnityEngine.Camera.main.transform.position, entity.GetPos(), false);
                if (dist <= FarLimit * FarLimit)
                {
                    isHide = true;
                }
            }

            if (isHide)
            {
                entity.SetHide(true, "Pos_Limit");
            }
            else
            {
                entity.SetHide(false, "Pos_Limit");
            }
        }
    }

    /// <summary>
    /// Builds a config obstacle using meta.Key as its id and ignores keys already present. Unlike
    /// CreateMapObstacle, it always uses meta.Extents, is not broadcast to the UI and is not queued
    /// with LoadCharManager.
    /// </summary>
    public void CreateObstacle(MapDynamicBlockMeta meta)
    {
        if (_dictObstacleFromConfig.ContainsKey((uint)meta.Key))
        {
            return;
        }

        var pos = new Vector3(meta.PosX * 0.0001f, meta.PosH * 0.0001f, meta.PosY * 0.0001f);
        var agent = new Entity((uint)meta.Key, ObjType.Obstacle, pos, EnumEntityType.Normal,
            null);
        agent.GetComponent<ComMapObstacle>(true, meta.Type).SetScaleX(meta.Scale * 0.01f);
        agent.SetAngleY(meta.Angle);
        agent.AddComponentOnGameObject<BoxCollider>().size = meta.Extents;
        _dictObstacleFromConfig.Add(agent.objId, agent);
    }

    /// <summary>
    /// Unknown keys are ignored.
    /// </summary>
    public void RemoveObstacle(uint key)
    {
        if (_dictObstacleFromConfig.TryGetValue(key, out Entity entity))
        {
            entity.OnDestroy();
            _dictObstacleFromConfig.Remove(key);
        }
    }

    /// <summary>
    /// Tests scene obstacles first, then config obstacles. For each one, the point is moved into
    /// the box's frame by undoing its yaw, then compared on every axis with half the collider size,
    /// inclusive. For example, a box of size (4, 2, 2) with angle 0 at the origin contains (1.5, 0,
    /// -1), because 1.5 ≤ 2, 0 ≤ 1 and 1 ≤ 1.
    /// </summary>
    public bool IsInObstacleFromConfig(Vector3 pos)
    {
        foreach (var item in _dictObstacleFromScene)
        {
            var entity = item.Value;
            Vector3 localPos =
                Quaternion.Inverse(Quaternion.Euler(0, entity.GetAngleY(), 0)) * (pos - entity.GetPos());
            var size = entity.GetComponentOnGameObject<BoxCollider>().size * 0.5f;
            if (Mathf.Abs(localPos.x) <= size.x && Mathf.Abs(localPos.y) <= size.y &&
                Mathf.Abs(localPos.z) <= size.z)
            {
                return true;
            }
        }

        foreach (var item in _dictObstacleFromConfig)
        {
            var entity = item.Value;
            Vector3 localPos =
                Quaternion.Inverse(Quaternion.Euler(0, entity.GetAngleY(), 0)) * (pos - entity.GetPos());
            var size = entity.GetComponentOnGameObject<BoxCollider>().size * 0.5f;
            if (Mathf.Abs(localPos.x) <= size.x && Mathf.Abs(localPos.y) <= size.y &&
                Mathf.Abs(localPos.z) <= size.z)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Refreshes the head-bar names of every live derivant and pet; it is called after the hero or
    /// a new player is added.
    /// </summary>
    public void UpdatePlayerFootman()
    {
        foreach (var item in _dictDerivant)
        {
            var entity = item.Value;
            if (!entity.isDestroy)
            {
                entity.GetComponent<ComHeadBar>().OnNameUpdate();
            }
        }

        foreach (var item in _dictPet)
        {
            var entity = item.Value;
            if (!entity.isDestroy)
            {
                entity.GetComponent<ComHeadBar>().OnNameUpdate();
            }
        }
    }
}
