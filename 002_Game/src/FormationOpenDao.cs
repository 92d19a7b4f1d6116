/*
 * Loads formation-open rows from the FormationOpenDB table, indexes each row by a combined
 * position and position-level key, and records the highest level seen for each position. The
 * constructor does all of the loading, so Query and GetMaxLvByPos read only what it built.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// FormationOpen数据
/// </summary>
public class FormationOpenDao : DaoBase
{
    /// <summary>
    /// Keyed by ConvertId(Pos, PosLv); if two rows share the same pair, Add throws during
    /// construction.
    /// </summary>
    public Dictionary<long, FormationOpenMeta> _dictData = new Dictionary<long, FormationOpenMeta>();
    // pos->阵型最大等级的映射
    public Dictionary<long, int> _dictMaxLv = new Dictionary<long, int>();

    public FormationOpenDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.FormationOpenDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                FormationOpenMeta meta = new FormationOpenMeta();
                meta.Init(jsonData[i]);
                _dictData.Add(ConvertId(meta.Pos, meta.PosLv), meta);
                // Keeps a running maximum: the first row for a position seeds it, and later rows
                // can only raise it.
                int maxLv;
                if (_dictMaxLv.TryGetValue(meta.Pos, out maxLv))
                {
                    if (maxLv < meta.PosLv)
                    {
                        _dictMaxLv[meta.Pos] = meta.PosLv;
                    }
                }
                else
                {
                    _dictMaxLv.Add(meta.Pos, meta.PosLv);
                }
            }
        }
    }

    public static long ConvertId(int pos, int posLv)
    {
        // Position fills the millions and above, and the level sits below; for example, pos 3 and
        // posLv 25 give 3000025. Keys stay distinct only while posLv is under 1000000.
        return pos * 1000000L + posLv;
    }

    private string ParseId(long id)
    {
        int pos = (int)(id / 1000000L);
        id = id - pos * 1000000L;
        int posLv = (int)id;
        return string.Format("{{pos:{0},posLv:{1}}}", pos, posLv);
    }

    public override IMeta Query(long key)
    {
        FormationOpenMeta meta;
        _dictData.TryGetValue(key, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> result = new List<IMeta>();
        foreach (IMeta v in _dictData.Values)
        {
            result.Add(v);
        }
        return result;
    }

    public int GetMaxLvByPos(int pos)
    {
        int level;
        if (_dictMaxLv.TryGetValue(pos, out level))
        {
            return level;
        }
        // A position with no rows reports level 1.
        return 1;
    }
}
