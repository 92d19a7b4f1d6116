/*
 * Drives one visual effect built from an EffectMeta, through None or Waiting, then Playing, then
 * Destroy. The constructor starts an asynchronous load and works out the end time. OnEffCreate
 * builds a root transform, applies quality tiers and starts the effect or parks it until its delay
 * passes. OnUpdate, called each frame by the owner of this object, starts delayed effects, follows
 * the owner's position, ends timed effects and applies hide rules. OnDestroy is the single exit
 * and can be called repeatedly. It recycles the instance, detaches the appearance listener and
 * fires the finish callback once.
 */
using System;
using UnityEngine;

/// <summary>
/// 特效
/// </summary>
public class EffectBase
{
    /// <summary>
    /// Destroy is terminal, and every path checks it to ignore late load callbacks and repeated
    /// destroy calls.
    /// </summary>
    protected enum EnumSkillEffectStep
    {
        None,
        Waiting,
        Playing,
        Destroy,
    }

    protected enum EnumLoopType
    {
        Default,
        SetLoop,
        SetNoLoop,
        Null = Default, // same as Default
    }

    // 行为
    protected EnumSkillEffectStep _step = EnumSkillEffectStep.None;
    // 配置数据
    protected EffectMeta _meta;
    public EnumEffectType effectType { get { return _meta.Type; } }
    // 所有者（有可能没有）MonoBehaviour可由Owner获取
    protected Entity _owner;
    public Entity owner { get { return _owner; } }
    // 目标objId
    protected uint _ownerObjId = 0;

    // 持续时间检测
    protected Action _finishCallback;
    protected float _startTime;
    /// <summary>
    /// Absolute Time.time at which Playing ends, or float.MaxValue when the meta has no positive
    /// duration.
    /// </summary>
    protected float _endTime;

    protected UnityEngine.Transform _tfBone = null; // 跟随骨骼
    /// <summary>
    /// A fresh GameObject that holds offset, rotation and scale. The pooled effect instance
    /// (_tfEff) sits under it, so the pooled object's own transform stays at its local defaults.
    /// </summary>
    protected Transform _tfRoot = null; // 节点
    protected Transform _tfEff = null;  // 特效本体
    protected bool _isLoadFinish = false;

    public bool isShowUIModel;
    protected AudioEffect _audioEffect;
    private bool _isFromHero;

    // UI特效档次管理
    private GameObject _goNormal;
    private GameObject _goHigh;
    private GameObject _goHideInLowQuality;

    public EffectBase(EffectMeta meta, bool isFromHero, Entity owner = null, System.Action finishCallback = null)
    {
        _meta = meta;
        _isFromHero = isFromHero;
        _owner = owner;
        _finishCallback = finishCallback;
        _startTime = UnityEngine.Time.time;
        // Delay is included, so with start 100, Delay 0.5 and Time 2 the effect ends at 102.5.
        if (_meta.Time > 0)
        {
            _endTime = _startTime + _meta.Delay + _meta.Time;
        }
        else
        {
            _endTime = float.MaxValue;
        }

        // A positive Delay keeps the effect hidden after loading until OnUpdate sees the delay
        // pass. Otherwise it starts as soon as loading finishes.
        if (_meta.Delay > 0)
        {
            _step = EnumSkillEffectStep.Waiting;
        }
        else
        {
            _step = EnumSkillEffectStep.None;
        }

        MonoSingleton<GameObjectMgr>.Instance.LoadGameObjectAsync(_meta.Path, OnEffCreate);

        // Only character owners get an appearance-change listener, which re-runs FindBone so a
        // bone-attached effect reattaches to the new model. Destroy removes the listener using the
        // stored _ownerObjId.
        if (_owner != null && _owner.objType == ObjType.Char)
        {
            _ownerObjId = _owner.objId;
            Singleton<PropertyObserverManager>.Instance.AddListener(_ownerObjId, (int)BaseProperty.CHANGED_APPR, FindBone);
        }
    }

