/*
 * Connects the hero entity, scene loading and player input to the hero's AI behaviour. Whichever
 * of two events arrives second, hero initialisation or the scene-change-finished event, runs the
 * pending scene callback and sets up the hero's custom shadow. SetHeroAgent can also run the
 * callback once both flags are set. Screen clicks are raycast into grid-point edits, character
 * selection, click-to-move or a transmit panel. Skill aiming moves a preloaded decal marker over
 * the ground and stores the release point. A timed loading wait pauses hero automation and can
 * restart dungeon auto-fight afterwards.
 */
using System;
using DG.Tweening;
using FairyGUI;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using RenderSettings = UnityEngine.RenderSettings;

public class AIModel : Singleton<AIModel>
{
    Entity _hero;
    ComHero _comHero;

    /// <summary>
    /// Set when hero initialisation finishes before the scene change does; cleared once the pending
    /// callback has run.
    /// </summary>
    private bool _isHeroCreated = false;
    public bool IsHeroCreated
    {
        get { return _isHeroCreated; }
        set { _isHeroCreated = value; }
    }
    
    //场景切换回调
    private bool _isSceneChangeFinish = false;
    /// <summary>
    /// Runs once and is then cleared, after both the hero and the scene are ready.
    /// </summary>
    private Action _sceneChangeCallback = null;
    public Action SceneChangeCallback
    {
        get { return _sceneChangeCallback; }
        set { _sceneChangeCallback = value; }
    }
    public bool IsSceneChangeFinish => _isSceneChangeFinish;

    Vector3 _posSkillTarget; //技能目标位置
    /// <summary>
    /// Ground, Char and Hero layers, used to pick clickable things; _layerMaskGround is used for
    /// grid-point edits.
    /// </summary>
    int _layerMaskCharGround;
    int _layerMaskGround;

    /// <summary>
    /// Static skill-range decal marker, filled in by PreLoad and moved by the skill touch methods.
    /// </summary>
    static GameObject _goSkillRange;
    static DecalProjector _decalProjector;

    public override void Dispose()
    {
    }

    public override void Init()
    {
        Singleton<EventCenter>.Instance.AddListener(EventEnum.HeroInitFinish, OnHeroInitFinish);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnSceneChangeFinish, OnSceneChange);

