using LGame;

/// <summary>
/// Starts at 1 and counts up, so Detail is 1 and ApplyLeader is 16.
/// </summary>
internal enum BtnType
{
    Detail = 1,//查看信息
    PrivateChat,//私聊
    AddFriend,//加好友
    ApplyTeam,//加队伍
    ApplyGuild,//加行会
    Gift,//送礼物
    BlackList,//屏蔽
    Fuck,//举报
    RemoveFriend,//删除好友
    RemoveBlackList,//删除黑名单
    IntiveGuild,//邀请加入行会
    IntiveCreateTeam,//邀请组建临时队伍
    IntiveTeam,//邀请加入队伍
    KickOut,//踢出
    TransLeader,//转交队长
    ApplyLeader,//申请队长
}
