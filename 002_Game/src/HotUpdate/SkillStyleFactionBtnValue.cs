/*
 * Pairs a skill faction type with a GList and has no behaviour.
 */
namespace HotUpdate;

using FairyGUI;

public class SkillStyleFactionBtnValue
{
	public SkillFactionType factionType;
	public GList skills;
}
