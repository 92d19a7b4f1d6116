/*
 * Holds one extra-effect row for a constellation type at a given star level. It stores the added
 * property, special entry and buff as raw strings, along with the next level and the display texts
 * for the current and next buff. Init copies each column as it is, with no parsing.
 */
using LitJson;
using Proto;

public class ConstellationStarExtraMeta : IMeta
{
    public int IDX { get; private set; }
    public int ConstellationType { get; private set; }
    public int StarLevel { get; private set; }
    public string AddProperty { get; private set; }
    public string SpecialEntry { get; private set; }
    public string SpecialBuff { get; private set; }
    public int NextLevel { get; private set; }
    public string BuffText { get; private set; }
    public string NextBuffText { get; private set; }

    public void Init(JsonData jsonData)
    {
        IDX = (int)(jsonData["IDX"]);
        ConstellationType = (int)(jsonData["ConstellationType"]);
        StarLevel = (int)(jsonData["StarLevel"]);
        AddProperty = (string)(jsonData["AddProperty"]);
        SpecialEntry = (string)(jsonData["SpecialEntry"]);
        SpecialBuff = (string)(jsonData["SpecialBuff"]);
        NextLevel = (int)(jsonData["NextLevel"]);
        BuffText = (string)(jsonData["BuffText"]);
        NextBuffText = (string)(jsonData["NextBuffText"]);
    }
}
