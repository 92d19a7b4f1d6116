/// <summary>
/// 聊天链接事件ID
/// </summary>
public class ChatLinkEvent
{
	//邀请加入队伍
	public const string TeamInfo = "Team";

}