    public virtual void OnEffCreate(GameObject go, System.Object info)
    {
        // A failed load ends the effect at once, which also fires the finish callback.
        if (go == null)
        {
            OnDestroy();
            return;
        }
        // The effect was destroyed while loading, so the instance goes straight back to the pool
        // without ever being shown.
        if(_step == EnumSkillEffectStep.Destroy)
        {
            MonoSingleton<GameObjectMgr>.Instance.RecycleGameObject(go, _meta.Path);
            return;
        }

        GameObject goRoot = new GameObject();
        goRoot.name = go.name;
        _tfRoot = goRoot.transform;
        _tfRoot.SetParent(MonoSingleton<GameObjectMgr>.Instance.CacheRootTransform); // 一定要在设置位置角度前设置父节点
        _tfRoot.localPosition = _meta.Offset;
        _tfRoot.localRotation = Quaternion.identity;
        _tfRoot.localScale = Vector3.one * _meta.Scale;

        _tfEff = go.transform;
        _tfEff.SetParent(_tfRoot);
        _tfEff.localPosition = _meta.Offset2;
        _tfEff.localRotation = Quaternion.identity;
        _tfEff.localScale = Vector3.one;

        //特效档次
		bool isCore;
        int level;
        // Core effects (from a hero and not under the same-model ban) always show both tiers.
        // Otherwise Normal needs level 1 and High needs level 2, so at level 1 only Normal is
        // visible. The ban forces level 0, which hides both.
        if (Singleton<SettingModel>.Instance.IsSameModelBan(_owner, EnumSameMode.Normal))
        {
            //屏蔽相同模型，比例设置为低
            isCore = false;
            level = 0;
        }
        else
        {
            //1：特效(增益)和召唤物(自己的英雄宠物)(小怪)--最高等级
            //2：NPC动画和掉落
            isCore = _isFromHero;
            //设置的档次
            level = Singleton<SettingModel>.Instance.GetNumberApp(SystemType.Effect);
        }

        Transform tfNormal = _tfEff.Find("Normal");
        if (tfNormal != null)
        {
            _goNormal = tfNormal.gameObject;
            if (isCore)
            {
                _goNormal.SetActive(true);
            }
            else
            {
                _goNormal.SetActive(level >= 1);
            }
        }
        else
        {
            _goNormal = null;
        }

        Transform tfHigh = _tfEff.Find("High");
        if (tfHigh != null)
        {
            _goHigh = tfHigh.gameObject;
            if (isCore)
            {
                _goHigh.SetActive(true);
            }
            else
            {
                _goHigh.SetActive(level >= 2);
            }
        }
        else
        {
            _goHigh = null;
        }
        
        //UI特效适配 不足最高显示等级时隐藏
		Transform tfOnlyHigh = _tfEff.Find("HideInLowQuality");
        if (tfOnlyHigh != null)
        {
            _goHideInLowQuality = tfOnlyHigh.gameObject;
            int qualityLevel = UnityEngine.QualitySettings.GetQualityLevel();
            // Shown at any quality level above the lowest (index 0).
            _goHideInLowQuality.SetActive(qualityLevel > 0);
        }
        else
        {
            _goHideInLowQuality = null;
        }

        _isLoadFinish = true;

        // Playing is left alone here, because only None and Waiting are possible before loading
        // sets up the transforms.
        if (_step == EnumSkillEffectStep.Waiting)
        {
            _tfEff.gameObject.SetActive(false);
        }
        else if (_step == EnumSkillEffectStep.None)
        {
            OnStart();
        }

        if (_owner != null && (_owner.type == EnumEntityType.UI))
        {
            Singleton<ToolManager>.Instance.SetLayerRecursively(_tfEff, LayerMask.NameToLayer("UIModel"));
        }
    }

    public virtual void OnUpdate(float deltaTime)
    {
        if (_step == EnumSkillEffectStep.Waiting)
        {
            // Both conditions are needed: the delay may pass before the asynchronous load
            // finishes, and OnStart needs _tfEff.
            if (_isLoadFinish && UnityEngine.Time.time > _startTime + _meta.Delay)
            {
                OnStart();
            }
        }
        else if (_step == EnumSkillEffectStep.Playing)
        {
            float curTime = UnityEngine.Time.time;
            if (curTime > _endTime)
            {
                OnDestroy();
            }
            else if (_meta.Time == 0)
            {
                OnPositionUpdate(deltaTime);
            }
            else if (_endTime == float.MaxValue && curTime > _startTime + 10f)  // 持续时间<=0的特效必须依靠会话控制销毁
            {
                Logger.LogError("[特效]特效超时10秒未销毁，请检查配置:" + _meta.Path);
                OnDestroy();
            } 
            else
            {
                OnPositionUpdate(deltaTime);
            }

            // Re-evaluated every frame while Playing. The effect is visible while the owner's
            // ComMove component is enabled, hidden while it is disabled, and left unchanged if the
            // owner has no ComMove.
            if (_meta.HideOn == EnumEffectHideOn.CharStopMove)
            {
                var com = _owner.GetComponent<ComMove>(false);
                if(com == null) return;
                if (com.isEnable)
                {
                    SetHide(false);
                }
                else
                {
                    SetHide(true);
                }
            }
        }
    }

