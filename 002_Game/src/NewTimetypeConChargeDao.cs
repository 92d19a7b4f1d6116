/*
 * Loads recharge rows from NewTimetypeConChargeDB keyed by KeyID. A static helper packs a period
 * and a day into one int key, and a private inverse formats such a key back.
 */
using LitJson;
using System.Collections.Generic;


public class NewTimetypeConChargeDao : DaoBase
{
    public Dictionary<int, NewTimetypeConChargeMeta> _dictData = new Dictionary<int, NewTimetypeConChargeMeta>();


    public NewTimetypeConChargeDao()
    {
        var jsonData = DaoManager.Instance.GetDB(DBName.NewTimetypeConChargeDB);
        if (null != jsonData)
        {
            for (int i = 0, n = jsonData.Count; i < n; ++i)
            {
                var meta = new NewTimetypeConChargeMeta();
                meta.Init(jsonData[i]);
                // Rows are stored under KeyID as read; a repeated KeyID throws.
                _dictData.Add(meta.KeyID, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        int convertId = key;
        NewTimetypeConChargeMeta _out = null;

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
    /// 期数*权重值（前导零补位）+天数
    /// </summary>
    /// <param name="priod"></param>
    /// <param name="day"></param>
    /// <returns></returns>
    public static int ConvertId(int priod, int day)
    {
        // Example: period 3 and day 7 give 307; day must stay between 0 and 99 or it spills into
        // the period part.
        return day + priod * 100;//weight为前置0补
    }

    /// <summary>
    /// Reverses ConvertId by integer division, e.g. 307 becomes "{priod:3,day:7}".
    /// </summary>
    private string ParseId(int id)
    {
        int priod = id / 100;
        id -= priod * 100;
        int day = id;

        return string.Format("{{priod:{0},day:{1}}}", priod, day);
    }
}
