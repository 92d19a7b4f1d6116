/*
 * Switches the game between maps. SwitchScene looks up the target map record. If the new map
 * shares the current scene's ResCode, it only clears and respawns map objects: transfer points,
 * flight markers and obstacles. Otherwise it clears caches, shows the loading view and runs
 * CoSwitchScene. That coroutine unloads assets, loads the Unity scene from a local file in the
 * editor or through an asset bundle, then sets up the camera, navmesh obstacles, lights, shadows,
 * effects and music before running callbacks. A request for a different resource that arrives
 * mid-load is parked in _tempSceneId and _tempSwitchSceneCallback and replayed when the coroutine
 * ends.
 */
using System.Collections;
using System.Collections.Generic;
using GameFramework;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;

/// <summary>
/// 场景加载管理器
/// </summary>
public class LoadSceneManager : MonoSingleton<LoadSceneManager>
{
    /// <summary>
    /// True from the start of a full scene load until just before OnSceneChangeFinish is broadcast
    /// in CoSwitchScene; the public setter lets outside code change it as well.
    /// </summary>
    private bool _isLoading;
    /// <summary>
    /// Map record of the current or currently loading scene; its ResCode decides whether a switch
    /// needs a full scene load.
    /// </summary>
    private MapMeta _meta;
    /// <summary>
    /// Run by CoSwitchScene after a full load; replaced by a same-resource switch during loading,
    /// and set to null when a different map is parked.
    /// </summary>
    private System.Action _switchSceneCallback;
    /// <summary>
    /// Callback of the parked request, handed back to SwitchScene when the running load finishes.
    /// </summary>
    private System.Action _tempSwitchSceneCallback;
    private bool _isLoadAb;
    /// <summary>
    /// Single poison border instance, created lazily by LoadPoisonBorder and reused by later calls.
    /// </summary>
    private Transform borderTf;
    /// <summary>
    /// Parent for map-configured effects, created again whenever the previous one compares equal to
    /// null.
    /// </summary>
    private Transform _tfEffectRoot;
    /// <summary>
    /// Camera-attached effect of the current map; reset to null by LoadEffects and filled later by
    /// an async load.
    /// </summary>
    private Transform _tfCameraEffect;

    /// <summary>
    /// Empty until the first switch; sceneId "52" is checked in several places to skip map objects,
    /// music and character reset.
    /// </summary>
    private string _sceneId = "";
    private string _tempSceneId = "";
    private string borderPath = "Prefab/Effect/border.prefab";
    /// <summary>
    /// Effects spawned for the current map by LoadEffects; the list is cleared at the start of each
    /// LoadEffects.
    /// </summary>
    private List<SceneEffect> _listEffect = new List<SceneEffect>();

    public string sceneId
    {
        get { return _sceneId; }
    }

    /// <summary>
    /// True while a switch request is parked to run after the current load.
    /// </summary>
    public bool IsWaitingTemp()
    {
        return !string.IsNullOrEmpty(_tempSceneId);
    }

    public bool isLoading
    {
        get { return _isLoading; }
        set { _isLoading = value; }
    }

