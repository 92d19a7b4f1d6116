/*
 * Shows one 3D entity inside a FairyGUI graph by having a dedicated camera render into a
 * RenderTexture. The constructor points the camera at that texture. ShowModel puts a fresh Image
 * into the graph, gets or creates the entity from UIModelManager, attaches components that depend
 * on ObjType and starts a per-frame tick. The texture reaches the Image only in OnLoadAllAppr,
 * once all parts have loaded. ClearModel stops the tick and hands the entity back to the manager.
 */
using FairyGUI;
using Google.Protobuf.Collections;
using NetCmd;
using UnityEngine;

public class UIModelInfo
{
    /// <summary>
    /// Set at the end of ShowModel and cleared in ClearModel. OnUpdate does nothing while it is
    /// false.
    /// </summary>
    private bool _isEnable;

    private Transform _tfUIModel;
    private Transform _tfCamera;
    private RenderTexture _renderTexture;
    private Transform _tfLight;

    private GGraph _graph;
    private Image _image;

    private Entity _agent;
    private ComAction _comAction;
    
    public UIModelInfo(Transform tfUIModel, RenderTexture rt)
    {
        _tfUIModel = tfUIModel;
        _renderTexture = rt;
        
        
        _tfCamera = tfUIModel.Find("Camera");
        _tfLight = tfUIModel.Find("UIModelLight");
        // The camera renders into the texture passed in; OnLoadAllAppr later wraps this same
        // texture in an NTexture for the Image.
        _tfCamera.GetComponent<Camera>().targetTexture = _renderTexture;
    }

    public void ShowModel(GGraph graph, ObjType objType, PropertyData playerPropertyData, bool isTry = false, float width = 1024, float height = 1024)
    {
        _graph = graph;
        // Any Image from an earlier call is disposed before the new one replaces it as the graph's
        // native object.
        _image?.Dispose();
        _image = new Image()
        {
            size = new Vector2(width, height),
            blendMode = BlendMode.One_OneMinusSrcAlpha,
            shader = "FairyGUI/Image_Opaque"
        };
        _graph.SetNativeObject(_image);

        // An existing agent is only re-linked to this instance, so objType and property data from
        // a later call do not change its components. ClearModel has to run first to show a
        // different object.
        if (_agent == null)
        {
            _agent = UIModelManager.Instance.GetOrCreateEntity(playerPropertyData.ObjId, objType, this);
            _agent.SetUIModelInfo(this);
            if (objType == ObjType.Player)
            {
                _agent.GetComponent<ComPlayer>(true, playerPropertyData);
                _comAction = _agent.GetComponent<ComActionPlayer>();
            }
            else if (objType == ObjType.Monster)
            {
                _agent.GetComponent<ComMonster>(true, playerPropertyData);
                _comAction = _agent.GetComponent<ComActionNpc>();
            }
            else if (objType == ObjType.Pet)
            {
                _agent.GetComponent<ComPet>(true, playerPropertyData);
                _comAction = _agent.GetComponent<ComActionNpc>();
            }
            else if (objType == ObjType.NPC)
            {
                var com = _agent.GetComponent<ComNpc>(true, playerPropertyData);
                // For an NPC, the action component depends on isPlayerAppr: a player-style NPC
                // gets the player action component, and the others get the NPC one.
                _comAction = com.isPlayerAppr ? _agent.GetComponent<ComActionPlayer>() : _agent.GetComponent<ComActionNpc>();
            }
            else if (objType == ObjType.Riding)
            {
                _agent.GetComponent<ComRiding>(true, playerPropertyData);
                _comAction = _agent.GetComponent<ComActionNpc>();
            }
            else
            {
                Logger.LogError("未定义的RT对象类型");
                // For an unlisted type this returns after _agent has been created. No action
                // component, light rotation or tick is set up.
                return;
            }

            // The light's rotation comes from the entity's ComChar and is set only when the entity
            // is first created.
            _tfLight.eulerAngles = _agent.GetComponent<ComChar>().GetLightRot();
        }
        else
        {
            _agent.SetUIModelInfo(this);
        }

        if (playerPropertyData is PlayerPropertyData)
        {
            _agent.SetPlayerData(playerPropertyData as PlayerPropertyData);
        }
        _agent.isTry = isTry;
        _agent.GetComponent<ComAction>(false)?.ForbidPlay(_agent.isTry);

        // Removing before adding keeps OnUpdate registered only once when ShowModel is called
        // again.
        Timers.inst.Remove(OnUpdate);
        Timers.inst.AddUpdate(OnUpdate);
        _isEnable = true;
        
        //创建变身镜像
        if (objType == ObjType.Player)
        {
            // Only player models get the transfiguration copy, and it is created on every
            // ShowModel call for a player.
            TransfigurationCreateModel();
        }
    }

    public ComAction GetComAction()
    {
        return _comAction;
    }

    /// <summary>
    /// UIModel部件全部加载完毕
    /// </summary>
    public void OnLoadAllAppr()
    {
        // Returns early if the model was cleared before its parts finished loading.
        if (_agent == null)
        {
            return;
        }
        _agent.SetParent(_tfUIModel, true);
        _agent.GetComponent<ComChar>(false).InitUIScale();
        // The Image gets its texture only here, so it shows nothing until loading is complete.
        _image.texture = new NTexture(_renderTexture);

        var offset = _agent.GetModelUIOffset();
        // A zero offset leaves the entity's local position as it is.
        if (offset != Vector3.zero)
        {
            _agent.SetLocalPostion(offset);
        }
        
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.UIModelLoaded);
    }

    public void ClearModel()
    {
        _isEnable = false;
        Timers.inst.Remove(OnUpdate);
        if (_agent != null)
        {
            // The manager keeps the hero's entity hidden for reuse and destroys any other entity.
            UIModelManager.Instance.RecyclePlayer(_agent);
            _agent = null;
        }
    }

    /// <summary>
    /// 创建变身镜像
    /// </summary>
    public void TransfigurationCreateModel()
    {
        // Requires _agent to be set, so it must follow ShowModel for a player.
        ComPlayer comPlayer = _agent.GetComponent<ComPlayer>(true);
        comPlayer.TransfigurationCreateModel();
    }
    
    /// <summary>
    /// 修改形象
    /// </summary>
    public void ChangeModel(RepeatedField<PerProperty> data)
    {
        // Property data is updated before ChangeModel so that the rebuild reads the new values.
        _agent.GetComponent<ComProperty>(true).UpdatePropertyData(data);
        _agent.GetComponent<ComChar>(true).ChangeModel();
    }

    #region 去动作

    public void SetAgentAngleY(int angle)
    {
        if (_agent == null)
        {
            return;
        }
        _agent.SetAngleY(angle);
    }

    #endregion

    #region Tick

    private void OnUpdate(object param)
    {
        if (!_isEnable)
        {
            return;
        }
        // Advances the chosen action component by the frame's delta time.
        _comAction.OnUpdate(Time.deltaTime);
    }

    #endregion
}
