/// <summary>
/// 当前登录玩家的缓存数据
/// </summary>
public class CacheDataManager : Singleton<CacheDataManager>
{
    /// <summary>
    /// 当前玩家 id
    /// </summary>
    public string GetPlayerId()
    {
        return Singleton<HeroModel>.Instance.GetPlayerId();
    }
}
