/*
 * Holds one fragment upgrade row, copying Type, Level, NeedExp and PointLimit from a LitJson
 * object in Init.
 */
using LitJson;

public class FragmentUpgradeMeta : IMeta
{
    public int Type { get; private set; }
    public int Level { get; private set; }
    public int NeedExp { get; private set; }
    public int PointLimit { get; private set; }
    public void Init(JsonData jsonData)
    {
        Type = (int)jsonData["Type"];
        Level = (int)jsonData["Level"];
        NeedExp = (int)jsonData["NeedExp"];
        PointLimit = (int)jsonData["PointLimit"];
    }
}
