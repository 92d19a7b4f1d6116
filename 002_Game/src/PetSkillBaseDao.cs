/*
 * Loads pet skill rows keyed by SkillID, and Query returns null for unknown skill IDs.
 */
using System.Collections.Generic;
using LitJson;
public class PetSkillBaseDao : DaoBase
{
    public Dictionary<int, PetSkillBaseMeta> _dictData = new Dictionary<int, PetSkillBaseMeta>();

    public PetSkillBaseDao()
    {
        JsonData json = DaoManager.Instance.GetDB(DBName.PetSkillBaseDB);
        if (json != null)
        {
            PetSkillBaseMeta meta = null;
            // A failure on any row, including a duplicate SkillID, is caught here. Rows before it
            // remain, the rest are not loaded, and the constructor still returns normally.
            try
            {
                for (int i = 0; i < json.Count; i++)
                {
                    meta = new PetSkillBaseMeta();
                    meta.Init(json[i]);
                    _dictData.Add(meta.SkillID, meta);
                }
            }
            catch (System.Exception ex)
            {
                // The logged SkillID belongs to the row whose load failed, which may be only
                // partly initialized.
                Logger.LogError(string.Format("初始化配置(PetSkillBaseDB)失败 ID:{0}\n{1}", meta.SkillID, ex.Message));
            }
        }
    }

    public override IMeta Query(int key)
    {
        PetSkillBaseMeta meta;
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
