/*
 * Holds one monster-invasion NPC row plus runtime state. Init fills the table fields and converts
 * the Reward string into ItemInfo entries through ToolManager. The map code, position and refresh
 * time are not read from JSON; they start empty or zero and are set through the paired Set and Get
 * methods.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class MonsterInvadeNPCMeta : IMeta
{
    /// <summary>
    /// Defaults to an empty string rather than null, so GetMapCode before SetMapCode returns "".
    /// </summary>
    private string _mapCode = "";
    private Vector3 _pos = Vector3.zero;

    private int _refreshTime;

    public int NPCGroup { get; private set; }
    public int NPCId { get; private set; }
    public string NPCName { get; private set; }
    public int NPCNameParam { get; private set; }
    public int NPCType { get; private set; }
    public int RewardType { get; private set; }
    public int RankPoints { get; private set; }
    public int DuplicateId { get; private set; }

    public List<ItemInfo> Reward { get; private set; }

    public void Init(JsonData jsonData)
    {
        NPCGroup = (int)jsonData["NPCGroup"];
        NPCId = (int)jsonData["NPCId"];
        NPCName = (string)jsonData["NPCName"];
        NPCNameParam = (int)jsonData["NPCNameParam"];
        NPCType = (int)jsonData["NPCType"];
        RewardType = (int)jsonData["RewardType"];
        RankPoints = (int)jsonData["RankPoints"];
        DuplicateId = (int)jsonData["DuplicateId"];
        Reward = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList((string)jsonData["Reward"]);
    }

    public void SetMapCode(string mapCode)
    {
        _mapCode = mapCode;
    }

    public string GetMapCode()
    {
        return _mapCode;
    }

    /// <summary>
    /// Parameters come in x, h, y order and land in Vector3 (x, y, z) as (x, h, y). For example,
    /// SetPos(10, 2, 30) stores (10, 2, 30) with the height in the vector's y.
    /// </summary>
    public void SetPos(float x, float h, float y)
    {
        _pos.Set(x, h, y);
    }

    /// <summary>
    /// Vector3 is a struct, so the caller gets a copy, and changing it does not move the stored
    /// position.
    /// </summary>
    public Vector3 GetPos()
    {
        return _pos;
    }

    public void SetRefreshTime(int time)
    {
        _refreshTime = time;
    }

    public int GetRefreshTime()
    {
        return _refreshTime;
    }
}
