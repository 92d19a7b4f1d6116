/*
 * Map geometry helpers. They find ground height with downward raycasts on the Ground layer, test
 * navmesh walkability and static colliders, and resample paths at even spacing. They also build
 * minimap and NPC icon paths and look up a floor from box areas in the map config.
 */
using System.Collections.Generic;
using GameFramework;
using UnityEngine;
using UnityEngine.AI;

public class MapManager : Singleton<MapManager>
{
    /// <summary>
    /// Shared hit buffer reused by GetHeightFromScene; it holds only the latest hit.
    /// </summary>
    private RaycastHit hit;

    public readonly Vector2 MAP_IMG_SIZE = new Vector2(1024f, 1024f);
    private int layerMaskMap = LayerMask.GetMask(new string[] { "Ground" });
    private readonly int Mask_Collider = LayerMask.GetMask(new string[] { "Collider" });

    public override void Dispose()
    {
    }

    /// <summary>
    /// 修正坐标高度到地面
    /// </summary>
    public Vector3 FixPosHeight(Vector3 pos, float addY = 0f)
    {
        // Casts from 0.5 above pos, then from 5 above. A result of 0 counts as a miss, so ground
        // exactly at y 0 falls back to the input y.
        float height = GetHeightFromScene(pos, 0.5f, 6f);
        if (height == 0f)
        {
            height = GetHeightFromScene(pos, 5f, 6f);
        }
        if (height == 0f)
        {
            height = pos.y;
        }
        pos.y = height + addY;
        return pos;
    }

    public float GetHeightFromScene(Vector3 pos, float offsetY = 0.5f, float maxDistance = 6f)
    {
        // With the defaults, the ray covers from y+0.5 down to y-5.5.
        if (Physics.Raycast(pos + new Vector3(0f, offsetY, 0f), Vector3.down, out hit, maxDistance, layerMaskMap))
        {
            return hit.point.y;
        }
        return 0f;
    }

    public bool CheckPointWalkable(Vector3 pos)
    {
        // Negative y is rejected before sampling; the navmesh search radius is 1.8 with area mask
        // 1.
        if (pos.y < 0f)
        {
            return false;
        }
        NavMeshHit navHit;
        return NavMesh.SamplePosition(pos, out navHit, 1.8f, 1);
    }

    public bool CheckGround(Vector3 pos)
    {
        // Ground counts only if it lies between 0.2 above and 0.2 below pos and its height is
        // above 0.
        return GetHeightFromScene(pos, 0.2f, 0.4f) > 0f;
    }

    /// <summary>
    /// 按固定间隔对路径点采样
    /// </summary>
    public void SamplePointsAtDistance(List<Vector3> originalPoints, float distanceInterval, ref List<Vector3> sampledPoints, bool ignoreLast = false)
    {
        // Leftover distance carries across segments, and results are appended without clearing
        // sampledPoints. For (0,0,0),(3,0,0) with interval 1, the output is points at x 0, 1, 2
        // and 3.
        float accumulated = 0f;
        if (originalPoints.Count > 0)
        {
            sampledPoints.Add(originalPoints[0]);
        }
        for (int i = 1; i < originalPoints.Count; i++)
        {
            float segment = Vector3.Distance(originalPoints[i - 1], originalPoints[i]);
            accumulated += segment;
            while (accumulated >= distanceInterval)
            {
                float remain = accumulated - distanceInterval;
                Vector3 point = Vector3.Lerp(originalPoints[i - 1], originalPoints[i], 1f - remain / segment);
                sampledPoints.Add(point);
                accumulated = remain;
            }
        }
        // The last point is added only when a remainder is left, so an exact end is not
        // duplicated.
        if (!ignoreLast && accumulated > 0f)
        {
            sampledPoints.Add(originalPoints[originalPoints.Count - 1]);
        }
    }

    public string GetMapUrl(string mapName)
    {
        using (zstring.Block())
        {
            return zstring.Format("UI/MiniMap/{0}.png", mapName).Intern();
        }
    }

    public string GetNpcMapIconByNpcId(string npcId)
    {
        NpcListMeta npcMeta = Singleton<DaoManager>.Instance.Query(DBName.NpcListDB, npcId, true) as NpcListMeta;
        // Returns "" when the NPC record is missing or has no map icon.
        if (npcMeta == null || string.IsNullOrEmpty(npcMeta.NpcMapIcon))
        {
            return "";
        }
        using (zstring.Block())
        {
            return zstring.Format(Constant.MapIcon, npcMeta.NpcMapIcon).Intern();
        }
    }

    public bool IsInStaticCollider(Vector3 pos)
    {
        RaycastHit colliderHit;
        // Casts from 10 above pos down 10 units on the Collider layer, so only colliders between
        // pos and 10 above it count.
        return Physics.Raycast(pos + new Vector3(0f, 10f, 0f), Vector3.down, out colliderHit, 10f, Mask_Collider);
    }

    /// <summary>
    /// 根据坐标获取地图区域楼层
    /// </summary>
    public int GetMapAreaFloorByMapId(Vector3 myPos, string mapId)
    {
        MapMeta mapMeta = Singleton<DaoManager>.Instance.Query(DBName.MapDB, mapId, true) as MapMeta;
        // Area is a comma list of floor:cx:cy:cz:sx:sy:sz. Integer division halves the size, so sx
        // 5 spans cx-2 to cx+2 inclusive. The first matching area wins, and 0 means none matched.
        if (!string.IsNullOrEmpty(mapMeta.Area))
        {
            foreach (string area in mapMeta.Area.Split(",", System.StringSplitOptions.None))
            {
                string[] parts = area.Split(":", System.StringSplitOptions.None);
                int floor = int.Parse(parts[0]);
                int centerX = int.Parse(parts[1]);
                int centerY = int.Parse(parts[2]);
                int centerZ = int.Parse(parts[3]);
                int sizeX = int.Parse(parts[4]);
                int sizeY = int.Parse(parts[5]);
                int sizeZ = int.Parse(parts[6]);
                Vector3 max = new Vector3(centerX + Mathf.Floor(sizeX / 2), centerY + Mathf.Floor(sizeY / 2), centerZ + Mathf.Floor(sizeZ / 2));
                Vector3 min = new Vector3(centerX - Mathf.Floor(sizeX / 2), centerY - Mathf.Floor(sizeY / 2), centerZ - Mathf.Floor(sizeZ / 2));
                if (myPos.x >= min.x && myPos.x <= max.x && myPos.y >= min.y && myPos.y <= max.y && myPos.z >= min.z && myPos.z <= max.z)
                {
                    return floor;
                }
            }
        }
        return 0;
    }
}
