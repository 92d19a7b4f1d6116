/*
 * Renders one skill row: name, slot text, icon, current level, and two flags derived from the next
 * level's requirements. The row reads its meta from the parent GList's data by data index and
 * queries SkillDB for the next level's entry. It then stores the meta in data, where the click
 * handler in SkillFactionListCom reads it. The add marker appears only when skill points, faction
 * mastery and hero level all meet that entry's needs and the skill is below max level.
 */
using System.Collections.Generic;
using FairyGUI.Utils;

namespace HotUpdate;

using FairyGUI;
using UnityEngine;

public class SkillItemCom : GButton
{
	private GList _list;
	private GButton _skill;
	private GLoader _icon;
	private GObject _add;
	private GTextField _name;
	private GTextField _level;
	
	private GTextField _txtSkillType;
	private Controller _cMask;

	public override void ConstructFromXML(XML xml)
	{
		_skill = (GButton)GetChild("skill");
		_icon = (GLoader)_skill.GetChild("icon");
		_add = _skill.GetChild("add");
		
		_txtSkillType = (GTextField)_skill.GetChild("txtSkillType");
		
		_name = (GTextField) GetChild("name");
		_level = (GTextField) GetChild("level");
		
		_cMask = GetController("cMask");
	}


	GameData _key = new GameData();
	public void SetData(int index, SkillFactionType faction)
    {
        _list = parent as GList;
        var playerMeta = (_list.data as List<SkillPlayerMeta>)[index];
        var mastery = Singleton<HeroModel>.Instance.GetFactionPoint(faction);//得到分流派修为值
        var skillLv = Singleton<SkillModule>.Instance.GetSkillLevel(playerMeta.SkillID);
        _key["skillId"] = playerMeta.SkillID;
        // The lookup targets the next level's entry, or the current entry at max level; for
        // example, level 2 of 5 looks up 3, and level 5 of 5 looks up 5.
        _key["level"] = skillLv < playerMeta.MaxLevel ? skillLv + 1 : skillLv;
        var lvMeta = Singleton<DaoManager>.Instance.Query(DBName.SkillDB, _key) as SkillPlayerMeta;
        
        _name.text = playerMeta.Name;
		_txtSkillType.text = playerMeta.SkillPos;

        _icon.url = Singleton<SkillModule>.Instance.GetSkillIconPath(playerMeta.Icon);

        // An unlearned skill hides its level text and shows a grayed icon.
        _level.visible = skillLv != 0;
        _icon.grayed = skillLv == 0;
        _add.visible = false;
        if (skillLv == playerMeta.MaxLevel)
        {
            _level.text = LanguageManager.GetFormat("SkillView_SkillMaxLevel", skillLv.ToString());
        }
        else
        {
            _level.text = LanguageManager.GetFormat("SkillView_SkillLevel2", skillLv.ToString());
        }

        int data = 0;
        // Mask page 1 applies only when the skill is unlearned and its first level needs more
        // faction mastery than the player has.
        if(skillLv == 0 && lvMeta.NeedMastery > mastery)
        {
            data = 1;
        }
        else
        {
	        data = 0;
	        var point = Singleton<HeroModel>.Instance.GetSkillPoint();//得到主角属性值 技能点
	        var level = Singleton<HeroModel>.Instance.GetLevel(); //得到等级
	        var skillPoint = lvMeta.UpPoint;
	        if (point >= skillPoint && mastery >= lvMeta.NeedMastery && level >= lvMeta.NeedLv 
	            && skillLv != playerMeta.MaxLevel)
	        {
		        _add.visible = true;
	        }
        }
        _cMask.selectedIndex = data;

        this.data = playerMeta;
    
        var meta = Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0) as GlobalMeta;
        // Below the unlock level, a faction other than the current scheme's faction never shows
        // the add marker.
        if (Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_Level) < 
            meta.SkillSchemeUnlockFactionLevel &&
            Singleton<SkillModule>.Instance.DictMySkillSchemeData[Singleton<SkillModule>.Instance.NowSchemeId]
                .factionId != (int)faction)
        {
	        _add.visible = false;
        }
    }
}
