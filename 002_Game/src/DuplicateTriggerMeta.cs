using LitJson;

/// <summary>
/// 副本关卡触发
/// </summary>
public class DuplicateTriggerMeta : IMeta
{
    /// <summary>
    /// 副本ID
    /// </summary>
    public int DuplicateId { get; private set; }
    ///<summary>
    /// 关卡状态（用于唯一性限定）
    ///</summary>
    public int Statues { get; private set; }
    ///<summary>
    /// 触发类型
    ///</summary>
    public int Event { get; private set; }
    ///<summary>
    /// 地图编号
    ///</summary>
    public string MapCode { get; private set; }
    /// <summary>
    /// 出生点生命值百分比
    /// </summary>
    public int HpMax { get; private set; }
    ///<summary>
    /// 游客行为id（用于触发第四个条件：触发剧情对话）
    ///</summary>
    public string TriggerActionMsg { get; private set; }
    ///<summary>
    /// 出现文字（用于触发第三个条件：打死X个怪物后出生地显示文字）
    ///</summary>
    public int TextShow { get; private set; }
    ///<summary>
    /// 出现怪物(用于触发第五个条件：打死某个关卡里的某个怪物，刷新怪物)
    ///</summary>
    public int MonsterIdx { get; private set; }
    /// <summary>
    /// 出生点X坐标
    /// </summary>
    public int X { get; private set; }
    /// <summary>
    /// 出生点Y坐标
    /// </summary>
    public int Y { get; private set; }
    /// <summary>
    /// 出生点高
    /// </summary>
    public int H { get; private set; }
    /// <summary>
    /// 显示图片的类型（用于关卡标记显示）
    /// </summary>
    public EnumDupStatuesMarkType MarkType { get; private set; }
    /// <summary>
    /// 杀怪个数
    /// </summary>
    public int MonNum { get; private set; }

    /// <summary>
    /// Position columns are stored scaled by 10000 and HP by 100. Integer division drops the
    /// remainder.
    /// </summary>
    public void Init(JsonData jsonData)
    {
        DuplicateId = (int)jsonData["DuplicateId"];
        Statues = (int)jsonData["Statues"];
        Event = (int)jsonData["Event"];
        MapCode = (string)jsonData["MapCode"];
        // HP percentage: 5000 gives 50, and 5099 also gives 50 after truncation.
        HpMax = (int)jsonData["HpMax"] / 100;
        TriggerActionMsg = (string)jsonData["TriggerActionMsg"];
        TextShow = (int)jsonData["TextShow"];
        MonsterIdx = (int)jsonData["MonsterIdx"];
        // Coordinates: 1234567 gives 123. Values below 10000 become 0, and negatives truncate
        // toward zero.
        X = (int)jsonData["X"] / 10000;
        Y = (int)jsonData["Y"] / 10000;
        H = (int)jsonData["H"] / 10000;
        MarkType = (EnumDupStatuesMarkType)(int)jsonData["MarkType"];
        MonNum = (int)jsonData["MonNum"];
    }
}
