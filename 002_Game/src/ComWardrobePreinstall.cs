/*
 * Preset popup. The button toggles the cpopup controller between closed (0) and open (1), and a
 * broadcast click on other UI closes it. The list is given three preset slots once, at
 * construction.
 */
using FairyGUI;
using Game;

public class ComWardrobePreinstall : GComponent
{
    public const string URL = UIPackage.URLPrefix + "Wardrobe/ComWardrobePreinstall";

    GList _objPreinstallList;
    GButton _btnPreinstall;
    Controller _cpopup;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        _objPreinstallList = GetChild("objPreinstall").asCom.GetChild("list") as GList;
        _btnPreinstall = GetChild("btnPreinstall") as GButton;
        _cpopup = GetController("cpopup");


        // Starts closed, so the first button click opens it.
        _cpopup.selectedIndex = 0;
        _btnPreinstall.onClick.Add(OnClickBtnPreinstalll);

        //预设数量
        _objPreinstallList.numItems = 3;
    }

    public void OnAddUIListener()
    {
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnClickOrToggleBeginOrdinaryUi, OnClickOrdinaryUi);
    }

    public void OnRemoveUIListener()
    {
        MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.OnClickOrToggleBeginOrdinaryUi, OnClickOrdinaryUi);
    }
    #region 其他事件
    void OnClickOrdinaryUi(object obj)
    {
        // Only clicks that IsClickOtherUI reports as outside this component close the popup;
        // clicks inside leave it unchanged.
        if (UIHelper.Instance.IsClickOtherUI(this, obj as GObject))
        {
            _cpopup.selectedIndex = 0;
        }
    }
    #endregion
    #region 各种UI界面事件
    void OnClickBtnPreinstalll(EventContext context)
    {
        _cpopup.selectedIndex = _cpopup.selectedIndex == 0 ? 1 : 0;
    }
    #endregion
}
