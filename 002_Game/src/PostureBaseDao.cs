/*
 * Loads posture base rows for the current season only. Each row is keyed by a number packed from
 * posture type, job-or-weapon type and slot. Callers use the static ConvertId to build the key
 * Query expects, and ParseId turns a key back into readable parts.
 */
using System.Collections.Generic;
using LitJson;
public class PostureBaseDao : DaoBase
{
    public Dictionary<int, PostureBaseMeta> _dictData = new Dictionary<int, PostureBaseMeta>();

    public PostureBaseDao()
    {
        JsonData json = Singleton<DaoManager>.Instance.GetDB(DBName.PostureBaseDB);
        if (json != null)
        {
            PostureBaseMeta meta = null;
            try
            {
                // The season is read once, at construction, so the table reflects whichever season
                // was current then. Rows whose SeasonId differs are skipped.
                int season = Singleton<SeasonModel>.Instance.GetCurSeason();
                for (int i = 0; i < json.Count; i++)
                {
                    if ((int)json[i]["SeasonId"] == season)
                    {
                        meta = new PostureBaseMeta();
                        meta.Init(json[i]);
                        _dictData.Add(ConvertId(meta.Type, meta.WeaponType, meta.Slot), meta);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // A failing row stops the loop and is logged here. Rows loaded before it remain.
                Logger.LogError(string.Format("初始化配置(PostureBaseDB)失败 Type:{0} WeaponType:{1} Slot:{2}\n{3}", (int)meta.Type, meta.WeaponType, meta.Slot, ex.Message));
            }
        }
    }

    /// <summary>
    /// Type 2, weapon type 3 and slot 4 give 20304. Slot and weapon type must each stay below 100
    /// or keys overlap.
    /// </summary>
    public static int ConvertId(EnumPostureType Type, int JobOrWeaponType, int Slot)
    {
        return (int)Type * 10000 + JobOrWeaponType * 100 + Slot;
    }
    /// <summary>
    /// Reverses ConvertId by removing each place value in turn, so 20304 yields Type 2, WeaponType
    /// 3, Slot 4.
    /// </summary>
    private string ParseId(int id)
    {
        var Type = id / 10000;
        id -= Type * 10000;
        var JobOrWeaponType = id / 100;
        id -= JobOrWeaponType * 100;
        var Slot = id;
        return string.Format("{{Type:{0},WeaponType:{1},Slot:{2}}}", Type, JobOrWeaponType, Slot);
    }

    public override IMeta Query(int key)
    {
        PostureBaseMeta meta;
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
