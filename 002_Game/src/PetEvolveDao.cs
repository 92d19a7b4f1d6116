/*
 * Loads pet evolve rows keyed by PetIdx and serves lookups by that index.
 */
using System.Collections.Generic;
using LitJson;
public class PetEvolveDao : DaoBase
{
    public Dictionary<int, PetEvolveMeta> _dictData = new Dictionary<int, PetEvolveMeta>();

    public PetEvolveDao()
    {
        JsonData json = DaoManager.Instance.GetDB(DBName.PetEvolveDB);
        if (json != null)
        {
            PetEvolveMeta meta = null;
            // An exception from Init or from a duplicate PetIdx ends the loop here. Rows loaded
            // before it stay, later rows are skipped, and construction still completes.
            try
            {
                for (int i = 0; i < json.Count; i++)
                {
                    meta = new PetEvolveMeta();
                    meta.Init(json[i]);
                    _dictData.Add(meta.PetIdx, meta);
                }
            }
            catch (System.Exception ex)
            {
                // The logged ID comes from the row being processed when the failure happened.
                Logger.LogError(string.Format("初始化配置(PetEvolveDB)失败 ID:{0}\n{1}", meta.PetIdx, ex.Message));
            }
        }
    }

    public override IMeta Query(int key)
    {
        PetEvolveMeta meta;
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
