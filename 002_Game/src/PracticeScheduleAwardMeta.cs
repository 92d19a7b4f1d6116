using System.Collections.Generic;


/// <summary>
/// 练功房 - 活动进度奖励 PracticeScheduleReward.json
/// </summary>
public class PracticeScheduleAwardMeta : IMeta
{



    /// <summary>
    /// 活动类型 1.运营活动 2.开服活动
    /// </summary>
    public int TypeID { get; private set; }
    /// <summary>
    /// 进度奖励进度
    /// </summary>
    public string Schedule { get; private set; }
    /// <summary>
    /// 对应的奖励
    /// </summary>
    public List<ItemInfo> Award { get; private set; }
    /// <summary>
    /// 开服赛程ID
    /// </summary>
    public int SeasonStageId { get; private set; }

    public void Init(LitJson.JsonData jsonData)
    {
        TypeID = (int)jsonData["TypeID"];
        Schedule = (string)jsonData["Schedule"];
        // Award uses '|' between items and ':' within one, like PassRewardMeta. Schedule stays an
        // unparsed string.
        Award = ToolManager.Instance.ConvertStringToItemInfoList((string)jsonData["Award"],"|",":",true);
        SeasonStageId = (int)jsonData["SeasonStageId"];
    }
}
