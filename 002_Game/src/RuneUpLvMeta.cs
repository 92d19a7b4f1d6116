/*
 * Holds one rune upgrade row. Init parses Prop into attribute entries, then builds PropDes as
 * display text with one line per attribute. It records the first attribute's id as SortPropId. Num
 * is stored as text in the JSON and goes through int.Parse.
 */
using System.Collections.Generic;
using System.Text;
using LitJson;

public class RuneUpLvMeta : IMeta
{
    public int Id { get; private set; }

    public int Level { get; private set; }

    public string Cost { get; private set; }

    public int Num { get; private set; }

    public List<AttrInfo> Prop { get; private set; }

    public string PropOld { get; private set; }

    public string PropDes { get; private set; }
    
    public int SortPropId { get; private set; }

    public string Decompose { get; private set; }

    public void Init(JsonData jsonData) {
        Id = (int) jsonData["Id"];
        Level = (int) jsonData["Level"];
        Cost = (string) jsonData["Cost"];
        Num = int.Parse((string) jsonData["Num"]);
        // Entries are split by "," and each entry is "id:value".
        Prop = Singleton<ToolManager>.Instance.ConvertStringToAttrInfoList((string) jsonData["Prop"], ",", ":");
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < Prop.Count; i++) {
            var attrInfo = Prop[i];
            // Each line is "name:value" followed by a newline. The name and the formatted value
            // come from ToolManager, with the id cast to PropCode for formatting.
            sb.Append(Singleton<ToolManager>.Instance.GetPropNameById(attrInfo.id)).Append(":").AppendLine(Singleton<ToolManager>.Instance.GetPropValueById((PropCode)attrInfo.id, attrInfo.value));
            // SortPropId takes the first attribute's id only. If Prop is empty, it keeps its
            // default of 0 and PropDes is empty.
            if (i == 0) {
                SortPropId = attrInfo.id;
            }
        }
        PropDes = sb.ToString();
        Decompose = (string) jsonData["Decompose"];
    }
}
