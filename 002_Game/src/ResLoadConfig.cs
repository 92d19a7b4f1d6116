/// <summary>
/// 资源加载配置
/// </summary>
public static class ResLoadConfig
{
    /// <summary>
    /// 是否策划工程（本工程是游戏工程）
    /// </summary>
    public static bool isDesignProject
    {
        get => false;
    }

    /// <summary>
    /// 策划工程下是否从本地读取场景
    /// </summary>
    public static bool isLoadLocalResScene
    {
        get => false;
    }
}
