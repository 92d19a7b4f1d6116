/*
 * Loads monster dialogue lines from MonsterTalkDB keyed by TalkID, and picks a random line for a
 * given monster and talk type by scanning every row.
 */
using LitJson;
using System.Collections.Generic;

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
        // Widens the int key to the long type the dictionary uses.
        long convertId = key;
        MonsterTalkMeta meta = null;

        _dictData.TryGetValue(convertId, out meta);

        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> metas = new List<IMeta>();

        foreach (var meta in _dictData.Values)
        {
            metas.Add(meta);
        }

        return metas;
    }

    /// <summary>
    /// Collects every row whose MonsterIdx and TalkType both match, then returns one of them at
    /// random.
    /// </summary>
    public string GetMonsterTalkMsg(int monsterId, Constant.MonsterTalkType monsterTalkType)
    {
        List<MonsterTalkMeta> talks = new List<MonsterTalkMeta>();

        foreach (var meta in _dictData.Values)
        {
            if(monsterId == meta.MonsterIdx && (int)monsterTalkType == meta.TalkType)
            {
                talks.Add(meta);
            }
        }

        int count = talks.Count;
        if (count == 0)
        {
            // No match gives an empty string rather than null, so callers can display the result
            // directly.
            return "";
        }

        System.Random random = new System.Random();
        // Next excludes its upper bound, so rand lies between 0 and count - 1.
        int rand = random.Next(0, count);

        return talks[rand].Talk;
    }
}
