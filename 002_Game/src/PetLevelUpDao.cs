/*
 * Loads level-up rows into a long-keyed dictionary by their Grade field, so Query answers by
 * grade.
 */
using System.Collections.Generic;
using LitJson;
public class PetLevelUpDao : DaoBase
{
    public Dictionary<long, PetLevelUpMeta> _dictData = new Dictionary<long, PetLevelUpMeta>();

    public PetLevelUpDao()
    {
        JsonData json = DaoManager.Instance.GetDB(DBName.PetLevelUpDB);
        if (json != null)
        {

            for (int i = 0, count = json.Count; i < count; i++)
            {
                var meta = new PetLevelUpMeta();
                meta.Init(json[i]);
                // Duplicate grades make Add throw out of the constructor.
                _dictData.Add(meta.Grade, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        // The int key is widened to long to match the dictionary. Unknown grades return null.
        long grade = key;
        PetLevelUpMeta meta;
        _dictData.TryGetValue(grade, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        var queryAllResult = new List<IMeta>();
        foreach (var meta in _dictData.Values) queryAllResult.Add(meta);
        return queryAllResult;
    }
}
