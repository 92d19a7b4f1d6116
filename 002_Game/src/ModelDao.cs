///this file is auto generate do not edit
using System.Collections.Generic;
using LitJson;

public class ModelDao : DaoBase
{
    public Dictionary<int, ModelMeta> _dictData = new Dictionary<int, ModelMeta>();

    public ModelDao()
    {
        JsonData json = DaoManager.Instance.GetDB(DBName.ModelDB);
        if (json != null)
        {
            for (int i = 0, cnt = json.Count; i < cnt; ++i)
            {
                ModelMeta meta = new ModelMeta();
                meta.Init(json[i]);
                _dictData.Add(meta.ModelIdx, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        ModelMeta ret;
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
}
