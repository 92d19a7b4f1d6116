/*
 * Reads one table row linking a luster id and a wing id to the list of special-effect ids it
 * grants, parsed from a comma-separated column.
 */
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
        // Comma-separated effect IDs. Empty entries are skipped, so an empty string yields no effects.
        string[] ids = ((string)jsonData["SpecialEffect"]).Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < ids.Length; i++)
        {
            // int.Parse throws on any entry that is not an integer, so a bad id stops the whole
            // row from loading.
            SpecialEffect.Add(int.Parse(ids[i]));
        }
    }
}
