/*
 * Indexes world map rows by a key packed from map code and season. Query takes a GameData that
 * carries either a ready "id" entry or "season" and "mapCode" entries. It builds the key from the
 * latter two only when "id" is absent, and returns null on a miss.
 */
#region
using System.Collections.Generic;
using LitJson;
#endregion

//世界地图场景数据Meta
public class WorldMapDao : DaoBase
{
    private Dictionary<long, WorldMapMeta> _dictData = new();
    public WorldMapDao()
    {
        var jsonData = DaoManager.Instance.GetDB(DBName.WorldMapDB);
        if (jsonData != null)
            for (var i = 0; i < jsonData.Count; ++i)
            {
                var meta = new WorldMapMeta();
                meta.Init(jsonData[i]);
                var season = meta.SeasonId;
                var mapCode = meta.MapCode;
                var id = ConvertId(season, mapCode);
                _dictData.Add(id, meta);
            }
    }
    /// <summary>
    /// Example: map code 101 and season 3 give 10100003. Seasons must stay below 100000 to keep
    /// keys distinct.
    /// </summary>
    public long ConvertId(int season, int mapCode)
    {
        return mapCode * 100000 + season;
    }
    public override IMeta Query(GameData key)
    {
        var gameData = key;
        var id = gameData.HaveValue("id") ? (long) gameData["id"] :ConvertId( (int)gameData["season"],(int) gameData["mapCode"]);
        _dictData.TryGetValue(id, out var data);
        return data;
    }

    public override List<IMeta> QueryAll()
    {
        var metas = new List<IMeta>();
        foreach (var item in _dictData.Values) metas.Add(item);
        return metas;
    }
}
