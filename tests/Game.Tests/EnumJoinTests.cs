using System.Linq;
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>Enum numbers the game compares with tables and server data (enum audit, part 2).</summary>
    public class EnumJoinPart2Tests : System.IDisposable
    {
        public void Dispose() => World.Leave();

        /// <summary>放生（PetStageCom 传 7）返还等级、技能与阶的道具；多选放生（PetStageSelView 传 3）只返还等级与技能的。</summary>
        [Fact]
        public void PetReleaseReturnsTheItemsOfEachFlag()
        {
            GameHarness.EnterGame();
            var props = new Google.Protobuf.Collections.RepeatedField<PerProperty>();
            foreach (var (code, value) in new[] { (PropCode.Attr_Pet_Idx, 101L), (PropCode.Attr_Pet_Stage, 1L), (PropCode.Attr_Pet_Level, 1L) })
            {
                props.Add(new PerProperty { ProperCode = (int)code, IntValue = value });
            }
            var pet = new PetPropertyData(props, 901);
            Assert.Equal(15, pet.GetReturnItem(7u).Single(i => i.itemId == 10001).itemCount); // PetBaselevelDB 10 + PetStepUpDB 5
            Assert.Equal(10, pet.GetReturnItem(3u).Single(i => i.itemId == 10001).itemCount);
        }

        /// <summary>主角升级时金装重查进阶红点（GoldEquipModel 听等级属性）。</summary>
        [Fact]
        public void GoldEquipRechecksEvolutionOnLevelUp()
        {
            World.Enter(1);
            RedManager.Instance.SetRedState((int)RedType.GoldEquipEvolution, true);
            var change = new ObjProperty { ObjID = World.HeroId };
            change.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Level, IntValue = 2 });
            GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, change);
            Assert.False(RedManager.Instance.GetRedState((int)RedType.GoldEquipEvolution)); // 没有金装：重查后熄灭
        }

        /// <summary>地图上的入侵怪按 MonsterInvadeDB 的 MonsterType（从 1 起，如 MonsterSiegeMsgCom 的 index + 1）显示它那一种的点。</summary>
        [Fact]
        public void InvadeMonsterPointFollowsItsType()
        {
            GameHarness.EnterGame();
            GameHarness.Season(); // 本赛季的阶段定本期入侵怪（MonsterInvadeDB 组 1）
            var point = new MapPointCom();
            Assert.Equal(MapPointCom.CtType.Invade1, point.GetPointType(ObjType.Monster, "30011")); // 类型 1
            Assert.Equal(MapPointCom.CtType.Invade3, point.GetPointType(ObjType.Monster, "30013")); // 类型 3
        }

        /// <summary>领地战的开放时间取 FunctionUnlockDB 100028 的开放天（赛季表没有它的行时）。</summary>
        [Fact]
        public void TerriWarOpensOnItsUnlockDay()
        {
            GameHarness.EnterGame();
            var row = (FunctionUnlockMeta)DaoManager.Instance.Query(DBName.FunctionUnlockDB, 100028);
            Assert.Equal(TimeManager.Instance.GetServerOpenDayTime() + (row.OpenDay - 1) * 86400, Singleton<TerritoryModel>.Instance.GetTerriWarFunOpenTime());
        }

    }
}
