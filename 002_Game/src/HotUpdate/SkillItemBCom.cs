/*
 * Subclass of SkillItemCom adding only its resource URL.
 */
namespace HotUpdate;

using FairyGUI;
using UnityEngine;

public class SkillItemBCom : SkillItemCom
{
	public const string URL = "ui://Skill/SkillItemBCom";
	
}
