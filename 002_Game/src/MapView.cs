/*
 * Map window with two pages on the type controller: page 0 holds MapBigMapSubView and page 1
 * MapWorldMapSubView. Every tab change passes through OnTypeChange, which can refuse the world
 * page and then records the final page on TerritoryModel. Opening and closing play the same window
 * sound.
 */
using FairyGUI;
using UnityEngine;

/// <summary>
/// 地图界面
/// </summary>
public class MapView : UIPanelBase
{
    private MidMapView _uiMid;
    private CommmonBgCom2 _commmonBgCom;

    public override void OnInitUIMid()
    {
        _uiMid = new MidMapView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitPageController(_uiMid.type);

        _commmonBgCom = _uiMid.viewBg as CommmonBgCom2;
        _commmonBgCom.Init(this, "");

        dictPage.Add(0, new MapBigMapSubView());
        dictPage.Add(1, new MapWorldMapSubView());
        dictPage[0].Awake(0, _uiMid.bagpage, _uiMid.bigMap, EnumFunctionId.None);
        dictPage[1].Awake(1, _uiMid.bagpage, _uiMid.worldMap, EnumFunctionId.None);

        _uiMid.type.onChanged.Add(OnTypeChange);
    }

    private void OnTypeChange(EventContext context)
    {
        // When IsKFMap is true the world page is refused with a tip, and the controller goes back
        // to 0 before the index is stored.
        if(_uiMid.type.selectedIndex == 1 && Singleton<MapModel>.Instance.IsKFMap())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("FunOpenUnlock_Close_KuaFu");
            _uiMid.type.selectedIndex = 0;
        }

        Singleton<TerritoryModel>.Instance.WorldMapShowPage = _uiMid.type.selectedIndex;
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
    }

    public override void OnHide()
    {
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
    }

    public override void OnAddUIListener()
    {
        // The red dot binding is added when listeners are registered and removed, using the same
        // object, when they are removed.
        Singleton<RedManager>.Instance.AddObjectBind(_uiMid.worldepage, 45);
    }

    public override void OnRemoveUIListener()
    {
        Singleton<RedManager>.Instance.RemoveObjectBind(_uiMid.worldepage);
    }
}