    public virtual void OnStart()
    {
        // The effect is marked Playing and activated before positioning, because OnInitPosition
        // may destroy it when the owner is gone.
        _step = EnumSkillEffectStep.Playing;
        _tfEff.gameObject.SetActive(true);
        PlayWeaponTrail();
        OnInitPosition();
        // Checked after positioning so a destroyed effect does not start its sound.
        if (_step == EnumSkillEffectStep.Destroy)
        {
            return;
        }
        PlayEffectAudio();
    }

    private void PlayWeaponTrail()
    {

    }

    private void StopWeaponTrail()
    {

    }   

    public virtual void OnInitPosition()
    {
        if (_owner == null || _owner.isDestroy || !_owner.isInitFinish)
        {
            OnDestroy();
            return;
        }
        // Sets the starting facing from the owner. FindBone may then override rotation with the
        // meta's Angle once the root is parented.
        _tfRoot.rotation = _owner.GetRotation();
        FindBone();
        OnPositionUpdate(0); // 初始化位置后改为跟随位置刷新
    }

    /// <summary>
    /// The parameters match the property-listener signature and are not used. The method only
    /// reattaches the root from the current meta and owner.
    /// </summary>
    public virtual void FindBone(PropertyData.Property prop = null, uint objId = 0)
    {
        // Returns early when the load has not built the root yet, and for OnAppr effects, which
        // are never reparented.
        if (_tfRoot == null || _meta.Type == EnumEffectType.OnAppr)
        {
            return;
        }
        if (!String.IsNullOrEmpty(_meta.Bone))
        {
            if (_owner == null || _owner.isDestroy || !_owner.isInitFinish)
            {
                OnDestroy();
                return;
            }
            // Bone is split on '|' and only the second segment is used as the bone name, so the
            // value must contain a '|'. The lookup runs against the owner's default appearance
            // type.
            string[] str = _meta.Bone.Split('|');
            EnumApprType type;
            ComChar comChar = _owner.GetComponent<ComChar>(true);
            type = comChar.GetDefaultApprType();
            string boneName = str[1];
            _tfBone = comChar.FindBone(type, boneName);
            if (_tfBone == null)
            {
                Logger.LogError(string.Format("[特效] {0} 在 {1} 身上未找到跟随骨骼 {2}", _meta.Path, _owner.GetGameObjectName(), _meta.Bone));
                return;
            }
            else
            {
                // Once parented to the bone, the root follows it automatically. A non-null _tfBone
                // also makes OnPositionUpdate skip manual placement.
                _tfRoot.SetParent(_tfBone);
                _tfRoot.localScale = Vector3.one * _meta.Scale;
                _tfRoot.localPosition = _meta.Offset;
                Quaternion rot = Quaternion.identity;
                rot.eulerAngles = _meta.Angle;
                _tfRoot.localRotation = rot;
            }
        }
        else if (_meta.Type == EnumEffectType.OnTarget || _meta.Type == EnumEffectType.OnOwner)
        {
            // Without a bone, OnTarget and OnOwner effects are parented to the owner entity
            // itself, with the same offset, scale and angle rules.
            _owner.SetChild(_tfRoot);
            _tfRoot.localScale = Vector3.one * _meta.Scale;
            _tfRoot.localPosition = _meta.Offset;
            Quaternion rot = Quaternion.identity;
            rot.eulerAngles = _meta.Angle;
            _tfRoot.localRotation = rot;
        }
    }

