/*
 * Loads fortress event rows into a dictionary keyed by a number that combines the event type with
 * the event's own ID. Events of different types can therefore share an ID. Callers build lookup
 * keys with the public ConvertId, and ParseId turns a key back into text.
 */
using System.Collections.Generic;
using LitJson;
using System.Security.Cryptography;
using UnityEngine;


/// <summary>
/// 存放csv表ChallengerFortressEvent.csv读取的数据
/// </summary>
public class ChallengerFortressEventDao : DaoBase
{
    public Dictionary<int, ChallengerFortressEventMeta> _dictData = new Dictionary<int, ChallengerFortressEventMeta>();
    public ChallengerFortressEventDao()
    {
        JsonData arrayData = DaoManager.Instance.GetDB(DBName.ChallengerFortressEventDB);
        if (arrayData != null)
        {
            for (int i = 0, cnt = arrayData.Count; i < cnt; i++)
            {
                ChallengerFortressEventMeta meta = new ChallengerFortressEventMeta();
                meta.Init(arrayData[i]);
                // Add throws if two rows share both type and ID.
                _dictData.Add(ConvertId(meta.EventType, meta.ID), meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        _dictData.TryGetValue(key, out var meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> list = new List<IMeta>();
        foreach (var meta in _dictData.Values)
        {
            list.Add(meta);
        }

        return list;
    }

    /// <summary>
    /// The type occupies the millions and above, for example type 3 with event 25 gives 3000025.
    /// eventId must stay below 1000000, and a type value above 2146 overflows int.
    /// </summary>
    public static int ConvertId(EnumChallengerFortressEventType eventType, int eventId)
    {
        return (int)eventType * 1000000 + eventId;
    }

    /// <summary>
    /// 3000025 gives eventType 3, then 25 left as eventId.
    /// </summary>
    public static string ParseId(int id)
    {
        int eventType = id / 1000000;
        id -= eventType * 1000000;
        int eventId = id;
        return $"{{eventType:{eventType},eventId:{eventId}}}";
    }
}
