using LitJson;
/// <summary>
/// 成长基金奖励表
/// </summary>
public class GrowthFundMeta : IMeta
{
	/// <summary>
	/// 打开界面类型 1成长基金奖励 2 矿石扭蛋
	/// </summary>
	public int Idx { get; private set; }
	/// <summary>
	/// 等级需求
	/// </summary>
	public int Level { get; private set; }
	/// <summary>
	/// 礼包奖励
	/// </summary>
	public string Award { get; private set; }
	/// <summary>
	/// 打开界面类型 对应扭蛋或基金大类型TypeId
	/// </summary>
	public int TypeID { get; private set; }
	/// <summary>
	/// 等级开放 为0的时候则不考虑
	/// </summary>
	public int OpenLevel { get; private set; }
	/// <summary>
	/// 标题1个性   标题2 热销   标题3 限时
	/// </summary>
	public int Title { get; private set; }

	/// <summary>
	/// The values are stored unconverted. Idx, TypeID and Title stay plain codes, and all six
	/// columns are required.
	/// </summary>
	public void Init(JsonData jsonData)
	{
		Idx = (int)(jsonData["Idx"]);
		Level = (int)(jsonData["Level"]);
		Award = (string)(jsonData["Award"]);
		TypeID = (int)(jsonData["TypeID"]);
		OpenLevel = (int)(jsonData["OpenLevel"]);
		Title = (int)(jsonData["Title"]);
	}
}
