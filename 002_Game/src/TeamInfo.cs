/*
 * Plain data for one team: its id, settings, join rules, hang-up info and members, with no
 * behaviour of its own.
 */
using System.Collections.Generic;
using Module.Team;

public class TeamInfo
{
    public int Id;
    public int TeamTargetIdx;
    public int NeedLevel;
    public int IsAutoJoin;
    public int IsGuild;
    public string Pwd;
    public string Name;
    public int CurDMIdx;
    public TeamHandUpInfo PrepareHandUpInfo;  // 点击开始查找队伍时携带的挂机信息
    public TeamHandUpInfo CurHandUpInfo;      // 做完副本后, 和其余模块的挂机信息

    public int allowApply;
    public int applyCD;           // 申请间隔
    public int applyCaptionTime;  // 队长长时间未确认申请玩家的时间
    public int maxTeamMember;     //队伍位置上限

    /// <summary>
    /// Starts as an empty list rather than null, so members can be added right away.
    /// </summary>
    public List<TeamMemberInfo> MemberList = new List<TeamMemberInfo>();
}
