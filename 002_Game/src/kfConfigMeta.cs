/*
 * Loads one cross-server zone row and expands its packed server lists into lookups. ToolManager
 * parses ZoneArea, while InitServerCamp builds a set of server ids for each camp and writes ranges
 * out in full. ServerCamp is always non-null after Init, and it is empty when the column is blank.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class kfConfigMeta : IMeta
{ 
    //#类型
    public string ZoneID { get; private set; }
    //频道号
    public int ChannelID { get; private set; }
    //#名称
    public string ZoneName { get; private set; }
    //#区服范围
    public Dictionary<int, List<int>> ZoneArea { get; private set; }
    //#跨服匹配区域
    public string KFArea { get; private set; }
    //是否开放
    public int IsOpen { get; private set; }
    //开放时间
    public string OpenTime { get; private set; }
    //服务器阵营
    public Dictionary<int, HashSet<int>> ServerCamp { get; private set; }

    public void Init(JsonData jsonData)
    {
        this.ZoneID = (string)jsonData["ZoneID"];
        this.ChannelID = (int)jsonData["ChannelID"];
        this.ZoneName = (string)jsonData["ZoneName"];
        this.ZoneArea = Singleton<ToolManager>.Instance.ConverStringToDicListInt((string)jsonData["ZoneArea"],",","-");
        this.KFArea = (string)jsonData["KFArea"];
        this.IsOpen = (int)jsonData["IsOpen"];
        this.OpenTime = (string)jsonData["OpenTime"];
        string serverCamp = (string)jsonData["ServerCamp"];
        if (!string.IsNullOrEmpty(serverCamp))
        {
            InitServerCamp(serverCamp);
        }
        else
        {
            this.ServerCamp = new Dictionary<int, HashSet<int>>();
        }
    }

    private void InitServerCamp(string serverCamp)
    {
        this.ServerCamp = new Dictionary<int, HashSet<int>>();
        // Camps are separated by '|', and each camp is "camp,ids", where ids are ':'-separated
        // single numbers or inclusive ranges. For example "1,1-3:7|2,4" gives camp 1 {1,2,3,7} and
        // camp 2 {4}.
        string[] campStrs = serverCamp.Split("|");
        foreach (string campStr in campStrs)
        {
            string[] innerStrs = campStr.Split(",");
            int campId = int.Parse(innerStrs[0]);

            // A camp id that appears more than once merges into the same set instead of replacing
            // it.
            if (!ServerCamp.ContainsKey(campId))
            {
                ServerCamp.Add(campId, new HashSet<int>());
            }
            // A camp entry without ',' has no second part, so this line throws.
            string[] idStrs = innerStrs[1].Split(":");
            foreach (string idStr in idStrs)
            {
                if (idStr.Contains("-"))
                {
                    string[] range = idStr.Split("-");
                    // A range needs both ends, and a start greater than its end adds no servers.
                    if (range.Length >= 2)
                    {
                        int startServerId = int.Parse(range[0]);
                        int endServerId = int.Parse(range[1]);
                        for (int i = startServerId; i <= endServerId; i++)
                        {
                            ServerCamp[campId].Add(i);
                        }
                    }
                }
                else
                {
                    int serverId = int.Parse(idStr);
                    ServerCamp[campId].Add(serverId);
                }
            }
        }
    }
}
