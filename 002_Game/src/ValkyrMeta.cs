/// <summary>
/// 武装女神配置元数据
/// </summary>
[MetaClass("valkyr.json", DBName.ValkyrDB, "Date")]
public class ValkyrMeta : IMeta
{
    /// <summary>累积签到次数经验</summary>
    public int Toplimit { get; private set; }
    /// <summary>获得经验</summary>
    public int BaseEXP { get; private set; }
    /// <summary>10的倍率</summary>
    public int BaseExpMag { get; private set; }
    /// <summary>日期</summary>
    public int Date { get; private set; }
    /// <summary>赛季ID</summary>
    public int SeasonStageId { get; private set; }
    /// <summary>等级区间段1</summary>
    public int LevelMin { get; private set; }
    /// <summary>等级区间段2</summary>
    public int LevelMax { get; private set; }
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(LitJson.JsonData jsonData)
    {
        // Init copies all seven columns unchanged, and no experience value is computed here.
        Toplimit = (int)jsonData["Toplimit"];
        BaseEXP = (int)jsonData["BaseEXP"];
        // BaseExpMag is kept separate and is not applied to BaseEXP, so any multiplication is left
        // to the code that reads both.
        BaseExpMag = (int)jsonData["BaseExpMag"];
        Date = (int)jsonData["Date"];
        SeasonStageId = (int)jsonData["SeasonStageId"];

        // LevelMin and LevelMax are stored as given, with no check that LevelMin does not exceed
        // LevelMax.
        LevelMin = (int)jsonData["LevelMin"];
        LevelMax = (int)jsonData["LevelMax"];
    }
}
