///this file is auto generate do not edit
using System.Collections.Generic;
using LitJson;

public class LoopMissionRewardDao : DaoBase
{
    public Dictionary<int, LoopMissionRewardMeta> _dictData = new Dictionary<int, LoopMissionRewardMeta>();

    public LoopMissionRewardDao()
    {
        JsonData json = DaoManager.Instance.GetDB(DBName.LoopMissionRewardDB);
        if (json != null)
        {
            for (int i = 0, cnt = json.Count; i < cnt; ++i)
            {
                LoopMissionRewardMeta meta = new LoopMissionRewardMeta();
                meta.Init(json[i]);
                _dictData.Add(meta.Id, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        int index = key;
        LoopMissionRewardMeta ret;
        _dictData.TryGetValue(index, out ret);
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
}
