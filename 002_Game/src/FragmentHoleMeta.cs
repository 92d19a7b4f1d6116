/*
 * Holds one fragment hole row keyed by Type and Hole. Init copies the columns; Cost is left as raw
 * text for callers to split.
 */
using LitJson;

public class FragmentHoleMeta : IMeta
{
    public int Type { get; private set; }
    public int Hole { get; private set; }
    public int NeedLevel { get; private set; }
    public string Cost { get; private set; }
    public int GetRefining { get; private set; }
    public int Rate { get; private set; }
    public void Init(JsonData jsonData)
    {
        Type = (int)jsonData["Type"];
        Hole = (int)jsonData["Hole"];
        NeedLevel = (int)jsonData["NeedLevel"];
        Cost = (string)jsonData["Cost"];
        GetRefining = (int)jsonData["GetRefining"];
        Rate = (int)jsonData["Rate"];
    }
}
