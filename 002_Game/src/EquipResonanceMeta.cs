/*
 * Holds one equipment resonance row; Init copies the level and level segment as integers and keeps
 * the count, the type and both description columns as unparsed strings.
 */
using LitJson;

public class EquipResonanceMeta : IMeta
{
    /// <summary>
    /// 共鸣等级
    /// </summary>
    public int ResonanceLevel { get; private set; }
    /// <summary>
    /// 共鸣件数
    /// </summary>
    public string ResonanceNum { get; private set; }
    /// <summary>
    /// 客户端展示信息
    /// </summary>
    public string ResonanceClient { get; private set; }
    /// <summary>
    /// 特殊词条的共鸣描述
    /// </summary>
    public string SpecialEntryClient { get; private set; }
    /// <summary>
    /// 共鸣类型
    /// </summary>
    public string ResonanceType { get; private set; }
    /// <summary>
    /// 等级分段
    /// </summary>
    public int LevelSegment { get; private set; }

    public void Init(JsonData jsonData)
    {
        ResonanceLevel = (int)jsonData["ResonanceLevel"];
        // ResonanceNum is read as a string, not an integer, so any numeric use of it needs its own
        // parsing.
        ResonanceNum = (string)jsonData["ResonanceNum"];
        ResonanceClient = (string)jsonData["ResonanceClient"];
        SpecialEntryClient = (string)jsonData["SpecialEntryClient"];
        LevelSegment = (int)jsonData["LevelSegment"];
        ResonanceType = (string)jsonData["ResonanceType"];
    }
}
