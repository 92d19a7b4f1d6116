using UnityEngine;

/// <summary>
/// MonoBehaviour 单例基类：首次访问 Instance 时创建同名 GameObject 并挂上组件，切换场景不销毁
/// </summary>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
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
                GameObject go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<T>();
                _instance.Init();
            }
            return _instance;
        }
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
    protected virtual void Init()
    {
    }

    /// <summary>
    /// 释放，组件销毁时调用
    /// </summary>
    public virtual void Dispose()
    {
    }

    protected virtual void OnDestroy()
    {
        Dispose();
        if (_instance == this)
        {
            _instance = null;
        }
    }
}
