/*
 * Describes one skill faction of a job. Init copies its names and UI text from JSON and turns the
 * '|'-separated Skill column into an int array.
 */
using LitJson;

public class SkillFactionMeta : IMeta
{
    /// <summary>
    /// 职业编号
    /// </summary>
    public int Job { get; private set; }

    public SkillFactionType Faction { get; private set; }
    
    /// <summary>
    /// 派系名字
    /// </summary>
    public string FactionName { get; private set; }

    public string FactionPinyin { get; private set; }

    /// <summary>
    /// 派系描述
    /// </summary>
    public string FactionDesc { get; private set; }

    /// <summary>
    /// 技能Id | 分隔
    /// </summary>
    public int[] Skill { get; private set; }

    /// <summary>
    /// 界面ui名称
    /// </summary>
    public string FactionUI { get; private set; }

    public void Init(JsonData jsonData)
    {
        Job = (int)jsonData["Job"];
        
        // The integer column is cast straight to SkillFactionType with no range check.
        Faction = (SkillFactionType)(int)jsonData["Faction"];

        FactionName = (string)jsonData["FactionName"];

        FactionPinyin = (string)jsonData["FactionPinyin"];

        FactionDesc = (string)jsonData["FactionDesc"];

        // Each piece is converted with Convert.ToInt32, so "101|102" gives {101, 102}. An empty
        // column splits into one empty piece, which throws FormatException.
        string[] temp = ((string)jsonData["Skill"]).Split("|");
        Skill = new int[temp.Length];
        for (int i = 0; i < temp.Length; i++)
        {
            Skill[i] = System.Convert.ToInt32(temp[i]);
        }

        FactionUI = (string)jsonData["FactionUI"];
    }
}
