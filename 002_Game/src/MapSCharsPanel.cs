/*
 * Keeps the map markers for players, monsters, the hero, the camera and event objects in
 * dictPoints. Entity markers are keyed by objId, the camera and hero use the fixed keys -1 and -2,
 * and event markers use ids built by ConvertId. Markers come from GetPointCom and go back through
 * EnqueuePointCom whenever their key is removed. Char update events add, move or delete single
 * entries. OnPointUpdate moves every entity marker, drops stale ones, then rebuilds the siege,
 * gift and championship markers for the current mode. Clear returns every key from 0 to
 * uint.MaxValue, keeping the camera and hero.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NetCmd;
using UnityEngine;

public class MapSCharsPanel : MapPointBasePanel
{
    public Dictionary<long, MapPointCom> dictPoints = new Dictionary<long, MapPointCom>();
    /// <summary>
    /// Scratch list reused by the rebuild passes to collect keys first, since dictPoints cannot
    /// change while it is being enumerated.
    /// </summary>
    List<long> keysToRemove = new List<long>();
    /// <summary>
    /// Reused for the position text on every UpdataHero call.
    /// </summary>
    StringBuilder sb = new StringBuilder();

    /// <summary>
    /// Adds or moves a marker for each live non-hero player that is not a team member. During a
    /// challenger battle every player is skipped, and during a territory war guild members are
    /// skipped too.
    /// </summary>
    public void SetPlayers() {
        List<Entity> actorList = MonoSingleton<CharManager>.Instance.GetAllPlayers();
        bool InTerriwar = Singleton<TerritoryModel>.Instance.IsInTerriWar();
        foreach (var entity in actorList) {
            if (entity.isDestroy) continue;
            if (entity.isHero) continue;
            string name = entity.GetComponent<ComPlayer>()?.GetPlayerId();
            if (Singleton<TeamModel>.Instance.IsMyTeamMeb(name)) continue;
            if (Singleton<ChallengerModel>.Instance.IsBattle()) continue;
            if (InTerriwar && Singleton<GuildModel>.Instance.IsMyMebs(entity.GetPlayerData().GetPlayerId())) continue;
            AddEntityPointAndShow(entity);
        }
    }

    /// <summary>
    /// On MVP maps, monster markers come from SetMonsterSiegePoint instead of from live entities.
    /// </summary>
    public void SetMonsters() {
        if (!Singleton<MapModel>.Instance.IsMVPMap()) {
            List<Entity> actorList = MonoSingleton<CharManager>.Instance.GetAllMonster();
            for (int i = 0; i < actorList.Count; i++) {
                AddEntityPointAndShow(actorList[i]);
            }
        }
        
    }

    /// <summary>
    /// Creates the camera marker (key -1) and hero marker (key -2) on the first call. It then
    /// places both at the hero position, the hero turned by its own facing and the camera by the
    /// camera yaw. The optional text gets x,z, plus the height when running in the editor. If there
    /// is no hero entity, the method returns before moving or reordering anything.
    /// </summary>
    public void UpdataHero(FairyGUI.GTextField _txtPos = null)
    {
        if (!dictPoints.TryGetValue(-1, out var point)) {
            point = GetPointCom();
            point.IsEntity = false;
            dictPoints.Add(-1, point);
            point.Show(-1, MapPointCom.CtType.Camera, false, objectType: ObjType.MiniMapCameraPoint);
        }
        if (!dictPoints.TryGetValue(-2, out var heroPoint)) {
            heroPoint = GetPointCom();
            heroPoint.IsEntity = false;
            dictPoints.Add(-2, heroPoint);
            heroPoint.Show(-2, MapPointCom.CtType.Self, objectType: ObjType.Hero);
        }
        Entity entity = MonoSingleton<CharManager>.Instance.GetHeroAgent();
        if (entity == null) {
            return;
        }
        var heroPos = entity.GetPos();
        mapItemCom.SetPointPos(heroPoint, heroPos, entity.GetAngleY() + 0f);

        mapItemCom.SetPointPos(point, heroPos, ComCameraFollow.cameraAngleY);

        if (_txtPos != null) {
            sb.Clear();
            if (Application.isEditor) {
                _ = sb.Append((int)heroPos.x).Append(",").Append((int)heroPos.z).Append(",").Append((int)heroPos.y);
            }
            else {
                _ = sb.Append((int)heroPos.x).Append(",").Append((int)heroPos.z);
            }
            _txtPos.text = sb.ToString();
        }
        
        // The camera is raised to the end of the parent's child list first and the hero second, so
        // the hero ends on top of the camera and every other point.
        FairyGUI.GComponent con = point.parent;
        con.SetChildIndex(point, con.numChildren - 1);
        con.SetChildIndex(heroPoint, con.numChildren - 1);
    }

    /// <summary>
    /// A team member's event, or any player event during a challenger battle, is turned into
    /// Delete, so such player markers are removed. NPC events, and monster events on MVP maps, are
    /// ignored. When the entity no longer exists, only Delete has an effect.
    /// </summary>
    public void OnCharUpdate(uint objId, UIEventParm.CharUpdate.OptType optType)
    {
        Entity entity = MonoSingleton<CharManager>.Instance.GetAgentByObjId(objId);
        if (entity != null) {
            //MVP地图不显示怪物
            if (Singleton<MapModel>.Instance.IsMVPMap() && entity.objType == ObjType.Monster) {
                return;
            }
            if (entity.objType == ObjType.NPC) {
                return;
            }
            var comp = entity.GetComponent<ComPlayer>();
            if (comp != null) { 
                string playerId = comp.GetPlayerId();
                if (Singleton<TeamModel>.Instance.IsMyTeamMeb(playerId)) {
                    optType = UIEventParm.CharUpdate.OptType.Delete;
                }

                if (Singleton<ChallengerModel>.Instance.IsBattle()) {
                    optType = UIEventParm.CharUpdate.OptType.Delete;
                }
            }
        }

        switch (optType) {
            case UIEventParm.CharUpdate.OptType.Add: {
                    if (entity != null && !entity.isHero) {
                        // A second Add for an id already on the map is logged and ignored; the
                        // existing marker is kept.
                        if (dictPoints.ContainsKey(objId)) {
                            Debug.Log($"地图点已经存在相同Id的对象，请检查是否收到未移除的Entity数据");
                            return;
                        }
                        AddEntityPointAndShow(MonoSingleton<CharManager>.Instance.GetAgentByObjId(objId));
                    }
                    break;
                }
            case UIEventParm.CharUpdate.OptType.Update: {
                    if (entity != null && !entity.isHero) {
                        if (dictPoints.TryGetValue(objId, out var point)) {
                            mapItemCom.SetPointPos(point, entity.GetPos());
                        }
                    }
                    break;
                }
            case UIEventParm.CharUpdate.OptType.Delete: {
                    if (dictPoints.ContainsKey(objId)) {
                        EnqueuePointCom(dictPoints[objId]);
                        dictPoints.Remove(objId);
                    }
                    break;
                }
        }
    }


    /// <summary>
    /// Walks markers created for entities, collecting those whose entity is gone or whose player
    /// has joined the team. These are returned after the loop, because dictPoints cannot be changed
    /// while it is enumerated. NPCs whose IsHideInList is true, and players during a challenger
    /// battle, keep their marker but are not moved. Afterwards, the marker sets for the current
    /// mode are rebuilt.
    /// </summary>
    public void OnPointUpdate()
    {
        List<long> removeListPoint = new List<long>();
        foreach (var pointCom in dictPoints) {
            // The camera, hero and event markers have IsEntity false, so only entity markers pass;
            // the uint bound keeps the cast to an object id exact.
            if (pointCom.Value.IsEntity && pointCom.Key <= uint.MaxValue) {
                Entity entity = MonoSingleton<CharManager>.Instance.GetAgentByObjId((uint)pointCom.Key);
                if (entity != null) {
                    var npcCom = entity.GetComponent<ComNpc>(false);
                    if (npcCom != null && npcCom.IsHideInList())
                    {
                        continue;
                    }
                    if (entity.isHero) {
                        mapItemCom.SetPointPos(pointCom.Value, entity.GetPos(), entity.GetAngleY() + 0f);
                    }
                    else {
                        var comp = entity.GetComponent<ComPlayer>();
                        if (comp != null) {
                            string playerId = comp.GetPlayerId();
                            if (Singleton<TeamModel>.Instance.IsMyTeamMeb(playerId)) {
                                //玩家状态更新，转换为队伍成员
                                if (dictPoints.ContainsKey(pointCom.Key)) {
                                    removeListPoint.Add(pointCom.Key);
                                }
                                continue;
                            }
                            if (Singleton<ChallengerModel>.Instance.IsBattle()) {
                                continue;
                            }
                        }
                        // Only player markers refresh type and gray state, for example a Menace
                        // player turning gray on death; other entities are only moved.
                        if (entity.GetComponent<ComPlayer>() != null)
                        {
                            pointCom.Value.EntityUpdata(entity);
                        }
                        mapItemCom.SetPointPos(pointCom.Value, entity.GetPos());
                    }
                }
                else {
                    if (dictPoints.ContainsKey(pointCom.Key)) {
                        removeListPoint.Add(pointCom.Key);
                    }
                }
            }
        }
        foreach (var key in removeListPoint) {
            EnqueuePointCom(dictPoints[key]);
            dictPoints.Remove(key);
        }

        if (Singleton<MapModel>.Instance.IsMVPMap()) {
            SetMonsterSiegePoint();
        }
        if (Singleton<MapModel>.Instance.IsChallengerMap()) {
            SetGifSiegePoint();
        }
        if (Singleton<ChampionshipsModel>.Instance.IsBattle())
        {
            SetChampionshipsPoint();
        }
    }

    /// <summary>
    /// Uses the same filters as SetPlayers, with the team check applied only to Char entities. An
    /// existing marker is re-shown with its type redone but keeps its position; a new marker is
    /// also placed.
    /// </summary>
    public void UpdateEntityList(List<Entity> entitys)
    {
        for (int i = 0; i < entitys.Count; i++) {
            Entity entity = entitys[i];
            if (entity.isHero) continue;
            if (entity.objType == ObjType.Char) {
                string name = entity.GetComponent<ComPlayer>().GetPlayerId();
                if (Singleton<TeamModel>.Instance.IsMyTeamMeb(name)) continue;
            }
            if (entity.objType == ObjType.Char && Singleton<ChallengerModel>.Instance.IsBattle()) continue;
            if (Singleton<TerritoryModel>.Instance.IsInTerriWar() && Singleton<GuildModel>.Instance.IsMyMebs(entity.GetPlayerData().GetPlayerId())) continue;

            if (dictPoints.TryGetValue(entitys[i].objId, out var point)) {
                point.Show(entitys[i].objId, entitys[i]);
            }
            else {
                MapPointCom tempPoint = GetPointCom();
                dictPoints.Add(entitys[i].objId, tempPoint);
                tempPoint.Show(entitys[i].objId, entitys[i]);
                mapItemCom.SetPointPos(tempPoint, entitys[i].GetPos());
            }
        }
    }

    /// <summary>
    /// Re-shows the marker with the focus flag from the event; ids without a marker are ignored.
    /// </summary>
    public void OnPointFocuStateChange(object obj)
    {
        UIEventParm.MiniMapFocusChange param = (UIEventParm.MiniMapFocusChange)obj;
        if (dictPoints.TryGetValue(param.objId, out var point)) {
            Entity entity = MonoSingleton<CharManager>.Instance.GetAgentByObjId(param.objId);
            point.Show(param.objId, entity, param.isfocus);
        }
    }

    /// <summary>
    /// Rebuilds monster markers from siege data. Every marker with objType Monster, entity-based or
    /// not, starts as a removal candidate. Each listed monster claims its key, and unclaimed
    /// markers go back to the pool. Positions are stored in ten-thousandths, so posX 1234500
    /// becomes 123.45, and posH is the height placed in y.
    /// </summary>
    public void SetMonsterSiegePoint()
    {
        keysToRemove.Clear();
        foreach (var kvp in dictPoints) {
            if (kvp.Value.objType == ObjType.Monster) {
                keysToRemove.Add(kvp.Key);
            }
        }
        List<PvpMonsterPosUnitData> datas = Singleton<MonsterSiegeModel>.Instance.GetShowNpcListByType(2);
        for (int i = 0; i < datas.Count; i++) {
            PvpMonsterPosUnitData data = datas[i];
            // For i = 2 and npcIdLong 500 this is 1000000 + 200000 + 500 = 1200500.
            long id = ConvertId(1, data.npcIdLong, i);
            if (!dictPoints.TryGetValue(id, out var point)) {
                point = GetPointCom();
                point.IsEntity = false;
                var ctType = point.GetPointType(ObjType.Monster, data.npcId);
                dictPoints.Add(id, point);
                point.Show(data.npcIdLong, ctType, false, objectType: ObjType.Monster);
            }
            else {
                keysToRemove.Remove(id);
            }
            _tempPos.Set(data.posX * 0.0001f, data.posH * 0.0001f, data.posY * 0.0001f);
            mapItemCom.SetPointPos(point, _tempPos) ;
        }
        foreach (var key in keysToRemove) {
            EnqueuePointCom(dictPoints[key]);
            dictPoints.Remove(key);
        }
    }

    /// <summary>
    /// Same rebuild for gift markers from the challenger NPC list. Keys depend only on the list
    /// index, so markers are reused by their place in the list.
    /// </summary>
    public void SetGifSiegePoint()
    {
        keysToRemove.Clear();
        foreach (var kvp in dictPoints) {
            if (kvp.Value.objType == ObjType.Gift) {
                keysToRemove.Add(kvp.Key);
            }
        }
        List<PvpMonsterPosUnitData> datas = Singleton<ChallengerModel>.Instance.GetAllNpcList();
        for (int i = 0; i < datas.Count; i++) {
            PvpMonsterPosUnitData data = datas[i];
            long id = ConvertId(1201, 0, i);
            if (!dictPoints.TryGetValue(id, out var point)) {
                point = GetPointCom();
                point.IsEntity = false;
                var ctType = point.GetPointType(ObjType.Gift, data.npcId);
                dictPoints.Add(id, point);
                point.Show(data.npcIdLong, ctType, false, objectType: ObjType.Gift);
            }
            else {
                keysToRemove.Remove(id);
            }
            _tempPos.Set(data.posX * 0.0001f, data.posH * 0.0001f, data.posY * 0.0001f);
            mapItemCom.SetPointPos(point, _tempPos);
        }
        foreach (var key in keysToRemove) {
            EnqueuePointCom(dictPoints[key]);
            dictPoints.Remove(key);
        }
    }

    /// <summary>
    /// Rebuilds both championship marker kinds in one pass, with buff NPCs keyed by ConvertId(1202,
    /// 0, i) and monsters by ConvertId(1203, 0, i). Markers of either kind not claimed by the
    /// current lists are returned at the end.
    /// </summary>
    public void SetChampionshipsPoint()
    {
        keysToRemove.Clear();

        foreach (var kvp in dictPoints)
        {
            if (kvp.Value.objType == ObjType.ChampionshipsMonster || kvp.Value.objType == ObjType.ChampionshipsBuff)
            {
                keysToRemove.Add(kvp.Key);
            }
        }
        //添加NPC点
        var datas = Singleton<ChampionshipsModel>.Instance.GetChampNpcs();

        for (int i = 0; i < datas.Count; i++)
        {
            DupChampionshipNpcInfo data = datas[i];
            long id = ConvertId(1202, 0, i);
            MapPointCom mapPointCom;
            if (!dictPoints.TryGetValue(id, out mapPointCom))
            {
                mapPointCom = GetPointCom();
                mapPointCom.IsEntity = false;
                var ctType = mapPointCom.GetPointType(ObjType.ChampionshipsBuff, "");
                dictPoints.Add(id, mapPointCom);
                mapPointCom.Show(0, ctType, false, objectType: ObjType.ChampionshipsBuff);
            }
            else
            {
                keysToRemove.Remove(id);
            }
            _tempPos.Set(data.X * 0.0001f, data.H * 0.0001f, data.Y * 0.0001f);
            mapItemCom.SetPointPos(mapPointCom, _tempPos);
        }

        //添加怪物点
        var monsters = Singleton<ChampionshipsModel>.Instance.GetChampMonsters();
        for (int i = 0; i < monsters.Count; i++)
        {
            DupChampionshipMonsterInfo data = monsters[i];
            long id = ConvertId(1203, 0, i);
            MapPointCom mapPointCom;
            if (!dictPoints.TryGetValue(id, out mapPointCom))
            {
                mapPointCom = GetPointCom();
                mapPointCom.IsEntity = false;
                var ctType = mapPointCom.GetPointType(ObjType.ChampionshipsMonster, data.MonsterId.ToString());
                dictPoints.Add(id, mapPointCom);
                mapPointCom.Show(0, ctType, false, objectType: ObjType.ChampionshipsMonster);
            }
            else
            {
                keysToRemove.Remove(id);
            }
            _tempPos.Set(data.X * 0.0001f, data.H * 0.0001f, data.Y * 0.0001f);
            mapItemCom.SetPointPos(mapPointCom, _tempPos);
        }

        //移除已经移除的点
        foreach (var key in keysToRemove)
        {
            EnqueuePointCom(dictPoints[key]);
            dictPoints.Remove(key);
        }
    }

    /// <summary>
    /// Adds a marker only when the entity has none yet, but always moves it to the entity's
    /// position. IsEntity true lets OnPointUpdate track and drop it later.
    /// </summary>
    public void AddEntityPointAndShow(Entity entity)
    {
        if(!dictPoints.TryGetValue(entity.objId, out var point))
        {
            point = GetPointCom();
            point.IsEntity = true;
            dictPoints.Add(entity.objId, point);
            point.Show(entity.objId, entity);
        }
        mapItemCom.SetPointPos(point, entity.GetPos());
    }

    /// <summary>
    /// Keys from 0 to uint.MaxValue cover entity markers and ConvertId markers; the negative camera
    /// and hero keys are kept.
    /// </summary>
    public override void Clear()
    {
        List<long> removeList = dictPoints.Keys.Where(key => key <= uint.MaxValue).ToList();
        for (int i = 0; i < removeList.Count; i++) {
            long key = removeList[i];
            if (key >= 0)
            {
                EnqueuePointCom(dictPoints[key]);
                dictPoints.Remove(key);
            }            
        }

    }

    /// <summary>
    /// Returns every marker whose objType matches to the pool and removes its key.
    /// </summary>
    private void ClearPointsByObjType(ObjType objType)
    {
        keysToRemove.Clear();
        foreach (var kvp in dictPoints) {
            if (kvp.Value.objType == objType) {
                keysToRemove.Add(kvp.Key);
            }
        }
        foreach (var key in keysToRemove) {
            EnqueuePointCom(dictPoints[key]);
            dictPoints.Remove(key);
        }
    }

    /// <summary>
    /// objType * 1000000 is computed in int before widening, so it stays exact only up to objType
    /// 2147. Example: ConvertId(1202, 0, 3) = 1202000000 + 300000 = 1202300000, still below
    /// uint.MaxValue.
    /// </summary>
    private long ConvertId(int objType, long id,long index = 0)
    {
        return objType * 1000000 + index * 100000 + id;
    }
    
    /// <summary>
    /// obj must be a boxed uint object id. The marker's BUFF_HIDE key follows whether the entity is
    /// in the hide buff state, leaving any other hide keys untouched.
    /// </summary>
    internal void OnHideChange(object obj) {
        long objId = (uint)obj;
        if (dictPoints.TryGetValue(objId,out var point)) {
            Entity entity = MonoSingleton<CharManager>.Instance.GetAgentByObjId((uint)objId);
            if (entity != null) {
                point.Hide(entity.GetComponent<ComBuff>().IsInState(EnumBuffState.BUFF_HIDE), "BUFF_HIDE");
            }
        }
        
    }
}