    /// <summary>
    /// 切换场景
    /// </summary>
    public void SwitchScene(string sceneId, System.Action callback = null, bool isTemp = false)
    {
        // A new call always drops any earlier parked request, so only the latest waiting switch
        // survives.
        _tempSceneId = "";
        _tempSwitchSceneCallback = null;
        bool isSameRes = false;
        // ResCode is the Unity scene name used by the loader, so two maps with the same ResCode
        // share one scene and need no reload.
        MapMeta mapMeta = Singleton<DaoManager>.Instance.Query(DBName.MapDB, sceneId, true) as MapMeta;
        if (_meta != null && _meta.ResCode == mapMeta.ResCode)
        {
            isSameRes = true;
        }

        if (_isLoading)
        {
            // Same resource as the scene being loaded: map objects are rebuilt now, and the
            // running coroutine will invoke this new callback when it completes.
            if (isSameRes)
            {
                _switchSceneCallback = callback;
                _tempSceneId = "";
                _tempSwitchSceneCallback = null;
                ClearSceneObj(false);
                LoadMapTrans(mapMeta.MapCode);
                LoadMapTrajectory(mapMeta.MapCode);
                LoadMapObstacle(mapMeta.MapCode);
                return;
            }
            // Different resource: the request is parked and the running load's callback is
            // dropped; CoSwitchScene replays the parked request with isTemp true.
            _switchSceneCallback = null;
            _tempSceneId = sceneId;
            _tempSwitchSceneCallback = callback;
            ClearSceneObj(false);
            return;
        }

        // Fast path with no scene load: state is updated and the finish broadcast, AI wait and
        // guide checks all run synchronously.
        if (isSameRes)
        {
            _sceneId = sceneId;
            _meta = mapMeta;
            ClearSceneObj(false);
            LoadMapTrans(mapMeta.MapCode);
            LoadMapTrajectory(mapMeta.MapCode);
            LoadMapObstacle(mapMeta.MapCode);
            if (callback != null)
            {
                callback();
            }
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnSceneChangeFinish, null);
            Singleton<AIModel>.Instance.StopWaitLoading();
            Singleton<UserGuideModule>.Instance.CheckIsWait();
            Singleton<UserGuideModule>.Instance.CheckMapGuide(_sceneId);
            return;
        }

