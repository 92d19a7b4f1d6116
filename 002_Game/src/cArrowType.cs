/// <summary>
/// 加点操作类型
/// </summary>
enum cArrowType
{
    /// <summary>
    /// 无
    /// </summary>
    None,
    /// <summary>
    /// 右键加点
    /// </summary>
    Add,  
    /// <summary>
    /// 训练状态加点
    /// </summary>
    TrainToAdd,
    /// <summary>
    /// 左键减点
    /// </summary>
    Sub

}
