/*
 * Holds one monthly-award row: month type, recharge id, and the award and daily-award strings,
 * copied from JSON as-is without parsing.
 */
using UnityEngine;
using LitJson;

public class MonthAwardMeta : IMeta
{
    public int MonthType { get; private set; }
    public int RechargeID { get; private set; }

    public string Award { get; private set; }

    public string DayAward { get; private set; }

    public void Init(JsonData jsonData)
    {
        MonthType = (int)jsonData["MonthType"];
        RechargeID = (int)jsonData["RechargeID"];
        Award = (string)jsonData["Award"];
        DayAward = (string)jsonData["DayAward"];
    }
}