        // Full load path; _isLoading stays true until the coroutine nears its end.
        _isLoading = true;
        _sceneId = sceneId;
        _meta = Singleton<DaoManager>.Instance.Query(DBName.MapDB, _sceneId, true) as MapMeta;
        _switchSceneCallback = callback;
        Logger.LogDebug("进入切换场景流程:sceneId = " + sceneId + ", sceneName = " + _meta.MapName);
        // isTemp is true only when replaying a parked request; objects were already cleared when
        // it was parked, and the audio, GameObject and resource caches are kept.
        if (!isTemp)
        {
            ClearSceneObj(true);
        }
        LoadMapTrans(_meta.MapCode);
        LoadMapTrajectory(mapMeta.MapCode);
        LoadMapObstacle(_meta.MapCode);
        // Received-data handling on HallConnector stays paused until CoSwitchScene resumes it
        // after the asset unload.
        MonoSingleton<UIMgr>.Instance.HideAll(true, true, true);
        MonoSingleton<HallConnector>.Instance.PauseHandleReceiveData(true);
        // The coroutine starts only from the LoadingView show callback, so the loading screen is
        // up before any unloading begins.
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.LoadingView, 0, false, null, true, false, () =>
        {
            StartCoroutine(CoSwitchScene());
        });
    }

    /// <summary>
    /// With false, only live objects are removed: characters, effects, selected character,
    /// navigation line and target marker. With true, the audio, GameObject and resource caches are
    /// also emptied.
    /// </summary>
    private void ClearSceneObj(bool isChangeSceneRes)
    {
        MonoSingleton<CharManager>.Instance.RemoveAll(true, true);
        Singleton<EffectManager>.Instance.DestroyAll();
        Singleton<LoginModel>.Instance.ClearSelectChar();
        Singleton<AIFindPathModel>.Instance.CleanNavLine();
        Singleton<AIFindPathModel>.Instance.ClearTargetPointEff();
        if (isChangeSceneRes)
        {
            MonoSingleton<AudioManager>.Instance.ClearCache();
            MonoSingleton<GameObjectMgr>.Instance.CleanUp();
            MonoSingleton<ResourcesManager>.Instance.CleanUp();
        }
    }

    private IEnumerator CoSwitchScene()
    {
        UIEventParm.LoadingPrg loadingPrg = new UIEventParm.LoadingPrg(0.01f, 1f);
        // Progress starts at 0.5. Loading adds 0.4 times the AsyncOperation progress, so an
        // operation progress of 0.5 shows 0.7. It then jumps to 0.99 once the scene is done.
        loadingPrg.prg = 0.5f;
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.UpdateLoadingPrg, loadingPrg);

        Logger.LogDebug("GC");
        // Unused assets are released and a full GC with finalizers runs before the next scene
        // loads, with one frame yielded afterwards.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        System.GC.WaitForPendingFinalizers();
        Logger.LogDebug("GC完成");
        yield return null;

        MonoSingleton<HallConnector>.Instance.PauseHandleReceiveData(false);
        float switchPrg = 0.4f;
        // Paths come from ResCode: "A1" gives "Scene/A1.unity" and the bundle name
        // "scene.a1.unity.ab".
        string scenePath = string.Format("Scene/{0}.unity", _meta.ResCode);
        string abName = string.Format("{0}.ab", scenePath.ToLower().Replace("/", "."));
        ResHotUpdateMeta hotUpdateMeta = Singleton<DaoManager>.Instance.Query(DBName.ResHotUpdateDB, abName, false) as ResHotUpdateMeta;
        // A ResHotUpdate entry with GroupId 0 for this bundle is only logged as an error; loading
        // continues.
        if (hotUpdateMeta != null && hotUpdateMeta.GroupId == 0)
        {
            Logger.LogError("警告!加载了ResHotUpdate表配置为不打进包的资源:" + abName);
        }

        AsyncOperation asyncOperation;
        // The editor loads the .unity file directly when this is not the design project, or when
        // it is and isLoadLocalResScene is set. Every other case, including all player builds,
        // goes through the asset bundle.
        if (Application.isEditor && (ResLoadConfig.isDesignProject && ResLoadConfig.isLoadLocalResScene || !ResLoadConfig.isDesignProject))
        {
            string localPath = "Assets/AssetsPackage/Scene/" + _meta.ResCode + ".unity";
            Logger.LogDebug("加载本地场景:" + localPath);
            asyncOperation = Entry.LoadSceneAsyncInPlayMode(localPath, new LoadSceneParameters(LoadSceneMode.Single));
            if (asyncOperation == null)
            {
                Logger.LogError("asyncOperation == null");
                yield break;
            }
            while (!asyncOperation.isDone)
            {
                float prg = loadingPrg.prg + switchPrg * asyncOperation.progress;
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.UpdateLoadingPrg, new UIEventParm.LoadingPrg(prg, 0f));
                yield return null;
            }
        }
        else
        {
            // _isLoadAb is set by the bundle load callback; the scene is loaded by name only after
            // that callback has fired.
            _isLoadAb = false;
            Logger.LogDebug(string.Format("加载场景ab开始:{0}", scenePath));
            MonoSingleton<ResourcesManager>.Instance.LoadAsync<Object>(scenePath, (obj) =>
            {
                _isLoadAb = true;
            });
            while (!_isLoadAb)
            {
                yield return null;
            }

            Logger.LogDebug(string.Format("加载场景资源开始:{0}", _meta.ResCode));
            // Single mode replaces every loaded scene, which also destroys objects created in the
            // previous scene.
            asyncOperation = SceneManager.LoadSceneAsync(_meta.ResCode, LoadSceneMode.Single);
            if (asyncOperation == null)
            {
                Logger.LogError("asyncOperation == null");
                yield break;
            }
            while (!asyncOperation.isDone)
            {
                float prg = loadingPrg.prg + switchPrg * asyncOperation.progress;
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.UpdateLoadingPrg, new UIEventParm.LoadingPrg(prg, 0f));
                yield return null;
            }
            Logger.LogDebug(string.Format("加载场景资源完成:{0}", _meta.ResCode));
        }

        loadingPrg.prg = 0.99f;
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.UpdateLoadingPrg, loadingPrg);
        // The frame rate is recomputed after every full load, so the world boss rule in
        // ResetFrameRate follows the current map.
        ResetFrameRate();

        Camera mainCamera = Camera.main;
        // Without a main camera the coroutine stops here: _isLoading stays true, and no finish
        // broadcast or callback runs.
        if (mainCamera == null)
        {
            Logger.LogError("场景缺失主摄像机");
            yield break;
        }
        // Any AudioListener on the scene camera is removed.
        AudioListener listener = mainCamera.GetComponent<AudioListener>();
        if (listener != null)
        {
            Object.Destroy(listener);
            listener = null;
        }
        Logger.LogDebug("绑定摄像机");
        CameraManager.BindFGUICamera(mainCamera.transform);
        Logger.LogDebug("绑定摄像机完成");
        yield return null;

        // Without the SceneRoot tag, the obstacle setup and shader check are skipped, but loading
        // continues.
        GameObject sceneRoot = GameObject.FindWithTag("SceneRoot");
        if (sceneRoot == null)
        {
            Logger.LogError("场景未打SceneRoot标签");
        }
        else
        {
            Logger.LogDebug("初始化动态阻挡");
            InitObstacle(sceneRoot);
            Logger.LogDebug("初始化动态阻挡完成");
            yield return null;

            // Editor-only check: each material on each renderer under the root whose shader name
            // contains "Universal Render Pipeline" is logged as an error.
            if (Application.isEditor)
            {
                foreach (Renderer renderer in sceneRoot.GetComponentsInChildren<Renderer>())
                {
                    foreach (Material material in renderer.sharedMaterials)
                    {
                        if (material != null && material.shader.name.Contains("Universal Render Pipeline"))
                        {
                            Logger.LogError("场景中发现禁止使用的shader  材质:" + material.name + ",Shader: " + material.shader.name + ",位于物体: " + renderer.gameObject.name);
                        }
                    }
                }
            }
        }

        if (ResLoadConfig.isDesignProject)
        {
            MonoSingleton<AssetBundles.AssetBundleManager>.Instance.ResetShader(sceneRoot);
            yield return null;
        }

        // Directional lights that Light.GetLights reports for layer 7 get the fixed culling mask
        // 8351.
        foreach (Light light in Light.GetLights(LightType.Directional, 7))
        {
            light.cullingMask = 8351;
        }

        Logger.LogDebug("关闭场景物件阴影");
        CloseShadows();
        Logger.LogDebug("关闭场景物件阴影完成");
        yield return null;

        Logger.LogDebug("加载配置的特效");
        LoadEffects();
        Logger.LogDebug("加载配置的特效完成");
        yield return null;

        Logger.LogDebug("加载毒圈");
        Logger.LogDebug("加载毒圈完成");
        yield return null;

        Singleton<ScenePVPEditorModel>.Instance.OnSwitchScene();
        // Scene "52" keeps the current music and, further down, skips ResetCharPos.
        if (_sceneId != "52")
        {
            MonoSingleton<AudioManager>.Instance.PlayMusic(_meta.MusicId, 0f, true);
        }
        // _isLoading is cleared before the broadcast, so a SwitchScene made by a listener or a
        // callback starts a new full load. The _isLoading checks after each yield then stop this
        // coroutine.
        _isLoading = false;

        Logger.LogDebug("Broadcast OnSceneChangeFinish");
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnSceneChangeFinish, null);
        Logger.LogDebug("Broadcast OnSceneChangeFinish 完成");
        yield return null;
        if (_isLoading)
        {
            yield break;
        }

        if (_sceneId != "52")
        {
            Logger.LogDebug("ResetCharPos");
            MonoSingleton<CharManager>.Instance.ResetCharPos();
            Logger.LogDebug("ResetCharPos 完成");
            yield return null;
            if (_isLoading)
            {
                yield break;
            }
        }

        // This may be the callback swapped in by a same-resource SwitchScene during the load.
        if (_switchSceneCallback != null)
        {
            Logger.LogDebug("执行加载场景完成回调");
            _switchSceneCallback();
            Logger.LogDebug("执行加载场景完成回调完成");
            yield return null;
        }
        else
        {
            Logger.LogDebug("加载场景完成回调：无");
        }

        // A parked request is replayed with isTemp true. Otherwise the AI wait and guide checks
        // run, as in SwitchScene's fast path.
        if (!string.IsNullOrEmpty(_tempSceneId))
        {
            Logger.LogDebug(string.Format("切换缓存的场景:{0}", _tempSceneId));
            SwitchScene(_tempSceneId, _tempSwitchSceneCallback, true);
        }
        else
        {
            Singleton<AIModel>.Instance.StopWaitLoading();
            Singleton<UserGuideModule>.Instance.CheckIsWait();
            Singleton<UserGuideModule>.Instance.CheckMapGuide(_sceneId);
            Logger.LogDebug("切场景流程完成");
        }
    }

    /// <summary>
    /// 加载毒圈边界
    /// </summary>
    public void LoadPoisonBorder(Vector3 pos, float scale)
    {
        // X and Y scale are 0.6055 times the given scale, with Z fixed at 100: scale 10 gives
        // 6.055.
        float scaleFactor = 0.6055f * scale;
        // The first call loads the prefab asynchronously and places the instance in the callback.
        // Calls made while that load is pending start extra loads whose callbacks find borderTf
        // set and return without moving it.
        if (borderTf == null)
        {
            MonoSingleton<ResourcesManager>.Instance.LoadAsync<GameObject>(borderPath, (go) =>
            {
                if (go == null)
                {
                    return;
                }
                if (borderTf == null)
                {
                    borderTf = Object.Instantiate(go).transform;
                    borderTf.position = pos;
                    borderTf.localScale = new Vector3(scaleFactor, scaleFactor, 100f);
                    MeshRenderer meshRenderer = borderTf.GetComponent<MeshRenderer>();
                    if (meshRenderer != null)
                    {
                        Material material = meshRenderer.sharedMaterial;
                        if (material && material.shader.name.Contains("border"))
                        {
                            // SetFloat on sharedMaterial changes the value for every renderer that
                            // uses this material.
                            material.SetFloat("_scaleFactor", scaleFactor);
                        }
                    }
                }
            });
            return;
        }

        borderTf.position = pos;
        borderTf.localScale = new Vector3(scaleFactor, scaleFactor, 100f);
        MeshRenderer renderer = borderTf.GetComponent<MeshRenderer>();
        if (renderer != null)
        {
            Material sharedMaterial = renderer.sharedMaterial;
            if (sharedMaterial && sharedMaterial.shader.name.Contains("border"))
            {
                sharedMaterial.SetFloat("_scaleFactor", scaleFactor);
            }
        }
    }

    private void ResetFrameRate()
    {
        int frameRateLevel;
        // World boss maps force level 0. Setting level 1 gives 45 fps, level 2 gives 60, and any
        // other value gives 30.
        if (Singleton<MapModel>.Instance.mapmeta != null && Singleton<MapModel>.Instance.IsWorldBossMap())
        {
            frameRateLevel = 0;
        }
        else
        {
            frameRateLevel = Singleton<SettingModel>.Instance.GetNumberApp(SystemType.FrameRate);
        }

        if (frameRateLevel == 1)
        {
            Application.targetFrameRate = 45;
            return;
        }
        if (frameRateLevel == 2)
        {
            Application.targetFrameRate = 60;
            return;
        }
        Application.targetFrameRate = 30;
    }

    private void InitObstacle(GameObject sceneRoot)
    {
        int layer;
        // Each box and capsule collider under the root on layer 0 or 12 gets a carving
        // NavMeshObstacle of the matching shape, so the navmesh is cut around it at runtime.
        BoxCollider[] boxColliders = sceneRoot.GetComponentsInChildren<BoxCollider>();
        if (boxColliders != null && boxColliders.Length != 0)
        {
            for (int i = 0, count = boxColliders.Length; i < count; i++)
            {
                layer = boxColliders[i].gameObject.layer;
                if (layer == 0 || layer == 12)
                {
                    NavMeshObstacle obstacle = GameObjectEx.AddComponentWithLog<NavMeshObstacle>(boxColliders[i].gameObject);
                    obstacle.shape = NavMeshObstacleShape.Box;
                    obstacle.carving = true;
                }
            }
        }

        CapsuleCollider[] capsuleColliders = sceneRoot.GetComponentsInChildren<CapsuleCollider>();
        if (capsuleColliders != null && capsuleColliders.Length != 0)
        {
            for (int i = 0, count = capsuleColliders.Length; i < count; i++)
            {
                layer = capsuleColliders[i].gameObject.layer;
                if (layer == 0 || layer == 12)
                {
                    NavMeshObstacle obstacle = GameObjectEx.AddComponentWithLog<NavMeshObstacle>(capsuleColliders[i].gameObject);
                    obstacle.shape = NavMeshObstacleShape.Capsule;
                    obstacle.carving = true;
                }
            }
        }
    }

    private void CloseShadows()
    {
        // Finds the "<ResCode>/Scene" object; if it is absent, nothing changes. Otherwise each
        // MeshRenderer below it stops casting and receiving shadows and has dynamic occlusion
        // turned off.
        GameObject sceneObj = GameObject.Find(_meta.ResCode + "/Scene");
        if (sceneObj)
        {
            MeshRenderer[] renderers = sceneObj.GetComponentsInChildren<MeshRenderer>();
            for (int i = 0, count = renderers.Length; i < count; i++)
            {
                renderers[i].shadowCastingMode = ShadowCastingMode.Off;
                renderers[i].receiveShadows = false;
                renderers[i].allowOcclusionWhenDynamic = false;
            }
        }
    }

    public Transform GetTfCameraEffect()
    {
        // Null until the async camera effect load finishes, and for maps without CameraEffect.
        return _tfCameraEffect;
    }

    private void LoadEffects()
    {
        if (_tfEffectRoot == null)
        {
            _tfEffectRoot = new GameObject("EffectRoot").transform;
        }

        _listEffect.Clear();
        // Effects is a comma list of path:x:y:z:scale entries, and each entry needs all five
        // parts. "fx/a:1:2:3:0.5" spawns fx/a at world position (1,2,3) with scale 0.5. Numbers
        // parse with GlobalVar.cultureInfoCN.
        if (!string.IsNullOrEmpty(_meta.Effects))
        {
            string[] effects = _meta.Effects.Split(',', System.StringSplitOptions.None);
            for (int i = 0, count = effects.Length; i < count; i++)
            {
                string[] parts = effects[i].Split(':', System.StringSplitOptions.None);
                SceneEffect sceneEffect = new SceneEffect();
                sceneEffect.path = parts[0];
                sceneEffect.pos = new Vector3(float.Parse(parts[1], GlobalVar.cultureInfoCN), float.Parse(parts[2], GlobalVar.cultureInfoCN), float.Parse(parts[3], GlobalVar.cultureInfoCN));
                sceneEffect.scale = float.Parse(parts[4], GlobalVar.cultureInfoCN);
                sceneEffect.Load(_tfEffectRoot);
                _listEffect.Add(sceneEffect);
            }
        }

        _tfCameraEffect = null;
        if (!string.IsNullOrEmpty(_meta.CameraEffect))
        {
            // CameraEffect is path:x:y:z, where x, y and z give the local offset from the main
            // camera.
            string[] parts = _meta.CameraEffect.Split(':', System.StringSplitOptions.None);
            string path = parts[0];
            // The scene id is captured so the callback discards the effect if another switch
            // changed _sceneId before the load returned.
            string effectSceneId = _sceneId;
            Vector3 offset = new Vector3(float.Parse(parts[1], GlobalVar.cultureInfoCN), float.Parse(parts[2], GlobalVar.cultureInfoCN), float.Parse(parts[3], GlobalVar.cultureInfoCN));
            MonoSingleton<GameObjectMgr>.Instance.LoadGameObjectAsync(path, (go, info) =>
            {
                if (go == null || effectSceneId != _sceneId || Camera.main == null)
                {
                    return;
                }
                _tfCameraEffect = go.transform;
                _tfCameraEffect.SetParent(Camera.main.transform);
                _tfCameraEffect.localPosition = offset;
                _tfCameraEffect.localRotation = Quaternion.identity;
                _tfCameraEffect.localScale = Vector3.one;
            }, null, true);
        }
    }

    private void LoadMapTrans(string mapCode)
    {
        if (_sceneId == "52")
        {
            return;
        }
        // One transfer point is created per MapTransMeta entry of the map.
        foreach (MapTransMeta transMeta in Singleton<MapModel>.Instance.GetMapTransMeta(mapCode))
        {
            MonoSingleton<CharManager>.Instance.CreateMapTrans(transMeta.SourcePos, transMeta.Id);
        }
    }

    private void LoadMapTrajectory(string mapCode)
    {
        if (_sceneId == "52")
        {
            return;
        }
        // Each route gets a start marker unless StartPointNPC is non-zero. Each distinct end point
        // gets one landing marker. Routes 1→5 and 2→5 create one landing at point 5, tagged with
        // route 1's FlyRouteID.
        List<WingFlyRouteMeta> routes = Singleton<TrajectoryModel>.Instance.GetMapTrajectoryMeta(mapCode);
        List<int> landedPoints = new List<int>();
        for (int i = 0; i < routes.Count; i++)
        {
            WingFlyRouteMeta route = routes[i];
            WingFlyPointMeta startPoint = Singleton<TrajectoryModel>.Instance.GetWingFlyPointMeta(route.StartPoint);
            WingFlyPointMeta endPoint = Singleton<TrajectoryModel>.Instance.GetWingFlyPointMeta(route.EndPoint);
            if (route.StartPointNPC == 0 && startPoint != null)
            {
                MonoSingleton<CharManager>.Instance.CreateMapTrajectory(startPoint.Point, route.FlyRouteID);
            }
            if (endPoint != null && !landedPoints.Contains(route.EndPoint))
            {
                MonoSingleton<CharManager>.Instance.CreateMapTrajectoryLanding(endPoint.Point, route.FlyRouteID);
                landedPoints.Add(route.EndPoint);
            }
        }
    }

    private void LoadMapObstacle(string mapCode)
    {
        if (_sceneId == "52")
        {
            return;
        }
        // Scans the whole dynamic block table and creates obstacles of type Normal or ClientNoShow
        // for this map code.
        foreach (IMeta meta in Singleton<DaoManager>.Instance.QueryAll(DBName.MapDynamicBlockDB))
        {
            MapDynamicBlockMeta blockMeta = meta as MapDynamicBlockMeta;
            if (blockMeta.MapCode == mapCode)
            {
                if (blockMeta.Type == EnumObstacleType.Normal || blockMeta.Type == EnumObstacleType.ClientNoShow)
                {
                    MonoSingleton<CharManager>.Instance.CreateMapObstacle(blockMeta);
                }
            }
        }
    }

    public string GetMapCode()
    {
        return _meta.MapCode;
    }

    /// <summary>
    /// 场景配置特效
    /// </summary>
    private class SceneEffect
    {
        /// <summary>
        /// Spawn data parsed from the map's Effects string. Load instantiates asynchronously under
        /// the parent, sets pos as a world position after parenting, and applies a uniform scale.
        /// </summary>
        public string path;
        public Vector3 pos;
        public float scale;

        public void Load(Transform parent)
        {
            MonoSingleton<ResourcesManager>.Instance.LoadAsync<GameObject>(path, (go) =>
            {
                if (go == null)
                {
                    return;
                }
                Transform effectTf = Object.Instantiate(go).transform;
                effectTf.SetParent(parent);
                effectTf.position = pos;
                effectTf.localScale = new Vector3(scale, scale, scale);
            });
        }
    }
}
