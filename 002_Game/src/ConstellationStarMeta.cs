/*
 * Describes one star of a constellation: its type and index, its opening conditions, its display
 * assets and its effect ids. Init copies most columns directly. MaxLevel, Xy1 and Xy2 stay as raw
 * strings, and only Effect is parsed, into a list of ints.
 */
using System.Collections.Generic;
using LitJson;
using Proto;

public class ConstellationStarMeta : IMeta
{
    public int IDX { get; private set; }
    public int ConstellationType { get; private set; }
    public int StarIndex { get; private set; }
    public int Openness { get; private set; }
    public int Precious { get; private set; }
    public int OpenLevel { get; private set; }
    public int OpenNLevel { get; private set; }
    public string MaxLevel { get; private set; }
    public string Xy1 { get; private set; }
    public string Xy2 { get; private set; }
    public string Name { get; private set; }
    public string Icon { get; private set; }
    public string Underlay { get; private set; }
    public int ApprId { get; private set; }
    public List<int> Effect { get; private set; }

    public void Init(JsonData jsonData)
    {
        IDX = (int)(jsonData["IDX"]);
        ConstellationType = (int)(jsonData["ConstellationType"]);
        StarIndex = (int)(jsonData["StarIndex"]);
        Openness = (int)(jsonData["Openness"]);
        Precious = (int)(jsonData["Precious"]);
        OpenLevel = (int)(jsonData["OpenLevel"]);
        OpenNLevel = (int)(jsonData["OpenNLevel"]);
        MaxLevel = (string)(jsonData["MaxLevel"]);
        Xy1 = (string)(jsonData["Xy1"]);
        Xy2 = (string)(jsonData["Xy2"]);
        Name = (string)(jsonData["Name"]);
        Icon = (string)(jsonData["Icon"]);
        Underlay = (string)(jsonData["Underlay"]);
        ApprId = (int)(jsonData["ApprId"]);
        // ToolManager splits the Effect text on commas; for example "101,102" becomes the list
        // [101, 102].
        Effect = Singleton<ToolManager>.Instance.ConvertStringToListInt((string)(jsonData["Effect"]), ",");
    }
}
