/*
 * Keeps one pooled map marker for each guild member whose position the character model reports,
 * keyed by player id in dictPoints. SetPlayers only adds missing markers. UpdateEntityList adds or
 * re-shows markers and drops the hero's own entry. OnPointUpdate moves every tracked marker and
 * drops those whose member has no reported position. Markers come from and go back to the shared
 * pool through the base panel's GetPointCom and EnqueuePointCom, and are placed through
 * mapItemCom, which must be set first. Without a guild, OnPointUpdate clears all markers while the
 * other methods return early.
 */
using NetCmd;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using FairyGUI;
using System.Linq;

public class MapPlayerGuidePanel : MapPointBasePanel
{
    /// <summary>
    /// Player id to marker; every removal path here recycles the marker through EnqueuePointCom
    /// before removing the key.
    /// </summary>
    public Dictionary<ulong, MapPointCom> dictPoints = new Dictionary<ulong, MapPointCom>();
    /// <summary>
    /// Scratch list reused across calls to collect keys for deferred removal, since removing from
    /// dictPoints inside its own foreach would throw.
    /// </summary>
    private List<ulong> listRemove = new List<ulong>();
    /// <summary>
    /// Reused buffer for positions built from server coordinates when no loaded character is found.
    /// </summary>
    private Vector3 _guildVector3 = Vector3.zero;

    /// <summary>
    /// 设置公会成员
    /// </summary>
    public void SetPlayers()
    {
        if (!Singleton<GuildModel>.Instance.HasGuild())
        {
            return;
        }

        Dictionary<ulong, PlayerPos> posList = Singleton<CharModel>.Instance.GetPlayerPosList();
        string heroName = Singleton<HeroModel>.Instance.GetHeroName();
        foreach (KeyValuePair<ulong, PlayerPos> kv in posList)
        {
            MapPointCom tempPoint;

            // The hero is matched by name, not id, so the hero's own entry is skipped; the
            // TryGetValue check keeps AddEntityPointAndShow from adding a duplicate key, which
            // Dictionary.Add rejects with an exception.
            if (!kv.Value.PlayerName.Equals(heroName))
            {
                if (!dictPoints.TryGetValue(kv.Value.PlayerId, out tempPoint))
                {
                    AddEntityPointAndShow(kv.Value);
                }
            }
        }
    }

    /// <summary>
    /// 更新点位
    /// </summary>
    public void UpdateEntityList()
    {
        if (!Singleton<GuildModel>.Instance.HasGuild())
        {
            return;
        }

        // No markers are added or dropped while a challenger battle runs, but OnPointUpdate still
        // moves the existing ones.
        if (Singleton<ChallengerModel>.Instance.IsBattle())
        {
            return;
        }

        listRemove.Clear();
        Dictionary<ulong, PlayerPos> posList = Singleton<CharModel>.Instance.GetPlayerPosList();
        string heroName = Singleton<HeroModel>.Instance.GetHeroName();
        foreach (KeyValuePair<ulong, PlayerPos> kv in posList)
        {
            if (kv.Value.PlayerName.Equals(heroName))
            {
                // The hero's own id is queued so any marker made for it earlier is recycled.
                listRemove.Add(kv.Value.PlayerId);
                continue;
            }

            MapPointCom tempPoint;
            if (!dictPoints.TryGetValue(kv.Value.PlayerId, out tempPoint))
            {
                //添加一个新的
                AddEntityPointAndShow(kv.Value);
            }
            else
            {
                //显示新的角色
                if (Singleton<MapModel>.Instance.IsTerritoryKaiHuangMap() || Singleton<MapModel>.Instance.IsTerritoryWarMap())
                {
                    // On the two territory maps the marker is shown without a player name;
                    // elsewhere the name is passed as the last argument.
                    tempPoint.Show((long)kv.Value.PlayerId, MapPointCom.CtType.GuildMeb);
                }
                else
                {
                    tempPoint.Show((long)kv.Value.PlayerId, MapPointCom.CtType.GuildMeb, false, "", ObjType.Unknown, kv.Value.PlayerName);
                }
            }
        }
        //处理删除的点位
        RemoveByList(listRemove);
    }

