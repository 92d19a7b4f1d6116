/*
 * Renders the divider row that SkillFactionListCom inserts into its virtual skill list. The row
 * shows the faction's mastery points and, when the next skill is out of reach, the mastery it
 * needs along with a lock image. It reads the skill metas from the parent GList's data, so that
 * list's data must be assigned before this row renders. The button's cAdd controller shows whether
 * status points can be spent, and clicking the button opens the attribute panel.
 */
namespace HotUpdate;

using System;
using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;
using DG.Tweening;

public class SkillExpertlyCom : GComponent
{
	public const string URL = "ui://Skill/SkillExpertlyCom";
	//修为精通
	public void SetData(int index, SkillFactionType faction)
    {
        _list = parent as GList;
        // index is the divider's own row, which equals the number of skills above it, so
        // list[index] is the first skill placed below the divider.
        var list = _list.data as List<SkillPlayerMeta>;
        var masteryDes = "";
        var metaFaction = Singleton<SkillModule>.Instance.GetSkillFactionMeta((EnumJob)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_Job), faction);
        
        var factionPoint = Singleton<HeroModel>.Instance.GetFactionPoint(faction);//得到分流派修为值
        _skilldes.visible = false;
        _suoImg.visible = false;
        
        if (index < list.Count)
        {
            var playerMeta = list[index];
            // The player is short of that skill's requirement, so the row shows points against
            // need through Global_UI_2, plus the unlock hint and the lock image.
            if (factionPoint < playerMeta.NeedMastery)
            {
                masteryDes = LanguageManager.GetFormat("Global_UI_2", factionPoint, playerMeta.NeedMastery);
                _skilldes.visible = true;
                _skilldes.text = string.Format(LanguageManager.Get("SkillExpertlyCom_UI"), playerMeta.NeedMastery, 
                    metaFaction.FactionName);
                _suoImg.visible = true;
            }
            else
            {
                masteryDes = $"{factionPoint}";
            }
        }
        else
        {
            // The divider sits past the last skill, or the list is empty, so only the current
            // points are shown.
            masteryDes = $"{factionPoint}";
        }
        
        _name.text = $"{metaFaction.FactionName}[color=#FFFCE4]{masteryDes}[/color]";
        // Page 1 is used for faction Two and page 0 for every other faction.
        _cSelect.selectedIndex = faction == SkillFactionType.Two ? 1 : 0;

        var meta = Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0) as GlobalMeta;
        // Below the unlock level, a faction other than the current scheme's faction is locked, so
        // the add state is forced to page 0.
        if (Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_Level) <
            meta.SkillSchemeUnlockFactionLevel &&
            Singleton<SkillModule>.Instance.DictMySkillSchemeData[Singleton<SkillModule>.Instance.NowSchemeId]
                .factionId != (int)faction)
        {
            _cAdd.selectedIndex = 0;
            return;
        }

        _cAdd.selectedIndex =
            (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_StatusPoint) > 0 ? 1 : 0;
    }
    
    private GList _list;
    private Controller _cSelect;
    private Controller _cAdd;
    private GTextField _name;
    private GButton _btnGoAdd;
    private GTextField _skilldes;
    private GImage _suoImg;

    public override void ConstructFromXML(XML xml) {
	    _cSelect = GetController("cSelect");
	    _name = (GTextField)GetChild("name");
	    _btnGoAdd = (GButton)GetChild("btnGoAdd");
	    _cAdd = _btnGoAdd.GetController("cAdd");
	    _btnGoAdd.onClick.Add(OnClickGoAdd);
	    _skilldes = (GTextField)GetChild("desc");
	    _suoImg = (GImage)GetChild("suo");
    }

    private void OnClickGoAdd(EventContext context)
    {
	    MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.SkillAddAttrView);
    }
}
