///this file is auto generate do not edit
using System.Collections.Generic;
using LitJson;

public class MailDao : DaoBase
{
    public Dictionary<int, MailMeta> _dictData = new Dictionary<int, MailMeta>();

    public MailDao()
    {
        JsonData json = DaoManager.Instance.GetDB(DBName.MailDB);
        if (json != null)
        {
            for (int i = 0, cnt = json.Count; i < cnt; ++i)
            {
                MailMeta meta = new MailMeta();
                meta.Init(json[i]);
                _dictData.Add(meta.MailType, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        MailMeta ret;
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
