/*
 * Holds one summonable monster row and its spawn points. Init parses RandomGo into positions and
 * RandomPos picks one of them, so Init must run first.
 */
using System;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 皇城召唤
/// </summary>
public class GuildSummonMonsterMeta : IMeta
{
	/// <summary>
	/// 怪物Id
	/// </summary>
	public int MonsterId { get; private set; }
	/// <summary>
	/// 召唤赛季
	/// </summary>
	public int SeasonId { get; private set; }
	/// <summary>
	/// 消耗皇城币数量
	/// </summary>
	public int CostKingGoldNum { get; private set; }
	/// <summary>
	/// 是否隶属于皇城地图
	/// </summary>
	public bool NeedBattleArea { get; private set; }
	/// <summary>
	/// 召唤坐标
	/// </summary>
	public string SummonArea { get; private set; }
	/// <summary>
	/// 地图Code
	/// </summary>
	public string MapCode { get; private set; }

	private List<Vector3> randomPos;


	public void Init(JsonData jsonData)
	{
		MonsterId = (int)(jsonData["MonsterId"]);
		SeasonId = (int)(jsonData["SeasonId"]);
		CostKingGoldNum = (int)(jsonData["CostKingGoldNum"]);
		// Only the value 1 counts as true; 0, 2 or any other integer gives false.
		NeedBattleArea = (int)(jsonData["NeedBattleArea"]) == 1;
		SummonArea = (string)(jsonData["SummonArea"]);
		MapCode = (string)(jsonData["MapCode"]);
        string strRandom = (string)(jsonData["RandomGo"]);
		randomPos = new List<Vector3>();
        foreach (var itemInfo in strRandom.Split('|'))
        {
            string[] vecStr = itemInfo.Split(",");
            // Components are read as x, z, y and scaled by 0.0001, so "10000,20000,5000" becomes
            // (1, 0.5, 2). An empty RandomGo, or an entry with fewer than three parts, throws
            // here.
            randomPos.Add(new Vector3((int.Parse(vecStr[0])) * 0.0001f, (int.Parse(vecStr[2])) * 0.0001f, (int.Parse(vecStr[1])) * 0.0001f));
        }
	}

	public Vector3 RandomPos()
	{
		// The int overload of Random.Range excludes its upper bound, so each stored point can be
		// picked.
		int index = UnityEngine.Random.Range(0, randomPos.Count);
		return randomPos[index];
	}
}
