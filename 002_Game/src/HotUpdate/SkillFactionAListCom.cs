/*
 * Subclass of SkillFactionListCom that adds only its FairyGUI resource URL.
 */
using FairyGUI.Utils;
using FairyGUI;

namespace HotUpdate;

using DG.Tweening;
using FairyGUI;
using UnityEngine;

public class SkillFactionAListCom : SkillFactionListCom
{
	public const string URL = "ui://Skill/SkillFactionAListCom";
	
}
