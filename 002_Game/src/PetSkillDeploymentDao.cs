/*
 * Loads skill deployment rows keyed by their Hole field, so each hole maps to at most one row and
 * Query takes a hole number.
 */
using System.Collections.Generic;
using LitJson;
public class PetSkillDeploymentDao : DaoBase
{
    public Dictionary<int, PetSkillDeploymentMeta> _dictData = new Dictionary<int, PetSkillDeploymentMeta>();

    public PetSkillDeploymentDao()
    {
        JsonData json = DaoManager.Instance.GetDB(DBName.PetSkillDeploymentDB);
        if (json != null)
        {

            for (int i = 0, count = json.Count; i < count; i++)
            {
                var meta = new PetSkillDeploymentMeta();
                meta.Init(json[i]);
                // A repeated Hole value makes Add throw and aborts the constructor.
                _dictData.Add(meta.Hole, meta);
            }
        }
    }

    /// <summary>
    /// Unknown holes return null.
    /// </summary>
    public override IMeta Query(int key)
    {
        PetSkillDeploymentMeta meta;
        _dictData.TryGetValue(key, out meta);
        return meta;
    }

    /// <summary>
    /// Builds a new list on each call.
    /// </summary>
    public override List<IMeta> QueryAll()
    {
        var queryAllResult = new List<IMeta>();
        foreach (var meta in _dictData.Values) queryAllResult.Add(meta);
        return queryAllResult;
    }
}
