/*
 * Maps a server ID to its season and holds that season's start and notice dates, cross-server
 * match list and zone name, all copied from JSON by Init without parsing.
 */
using LitJson;
using UnityEngine.Rendering;

public class ServerSeasonMeta : IMeta
{
	/// <summary> 分服ID </summary>
	public int ServerId { get; private set; }
	/// <summary> 赛季ID </summary>
	public int SeasonId { get; private set; }
	
	/// <summary> 赛季启动时间 </summary>
	public string SeasonStartDate { get; private set; }
	
	/// <summary> 赛季公告时间 </summary>
	public string SeasonNoticeDate { get; private set; }
	
	/// <summary> 跨服对应列表 </summary>
	public string SeasonServerMatchList { get; private set; }
	
	public string ZoneName { get; private set; }
	public void Init(JsonData jsonData)
	{
		ServerId = (int)jsonData["ServerId"];
		SeasonId = (int)jsonData["SeasonId"];
		SeasonStartDate = (string)jsonData["SeasonStartDate"];
		SeasonNoticeDate = (string)jsonData["SeasonNoticeDate"];
		// Stored as the raw column text, because Init does not split or check it.
		SeasonServerMatchList = (string)jsonData["SeasonServerMatchList"];
		ZoneName = (string)jsonData["ZoneName"];
	}
}
