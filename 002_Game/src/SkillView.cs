/*
 * Main skill window with three tab pages: skill study, scheme deployment and posture. OnCreate
 * sets up the background, close handler, page controller, money bar and page table, then awakes
 * each page with its tab button and function id. It also binds red-dot ids to two tabs, which
 * OnDestroy unbinds. Closing goes through CloseFunc, which may first ask to save unsaved edits on
 * the deployment page. OnSkillFactionNull forces the window back to the first page and shows a
 * tip.
 */
using FairyGUI;
using FairyGUI.Utils;
using System.Collections.Generic;

public class SkillView : UIPanelBase
{
    private MidSkillView _uiMid;
    private CommmonBgCom _commmonBgCom;

    public override void OnInitUIMid()
    {
        _uiMid = new MidSkillView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        _commmonBgCom = _uiMid.imgBg as CommmonBgCom;
        _commmonBgCom.Init(this);
        _commmonBgCom.SetBtnCloseFun(CloseFunc);
        InitPageController(_uiMid.ctPage);
        InitMoneyBar(_uiMid.bar, new MoneyTypeInfo[] { Constant.MoneyType.PassiveSkillExp, Constant.MoneyType.SeasonSupply });
        // CloseFunc casts key 1 to SkillDeploymentSubView and OnSkillFactionNull shows key 0, so
        // the keys must stay as set here.
        dictPage.Add(0, new SkillStyleSubView());   //技能
        dictPage.Add(1, new SkillDeploymentSubView());//技能配置方案
        dictPage.Add(2, new SkillPostureSubView()); //姿态
        dictPage[0].Awake(0, (_uiMid.list_tab.GetChild("tabInitiative") as GButton), _uiMid.pageSelSkillStyle, EnumFunctionId.Skill);
        dictPage[1].Awake(1, (_uiMid.list_tab.GetChild("tabAssemble") as GButton), _uiMid.pageSelSkillDeployment, EnumFunctionId.Skill);
        // The posture tab is gated by the Posture function id; the other two tabs are gated by
        // Skill.
        dictPage[2].Awake(2, (_uiMid.list_tab.GetChild("tabPosture") as GButton), _uiMid.pageSelSkillPosture, EnumFunctionId.Posture);
        Singleton<RedManager>.Instance.AddObjectBind(_uiMid.list_tab.GetChild("tabInitiative") as GButton, new HashSet<int>() { 61 });
        Singleton<RedManager>.Instance.AddObjectBind(_uiMid.list_tab.GetChild("tabPosture") as GButton, new HashSet<int>() { 62 });

    }

    public override void OnDestroy()
    {
        // Unbinds the same two tab buttons that OnCreate bound, before the base teardown.
        Singleton<RedManager>.Instance.RemoveObjectBind(_uiMid.list_tab.GetChild("tabInitiative") as GButton);
        Singleton<RedManager>.Instance.RemoveObjectBind(_uiMid.list_tab.GetChild("tabPosture") as GButton);
        base.OnDestroy();
    }
    private void CloseFunc()
    {
        var subSkill = (SkillDeploymentSubView)this.dictPage[1];
        // While the scheme-switch cooldown property is still ahead of server time, the window
        // closes at once without checking for unsaved edits.
        if (Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_SwitchingSchemeCD) - Singleton<TimeManager>.Instance.ServerTimeSecInt > 0)
        {
            Hide();
            return;
        }

        // With unsaved skill edits, confirming clicks the deployment page's OK button before
        // hiding; either choice closes the window.
        if (subSkill.Cache.IsChange)
        {
            Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), LanguageManager.Get("ToolManager_9"),
                () => { subSkill._uiMid.btnOk.onClick.Call(); Hide(); }, () => { Hide(); }, UIParamTipCheck.CtType.OkAndCancel);

            return;
        }
        else if (subSkill.Cache.IsPageChange)
        {
            // When only the shown group changed, confirming sends it for the current scheme before
            // hiding.
            Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), LanguageManager.Get("ToolManager_9"),
                () =>
                {
                    Singleton<SkillModule>.Instance.ReqSchemeSkillGroupChange(Singleton<SkillModule>.Instance.NowSchemeId, subSkill.Cache.ShowGroup);
                    Hide();
                }, () => { Hide(); }, UIParamTipCheck.CtType.OkAndCancel);

            return;
        }

        Hide();
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        UpdateUI();
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
    }

    public void UpdateUI(object obj = null)
    {

    }

    public override void OnHide()
    {
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
    }


    public override void OnEnable()
    {
    }

    public override void OnDisable()
    {
    }

    void OnRenderListEquipItem(int index, GObject item)
    {
    }

    public override void OnAddUIListener()
    {
    }

    public override void OnRemoveUIListener()
    {
    }

    public void OnSkillFactionNull()
    {
        // Sets curPageIdx, the tab list and the page controller to 0 by hand, then shows the study
        // page and hides the deployment page.
        curPageIdx = 0;
        _uiMid.list_tab.selectedIndex = curPageIdx;
        _uiMid.ctPage.selectedIndex = curPageIdx;
        dictPage[0].Show(0, null);
        dictPage[1].Hide();
        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("SkillView_SkillFactionNull"));
    }
}
