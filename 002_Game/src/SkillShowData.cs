/*
 * Plain holder for a skill's id, level and cost.
 */
using NetCmd;

public class SkillShowData
{
    public int Id;
    public int level;
    public int cost;
}
