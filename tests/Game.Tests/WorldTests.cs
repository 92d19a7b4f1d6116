/*
 * Drives one monster through the server's appear, run and disappear messages using GameHarness,
 * and checks what CharManager, the entity and AudioManager show after each step. The world entered
 * at the start is left again in Dispose, so no scene carries over into the next test.
 */
using NetCmd;
using Xunit;

namespace Game.Tests
{
    /// <summary>世界表现（任务 77、80）：对象出现/消失的消息经 CharModule 到 CharManager，实体按对象 id 建立、放在服务器给的位置（高度贴着场景的地面）、按 MonsterDB 的行命名；
    /// 服务器让它跑，跑时放它模型的跑步声（SoundMonsterDB，循环的 3D 音效）；消失时移除，声音停下（模型与声音是美术资源，这里没有）。</summary>
    public class WorldTests : System.IDisposable
    {
        /// <summary>
        /// xUnit disposes the class after each test, even a failing one, so World.Leave always
        /// runs.
        /// </summary>
        public void Dispose() => World.Leave();

        [Fact]
        public void MonsterAppearsAtItsPositionAndDisappears()
        {
            World.Enter(); // 主城的场景（空场景的占位地面在高 0.1 处）
            GameHarness.Clean(() =>
            {
                var appear = new ObjAppear { ObjID = 501, ObjType = (int)ObjType.Monster, X = 100000, Y = 200000, H = 5000 };
                appear.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_MonsterIdx, IntValue = 1203 });
                appear.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Appr, IntValue = 3001 }); // 服务器按 MonsterDB 的外观给
                GameHarness.Push(ServerCmdDef.OBJ_APPEAR, appear);

                Entity monster = CharManager.Instance.GetAgentByObjId(501);
                Assert.NotNull(monster);
                // Scaling by (1,0,1) zeroes the height so only the ground plane is compared:
                // 100000 and 200000 ten-thousandths give 10 and 20.
                Assert.Equal(new UnityEngine.Vector3(10f, 0f, 20f), UnityEngine.Vector3.Scale(monster.GetPos(), new UnityEngine.Vector3(1f, 0f, 1f))); // 万分之一米
                Assert.Equal(SceneObjects.GroundHeight, monster.GetPos().y, 3); // 服务器的高 0.5 落到它下面的地面
                Assert.Equal("骷髅兵", monster.GetComponent<ComMonster>().GetName());

                // The run message is sent only once initialization has finished, waiting at most
                // 300 frames.
                Assert.True(GameHarness.RunFramesUntil(() => monster.isInitFinish, 300));
                GameHarness.Push(ServerCmdDef.OBJ_MOVE, new ObjMove { ObjID = 501, MoveType = (int)EnumMoveType.RUN, NewX = 150000, NewY = 200000 });
                // Searches AudioManager's children by path and loop flag on every call, so it
                // returns null once the effect is gone.
                AudioEffect Run() => System.Array.Find(AudioManager.Instance.GetComponentsInChildren<AudioEffect>(), a => a.IsSamePath("Audio/monster/m3001_run.wav") && a.GetIsLoop());
                Assert.True(GameHarness.RunFramesUntil(() => Run() != null, 30)); // 跑动中

                GameHarness.Push(ServerCmdDef.OBJ_DISAPPEAR, new ObjDisappear { ObjID = 501 });
                // Both checks follow the push with no frames run in between, so removal and
                // silencing must happen at once.
                Assert.Null(CharManager.Instance.GetAgentByObjId(501));
                Assert.Null(Run());
            });
        }
    }
}
