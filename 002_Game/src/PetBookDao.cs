/*
 * Loads pet book rows into a dictionary keyed by their Level field, so Query takes a level rather
 * than a row ID.
 */
using System.Collections.Generic;
using LitJson;
public class PetBookDao : DaoBase
{
    public Dictionary<int, PetBookMeta> _dictData = new Dictionary<int, PetBookMeta>();

    public PetBookDao()
    {
        JsonData json = DaoManager.Instance.GetDB(DBName.PetBookDB);
        if (json != null)
        {

            for (int i = 0, count = json.Count; i < count; i++)
            {
                var meta = new PetBookMeta();
                meta.Init(json[i]);
                // Two rows with the same Level make Add throw, which stops construction.
                _dictData.Add(meta.Level, meta);
            }
        }
    }

    /// <summary>
    /// Returns null when no row has that level.
    /// </summary>
    public override IMeta Query(int key)
    {
        PetBookMeta meta;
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
