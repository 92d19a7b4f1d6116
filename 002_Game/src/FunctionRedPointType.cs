/// <summary>
/// Red-dot keys SkillModule registers and refreshes, under RedPointType's keys that the views bind:
/// the attribute points (BagView's attribute tab), the skill upgrade (SkillView's skill tab) and
/// the wing (the main menu's wing button, registered by WingModel).
/// </summary>
public enum FunctionRedPointType
{
    BagBtn = RedPointType.SkillStatusPoint,
    SkillViewOptBtn = RedPointType.SkillLvUp,
    MainViewWing = RedPointType.Wing,
}
