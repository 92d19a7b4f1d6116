/*
 * Holds one daily charge row: a group id, the gift cost and award strings, a limit count and the
 * time window. Init copies each column, casts timetype to EnumTimeType without a range check, and
 * leaves timevalue as text.
 */
using HotUpdate;
using LitJson;
using Proto;

public class DailyChargeMeta:IMeta
{
    ///GroupID
    public int GroupID { get; private set; }
    ///礼包花费
    public string Reward { get; private set; }
    ///购买限制次数
    public int ShowLimit { get; private set; }
    ///奖励
    public string Award { get; private set; }
    ///时间类型
    public EnumTimeType timetype { get; private set; }
    ///时间
    public string timevalue { get; private set; }

    public void Init(JsonData jsonData)
    {
        GroupID = (int)(jsonData["GroupID"]);
        Reward = (string)(jsonData["Reward"]);
        ShowLimit = (int)(jsonData["ShowLimit"]);
        Award = (string)(jsonData["Award"]);
        timetype = (EnumTimeType)(int)(jsonData["timetype"]);
        timevalue = (string)(jsonData["timevalue"]);
    }
}
