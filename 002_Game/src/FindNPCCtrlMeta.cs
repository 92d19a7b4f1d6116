/*
 * Expands one find-NPC group row into a FindNpcInfo per NPC. FindNPC text holds ';'-separated
 * entries. In each entry, comma field 0 is the NPC id, field 1 is skipped, and every later field
 * is an "a:b" pair that becomes one reward ItemInfo.
 */
using LitJson;
using System.Collections.Generic;

public class FindNPCCtrlMeta : IMeta
{
    public int GroupId { get; private set; }
    public string RefTime { get; private set; }
    public string FindNPC { get; private set; }
    public List<FindNpcInfo> FindNpcInfos { get; private set; }
    public void Init(JsonData jsonData)
    {
        GroupId = (int)jsonData["GroupId"];
        RefTime = (string)jsonData["RefTime"];
        FindNPC = (string)jsonData["FindNPC"];
        FindNpcInfos = new List<FindNpcInfo>();
        // Example: "12,0,1001:5,1002:1;13,0" gives two infos. NPC "12" has two rewards and NPC
        // "13" has none.
        string[] find = FindNPC.Split(';');
        foreach (var findId in find)
        {
            var info = findId.Split(',');
            var rewards = new List<ItemInfo>();
            for (int i = 2; i < info.Length; i++)
            {
                var itemInfo = info[i].Split(':');
                rewards.Add(new ItemInfo(int.Parse(itemInfo[0]), int.Parse(itemInfo[1]), true, true, 0, false));
            }

            // Each info copies the group's RefTime, so all NPCs in a group share one refresh
            // string.
            FindNpcInfos.Add(new FindNpcInfo() { NpcId = info[0], Rewards = rewards, refTime = RefTime });
        }
    }
}
/// <summary>
/// Plain holder filled by FindNPCCtrlMeta.Init; NpcId is kept as text and never parsed to a number.
/// </summary>
public class FindNpcInfo
{
    public string NpcId;
    public List<ItemInfo> Rewards;
    public string refTime;
}
