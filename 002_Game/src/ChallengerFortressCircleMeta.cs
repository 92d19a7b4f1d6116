/*
 * Loads one circle row, splitting its Space and CircleTimeNotice text by hand into an id-keyed
 * lookup and a list of timed notices.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class ChallengerFortressCircleMeta : IMeta
{
    public int CircleID { get; private set; }

    public string BuffId { get; private set; }

    public Dictionary<int, int[]> Space { get; private set; }

    public List<ChallengerStageTimeNoticeData> CircleTimeNotice { get; private set; }

    public void Init(JsonData jsonData)
    {
        CircleID = (int)jsonData["CircleID"];
        BuffId = (string)jsonData["BuffId"];
        Space = new Dictionary<int, int[]>();
        var spaceEntries = ((string)jsonData["Space"]).Split(",");
        for (int i = 0; i < spaceEntries.Length; i++)
        {
            var spaceParts = spaceEntries[i].Split(":");
            // Each 'a:b' entry is keyed by b and stores a together with its position in the list:
            // '5:100,7:200' gives {100:[5,0], 200:[7,1]}. A repeated b makes Add throw.
            Space.Add(int.Parse(spaceParts[1]), new int[] {int.Parse(spaceParts[0]), i});
        }

        CircleTimeNotice = new List<ChallengerStageTimeNoticeData>();
        var noticeEntries = ((string)jsonData["CircleTimeNotice"]).Split(',');
        foreach (var item in noticeEntries)
        {
            var noticeParts = item.Split(":");
            // Entries take the form 'type:time:tipsKey'; parts past the third are ignored.
            CircleTimeNotice.Add(new ChallengerStageTimeNoticeData(int.Parse(noticeParts[0]), int.Parse(noticeParts[1]), noticeParts[2]));
        }
    }
}
