/*
 * Drives the hero's automatic pathfinding. It asks ComMove for a navigation path, optionally runs
 * the hero along it, and draws the path as two stacked sets of LineRenderers plus an arrow effect
 * at the target. _isFinding records the mode: FindIng means the hero is being moved, Tips means
 * only a hint line is shown, and None means idle. A hero stop resets FindIng, and Tips protects
 * the line from HideTargetEff. Targets on another map are reached through a map transporter or a
 * convey teleport, and AIModel.SceneChangeCallback resumes the search after the scene change.
 * UpdataDupStage (dungeon hint line) and FollowTo (team follow) call StartFindPath again on
 * timers, so SetHeroAgent must run before any method that dereferences _hero.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using Module.Team;

public class AIFindPathModel : Singleton<AIFindPathModel>
{
    private Entity _hero;
    private ComHero _comHero;

    #region 自動跟隨
    bool _isAutoFollow = false;
    string _followTeamPlayerId = string.Empty;
    string _followTeamName = string.Empty;
    /// <summary>
    /// A server-time second before which FollowTo returns at once; FollowTo moves it 2 seconds past
    /// the current server second on each run that gets through.
    /// </summary>
    public float LastAutoFollowTime
    {
        get { return _lastAutoFollowTime; }
        set { _lastAutoFollowTime = value; }
    }
    float _lastAutoFollowTime = 0;

    /// <summary>
    /// A Time.time gate for UpdataDupStage. Each refresh sets it 0.5 s ahead, so the dungeon hint
    /// line is recomputed at most twice a second.
    /// </summary>
    float _lastAutoFindMoveTime = 0;

    /// <summary>
    /// A reused buffer filled in place by FollowTo, either from the followed agent's position or
    /// from the scaled team-info coordinates.
    /// </summary>
    Vector3 _autoFollowPos = new Vector3();
    #endregion
    /// <summary>
    /// FindIng is set when StartFindPath moves the hero, and Tips when it only draws a line (isMove
    /// false). OnHeroStopAutoMove resets only FindIng to None.
    /// </summary>
    private AIData.EnumFindPathState _isFinding = AIData.EnumFindPathState.None;

    // 用于判断播不播放tagetpointeff的
    bool _isLoadingTarPointEff = false;
    GameObject _targetPointEff = null;
    /// <summary>
    /// Set true when the path line or target arrow is shown and false when they are hidden. UI
    /// reads it through IsShowEffFindIng after each OnFindPathEffChange broadcast.
    /// </summary>
    bool _isShowEffFindIng = false;

    /// <summary>
    /// Texture tiling per world unit for the two line materials. The x tiling is factor times
    /// segment length, so a 10-unit segment gets 6 on material 1 and 4 on material 2.
    /// </summary>
    private float _NavMat_st_X_1 = 0.6f;
    private float _NavMat_st_X_2 = 0.4f;

    /// <summary>
    /// Parallel lists: index i holds the renderer for segment path[i]→path[i+1] in material 1 and
    /// material 2. UpdataFindEff reads _lrs2 with _lrs indices, so both lists must keep the same
    /// count.
    /// </summary>
    private List<LineRenderer> _lrs = null;
    private List<LineRenderer> _lrs2 = null;
    string navMatPath1 = "Mat/Effect/navLine/fx_lujin_01.mat";
    string navMatPath2 = "Mat/Effect/navLine/fx_lujin_02.mat";
    Material _navMat1 = null;
    Material _navMat2 = null;


    /// <summary>
    /// Index 0 holds the hero position and index 1 the stage target from the last hint refresh.
    /// UpdataDupStage compares both to detect a hero who hasn't moved since.
    /// </summary>
    Vector3[] DupStagePosCache = new Vector3[] { Vector3.zero, Vector3.zero };
    /// <summary>
    /// 副本阶段寻路位置
    /// </summary>
    Vector3 DupStagePos
    {
        // Maps the trigger's X, H, Y fields to Unity x, y, z. It returns Vector3.zero outside a
        // normal dungeon or without a trigger, and UpdataDupStage treats zero as "no target".
        get
        {
            if (DungeonModel.Instance.CheckInNormalDungeon() && DungeonModel.Instance.curDupTriggerMeta != null)
            {
                DuplicateTriggerMeta DupStageData = DungeonModel.Instance.curDupTriggerMeta;
                return new Vector3(DupStageData.X, DupStageData.H, DupStageData.Y); //需要根据H获取y轴高度值
            }
            else
            {
                return Vector3.zero;
            }
        }
    }

    public override void Dispose() { }

    /// <summary>
    /// Init subscribes OnHeroStopAutoMove to HeroStopMove. PreLoad only starts the two material
    /// loads; until their callbacks run, _navMat1 and _navMat2 stay null, and ShowFindPath loads
    /// the material per renderer instead.
    /// </summary>
    public override void Init()
    {
        Singleton<EventCenter>.Instance.AddListener(EventEnum.HeroStopMove, OnHeroStopAutoMove);
    }

    public void PreLoad()
    {
        MonoSingleton<ResourcesManager>.Instance.LoadAsync<Material>(navMatPath1, delegate (Material _mat)
        {
            _navMat1 = _mat;
        });
        MonoSingleton<ResourcesManager>.Instance.LoadAsync<Material>(navMatPath2, delegate (Material _mat)
        {
            _navMat2 = _mat;
        });
    }

    public void SetHeroAgent(Entity agent)
    {
        _hero = agent;
        // Passing null clears both the entity and its cached ComHero.
        _comHero = agent?.GetComponent<ComHero>();
    }

    void OnHeroStopAutoMove(object obj)
    {
        // Only a real move is ended here. A Tips hint keeps its state, and HideTargetEff then
        // leaves the line visible because of that state.
        if(_isFinding == AIData.EnumFindPathState.FindIng)
        {
            _isFinding = AIData.EnumFindPathState.None;
        }
        HideTargetEff();//停止寻路检测范围意义不大，因为范围跟着左右方向，走到有距离的地方会触发停止，经常需要重新触发播放特效，比如40031 主线任务点击前往，走到最近的传送门检测停止后再播放特效
    }
    public AIData.EnumFindPathState GetIsFinding()
    {
        return _isFinding;
    }
    public void SetIsFinding(AIData.EnumFindPathState pathState)
    {
        _isFinding = pathState;
    }
    public bool IsFindingPath()
    {
        // This is true only while the state is FindIng, no joystick or keyboard input is driving
        // the hero, and ComMove is enabled. _hero must be set.
        return _isFinding == AIData.EnumFindPathState.FindIng && !_hero.GetComponent<ComJoyStick>().IsJoyStickOrKeyboardMoving() && _hero.GetComponent<ComMove>().isEnable;
    }

    /// <summary>
    /// Refreshes the dungeon-stage hint line. It returns true when the line was redrawn (code 0) or
    /// is being held (code 2), and false when the hint should stop (code 1). For example, if the
    /// hero stands still and the target is unchanged, code 2 keeps the old line. Otherwise a new
    /// path is requested at most every 0.5 s, with isMove false, so the state becomes Tips and the
    /// hero is not moved.
    /// </summary>
    public bool UpdataDupStage()
    {
        int stopReason = 0;//1.停止,2.干预,0.刷新
        // Any state other than None or Tips, such as FindIng, means a real move is in progress,
        // and the hint yields to it.
        if(_isFinding != AIData.EnumFindPathState.None && _isFinding != AIData.EnumFindPathState.Tips )
        {
            stopReason = 1;
        }
        else if(DupStagePos == Vector3.zero )
        {
            stopReason = 1;
        }
        else if (DungeonModel.Instance.curDungeonMeta!=null && DungeonModel.Instance.curDungeonMeta.IsShowTipsLine==false) //副本设置不显示
        {
            stopReason = 1;
        }else if(DungeonModel.Instance.CheckInNormalDungeon() && DungeonModel.Instance.curDupTriggerMeta == null)
        {
            stopReason = 1;
        }else if(DungeonModel.Instance.curDungeonState != EnumDungeonState.Battle)
        {
            stopReason = 1;
        }else if(DupStagePosCache[0] == _hero.GetPos() && DupStagePosCache[1] == DupStagePos) //留出干预时间
        {
            stopReason = 2;
        }else if(_lastAutoFindMoveTime > Time.time)
        {
            stopReason = 2;
        }
        else
        {
            _lastAutoFindMoveTime = Time.time + 0.5f;
        }

        if (stopReason == 0)
        {
            // The cache is written before the request so the next call can tell whether the hero
            // or the target has moved since.
            DupStagePosCache[0] = _hero.GetPos();
            DupStagePosCache[1] = DupStagePos;
            StartFindPath(DupStagePos, 0, null, false, false, true , true, false, 100);
        }

        return stopReason == 0 || stopReason == 2;
    }
    /// <summary>
    /// 通关去传送门
    /// </summary>
    public void GotoTran()
    {
        // Walks to the first MapTrans entity in the dictionary's iteration order. Nothing happens
        // when there is none.
        if (_hero == null) return;
        Dictionary<uint, Entity> dictMapTrans = MonoSingleton<CharManager>.Instance.GetDictMapTrans();
        foreach(Entity _tran in dictMapTrans.Values)
        {
            if(_tran.objType == ObjType.MapTrans)
            {
                StartFindPath(_tran.GetPos(), 0, null, false, false, true);
                break;
            }
        }
    }
    public bool IsShowEffFindIng()
    {
        return _isShowEffFindIng;
    }

    /// <summary>
    /// 刷新显示路径线显示范围
    /// </summary>
    public void UpdataFindEff()
    {
        // Flushes a path that ShowFindPath deferred because it arrived within 1 s of the previous
        // draw. immidiate defaults to true, so this call draws, and ShowFindPath then clears
        // lastSavePath itself.
        if(lastSavePath != null)
        {
            if( Time.time - lastPathTime >= 1 )
            {
                Singleton<AIFindPathModel>.Instance.ShowFindPath(lastSavePath);
            }
        }

        if (_lrs == null || _lrs2 == null ) return;
        // Hides a segment pair once the hero is within 3 units of that segment's last point. A
        // hero that is gone hides all active pairs.
        for (int i = 0; i < _lrs.Count; i++)
        {
            LineRenderer lr = _lrs[i];
            LineRenderer lr2 = _lrs2[i];

            if (lr != null && lr.gameObject.activeSelf)
            {
                // The end point is read back from the renderer, since the original path array is
                // not kept.
                var posArray = new Vector3[lr.positionCount];
                lr.GetPositions(posArray);
                if (_hero != null)
                {
                    float heroToEnd = (_hero.GetPos() - posArray[posArray.Length - 1]).magnitude;
                    if (heroToEnd < 3)
                    {
                        lr.gameObject.SetActive(false);
                        lr2.gameObject.SetActive(false);
                    }
                }
                else
                {
                    lr.gameObject.SetActive(false);
                    lr2.gameObject.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// 隐藏特效
    /// </summary>
    public void HideFindPath()
    {
        // Clearing the pending path stops UpdataFindEff from redrawing it. Renderers are only
        // deactivated, so ShowFindPath can reuse them by index.
        lastSavePath = null;
        _isShowEffFindIng = false;

        if (_lrs != null)
        {
            foreach (var lr in _lrs)
            {
                if (lr)
                    lr.gameObject.SetActive(false);
            }
        }
        if(_lrs2 != null)
        {
            foreach (var lr in _lrs2)
            {
                if (lr)
                    lr.gameObject.SetActive(false);
            }
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnFindPathEffChange, null);
    }

    /// <summary>
    /// 清除导航线
    /// </summary>
    public void CleanNavLine()
    {
        // Destroy(lr) removes the LineRenderer component, and the named GameObjects stay under
        // AIManager. ShowFindPath finds them again by name and adds a fresh component. Setting the
        // lists to null at the end forces that rebuild.
        if (_lrs != null)
        {
            foreach (var lr in _lrs)
            {
                if (lr)
                    UnityEngine.Object.Destroy(lr);
            }
            _lrs.Clear();
        }
        if (_lrs2 != null)
        {
            foreach (var lr in _lrs2)
            {
                if (lr)
                    UnityEngine.Object.Destroy(lr);
            }
            _lrs2.Clear();
        }

        if (MonoSingleton<AIManager>.Instance.transform.childCount > 10) //防止子节点过多，但是没说明的泄漏，进行一次全删
        {
            for (int i = MonoSingleton<AIManager>.Instance.transform.childCount - 1; i >= 0; i--)
            {
                Transform child = MonoSingleton<AIManager>.Instance.transform.GetChild(i);
                // This prefix matches both "NavPathLineRenderer_" and "NavPathLineRenderer2_"
                // objects, so the sweep clears both layers.
                if (child.name.StartsWith("NavPathLineRenderer"))
                {
                    UnityEngine.Object.Destroy(child.gameObject);
                }
            }
        }

        _lrs = null;
        _lrs2 = null;
    }

    /// <summary>
    /// lastSavePath is the newest path deferred by the 1-second throttle. lastPathTime is the
    /// Time.time of the last actual draw.
    /// </summary>
    Vector3[] lastSavePath;
    float lastPathTime = 0;

    /// <summary>
    /// 显示寻路路径
    /// </summary>
    /// <param name="path"></param>
    public void ShowFindPath(Vector3[] path, bool immidiate = true)
    {
        // Nothing is drawn outside a normal map or at quality setting 0. The return comes before
        // any state changes, so no pending path is stored either.
        if (!MapModel.Instance.IsNormalMap() || SettingModel.Instance.GetNumberApp(SystemType.Quality) == 0)
        {
            return;
        }

        // With immidiate false, only the latest path is kept within 1 s of a draw. For example,
        // after a draw at 10.0, calls at 10.3 and 10.6 only store their paths, and UpdataFindEff
        // draws the 10.6 path once Time.time reaches 11.0.
        if (Time.time - lastPathTime < 1 && !immidiate)
        {
            lastSavePath = path;
            return;
        }
        else
        {
            lastPathTime = Time.time;
            if(path == lastSavePath)
            {
                lastSavePath = null;
            }
        }

        // Hides every existing segment first. If the new path has fewer segments, the extra
        // renderers stay hidden.
        HideFindPath();

        _isShowEffFindIng = true;

        if (_lrs == null) _lrs = new List<LineRenderer>();
        if (_lrs2 == null) _lrs2 = new List<LineRenderer>();

        List<Vector3> list = null;
        Vector3[] arr = null;

        // Only indices below Length - 1 do work, so a path of n points yields n - 1 segments, and
        // a one-point path draws nothing.
        for (int i = 0; i < path.Length; i++)
        {
            // totalLen is reset per segment, so the tiling below scales with this one segment's
            // length.
            float totalLen = 0;
            if (i < path.Length - 1)
            {
                list = new List<Vector3>();
                Vector3 pos = Singleton<MapManager>.Instance.FixPosHeight(path[i]);
                if (!list.Contains(pos))
                {
                    list.Add(pos);
                }


                Vector3 nextPos = Singleton<MapManager>.Instance.FixPosHeight(path[i + 1]);
                Vector3 direction = nextPos - pos;
                float dis = direction.magnitude;//获取路径长度
                Vector3 normalized = direction.normalized;
                totalLen += dis;
                // Intermediate points are added at 1-unit steps only when the segment climbs or
                // drops more than 0.1. Flat segments keep just their two ends. For a 4.7-unit
                // sloped segment, j runs 0 to 4, and each point is height-fixed by MapManager.
                for (int j = 0; j < Mathf.Floor(dis); j++)
                {
                    if (Mathf.Abs(direction.y) > 0.1f)
                        list.Add(Singleton<MapManager>.Instance.FixPosHeight(path[i] + normalized * j));
                }
                // The Contains checks keep the segment's end point from being added twice.
                if (!list.Contains(nextPos))
                {
                    list.Add(nextPos);
                }

                arr = list.ToArray();

                // No renderer exists at this index yet, so an object left by CleanNavLine is
                // reused by name or a new one is created. It stays inactive until its material is
                // set.
                if (_lrs == null || _lrs.Count < i + 1 || _lrs[i] == null)
                {
                    Transform res = MonoSingleton<AIManager>.Instance.transform.Find("NavPathLineRenderer_" + i.ToString()); //继续使用之间的
                    GameObject go = res != null ? res.gameObject : new GameObject("NavPathLineRenderer_" + i.ToString());
                    go.SetParent(MonoSingleton<AIManager>.Instance.gameObject);
                    LineRenderer lr = go.AddComponentWithLog<LineRenderer>();
                    lr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                    lr.positionCount = arr.Length;
                    lr.gameObject.SetActive(false); // 播放完成才显示
                    lr.SetPositions(arr);
                    _lrs.Add(lr);
                    
                    // The material isn't loaded yet, so the callback applies it and the tiling,
                    // caches it for later segments, and only then activates the line. totalLen is
                    // captured per segment by the closure.
                    if (_navMat1 == null)
                    {
                        //加载Mat
                        MonoSingleton<ResourcesManager>.Instance.LoadAsync<Material>(navMatPath1, delegate (Material _mat)
                        {
                            // Reading Renderer.material gives this renderer its own material
                            // instance, so the tiling write below affects only this segment.
                            lr.material = _mat;
                            if (lr.material.HasProperty(ShaderProps.Texture_ST)) //修改贴图平铺，长度匹配
                            {
                                var st = lr.material.GetVector(ShaderProps.Texture_ST);
                                var st_x = _NavMat_st_X_1 * totalLen;
                                lr.material.SetVector(ShaderProps.Texture_ST, new Vector4(st_x, st.y, st.z, st.w));
                            }
                            _navMat1 = _mat;
                            lr.gameObject.SetActive(true);
                        });
                    }
                    else
                    {
                        lr.material = _navMat1;
                        if (lr.material.HasProperty(ShaderProps.Texture_ST)) //修改贴图平铺，长度匹配
                        {
                            var st = lr.material.GetVector(ShaderProps.Texture_ST);
                            var st_x = _NavMat_st_X_1 * totalLen;
                            lr.material.SetVector(ShaderProps.Texture_ST, new Vector4(st_x, st.y, st.z, st.w));
                        }
                        lr.gameObject.SetActive(true);
                    }
                }
                else
                {
                    LineRenderer lr = _lrs[i];
                    // A sharedMaterial that differs from the cached asset is the instance made by
                    // an earlier material read. It is destroyed before a new instance is made, so
                    // instances don't pile up across redraws.
                    if (lr.sharedMaterial != null && lr.sharedMaterial != _navMat1)
                        UnityEngine.Object.Destroy(lr.sharedMaterial);
                    lr.material = _navMat1;
                    if (lr.material.HasProperty(ShaderProps.Texture_ST)) //修改贴图平铺，长度匹配
                    {
                        var st = lr.material.GetVector(ShaderProps.Texture_ST);
                        var st_x = _NavMat_st_X_1 * totalLen;
                        lr.material.SetVector(ShaderProps.Texture_ST, new Vector4(st_x, st.y, st.z, st.w));
                    }
                    lr.positionCount = arr.Length;
                    lr.SetPositions(arr);
                    lr.gameObject.SetActive(true);
                }


                // The second layer mirrors the first with material 2 and the 0.4 tiling factor.
                // Both layers always get the same points.
                if (_lrs2 == null || _lrs2.Count < i + 1 || _lrs2[i] == null)
                {
                    Transform res = MonoSingleton<AIManager>.Instance.transform.Find("NavPathLineRenderer2_" + i.ToString()); //继续使用之间的
                    GameObject go = res != null ? res.gameObject : new GameObject("NavPathLineRenderer2_" + i.ToString());
                    go.SetParent(MonoSingleton<AIManager>.Instance.gameObject);
                    LineRenderer lr2 = go.AddComponentWithLog<LineRenderer>();
                    lr2.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                    lr2.positionCount = arr.Length;
                    lr2.SetPositions(arr);
                    _lrs2.Add(lr2);
                    lr2.gameObject.SetActive(false);

                    
                    if (_navMat2 == null)
                    {
                        //加载Mat
                        MonoSingleton<ResourcesManager>.Instance.LoadAsync<Material>(navMatPath2, delegate (Material _mat2)
                        {
                            lr2.material = _mat2;
                            if (lr2.material.HasProperty(ShaderProps.Texture_ST)) //修改贴图平铺，长度匹配
                            {
                                var st = lr2.material.GetVector(ShaderProps.Texture_ST);
                                var st_x = _NavMat_st_X_2 * totalLen;
                                lr2.material.SetVector(ShaderProps.Texture_ST, new Vector4(st_x, st.y, st.z, st.w));
                            }
                            _navMat2 = _mat2;
                            lr2.gameObject.SetActive(true);
                        });
                    }
                    else
                    {
                        lr2.material = _navMat2;
                        if (lr2.material.HasProperty(ShaderProps.Texture_ST)) //修改贴图平铺，长度匹配
                        {
                            var st = lr2.material.GetVector(ShaderProps.Texture_ST);
                            var st_x = _NavMat_st_X_2 * totalLen;
                            lr2.material.SetVector(ShaderProps.Texture_ST, new Vector4(st_x, st.y, st.z, st.w));
                        }
                        lr2.gameObject.SetActive(true);
                    }
                }
                else
                {
                    LineRenderer lr2 = _lrs2[i];
                    if (lr2.sharedMaterial != null && lr2.sharedMaterial != _navMat2)
                        UnityEngine.Object.Destroy(lr2.sharedMaterial);
                    lr2.material = _navMat2;
                    if (lr2.material.HasProperty(ShaderProps.Texture_ST)) //修改贴图平铺，长度匹配
                    {
                        var st = lr2.material.GetVector(ShaderProps.Texture_ST);
                        var st_x = _NavMat_st_X_2 * totalLen;
                        lr2.material.SetVector(ShaderProps.Texture_ST, new Vector4(st_x, st.y, st.z, st.w));
                    }
                    lr2.positionCount = arr.Length;
                    lr2.SetPositions(arr);
                    lr2.gameObject.SetActive(true);
                }
            }
        }
        // Tells UI listeners to re-read IsShowEffFindIng.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnFindPathEffChange, null);
    }
    /// <summary>
    /// Removes list[i] when the hero is within 3 units of list[i + 1], then starts over. For
    /// [A,B,C] with the hero near C, B goes first, then A, leaving [C].
    /// </summary>
    void removeArray(List<Vector3> list, Vector3 heroPos) //递归去掉英雄已走过的寻路点
    {
        for (int i = 0; i < list.Count - 1; i++)
        {
            float heroToEnd = (heroPos - list[i + 1]).magnitude;
            if (heroToEnd < 3)
            {
                list.Remove(list[i]);
                removeArray(list, heroPos);
                break;
            }
        }
    }

    /// <summary>
    /// 显示目标点光圈
    /// </summary>
    /// <param name="pos"></param>
    void ShowTargetEff(Vector3 pos, Vector3 scale)
    {
        // An existing effect is only reactivated and moved, so scale is applied just on first
        // load. Both early returns skip the flag and broadcast at the end; only the call that
        // starts the load reaches them.
        if (_targetPointEff != null)
        {
            _targetPointEff.SetActive(true);
            _targetPointEff.transform.position = pos;
            return;
        }
        else
        {
            if (_isLoadingTarPointEff == true) return;
            _isLoadingTarPointEff = true;
            // The loaded arrow is parented under GameObjectMgr's cache root and kept for reuse
            // until ClearTargetPointEff destroys it.
            MonoSingleton<GameObjectMgr>.Instance.LoadGameObjectAsync("Prefab/Effect/Scene/fx_jiantou.prefab", delegate (GameObject go, object info)
            {
                if (go != null)
                {
                    go.transform.localScale = scale;
                    go.transform.position = pos;
                    _targetPointEff = go;
                    _targetPointEff.transform.SetParent(MonoSingleton<GameObjectMgr>.Instance.CacheRootTransform);
                    _isLoadingTarPointEff = false;
                }
            }, null, false);

        }
        _isShowEffFindIng = true;
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnFindPathEffChange, null);
    }

    /// <summary>
    /// 隐藏目标点光圈
    /// </summary>
    public void HideTargetEff(bool hidePathLine = true)
    {
        // StartFindPath passes hidePathLine false when no arrow is wanted, so the path line
        // survives. In the Tips state the line is kept regardless.
        _isShowEffFindIng = false;
        _targetPointEff?.SetActive(false);

        if (hidePathLine && _isFinding != AIData.EnumFindPathState.Tips)//特殊状态
        {
            HideFindPath();
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnFindPathEffChange, null);
    }

    /// <summary>
    /// After this, the next ShowTargetEff loads the prefab again. The loading flag is reset only
    /// when an effect existed.
    /// </summary>
    public void ClearTargetPointEff()
    {
        if(_targetPointEff!=null)
        {
            UnityEngine.Object.Destroy(_targetPointEff);
            _targetPointEff = null;
            _isLoadingTarPointEff = false;
        }
    }

    /// <summary>
    /// 开始自动寻路
    /// </summary>
    /// ignoreDistance 忽略距离范围内将视为达成寻路，默认任意距离 0
    /// finishCallback 寻路成功回调
    /// isShow 是否显示寻路和箭头特效
    public void StartFindPath(Vector3 targetPos, float ignoreDistance = 0.0f, System.Action finishCallback = null, bool isShowEffect = false, bool isShowFailTips = false, bool isShowLine = true, bool immidiate = true, bool isMove = true, float sampleMaxDistance = 100)
    {
        // Input and can-move checks block only calls that move the hero, so hint-only calls
        // (isMove false) still draw. _hero must be set.
        if (_hero.GetComponent<ComJoyStick>().IsJoyStickOrKeyboardMoving() && isMove) return;

        if (!_hero.GetComponent<ComHero>().CheckCanMove() && isMove) return;

        // Clamping keeps the squared-distance test meaningful. A target closer than 0.001 counts
        // as reached and runs finishCallback synchronously.
        if (ignoreDistance < 0.001f )
        {
            ignoreDistance = 0.001f;//距离不能为0
        }

        // For example, ignoreDistance 1 requests a path only when the squared distance exceeds 1.
        if (ToolManager.Instance.CalcDistanceSquare(_hero.GetPos(), targetPos) > ignoreDistance * ignoreDistance)
        {
            if (isShowEffect)
                ShowTargetEff(targetPos, Vector3.one);
            else
                HideTargetEff(false);

            // The request is asynchronous. _isFinding and the MainAutoFight broadcast below are
            // set right after it is sent, before any path arrives, whatever the result.
            _hero.GetComponent<ComMove>().FindPathByNavigationAsync(targetPos, delegate (Vector3[] path)
            {
                if (path != null && path.Length != 0)
                {
                    if ((path.Length == 1 || path.Length == 2 && ToolManager.Instance.CalcDistanceSquare(path[0], path[1]) < 0.01f)  //如果路径只有唯一一个点或者第二个点和第一个点很近，则判定导航寻路失败，后续将采用手动导航方式尝试寻路
                        && ToolManager.Instance.CalcDistanceSquare(targetPos, path[path.Length - 1]) > 0.01f)//如果目标点距离最后寻路点距离不够近则寻路失败
                    {
                        Logger.LogDebug("寻路结果离目标点太远，视作寻路失败");
                        return;
                    }
                    // ComMove receives the whole path as its target list, along with
                    // finishCallback and ignoreDistance for its own arrival check.
                    if (isMove)
                        _hero.GetComponent<ComMove>().SetTargetPos(EnumMoveType.RUN, path.ToList(), 1, finishCallback, ignoreDistance);

                    if (isShowLine)
                        ShowFindPath(path, immidiate);

                    //自动骑乘
                    if (SettingModel.Instance.GetBool(SystemType.AutoRide) && !MapModel.Instance.IsUseWingSkill() && !_hero.GetComponent<ComHero>().IsRiding() && !_hero.GetComponent<ComHero>().IsGetFlying() && ToolManager.Instance.CalcDistanceSquare(_hero.GetPos(), path[path.Length - 1]) > 900f)
                    {
                        Entity heroAgent = MonoSingleton<CharManager>.Instance.GetHeroAgent();
                        if (heroAgent != null)
                        {
                            if (WingModel.Instance.GetDefWingMeta() != null && WingModel.Instance.GetCurEquipedWingId() != 0)
                            {
                                if (!heroAgent.GetComponent<ComBuff>().IsInState(EnumBuffState.BUFF_NOFLY) && heroAgent.GetComponent<ComAction>().GetCurActionType() != EnumActionType.CancelFlyPrep)//收翅膀
                                {
                                    WingModule.Instance.SendWingFly(false);
                                }
                            }
                            else if (!heroAgent.GetComponent<ComBuff>().IsInState(EnumBuffState.BUFF_NORIDE))
                            {
                                RidingModel.Instance.Ride(false);
                            }
                        }
                    }
                }
            }, true, sampleMaxDistance, isShowFailTips);

            if (isMove)
                _isFinding = AIData.EnumFindPathState.FindIng;// 设置目标点 里面已经有roledata指令了
            else
                _isFinding = AIData.EnumFindPathState.Tips;
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.MainAutoFight, null);
        }
        else
        {
            // Already within range, so the state is left unchanged and finishCallback runs
            // immediately.
            Logger.LogWarning($"无需寻路 heroPos = {_hero.GetPos()} targetPos = {targetPos} ignoreDistance = {ignoreDistance}");
            finishCallback?.Invoke();
        }
    }
    /// <summary>
    /// The cross-map overload. On the current map it delegates directly. Otherwise it walks to a
    /// transporter, or uses a convey teleport when no transporter reaches mapCode or when the task
    /// conditions below call for it. mapCode must parse as an int for the convey lookup.
    /// </summary>
    public void StartFindPath(string mapCode, Vector3 targetPos, System.Action func = null,  float ignoreDistance = 0, TaskData taskData = null)
    {
        if (_hero.GetComponent<ComJoyStick>().IsJoyStickOrKeyboardMoving()) return;

        if (!_hero.GetComponent<ComHero>().CheckCanMove()) return;

        if (MapModel.Instance.mapCode == mapCode)
        {
            StartFindPath(targetPos, ignoreDistance, func);
        }
        else
        {
            Entity trans = GetTrans(mapCode);
            // Convey is forced when a taskData is given but there is no current roll data, or when
            // the task's source is Roll.
            if (trans == null || (TaskModule.Instance.currentRollData == null && taskData != null)
                || ( taskData != null && taskData.SourceType == TaskSourceType.Roll) )
            {
                List<IMeta> metas = DaoManager.Instance.QueryAll(DBName.ConveyDB);
                int conveyId = 0;
                int lvLimit = 0; //目标点传送等级限制，配总要直接传送到目标点，掷骰子，SourceType= roll要传送到大本营
                // Takes the first World-type convey entry whose MapID equals mapCode. A conveyId
                // of 0 means none was found.
                for (int i = 0; i < metas.Count; i++)
                {
                    ConveyMeta item = metas[i] as ConveyMeta;
                    if (item.MapID == int.Parse(mapCode) && item.Type == EnumConveyType.World)
                    {
                        conveyId = item.idx;
                        lvLimit = item.NeedLv;
                        break;
                    }
                }
                if (conveyId != 0)
                {
                    if (lvLimit > HeroModel.Instance.GetLevel())//等级限制
                    {
                        ToolManager.Instance.ShowTipLineByLanguageId("QuickTransProto_6");
                        return;
                    }

                    // The current move is stopped first. After the progress bar, the transmit
                    // request is sent and SceneChangeCallback is armed to resume the search toward
                    // targetPos on the new map.
                    StopFindPath();
                    ToolManager.Instance.ShowTransferProgramBar(() =>
                    {
                        CharModule.Instance.SendTransmitReq(conveyId, TransmitProto.GlobalConvey);
                        Singleton<AIModel>.Instance.SceneChangeCallback = () => { StartFindPath(targetPos, ignoreDistance, func); };
                    }, -1f, "MainViewTihsi_3");
                }
                else
                    ToolManager.Instance.ShowTipLineByLanguageId("TipsFindWayError");
            }
            else//在地图上，停止当前动作，直接过去
            {
                // Walks to the transporter. After the scene change the callback continues to
                // targetPos only if the new map is mapCode, and clears itself otherwise.
                StartFindPath(trans.GetPos(), 0, null, false, false, true );
                Singleton<AIModel>.Instance.SceneChangeCallback = () => {
                    string curMapCode = Singleton<MapModel>.Instance.mapCode;
                    if (mapCode != curMapCode)
                    {
                        Singleton<AIModel>.Instance.SceneChangeCallback = null;
                    }
                    else
                    {
                        StartFindPath(targetPos, ignoreDistance, func);
                    }
                };
            }
        }
    }
    /// <summary>
    /// Returns the first MapTrans entity whose ComMapTrans can reach tarMapCode, or null.
    /// </summary>
    public Entity GetTrans(string tarMapCode)
    {
        foreach (Entity trans in MonoSingleton<CharManager>.Instance.GetDictMapTrans().Values)
        {
            if (trans.objType == ObjType.MapTrans && trans.GetComponent<ComMapTrans>().IsCanTransToMap(tarMapCode))
            {
                return trans;
            }
        }
        return null;
    }

    /// <summary>
    /// Callers share this one reused list, and each call overwrites it. In the last branch,
    /// ComMove's own target list is returned instead.
    /// </summary>
    private List<Vector3> pathPointList = new List<Vector3>();
    public List<Vector3> GetPathPointList()
    {
        if (_hero == null)
        {
            pathPointList.Clear();
            return pathPointList;
        }
        // During a single-point move ComMove queues no targets, so AIModel's current target is
        // returned as the only point.
        if (_hero.GetComponent<ComMove>().GetTargetList().Count == 0
            && AIFindPathModel.Instance.IsFindingPath())
        {
            //单点寻路时，寻路过程无绕路，内部没走目标点队列
            pathPointList.Clear();
            pathPointList.Add(AIModel.Instance.GetCurTargetPos());
            return pathPointList;
        }
        return _hero.GetComponent<ComMove>().GetTargetList();
    }

    /// <summary>
    /// 停止寻路
    /// </summary>
    public void StopFindPath()
    {
        // ComMove is stopped only when its angle equals float.MinValue and a move start was sent.
        // The broadcast goes out whenever a hero is set. _isFinding is not changed here.
        if (_hero == null) return;
        var mvCom = _hero.GetComponent<ComMove>();
        if (mvCom.angle == float.MinValue)
        {
            if (mvCom.isSendMoveStart)
            {
                mvCom.StopMove(false, false, false);
            }
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnStopFindPath, null);
    }

    #region 自动跟随
    /// <summary>
    /// 是否在自动跟随中
    /// </summary>
    public bool IsAutoFollowing()
    {
        return _isAutoFollow;
    }

    /// <summary>
    /// 跟随目标玩家名字
    /// </summary>
    public string FollowName()
    {
        return _followTeamName;
    }

    /// <summary>
    /// 自动跟随队长
    /// </summary>
    public void StartFollowTeamPlayer(string playerId, string playerName)
    {
        // Acts only on team members. An offline or different-map member shows a tip. Otherwise the
        // target is stored, and auto attack and auto fight are stopped so FollowTo drives
        // movement.
        if (Singleton<TeamModel>.Instance.IsMyTeamMeb(playerId))
        {
            TeamMemberInfo info = TeamModel.Instance.GetTeamMebInfoById(playerId);
            TeamMemberInfo myInfo = TeamModel.Instance.GetTeamMebInfoById(HeroModel.Instance.GetPlayerId());
            if (info.IsOffline == 1)
            {
                ToolManager.Instance.ShowLineTip(LanguageManager.GetFormat("TeamUi_54", playerId));//“{S}玩家不在线”
            }
            else if(info.PlayerMap != myInfo.PlayerMap)//看当然是看地图id 不管多少线
            {
                ToolManager.Instance.ShowLineTip(LanguageManager.Get("TeamUi_52"));//"与该玩家不在同一场景"
            }
            else
            {
                _isAutoFollow = true;
                _followTeamPlayerId = playerId;
                _followTeamName = playerName;
                MonoSingleton<AIManager>.Instance.StopAutoAttack();
                MonoSingleton<AIManager>.Instance.StopAutoFight();
            }
        }
    }

    /// <summary>
    /// 停止自动跟随
    /// </summary>
    public void StopFollow()
    {
        // Clears the target so FollowTo does nothing, and refreshes the main auto-fight UI.
        _isAutoFollow = false;
        _followTeamPlayerId = "";
        _followTeamName = "";
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.MainAutoFight, null);
    }

    /// <summary>
    /// 是否跟随中
    /// </summary>
    public void FollowTo()
    {
        // Runs at most once every 2 server seconds. For example, a run at 100 sets 102, calls at
        // 101 return, and at 102 the difference is 0, so it runs again.
        if (_lastAutoFollowTime - TimeManager.Instance.ServerTimeSecInt > 0)
        {
            return;
        }
        _lastAutoFollowTime = TimeManager.Instance.ServerTimeSecInt + 2;
        if (!String.IsNullOrEmpty(_followTeamPlayerId))
        {
            Entity _agent = MonoSingleton<CharManager>.Instance.GetAgentByPlayerId(_followTeamPlayerId);
            TeamMemberInfo _info = TeamModel.Instance.GetTeamMebInfoById(_followTeamPlayerId);
            TeamMemberInfo myInfo = TeamModel.Instance.GetTeamMebInfoById(HeroModel.Instance.GetPlayerId());
            // A missing entry for either player, or an offline or different-map leader, ends
            // following through StopFollow.
            if (_info == null || myInfo == null)
            {
                ToolManager.Instance.ShowLineTip(LanguageManager.Get("TeamUi_55"));//“自动跟队停止：队长不在队员列表”
                StopFollow();
                return;
            }
            if (_info.IsOffline == 1)
            {                
                ToolManager.Instance.ShowLineTip(LanguageManager.GetFormat("TeamUi_54", _followTeamName));//“{S}玩家不在线”
                StopFollow();
            }
            else if(_info.PlayerMap != myInfo.PlayerMap)//看当然是看地图id 不管多少线
            {
                ToolManager.Instance.ShowLineTip(LanguageManager.Get("TeamUi_51"));
                StopFollow();
            }
            else
            {
                if (_agent == null)
                {
                    // Without a visible agent, the team-info coordinates are scaled by 0.0001, so
                    // X = 123450 gives 12.345, with H as height.
                    _autoFollowPos.Set(_info.X * 0.0001f, _info.H * 0.0001f, _info.Y * 0.0001f);
                }
                else
                {
                    Vector3 pos = _agent.GetPos();
                    _autoFollowPos.Set(pos.x, pos.y, pos.z);
                }
                // Squared distance 6 is about 2.45 units. Closer than that, no new path is
                // requested. Otherwise the path uses ignoreDistance 1 and isMove true.
                if (ToolManager.Instance.CalcDistanceSquare(MonoSingleton<CharManager>.Instance.GetHeroAgent().GetPos(), _autoFollowPos) >= 6f)
                {
                    StartFindPath(_autoFollowPos, 1, null, false, false, true);
                }
            }
        }
    }
    #endregion
}
