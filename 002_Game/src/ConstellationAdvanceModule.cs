/// <summary>
/// 星座晋升Module
/// </summary>
public class ConstellationAdvanceModule : Singleton<ConstellationAdvanceModule>
{
    public override void Dispose()
    {
    }

    /// <summary>
    /// Nothing is registered or loaded, so this singleton holds no state.
    /// </summary>
    public override void Init()
    {
    }
}
