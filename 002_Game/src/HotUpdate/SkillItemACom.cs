/*
 * Subclass of SkillItemCom that adds only its FairyGUI resource URL.
 */
namespace HotUpdate;

using FairyGUI;
using UnityEngine;

public class SkillItemACom : SkillItemCom
{
	public const string URL = "ui://Skill/SkillItemACom";
	
}
