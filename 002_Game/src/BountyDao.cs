/*
 * Holds the bounty settings as a single row. Only the table's first entry is read, and every query
 * returns that one meta.
 */
using System.Collections.Generic;
using LitJson;

/************************************************************************************/
// 类型：悬赏配置数据库访问对象类
// 内容：
/************************************************************************************/
public class BountyDao : DaoBase
{
    private BountyMeta _meta;
    public BountyDao()
    {
        JsonData jd = DaoManager.Instance.GetDB(DBName.BountyDB);

        if (jd != null)
        {
            _meta = new BountyMeta();
            _meta.Init(jd[0]);
        }
    }

    /// <summary>
    /// The key is ignored, and the single cached meta is always returned.
    /// </summary>
    public override IMeta Query(int key)
    {
        return _meta;
    }

    public override List<IMeta> QueryAll()
    {
        return new List<IMeta>() { _meta };
    }

    /// <summary>
    /// Goes through DaoManager rather than a specific instance. Because Query ignores its key, the
    /// number passed here does not select a row.
    /// </summary>
    public static BountyMeta GetBounty()
    {
        return DaoManager.Instance.Query(DBName.BountyDB, 4, true) as BountyMeta;
    }
}
