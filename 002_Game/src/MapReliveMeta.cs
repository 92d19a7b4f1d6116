/*
 * Holds one map revive row: index, name, map code, revive position and main-city rebirth location,
 * all kept as raw JSON values with no further parsing.
 */
using LitJson;

public class MapReliveMeta : IMeta
{
    // ID
    public int Idx { get; private set; }
    // Name
    public string Name { get; private set; }
    // Code
    public string Code1 { get; private set; }
    // ReliveCode
    public string RelivePos { get; private set; }
    // RebornLocation
    public string MainCityReborn { get; private set; }

    public void Init(JsonData jsonData)
    {
        Idx = (int)jsonData["Idx"];
        Name = (string)jsonData["Name"];
        Code1 = (string)jsonData["Code1"];
        RelivePos = (string)jsonData["RelivePos"];
        MainCityReborn = (string)jsonData["MainCityReborn"];
    }
}
