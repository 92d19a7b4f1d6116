/*
 * Daily activities window with two tabbed sub-views. OnCreate sets up the mask, background, close
 * button and page controller, then registers a daily page at 0 and a weekly page at 1, each
 * awakened with its tab button and sub-component. Show and hide both play the window sound. The
 * red-point binding on the daily tab lives only between OnAddUIListener and OnRemoveUIListener.
 */
using FairyGUI;

public class DailyActivitiesView : UIPanelBase
{
    private MidDailyActivitiesView _uiMid;

    public override void OnInitUIMid()
    {
        _uiMid = new MidDailyActivitiesView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBackImg(_uiMid.imgBg, "UI/AABigPic/bg_bjl.png");
        InitBtnClose(_uiMid.btnClose);
        InitPageController(_uiMid.ctPage);
        // The dictPage keys match the page indices passed to Awake below.
        dictPage.Add(0, new DailyActivitySubView());
        dictPage.Add(1, new WeeklyActivitySubView());
        dictPage[0].Awake(0, (_uiMid.list_Tab.GetChild("pageDaily") as GButton), _uiMid.DailyActivitySubView);
        dictPage[1].Awake(1, (_uiMid.list_Tab.GetChild("pageWeekly") as GButton), _uiMid.WeeklyActivitySubView);
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        AudioManager.Instance.PlayWindowOpenOrClose();
    }

    public override void OnHide()
    {
        AudioManager.Instance.PlayWindowOpenOrClose();
    }

    public override void OnAddUIListener()
    {
        RedManager.Instance.AddObjectBind(_uiMid.list_Tab.GetChild("pageDaily") as GButton, 20, 20);
    }

    public override void OnRemoveUIListener()
    {
        RedManager.Instance.RemoveObjectBind(_uiMid.list_Tab.GetChild("pageDaily") as GButton);
    }
}
