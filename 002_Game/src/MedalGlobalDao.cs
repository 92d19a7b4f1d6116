/*
 * Keeps only the first row of the MedalGlobalDB table as a single record and returns it for every
 * query, whatever key is given.
 */
using System.Collections.Generic;
using LitJson;


public class MedalGlobalDao : DaoBase {
    public MedalGlobalMeta _meta;

    public MedalGlobalDao() {
        JsonData json = DaoManager.Instance.GetDB(DBName.MedalGlobalDB);
        if (json != null) {
            MedalGlobalMeta meta = new MedalGlobalMeta();
            meta.Init(json[0]);
            _meta = meta;
        }
    }

    public override IMeta Query(int key) {
        return _meta;
    }

    public override List<IMeta> QueryAll() {
        // Still one element, null, if the table was missing.
        return new List<IMeta> { _meta };
    }

    public static MedalGlobalMeta GetGlobal() {
        return DaoManager.Instance.Query(DBName.MedalGlobalDB, 1) as MedalGlobalMeta;
    }
}
