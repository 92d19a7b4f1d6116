/*
 * Reads one skin row from JSON and derives ID from SkinID instead of reading it.
 */
using LitJson;

/// <summary>
/// 皮肤配置
/// </summary>
public class SkinMeta : IMeta
{
    public int SkinID { get; private set; }
    public int Type { get; private set; }
    public string Name { get; private set; }

    public int ID { get; private set; }

    public void Init(JsonData jsonData)
    {
        SkinID = (int)jsonData["SkinID"];
        Type = (int)jsonData["Type"];
        Name = (string)jsonData["Name"];
        // Keeps the last three decimal digits. For example, SkinID 12005 gives ID 5.
        ID = SkinID % 1000;
    }
}
