/// <summary>
/// 普通单例基类：首次访问 Instance 时创建实例并调用 Init
/// </summary>
public abstract class Singleton<T> where T : Singleton<T>, new()
{
    private static T _instance;

    /// <summary>
    /// 单例实例
    /// </summary>
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                //先赋值再初始化，Init 里再访问 Instance 时拿到的是同一个实例
                _instance = new T();
                _instance.Init();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 获取单例实例
    /// </summary>
    public static T GetInstance()
    {
        return Instance;
    }

    /// <summary>
    /// 单例实例（Instance 的简写）
    /// </summary>
    public static T Ins
    {
        get { return Instance; }
    }

    /// <summary>
    /// 启动：实例在访问 Instance 时已创建并初始化
    /// </summary>
    public void Startup()
    {
    }

    /// <summary>
    /// 初始化，创建实例时调用一次
    /// </summary>
    public virtual void Init()
    {
    }

    /// <summary>
    /// 释放
    /// </summary>
    public virtual void Dispose()
    {
    }
}
