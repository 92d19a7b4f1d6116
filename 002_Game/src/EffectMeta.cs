/*
 * Holds one visual-effect row. Init converts millisecond timings to seconds and a percentage scale
 * to a factor. It also turns three comma-separated strings into Vector3 offsets and an angle,
 * leaving each at Vector3.zero when its column is empty or has fewer than three parts.
 */
using LitJson;
using UnityEngine;

public class EffectMeta : IMeta
{
    /// <summary>
    /// 技能Id
    /// </summary>
    public int Id { get; private set; }
    /// <summary>
    /// 技能类型
    /// </summary>
    public EnumEffectType Type { get; private set; }
    /// <summary>
    /// 路径
    /// </summary>
    public string Path { get; private set; }
    /// <summary>
    /// 持续时间
    /// </summary>
    public float Time { get; private set; }
    /// <summary>
    /// 延迟
    /// </summary>
    public float Delay { get; private set; }
    /// <summary>
    /// 延迟销毁时间，作用于技能
    /// </summary>
    public float DelayDestroy { get; private set; }
    /// <summary>
    /// 旋转类型
    /// </summary>
    public EnumEffectRotateType RotateType { get; private set; }

    /// <summary>
    /// 节点（默认挂在脚底）
    /// </summary>
    public string Bone { get; private set; }
    /// <summary>
    /// 缩放
    /// </summary>
    public float Scale { get; private set; }
    /// <summary>
    /// 位置偏移
    /// </summary>
    public Vector3 Offset { get; private set; }
    /// <summary>
    /// 副偏移
    /// </summary>
    public Vector3 Offset2{ get; private set; }
    /// <summary>
    /// 角度偏移
    /// </summary>
    public Vector3 Angle { get; private set; }
    /// <summary>
    /// 技能特效命中特效
    /// </summary>
    public int HitEffectId{ get; private set; }
    /// <summary>
    /// 特效变色
    /// </summary>
    public string Color { get; private set; }
    /// <summary>
    /// 角色半透明时显示
    /// </summary>
    public EnumEffectHideOn HideOn { get; private set; }
    /// <summary>
    /// 技能特效音效
    /// </summary>
    public string EffectAudio { get; private set; }

    public void Init(JsonData jsonData)
    {
        Id = (int)jsonData["Id"];
        Type = (EnumEffectType)(int)jsonData["Type"];
        Path = (string)jsonData["Path"];
        // Times are stored in milliseconds, so 1500 becomes 1.5 seconds; Delay and DelayDestroy
        // use the same conversion.
        Time = (int)jsonData["Time"] * 0.001f;
        Delay = (int)jsonData["Delay"] * 0.001f;
        DelayDestroy = (int)jsonData["DelayDestroy"] * 0.001f;
        RotateType = (EnumEffectRotateType)(int)jsonData["RotateType"];
        Bone = (string)jsonData["Bone"];
        // Scale is a percentage: 150 becomes 1.5, 100 becomes 1 and 0 gives 0.
        Scale = (int)jsonData["Scale"] * 0.01f;
        string offsetStr = (string)jsonData["Offset"];
        // An empty offset string keeps Offset at Vector3.zero, the default for the struct
        // property.
        if (!string.IsNullOrEmpty(offsetStr))
        {
            string[] offsets = offsetStr.Split(",");
            // At least three parts are required. "1,2,3" gives (1, 2, 3), any extra parts are
            // ignored, and two parts leave the offset at zero. A non-numeric or empty part, as in
            // "1,,3", makes float.Parse throw.
            if (offsets.Length > 2)
            {
                // Parsing passes GlobalVar.cultureInfoCN as the format provider, so the result
                // does not depend on the current thread culture.
                Offset = new Vector3(float.Parse(offsets[0],GlobalVar.cultureInfoCN), float.Parse(offsets[1],GlobalVar.cultureInfoCN), float.Parse(offsets[2],GlobalVar.cultureInfoCN));
            }
        }
        string offset2Str = (string)jsonData["Offset2"];
        if (!string.IsNullOrEmpty(offset2Str))
        {
            // Offset2 and Angle follow the same three-part rule as Offset.
            string[] offset2s = offset2Str.Split(",");
            if (offset2s.Length > 2)
            {
                Offset2 = new Vector3(float.Parse(offset2s[0], GlobalVar.cultureInfoCN), float.Parse(offset2s[1], GlobalVar.cultureInfoCN), float.Parse(offset2s[2], GlobalVar.cultureInfoCN));
            }
        }
        string angStr = (string)jsonData["Angle"];
        if (!string.IsNullOrEmpty(angStr))
        {
            string[] angs = angStr.Split(",");
            if (angs.Length > 2)
            {
                Angle = new Vector3(float.Parse(angs[0],GlobalVar.cultureInfoCN), float.Parse(angs[1], GlobalVar.cultureInfoCN), float.Parse(angs[2], GlobalVar.cultureInfoCN));
            }
        }
        HitEffectId = (int)jsonData["HitEffectId"];
        Color = (string)jsonData["Color"];
        HideOn = (EnumEffectHideOn)(int)jsonData["HideOn"];
        EffectAudio = (string)jsonData["EffectAudio"];
    }
}
