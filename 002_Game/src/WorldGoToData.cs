/*
 * WorldMapData collects WorldMapMeta rows under one season group ID and can order them by
 * SeasonId. WorldGoToData bundles a go-to callback that receives the chosen meta, a hide callback,
 * an optional WorldMapData and two optional display strings that default to empty.
 */
using System;
using System.Collections.Generic;
public class WorldMapData
{
    public List<WorldMapMeta> mates { get; private set; }
    public int seasonGroupId { get; private set; }

    public WorldMapData(int seasonGroupId)
    {
        mates = new List<WorldMapMeta>();
        this.seasonGroupId = seasonGroupId;
    }
    public void Add(WorldMapMeta newMeta)
    {
        mates.Add(newMeta);
    }
    public void Sort()
    {
        // Ascending by SeasonId; List.Sort is unstable, so metas with equal SeasonIds may swap
        // places.
        mates.Sort((a, b) =>
        {
            return a.SeasonId.CompareTo(b.SeasonId);
        });
    }
}
public class WorldGoToData
{
    public Action<WorldMapMeta> gotoCall;
    public System.Action hideCall;
    public WorldMapData worldMapData;
    public string levelInterval;
    public string mapName;
    public WorldGoToData(Action<WorldMapMeta> gotoCall, System.Action hideCall, WorldMapData worldMapData = null, string levelInterval = "", string mapName = "")
    {
        this.gotoCall = gotoCall;
        this.hideCall = hideCall;
        this.worldMapData = worldMapData;
        this.levelInterval = levelInterval;
        this.mapName = mapName;
    }
}
