/*
 * Keeps pooled map markers for the other members of the hero's team, keyed by each member's index
 * in the team list rather than by player id. A member is shown only if it is not the hero, is on
 * the hero's map, and the hero is not out of play on a challenger map. SetPlayers adds markers.
 * UpdateEntityList adds or relabels markers and queues excluded indices. OnPointUpdate moves each
 * marker to the member's loaded character or to the server coordinates. Without a team,
 * OnPointUpdate clears the markers while the other methods return early.
 */
using NetCmd;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using FairyGUI;
using System.Linq;
using Module.Team;

public class MapPlayerTeamPanel : MapPointBasePanel
{
    /// <summary>
    /// Keys are team list indices, so when members shift slots a marker keeps its key and
    /// UpdateEntityList re-shows it with the name now at that index.
    /// </summary>
    public Dictionary<long, MapPointCom> dictPoints = new Dictionary<long, MapPointCom>();
    private List<long> listRemove = new List<long>();
    private Vector3 _teamVector3 = Vector3.zero;

    /// <summary>
    /// 设置队伍成员
    /// </summary>
    public void SetPlayers()
    {
        if (!Singleton<TeamModel>.Instance.HasTeam())
        {
            return;
        }

        List<TeamMemberInfo> teamList = Singleton<TeamModel>.Instance.GetTeamMebs();
        TeamMemberInfo myInfo = Singleton<TeamModel>.Instance.GetTeamMebInfoById(Singleton<HeroModel>.Instance.GetPlayerId());

        // Every filter below compares members against the hero's own entry, so without it nothing
        // can be placed.
        if (myInfo == null)
        {
            Logger.LogError("玩家名字 " + Singleton<HeroModel>.Instance.GetHeroName() + " 在当前队伍信息中不存在");
            return;
        }

        for (int i = 0; i < teamList.Count; i++)
        {
            TeamMemberInfo info = teamList[i];

            // This depends only on whether the hero is live, not the member: on a challenger map
            // while the hero is not live, every member is skipped. ulong.Parse throws if the
            // hero's PlayerId string is not a number.
            bool isNotInBattle = Singleton<MapModel>.Instance.IsChallengerMap()
                    && (!Singleton<ChallengerModel>.Instance.IsLive(ulong.Parse(myInfo.PlayerId)));

            //排除玩家本身,地图不一样,和玩家是不同服的玩家
            if (info.PlayerName.Equals(myInfo.PlayerName) || !info.PlayerMap.Equals(myInfo.PlayerMap) || isNotInBattle)
            {
                continue;
            }

            AddEntityPointAndShow(info, i);
        }
    }

    /// <summary>
    /// 更新点位
    /// </summary>
    public void UpdateEntityList()
    {
        if (!Singleton<TeamModel>.Instance.HasTeam())
        {
            return;
        }

        listRemove.Clear();
        List<TeamMemberInfo> teamList = Singleton<TeamModel>.Instance.GetTeamMebs();
        TeamMemberInfo myInfo = Singleton<TeamModel>.Instance.GetTeamMebInfoById(Singleton<HeroModel>.Instance.GetPlayerId());

        if (myInfo == null)
        {
            return;
        }

        for (int i = 0; i < teamList.Count; i++)
        {
            TeamMemberInfo info = teamList[i];
            bool isNotInBattle = Singleton<MapModel>.Instance.IsChallengerMap()
                    && (!Singleton<ChallengerModel>.Instance.IsLive(ulong.Parse(myInfo.PlayerId)));
            //排除玩家本身,地图不一样,和玩家是不同服的玩家
            if (info.PlayerName.Equals(myInfo.PlayerName) || !info.PlayerMap.Equals(myInfo.PlayerMap) || isNotInBattle)
            {
                // The index is queued so a marker left at this slot from an earlier state is
                // recycled.
                listRemove.Add(i);
                continue;
            }

            MapPointCom tempPoint;
            if (!dictPoints.TryGetValue(i, out tempPoint))
            {
                //添加一个新的
                AddEntityPointAndShow(info, i);
            }
            else
            {
                //显示新的角色
                tempPoint.Show(i, MapPointCom.CtType.Team, false, "", ObjType.Unknown, info.PlayerName);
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
        if (Singleton<TeamModel>.Instance.HasTeam())
        {
            listRemove.Clear();
            foreach (KeyValuePair<long, MapPointCom> kv in dictPoints)
            {
                // UpdateEntityList visits only indices below the team size, so markers for members
                // who left are dropped here when the lookup by index returns null.
                TeamMemberInfo teamMeb = Singleton<TeamModel>.Instance.GetTeamMebInfoByIndex((int)kv.Key);
                TeamMemberInfo teamMyMeb = Singleton<TeamModel>.Instance.GetTeamMebInfoById(Singleton<HeroModel>.Instance.GetPlayerId());
                if (teamMeb != null)
                {
                    bool isNotInBattle = Singleton<MapModel>.Instance.IsChallengerMap()
                    && (!Singleton<ChallengerModel>.Instance.IsLive(ulong.Parse(teamMyMeb.PlayerId)));
                    //排除玩家本身,地图不一样,和玩家是不同服的玩家
                    if (teamMeb.PlayerName.Equals(teamMyMeb.PlayerName) || !teamMeb.PlayerMap.Equals(teamMyMeb.PlayerMap) || isNotInBattle)
                    {
                        listRemove.Add(kv.Key);
                        continue;
                    }

                    // The loaded character is looked up by player id here; the fallback scales
                    // server X and Y by 0.0001, so X 40000 becomes 4 on the x axis.
                    Entity _entity = MonoSingleton<CharManager>.Instance.GetAgentByPlayerId(teamMeb.PlayerId);
                    if (_entity == null)
                    {
                        _teamVector3.Set(teamMeb.X * 0.0001f, 0, teamMeb.Y * 0.0001f);
                        mapItemCom.SetPointPos(kv.Value, _teamVector3);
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
            Clear();
        }
    }

    /// <summary>
    /// 增加玩家位置相关展示
    /// </summary>
    public void AddEntityPointAndShow(TeamMemberInfo meb, int index)
    {
        MapPointCom _point = GetPointCom();
        _point.IsEntity = true;
        // Add throws if the index already has a marker, so the index must not be in dictPoints
        // yet.
        dictPoints.Add(index, _point);

        _point.Show(index, MapPointCom.CtType.Team, false, "", ObjType.Unknown, meb.PlayerName);

        Entity _entity = MonoSingleton<CharManager>.Instance.GetAgentByPlayerId(meb.PlayerId);

        if (_entity == null)
        {
            _teamVector3.Set(meb.X * 0.0001f, 0, meb.Y * 0.0001f);
            mapItemCom.SetPointPos(_point, _teamVector3);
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
    public void RemoveByList(List<long> delList)
    {
        for (int i = 0; i < delList.Count; i++)
        {
            long key = delList[i];
            // Indices that never got a marker are skipped, so excluded slots cause no error.
            if (dictPoints.ContainsKey(key))
            {
                EnqueuePointCom(dictPoints[key]);
                dictPoints.Remove(key);
            }
        }
    }

    /// <summary>
    ///  删除队伍成员点位
    /// </summary>
    public override void Clear()
    {
        // Only keys no greater than uint.MaxValue are released; keys added through
        // AddEntityPointAndShow come from int indices and always pass, while any other key keeps
        // its marker.
        List<long> removeList = dictPoints.Keys.Where(key => key <= uint.MaxValue).ToList();
        foreach (long id in removeList)
        {
            EnqueuePointCom(dictPoints[id]);
            dictPoints.Remove(id);
        }
    }
}
