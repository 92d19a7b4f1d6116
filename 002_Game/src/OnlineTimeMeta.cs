/*
 * Holds one online-time reward row: an id, the required time value and the gift group string,
 * copied from JSON unchanged.
 */
using UnityEngine;
using LitJson;

public class OnlineTimeMeta : IMeta
{
    public int ID { get; private set; }

    public int Time { get; private set; }
    public string GiftGroup { get; private set; }

    public void Init(JsonData jsonData)
    {
        ID = (int)jsonData["ID"];
        Time = (int)jsonData["Time"];
        GiftGroup = (string)jsonData["GiftGroup"];
    }
}
