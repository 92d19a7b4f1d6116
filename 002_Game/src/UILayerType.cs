/// <summary>
/// UI层级
/// 此层为FairyGUI设置的层级
/// 与Unity的Camera Depth层级相关联
/// Depth值可以在UIManager.cs中进行设置
/// </summary>
public enum UILayerType
{

    /// <summary>
    /// 背景层
    /// </summary>
    Back = 0,
    /// <summary>
    /// 场景类型的窗口可以放在此层
    /// </summary>
    Scene = 1,
    /// <summary>
    /// 其他背景窗口
    /// </summary>
    SceneTop = 2,
    /// <summary>
    /// 默认显示在界面的最下层
    /// 背景中的背景
    /// </summary>
    BackGround = 3,
    /// <summary>
    /// 主界面UI 可以放在此层
    /// </summary>
    BackGround2 = 4,
    /// <summary>
    /// 默认界面的层级
    /// 背包界面
    /// 商店界面
    /// 技能界面
    /// </summary>
    Normal = 5,
    /// <summary>
    /// 需要显示而展开的界面层级
    /// Npc信息查看
    /// </summary>
    Info = 6,
    /// <summary>
    /// Tips界面层级
    /// 任务界面
    /// 玩家信息界面
    /// Tips界面
    /// </summary>
    Tip = 7,
    /// <summary>
    /// 可以出现在最上层的界面
    /// 剧情对话的界面 与剧情动画
    /// </summary>
    TipTop = 8,

    /// <summary>
    /// 顶层界面 在场景中 不会被其他窗口盖住 顶层界面最上面
    /// </summary>
    Top = 9,
    /// <summary>
    /// 调试 GM界面的窗口
    /// </summary>
    GM = 10,
 
   
    /// <summary>
    /// The values rise with the layer order the comments describe, from Back at 0 upward. FPS at 11
    /// is the highest value in the enum, above GM at 10.
    /// </summary>
    FPS = 11,
    MainUI = 12,
}
