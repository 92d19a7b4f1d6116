/*
 * Holds one festival daily-gift row: Init copies each named column out of a LitJson object with an
 * explicit cast, and the private setters mean the values can only be set there. Reward is the one
 * column stored as text and parsed.
 */
using LitJson;

public class FestivalDailyGiftMeta : IMeta
{
    public int ActID { get; private set; }
    public int Id { get; private set; }
    public int KeyID { get; private set; }
    public int Channel { get; private set; }
    public int Reward { get; private set; }
    public string Value { get; private set; }
    public string Award { get; private set; }
    public EnumTimeType timetype { get; private set; }
    public string timevalue { get; private set; }
    public string ServerId { get; private set; }
    public string OpenTimevalue { get; private set; }
    public void Init(JsonData jsonData)
    {
        ActID = (int)jsonData["ActID"];
        Id = (int)jsonData["Id"];
        KeyID = (int)jsonData["KeyID"];
        Channel = (int)jsonData["Channel"];
        // Reward is parsed from text with int.Parse, so an empty or non-numeric string throws
        // here.
        Reward = int.Parse((string)jsonData["Reward"]);
        Value = (string)jsonData["Value"];
        Award = (string)jsonData["Award"];
        // The integer is cast to EnumTimeType without a range check, so a number with no named
        // member still becomes an enum value.
        timetype = (EnumTimeType)((int)jsonData["timetype"]);
        timevalue = (string)jsonData["timevalue"];
        ServerId = (string)jsonData["ServerId"];
        OpenTimevalue = (string)jsonData["OpenTimevalue"];
    }
}
