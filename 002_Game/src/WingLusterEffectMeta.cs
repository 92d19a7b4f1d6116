using LitJson;
using System.Collections.Generic;

public class WingLusterEffectMeta : IMeta
{
    public int WingLusterId { get; private set; }
    public int WingId { get; private set; }
    public List<int> SpecialEffect { get; private set; }

    public void Init(JsonData jsonData)
    {
        WingLusterId = (int)jsonData["WingLusterId"];
        WingId = (int)jsonData["WingId"];

        SpecialEffect = new List<int>();
        // Comma-separated effect IDs. Every entry must parse as an int, so an empty string makes
        // int.Parse throw.
        string[] ids = ((string)jsonData["SpecialEffect"]).Split(',');
        for (int i = 0; i < ids.Length; i++)
        {
            SpecialEffect.Add(int.Parse(ids[i]));
        }
    }
}
