/*
 * Holds one read-only damage entry: player id, name, total damage and the timestamp of the latest
 * hit.
 */
using UnityEngine;

// 伤害数据
public class HurtData
{
    public ulong playerid { get; private set; }
    public string playerName { get; private set; }      // 名字
    public long hurt { get; private set; }              // 伤害
    public int time { get; private set; }               // 造成伤害最新时间戳
	public HurtData(ulong playerid, string playerName, long hurt, int time)
    {
        this.playerid = playerid;
        this.playerName = playerName;
        this.hurt = hurt;
        this.time = time;
    }
}
