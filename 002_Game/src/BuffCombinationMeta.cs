/*
 * Holds a buff combination row with its raw Combination text and a DesVal map that ToolManager
 * builds from the DesVal column.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;

public class BuffCombinationMeta : IMeta
{
    public int id { get; private set; }

    public string Combination { get; private set; }

    public Dictionary<int, string[]> DesVal { get; private set; }


    public void Init(JsonData jsonData)
    {
        // The JSON key is "Id" even though the property is named id.
        id = (int)jsonData["Id"];
        Combination = (string)jsonData["Combination"];
        string desVal = (string)jsonData["DesVal"];
        DesVal = Singleton<ToolManager>.Instance.ConverStringToDicArrayStr(desVal);
    }






    /// <summary>
    /// 获取血色大厅中的下半部分buff信息
    /// </summary>
    /// <returns></returns>
    public int GetBuffIDInGuildChamber()
    {
        // The result is the first key of the decoded Combination data parsed as an int; if there
        // are no keys, ElementAt(0) throws.
        var combinationDict = Singleton<ToolManager>.Instance.GetDecodeJsonData(Combination);
        int buffID = int.Parse(combinationDict.Keys.ElementAt(0));
        return buffID;
    }
}
