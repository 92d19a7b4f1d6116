/*
 * Season medal panel with tabbed pages. OnCreate registers the achievement sub view as page 0 and
 * the talent sub view as page 1 and wires each to its tab button. It also hides the story tab and
 * binds red dots to the two visible tabs. OnDestroy removes those bindings before the base
 * teardown, and the back button hides this panel and opens the season panel.
 */
using FairyGUI;
using UnityEngine;

public class SeasonMedalView : UIPanelBase
{
    private MidSeasonMedalView _uiMid;
    //Page
    private GButton btnAchieve;
    private GButton btnTalent;
    private GButton btnStory;

    public override void OnInitUIMid()
    {
        _uiMid = new MidSeasonMedalView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitBtnClose(_uiMid.btnClose);
        InitBackImg(_uiMid.imgBG, "UI/AABigPic/seasonMeadlBg.png");
        InitMaskLayer();
        InitPageController(_uiMid.ctPage);
        _uiMid.btnBack.onClick.Set(OnClickBack);
        // Page keys 0 and 1 must match the indices passed to Awake below.
        dictPage.Add(0, new SeasonMedalAchieveSubView());
        dictPage.Add(1, new SeasonMedalTalentSubView());
        btnAchieve = _uiMid.listTab.GetChild("tabAchievement").asButton;
        btnTalent = _uiMid.listTab.GetChild("tabSkill").asButton;
        btnStory = _uiMid.listTab.GetChild("tabStory").asButton;
        dictPage[0].Awake(0, btnAchieve, _uiMid.SeasonMedalAchieveSubView, EnumFunctionId.SeasonAchievement);
        dictPage[1].Awake(1, btnTalent, _uiMid.SeasonMedalTalentSubView, EnumFunctionId.SeasonSkill);
        //Page
        btnStory.visible = false;
        //红点
        Singleton<RedManager>.Instance.AddObjectBind(btnAchieve.asCom,
            RedDotHandlerId.SeasonMedal, 0, 0);
        Singleton<RedManager>.Instance.AddObjectBind(btnTalent.asCom,
            RedDotHandlerId.SeasonMedalTalent, 0, 0);
        InitMoneyBar(_uiMid.moneyBar, new[] { Constant.MoneyType.SeasonAchievementPoint,
            Constant.MoneyType.SeasonAchievementScore });
    }

    public override void OnDestroy()
    {
        // Bindings are removed before base.OnDestroy, while the tab buttons still exist.
        Singleton<RedManager>.Instance.RemoveObjectBind(btnAchieve.asCom);
        Singleton<RedManager>.Instance.RemoveObjectBind(btnTalent.asCom);
        base.OnDestroy();
    }

    private void OnClickBack(EventContext context)
    {
        Hide();
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.SeasonView);

    }
}
