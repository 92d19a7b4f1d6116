/*
 * Holds one meta built from the first row of CreateSysGuildDB. Every query returns it whatever key
 * is given, and the static helper reaches it through DaoManager with key 1.
 */
using System.Collections.Generic;

public class CreateSysGuildDao : DaoBase
{
    private CreateSysGuildMeta _meta = null;
    public CreateSysGuildDao()
    {
        var db = DaoManager.Instance.GetDB(DBName.CreateSysGuildDB);
        if (db != null)
        {
            _meta = new CreateSysGuildMeta();
            // Only row 0 is read, and any further rows are ignored.
            _meta.Init(db[0]);
        }
    }

    public override IMeta Query(int key)
    {
        return _meta;
    }

    public override List<IMeta> QueryAll()
    {
        // If the table was missing, the list holds one null entry rather than being empty.
        return new List<IMeta>() { _meta };
    }

    public static CreateSysGuildMeta GetCreateSysGuildMeta()
    {
        return DaoManager.Instance.Query(DBName.CreateSysGuildDB, 1, true) as CreateSysGuildMeta;
    }
}
