/// <summary>
/// 场景树木管理
/// </summary>
public class TreeManager : Singleton<TreeManager>
{
    /// <summary>
    /// 是否启用树木裁剪（GM 开关）
    /// </summary>
    public bool useCutTree = false;
}
