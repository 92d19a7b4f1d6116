/*
 * Sends the guild-info and friend-list requests once, when the hero first appears, through the
 * HeroObjAppear listener added in Init and removed in Dispose; Clear resets the flag so the next
 * appearance sends them again.
 */
using FairyGUI;
using Proto;

/// <summary>
/// 用以描述在主城场景中首次进入场景时需要发送的消息(某些消息收到的回包会推送ui，导致过场不流畅，所以需要在游戏过场的时候将所有需要的消息提前发生并缓存)
/// </summary>
public class FirstEnterManager : MonoSingleton<FirstEnterManager>
{
    private bool _isFirstInited = false;

    protected override void Init()
    {
        Singleton<EventCenter>.Instance.AddListener(EventEnum.HeroObjAppear, PrepareInit);
    }

    public override void Dispose()
    {
        Singleton<EventCenter>.Instance.RemoveListener(EventEnum.HeroObjAppear, PrepareInit);
    }

    public void Clear()
    {
        _isFirstInited = false;
    }

    private void PrepareInit(object obj)
    {
        OnceInit();
    }
    
    public void OnceInit()
    {
        if (!_isFirstInited)
        {
            Singleton<GuildModel>.Instance.SendGetGuildInfo();
            Singleton<FriendModel>.Instance.SendAllListMsg(false);
        }

        // The flag is set whether or not the requests were sent, so repeated events do nothing
        // until Clear is called.
        _isFirstInited = true;
    }
}
