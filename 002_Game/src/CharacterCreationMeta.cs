/*
 * Holds one playable job as shown on character creation: names, icons, portraits, consume type,
 * starting equipment, attributes and appearance, animations and skill unlocks. Init casts almost
 * every column straight from the row. JobConsume is cast to an enum, and ToolManager parses
 * SkillOpen into a dictionary.
 */
using System.Collections.Generic;
using LitJson;

public class CharacterCreationMeta : IMeta
{
    /// <summary>
    /// 职业系别
    /// </summary>
    public int Job { get; private set; }

    /// <summary>
    /// 职业名
    /// </summary>
    public string JobName { get; private set; }

    /// <summary>
    /// 职业图标
    /// </summary>
    public string JobIcon { get; private set; }

    /// <summary>
    /// 职业头像
    /// </summary>
    public string JobHead { get; private set; }

    /// <summary>
    /// 职业消耗
    /// </summary>
    public EnumJobConsume JobConsume { get; private set; }

    /// <summary>
    /// 初始装备
    /// </summary>
    public int BornEquip { get; private set; }

    /// <summary>
    /// 初始属性
    /// </summary>
    public string BornAttribute { get; private set; }

    /// <summary>
    /// 初始外观
    /// </summary>
    public int ApprId { get; private set; }

    /// <summary>
    /// 半身像
    /// </summary>
    public string HalfIcon { get; private set; }
    /// <summary>
    /// 性别
    /// </summary>
    public int Gender { get; private set; }

    /// <summary>
    /// 试玩外观
    /// </summary>
    public string JobTryAppr { get; private set; }

    /// <summary>
    /// 展示
    /// </summary>
    public int Show { get; private set; }

    /// <summary>
    /// 造型奖励ID
    /// </summary>
    public string JobFair { get; private set; }
    
    /// <summary>
    /// 职业全身像
    /// </summary>
    public string JobFace { get; private set; }

    /// <summary>
    /// 选角动作
    /// </summary>
    public int SelectAmin { get; private set; }
    
    
    /// <summary>
    /// 登录动作
    /// </summary>
    public int LoginAmin { get; private set; }

    /// <summary>
    /// 职业文本
    /// </summary>
    public string JobTxt { get; private set; }
    
    /// <summary>
    /// Int-to-int map built from the SkillOpen column; the other columns remain scalars or raw
    /// text.
    /// </summary>
    public Dictionary<int, int> SkillOpen { get; private set; }

    /// <summary>
    /// Each cast throws if its column is absent or holds another JSON type, so one bad column stops
    /// the row.
    /// </summary>
    public void Init(JsonData jsonData)
    {
        Job = (int)jsonData["Job"];
        JobName = (string)jsonData["JobName"];
        JobIcon = (string)jsonData["JobIcon"];
        JobHead = (string)jsonData["JobHead"];
        // The int goes into the enum without a range check, so an unknown value is kept as that
        // number.
        JobConsume = (EnumJobConsume)(int)jsonData["JobConsume"];
        BornEquip = (int)jsonData["BornEquip"];
        BornAttribute = (string)jsonData["BornAttribute"];
        // ApprId is a single int here, whereas the illusion table holds a list of appearance ids.
        ApprId = (int)jsonData["ApprId"];
        HalfIcon = (string)jsonData["HalfIcon"];
        Gender = (int)jsonData["Gender"];
        JobTryAppr = (string)jsonData["JobTryAppr"];
        Show = (int)jsonData["Show"];
        JobFair = (string) jsonData["JobFair"];
        JobFace = (string) jsonData["JobFace"];
        SelectAmin = (int) jsonData["SelectAmin"];
        LoginAmin = (int) jsonData["LoginAmin"];
        JobTxt = (string) jsonData["JobTxt"];
        // The separators here are '|' and ',' in that order, where other tables pass ',' and ':',
        // so this column's text must use that pair.
        string skillOpenText = (string)jsonData["SkillOpen"];
        SkillOpen = Singleton<ToolManager>.Instance.ConverStringToDicInt(skillOpenText, "|", ",");
    }
}
