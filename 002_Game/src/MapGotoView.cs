/*
 * A confirmation popup for one destination. OnShow copies the go and hide callbacks and fills in
 * the title and level text. Go calls okFunc with null and then hides. OnHide runs hideFunc and
 * drops both callbacks, so each show needs fresh data.
 */
using FairyGUI;
using UnityEngine;
using LitJson;

public class MapGotoView : UIPanelBase
{
    MidMapGotoView _uiMid;
    CommmonBgCom2 _commmonBgCom;


    System.Action<WorldMapMeta> okFunc;
    System.Action hideFunc;
    public override void OnInitUIMid()
    {
        _uiMid = new MidMapGotoView(view);
    }

    public override void OnCreate(object obj=null)
    {
        InitAlphaMaskLayer();
        InitMaskOnClickClose();
        _commmonBgCom = _uiMid.viewBg as CommmonBgCom2;
        _commmonBgCom.Init(this);
        _uiMid.btnGo.onClick.Add(OnClickOK);
        view.Center();
    }

    public override void OnShow(object obj=null)
    {
        WorldGoToData data = (WorldGoToData)obj;
        okFunc = data.gotoCall;
        hideFunc = data.hideCall;
        _commmonBgCom.title = data.mapName;
        _uiMid.tips.SetVar("level", data.levelInterval);
        _uiMid.tips.FlushVars();
    }

	public override void OnHide()
	{
		base.OnHide();
        hideFunc?.Invoke();
        // Clearing the callbacks makes later calls through ?.Invoke do nothing until the next
        // OnShow.
        okFunc = null;
        hideFunc = null;
    }

	void OnClickOK(EventContext eventContext)
    {
        // No specific WorldMapMeta is picked in this view, so null is passed.
        okFunc?.Invoke(null);
        Hide();
    }





    
}
