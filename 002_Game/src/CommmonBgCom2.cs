using FairyGUI;

/// <summary>
/// 旧背景二类型
/// </summary>
public class CommmonBgCom2 : CommmonBgComBase
{
    /// <summary>
    /// Package URL used to create this frame from the Common package.
    /// </summary>
    public const string URL = "ui://Common/CommmonBgCom2";
}
