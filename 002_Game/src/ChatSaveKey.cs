/// <summary>
/// 聊天保存记录key
/// </summary>
public class ChatSaveKey
{
	/// <summary>
	/// Distinct key values keep saved world and private history apart.
	/// </summary>
	public const string World = "Chat_World";

	public const string Private = "Chat_Private";
	
}
