/*
 * Loads RuntimeAnimatorController assets asynchronously through ResourcesManager and caches them
 * in static tables: player controllers keyed by EnumJob, riding and wing controllers keyed by
 * name, and one shared NPC template. Every loader follows the same pattern. The first request for
 * a key creates a RacInfo entry, queues its callback and starts the load. Requests made while that
 * load is pending only add their callbacks. When the asset arrives, all queued callbacks receive
 * it, and later requests are answered at once from the cache.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AnimatorControllerManager
{
    public static void LoadAnimatorController(EnumJob job, Action<RuntimeAnimatorController> callback)
    {
        // A present key means the load has either finished (rac set) or is still pending (rac
        // null); a pending load makes the caller wait in the queue.
        if (_dictRacPlayer.ContainsKey(job))
        {
            if (_dictRacPlayer[job].rac != null)
            {
                if (callback != null)
                    callback(_dictRacPlayer[job].rac);
            }
            else
            {              
                _dictRacPlayer[job].listRacCallback.Add(callback);
            }
        }
        else
        {
            // The entry is registered before the load starts, so a second request arriving before
            // the asset does joins this queue instead of starting another load.
            RacInfo racInfo = new RacInfo();
            racInfo.listRacCallback.Add(callback);
            _dictRacPlayer.Add(job, racInfo);

            string path;
            // A job listed in Constant.TransfigurationControllerPath loads from that path; any
            // other job loads from AnimCtrl/Player/{job name}.controller.
            var hasOverride = Constant.TransfigurationControllerPath.TryGetValue(job, out var overridePath);
            if (hasOverride)
            {
                path = overridePath;
            }
            else
            {
                path = string.Format("AnimCtrl/Player/{0}.controller", job.ToString());
            }

            MonoSingleton<ResourcesManager>.Instance.LoadAsync<RuntimeAnimatorController>(path, (rac) =>
            {           
                if (rac == null)
                {
                    Logger.LogError("加载失败:"+path);
                    return;
                }
                _dictRacPlayer[job].rac = rac;
                // Queued callbacks may be null, hence the null-conditional invoke, matching the
                // null check on the immediate branch.
                for (int i = 0, imax = _dictRacPlayer[job].listRacCallback.Count; i < imax; ++i)
                {
                    _dictRacPlayer[job].listRacCallback[i]?.Invoke(_dictRacPlayer[job].rac);
                }
                // Clearing leaves the entry holding only rac, so each later request for this job
                // takes the immediate branch.
                _dictRacPlayer[job].listRacCallback.Clear();
            });
        }
    }
    
    public static void LoadRidingAnimatorController(string name, Action<RuntimeAnimatorController> callback)
    {
        // Same cache-or-queue logic as the player loader, keyed by name with no path override.
        if (_dictRacRiding.ContainsKey(name))
        {
            if (_dictRacRiding[name].rac != null)
            {
                if (callback != null)
                    callback(_dictRacRiding[name].rac);
            }
            else
            {
                _dictRacRiding[name].listRacCallback.Add(callback);
            }
        }
        else
        {
            RacInfo racInfo = new RacInfo();
            racInfo.listRacCallback.Add(callback);
            _dictRacRiding.Add(name, racInfo);
            
            // For example, the name Horse resolves to AnimCtrl/Riding/Horse.controller.
            var path = string.Format("AnimCtrl/Riding/{0}.controller", name);
            MonoSingleton<ResourcesManager>.Instance.LoadAsync<RuntimeAnimatorController>(path, (rac) =>
            {
                if (rac == null)
                {
                    Logger.LogError("加载失败:"+path);
                    return;
                }
                _dictRacRiding[name].rac = rac;
                for (int i = 0, imax = _dictRacRiding[name].listRacCallback.Count; i < imax; ++i)
                {
                    _dictRacRiding[name].listRacCallback[i]?.Invoke(_dictRacRiding[name].rac);
                }
                _dictRacRiding[name].listRacCallback.Clear();
            });
        }
        
    }
    
    public static void LoadWingAnimatorController(string name, Action<RuntimeAnimatorController> callback)
    {
        // Same cache-or-queue logic as the riding loader, reading from the wing folder and its own
        // table.
        if (_dictRacWing.ContainsKey(name))
        {
            if (_dictRacWing[name].rac != null)
            {
                if (callback != null)
                    callback(_dictRacWing[name].rac);
            }
            else
            {
                _dictRacWing[name].listRacCallback.Add(callback);  
            }
        }
        else
        {
            RacInfo racInfo = new RacInfo();
            racInfo.listRacCallback.Add(callback);
            _dictRacWing.Add(name, racInfo);
            
            // The wing table is separate from the riding table, so the same name can be cached
            // once in each.
            var path = string.Format("AnimCtrl/Wing/{0}.controller", name);
            MonoSingleton<ResourcesManager>.Instance.LoadAsync<RuntimeAnimatorController>(path, (rac) =>
            {
                if (rac == null)
                {
                    Logger.LogError("加载失败:"+path);
                    return;
                }
                _dictRacWing[name].rac = rac;
                for (int i = 0, imax = _dictRacWing[name].listRacCallback.Count; i < imax; ++i)
                {
                    _dictRacWing[name].listRacCallback[i]?.Invoke(_dictRacWing[name].rac);
                }
                _dictRacWing[name].listRacCallback.Clear();
            });
        }
    }

    public static void LoadNpcAnimatorController(Action<RuntimeAnimatorController> callback)
    {
        // The NPC template has no key; a non-null _racNPC plays the role of ContainsKey, so all
        // NPC requests share one load.
        if (_racNPC != null)
        {
            if (_racNPC.rac != null)
            {
                if (callback != null)
                    callback(_racNPC.rac);
            }
            else
            {
                _racNPC.listRacCallback.Add(callback);
            }
        }
        else
        {
            // The collection initializer adds the first callback to the list RacInfo already
            // creates.
            _racNPC = new RacInfo(){listRacCallback = {callback}};
            
            var path = "AnimCtrl/NPC/Template.controller";
            MonoSingleton<ResourcesManager>.Instance.LoadAsync<RuntimeAnimatorController>(path, (rac) =>
            {
                if (rac == null)
                {
                    Logger.LogError("加载失败:"+path);
                    return;
                }
                _racNPC.rac = rac;
                for (int i = 0, imax = _racNPC.listRacCallback.Count; i < imax; ++i)
                {
                    _racNPC.listRacCallback[i]?.Invoke(_racNPC.rac);
                }
                _racNPC.listRacCallback.Clear();
            });
        }
    }

    /// <summary>
    /// Cache state for one asset: rac stays null until the load succeeds, and listRacCallback holds
    /// the requests waiting for it.
    /// </summary>
    private class RacInfo
    {
        public RuntimeAnimatorController rac;
        public List<Action<RuntimeAnimatorController>> listRacCallback = new List<Action<RuntimeAnimatorController>>();                
    }

    /// <summary>
    /// Nothing in this class removes entries, so a controller, once loaded, stays cached for all
    /// later calls.
    /// </summary>
    private static Dictionary<EnumJob, RacInfo> _dictRacPlayer = new Dictionary<EnumJob, RacInfo>();
    private static Dictionary<string, RacInfo> _dictRacRiding = new Dictionary<string, RacInfo>();
    private static Dictionary<string, RacInfo> _dictRacWing = new Dictionary<string, RacInfo>();
    private static RacInfo _racNPC = null;
}
