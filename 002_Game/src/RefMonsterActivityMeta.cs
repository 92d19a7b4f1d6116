/*
 * Holds one monster-spawn activity row: the activity id, a spawn group id, time settings, a
 * teleport id, and display texts for its time and description, all copied by Init.
 */
using LitJson;

public class RefMonsterActivityMeta : IMeta
{
    public int Id { get; private set; }

    public int RefMonGrpId { get; private set; }

    /// <summary>
    /// timetype is stored as a plain int here. SeasonRankingMeta, by contrast, casts the same-named
    /// field to EnumTimeType.
    /// </summary>
    public int timetype { get; private set; }

    public string timevalue { get; private set; }

    public string OpenTimevalue { get; private set; }

    public int ConveyId { get; private set; }

    public string TimeText { get; private set; }

    public string DesText { get; private set; }

    public void Init(JsonData jsonData) {
        Id = (int) jsonData["Id"];
        RefMonGrpId = (int) jsonData["RefMonGrpId"];
        timetype = (int) jsonData["timetype"];
        timevalue = (string) jsonData["timevalue"];
        OpenTimevalue = (string) jsonData["OpenTimevalue"];
        ConveyId = (int) jsonData["ConveyId"];
        TimeText = (string) jsonData["TimeText"];
        DesText = (string) jsonData["DesText"];
    }
}
