using LitJson;
/// <summary>
/// 公会事件描述，Desc为语言表的key。
/// </summary>
public class GuildActiveMeta : IMeta
{
	/// <summary>
	/// 描述
	/// </summary>
	public string Desc { get; private set; }

	public void Init(JsonData jsonData)
	{
		Desc = (string)(jsonData["Desc"]);
	}
}
