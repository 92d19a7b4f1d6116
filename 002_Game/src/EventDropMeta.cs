using LitJson;

/// <summary>
/// One event drop entry. UniqueID and Id come from separate columns. OpenTimevalue and timevalue
/// are kept as raw strings.
/// </summary>
public class EventDropMeta : IMeta
{
    /// <summary>
    /// 唯一键
    /// </summary>
    public int UniqueID { get; private set; }

    /// <summary>
    /// 数量
    /// </summary>
    public int Num { get; private set; }

    /// <summary>
    /// 最小组
    /// </summary>
    public int Group { get; private set; }

    /// <summary>
    /// 选用的（ID）
    /// </summary>
    public string OpenTimevalue { get; private set; }

    /// <summary>
    /// 道具（ITEMIDX）
    /// </summary>
    public int ItemId { get; private set; }

    /// <summary>
    /// 唯一ID
    /// </summary>
    public int Id { get; private set; }

    /// <summary>
    /// 事件类型
    /// </summary>
    public int timetype { get; private set; }

    /// <summary>
    /// 事件IDX
    /// </summary>
    public string timevalue { get; private set; }

    /// <summary>
    /// Key casing must match the columns exactly, for example "timetype" and "timevalue" in lower
    /// case.
    /// </summary>
    public void Init(JsonData jsonData)
    {
        UniqueID = (int)jsonData["UniqueID"];
        Num = (int)jsonData["Num"];
        Group = (int)jsonData["Group"];
        OpenTimevalue = (string)jsonData["OpenTimevalue"];
        ItemId = (int)jsonData["ItemId"];
        Id = (int)jsonData["Id"];
        timetype = (int)jsonData["timetype"];
        timevalue = (string)jsonData["timevalue"];
    }
}
