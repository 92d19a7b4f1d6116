/*
 * Holds one daily gift row: its ids, refresh channel, original and current price, and time window.
 */
using HotUpdate;
using LitJson;
using Proto;

public class DailyGiftMeta : IMeta
{
    ///每日礼包配置表
    public int Id { get; private set; }

    ///keyID
    public int KeyID { get; private set; }

    ///刷新方式
    public int Channel { get; private set; }

    ///原价 元宝  1:999,2:5000,3:10000
    public int Reward { get; private set; }

    ///现价 元宝
    public string Award { get; private set; }

    ///时间类型
    public EnumTimeType timetype { get; private set; }

    ///时间
    public string timevalue { get; private set; }

    public void Init(JsonData jsonData)
    {
        Id = (int)(jsonData["Id"]);
        KeyID = (int)(jsonData["KeyID"]);
        Channel = (int)(jsonData["Channel"]);
        // The Reward column arrives as a string and is parsed to an int, so an empty or
        // non-numeric cell throws at load time.
        Reward = int.Parse((string)(jsonData["Reward"]));
        Award = (string)(jsonData["Award"]);
        timetype = (EnumTimeType)(int)(jsonData["timetype"]);
        timevalue = (string)(jsonData["timevalue"]);
    }
}
