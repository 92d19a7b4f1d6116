/*
 * Loads find-NPC control rows keyed by a string joining group id and refresh time. Query takes
 * that string, so callers must build it with ConvertId to match exactly.
 */
using System.Collections.Generic;
using LitJson;

public class FindNPCCtrlDao : DaoBase
{
    public Dictionary<string, FindNPCCtrlMeta> _dictData = new Dictionary<string, FindNPCCtrlMeta>();

    public FindNPCCtrlDao()
    {
        JsonData jd = DaoManager.Instance.GetDB(DBName.FindNPCCtrlDB);
        if (jd != null)
        {
            for (int i = 0, count = jd.Count; i < count; ++i)
            {
                FindNPCCtrlMeta meta = new FindNPCCtrlMeta();
                meta.Init(jd[i]);
                // Rows with the same group and refresh time give the same key, and Add then
                // throws.
                _dictData.Add(ConvertId(meta.GroupId, meta.RefTime), meta);
            }
        }
    }

    public string ConvertId(int groupId, string refTime)
    {
        // Example: group 5 and refTime "12:00" give "5_12:00". A null refTime formats as empty
        // text, giving "5_".
        return string.Format("{0}_{1}", groupId, refTime);
    }

    public override IMeta Query(string key)
    {
        FindNPCCtrlMeta meta;
        _dictData.TryGetValue(key, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> metas = new List<IMeta>();
        foreach (FindNPCCtrlMeta meta in _dictData.Values)
        {
            metas.Add(meta);
        }
        return metas;
    }
}
