///this file is auto generate do not edit
using System.Collections.Generic;
using LitJson;

public class MengxinConChargeDao : DaoBase
{
    public Dictionary<int, MengxinConChargeMeta> _dictData = new Dictionary<int, MengxinConChargeMeta>();

    public MengxinConChargeDao()
    {
        JsonData json = DaoManager.Instance.GetDB(DBName.MengxinConChargeDB);
        if (json != null)
        {
            for (int i = 0, cnt = json.Count; i < cnt; ++i)
            {
                MengxinConChargeMeta meta = new MengxinConChargeMeta();
                meta.Init(json[i]);
                _dictData.Add(ConvertId(meta.Period, meta.Day), meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        int index = key;
        MengxinConChargeMeta ret;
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

    public static int ConvertId(int priod, int day)
    {
        return day+priod*100;
    }

    private string ParseId(int id)
    {
        var priod = id / 100;
        id -= priod * 100;
        var day = id;
        return $"{{priod:{priod},day:{day}}}";
    }
}
