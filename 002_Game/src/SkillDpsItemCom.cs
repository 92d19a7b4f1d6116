/*
 * Fills one row of the skill damage statistics list from a SkillDpsData record. ConstructFromXML
 * caches the row's text fields and style controller, plus the icon and type label nested in the
 * skill button, so it must run before SetData. SetData looks up the skill's level-1 table row and
 * writes the count, damage, DPS and share texts. It then takes the name, type and icon either from
 * the localized normal-attack entries or from that table row.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

public class SkillDpsItemCom : GComponent
{
    public const string URL = "ui://SkillDps/SkillDpsItemCom";

    GTextField _name;
    GTextField _count;
    GTextField _damage;
    GTextField _dps;
    GTextField _per;
    Controller _cstyle;

    GButton _btnSkill;
    GLoader _icon;
    GTextField _txtSkillType;

    public override void ConstructFromXML(XML xml)
    {
        _name = GetChild("name") as GTextField;
        _count = GetChild("count") as GTextField;
        _damage = GetChild("damage") as GTextField;
        _dps = GetChild("dps") as GTextField;
        _per = GetChild("per") as GTextField;
        _cstyle = GetController("cstyle");
        _btnSkill = GetChild("btnSkill") as GButton;
        // The icon and the type label sit inside the button component, not on the row itself.
        _icon = _btnSkill.GetChild("icon") as GLoader;
        _txtSkillType = _btnSkill.GetChild("txtSkillType") as GTextField;
    }

    public void SetData(SkillDpsData skillDpsData, int index)
    {
        var _skillKey = new GameData();
        _skillKey["skillId"] = skillDpsData.skillId;
        _skillKey["level"] = 1;
        // The level is fixed at 1, so the name, position text and icon always come from the
        // first-level row.
        var meta = Singleton<DaoManager>.Instance.Query(DBName.SkillDB, _skillKey) as SkillPlayerMeta;

        _count.text = skillDpsData.relCount.ToString();
        // Absolute values are shown, so a negative total is displayed as positive.
        _damage.text = Mathf.Abs(skillDpsData.GetDamage()).ToString();
        _dps.text = Mathf.Abs(skillDpsData.GetDps()).ToString();
        // One decimal place, e.g. 12.345 shows as "12.3%".
        _per.text = string.Format("{0:0.0}%", skillDpsData.GetPer());
        // Alternates row styles: even indexes select style 0 and odd indexes select style 1.
        _cstyle.selectedIndex = index%2;
        if (Singleton<SkillModule>.Instance.IsNormalAttackSkillId(skillDpsData.skillId))
        {
            _name.text = LanguageManager.Get("Skill_41");
            _txtSkillType.text = LanguageManager.Get("Skill_42");
            _icon.url = Singleton<SkillModule>.Instance.GetSkillIconPath("normalAtk");
        }
        else
        {
            _name.text = meta.Name;
            _txtSkillType.text = meta.SkillPos;
            _icon.url = Singleton<SkillModule>.Instance.GetSkillIconPath(meta.Icon);
        }
      
    }
}