    public virtual void OnPositionUpdate(float deltaTime)
    {
        if (_tfRoot == null)
        {
            return;
        }

        // Any effect that is parented (bone, target or owner) or has no live owner keeps its
        // current placement. Only free-standing effects are moved by hand here.
        if (_meta.Type == EnumEffectType.OnAppr || _tfBone != null || _meta.Type ==EnumEffectType.OnTarget || _meta.Type==EnumEffectType.OnOwner || _owner == null || _owner.isDestroy)  //因为设置了父节点后会自动跟随移动，因此不影响
        {
            return;
        }
        // Char rotation copies the owner's world facing each frame. Any other type pins the root
        // to the meta's Angle in world space, ignoring the owner's turns.
        if (_meta.RotateType == EnumEffectRotateType.Char)
        {
            _tfRoot.rotation = _owner.GetRotation();
        }
        else
        {
            Quaternion rot = Quaternion.identity;
            rot.eulerAngles = _meta.Angle;
            _tfRoot.rotation = rot;
        }
        _tfRoot.position = _owner.GetPos();
    }

    public virtual void OnDestroy()
    {
        if (_step == EnumSkillEffectStep.Destroy)
        {
            return;
        }
        _step = EnumSkillEffectStep.Destroy;
        // With DelayDestroy, the particle systems are stopped so emission ends, but the object
        // stays until TimeManager calls Destroy after DelayDestroy. Without it, cleanup is
        // immediate.
        if (_meta.DelayDestroy > 0 && _tfEff != null)
        {
            var pss = _tfEff.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < pss.Length; i++)
            {
                pss[i]?.Stop();
            }

            Singleton<TimeManager>.Instance.DelayDoByTime(_meta.DelayDestroy, Destroy);
        }
        else
        {
            Destroy();
        }

        // Runs on both paths and right away, even when the visual cleanup is delayed.
        StopEffectAudio();
    }

    private void Destroy()
    {
        StopWeaponTrail();
        if (_tfEff != null)
        {
            // The layer is switched before the instance goes back to the pool.
            Singleton<ToolManager>.Instance.SetLayerRecursively(_tfEff, UnityEngine.LayerMask.NameToLayer("Clip4"));
            MonoSingleton<GameObjectMgr>.Instance.RecycleGameObject(_tfEff.gameObject, _meta.Path); // 回收资源
            _tfEff = null;
        }

        if (_tfRoot != null)
        {
            GameObject.Destroy(_tfRoot.gameObject);
            _tfRoot = null;
        }

        if (_ownerObjId > 0)
        {
            Singleton<PropertyObserverManager>.Instance.RemoveListener(_ownerObjId, (int)BaseProperty.CHANGED_APPR, FindBone);
            _ownerObjId = 0;
        }

        // The callback is cleared after invoking, so it fires at most once even though Destroy can
        // also be reached through a delayed timer.
        if (_finishCallback != null)
        {
            _finishCallback.Invoke();
            _finishCallback = null;
        }
    }

    public bool IsDestroy()
    {
        return _step == EnumSkillEffectStep.Destroy;
    }

    private void SetHide(bool isHide)
    {
        if (_tfEff == null)
        {
            return;
        }
        _tfEff.gameObject.SetActive(!isHide);
    }

    private void PlayEffectAudio()
    {
        if (_meta != null && !string.IsNullOrEmpty(_meta.EffectAudio) && _tfEff != null)
        {
            // EffectAudio is expected as delay|sound, with the delay in milliseconds. For example,
            // 250|x plays x after 0.25 s, and a negative delay such as -1|x plays it looping.
            string[] strArr = _meta.EffectAudio.Split('|');
            if (strArr.Length < 2)
            {
                return;
            }

            float delayTime = int.Parse(strArr[0]) * 0.001f;
            bool isLoop = delayTime < 0;
            // Any previous sound from this effect is released first, so only one AudioEffect is
            // tracked.
            StopEffectAudio();
            _audioEffect = MonoSingleton<AudioManager>.Instance.Play3DSound(strArr[1], delayTime, true, isLoop ,true, _tfEff.position);
        }
    }
    
    private void StopEffectAudio()
    {
        if (_audioEffect != null)
        {
            // Clears the loop flag and leaves the handle in place, so a one-shot sound is not cut
            // short.
            _audioEffect.SetIsLoop(false);
        }
    }

    public bool IsLoadFinish()
    {
        return _isLoadFinish;
    }
}
