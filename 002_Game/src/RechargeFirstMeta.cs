/*
 * Holds one first-recharge reward row for a given day, with normal and weapon rewards kept as raw
 * strings.
 */
using LitJson;

public class RechargeFirstMeta : IMeta
{
    public int Day { get; private set; }

    public string Reward { get; private set; }
    
    public string WeaponReward { get; private set; }

    public void Init(JsonData jsonData)
    {
        Day = (int) jsonData["Day"];
        Reward = (string) jsonData["Reward"];
        WeaponReward = (string) jsonData["WeaponReward"];
    }
}
