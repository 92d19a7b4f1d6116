/*
 * Loads prefabs asynchronously into FairyGUI GGraph holders, keeping each holder's state in
 * holder.data as a UIPrefabData record. A second request for the same path reuses the instance or
 * joins the pending load. Other requests tear down the current instance and start a new load. A
 * request made while a load is still running is parked in the record's queue and started when that
 * load returns. Objects being removed are either recycled into GameObjectMgr under their path or
 * destroyed immediately when they are not to be cached.
 */
using System;
using FairyGUI;
using UnityEngine;
using static Constant;
public class UIPrefabManager : Singleton<UIPrefabManager>
{
    private class UIPrefabData
    {
        public string path;
        public Action<GameObject> func;
        /// <summary>
        /// When true, the object is destroyed on removal instead of being recycled under its path.
        /// </summary>
        public bool unCache;

        /// <summary>
        /// 是否正在加载（加载完毕立即设置为false）
        /// </summary>
        public bool isLoading;

        /// <summary>
        /// Set when a removal or replacement is requested during loading. The load callback then
        /// discards the result instead of showing it.
        /// </summary>
        public bool needDestroy;

        public Vector3 scale;

        /// <summary>
        /// The request that will run when the current load returns. A newer request overwrites it,
        /// so only the last one is started.
        /// </summary>
        public UIPrefabData queue;

        /// <summary>
        /// Becomes non-null only after a load succeeds and the object has been wrapped into the
        /// holder.
        /// </summary>
        public GoWrapper wrapper;
        public Vector3 pos;
    }
    
    public override void Dispose()
    {
    }

    public void ShowUIPrefab(GGraph holder, string path, Action<GameObject> func, bool forceUpdate, bool unCache, Vector3 scale, Vector3 pos = default)
    {
        if (holder == null || string.IsNullOrEmpty(path))
        {
            return;
        }

        UIPrefabData cur = null;
        if(holder.data!=null)
        {
            cur = (UIPrefabData)holder.data;
            // The same path without forceUpdate reuses the current instance unless it is flagged
            // for destroy. The callback runs here only if the instance is already loaded;
            // otherwise the pending load will call it.
            if(cur.path == path && !forceUpdate && !cur.needDestroy)
            {
                if(cur.wrapper!=null && func!=null)
                {
                    func.Invoke(cur.wrapper.wrapTarget);
                }
                else if(cur.isLoading)
                {
                    // During loading, extra callbacks are added to the delegate and all run once
                    // the object arrives. A callback given when there is neither a loaded instance
                    // nor a pending load is dropped.
                    cur.func += func;
                }
                return;
            }
            // On a holder that is still loading, this only sets needDestroy and leaves holder.data
            // in place.
            DestroyUIPrefab(holder, unCache);
        }

        UIPrefabData uiPrefabData = new UIPrefabData();
        uiPrefabData.path = path;
        uiPrefabData.func = func;
        uiPrefabData.unCache = unCache;
        uiPrefabData.isLoading = true;
        uiPrefabData.needDestroy = false;
        uiPrefabData.scale = scale;
        uiPrefabData.pos = pos;

        // The old record stays as holder.data, so the load callback sees needDestroy and then
        // starts the queued request.
        if(cur!=null && cur.isLoading)
        {
            cur.needDestroy = true;
            cur.queue = uiPrefabData;
            return;
        }
        holder.data = uiPrefabData;

        // The holder is passed as the callback parameter, so the callback reads whichever record
        // holder.data holds at completion.
        MonoSingleton<GameObjectMgr>.Instance.LoadGameObjectAsync(path, (res,param) =>
        {
            GGraph gGraph = (GGraph)param;
            if ( gGraph == null || gGraph.data == null)
            {
                gGraph.visible = false;
                DestroyGameObject(res);
                return;
            }

            if (res != null)
            {
                var data = (UIPrefabData)gGraph.data;

                // A flagged result is recycled or destroyed according to the record's unCache.
                // Then either holder.data is cleared, or the queued request is started on the
                // freed holder.
                if (data.needDestroy)
                {
                    if (data.unCache)
                    {
                        DestroyGameObject(res);
                    }
                    else
                    {
                        DestroyGameObject(res, data.path);
                    }
                    if (data.queue != null)
                    {
                        var queue = data.queue;
                        gGraph.data = null;
                        // holder.data is already null here, so the call skips the reuse check and
                        // loads straight away.
                        ShowUIPrefab(gGraph, queue.path, queue.func, true, queue.unCache, queue.scale, queue.pos);
                    }
                    else
                        gGraph.data = null;
                }
                else
                {
                    res.transform.localScale = data.scale;
                    res.transform.localPosition = pos;
                    data.wrapper = new GoWrapper(res);
                    gGraph.visible = true;
                    gGraph.SetNativeObject(data.wrapper);

                    // isLoading is cleared before the callback runs, so a ShowUIPrefab call made
                    // from inside the callback sees a finished instance.
                    data.isLoading = false;
                    if (null != data.func)
                    {
                        data.func(res);
                    }
                }
            }
        },holder);
    }

    public void DestroyUIPrefab(GGraph holder, bool unCache = false)
    {
        if (holder != null && holder.data != null)
        {
            var data = (UIPrefabData)holder.data;
            
            // A pending load cannot be cancelled, so it is only flagged, and the load callback
            // does the cleanup.
            if (data.isLoading)
            {
                data.needDestroy = true;
                return;
            }
            // Without a wrapper, holder.data is kept and the holder is only hidden.
            if (data.wrapper != null)
            {
                var res = data.wrapper.wrapTarget;
                if (res != null)
                {
                    data.wrapper.wrapTarget = null;
                    // Either the caller's unCache or the record's own flag causes immediate
                    // destruction instead of recycling.
                    if (unCache || data.unCache)
                    {
                        DestroyGameObject(res);
                    }
                    else
                    {
                        DestroyGameObject(res, data.path);
                    }
                }
                data.wrapper.Dispose();
                holder.SetNativeObject(null);
                holder.data = null;
            }
            holder.visible = false;
        }
    }

    private void DestroyGameObject(GameObject obj, string path = "")
    {
        if (obj != null)
        {
            // An empty path destroys the object immediately; a non-empty path returns it to
            // GameObjectMgr under that key.
            if (!string.IsNullOrEmpty(path))
            {
                MonoSingleton<GameObjectMgr>.Instance.RecycleGameObject(obj, path);
            }
            else
            {
                GameObject.DestroyImmediate(obj);
            }
        }
    }
}
