/*
 * Loads the reward retrieval table into a dictionary keyed by one long value packed from GroupId
 * and RewardId. Callers build the key with ConvertId and pass it to Query. ParseId turns a key
 * back into readable text.
 */
using System.Collections.Generic;

public class RewardRetrievalDao : DaoBase
{
    public Dictionary<long, RewardRetrievalMeta> _dictData = new Dictionary<long, RewardRetrievalMeta>();

    public RewardRetrievalDao()
    {
        var jsonData = Singleton<DaoManager>.Instance.GetDB(DBName.RewardRetrievalDB);
        if (jsonData != null)
        {
            for (int i = 0, iMax = jsonData.Count; i < iMax; i++)
            {
                var meta = new RewardRetrievalMeta();
                meta.Init(jsonData[i]);
                // Add throws if two rows pack to the same key.
                _dictData.Add(ConvertId(meta.GroupId,meta.RewardId), meta);
            }
        }
    }


    public override IMeta Query(long key) //同2
    {
        RewardRetrievalMeta meta = null;
        _dictData.TryGetValue(key, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll() //同2
    {
        var list = new List<IMeta>();
        foreach (IMeta meta in _dictData.Values)
        {
            list.Add(meta);
        }
        return list;
    }

    /// <summary>
    /// Packs the ids as groupId times 10000 plus rewardId, computed in int and then widened to
    /// long. For example, group 12 and reward 345 give 120345. The packing can be undone only while
    /// rewardId stays between 0 and 9999.
    /// </summary>
    static public long ConvertId(int groupId, int rewardId)
    {
        return groupId * 10000 + rewardId;
    }
    /// <summary>
    /// Reverses ConvertId. 120345 / 10000 gives 12, the remainder is 345, and the result is
    /// "{groupId:12,rewardId:345}".
    /// </summary>
    private string ParseId(long id)
    {
        int groupId = (int)(id / 10000);
        id = id - groupId * 10000;
        int rewardId = (int)id;
        return string.Format("{{groupId:{0},rewardId:{1}}}", groupId, rewardId);
    }
}
