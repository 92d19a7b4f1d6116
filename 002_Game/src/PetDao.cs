/*
 * Loads every pet row keyed by PetIdx and, in the same pass, collects the rows flagged IsBookShow
 * into a separate list in table order. Query widens its int key to the long index.
 */
using System.Collections.Generic;
using LitJson;
public class PetDao : DaoBase
{
    public Dictionary<long, PetMeta> _dictData = new Dictionary<long, PetMeta>();
    public List<PetMeta> _booksData = new List<PetMeta>();

    public PetDao()
    {
        JsonData json = DaoManager.Instance.GetDB(DBName.PetDB);
        if (json != null)
        {

            for (int i = 0, count = json.Count; i < count; i++)
            {
                var meta = new PetMeta();
                meta.Init(json[i]);
                _dictData.Add(meta.PetIdx, meta);
                // A flagged row is held in both the dictionary and the book list as the same
                // object.
                if (meta.IsBookShow)
                {
                    _booksData.Add(meta);
                }
            }
        }
    }

    public override IMeta Query(int key)
    {
        long idx = key;
        PetMeta meta;
        _dictData.TryGetValue(idx, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        var queryAllResult = new List<IMeta>();
        foreach (var meta in _dictData.Values) queryAllResult.Add(meta);
        return queryAllResult;
    }

    /// <summary>
    /// Hands out the internal list rather than a copy, so callers must not modify it.
    /// </summary>
    public List<PetMeta> GetAllBooksPet()
    {
        return _booksData;
    }
}
