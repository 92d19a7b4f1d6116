/*
 * Holds the current map's state on the client: SetMapCode loads the map's static record and its
 * monster ref ids and resets per-map state, and the other members read that record through
 * ActivityType, MapCode and Property-key checks. The mapmeta getter calls SetMapCode lazily with
 * the scene loader's code when no record is loaded yet. A persistent fog trigger and any scene fog
 * triggers are switched on and off from the hero's battle-area property. A 30-second cooldown
 * after leaving a PVP or PURIFYOKLA map is kept in server seconds. Season world maps and transfer
 * points are built once and kept until Clear, and FairyGUI map point components are pooled per
 * key.
 */
using System.Collections.Generic;
using UnityEngine;
using NetCmd;
using DG.Tweening;
using Proto;
using FairyGUI;

/// <summary>
/// 数据层-地图
/// </summary>
public class MapModel : Singleton<MapModel>
{
    /// <summary>
    /// Idx of every MonsterRef record whose MapId equals the current map code; rebuilt from scratch
    /// in each SetMapCode.
    /// </summary>
    List<int> _mapMonsterRefList;
    /// <summary>
    /// Returns the live list itself, so a caller holding it sees it emptied and refilled by the
    /// next SetMapCode.
    /// </summary>
    public List<int> mapMonsterRefList
    {
        get { return _mapMonsterRefList; }
    }
    private string _mapCode;
    public string mapCode { get { return _mapCode; } }
    /// <summary>
    /// Empty when SetMapCode was called without a server code, which includes every load through
    /// the lazy mapmeta getter.
    /// </summary>
    private string _serverMapCode;
    public string serverMapCode { get { return _serverMapCode; } }

    //轻功禁飞的时间戳
    private int _lastSendPvpEnterime = 0;

    /// <summary>
    /// Hidden FairyGUI holder that pooled point components are parked under; created on the first
    /// EnqueuePointCom.
    /// </summary>
    GComponent _com = null;

    /// <summary>
    /// Parent of the base fog trigger, kept across scene loads by DontDestroyOnLoad in Init.
    /// </summary>
    GameObject _fogRoot = null;

    //基础
    FogTrigger _fogTrigger;

    /// <summary>
    /// Scene triggers found under fogPvPArea, cached per map and emptied by SetMapCode and Clear so
    /// the next scene is searched again.
    /// </summary>
    List<FogTrigger> _fogTriggerList;

    /// <summary>
    /// Trigger currently entered; non-null means EnterPvPArea ran and ExitPvPArea has not, which
    /// stops a second EnterPvPArea from entering again.
    /// </summary>
    FogTrigger _enterFog;

    private MapMeta _mapmeta;
    public MapMeta mapmeta
    {
        // Only this getter loads lazily; the Is... checks below read _mapmeta directly and never
        // trigger the load.
        get
        {
            if (_mapmeta == null)
            {
                SetMapCode(MonoSingleton<LoadSceneManager>.Instance.GetMapCode());
            }
            return _mapmeta;
        }
    }

    /// <summary>
    /// One entry per SeasonGroupId for world maps up to the current season; null until
    /// GetWorldMapMetas first runs and again after Clear.
    /// </summary>
    private List<WorldMapData> _seasonWorldMaps;//当前赛季的世界地图

    /// <summary>
    /// Transfer points grouped by source map code, built once by GetMapTransDic and dropped by
    /// Clear.
    /// </summary>
    private Dictionary<string, List<MapTransMeta>> _seasonMapTransMeta;

    /// <summary>
    /// Only the four keys added in the constructor exist, so any other key passed to the pool
    /// methods throws KeyNotFoundException.
    /// </summary>
    private Dictionary<string, Queue<MapPointBaseCom>> _poinrPoolDict;

