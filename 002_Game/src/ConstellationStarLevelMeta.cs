/*
 * Holds one level row for a single star within a constellation type. The star-up cost and the
 * added property are kept as unparsed strings, and Init copies each column directly.
 */
using LitJson;
using Proto;

public class ConstellationStarLevelMeta : IMeta
{
    public int ConstellationType { get; private set; }
    public int StarIndex { get; private set; }
    public int StarLevel { get; private set; }
    public string StarUpCost { get; private set; }
    public string AddProperty { get; private set; }

    public void Init(JsonData jsonData)
    {
        ConstellationType = (int)(jsonData["ConstellationType"]);
        StarIndex = (int)(jsonData["StarIndex"]);
        StarLevel = (int)(jsonData["StarLevel"]);
        StarUpCost = (string)(jsonData["StarUpCost"]);
        AddProperty = (string)(jsonData["AddProperty"]);
    }
}
