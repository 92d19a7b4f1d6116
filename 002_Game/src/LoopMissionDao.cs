///this file is auto generate do not edit
using System;
using System.Collections.Generic;
using LitJson;

public class LoopMissionDao : DaoBase
{
    public Dictionary<int, LoopMissionMeta> _dictData = new Dictionary<int, LoopMissionMeta>();

    public LoopMissionDao()
    {
        JsonData json = DaoManager.Instance.GetDB(DBName.LoopMissionDB);
        if (json != null)
        {
            for (int i = 0, cnt = json.Count; i < cnt; ++i)
            {
                LoopMissionMeta meta = new LoopMissionMeta();
                meta.Init(json[i]);
                // LoopMission.LK_TaskRound的数据需要特殊处理，Level配置的是一个数组
                // LoopMission.LK_Level的要用Level解析之后的第一个值
                int level = int.Parse(meta.Level.Split(':')[0]);
                _dictData.Add(ConvertId(meta.TaskRound, level), meta);
            }
        }
    }

    public static int ConvertId(int taskRound, int level)
    {
        return taskRound*1000+level;
    }

    private string ParseId(int id)
    {
        var taskRound = id / 1000;
        id -= taskRound * 1000;
        var level = id;
        return $"{{taskRound:{taskRound},level:{level}}}";
    }

    public override IMeta Query(int key)
    {
        LoopMissionMeta ret;
        _dictData.TryGetValue(key, out ret);
        return ret;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> list = new List<IMeta>();
        foreach (IMeta meta in _dictData.Values)
        {
            list.Add(meta);
        }
        return list;
    }

    public string GetTaskTitle(int taskRound, int level, int taskId)
    {
        int index = ConvertId(taskRound, level);
        return _dictData[index].TaskDescription.Split(':')[taskId - 1];
    }

    public string GetTaskDesc(int taskRound, int level, int taskId)
    {
        int index = ConvertId(taskRound, level);
        return _dictData[index].Description.Split(':')[taskId - 1];

    }

    public List<ItemInfo> GetRollTaskReward(int taskRound, int level)
    {
        int rewardId = SeasonModel.Instance.GetCurStageMeta().RollTaskRewardId;
        LoopMissionRewardMeta rollTaskReward = DaoManager.Instance.Query(DBName.LoopMissionRewardDB, rewardId) as LoopMissionRewardMeta;
        string[] strReward = rollTaskReward.Reward.Split(',');
        List<ItemInfo> lstItemInfo = new List<ItemInfo>();
        for (int i = 0; i < strReward.Length; ++i)
        {
            if (i == 0)
            {
                int jobId = int.Parse(strReward[i].Split('|')[0]);
                int curJob = (int)HeroModel.Instance.GetJob();
                if ( jobId == 0 || jobId == curJob)
                {
                    string[] strItems = strReward[i].Split('|')[1].Split(':');
                    var item = new ItemInfo(int.Parse(strItems[0]), int.Parse(strItems[1]), int.Parse(strItems[2]) == 1);
                    lstItemInfo.Add(item);
                }
            }
            else
            {
                string[] strItems = strReward[i].Split(':');
                var item = new ItemInfo(int.Parse(strItems[0]), int.Parse(strItems[1]), int.Parse(strItems[2]) == 1);
                lstItemInfo.Add(item);
            }
        }

        return lstItemInfo;
    }
    
    
    public List<ItemInfo> GetRollTaskFinialReward(int taskRound, int level)
    {
        int rewardId = SeasonModel.Instance.GetCurStageMeta().RollTaskRewardId;
        LoopMissionRewardMeta rollTaskReward = DaoManager.Instance.Query(DBName.LoopMissionRewardDB, rewardId) as LoopMissionRewardMeta;
        return ToolManager.Instance.ConvertStringToItemInfoList(rollTaskReward.ProgressReward);
    }
 
}
