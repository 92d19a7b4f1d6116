/*
 * Describes one strengthening step for a job, grade, level and equipment position. Init copies the
 * columns but holds the property text in a private field. The PropValue getter turns that text
 * into an int-to-int dictionary on first read and reuses the dictionary afterwards.
 */
using System.Collections.Generic;
using LitJson;

public class ChallengerEquipStrengthenMeta : IMeta
{
    /// <summary>
    /// Raw PropValue text set by Init and read only by the lazy getter.
    /// </summary>
    private string _strPropValue;
    private Dictionary<int, int> _propValue;
    // 职业
    public int Job { get; private set; }

    //阶级
    public int Grade { get; private set; }

    // 强化等级
    public int StrengthenLevel { get; private set; }

    // 装备位置
    public int EquipPos { get; private set; }

    // 单次最大强化
    public int Max { get; private set; }

    // 增加数值
    public Dictionary<int, int> PropValue
    {
        get
        {
            // Parses only once. Init must have run first, and a later Init call replaces only the
            // raw text, not the cached dictionary.
            if (_propValue == null)
            {
                _propValue = Singleton<ToolManager>.Instance.ConverStringToDicInt(_strPropValue, ",", ":");
            }

            return _propValue;
        }
    }

    // 消耗金币
    public int ExpendMoney { get; private set; }

    // 消耗材料
    public string ExpendMat { get; private set; }

    // 物品id
    public int MatID { get; private set; }

    // 最大消耗数量
    public int MaxMatNum { get; private set; }

    // 增幅消耗金币万分比
    public int SuccessRate { get; private set; }

    // 等级衰减系数万分比
    public int LevelReduce { get; private set; }

    public void Init(JsonData jsonData)
    {
        Job = (int)jsonData["Job"];
        Grade = (int)jsonData["Grade"];
        StrengthenLevel = (int)jsonData["StrengthenLevel"];
        EquipPos = (int)jsonData["EquipPos"];
        Max = (int) jsonData["Max"];
        _strPropValue = (string) jsonData["PropValue"];
        ExpendMoney = (int) jsonData["ExpendMoney"];
        ExpendMat = (string) jsonData["ExpendMat"];
        MatID = (int) jsonData["MatID"];
        MaxMatNum = (int) jsonData["MaxMatNum"];
        SuccessRate = (int)jsonData["SuccessRate"];
        LevelReduce = (int)jsonData["LevelReduce"];
    }
}
