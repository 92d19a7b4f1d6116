///this file is auto generate do not edit
using System.Collections.Generic;
using LitJson;

public class MilitaryRankDao : DaoBase
{
    public Dictionary<long, MilitaryRankMeta> _dictData = new Dictionary<long, MilitaryRankMeta>();

    public MilitaryRankDao()
    {
        JsonData json = DaoManager.Instance.GetDB(DBName.MilitaryRankDB);
        if (json != null)
        {
            for (int i = 0, cnt = json.Count; i < cnt; ++i)
            {
                MilitaryRankMeta meta = new MilitaryRankMeta();
                meta.Init(json[i]);
                long key = ConvertId(meta.SeasonID, meta.Level);
                _dictData.Add(key, meta);
            }
        }
    }

    public static int ConvertId(int seasonID, int level)
    {
        return seasonID*1000+level;
    }

    private string ParseId(int id)
    {
        var seasonId = id / 1000;
        id -= seasonId * 1000;
        var level = id;
        return $"{{seasonId:{seasonId},level:{level}}}";
    }

    public override IMeta Query(int key)
    {
        MilitaryRankMeta ret;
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

    public List<MilitaryRankMeta> QueryAllBySeason(int season)
    {
        List<MilitaryRankMeta> list = new List<MilitaryRankMeta>();
        foreach (MilitaryRankMeta meta in _dictData.Values)
        {
            if (meta.SeasonID == season)
            {
                list.Add(meta);
            }
        }
        return list;
    }
}
