/*
 * Holds one season privilege. Init copies its ids and texts, reads the Privilege field as a JSON
 * object string, and parses ExpiredItems into an item list. Items is kept as a raw string.
 */
using System.Collections.Generic;
using LitJson;
using Newtonsoft.Json;

public class SeasonPrivilegeMeta : IMeta
{
    public int SeasonId { get; private set; }

    public int PrivilegeType { get; private set; }

    public int RechargeId { get; private set; }

    public string Desc { get; private set; }

    public string Icon { get; private set; }

    public string Items { get; private set; }

    public List<ItemInfo> ExpiredItems { get; private set; }

    public string PrivilegeDisplay { get; private set; }

    public int BuffGroupId { get; private set; }
    
    public int SkillPoint { get; private set; }

    public Dictionary<string, int> Privilege { get; private set; }

    public void Init(JsonData jsonData) {
        SeasonId = (int) jsonData["SeasonId"];
        PrivilegeType = (int) jsonData["PrivilegeType"];
        RechargeId = (int) jsonData["RechargeId"];
        Desc = (string) jsonData["Desc"];
        Icon = (string) jsonData["Icon"];

        // The Privilege field is itself JSON text nested inside a JSON string. For example,
        // "{\"a\":1}" becomes a dictionary with key "a" mapped to 1. Newtonsoft does this second
        // parse, not LitJson.
        var json = (string) jsonData["Privilege"];
        Privilege = JsonConvert.DeserializeObject<Dictionary<string, int>>(json);

        Items = (string) jsonData["Items"];
        var expiredItems = ((string) jsonData["ExpiredItems"]);
        // Expired items are split by "," between entries and ":" inside each entry, while Items
        // keeps its unparsed form.
        ExpiredItems = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(expiredItems, ",", ":", true);
        PrivilegeDisplay = (string) jsonData["PrivilegeDisplay"];
        BuffGroupId = (int) jsonData["BuffGroupId"];
        SkillPoint = (int) jsonData["SkillPoint"];
    }
}
