namespace LGame
{
    /// <summary>
    /// 扩展资源组类型（配置表 ResHotUpdateGroupDB 的 Type 列）
    /// </summary>
    public enum EnumResExGroupType
    {
    }
}
