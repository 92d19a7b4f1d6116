using Xunit;

// 游戏用静态单例（Singleton、MonoSingleton、UIMgr、HallConnector ...），测试逐个运行
[assembly: CollectionBehavior(DisableTestParallelization = true)]
