/*
 * A popup listing destinations. OnShow takes the WorldGoToData and sizes the list to
 * worldMapData.mates. Each row is filled with its entry and the shared callbacks. Hiding the popup
 * invokes hideCall.
 */
using FairyGUI;
using UnityEngine;
using LitJson;

public class MapGotoListView : UIPanelBase
{
    MidMapGotoListView _uiMid;
    CommmonBgCom2 _commmonBgCom;


    WorldGoToData _worldGoToData;
    WorldMapData _worldMapData;
    public override void OnInitUIMid()
    {
        _uiMid = new MidMapGotoListView(view);
    }

    public override void OnCreate(object obj=null)
    {
        InitAlphaMaskLayer();
        InitMaskOnClickClose();
        _commmonBgCom = _uiMid.bgView as CommmonBgCom2;
        _commmonBgCom.Init(this);
        view.Center();
        // The renderer is set here so that assigning numItems in OnShow fills each row through
        // OnItemRenderer.
        _uiMid.list.itemRenderer = OnItemRenderer;
    }

    public override void OnShow(object obj=null)
    {
        _worldGoToData = (WorldGoToData)obj;
        _worldMapData = _worldGoToData.worldMapData;
        _uiMid.list.numItems = _worldMapData.mates.Count;
    }

	public override void OnHide()
	{
		base.OnHide();
		// _worldGoToData is set only in OnShow and is called without a null check, so hiding
		// assumes OnShow has run.
		_worldGoToData.hideCall();
	}

	void OnItemRenderer(int index, GObject item)
    {
        (item as MapGotoItemCom).SetData(_worldMapData.mates[index], _worldGoToData);
    }

}
