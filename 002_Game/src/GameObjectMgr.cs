/*
 * Pools instantiated copies of prefabs by resource path: LoadGameObjectAsync starts one async
 * prefab load per path, and a coroutine per request hands back either a pooled copy or a fresh
 * Instantiate of the loaded template. Callers return objects with RecycleGameObject, which resets
 * them and parks them inactive under a persistent cache root. Each path has an ObjectInfo in
 * _dictObjectInfo holding the template, its original name/scale/rotation and the pool, and
 * in-flight requests sit in _listLoadInfo until their callback runs. CleanUp destroys every pooled
 * copy and drops all paths not flagged unClear.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// GameObject管理器
/// </summary>
public class GameObjectMgr : MonoSingleton<GameObjectMgr> {
    /// <summary>
    /// Per-path record. loaded means the async load has been started, not that go is set; instances
    /// holds inactive recycled copies ready for reuse.
    /// </summary>
    class ObjectInfo {
        public string path { get; }
        public bool unClear { get; set; }

        public string name { get; set; }
        public Vector3 scale { get; set; }
        public Quaternion rotation { get; set; }

        public GameObject go { get; set; }
        public bool loaded { get; set; }

        public List<GameObject> instances { get; }

        public ObjectInfo(string path, bool unClear = false) {
            this.path = path;
            this.unClear = unClear;
            this.instances = new List<GameObject>();
            this.loaded = false;
        }
    }

    /// <summary>
    /// One pending request; func is the caller's callback, and info is passed back to it unchanged.
    /// </summary>
    class LoadInfo {
        public ObjectInfo objInfo { get; }
        public Action<GameObject, object> func { get; private set; }
        public object info { get; }

        public LoadInfo(ObjectInfo objInfo, Action<GameObject, object> func, object info) {
            this.objInfo = objInfo;
            this.func = func;
            this.info = info;
        }

        /// <summary>
        /// Clearing func makes GetFromCache recycle the object instead of handing it to a caller
        /// that was torn down; requests for unClear paths keep their callback.
        /// </summary>
        public void CleanUp() {
            if (!objInfo.unClear) {
                func = null;
            }
        }
    }

    private GameObject _goCacheRoot;
    public Transform CacheRootTransform {
        get {
            return _goCacheRoot.transform;
        }
    }

    /// <summary>
    /// The cache root survives scene loads, so pooled objects parented under it are not destroyed
    /// by a scene change.
    /// </summary>
    void Awake() {
        _goCacheRoot = new GameObject("goCacheRoot");
        GameObject.DontDestroyOnLoad(_goCacheRoot);
    }


    Dictionary<string, ObjectInfo> _dictObjectInfo = new Dictionary<string, ObjectInfo>();
    List<LoadInfo> _listLoadInfo = new List<LoadInfo>();
    /// <summary>
    /// 异步加载游戏物体
    /// </summary>
    /// <param name="path">资源路径</param>
    /// <param name="func">回调函数</param>
    /// <param name="info">返回信息</param>
    /// <param name="unClear">是否缓存对象 CleanUp()时保留</param>
    public void LoadGameObjectAsync(string path, Action<GameObject, object> func, object info = null, bool unClear = false) {
        ObjectInfo objInfo;
        // A repeat call can only raise unClear to true here; lowering it takes
        // SetGameObjectUnClear.
        if (!_dictObjectInfo.TryGetValue(path, out objInfo)) {
            objInfo = new ObjectInfo(path, unClear);
            _dictObjectInfo.Add(path, objInfo);
        }
        else if (unClear) {
            objInfo.unClear = unClear;
        }
        LoadGameObjectAsyncByObjInfo(objInfo);

        StartCoroutine(GetFromCache(new LoadInfo(objInfo, func, info)));
    }

    /// <summary>
    /// Setting loaded before the callback fires ensures repeated requests for the same path start
    /// only one load. If the load returns null, go stays null, so requests waiting in GetFromCache
    /// keep waiting.
    /// </summary>
    void LoadGameObjectAsyncByObjInfo(ObjectInfo objInfo) {
        if (objInfo.loaded) return;
        objInfo.loaded = true;
        ResourcesManager.Instance.LoadAsync(objInfo.path, delegate (GameObject go) {
            if (go != null) {
                objInfo.go = go;
                objInfo.name = go.name;
                objInfo.scale = go.transform.localScale;
                objInfo.rotation = go.transform.rotation;
            }
            else {
                Logger.LogError(string.Format("Can not found prefab:{0}", objInfo.path));
            }
        });
    }

    /// <summary>
    /// 先到缓存中获取
    /// </summary>
    IEnumerator GetFromCache(LoadInfo loadInfo) {
        // Registered so CleanUp can reach this request's callback while the coroutine is still
        // waiting.
        _listLoadInfo.Add(loadInfo);

        GameObject go;
        // 先到缓存中获取
        if (loadInfo.objInfo.instances.Count > 0) {
            go = loadInfo.objInfo.instances[0];
            loadInfo.objInfo.instances.RemoveAt(0);
            yield return null;
            go.SetActive(true);
        }
        else {
            yield return new WaitUntil(()=>{ return loadInfo.objInfo.go != null;});
            go = Instantiate(loadInfo.objInfo.go);
        }

        // func is null when CleanUp cleared it during the wait, so the object goes back to the
        // pool rather than being lost.
        if (loadInfo.func != null) {
            loadInfo.func(go, loadInfo.info);
        }
        else {
            RecycleGameObject(go, loadInfo.objInfo.path);
        }
        _listLoadInfo.Remove(loadInfo);
    }


    /// <summary>
    /// 预加载游戏对象
    /// </summary>
    public void PreloadGameObject(string path, int count, bool unClear = false, Action func = null) {
        // The first copy comes through the normal request and is pooled; the rest are instantiated
        // straight from the template, e.g. count 3 gives 1 + 2 = 3 pooled copies, and count 1 or
        // less gives one.
        LoadGameObjectAsync(path, delegate (GameObject go, object _path) {
            RecycleGameObject(go, path);

            ObjectInfo objInfo;
            if (_dictObjectInfo.TryGetValue(path, out objInfo)) {
                if (objInfo.go != null) {
                    for (int i = 1; i < count; i++) {
                        GameObject extraGo = Instantiate<GameObject>(objInfo.go);
                        RecycleGameObject(extraGo, path);
                    }
                }
            }
            if (func != null) {
                func();
            }
        }, null, unClear);
    }

    /// <summary>
    /// 设置对象是否为不可清理
    /// 预加载的对象，可以调用该函数设置预加载的为常驻对象
    /// </summary>
    public void SetGameObjectUnClear(string path, bool unClear) {
        // An entry made here has loaded false and no load started; CleanUp removes such entries
        // even when unClear is true.
        ObjectInfo objInfo;
        if (!_dictObjectInfo.TryGetValue(path, out objInfo)) {
            objInfo = new ObjectInfo(path, unClear);
            _dictObjectInfo.Add(path, objInfo);
        }
        else {
            objInfo.unClear = unClear;
        }
    }

    /// <summary>
    /// 重置游戏对象
    /// </summary>
    void ResetGameObject(ObjectInfo objInfo, GameObject go) {
        // Restores the name, scale and rotation captured from the prefab so a reused copy starts
        // like a fresh instance.
        go.transform.parent = _goCacheRoot.transform;

        go.name = objInfo.name;
        go.transform.localScale = objInfo.scale;
        go.transform.rotation = objInfo.rotation;

        go.SetActive(false);
    }
    /// <summary>
    /// 回收游戏物体
    /// </summary>
    /// <param name="go">游戏物体</param>
    public void RecycleGameObject(GameObject go, string path) {
        if (go == null) {
            Logger.LogError(string.Format("RecycleGameObject gameobject is null"));
            return;
        }

        if (string.IsNullOrEmpty(path)) {
            GameObject.DestroyImmediate(go);
            Logger.LogError(string.Format("RecycleGameObject path is null"));
            return;
        }

        ObjectInfo objInfo;
        // Objects for unknown paths, including paths already removed by CleanUp, are destroyed
        // rather than pooled.
        if (!_dictObjectInfo.TryGetValue(path, out objInfo)) {
            GameObject.DestroyImmediate(go);
        }
        else {
            ResetGameObject(objInfo, go);
            objInfo.instances.Add(go);
        }
    }
    
    /// <summary>
    /// 清理
    /// </summary>
    public void CleanUp() {
        // Done first so requests still waiting recycle their objects instead of delivering them
        // after the cleanup.
        for (int i = 0, iMax = _listLoadInfo.Count; i < iMax; i++) {
            _listLoadInfo[i].CleanUp();
        }

        List<ObjectInfo> staleInfos = new List<ObjectInfo>();

        foreach (var item in _dictObjectInfo) {
            if (item.Value.loaded) {
                // Pooled copies are destroyed for every path; only the template of an unClear
                // entry survives, keeping loaded true so later requests skip reloading.
                for (int i = 0; i < item.Value.instances.Count; i++) {
                    GameObject.DestroyImmediate(item.Value.instances[i]);
                }
                item.Value.instances.Clear();

                if (!item.Value.unClear) {
                    item.Value.loaded = false;
                }
            }
            if (!item.Value.loaded) {
                staleInfos.Add(item.Value);
            }
        }
        // Removal is deferred to a second pass because removing from the dictionary while
        // enumerating it throws.
        foreach (ObjectInfo objInfo in staleInfos) {
            _dictObjectInfo.Remove(objInfo.path);
        }
    }
    /// <summary>
    /// 释放资源
    /// </summary>
    public override void Dispose() {
    }
}
