/*
 * Shows a guild flag as two loaders, an icon and a coloured backing, with both URLs resolved by
 * the guild model. OnCreate caches the loaders, so it must run before SetData.
 */
using FairyGUI;

/// <summary>
/// 公会面版组件
/// </summary>
public class CommonGuildFlagView : UIViewBase
{
    private GLoader _imgIcon;
    private GLoader _imgColor;

    /// <summary>
    /// 创建完成
    /// </summary>
    public override void OnCreate(object obj = null)
    {   
        _imgIcon = view.GetChild("imgIcon").asLoader;
        _imgColor = view.GetChild("imgColor").asLoader;
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    public void SetData(int flag, int flagColor)
    {
        _imgIcon.url = Singleton<GuildModel>.Instance.GetCompleteFlagIconUrl(flag);
        _imgColor.url = Singleton<GuildModel>.Instance.GetFlagBgUrl(flagColor);
    }
}
