/*
 * Holds one special gift row read straight from JSON. Reward and TimeValue stay raw strings, so
 * any splitting happens wherever they are used.
 */
using LitJson;

public class SpecialGiftMeta : IMeta
{
    public int ActID { get; private set; }

    public int Day { get; private set; }

    public int KeyID { get; private set; }

    public int Num { get; private set; }

    public string Reward { get; private set; }

    /// <summary>
    /// The lower-case name is independent of the JSON key "version" read in Init.
    /// </summary>
    public string version { get; private set; }

    public int TimeType { get; private set; }

    public string TimeValue { get; private set; }

    public int OpendayStart { get; private set; }

    public void Init(JsonData jsonData)
    {
        ActID = (int)jsonData["ActID"];
        Day = (int)jsonData["Day"];
        KeyID = (int)jsonData["KeyID"];
        Num = (int)jsonData["Num"];
        Reward = (string)jsonData["Reward"];
        version = (string)jsonData["version"];
        TimeType = (int)jsonData["TimeType"];
        TimeValue = (string)jsonData["TimeValue"];
        OpendayStart = (int)jsonData["OpendayStart"];
    }
}
