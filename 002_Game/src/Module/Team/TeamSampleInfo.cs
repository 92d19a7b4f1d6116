using System.Collections.Generic;

namespace Module.Team
{
    /// <summary>
    /// 队伍简单信息
    /// </summary>
    public class SampleMemberInfo
    {
        /// <summary>
        /// 玩家名字
        /// </summary>
        public string Name;
        
        /// <summary>
        /// 职业
        /// </summary>
        public EnumJob Job;
        
        /// <summary>
        /// 性别
        /// </summary>
        public EnumSex Sex;
        
        /// <summary>
        /// 队长标志(1:队长,0:队员)
        /// </summary>
        public int IsCaption;
        
        /// <summary>
        /// 等级
        /// </summary>
        public int Level;
        
        /// <summary>
        /// 头发id
        /// </summary>
        public int Hair;
    }

    /// <summary>
    /// 队伍简单信息
    /// </summary>
    public class TeamSampleInfo
    {
        /// <summary>
        /// 数据库id
        /// </summary>
        public uint Id;
        
        /// <summary>
        /// 组队目的(TeamTargetKind.alllvl) 副本或活动,主要由teamTargetIdx/10 
        /// </summary>
        public int TeamTargetIdx;
        
        /// <summary>
        /// 需要等级.这个等级是具体的，不是索引
        /// </summary>
        public int NeedLvl;
        
        /// <summary>
        /// 自动加入(目前无用，也取消了这个功能,这是队长同意自动转队员的交互，应该没用了)
        /// </summary>
        public int IsAutoJoin;
        
        /// <summary>
        /// 是否是公会队
        /// </summary>
        public int IsGuild;
        
        /// <summary>
        /// 密码
        /// </summary>
        public string Pwd;
        
        /// <summary>
        /// 队长姓名
        /// </summary>
        public string Name;
        
        /// <summary>
        /// 当前副本索引 == 0 表示还没进入副本
        /// </summary>
        public int CurDMIdx;
        
        /// <summary>
        /// 战力
        /// </summary>
        public uint Combat;
        
        /// <summary>
        /// 队伍成员
        /// </summary>
        public List<SampleMemberInfo> Members;
        
        /// <summary>
        /// 最大人数
        /// </summary>
        public int MaxTeamMember;
    }

    /// <summary>
    /// 队伍目标对应人数
    /// </summary>
    public class TeamTargetCount
    {
        /// <summary>
        /// 队伍目标
        /// </summary>
        public int TargetIdx;
        
        /// <summary>
        /// 队伍数量
        /// </summary>
        public int count;
    }
}
