using LitJson;

/// <summary>
/// 赛季地图区域章节配置
/// </summary>
public class AreaConquerChapterMeta : IMeta
{
    /// <summary>
    /// 章节ID
    /// </summary>
    public int ChapterId { get; private set; }
    /// <summary>
    /// 章节赛季
    /// </summary>
    public int Season { get; private set; }
    /// <summary>
    /// 赛季id
    /// </summary>
    public int SeasonstageId { get; private set; }
    /// <summary>
    /// 指定使用章节名称
    /// </summary>
    public string ChapterNane { get; private set; }
    /// <summary>
    /// 关联地图
    /// </summary>
    public string[] CorrelationMap { get; private set; }

    public void Init(JsonData jsonData)
    {
        ChapterId = (int)jsonData["ChapterId"];
        Season = (int)jsonData["Season"];
        SeasonstageId = (int)jsonData["SeasonstageId"];
        ChapterNane = (string)jsonData["ChapterNane"];

        var corrStr = (string)jsonData["CorrelationMap"];
        // Every piece is kept, e.g. "101,102" gives two entries. An empty cell gives one empty
        // string, not an empty array.
        CorrelationMap = corrStr.Split(',');
    }
}
