using LitJson;
/// <summary>
/// Maps a grade ID to its season and display name.
/// </summary>
public class GoldEquipGradeMeta : IMeta
{
	/// <summary>
	/// 品阶ID
	/// </summary>
	public int Grade { get; private set; }
	/// <summary>
	/// 赛季ID
	/// </summary>
	public int Season { get; private set; }
	/// <summary>
	/// 品阶名
	/// </summary>
	public string Name { get; private set; }

	public void Init(JsonData jsonData)
	{
		Grade = (int)(jsonData["Grade"]);
		Season = (int)(jsonData["Season"]);
		Name = (string)(jsonData["Name"]);
	}
}