    public MapModel()
    {
        _mapMonsterRefList = new List<int>();
        _fogTriggerList = new List<FogTrigger>();
        Dictionary<string, Queue<MapPointBaseCom>> pointPools = new Dictionary<string, Queue<MapPointBaseCom>>();
        pointPools.Add("Range", new Queue<MapPointBaseCom>());
        pointPools.Add("Com", new Queue<MapPointBaseCom>());
        pointPools.Add("Dup", new Queue<MapPointBaseCom>());
        pointPools.Add("Challenger", new Queue<MapPointBaseCom>());
        _poinrPoolDict = pointPools;
    }

    /// <summary>
    /// Must run before EnterPvPArea, which writes into _fogTrigger. The hero property listener
    /// reruns OnBattleAreaChange whenever property 1413 changes, and CheckTerriMap runs after every
    /// finished scene change.
    /// </summary>
    public override void Init()
    {
        _fogRoot = new GameObject("FogTriggerRoot");
        Object.DontDestroyOnLoad(_fogRoot);

        GameObject pvpFog = new GameObject("PvPFog");
        pvpFog.transform.parent = _fogRoot.transform;
        _fogTrigger = pvpFog.AddComponent<FogTrigger>();
        InitPvPFog(Singleton<ToolManager>.Instance.GetColorByCode("#F18282", true));

        Singleton<PropertyObserverManager>.Instance.AddMineListener(1413, OnBattleAreaChange);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnSceneChangeFinish, CheckTerriMap);
    }

    public override void Dispose()
    {
    }

    /// <summary>
    /// Drops the season caches so the next read rebuilds them for the season current at that time,
    /// empties the fog list and ends any cooldown; map code and record are left as they are.
    /// </summary>
    public void Clear()
    {
        _seasonWorldMaps = null;
        _seasonMapTransMeta = null;
        _fogTriggerList.Clear();//雾遮罩列表
        _lastSendPvpEnterime = 0;
    }

    public void SetMapCode(string mapCode, string serverMapCode = "")
    {
        // Computed before the fields are overwritten: true for any new code, false when the same
        // code is set again.
        bool clear = this._mapCode != mapCode;

        // Still sees the old record, so leaving a PVP or PURIFYOKLA map for a different map starts
        // the 30-second cooldown; the very first call skips this because _mapmeta is null.
        if (clear && _mapmeta != null)
        {
            //设置不禁飞的战场 设置禁飞的野外
            if (IsPVPMap() || IsAoKeLaMap())
            {
                UpDataPvPMapCDTime();
            }
        }
        this._mapCode = mapCode;
        this._serverMapCode = serverMapCode;

        // Only logs; the default empty serverMapCode is accepted.
        if (serverMapCode == string.Empty)
        {
            Logger.Log("设置地图ID为（" + mapCode + "）但没服务器地图ID，如果这只是个前端场景请忽略");
        }

        //地图静态资料
        bool preIsKFMap = IsKFMap();
        // If the database has no record for the code, _mapmeta becomes null: the Property checks
        // then return false, while the ActivityType and MapCode checks, including IsChallengerMap
        // further down, expect a record.
        this._mapmeta = Singleton<DaoManager>.Instance.Query(DBName.MapDB, _mapCode) as MapMeta;
        bool isKFMap = IsKFMap();
        if (preIsKFMap && !isKFMap)
        {
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ChangeSceneFromKFToNormal, null);
        }

        //当前地图的怪物ref静态ID
        _mapMonsterRefList.Clear();
        // Scans every MonsterRef record; the foreach casts each IMeta to MonsterRefMeta.
        List<IMeta> list = Singleton<DaoManager>.Instance.QueryAll(DBName.MonsterRefDB);
        foreach (MonsterRefMeta meta in list)
        {
            if (meta.MapId == _mapCode)
            {
                _mapMonsterRefList.Add(meta.Idx);
            }
        }
        Singleton<SkillDpsModel>.Instance.Stop();//战斗伤害统计
        // Emptied before OnBattleAreaChange so that GetFogTrigger searches the new scene rather
        // than reusing the old scene's triggers.
        _fogTriggerList.Clear();//雾遮罩列表

        //玩家很久回到战场，会出现区域状态变换，但是并没有进入战场，导致没有
        //设置出战场的默认区域状态。导致可以进战场后可以离线挂在出去一段时间。
        OnBattleAreaChange();

        // Panels are hidden only on entering a different challenger map; setting the same
        // challenger map again keeps both the UI and the challenger state, and any other map
        // clears ChallengerModel.
        if (IsChallengerMap() && clear)
        {
            // 防止再场景进入界面点X导致界面异常
            MonoSingleton<UIMgr>.Instance.HideAll(true, true, false);
        }
        else if (!IsChallengerMap())
        {
            Singleton<ChallengerModel>.Instance.Clear();
        }
    }

    public bool InCity()
    {
        // Like the ActivityType checks below, reads _mapmeta without a null check, so a record
        // must already be loaded.
        return _mapmeta.MainCity == 1;
    }

    public EnumSceneType GetSceneType()
    {
        return _mapmeta.ActivityType;
    }

    /// <summary>
    /// 普通地图（小世界BOSS,秘境都算普通地图）
    /// </summary>
    public bool IsNormalMap()
    {
        return _mapmeta.ActivityType == EnumSceneType.Normal;
    }

    /// <summary>
    /// 野外副本
    /// </summary>
    public bool IsDungeonMap()
    {
        return _mapmeta.ActivityType == EnumSceneType.Dungeon;
    }

    /// <summary>
    /// MVP新地图
    /// </summary>
    public bool IsMVPMap()
    {
        return _mapmeta.ActivityType == EnumSceneType.MVPMap;
    }

    /// <summary>
    /// 世界BOSS
    /// </summary>
    /// <returns></returns>
    public bool IsWorldBossMap()
    {
        return _mapmeta.ActivityType == EnumSceneType.WorldBoss;
    }

    /// <summary>
    /// 领土开荒地图
    /// </summary>
    public bool IsTerritoryKaiHuangMap()
    {
        return _mapmeta.ActivityType == EnumSceneType.TerritoryKaiHuang;
    }

    /// <summary>
    /// 领土战地图
    /// </summary>
    public bool IsTerritoryWarMap()
    {
        return _mapmeta.ActivityType == EnumSceneType.TerritoryWar;
    }

    /// <summary>
    /// 达到准备场景
    /// </summary>
    /// <returns></returns>
    public bool IsChallengerReadyMap()
    {
        // Compares the record's own MapCode with a fixed code instead of ActivityType.
        return _mapmeta.MapCode == "3502";
    }

    /// <summary>
    /// 达到竞技场
    /// </summary>
    public bool IsChallengerMap()
    {
        // A Challenger-type map counts here only when it is not the ready map, so
        // IsChallengerReadyMap and this check never both return true.
        return _mapmeta.ActivityType == EnumSceneType.Challenger && !IsChallengerReadyMap();
    }

    /// <summary>
    /// 冠军相关准备地图
    /// </summary>
    public bool IsChampionshipsPrepareMap()
    {
        if (_mapmeta == null) return false; // 进世界时，服务器时间到了而地图还没来（GameManager.Update 每秒经锦标赛模块问它）
        return _mapmeta.ActivityType == EnumSceneType.ChampionshipsPrepare;
    }

    /// <summary>
    /// 屠魔战场
    /// </summary>
    /// <returns></returns>
    public bool IsAbattoirMap()
    {
        return _mapmeta.ActivityType == EnumSceneType.Abattoir;
    }

    /// <summary>
    /// 当前地图是否是当前时装
    /// </summary>
    /// <returns></returns>
    public bool IsMaskModMap()
    {
        // Same result as IsChallengerMap.
        return IsChallengerMap();
    }

    /// <summary>
    /// 是否是公会地下城
    /// </summary>
    /// <returns></returns>
    public bool IsGuildDungeonMap()
    {
        return _mapmeta.MapCode == "5001";
    }

    /// <summary>
    /// 是否是碎片战場
    /// </summary>
    /// <returns></returns>
    public bool IsFragmentMap()
    {
        return _mapmeta.MapCode == "3500";
    }
    
    /// <summary>
    /// 是否是多人地图(自己同屏可见除自己外的切换外观玩家,需同步位移)
    /// </summary>
    /// <returns></returns>
    public bool IsMultiPlayerMap()
    {
        // IsMultiPlayer 1 answers here and 2 answers IsMultiPlayerExMap; any other value makes
        // both false.
        return _mapmeta.IsMultiPlayer == 1;
    }

    /// <summary>
    /// 是否是多人地图(自己同屏可见除自己外的切换外观玩家,不需同步位移)
    /// </summary>
    /// <returns></returns>
    public bool IsMultiPlayerExMap()
    {
        return _mapmeta.IsMultiPlayer == 2;
    }


    /// <summary>
    /// 是否是多人地图
    /// </summary>
    /// <returns></returns>
    public bool IsMultiPlayerPVEMap()
    {
        // True when any one of the three checks holds.
        return IsWorldBossMap() || IsGuildDungeonMap() || IsTerritoryKaiHuangMap();
    }

    /// <summary>
    /// 能否使用翅膀技能
    /// </summary>
    /// <returns></returns>
    public bool IsUseWingSkill()
    {
        if (_mapmeta == null) return false;
        // Only the presence of the key matters; the value stored under WINGSKILL is read by
        // FlyNavMeshHeight.
        return _mapmeta.Property.ContainsKey("WINGSKILL");
    }

    public bool IsUseSkillScheme4()
    {
        if (_mapmeta == null) return false;
        return _mapmeta.Property.ContainsKey("USESKILLSCHEME4");
    }

    /// <summary>
    /// 是否是跨服地图
    /// </summary>
    public bool IsKFMap()
    {
        if (_mapmeta == null) return false;
        return _mapmeta.Property.ContainsKey("ISKFMAP");
    }

    public bool IsAoKeLaMap()
    {
        if (_mapmeta == null)
            return false;
        return _mapmeta.Property.ContainsKey("PURIFYOKLA");
    }

    /// <summary>
    /// 是否是战场
    /// </summary>
    /// <returns></returns>
    public bool IsPVPMap()
    {
        if (_mapmeta == null) return false;
        return _mapmeta.Property.ContainsKey("PVP");
    }

    /// <summary>
    /// 是否是安全地图
    /// </summary>
    public bool IsSafeMap()
    {
        if (_mapmeta == null)
        {
            return false;
        }
        return _mapmeta.Property.ContainsKey("SAFE");
    }

    /// <summary>
    /// 是否是公会地图
    /// </summary>
    public bool IsGuildAsFriendMap()
    {
        if (_mapmeta == null)
        {
            return false;
        }
        return _mapmeta.Property.ContainsKey("GUILDFRIEND");
    }

    /// <summary>
    /// 获取衔接高度
    /// </summary>
    /// <returns></returns>
    public float FlyNavMeshHeight()
    {
        // The value is stored in ten-thousandths: "15000" gives 15000 * 0.0001 = 1.5. A missing
        // key leaves str null, TryParse fails and 0 is returned; non-integer text also gives 0.
        if (_mapmeta == null) return 0;
        string str;
        _mapmeta.Property.TryGetValue("WINGSKILL", out str);
        int intHeight;
        if (int.TryParse(str, out intHeight))
        {
            return intHeight * 0.0001f;
        }
        return 0;
    }

    /// <summary>
    /// 获取衔接高度
    /// </summary>
    /// <returns></returns>
    public float AutoBattleHeight()
    {
        // Same parsing and scaling as FlyNavMeshHeight, under the AutoBattle key.
        if (_mapmeta == null) return 0;
        string str;
        _mapmeta.Property.TryGetValue("AutoBattle", out str);
        int intHeight;
        if (int.TryParse(str, out intHeight))
        {
            return intHeight * 0.0001f;
        }
        return 0;
    }

    /// <summary>
    /// 复活方式0 普通地图 1 安全区复活
    /// </summary>
    public int ReliveMode()
    {
        // The RELIVEMODE value is returned as parsed, with no scaling; absent or non-integer text
        // gives 0.
        if (_mapmeta == null) return 0;
        string str;
        _mapmeta.Property.TryGetValue("RELIVEMODE", out str);
        int intHeight;
        if (int.TryParse(str, out intHeight))
        {
            return intHeight;
        }
        return 0;
    }

    /// <summary>
    /// 是否开启复活引导
    /// </summary>
    /// <returns></returns>
    public bool IsAutoRelive1()
    {
        if (_mapmeta == null) return false;
        return _mapmeta.Property.ContainsKey("AUTORELIVE1");
    }

    /// <summary>
    /// 第一次自动重生的时间
    /// </summary>
    public int AutoRelive1Time1()
    {
        // Reads the same AUTORELIVE1 key whose presence IsAutoRelive1 tests, parsed without
        // scaling; 0 when absent or not an integer.
        if (_mapmeta == null) return 0;
        string str;
        _mapmeta.Property.TryGetValue("AUTORELIVE1", out str);
        int intHeight;
        if (int.TryParse(str, out intHeight))
        {
            return intHeight;
        }
        return 0;
    }

    /// <summary>
    /// 是否开启完全免费复活
    /// </summary>
    /// <returns></returns>
    public bool IsAutoRelive2()
    {
        if (_mapmeta == null) return false;
        return _mapmeta.Property.ContainsKey("AUTORELIVE2");
    }

    /// <summary>
    /// 第二次自动重生的时间
    /// </summary>
    public int AutoRelive1Time2()
    {
        // Same as AutoRelive1Time1, for the AUTORELIVE2 key.
        if (_mapmeta == null) return 0;
        string str;
        _mapmeta.Property.TryGetValue("AUTORELIVE2", out str);
        int intHeight;
        if (int.TryParse(str, out intHeight))
        {
            return intHeight;
        }
        return 0;
    }

    /// <summary>
    /// 是否禁止骑乘
    /// </summary>
    /// <returns></returns>
    public bool IsNoRiding()
    {
        if (_mapmeta == null) return false;
        return _mapmeta.Property.ContainsKey("NORIDING");
    }

    /// <summary>
    /// 是否可以技能禁飞
    /// </summary>
    /// <returns></returns>
    public bool IsNoFlying()
    {
        if (_mapmeta == null) return false;
        return _mapmeta.Property.ContainsKey("NOFLYING");
    }

    public string GetWorldMapBgPath(string name)
    {
        return "UI/WorldMap/" + name + ".png";
    }

    public string GetWorldMapPath(string name, bool isSel = false)
    {
        if (isSel)
        {
            return "ui://Map/" + name + "_sel";
        }
        else
        {
            return "ui://Map/" + name;
        }
    }

    /// <summary>
    /// 是否在进入PvP地图cd中
    /// </summary>
    /// <returns></returns>
    public bool InEnterPvPMapCd(bool showTips = true)
    {
        // Example: leaving a PVP map at server time 1000 stores 1030; at 1010 cdtime is 20, so
        // this returns true and the tip shows 20; from 1030 on it returns false.
        int cdtime = _lastSendPvpEnterime - Singleton<TimeManager>.Instance.ServerTimeSecInt;
        bool result = cdtime > 0;
        if (cdtime > 0 && showTips)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("DungeonDetail_15", cdtime));
        }
        return result;
    }
    /// <summary>
    /// 离开战场之后的30秒内
    /// </summary>
    public void UpDataPvPMapCDTime()
    {
        // Set from the current time, so a later call restarts the 30 seconds rather than adding to
        // them.
        _lastSendPvpEnterime = Singleton<TimeManager>.Instance.ServerTimeSecInt + 30;
    }


    /// <summary>
    /// UI那边可以监听这个事件 更具目前的战场区域状态可以改变战场UI状态显示
    /// 由于前端有一个loading时间，首次登录的时候，默认值可能出发不了
    /// 先设置固定默认值
    /// </summary>
    private void OnBattleAreaChange(object obj=null)
    {
        // Skips scene "52" and every PVP map, leaving the fog unchanged there; elsewhere an
        // Attr_BattleAreaType of 3 enters the fog and any other value exits it.
        if (MonoSingleton<LoadSceneManager>.Instance.sceneId == "52") return;
        if (IsPVPMap()) return;
        var areaState = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_BattleAreaType);
        if ((int)areaState == 3)
        {
            EnterPvPArea();
        }
        else
        {
            ExitPvPArea();
        }
    }

    /// <summary>
    /// Sets only the entering fog and both speeds; the out colour and distances are filled from
    /// RenderSettings each time EnterPvPArea picks a trigger.
    /// </summary>
    private void InitPvPFog(Color inCol,int near_in = 15 , int far_in = 300, float speed_in = 0.01f)
    {
        _fogTrigger.enable_in = true;
        _fogTrigger.enable_out = true;
        _fogTrigger.color_in = inCol;
        _fogTrigger.near_in = near_in;
        _fogTrigger.far_in = far_in;
        _fogTrigger.speed_in = speed_in;
        _fogTrigger.speed_out = 0.01f;
    }

    /// <summary>
    /// 进入PVP各种噩梦区
    /// </summary>
    public void EnterPvPArea()
    {
        // Does nothing while a trigger is entered, and nothing when GetFogTrigger returns null,
        // which happens when scene triggers exist but there is no hero agent.
        if (_enterFog == null)
        {
            _enterFog = GetFogTrigger();
            if (_enterFog != null)
            {
                // The scene's current fog is copied onto the base trigger's out settings before
                // EnterFog, even when the chosen trigger is a scene trigger.
                _fogTrigger.color_out = RenderSettings.fogColor;
                _fogTrigger.near_out = RenderSettings.fogStartDistance;
                _fogTrigger.far_out = RenderSettings.fogEndDistance;
                _enterFog.EnterFog();
            }
        }
    }


    public void ExitPvPArea()
    {
        if (_enterFog != null)
        {
            _enterFog.ExitFog();
            // Cleared so the next EnterPvPArea picks the nearest trigger again.
            _enterFog = null;
        }
    }

    /// <summary>
    /// 获取最近的雾遮罩
    /// </summary>
    /// <returns></returns>
    public FogTrigger GetFogTrigger()
    {
        // Searched only when the list is empty; a scene without fogPvPArea leaves it empty, so
        // each call searches by name again. GameObject.Find only finds active objects.
        if (_fogTriggerList.Count == 0)
        {
            GameObject poolFogTroot = GameObject.Find("fogPvPArea");
            if (poolFogTroot != null)
            {
                FogTrigger[] arr = poolFogTroot.GetComponentsInChildren<FogTrigger>();
                for (int i = 0; i < arr.Length; i++)
                {
                    // Each found trigger's BoxCollider is switched off before it is cached.
                    arr[i].GetComponent<BoxCollider>().enabled = false;//把碰撞器全部关闭
                    _fogTriggerList.Add(arr[i]);
                }
            }
        }

        FogTrigger _fogTigger = null;
        if (_fogTriggerList.Count > 0)
        {
            //找出最近的
            float min = 0;
            float dis = 0;
            var heroAgent = MonoSingleton<CharManager>.Instance.GetHeroAgent();
            if (heroAgent != null)
            {
                for (int i = 0; i < _fogTriggerList.Count; i++)
                {
                    FogTrigger temp = _fogTriggerList[i];
                    // Squared distances keep the same order as real distances, so comparing them
                    // picks the nearest without a square root: triggers 3 and 4 units away give 9
                    // and 16, and the first is chosen.
                    dis = Singleton<ToolManager>.Instance.CalcDistanceSquare(
                        heroAgent.GetPos(),
                        temp.transform.position);
                    // Strictly smaller only, so on a tie the earlier trigger in the list is kept.
                    if (_fogTigger == null || min > dis)
                    {
                        _fogTigger = temp;
                        min = dis;
                    }
                }
            }
        }
        else
        {
            // The base trigger is used only when the scene supplied no triggers at all.
            _fogTigger = _fogTrigger;
        }

        return _fogTigger;
    }

    public bool CheckMapNoFollowCaptain(string mapCode)
    {
        // False both when the map has no record and when it has NOFOLLOWCAPTAIN; true only for a
        // known map without that key.
        MapMeta data = Singleton<DaoManager>.Instance.Query(DBName.MapDB, mapCode, false) as MapMeta;
        if (data == null || data.Property.ContainsKey("NOFOLLOWCAPTAIN"))
        {
            return false;
        }
        return true;
    }


    public List<WorldMapData> GetWorldMapMetas()
    {
        if (_seasonWorldMaps == null)
        {
            _seasonWorldMaps = new List<WorldMapData>();
            int seasonId = Singleton<SeasonModel>.Instance.GetCurSeason();
            List<IMeta> list = Singleton<DaoManager>.Instance.QueryAll(DBName.WorldMapDB);
            for (int i = 0; i < list.Count; i++)
            {
                WorldMapMeta meta = list[i] as WorldMapMeta;

                // Records from seasons after the current one are skipped.
                if (meta.SeasonId <= seasonId)
                {
                    bool isAdd = true;
                    // Looks for a group with the same SeasonGroupId; a group is created only when
                    // none matches, so each id has one group and each record joins exactly one.
                    for (int j = 0; j < _seasonWorldMaps.Count; j++)
                    {
                        if (_seasonWorldMaps[j].seasonGroupId == meta.SeasonGroupId)
                        {
                            _seasonWorldMaps[j].Add(meta);
                            isAdd = false;
                        }
                    }

                    if (isAdd)
                    {
                        WorldMapData data = new WorldMapData(meta.SeasonGroupId);
                        data.Add(meta);
                        _seasonWorldMaps.Add(data);
                    }
                }
            }

            //排序
            for (int i = 0; i < _seasonWorldMaps.Count; i++)
            {
                // Each group is ordered by its own Sort after all records are in.
                _seasonWorldMaps[i].Sort();
            }
        }

        return _seasonWorldMaps;
    }

    /// <summary>
    /// 获取地图的传送点
    /// </summary>
    public List<MapTransMeta> GetMapTransMeta(string mapCode)
    {
        List<MapTransMeta> list;
        if (GetMapTransDic().TryGetValue(mapCode, out list))
        {
            return list;
        }
        // An unknown source gets a new empty list that is not stored, so adding to it leaves the
        // cache unchanged; a known source returns the cached list itself.
        return new List<MapTransMeta>();
    }

    Dictionary<string, List<MapTransMeta>> GetMapTransDic()
    {
        if (_seasonMapTransMeta == null)
        {
            _seasonMapTransMeta = new Dictionary<string, List<MapTransMeta>>();
            int seasonId = Singleton<SeasonModel>.Instance.GetCurSeason();
            List<IMeta> list = Singleton<DaoManager>.Instance.QueryAll(DBName.MapTransDB);
            for (int i = 0; i < list.Count; i++)
            {
                MapTransMeta meta = list[i] as MapTransMeta;

                // Keeps a transfer only when its target map has a record from the current season
                // or earlier and its source code is not empty.
                MapMeta map = Singleton<DaoManager>.Instance.Query(DBName.MapDB, meta.TargetCode) as MapMeta;
                if (map != null && map.SeasonId <= seasonId && !string.IsNullOrEmpty(meta.SourceCode))
                {
                    List<MapTransMeta> targetList;
                    if (!_seasonMapTransMeta.TryGetValue(meta.SourceCode, out targetList))
                    {
                        targetList = new List<MapTransMeta>();
                        _seasonMapTransMeta.Add(meta.SourceCode, targetList);
                    }
                    targetList.Add(meta);
                }
            }
        }
        return _seasonMapTransMeta;
    }

    /// <summary>
    /// 当前地图是否开启翅膀技能
    /// </summary>
    /// <returns></returns>
    public bool IsWingFlySkillArea()
    {
        // Returns true for every map; _mapmeta is not read.
        return true;
    }

    public void EnqueuePointCom(string key, MapPointBaseCom basePointCom)
    {
        Queue<MapPointBaseCom> pointPool = _poinrPoolDict[key];
        if (_com == null)
        {
            _com = new GComponent();
            GRoot.inst.AddChild(_com);
            // Created once under GRoot and placed at (-100000, -100000), so pooled components stay
            // in the display tree but out of view.
            _com.SetXY(-100000, -100000);
            _com.gameObjectName = "_poolMapPointCom";
        }
        _com.AddChild(basePointCom);
        pointPool.Enqueue(basePointCom);
    }

    public T DequeuePointCom<T>(string key, string Url, GComponent parent) where T : MapPointBaseCom,new()
    {
        // Reuses the oldest queued component and creates one from Url only when the queue is
        // empty; either way it is added to parent. The "as T" cast gives null when the queued item
        // is not a T.
        Queue<MapPointBaseCom> pointPool = _poinrPoolDict[key];
        T basePointCom;
        if (pointPool.Count == 0)
        {
            basePointCom = (T)UIPackage.CreateObjectFromURL(Url).asCom;
        }
        else
        {
            basePointCom = pointPool.Dequeue() as T;
        }
        parent.AddChild(basePointCom);
        return basePointCom;
    }


    bool _isTerriMap;
    public bool IsTerriMap { get { return _isTerriMap; } }
    //检测是否拥有领土地图
    private void CheckTerriMap(object obj)
    {
        // Runs after each scene change: the flag is reset, then only the first current-season
        // territory whose MapCode matches is checked, and the flag is set and the tips panel shown
        // only when that territory has an OwnerId above 0.
        List<TerritoryMeta> metas = (Singleton<DaoManager>.Instance.GetDao(DBName.TerritoryDB) as TerritoryDao).QueryAllBySeason(Singleton<SeasonModel>.Instance.GetCurSeason());
        _isTerriMap = false;
        for (int i = 0; i < metas.Count; i++)
        {
            if (metas[i].MapCode == mapCode)
            {
                TerritoryInfo info = Singleton<TerritoryModel>.Instance.GetTerriInfoByTerriId(metas[i].TerritoryId);
                if (info != null && info.OwnerId > 0)
                {
                    MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.TipsTerriMapView,0,false,info);
                    _isTerriMap = true;
                }
                break;
            }
        }
    }
}

public class MapRangeData
{
    /// <summary>
    /// Points are kept as Quaternion values in the order Add appends them.
    /// </summary>
    public List<Quaternion> points = new List<Quaternion>();

    public void Add(Quaternion pos)
    {
        points.Add(pos);
    }
}

/// <summary>
/// Public fields only; Add appends to points and leaves the centre and range fields unchanged.
/// </summary>
public class MapServerRangeData
{
    public List<Vector3> points = new List<Vector3>();
    public Vector3 centrePoint;
    public int centreR;
    public int range;

    public void Add(Vector3 pos)
    {
        points.Add(pos);
    }
}
