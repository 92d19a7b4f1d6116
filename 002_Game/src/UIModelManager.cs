/*
 * Supplies UI model renderers and the entities they show. Init creates a persistent root object
 * and loads the UIModel prefab asynchronously, keeping its camera's RenderTexture as a template.
 * Requests return null until that load finishes. After that, pooled UIModelInfo instances are
 * reused, or the prefab is cloned with its own copy of the texture. When an entity is recycled,
 * only the hero's entity is kept hidden in a cache keyed by objId; every other entity is
 * destroyed.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

public class UIModelManager : Singleton<UIModelManager>
{
    /// <summary>
    /// Refilled by RecycleUIModelInfo and drained by GetOrCreateUIModelInfo.
    /// </summary>
    private Queue<UIModelInfo> _poolUIModelInfo = new Queue<UIModelInfo>();
    /// <summary>
    /// Holds only hero entities parked by RecyclePlayer, at most one per objId; GetOrCreateEntity
    /// takes the entry out again.
    /// </summary>
    private Dictionary<uint, Entity> _dictEntity = new Dictionary<uint, Entity>();
    
    
    private Transform _tfRootUIModel;
    private GameObject _goUIModel;
    private RenderTexture _renderTexture;
    /// <summary>
    /// Incremented for each new clone, so the first clone sits at x = -1000 and the second at x =
    /// -2000.
    /// </summary>
    private int _index = 0;
    
    public override void Dispose()
    {
    }

    public override void Init()
    {
        var go = new GameObject();
        go.name = "RootUIModel";
        GameObject.DontDestroyOnLoad(go);
        _tfRootUIModel = go.transform;

        // 加载UIModel预设
        var path = "Prefab/UI/Model/UIModel.prefab";
        MonoSingleton<ResourcesManager>.Instance.LoadAsync<GameObject>(path, (goParameter) =>
        {
            _goUIModel = goParameter;
            _renderTexture = _goUIModel.transform.Find("Camera").GetComponent<Camera>().targetTexture;
            // The format is switched in the same callback that sets the template, so every clone
            // made later starts from the iPhone format.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                _renderTexture.format = RenderTextureFormat.ARGBHalf;
            }
        });
    }

    //===组件接口===
    private int GetIndex()
    {
        return ++_index;
    }

    #region UIModelInfo 管理

    public UIModelInfo GetOrCreateUIModelInfo()
    {
        // A null result means the prefab has not finished loading yet; callers must handle it.
        if (_goUIModel == null)
        {
            return null;
        }
        
        if (_poolUIModelInfo.Count > 0)
        {
            return _poolUIModelInfo.Dequeue();
        }
        else
        {
            // 创建UIModel
            var goClone = GameObject.Instantiate(_goUIModel);
            var tfClone = goClone.transform;
            tfClone.SetParent(_tfRootUIModel);
            
            // 坐标错开，目前暂不使用其ui相机，不用错开
            var idx = GetIndex();
            goClone.transform.localPosition = new Vector3(idx * -1000, 0, 0);
            
            // Each new instance gets its own copy of the template texture, so the camera of each
            // clone draws to a separate target.
            return new UIModelInfo(tfClone, GameObject.Instantiate(_renderTexture));
        }
    }

    public void RecycleUIModelInfo(UIModelInfo uiModelInfo)
    {
        if (uiModelInfo == null)
        {
            return;
        }
        // 回收agent
        uiModelInfo.ClearModel();
        
        _poolUIModelInfo.Enqueue(uiModelInfo);
    }

    #endregion

    #region RUIModelConPlayer 管理

    public Entity GetOrCreateEntity(uint objId, ObjType objType, UIModelInfo uiModelInfo)
    {
        // A cached entity is unhidden and removed from the cache, so only one holder owns it at a
        // time.
        if (_dictEntity.ContainsKey(objId))
        {
            var entity = _dictEntity[objId];
            entity.SetHide(false,"Pool");
            _dictEntity.Remove(objId);
            return entity;
        }
        else
        {
            return new Entity(objId, objType, Vector3.zero, EnumEntityType.UI, uiModelInfo);
        }
    }

    public void RecyclePlayer(Entity agent)
    {
        // 主角回收
        Entity heroAgent = MonoSingleton<CharManager>.Instance.GetHeroAgent();
        // Only the current hero's entity is cached. If one with that id is already cached, the
        // incoming one is destroyed so the cache keeps a single entry.
        if (heroAgent != null && agent.objId == heroAgent.objId)
        {
            if (_dictEntity.ContainsKey(agent.objId))
            {
                agent.OnDestroy();
                return;
            }
            else
            {
                agent.SetHide(true, "Pool");
                _dictEntity.Add(agent.objId, agent);
                return;
            }
        }
        
        agent.OnDestroy();
    }
    
    #endregion

    /// <summary>
    /// Destroys all cached hero entities and empties the cache.
    /// </summary>
    public void Clear()
    {
        foreach (var pair in _dictEntity)
        {
            pair.Value.OnDestroy();
        }
        _dictEntity.Clear();
    }

    #region 工具

    public uint ConvertId(int idx, ObjType objType)
    {
        if (objType > ObjType.TypeMask)
        {
            Logger.LogError("只能处理普通对象的ObjId转换");
            return 0;
        }

        // Types above TypeMask return 0. For example, idx 5 with a type whose value is 2 gives
        // 100000000 + 5 + 200000 = 100200005.
        return (uint)(100000000 + idx) + (uint) objType * 100000;
    }

    #endregion
}
