/*
 * Hosts a 3D character model inside a FairyGUI graph and lets a horizontal drag rotate it. The
 * model holder comes from UIModelManager on the first ShowModel and is handed back by ClearModel.
 * Until a holder exists, the rotate, change-model and action calls do nothing.
 */
using FairyGUI;
using UnityEngine;

public class CommonModelCom : GComponent
{
    public const string URL = "ui://Common/CommonModelCom";

    GGraph graph_model;

    private UIModelInfo _uiModelInfo;

    Vector2 _beginTouch = Vector2.zero;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        graph_model = this.GetChild("graph_model").asGraph;
    }

    /// <summary>
    /// 显示人物模型
    /// </summary>
    public void ShowModel(ObjType objType, PropertyData playerPropertyData, bool isTry = false)
    {
        // Reuses the held holder across calls and creates one only when none is held; if creation
        // fails, nothing is shown.
        if (_uiModelInfo == null)
            _uiModelInfo = Singleton<UIModelManager>.Instance.GetOrCreateUIModelInfo();
        if (_uiModelInfo == null)
            return;
        _uiModelInfo.ShowModel(graph_model, objType, playerPropertyData, isTry, width, height);
    }

    public void ClearModel()
    {
        if (_uiModelInfo != null)
        {
            // Returns the holder to the manager and forgets it, so the next ShowModel takes a
            // fresh one.
            Singleton<UIModelManager>.Instance.RecycleUIModelInfo(_uiModelInfo);
            _uiModelInfo = null;
        }
    }

    /// <summary> 技能变身重新创建模型  配合召唤兽变身出战状态使用 </summary>
    public void TransfigurationCreateModel()
    {
        if (_uiModelInfo != null)
        {
            _uiModelInfo.TransfigurationCreateModel();
        }
    }
    public void OnTouchBeginCall(EventContext context)
    {
        // Records the drag start and captures the touch, so move events keep arriving here.
        _beginTouch.x = context.inputEvent.position.x;
        _beginTouch.y = context.inputEvent.position.y;
        context.CaptureTouch();
    }

    public void OnTouchMoveCall(EventContext context)
    {
        if (_uiModelInfo == null)
            return;
        // The angle is the horizontal distance from the drag start, halved. For example, start 300
        // and current 200 give 100, so the angle is 50; dragging right gives a negative angle. The
        // cast runs before the division, so 101 also gives 50.
        float offY = _beginTouch.x - context.inputEvent.x;

        _uiModelInfo.SetAgentAngleY((int)offY / 2);
    }

    public void OnTouchEndCall(EventContext context)
    {
        _beginTouch = Vector2.zero;
    }

    /// <summary>
    /// 换装
    /// </summary>
    /// <param name="data"></param>
    public void ChangeModel(Google.Protobuf.Collections.RepeatedField<NetCmd.PerProperty> data)
    {
        if (_uiModelInfo != null)
        {
            _uiModelInfo.ChangeModel(data);
        }
    }
    public void SetAgentAngleY(int angle)
    {
        if (_uiModelInfo == null)
            return;
        _uiModelInfo.SetAgentAngleY(angle);
    }

    public void PlayActionByPriority(EnumActionType enumActionType)
    {
        // The null-conditional calls skip silently when there is no model or no action component.
        _uiModelInfo?.GetComAction()?.PlayActionByPriority(enumActionType);
    }

    public void StopActionByPriority(EnumActionType enumActionType)
    {
        _uiModelInfo?.GetComAction()?.StopActionByPriority(enumActionType);
    }
}
