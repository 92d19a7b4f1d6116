/*
 * Looks up FairyGUI children by name once, in each constructor, and keeps them in public fields.
 * WingSkillListItem builds its own WingSkillBtn from the child named objSkillBtn.
 */
using FairyGUI;

/// <summary>
/// 翅膀技能包里的控件绑定
/// </summary>
public class WingSkillPackgeObjCom
{
    /// <summary>
    /// 技能按钮：图标
    /// </summary>
    public class WingSkillBtn
    {
        public GComponent com;
        public GLoader icon;

        public WingSkillBtn(GComponent _com)
        {
            com = _com;
            // Child names must match those in the FairyGUI component.
            icon = com.GetChild("icon").asLoader;
        }
    }

    /// <summary>
    /// 技能树列表项：名称、等级、技能按钮
    /// </summary>
    public class WingSkillListItem
    {
        public GComponent com;
        public GTextField name;
        public GTextField level;
        public WingSkillBtn objSkillBtn;

        public WingSkillListItem(GComponent _com)
        {
            com = _com;
            name = com.GetChild("name").asTextField;
            level = com.GetChild("level").asTextField;
            objSkillBtn = new WingSkillBtn(com.GetChild("objSkillBtn").asCom);
        }
    }
}
