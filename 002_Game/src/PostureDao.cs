/*
 * Loads posture rows for the current season only. Each row is keyed by posture type, job-or-weapon
 * type, slot and level packed into one int. Callers use the static ConvertId to build the key
 * Query expects.
 */
using System.Collections.Generic;
using LitJson;
public class PostureDao : DaoBase
{
    public Dictionary<int, PostureMeta> _dictData = new Dictionary<int, PostureMeta>();

    public PostureDao()
    {
        JsonData json = Singleton<DaoManager>.Instance.GetDB(DBName.PostureDB);
        if (json != null)
        {
            PostureMeta meta = null;
            try
            {
                // The season is fetched once, at construction. Rows from any other season never
                // enter the dictionary.
                int season = Singleton<SeasonModel>.Instance.GetCurSeason();
                for (int i = 0; i < json.Count; i++)
                {
                    if ((int)json[i]["SeasonId"] == season)
                    {
                        meta = new PostureMeta();
                        meta.Init(json[i]);
                        _dictData.Add(ConvertId(meta.Type, meta.WeaponType, meta.Slot, meta.Level), meta);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // meta is null only when the failure came before any matching row was created, so
                // that message carries no row fields.
                if (meta == null)
                    Logger.LogError(string.Format("初始化配置(PostureDB)失败\n{0}", ex.Message));
                else
                    Logger.LogError(string.Format("初始化配置(PostureDB)失败 Type:{0} WeaponType:{1} Slot:{2} Level:{3}\n{4}", (int)meta.Type, meta.WeaponType, meta.Slot, meta.Level, ex.Message));
            }
        }
    }

    /// <summary>
    /// Type 1, weapon type 12, slot 3 and level 7 give 1000000 + 120000 + 300 + 7 = 1120307. Weapon
    /// type, slot and level must each stay below 100 for keys to remain distinct.
    /// </summary>
    public static int ConvertId(EnumPostureType Type, int JobOrWeaponType, int Slot, int Level)
    {
        return (int)Type * 1000000 + JobOrWeaponType * 10000 + Slot * 100 + Level;
    }
    /// <summary>
    /// Reverses ConvertId by peeling off each place value, so 1120307 yields Type 1, WeaponType 12,
    /// Slot 3, Level 7.
    /// </summary>
    private string ParseId(int id)
    {
        var Type = id / 1000000;
        id -= Type * 1000000;
        var JobOrWeaponType = id / 10000;
        id -= JobOrWeaponType * 10000;
        var Slot = id / 100;
        id -= Slot * 100;
        var Level = id;
        return string.Format("{{Type:{0},WeaponType:{1},Slot:{2},Level:{3}}}", Type, JobOrWeaponType, Slot, Level);
    }

    public override IMeta Query(int key)
    {
        PostureMeta meta;
        _dictData.TryGetValue(key, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        var queryAllResult = new List<IMeta>();
        foreach (var meta in _dictData.Values) queryAllResult.Add(meta);
        return queryAllResult;
    }
}
