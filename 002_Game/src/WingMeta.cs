/*
 * Reads one wing definition from a JSON table row. Most columns are copied as they are, and the
 * attribute list and follow effects stay raw strings. The two fly offsets and the fly size are
 * each parsed from a comma-separated string through ToolManager.
 */
using LitJson;
using UnityEngine;

public class WingMeta : IMeta
{
    public int WingIdx { get; private set; }
    public string WingName { get; private set; }
    public int Quality { get; private set; }
    public string Apprname { get; private set; }
    public string WingBookname { get; private set; }
    /// <summary>
    /// Stored as a plain int here, whereas WingLusterMeta casts its NeedJob column to EnumJob.
    /// </summary>
    public int NeedJob { get; private set; }
    public int ModelIdx { get; private set; }
    public string WingAttrList { get; private set; }
    public string FollowEffects { get; private set; }
    public int ItemIdx { get; private set; }
    /// <summary>
    /// 翅膀类型
    /// </summary>
    public int WingTypeIdx { get; private set; }
    /// <summary>
    /// 飞行位置偏移量
    /// </summary>
    public Vector3 FlyOffset { get; private set; }
    /// <summary>
    /// 飞行位置偏移量 战斗
    /// </summary>
    public Vector3 FlyBattleOffset { get; private set; }
    /// <summary>
    /// 飞行大小
    /// </summary>
    public Vector3 WingFlySize { get; private set; }

    public void Init(JsonData jsonData)
    {
        WingIdx = (int)jsonData["WingIdx"];
        WingName = (string)jsonData["WingName"];
        Quality = (int)jsonData["Quality"];
        Apprname = (string)jsonData["Apprname"];
        WingBookname = (string)jsonData["WingBookname"];
        NeedJob = (int)jsonData["NeedJob"];
        ModelIdx = (int)jsonData["ModelIdx"];
        // Kept as unparsed text; this class does not interpret it.
        WingAttrList = (string)jsonData["WingAttrList"];
        FollowEffects = (string)jsonData["FollowEffects"];
        ItemIdx = (int)jsonData["ItemIdx"];
        WingTypeIdx = (int)jsonData["WingTypeIdx"];
        // Unlike the flight point and zone tables, this method applies no 0.0001 scaling to these
        // three vectors, so they are used in whatever units ToolManager's conversion returns.
        FlyOffset = Singleton<ToolManager>.Instance.ConvertStringToVector3((string)jsonData["FlyOffset"],",");
        FlyBattleOffset = Singleton<ToolManager>.Instance.ConvertStringToVector3((string)jsonData["FlyBattleOffset"], ",");
        WingFlySize= Singleton<ToolManager>.Instance.ConvertStringToVector3((string)jsonData["WingFlySize"],",");
    }
}
