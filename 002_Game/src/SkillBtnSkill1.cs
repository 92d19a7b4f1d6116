/*
 * Wraps one skill slot button, caching its controllers and named children so callers can set icon,
 * slot text, number display, type and selection state. The constructor binds all fields; SetItem
 * rebinds the display fields to another button, while toggle, lockLv and ctLock keep their
 * constructor references. SetSkill applies every part in one call, and each setter can also be
 * called alone.
 */
using FairyGUI;
/// <summary>
/// 技能UI两个按钮的公共控制
/// </summary>
public class SkillBtnSkill1
{
    public GComponent view { get; }
    public GButton skillItem;
    public Controller cNumber;
    public Controller cSkillType;
    public Controller cSel;

    public Controller ctLock;
    public GTextField lockLv;

    public GTextField numberBig;
    public GTextField numberMin;
    public GTextField txtSkillType;
    public GLoader icon;
    public GImage toggle;
    /// <summary>
    /// Reused lookup key; its skillId and level entries are overwritten on each SetSkillMsg.
    /// </summary>
    private GameData _skillKey = new GameData();

    public SkillBtnSkill1(GComponent view, GButton skillItem)
    {
        this.view = view;
        this.skillItem = skillItem;
        cNumber = skillItem.GetController("cNumber");
        cSkillType = skillItem.GetController("cSkillType");
        cSel = skillItem.GetController("cSel");
        numberBig = skillItem.GetChild("numberBig").asTextField;
        numberMin = skillItem.GetChild("numberMin").asTextField;
        txtSkillType = skillItem.GetChild("txtSkillType").asTextField;
        icon = skillItem.GetChild("icon").asLoader;
        toggle = skillItem.GetChild("toggle").asImage;
        lockLv = skillItem.GetChild("lockLv").asTextField;
        ctLock = skillItem.GetController("ctLock");
    }

    public void SetItem(GButton skillItem)
    {
        this.skillItem = skillItem;
        cNumber = skillItem.GetController("cNumber");
        cSkillType = skillItem.GetController("cSkillType");
        cSel = skillItem.GetController("cSel");
        numberBig = skillItem.GetChild("numberBig").asTextField;
        numberMin = skillItem.GetChild("numberMin").asTextField;
        txtSkillType = skillItem.GetChild("txtSkillType").asTextField;
        icon = skillItem.GetChild("icon").asLoader;
    }

    public void SetSkill(int skillId = 0, int skillLv = 1, int index = 1, int cNumber = 0, int cSkillType = 0, int cSel = 0)
    {
        SetSkillMsg(skillId, skillLv);
        SetIndex(index);
        SetcMunber(skillId, cNumber);
        SetcSkillType(cSkillType);
        SetcSel(cSel);
    }
    public void SetSkillMsg(int skillId, int skillLv)
    {
        _skillKey["skillId"] = skillId;
        _skillKey["level"] = skillLv;

        // Skill id 0 means an empty slot: icon and type text are cleared and no lookup is made.
        if (skillId == 0)
        {
            icon.url = "";
            txtSkillType.text = "";
        }
        else
        {
            SkillPlayerMeta skillPlayerMeta = Singleton<DaoManager>.Instance.Query(DBName.SkillDB, _skillKey) as SkillPlayerMeta;
            // If no skill matches the id and level, the icon and text keep whatever they showed
            // before.
            if (skillPlayerMeta != null)
            {
                icon.url = Singleton<SkillModule>.Instance.GetSkillIconPath(skillPlayerMeta.Icon);
                txtSkillType.text = skillPlayerMeta.SkillPos;
            }

        }
    }

    public void SetIndex(int index)
    {
        numberMin.text = index.ToString();
        numberBig.text = index.ToString();
    }
    public void SetcMunber(int skillId, int cNumber)
    {
        // For an empty slot the controller stays on page 0 and the large number shows only when
        // cNumber is 1; for a filled slot cNumber picks the controller page and the large number
        // is hidden.
        if (skillId == 0)
        {
            this.cNumber.selectedIndex = 0;
            numberBig.visible = cNumber == 1;
        }
        else
        {
            this.cNumber.selectedIndex = cNumber;
            numberBig.visible = false;
        }
    }
    public void SetcSkillType(int cSkillType)
    {
        this.cSkillType.selectedIndex = cSkillType;
    }
    public void SetcSel(int cSel)
    {
        this.cSel.selectedIndex = cSel;
    }
}
