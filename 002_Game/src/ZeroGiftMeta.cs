/*
 * Reads one gift row: its cost, reward, name and picture, the reset interval, type and parameter,
 * the end value, the activity id and the server ids. Cost, reward and the time and server columns
 * are kept as raw strings for other code to interpret.
 */
using UnityEngine;
using LitJson;


public class ZeroGiftMeta : IMeta
{
    public int ID{ get; private set; }
    public string Cost{ get; private set; }
    public string Reward{ get; private set; }
    public string GiftName{ get; private set; }
    public string DisplayPict{ get; private set; }
    //重置间隔
    public int ReturnTime{ get; private set; }
    //重置类型
    public EnumTimeType timetype { get; private set; }
    //重置参数
    public string timevalue{ get; private set; }
    //结束时间
    public string Endvalue { get; private set; }
    //活动id
    public int ActID { get; private set; }
    //服务器id
    public string ServerId { get; private set; }

    public void Init(JsonData jsonData)
    {
        ID = (int)jsonData["ID"];
        Cost= (string)jsonData["Cost"];
        Reward = (string)jsonData["Reward"];
        GiftName = (string)jsonData["GiftName"];
        DisplayPict = (string)jsonData["DisplayPict"];
        ReturnTime = (int)jsonData["ReturnTime"];
        // The cast does no range check, so a value with no EnumTimeType member is kept as that
        // number.
        timetype = (EnumTimeType)((int)jsonData["timetype"]);
        timevalue = (string)jsonData["timevalue"];
        Endvalue = (string)jsonData["Endvalue"];
        ActID = (int)jsonData["ActID"];
        // Read as a string, so it can hold text that is not a single integer id.
        ServerId = (string)jsonData["ServerId"];
    }
}