        _layerMaskCharGround = LayerMask.GetMask("Ground", "Char", "Hero");
        _layerMaskGround = LayerMask.GetMask("Ground");
    }

    public void PreLoad()
    {
        // Loads asynchronously; the marker fields stay null until the load finishes, and the touch
        // methods rely on them. Kept through CleanUp: the first scene switch may come before the load finishes.
        MonoSingleton<GameObjectMgr>.Instance.LoadGameObjectAsync("Prefab/Decal/URPDecalProjector.prefab", (go,info) =>
        {
            if (go != null)
            {
                _goSkillRange = go;
                _goSkillRange.SetActive(false);
                _goSkillRange.transform.SetParent(MonoSingleton<GameObjectMgr>.Instance.CacheRootTransform);
                _decalProjector = _goSkillRange.GetComponent<DecalProjector>();
            }
        }, null, true);
    }

    /// <summary>
    /// Besides storing the hero and its ComHero, this runs the pending scene callback if both
    /// readiness flags are already set. It then resets both flags so the next scene switch starts
    /// the handshake again.
    /// </summary>
    public void SetHeroAgent(Entity agent)
    {
        _hero = agent;
        _comHero = agent?.GetComponent<ComHero>();
        if (_isHeroCreated && _isSceneChangeFinish && _sceneChangeCallback != null)
        {
            _sceneChangeCallback();
            _sceneChangeCallback = null;
             
            _isSceneChangeFinish = false;
            _isHeroCreated = false;
        }     
    }

    /// <summary>
    /// Raycasts up to 100 units from the mouse position. The checks run in order: with the
    /// grid-point editor enabled, LeftControl adds a point and LeftAlt removes one; otherwise the
    /// first Char, Map or Transmit hit is handled.
    /// </summary>
    public void OnClickScene(EnumEntityType type = EnumEntityType.Normal)
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        if (Singleton<ScenePVPEditorModel>.Instance.isEnable && Input.GetKey(KeyCode.LeftControl))
        {
            if (Physics.Raycast(ray, out var hit, 100, _layerMaskGround))
            {
                var gridWidth = Singleton<ScenePVPEditorModel>.Instance.gridWidth;
                // Snaps the hit to the editor grid on x and z, keeping its height. For example,
                // with gridWidth 0.5 and hit x 1.3: 1.3 / 0.5 = 2.6, which rounds to 3, giving x =
                // 1.5.
                var x = Mathf.Round(hit.point.x / gridWidth) * gridWidth;
                var z = Mathf.Round(hit.point.z / gridWidth) * gridWidth;
                Singleton<ScenePVPEditorModel>.Instance.AddPoint(new Vector3(x, hit.point.y, z));
            }
            return;
        }

        if (Singleton<ScenePVPEditorModel>.Instance.isEnable && Input.GetKey(KeyCode.LeftAlt))
        {
            if (Physics.Raycast(ray, out var hit, 100, _layerMaskGround))
            {
                var gridWidth = Singleton<ScenePVPEditorModel>.Instance.gridWidth;
                var x = Mathf.Round(hit.point.x / gridWidth) * gridWidth;
                var z = Mathf.Round(hit.point.z / gridWidth) * gridWidth;
                Singleton<ScenePVPEditorModel>.Instance.RemovePoint(new Vector3(x, hit.point.y, z));
            }
            return;
        }

        if (Physics.Raycast(ray, out var hit2, 100, _layerMaskCharGround))
        {
            if(hit2.collider.CompareTag("Char"))
            {
                var charInfo = hit2.collider.GetComponent<CharInfo>();
                if (charInfo != null)
                {
                    Entity clickedAgent = MonoSingleton<CharManager>.Instance.GetAgentByObjId(charInfo.GetObjId());
                    if (clickedAgent != null)
                    {
                        // Only the Normal entity type selects the clicked character. Any Char hit
                        // still returns and never falls through to the ground handling.
                        if (type == EnumEntityType.Normal)
                        {
                            Singleton<AISearchTargetModel>.Instance.OnClickChar(clickedAgent);
                        }
                    }
                }
                return;
            }
            if (hit2.collider.CompareTag("Map"))
            {
                if(_hero != null)
                {
                    // The lock is cleared before the joystick check, so a ground click drops the
                    // locked target even while stick or keyboard movement blocks pathing.
                    Singleton<AISearchTargetModel>.Instance.LockTargetData.ClearTarget();  //通过点击地面寻路，清除锁定的敌人
                    if (_hero.GetComponent<ComJoyStick>().IsJoyStickOrKeyboardMoving())
                    {
                        return;
                    }
                    
                    // Stops every other hero automation first so the new path to the clicked point
                    // is not overridden.
                    MonoSingleton<AIManager>.Instance.StopAutoAttack();
                    MonoSingleton<AIManager>.Instance.StopAutoFight();
                    MonoSingleton<AIManager>.Instance.StopFollow();
                    Singleton<AIFindPathModel>.Instance.StartFindPath(hit2.point);
                    Singleton<EventCenter>.Instance.Broadcast(EventEnum.StopAutoMove);
                }

                return;
            }


            if (hit2.collider.CompareTag("Transmit"))
            {
                MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.TransmitView, 0, false, 1);
            }
        }
    }

    public bool IsInterruptFindPathToFight()
    {
        // True only inside a normal dungeon that currently has a trigger set.
        return Singleton<DungeonModel>.Instance.CheckInNormalDungeon() && Singleton<DungeonModel>.Instance.curDupTriggerMeta != null;
    }

    /// <summary>
    /// The hero-side half of the readiness handshake. If the scene has already finished and a hero
    /// is set, the callback runs now. Otherwise the hero is marked as created, and OnSceneChange or
    /// SetHeroAgent will finish the handshake.
    /// </summary>
    void OnHeroInitFinish(object obj = null)
    {
        if(_isSceneChangeFinish && _hero != null)
        {
            _sceneChangeCallback?.Invoke();
            _sceneChangeCallback = null;          
            _isSceneChangeFinish = false;

            InitCustomShadow();
        }
        else
        { 
            IsHeroCreated = true;
        }
    }

    void OnSceneChange(object obj)
    {
        // This scene id skips both the editor check and the readiness handshake.
        if (MonoSingleton<LoadSceneManager>.Instance.sceneId == "52")
        {
            return;
        }
        // Editor-only check: logs the first mesh with a "grass" shader whose light probes are not
        // off, then stops scanning renderers.
        if (Application.isEditor)
        {
            SceneManager.GetActiveScene();
            MeshRenderer[] activeMeshRenderers = UnityEngine.Object.FindObjectsOfType<MeshRenderer>();
            foreach (MeshRenderer meshRenderer in activeMeshRenderers)
            {
                //检查光照探针是否正确
                if (meshRenderer.sharedMaterial && meshRenderer.sharedMaterial.shader.name.Contains("grass") && meshRenderer.lightProbeUsage != LightProbeUsage.Off)
                {
                    Debug.LogError(meshRenderer.gameObject.name + "的光照探针需要关闭!");
                    break;
                }
                else if (meshRenderer.sharedMaterials != null && meshRenderer.sharedMaterials.Length > 0)
                {
                    foreach (Material material in meshRenderer.sharedMaterials)
                    {
                        if (material != null && material.shader.name.Contains("grass") && meshRenderer.lightProbeUsage != LightProbeUsage.Off)
                        {
                            Debug.LogError(meshRenderer.gameObject.name + "的光照探针需要关闭!");
                            break;
                        }
                    }
                }
            }
        }
        // The scene-side half of the handshake, mirroring OnHeroInitFinish.
        if (_isHeroCreated && _hero != null)
        {
            _sceneChangeCallback?.Invoke();
            _sceneChangeCallback = null;
            _isHeroCreated = false;
            
            InitCustomShadow();
        }
        else
        {
            _isSceneChangeFinish = true;
        }
    }

    /// <summary>
    /// Adds the shadow renderer to the hero's GameObject the first time; on later scene changes it
    /// re-initialises the existing one.
    /// </summary>
    void InitCustomShadow()
    {
        Entity agent = MonoSingleton<CharManager>.Instance.GetHeroAgent();
        if (agent != null)
        {
            if (agent.GetComponentOnGameObject<CustomShadowMapRenderer>() == null)
            {
                agent.AddComponentOnGameObject<CustomShadowMapRenderer>();
            }
            else
            {
                agent.GetComponentOnGameObject<CustomShadowMapRenderer>().Init();
            }
        }
    }

    /// <summary>
    /// Server answer to a skill request. Success plays the start effect and drops the cached data
    /// for that skill; failure cancels the skill.
    /// </summary>
    public void OnUseSkillAck(bool isSuccess, int skillId)
    {
        if (isSuccess)
        {
            _hero.GetComponent<ComSkill>().PlaySkillStartEffect();
            MonoSingleton<AIManager>.Instance.ClearSkillDataCacheById(skillId);
        }
        else
        {
            _hero.GetComponent<ComSkill>().CancelSkill(skillId);
        }
    }

    /// <summary>
    /// Time before which the hero does not count as idle. Starting at 0 means InIdle can return
    /// true before UpdateIdleTime is ever called.
    /// </summary>
    float _startidleTime = 0f;
    /// <summary>
    /// Pushes idle detection 3 seconds into the future and clears the best-agent choice.
    /// </summary>
    public void UpdateIdleTime()
    {
        _startidleTime = Time.time + 3f;
        Singleton<AISearchTargetModel>.Instance.LockTargetData.SetBestAgent(null);
    }

    /// <summary>
    /// True only when a live hero has none of jump, trajectory, skill, move or die active, and the
    /// UpdateIdleTime delay has passed.
    /// </summary>
    public bool InIdle()
    {
        Entity hero = MonoSingleton<CharManager>.Instance.GetHeroAgent();
        if (hero == null || hero.isDestroy)
        {
            return false;
        }
        var comJump = hero.GetComponent<ComJump>();
        if (comJump.isEnable)
        {
            return false;
        }
        var comTrajectory = hero.GetComponent<ComTrajectory>();
        if (comTrajectory.isEnable)
        {
            return false;
        }
        var comSkill = hero.GetComponent<ComSkill>();
        if (comSkill.isEnable)
        {
            return false;
        }
        var comMove = hero.GetComponent<ComMove>();
        if (comMove.isEnable)
        {
            return false;
        }
        var die = hero.GetComponent<ComDie>();
        if (die.isEnable)
        {
            return false;
        }
        return _startidleTime - Time.time < 0;
    }

    bool _isWaitLoading = false;
    float _isWaitLoadingEnd = 0;
    /// <summary>
    /// Returns true for every call while waiting. After the deadline, a visible loading panel
    /// extends it by 1 second; otherwise the wait stops, and this call still returns true.
    /// </summary>
    public bool IsWaitLoading()
    {
        if (_isWaitLoading)
        {
            if (_isWaitLoadingEnd - Time.time < 0)
            {
                if (MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.LoadingView))
                {
                    _isWaitLoadingEnd = Time.time + 1f;
                }
                else
                {
                    StopWaitLoading();
                }
            }
            return true;
        }
        return false;
    }

    Timer enterDungeonAutoFight;
    /// <summary>
    /// Ignored while already waiting. Otherwise it sets a 3-second deadline and stops pathing,
    /// auto-attack and follow; auto-fight stops only when requested.
    /// </summary>
    public void StartWaitLoading(bool isStopAutoFight = false)
    {
        if(_isWaitLoading)
        {
            return;
        }
        _isWaitLoading = true;
        _isWaitLoadingEnd = Time.time + 3f;
        Singleton<AIFindPathModel>.Instance.StopFindPath();
        MonoSingleton<AIManager>.Instance.StopAutoAttack();
        MonoSingleton<AIManager>.Instance.StopFollow();
        if(isStopAutoFight)
            MonoSingleton<AIManager>.Instance.StopAutoFight();
    }
    /// <summary>
    /// In dungeons that use auto-fight, this schedules EnterDungeonAutoFight 2 seconds later.
    /// CancelEnterDungeon can stop that timer.
    /// </summary>
    public void StopWaitLoading()
    {
        if (!_isWaitLoading)
        {
            return;
        }
        _isWaitLoading = false;
        if (Singleton<DungeonModel>.Instance.IsAutoFightInDungeon())
        {
           enterDungeonAutoFight = Singleton<TimeManager>.Instance.DelayDoByTime(2f, EnterDungeonAutoFight);
        }
    }
    
    /// <summary>
    /// Runs from the timer set in StopWaitLoading, and releases it before checking whether the
    /// current dungeon still wants auto-fight.
    /// </summary>
    public void EnterDungeonAutoFight()
    {
        enterDungeonAutoFight.Stop();
        enterDungeonAutoFight = null;
        if (Singleton<DungeonModel>.Instance.curDungeonMeta != null && Singleton<DungeonModel>.Instance.curDungeonMeta.IsAutoFight)
        {
            MonoSingleton<AIManager>.Instance.StartAutoFight();
        }
    }
    
    public void CancelEnterDungeon()
    {
        if (enterDungeonAutoFight == null)
        {
            return;
        }
        enterDungeonAutoFight.Stop();
        enterDungeonAutoFight = null;
    }

    public Vector3 GetCurTargetPos()
    {
        if(_hero == null)
        {
            // Sentinel position returned when no hero is set.
            return new Vector3(-100000, -100000, -100000);
        }
        return _hero.GetComponent<ComMove>().GetCurTargetPos();
    }

    Vector3 _selectStartPos = Vector3.zero;

    /// <summary>
    /// Percentages are scaled by the skill distance, so 0.5, 0 with distance 8 gives a 4-unit
    /// offset on x. That offset is rotated by the camera yaw and added to _selectStartPos.
    /// </summary>
    public void OnSkillTouchMove(SkillData skill, float percentX, float percentY)
    {
        var offset = new Vector2(percentX * skill.Meta.SkillDistance, percentY * skill.Meta.SkillDistance);
        var worldTargetPos = new Vector3(offset.x, 0, offset.y);
        worldTargetPos = Singleton<ToolManager>.Instance.RotateVector3(worldTargetPos, Vector3.up, ComCameraFollow.cameraAngleY);
        
        worldTargetPos = worldTargetPos + _selectStartPos;
        float height = Singleton<MapManager>.Instance.GetHeightFromScene(worldTargetPos, 0.5f, 6f);
        // A height of zero or less counts as no ground here. The method then walks back toward the
        // hero in 0.2-unit steps and takes the first sample with positive height. For a distance
        // of 1 there are 5 steps, tried at t = 0.8, 0.6, 0.4, 0.2 and 0. If no sample is found, or
        // the distance is under 0.2, the unresolved point is kept.
        if (height <= 0)
        {
            int steps = (int)(Singleton<ToolManager>.Instance.CalcDistance(_hero.GetPos(), worldTargetPos) / 0.2f);
            for (int i = steps - 1; i >= 0; i--)
            {
                float t = i * 1.0f / steps;
                Vector3 samplePos = Vector3.Lerp(_hero.GetPos(), worldTargetPos, t);
                samplePos.y = Singleton<MapManager>.Instance.GetHeightFromScene(samplePos, 0.5f, 6f);
                if (samplePos.y > 0)
                {
                    worldTargetPos = samplePos;
                    break;
                }
            }
        }
        else
        {
            worldTargetPos.y = height;
        }
       
        // Raised 0.5 units so the decal sits above the ground.
        _goSkillRange.transform.position = worldTargetPos + new Vector3(0f, 0.5f, 0f);
    }

    /// <summary>
    /// The marker's last position becomes the skill target even when the auto-fight hero check then
    /// blocks the release.
    /// </summary>
    public void OnSkillTouchEnd(SkillData skill)
    {
        MonoSingleton<AIManager>.Instance.CancelPickUp();
        _goSkillRange.SetActive(false);
        SetPosSkillTarget(_goSkillRange.transform.position);

        if (!MonoSingleton<AIManager>.Instance.AutoFightHeroCheck())
        {
            return;
        }

        MonoSingleton<AIManager>.Instance.ReleaseSkill(skill, true);
    }

    public Vector3 GetPosSkillTarget()
    {
        return _posSkillTarget;
    }
    public void SetPosSkillTarget(Vector3 pos)
    {
        _posSkillTarget = pos;
    }
    /// <summary>
    /// Records the target position only for skills cast by the hero.
    /// </summary>
    public void SetPosSkillTarget(Entity relEntity, Entity target)
    {
        if (!relEntity.isHero)
        {
            return;
        }
        _posSkillTarget = target.GetPos();
    }
}
