/*
 * A tab page of a panel that ties a page index, a tab button and a function id together; the tab
 * button's visibility doubles as the page's open state, which UIPanelBase reads through IsFunOpen.
 */
using FairyGUI;

public class UISubViewBase : UIViewBase
{
    public EnumFunctionId funId;

    public int pageIdx;

    public GButton tabButton;

    public void Awake(int _pageIdx, GButton _tab, GComponent _view, EnumFunctionId _funId = EnumFunctionId.None, UIViewBase _parent = null)
    {
        funId = _funId;
        pageIdx = _pageIdx;
        tabButton = _tab;
        Awake(_view, _parent);
    }

    public void UpdateTabState()
    {
        if (funId == EnumFunctionId.None)
        {
            tabButton.visible = true;
        }
        else
        {
            // Visibility follows FunOpenManager without showing a not-open tip, and IsFunOpen
            // simply reads it back.
            tabButton.visible = Singleton<FunOpenManager>.Instance.CheckFunOpen(funId, isShowNoOpenTips: false);
        }
    }

    public bool IsFunOpen()
    {
        return tabButton.visible;
    }
}
