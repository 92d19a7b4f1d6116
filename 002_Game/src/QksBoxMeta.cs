/*
 * Holds one box or draw row with fourteen fields copied straight from JSON by Init, such as
 * activity and row ids, an award pool, limits, an opening day range and time settings. Every
 * string field keeps its raw text, and Init does no parsing or validation of it.
 */
using LitJson;

public class QksBoxMeta : IMeta
{
    public int ActivityId { get; private set; }

    public int Id { get; private set; }

    public string AwardPool { get; private set; }

    public int Opp { get; private set; }

    public int CurrentLimitNum { get; private set; }

    public int OpendayStart { get; private set; }

    public int OpendayEnd { get; private set; }

    /// <summary>
    /// timetype and timevalue keep the JSON key spelling in lower case, unlike the other
    /// properties.
    /// </summary>
    public int timetype { get; private set; }

    public string timevalue { get; private set; }

    /// <summary>
    /// Consume and QuickPurchase stay as unparsed strings, so any item format inside them is read
    /// by whoever uses this row.
    /// </summary>
    public string Consume { get; private set; }

    public string QuickPurchase { get; private set; }

    public int LunNum { get; private set; }

    public string OpenTimevalue { get; private set; }

    public int RewardLv { get; private set; }

    public void Init(JsonData jsonData) {
        ActivityId = (int) jsonData["ActivityId"];
        Id = (int) jsonData["Id"];
        AwardPool = (string) jsonData["AwardPool"];
        Opp = (int) jsonData["Opp"];
        CurrentLimitNum = (int) jsonData["CurrentLimitNum"];
        // OpendayStart and OpendayEnd are copied as given. Init does not check that the start
        // comes before the end.
        OpendayStart = (int) jsonData["OpendayStart"];
        OpendayEnd = (int) jsonData["OpendayEnd"];
        timetype = (int) jsonData["timetype"];
        timevalue = (string) jsonData["timevalue"];
        Consume = (string) jsonData["Consume"];
        QuickPurchase = (string) jsonData["QuickPurchase"];
        LunNum = (int) jsonData["LunNum"];
        OpenTimevalue = (string) jsonData["OpenTimevalue"];
        RewardLv = (int) jsonData["RewardLv"];
    }
}
