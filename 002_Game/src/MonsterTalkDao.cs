using LitJson;
using System.Collections.Generic;

/// <summary>
/// Monster dialogue lines keyed by TalkID.
/// </summary>
public class MonsterTalkDao : DaoBase
{
    public Dictionary<long, MonsterTalkMeta> _dictData = new Dictionary<long, MonsterTalkMeta>();

    public MonsterTalkDao()
    {
        var jsonData = DaoManager.Instance.GetDB(DBName.MonsterTalkDB);
        if (null != jsonData)
        {
            for (int i = 0, n = jsonData.Count; i < n; ++i)
            {
                var meta = new MonsterTalkMeta();
                meta.Init(jsonData[i]);
                _dictData.Add(meta.TalkID, meta);
            }
        }
    }


    public override IMeta Query(int key)
    {
        // The int key widens to long to match the dictionary.
        long convertId = key;
        MonsterTalkMeta _out = null;

        _dictData.TryGetValue(convertId, out _out);

        return _out;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> metas = new List<IMeta>();

        foreach (var e in _dictData.Values)
        {
            metas.Add(e);
        }

        return metas;
    }

    /// <summary>
    /// Scans every row for the monster and talk type and picks one match at random. Returns an
    /// empty string when nothing matches.
    /// </summary>
    public string GetMonsterTalkMsg(int monsterId, Constant.MonsterTalkType monsterTalkType)
    {
        List<MonsterTalkMeta> list = new List<MonsterTalkMeta>();

        foreach (var e in _dictData.Values)
        {
            if(monsterId == e.MonsterIdx && (int)monsterTalkType == e.TalkType)
            {
                list.Add(e);
            }
        }

        int count = list.Count;
        if (count == 0)
        {
            return "";
        }

        System.Random random = new System.Random();
        // The upper bound is exclusive, so rand is always a valid index.
        int rand = random.Next(0, count);

        return list[rand].Talk;
    }
}
