/*
 * Spreads model creation over time by letting only one map entity load at a time, choosing the
 * next by a fixed type priority. AddChar queues entities per ObjType, and the hero gets its own
 * bucket. LoadByPriority picks the first visible entity from the highest-priority non-empty bucket
 * and creates its model. A one-second FairyGUI timer retries when nothing is loading. The loading
 * slot is freed only by RemoveChar on the loading entity or by Clear, so the next load waits for
 * one of those.
 */
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;

public class LoadCharManager:MonoSingleton<LoadCharManager>
{
    /// <summary>
    /// Buckets are scanned in this order. Entities of an ObjType not listed here are queued but
    /// never loaded.
    /// </summary>
    private static readonly List<ObjType> _charPriority = new List<ObjType>() { ObjType.MapTrans, ObjType.Hero,ObjType.Obstacle, ObjType.SceneEffect,ObjType.Monster,ObjType.Pet,ObjType.Item,ObjType.NPC,ObjType.Player,ObjType.Trajectory,ObjType.TrajectoryLanding};
    private Dictionary<ObjType, List<Entity>> _dictLoadCharInfo = new Dictionary<ObjType, List<Entity>>();
    private Entity _loadingEntity = null;

    protected override void Init()
    {
        // Repeats every second without end (-1), so entities skipped for being hidden are retried
        // later.
        Timers.inst.Add(1f, -1, OnUpdate);
    }

    void OnUpdate(object param)
    {
        if (_loadingEntity == null)
            LoadByPriority();
    }

    public void Clear()
    {
        _dictLoadCharInfo.Clear();
        _loadingEntity = null;
    }

    public void AddChar(Entity agent)
    {
        // Only map entities are tracked; AddChar and RemoveChar both ignore other entity types.
        if (agent.type != EnumEntityType.Map)
            return;
        if (_loadingEntity == agent)
            return;
        ObjType objType = agent.objType;
        // The hero is bucketed as ObjType.Hero whatever its objType, which gives it second
        // priority.
        if (agent.isHero)
        {
            objType = ObjType.Hero;
        }
        if (_dictLoadCharInfo.ContainsKey(objType))
        {
            var charEntities = _dictLoadCharInfo[objType];
            if (!charEntities.Contains(agent))
            {
                charEntities.Add(agent);
            }
        }
        else
        {
            var charEntities = new List<Entity>() { agent };
            _dictLoadCharInfo.Add(objType, charEntities);
        }
        if (_loadingEntity == null)
            LoadByPriority();
    }

    public void RemoveChar(Entity agent)
    {
        if (agent.type != EnumEntityType.Map)
            return;
        if (_loadingEntity == agent)
        {
            // Removing the loading entity frees the slot and starts the next load at once. That
            // entity is not in any bucket, having been taken out when it was chosen.
            _loadingEntity = null;
            LoadByPriority();
            return;
        }
        ObjType objType = agent.objType;
        if (agent.isHero)
        {
            objType = ObjType.Hero;
        }
        if (_dictLoadCharInfo.ContainsKey(objType))
        {
            var charEntities = _dictLoadCharInfo[objType];
            charEntities.Remove(agent);
            if (charEntities.Count == 0)
            {
                _dictLoadCharInfo.Remove(objType);
            }
        }
    }

    void LoadByPriority()
    {
        for (int i = 0, length = _charPriority.Count; i < length; i++)
        {
            if (_dictLoadCharInfo.ContainsKey(_charPriority[i]))
            {
                var charEntities = _dictLoadCharInfo[_charPriority[i]];
                int index = 0;
                for (; index < charEntities.Count; index++)
                {
                    // Entities for which IsHideExceptLoad is true are skipped but stay queued.
                    if (!charEntities[index].IsHideExceptLoad())
                    {
                        _loadingEntity = charEntities[index];
                        break;
                    }
                }
                if (_loadingEntity != null)
                {
                    // An emptied bucket is removed, so ContainsKey is false for types with nothing
                    // queued.
                    if (charEntities.Count == 1)
                    {
                        _dictLoadCharInfo.Remove(_charPriority[i]);
                    }
                    else
                    {
                        charEntities.RemoveAt(index);
                    }
                    Load(_loadingEntity);
                    return;
                }
            }
        }
    }

    void Load(Entity agent)
    {
        // Dispatches on the entity's own objType, not its bucket, so the hero is loaded by
        // whichever branch matches its objType.
        if (agent.objType == ObjType.MapTrans)
        {
            agent.GetComponent<ComMapTrans>().CreateModel();
        }else if (agent.objType == ObjType.Trajectory)
        {
            agent.GetComponent<ComMapTrajectory>().CreateModel();
        }
        else if (agent.objType == ObjType.TrajectoryLanding)
        {
            agent.GetComponent<ComMapTrajectoryLanding>().CreateModel();
        }
        else if (agent.objType == ObjType.Obstacle)
        {
            agent.GetComponent<ComMapObstacle>().CreateModel();
        }
        else
        {
            agent.GetComponent<ComChar>().CreateModel();
        }
    }
}
