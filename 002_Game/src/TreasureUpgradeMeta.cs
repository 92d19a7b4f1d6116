/// <summary>
/// 宝箱提升元数据
/// </summary>
[MetaClass("treasureupgrade.json", DBName.TreasureUpgradeDB, "inToKey")]
public class TreasureUpgradeMeta : IMeta
{
    /// <summary>活动ID</summary>
    public int ActivityID { get; private set; }
    /// <summary>提升类型</summary>
    public int Level { get; private set; }
    /// <summary>提升名称</summary>
    public string Name { get; private set; }
    /// <summary>所需消耗（I:N）</summary>
    public string Consume { get; private set; }
    /// <summary>进度条类型</summary>
    public int FloorsType { get; private set; }
    /// <summary>提升概率</summary>
    public int SuccessRate { get; private set; }
    /// <summary>进度潜进</summary>
    public int Floors { get; private set; }
    /// <summary>失败进度步进</summary>
    public int FailFloors { get; private set; }
    /// <summary>最大提取次数(或货币)</summary>
    public int MaxUp { get; private set; }
    /// <summary>最大开启箱子数量</summary>
    public int MaxOpen { get; private set; }
    /// <summary>计时类型 1 固定时间  2 挡板时间（挡板时间类型 默认为0）</summary>
    public int timetype { get; private set; }
    /// <summary>时间时间开启时间【时.分】（type=1）/挡板值 （type=2）/</summary>
    public string timevalue { get; private set; }
    /// <summary>是否可快速购买</summary>
    public int QuickPurchase { get; private set; }
    /// <summary>开启日志内容(策划会通知)</summary>
    public string GlobalText { get; private set; }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(LitJson.JsonData jsonData)
    {
        // Init copies each column straight from the row, with no parsing, scaling or range checks.
        // Every listed key must be present with the matching type, or the LitJson indexer or cast
        // throws.
        ActivityID = (int)jsonData["ActivityID"];
        Level = (int)jsonData["Level"];
        Name = (string)jsonData["Name"];
        // Consume stays the raw string, and readers split its pairs themselves.
        Consume = (string)jsonData["Consume"];
        FloorsType = (int)jsonData["FloorsType"];
        // SuccessRate, Floors and FailFloors are stored as the raw integers, with no percent or
        // step conversion here.
        SuccessRate = (int)jsonData["SuccessRate"];
        Floors = (int)jsonData["Floors"];
        FailFloors = (int)jsonData["FailFloors"];
        MaxUp = (int)jsonData["MaxUp"];
        MaxOpen = (int)jsonData["MaxOpen"];
        timetype = (int)jsonData["timetype"];
        // timevalue stays a string for both timetype values, so reading it as a clock time or a
        // number is up to the code that uses it.
        timevalue = (string)jsonData["timevalue"];
        // QuickPurchase stays an int rather than a bool, unlike flags that other metas convert on
        // load.
        QuickPurchase = (int)jsonData["QuickPurchase"];
        GlobalText = (string)jsonData["GlobalText"];
    }
}
