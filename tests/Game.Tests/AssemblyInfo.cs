using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

// 游戏用静态单例（Singleton、MonoSingleton、UIMgr、HallConnector ...），一个进程一局游戏：测试逐个运行，按固定顺序
// （启动测试在先，其余按类名、用例名），每次运行走同一条路
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("Game.Tests.FixedOrder", "Game.Tests")]
[assembly: TestCaseOrderer("Game.Tests.FixedOrder", "Game.Tests")]

namespace Game.Tests
{
    public class FixedOrder : ITestCollectionOrderer, ITestCaseOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
        {
            return testCollections.OrderBy(c => c.DisplayName.Contains("StartTests") ? 0 : 1).ThenBy(c => c.DisplayName, System.StringComparer.Ordinal);
        }

        public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase
        {
            return testCases.OrderBy(t => t.DisplayName, System.StringComparer.Ordinal);
        }
    }
}
