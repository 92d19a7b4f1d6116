/*
 * Loads box rows keyed by activity ID and box ID packed into one int. Callers use the static
 * ConvertId to build the key Query expects, and ParseId turns a key back into readable form.
 */
using System.Collections.Generic;
using LitJson;
public class QksBoxDao : DaoBase
{
    public Dictionary<int, QksBoxMeta> _dictData = new Dictionary<int, QksBoxMeta>();

    public QksBoxDao()
    {
        JsonData json = DaoManager.Instance.GetDB(DBName.QksBoxDB);
        if (json != null)
        {

            for (int i = 0, count = json.Count; i < count; i++)
            {
                var meta = new QksBoxMeta();
                meta.Init(json[i]);
                // Two rows with the same activity and box ID make Add throw.
                _dictData.Add(ConvertId(meta.ActivityId, meta.Id), meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        QksBoxMeta meta;
        _dictData.TryGetValue(key, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        var queryAllResult = new List<IMeta>();
        foreach (var meta in _dictData.Values) queryAllResult.Add(meta);
        return queryAllResult;
    }

    /// <summary>
    /// Activity 7 and id 25 give 7025. Ids must stay below 1000 to avoid overlapping the next
    /// activity.
    /// </summary>
    public static int ConvertId(int activityId, int id)
    {
        return id + activityId * 1000;
    }

    /// <summary>
    /// Reverses ConvertId, so 7025 becomes {ActivityId:7,Id:25}.
    /// </summary>
    private string ParseId(int key)
    {
        var activityId = key / 1000;
        key -= activityId * 1000;
        var id = key;
        return string.Format("{{ActivityId:{0},Id:{1}}}", activityId, id);
    }
}
