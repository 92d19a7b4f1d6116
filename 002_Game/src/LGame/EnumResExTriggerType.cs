namespace LGame
{
    /// <summary>
    /// 扩展资源组下载触发类型（配置表 ResHotUpdateGroupDB 的 TriggerType 列）
    /// </summary>
    public enum EnumResExTriggerType
    {
    }
}
