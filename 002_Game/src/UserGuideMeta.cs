/*
 * Loads one new-player guide step. Init copies the trigger and operation columns, parses
 * GuideLimit through ToolManager, splits MultiButton, and turns the finger and tip strings into
 * Vector2 values, keeping defaults when a column is empty or short. OprParamInfo reads the
 * operation parameter according to the conversion that UserGuideModule registers for each
 * UserGuideOprType. UserGuideMeta builds one OprParamInfo lazily and caches it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[MetaClass("userguide.json", DBName.UserGuideDB, "GuideId")]
public class UserGuideMeta : IMeta {
    /// <summary>
    /// Cache for the OprParamInfo property; it is null until the first read.
    /// </summary>
    private OprParamInfo _oprParamInfo;

    /// <summary>
    /// Built on first read from OprType and OprParam, so Init must have run first. Once built it is
    /// kept, and a later Init does not rebuild it.
    /// </summary>
    private OprParamInfo OprParamInfo {
        get {
            if (_oprParamInfo == null) {
                _oprParamInfo = new OprParamInfo(OprType, OprParam);
            }

            return _oprParamInfo;
        }
    }

    /// <summary>新手引导ID</summary>
    public int GuideId { get; private set; }

    /// <summary>触发点类型</summary>
    public GuideTriggerType TriggerType { get; private set; }

    /// <summary>触发点参数</summary>
    public string TriggerParm { get; private set; }

    /// <summary>引导id限制--guideid:完成次数上线（如1001:1，表示完成了guideid1001的引导才能进行）</summary>
    /// <remarks>
    /// value[0];完成次数------value[1]:前置引导id
    /// </remarks>
    public Dictionary<int, List<int>> GuideLimit { get; private set; }

    /// <summary>表现对应操作ID</summary>
    public int OprId { get; private set; }

    /// <summary>表现对应操作类型</summary>
    public UserGuideOprType OprType { get; private set; }

    /// <summary>引导表现操作参数</summary>
    public string OprParam { get; private set; }

    /// <summary>多按钮列表</summary>
    public List<string> MultiButton { get; private set; }

    /// <summary>是否跳过本次引导0=否，1=是</summary>
    public bool GuideSkip { get; private set; }

    /// <summary>手指方向0=没有手指，1=向上，2=向右，3=向下，4=向左</summary>
    public int FingerDir { get; private set; }

    /// <summary>透明遮罩类型：0=不透明，1=透明</summary>
    public int TransparentMask { get; private set; }

    /// <summary>手指尺寸（X*Y）</summary>
    public Vector2 FingerSize { get; private set; }

    /// <summary>手指偏移（X,Y：如果为0,0则原样显示在按键正中间缺省，x,y为水平垂直偏移像素值）</summary>
    public Vector2 FingerOffset { get; private set; }

    /// <summary>原型黑遮罩类型</summary>
    public int MaskType { get; private set; }

    /// <summary>提示文字内容</summary>
    public string TipContent { get; private set; }

    /// <summary>提示文字偏移</summary>
    public Vector2 TipOffset { get; private set; }

    /// <summary>音效资源</summary>
    public string Audio { get; private set; }

    /// <summary> 是否为任务引导 </summary>
    public bool IsFinishTask { get; private set; }

    /// <summary>引导任务类型</summary>
    public GuideTriggerType GuideTrigger { get; private set; }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="jsonData"></param>
    public void Init(LitJson.JsonData jsonData) {
        GuideId = (int)jsonData["GuideId"];
        TriggerType = (GuideTriggerType)(int)jsonData["TriggerType"];
        TriggerParm = (string)jsonData["TriggerParm"];
        GuideLimit = Singleton<ToolManager>.Instance.ConverStringToDicListInt((string)jsonData["GuideLimit"]);
        OprId = (int)jsonData["OprId"];
        OprType = (UserGuideOprType)(int)jsonData["OprType"];
        OprParam = (string)jsonData["OprParam"];
        var multiButton = (string)jsonData["MultiButton"];
        if (string.IsNullOrEmpty(multiButton)) {
            MultiButton = new List<string>();
        } else {
            // MultiButton is never null: an empty string gives an empty list, and "a,b" gives
            // ["a", "b"].
            MultiButton = new List<string>(multiButton.Split(","));
        }

        // Only 1 means skip; any other number gives false.
        GuideSkip = (int)jsonData["GuideSkip"] == 1;
        FingerDir = (int)jsonData["FingerDir"];
        // TransparentMask is the one column here that is read only when present. Rows without it
        // get 0.
        if (jsonData.ContainsKey("TransparentMask")) {
            TransparentMask = (int)jsonData["TransparentMask"];
        } else {
            TransparentMask = 0;
        }

        var fingerSizeStr = (string)jsonData["FingerSize"];
        if (!string.IsNullOrEmpty(fingerSizeStr)) {
            var fingerSizeValues = Singleton<ToolManager>.Instance.ConvertStringToListInt(fingerSizeStr);
            // At least two values are needed, and extra ones are ignored; for example values [80,
            // 60] give (80, 60). A short or empty string leaves FingerSize at (0, 0).
            if (fingerSizeValues.Count > 1) {
                FingerSize = new Vector2(fingerSizeValues[0], fingerSizeValues[1]);
            }
        }

        var fingerOffsetStr = (string)jsonData["FingerOffset"];
        if (!string.IsNullOrEmpty(fingerOffsetStr)) {
            var fingerOffsetValues = Singleton<ToolManager>.Instance.ConvertStringToListInt(fingerOffsetStr);
            if (fingerOffsetValues.Count > 1) {
                // FingerOffset follows the same rule and stays (0, 0) when fewer than two values
                // are parsed.
                FingerOffset = new Vector2(fingerOffsetValues[0], fingerOffsetValues[1]);
            }
        }

        var tipOffset = (string)jsonData["TipOffset"];
        if (!string.IsNullOrEmpty(tipOffset)) {
            // TipOffset passes ":" as the separator, whereas FingerSize and FingerOffset use the
            // helper's default.
            var tipOffsetValues = Singleton<ToolManager>.Instance.ConvertStringToListInt(tipOffset, ":");
            if (tipOffsetValues.Count > 1) {
                TipOffset = new Vector2(tipOffsetValues[0], tipOffsetValues[1]);
            }
        }

        MaskType = (int)jsonData["MaskType"];
        TipContent = (string)jsonData["TipContent"];
        Audio = (string)jsonData["Audio"];

        IsFinishTask = (int)jsonData["IsFinishTask"] == 1;
        // The cast to GuideTriggerType accepts any integer, including ones with no named member.
        GuideTrigger = (GuideTriggerType)(int)jsonData["GuideTrigger"];
    }
}

/// <summary>
/// Each instance sets only one of comPath, toggle and val, chosen by the conversion mapped to the
/// operation type. The others keep their defaults of null, false and 0.
/// </summary>
internal class OprParamInfo {
    public string[] comPath;
    public bool toggle;
    public int val;

    public OprParamInfo(UserGuideOprType oprType, string param) {
        // A null or empty parameter skips the lookup and leaves every field at its default.
        if (string.IsNullOrEmpty(param)) {
            return;
        }

        // Operation types without a mapping fall back to None, which sets nothing.
        if (!Singleton<UserGuideModule>.Instance.oprParam.TryGetValue(oprType, out var change)) {
            change = UserGuideParamChange.None;
        }

        switch (change) {
            case UserGuideParamChange.ToStrArray:
                comPath = param.Split(":");
                break;
            case UserGuideParamChange.ToBool:
                // Only "1" sets toggle to true. Another number gives false, and non-numeric text
                // makes int.Parse throw.
                toggle = int.Parse(param) == 1;
                break;
            case UserGuideParamChange.ToNumber:
                val = int.Parse(param);
                break;
            case UserGuideParamChange.None:
            default:
                break;
        }
    }
}
