/*
 * Loads the challenger equipment attribute table into a dictionary keyed by one int packed from
 * Type, DatabaseId and Lv. It serves lookups by that packed key and a full listing. Callers build
 * keys with the public static ConvertId.
 */
using System;
using System.Collections.Generic;
using LitJson;
/************************************************************************************/
// 类型：数据库Id属性数据数据库访问对象类
// 内容：
/************************************************************************************/
public class ChallengerEquipAttrDbDao : DaoBase
{
    //数据库Id属性数据数据库，以类型+数据库Id+等级字段为key存储数据
    public Dictionary<int, ChallengerEquipAttrDbMeta> _dictData = new Dictionary<int, ChallengerEquipAttrDbMeta>();
    public ChallengerEquipAttrDbDao()
    {
        JsonData jd = DaoManager.Instance.GetDB(DBName.ChallengerEquipAttrDbDB);
        if (jd != null)
        {
            int count = jd.Count;
            for (int i = 0; i < count; i++)
            {
                ChallengerEquipAttrDbMeta meta = new ChallengerEquipAttrDbMeta();
                meta.Init(jd[i]);

                int convertId = ConvertId(meta.Type, meta.DatabaseId, meta.Lv);
                // Each type/database/level triple must be unique, because Add throws on a repeat.
                _dictData.Add(convertId, meta);
            }
        }
    }

    /// <summary>
    /// Packs the fields as type + databaseId * 1000 + lv * 10000000. For example, type 5,
    /// databaseId 123 and lv 2 give 20123005. type must stay below 1000 and databaseId below 10000,
    /// or the fields overlap.
    /// </summary>
    public static int ConvertId(int type, int databaseId, int lv)
    {
        return type + databaseId * 1000 + lv * 10000000;
    }

    /// <summary>
    /// Unpacks in reverse. 20123005 / 10000000 gives 2 for lv, the remainder 123005 / 1000 gives
    /// 123 for databaseId, and 5 is left for type.
    /// </summary>
    private string ParseId(int id)
    {
        int lv = id / 10000000;
        id -= lv * 10000000;

        int databaseId = id / 1000;
        id -= databaseId * 1000;

        int type = id;

        return $"{{type:{type},databaseId:{databaseId},lv:{lv}}}";
    }

    /// <summary>
    /// 从数据库里查询某种数据
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public override IMeta Query(int key)
    {
        ChallengerEquipAttrDbMeta ret = null;
        // A packed key with no row returns null.
        _dictData.TryGetValue(key, out ret);
        return ret;
    }

    /// <summary>
    /// 查询该数据库所有信息
    /// </summary>
    /// <returns></returns>
    public override List<IMeta> QueryAll()
    {
        List<IMeta> ret = new List<IMeta>();
        foreach (var value in _dictData.Values)
        {
            ret.Add(value);
        }

        return ret;
    }
}
