/*
 * Holds one row of equipment awakening data. Init copies each column from a LitJson row and turns
 * two text columns into collections through the shared ToolManager singleton. The property,
 * material and attribute-up columns stay as raw text for callers to parse.
 */
using System.Collections.Generic;
using LitJson;

public class ChallengerEquipAwakenMeta : IMeta
{
    public int Job { get; private set; }

    public int StarLevel { get; private set; }

    public int EquipPos { get; private set; }

    public string PropValue { get; private set; }

    public int ExpendMoney { get; private set; }

    public string ExpendMat { get; private set; }

    public Dictionary<int, List<int>> AttributeDatabase { get; private set; }

    public int UnlockAttribute { get; private set; }

    public string AttributeUp { get; private set; }

    public int GetIllusion { get; private set; }

    public List<ItemInfo> Disassemble { get; private set; }

    public void Init(JsonData jsonData)
    {
        Job = (int)jsonData["Job"];
        StarLevel = (int)jsonData["StarLevel"];
        EquipPos = (int)jsonData["EquipPos"];
        PropValue = (string)jsonData["PropValue"];
        ExpendMoney = (int)jsonData["ExpendMoney"];
        ExpendMat = (string)jsonData["ExpendMat"];
        // ToolManager builds this from the text with ',' and ':' as separators. Disassemble below
        // uses the same pair, with the last flag set to false.
        AttributeDatabase = Singleton<ToolManager>.Instance.ConverStringToDicListInt(
            (string)jsonData["AttributeDatabase"], ",", ":");
        UnlockAttribute = (int)jsonData["UnlockAttribute"];
        AttributeUp = (string)jsonData["AttributeUp"];
        GetIllusion = (int)jsonData["GetIllusion"];
        Disassemble = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList((string)jsonData["Disassemble"],
            ",", ":", false);
    }
}