    /// <summary>
    /// 点位更新
    /// </summary>
    public void OnPointUpdate()
    {
        if (Singleton<GuildModel>.Instance.HasGuild())
        {
            listRemove.Clear();
            foreach (KeyValuePair<ulong, MapPointCom> kv in dictPoints)
            {
                // Looked up fresh for each tracked key; a null result means the member has no
                // reported position any more, so the marker is queued for removal.
                PlayerPos pos = Singleton<CharModel>.Instance.GetPlayerPosByPlayerId(kv.Key);
                string heroName = Singleton<HeroModel>.Instance.GetHeroName();
                if (pos != null)
                {
                    if (pos.PlayerName.Equals(heroName))
                    {
                        listRemove.Add(kv.Key);
                        continue;
                    }

                    // A loaded character with the same name gives the live world position;
                    // otherwise server X and Y are scaled by 0.0001 onto the x and z axes with y
                    // at 0, so X 1250000 and Y 300000 give (125, 0, 30).
                    Entity _entity = MonoSingleton<CharManager>.Instance.GetAgentByName(pos.PlayerName, ObjType.Player);
                    if (_entity == null)
                    {
                        _guildVector3.Set(pos.X * 0.0001f, 0, pos.Y * 0.0001f);
                        mapItemCom.SetPointPos(kv.Value, _guildVector3);
                    }
                    else
                    {
                        mapItemCom.SetPointPos(kv.Value, _entity.GetPos());
                    }
                }
                else if (dictPoints.ContainsKey(kv.Key))
                {
                    //删除离队成员
                    listRemove.Add(kv.Key);
                }
            }

            //处理删除的点位
            RemoveByList(listRemove);
        }
        else
        {
            // Losing the guild releases every marker at once.
            Clear();
        }
    }

    /// <summary>
    /// 增加玩家位置相关展示
    /// </summary>
    public void AddEntityPointAndShow(PlayerPos pos)
    {
        MapPointCom _point = GetPointCom();
        _point.IsEntity = true;
        // Add throws on an existing key, so the player id must not already be in dictPoints.
        dictPoints.Add(pos.PlayerId, _point);

        if (Singleton<MapModel>.Instance.IsTerritoryKaiHuangMap() || Singleton<MapModel>.Instance.IsTerritoryWarMap())
        {
            _point.Show((long)pos.PlayerId, MapPointCom.CtType.GuildMeb);
        }
        else
        {
            _point.Show((long)pos.PlayerId, MapPointCom.CtType.GuildMeb, false, "", ObjType.Unknown, pos.PlayerName);
        }

        Entity _entity = MonoSingleton<CharManager>.Instance.GetAgentByName(pos.PlayerName, ObjType.Player);
        if (_entity == null)
        {
            _guildVector3.Set(pos.X * 0.0001f, 0, pos.Y * 0.0001f);
            mapItemCom.SetPointPos(_point, _guildVector3);
        }
        else
        {
            mapItemCom.SetPointPos(_point, _entity.GetPos());
        }
    }

    /// <summary>
    /// 删除不需要的点位
    /// </summary>
    /// <param name="delList"></param>
    public void RemoveByList(List<ulong> delList)
    {
        for (int i = 0; i < delList.Count; i++)
        {
            ulong key = delList[i];
            // Ids without a marker are skipped, so the list may hold ids that never had one, such
            // as the hero's own.
            if (dictPoints.ContainsKey(key))
            {
                // The marker is recycled before the key is dropped, because the lookup needs the
                // entry.
                EnqueuePointCom(dictPoints[key]);
                dictPoints.Remove(key);
            }
        }
    }

    /// <summary>
    ///  删除公会成员点位
    /// </summary>
    public override void Clear()
    {
        // Every key is released. ToList
        // copies the keys so removing inside the loop is allowed.
        List<ulong> removeList = dictPoints.Keys.ToList();
        foreach (ulong id in removeList)
        {
            EnqueuePointCom(dictPoints[id]);
            dictPoints.Remove(id);
        }
    }
}
