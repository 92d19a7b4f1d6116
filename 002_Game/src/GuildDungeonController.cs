/*
 * Defines two plain parameter classes for guild dungeon screens. One carries rewards, damage
 * entries and outcome for a result view, and the other carries names, damage and rank for a share
 * view.
 */
using DG.Tweening;
using FairyGUI;
using LitJson;
using System.Collections.Generic;
using System.Drawing;
using UnityEngine;
using UnityEngine.Rendering;
using Color = UnityEngine.Color;

public class ParmGuildDungeonResult
{
    public List<ItemInfo> guildReward;
    public List<ItemInfo> personalReward;
    public List<NetCmd.DuplicationHurt> hurtList;
    public string dupName;
    public int showFirstKill;
    public int isWin;
    public int isGuildDungeon;
    public int time;
}

public class ParmGuildDungeonShare
{
    public int isWin;
    public string guildName;
    public string playerName;
    public int showFirstKill;
    public string dupName;
    public long myHurt;
    public int myRank;

    public int time;
    public int isGuildDup;
}
