/*
 * Holds a single settings row built from the first entry of its table. Query ignores its key and
 * returns that row, or null when the table is absent or empty.
 */
using LitJson;
public class PurifyOklaOpenDao : DaoBase
{
    public PurifyOklaOpenMeta _meta;
    public PurifyOklaOpenDao()
    {
        JsonData json = DaoManager.Instance.GetDB(DBName.PurifyOklaOpenDB);
        if (json != null)
        {
            for (int i = 0, count = json.Count; i < count; i++)
            {
                _meta = new PurifyOklaOpenMeta();
                _meta.Init(json[0]);
            }
        }
    }
    public override IMeta Query(int key)
    {
        return _meta;
    }
}
