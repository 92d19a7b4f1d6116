/*
 * Holds one pass control row from JSON: scale, recharge ids, reward and display item lists, stay
 * days and time settings. Init parses the list fields through ToolManager. Three keys are optional
 * and checked with ContainsKey, and each gets a fallback when missing. All other keys must be
 * present in the row.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class PassControlMeta : IMeta
{
    public int ID { get; private set; }
    public int Scale { get; private set; }
    public List<int> RechargeId { get; private set; }
    public List<ItemInfo> RechargeReward { get; private set; }
    public List<ItemInfo> AdvancedDisplay { get; private set; }
    public int OpenDay { get; private set; }
    public List<int> StayDay { get; private set; }
    public EnumTimeType Timetype { get; private set; }
    public string Timevalue { get; private set; }
    public string OpenTimevalue { get; private set; }

    public void Init(JsonData jsonData)
    {
        ID = (int)jsonData["ID"];
        Scale = (int)jsonData["Scale"];
        // RechargeId is split on "|", while StayDay below is split on ",".
        RechargeId = Singleton<ToolManager>.Instance.ConvertStringToListInt((string)jsonData["RechargeId"], "|");
        RechargeReward = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList((string)jsonData["RechargeReward"]);
        AdvancedDisplay = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList((string)jsonData["AdvancedDisplay"]);
        // When OpenDay is missing, it stays at 0.
        if (jsonData.ContainsKey("OpenDay"))
        {
            OpenDay = (int)jsonData["OpenDay"];
        }
        // When StayDay is missing, it becomes an empty list instead of null, so callers can
        // iterate it directly.
        if (jsonData.ContainsKey("StayDay"))
        {
            StayDay = Singleton<ToolManager>.Instance.ConvertStringToListInt((string)jsonData["StayDay"], ",");
        }
        else
        {
            StayDay = new List<int>();
        }
        // These keys are lowercase "timetype" and "timevalue" and are read without a presence
        // check.
        Timetype = (EnumTimeType)(int)jsonData["timetype"];
        Timevalue = (string)jsonData["timevalue"];
        // When OpenTimevalue is missing, it stays null.
        if (jsonData.ContainsKey("OpenTimevalue"))
        {
            OpenTimevalue = (string)jsonData["OpenTimevalue"];
        }
    }
}
