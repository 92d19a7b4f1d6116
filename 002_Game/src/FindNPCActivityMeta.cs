/*
 * Holds one find-NPC activity row. Init copies the scalar columns and turns the comma-separated
 * SeasonRange text into a set of ints. An empty or missing-text SeasonRange leaves an empty set
 * rather than null.
 */
using LitJson;
using System.Collections.Generic;

public class FindNPCActivityMeta : IMeta
{
    public int Id { get; private set; }
    public int FindNPCId { get; private set; }
    public int timetype { get; private set; }
    public string timevalue { get; private set; }
    public string OpenTimevalue { get; private set; }
    public HashSet<int> SeasonRange { get; private set; }
    public int ConveyId { get; private set; }
    public string TimeText { get; private set; }
    public string DesText { get; private set; }
    public void Init(JsonData jsonData)
    {
        Id = (int)jsonData["Id"];
        FindNPCId = (int)jsonData["FindNPCId"];
        timetype = (int)jsonData["timetype"];
        timevalue = (string)jsonData["timevalue"];
        OpenTimevalue = (string)jsonData["OpenTimevalue"];
        string seasonRange = (string)jsonData["SeasonRange"];
        // The set is created before the text is checked, so callers always get a non-null set.
        SeasonRange = new HashSet<int>();
        if (!string.IsNullOrEmpty(seasonRange))
        {
            string[] strList = seasonRange.Split(',');
            for (int i = 0, len = strList.Length; i < len; i++)
            {
                // Each comma piece must be a whole number; "3,,5" throws on the empty piece.
                // Repeats collapse: "3,5,3" yields {3, 5}.
                int item = int.Parse(strList[i]);
                SeasonRange.Add(item);
            }
        }
        ConveyId = (int)jsonData["ConveyId"];
        TimeText = (string)jsonData["TimeText"];
        DesText = (string)jsonData["DesText"];
    }
}
