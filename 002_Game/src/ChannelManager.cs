/// <summary>
/// 渠道信息：安装包的包配置（package_name.bytes）
/// </summary>
public class ChannelManager : Singleton<ChannelManager>
{
    private string _packageName = "";

    /// <summary>
    /// 包配置名（用于确定资源分区）
    /// </summary>
    public string packageName
    {
        get => _packageName;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(string packageName)
    {
        _packageName = packageName ?? "";
        LGame.Logger.Log("包配置:" + _packageName);
    }
}
