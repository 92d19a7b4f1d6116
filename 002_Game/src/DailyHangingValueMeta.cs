/*
 * Holds one idle time row: an id, a number, a get-time string and an extra consume config, all
 * copied unparsed from the LitJson row.
 */
using HotUpdate;
using LitJson;


public class DailyHangingValueMeta : IMeta
{
    ///挂机时间
    public int Id { get; private set; }

    ///时间
    public int Num { get; private set; }

    ///获取时间
    public string GetTime { get; private set; }

    ///额外消耗配置
    public string ExtraConsume { get; private set; }

    public void Init(JsonData jsonData)
    {
        Id = (int)(jsonData["Id"]);
        Num = (int)(jsonData["Num"]);
        GetTime = (string)(jsonData["GetTime"]);
        ExtraConsume = (string)(jsonData["ExtraConsume"]);
    }
}
