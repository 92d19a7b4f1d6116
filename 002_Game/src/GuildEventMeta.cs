using LitJson;
/// <summary>
/// Pairs an ID with its raw Event text.
/// </summary>
public class GuildEventMeta : IMeta
{
	/// <summary>
	/// ID
	/// </summary>
	public int ID { get; private set; }
	/// <summary>
	/// 顺序
	/// </summary>
	public string Event { get; private set; }

	public void Init(JsonData jsonData)
	{
		ID = (int)(jsonData["ID"]);
		Event = (string)(jsonData["Event"]);
	}
}
