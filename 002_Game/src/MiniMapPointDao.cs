///this file is auto generate do not edit
using System.Collections.Generic;
using LitJson;

public class MiniMapPointDao : DaoBase
{
    public Dictionary<string, List<MiniMapPointMeta>> _dictData = new Dictionary<string, List<MiniMapPointMeta>>();

    public MiniMapPointDao()
    {
        JsonData json = DaoManager.Instance.GetDB(DBName.MiniMapPointDB);
        if (json != null)
        {
            for (int i = 0, cnt = json.Count; i < cnt; ++i)
            {
                MiniMapPointMeta meta = new MiniMapPointMeta();
                meta.Init(json[i]);
                if (!_dictData.ContainsKey(meta.MapCode))
                {
                    _dictData.Add(meta.MapCode, new List<MiniMapPointMeta>());
                }
                _dictData[meta.MapCode].Add(meta);
            }
        }
    }

    public List<MiniMapPointMeta> QueryOne(object key)
    {
        string index = (string)key;
        List<MiniMapPointMeta> metaList = new List<MiniMapPointMeta>();
        List<MiniMapPointMeta> realMetaList;
        _dictData.TryGetValue(index, out realMetaList);
        if (realMetaList != null)
        {
            for (int i=0; i < realMetaList.Count; i++)
            {
                metaList.Add(realMetaList[i]);
            }                
        }
        return metaList;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> list = new List<IMeta>();
        foreach (List<MiniMapPointMeta> metaList in _dictData.Values)
        {
            foreach (IMeta meta in metaList)
            {
                list.Add(meta);
            }
        }
        return list;
    }

    public override IMeta Query(int key)
    {
        return null;
    }
}
