/*
 * Loads appearance rows into a dictionary keyed by appearance id and type, logging an error
 * instead of throwing when a row fails.
 */
using System;
using System.Collections.Generic;

public class AppearanceDao : DaoBase
{
    //外观表
    public Dictionary<long, AppearanceMeta> _dictData = new Dictionary<long, AppearanceMeta>();

    public AppearanceDao()
    {
        var db = Singleton<DaoManager>.Instance.GetDB(DBName.AppearanceDB);
        if (db != null)
        {
            AppearanceMeta meta = null;
            // One try block covers the whole loop, so the first failing row stops the load. Rows
            // added before it stay available, and meta still refers to the failing row for the log
            // message.
            try
            {
                for (int i = 0; i < db.Count; i++)
                {
                    meta = new AppearanceMeta();
                    meta.Init(db[i]);

                    _dictData.Add(ConvertId(meta.ApprId, meta.ApprType), meta);
                }
            }
            catch (Exception e)
            {
                Logger.LogError(string.Format("初始化配置(AppearanceDB)失败 ApprId:{0} ApprType:{1}\n{2}", meta.ApprId, meta.ApprType, e.Message));
            }

        }
    }

    /// <summary>
    /// Type takes the low three digits: id 57 and type 2 give 57002, and ParseId turns that back
    /// into "{apprId:57,apprType:2}".
    /// </summary>
    public static long ConvertId(int apprId, int apprType)
    {
        return apprId * 1000L + apprType;
    }

    string ParseId(long id)
    {
        int apprId = (int)(id / 1000L);
        id -= apprId * 1000L;

        int apprType = (int)id;

        return string.Format("{{apprId:{0},apprType:{1}}}", apprId, apprType);
    }

    public override IMeta Query(long key)
    {
        AppearanceMeta value;
        _dictData.TryGetValue(key, out value);
        return value;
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
