/*
 * Copies the four fields of one event master-table row from JSON as they are, with no parsing or
 * checks.
 */
using LitJson;

/// <summary>
/// 活动总表
/// </summary>
public class SpecialEventsMeta : IMeta
{
    public int FunctionId { get; private set; }

    public int LimitType { get; private set; }

    public string Channel { get; private set; }

    public string Package { get; private set; }


    public void Init(JsonData jsonData)
    {
        FunctionId = (int)jsonData["FunctionId"];
      
        LimitType = (int)jsonData["LimitType"];

        Channel = (string)jsonData["Channel"];

        Package = (string)jsonData["Package"];
    }
}
