/*
 * Holds one candy activity row and splits its Charge, Cost and CheckReward strings into numeric
 * fields. Charge and Cost each give four colon-separated numbers, and CheckReward gives two. The
 * raw strings are kept alongside the parsed values.
 */
using LitJson;

public class CandyChargeMeta : IMeta
{
    public int ActivityID { get; private set; }
    public int ID { get; private set; }
    public string Charge { get; private set; }
    public string Cost { get; private set; }
    public string CheckReward { get;  private set; }
    public int OpendayStart { get; private set; }
    public int Timetype { get; private set; }
    public string Timevalue { get; private set; }
    public string Tips { get; private set; }
    public int CostId { get; private set; }
    public int GetId { get; private set; }
    public int GetCount { get; private set; }
    public int LimitCount { get; private set; }
    public int RechargeItemId { get; private set; }
    public int RechargeGetId { get; private set; }
    public int RechargeGetCount { get; private set; }
    public int RechargeLimitCount { get; private set; }
    public int CheckRewardItemId { get; private set; }
    public int CheckRewardItemCount { get; private set; }
    public string OpenTimevalue { get; private set; }

    public void Init(JsonData jsonData)
    {
        ActivityID = (int)jsonData["ActivityID"];
        ID = (int)jsonData["ID"];
        Charge = (string)jsonData["Charge"];
        Cost = (string)jsonData["Cost"];
        CheckReward = (string)jsonData["CheckReward"];
        OpendayStart = (int)jsonData["OpendayStart"];
        Timetype = (int)jsonData["Timetype"];
        Timevalue = (string)jsonData["Timevalue"];
        Tips = (string)jsonData["Tips"];
        // For example, "10:20:5:3" gives RechargeItemId 10, RechargeGetId 20, RechargeGetCount 5
        // and RechargeLimitCount 3; a string with no ':' leaves all four at 0.
        string[] strs = Charge.Split(':');
        if (strs.Length > 1)
        {
            RechargeItemId = int.Parse(strs[0]);
            RechargeGetId = int.Parse(strs[1]);
            RechargeGetCount = int.Parse(strs[2]);
            RechargeLimitCount = int.Parse(strs[3]);
        }

        // Cost uses the same four-part layout to fill CostId, GetId, GetCount and LimitCount,
        // which stay 0 when there is no ':'.
        string[] bugstrs = Cost.Split(':');
        if (bugstrs.Length > 1)
        {
            CostId = int.Parse(bugstrs[0]);
            GetId = int.Parse(bugstrs[1]);
            GetCount = int.Parse(bugstrs[2]);
            LimitCount = int.Parse(bugstrs[3]);
        }
        // CheckReward holds an item id and a count; for example, "7:2" gives id 7 and count 2.
        string[] centive = CheckReward.Split(':');
        if (centive.Length > 1)
        {
            CheckRewardItemId = int.Parse(centive[0]);
            CheckRewardItemCount =int.Parse(centive[1]);
        }
        OpenTimevalue = (string)jsonData["OpenTimevalue"];
    }
}
