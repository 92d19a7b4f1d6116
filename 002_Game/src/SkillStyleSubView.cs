/*
 * Hosts the SkillStudyCom page of the skill window and keeps it in step with game events. OnCreate
 * takes the component from the layout, and OnShow rebuilds both faction lists. The listener pair
 * registers and removes the same three UI events and five property watchers. A scheme event
 * rebuilds the whole component, and property 1006 only redraws the cost label. Upgrades, pad skill
 * changes and the other watched properties only refresh the skill lists.
 */
using FairyGUI;
using FairyGUI.Utils;
using static PropertyData;

public class SkillStyleSubView : UISubViewBase
{
    MidSkillStyleSubView _uiMid;
    SkillStudyCom _skillStudyCom;

    public override void OnInitUIMid()
    {
        _uiMid = new MidSkillStyleSubView(view);
    }

    public override void OnCreate(object obj = null)
    {
        // An as-cast, so this is null if the layout child is of another type.
        _skillStudyCom = _uiMid.skillStudy as SkillStudyCom;
    }

    public override void OnShow(int pageType, object obj)
    {
        UpdateUI();
    }

    public void UpdateUI(object parm = null)
    {
        _skillStudyCom.UpdataUI();
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.SkillViewRefashOpt, OnSkillViewRefashOpt);
        AddListener(UIEventType.SkillUpgrade, OnSkillViewRefashSkillOpt);
        AddListener(UIEventType.OnPadSkillChange, OnSkillViewRefashSkillOpt);

        //监听熟练度,状态点
        Singleton<PropertyObserverManager>.Instance.AddMineListener(1006, OnGetAttrSkillPoint);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(1013, OnGetAttrStatusPoint);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(101, OnGetAttrLevel);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(1354, OnGetAttrFaction1);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(1355, OnGetAttrFaction2);
    }

    public override void OnRemoveUIListener()
    {
        // Each removal must mirror OnAddUIListener, with the same event or property id and the
        // same handler, or the callback stays registered.
        RemoveListener(UIEventType.SkillViewRefashOpt, OnSkillViewRefashOpt);
        RemoveListener(UIEventType.SkillUpgrade, OnSkillViewRefashSkillOpt);
        RemoveListener(UIEventType.OnPadSkillChange, OnSkillViewRefashSkillOpt);

        //移除监听熟练度,状态点
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(1006, OnGetAttrSkillPoint);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(1013, OnGetAttrStatusPoint);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(101, OnGetAttrLevel);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(1354, OnGetAttrFaction1);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(1355, OnGetAttrFaction2);
    }

    private void OnSkillViewRefashOpt(object obj)
    {
        // The cast throws if the event payload is not a SkillSchemeOptType; UpdateUI ignores the
        // value it receives.
        var state = (SkillModule.SkillSchemeOptType)obj;
        _skillStudyCom.UpdataUI();
        UpdateUI(state);
    }

    private void OnSkillViewRefashSkillOpt(object obj)
    {
        _skillStudyCom.UpdateUISetSkillList();
    }

    private void OnGetAttrSkillPoint(Property property)
    {
        // Called without an argument, so the cost comes from the value stored on the cost field.
        _skillStudyCom.UpdateUISkillPoint();
    }

    private void OnGetAttrStatusPoint(Property property)
    {
        _skillStudyCom.UpdateUISetSkillList();
    }
    private void OnGetAttrLevel(Property property)
    {
        _skillStudyCom.UpdateUISetSkillList();
    }

    private void OnGetAttrFaction1(Property property)
    {
        _skillStudyCom.UpdateUISetSkillList();
    }
    private void OnGetAttrFaction2(Property property)
    {
        _skillStudyCom.UpdateUISetSkillList();
    }
}
