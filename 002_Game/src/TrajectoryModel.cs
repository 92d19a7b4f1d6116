/*
 * Handles wing flight routes. At Init it indexes every route in WingFlyRouteDB by the map id of
 * its start point and creates a SceneObjRoot object that survives scene loads.
 * GetMapTrajectoryMeta lists a map's routes, and CheckTrajectoryPoint tests whether a route's
 * middle points lie on the current map. TryPlayTrajectory checks cooldown, hero state, the
 * equipped wing, skill points and attributes, and stops the hero's movement when all pass.
 * PlayTrajectory and Clear only record or reset the id of the route being played.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TrajectoryModel : Singleton<TrajectoryModel>
{
    /// <summary>
    /// Maps a map id to its route ids in table order; only InitMapTra fills it.
    /// </summary>
    private Dictionary<int, List<int>> _dicMapTra = new Dictionary<int, List<int>>();
    private int _curPlayTrajectory;
    private Transform _tfSceneObjRoot;

    public int curPlayTrajectory
    {
        get
        {
            return _curPlayTrajectory;
        }
    }

    public Transform tfSceneObjRoot
    {
        get
        {
            return _tfSceneObjRoot;
        }
    }

    public override void Init()
    {
        InitMapTra();
        // The root is created once and kept across scene loads, so a repeated Init reuses it.
        if (_tfSceneObjRoot == null)
        {
            var go = new GameObject("SceneObjRoot");
            UnityEngine.Object.DontDestroyOnLoad(go);
            _tfSceneObjRoot = go.transform;
        }
    }

    public void InitMapTra()
    {
        var tarList = Singleton<DaoManager>.Instance.QueryAll(DBName.WingFlyRouteDB);
        for (int i = 0; i < tarList.Count; i++)
        {
            var wingFlyRouteMeta = tarList[i] as WingFlyRouteMeta;
            var wingFlyPointMeta = GetWingFlyPointMeta(wingFlyRouteMeta.StartPoint);
            // Routes whose start point has no WingFlyPointDB row are left out of the index.
            if (wingFlyPointMeta != null)
            {
                if (_dicMapTra.ContainsKey(wingFlyPointMeta.MapID))
                {
                    _dicMapTra[wingFlyPointMeta.MapID].Add(wingFlyRouteMeta.FlyRouteID);
                }
                else
                {
                    _dicMapTra.Add(wingFlyPointMeta.MapID, new List<int>() { { wingFlyRouteMeta.FlyRouteID } });
                }
            }
        }
    }

    public bool CheckTrajectoryPoint(int traId)
    {
        bool canPlay = true;
        var metadata = GetTrajectoryMeta(traId);
        if (metadata == null)
        {
            canPlay = false;
        }
        else
        {
            // mapCode must parse as an integer, or this throws.
            int curMapId = int.Parse(Singleton<MapModel>.Instance.mapCode);
            for (int i = 0; i < metadata.MiddlePoint.Count; i++)
            {
                int mid = metadata.MiddlePoint[i];
                var flyP = GetWingFlyPointMeta(mid);
                // Every middle point must exist and lie on the current map. An empty MiddlePoint
                // list passes, and an unknown route returns false.
                if (flyP == null || flyP.MapID != curMapId)
                {
                    canPlay = false;
                    break;
                }
            }
        }
        return canPlay;
    }

    public WingFlyRouteMeta GetTrajectoryMeta(int traId)
    {
        return Singleton<DaoManager>.Instance.Query(DBName.WingFlyRouteDB, traId) as WingFlyRouteMeta;
    }

    public WingFlyPointMeta GetWingFlyPointMeta(int pointId)
    {
        return Singleton<DaoManager>.Instance.Query(DBName.WingFlyPointDB, pointId) as WingFlyPointMeta;
    }

    public List<WingFlyRouteMeta> GetMapTrajectoryMeta(string mapCode)
    {
        int mapCodeInt = int.Parse(mapCode);
        List<WingFlyRouteMeta> list = new List<WingFlyRouteMeta>();
        List<int> traIds;
        // An unknown map gives an empty list; each route id is queried again for its config.
        if (_dicMapTra.TryGetValue(mapCodeInt, out traIds))
        {
            for (int i = 0; i < traIds.Count; i++)
            {
                int traId = traIds[i];
                var metadata = Singleton<DaoManager>.Instance.Query(DBName.WingFlyRouteDB, traId) as WingFlyRouteMeta;
                list.Add(metadata);
            }
        }
        return list;
    }

    public bool TryPlayTrajectory(int id = 0, WingFlyRouteMeta meta = null, bool showTips = true)
    {
        // Needs an id or a meta. When meta is given it is used for the checks; otherwise the route
        // is looked up by id.
        if (meta == null && id == 0)
        {
            return false;
        }
        var metadata = meta == null ? GetTrajectoryMeta(id) : meta;
        if (id == 0)
        {
            id = metadata.FlyRouteID;
        }
        // Cooldown is read by id; when only meta is passed, id is taken from meta.
        if (Singleton<HeroModel>.Instance.GetTrajectoryCDTime(id) > Singleton<TimeManager>.Instance.ServerTimeSecInt)
        {
            if (showTips)
            {
                // The tip shows the cooldown left in seconds: a cooldown time of 1060 at server
                // time 1000 formats 60.
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("WingText_57", (Singleton<HeroModel>.Instance.GetTrajectoryCDTime(id) - Singleton<TimeManager>.Instance.ServerTimeSecInt)));
            }
            return false;
        }
        // The checks run in a fixed order and return at the first failure, so at most one tip
        // appears per call.
        var mainHero = MonoSingleton<CharManager>.Instance.GetHeroAgent();
        var comHero = mainHero.GetComponent<ComHero>();
        if (comHero.IsDeadOrDeadState())
        {
            if (showTips)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("WingText_51");
            }
            return false;
        }
        if (comHero.onTransfiguration)
        {
            if (showTips)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("WingText_52");
            }
            return false;
        }
        if (Singleton<WingModel>.Instance.GetCurEquipedWingId() == 0)
        {
            if (showTips)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("WingText_60");
            }
            return false;
        }
        // Jump and no-move debuff failures show no tip even with showTips set; they only log in
        // the editor.
        if (mainHero.GetComponent<ComJump>().isEnable)
        {
            if (Application.isEditor) Logger.LogDebugColor("跳跃时,不能开启轨迹动画", "#00ffff");
            return false;
        }
        if (mainHero.GetComponent<ComTrajectory>().isEnable)
        {
            if (showTips)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("WingText_53");
            }
            return false;
        }
        if (mainHero.GetComponent<ComSkill>().isEnable)
        {
            if (showTips)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("WingText_54");
            }
            return false;
        }

        var comBuff = mainHero.GetComponent<ComBuff>(false);
        if (comBuff != null && comBuff.IsInState(EnumBuffState.BUFF_NOMOVE))
        {
            if (Application.isEditor) Logger.LogDebugColor("debuff限制,不能开启轨迹动画", "#00ffff");
            return false;
        }
        if (metadata.NeedSkillPoint > Singleton<WingModel>.Instance.GetTotalSkillPoint())
        {
            if (showTips)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("WingText_55");
            }
            return false;
        }
        for (int i = 0; i < metadata.NeedAttr.Count; i++)
        {
            var attr = metadata.NeedAttr[i];
            // Each NeedAttr entry names a hero property by id, and the route fails if any one of
            // them is below its required value.
            if (Singleton<HeroModel>.Instance.GetIntProp((PropCode)attr.id) < attr.value)
            {
                if (showTips)
                {
                    Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("WingText_56");
                }

                return false;
            }
        }
        // Success stops the hero's movement but does not record the route; PlayTrajectory does
        // that.
        mainHero.GetComponent<ComMove>().StopMove();
        return true;
    }

    public void PlayTrajectory(int id)
    {
        _curPlayTrajectory = id;
    }

    public void Clear()
    {
        _curPlayTrajectory = 0;
    }

    public override void Dispose()
    {
    }
}
