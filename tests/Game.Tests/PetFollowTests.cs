/*
 * Spawns a fighting pet owned by the hero with OBJ_APPEAR, then pushes a server move and runs
 * frames until the pet's entity reaches the target.
 */
using NetCmd;
using Proto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>宠物跟随（任务 31）：出战宠物在主角身边出现（OBJ_APPEAR，主人是主角），建出宠物实体、载入模型；服务器发来它跟着主角的移动，宠物跑到那里（跟随由服务器算，客户端照它的移动走）。</summary>
    public class PetFollowTests
    {
        [Fact]
        public void FightingPetAppearsAndFollowsTheHero()
        {
            BagTests.HeroEnters();
            var appear = new ObjAppear { ObjID = 901, ObjType = (int)ObjType.Pet, X = 10000, Y = 10000 };
            appear.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Pet_Idx, IntValue = 101 });
            appear.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Appr, IntValue = 3101 }); // 服务器按 PetDB 的外观给
            appear.Objprops.Add(new PerProperty { ProperCode = 11, IntValue = World.HeroId }); // 主人
            GameHarness.Push(ServerCmdDef.OBJ_APPEAR, appear);
            Entity pet = CharManager.Instance.GetAgentByObjId(901);
            Assert.NotNull(pet);
            Assert.Equal("小狼", pet.GetComponent<ComPet>().GetName());
            // Waits up to 300 frames for the model to finish loading before the move is pushed.
            Assert.True(GameHarness.RunFramesUntil(() => pet.isInitFinish, 300));

            // 服务器让宠物跟着主角跑到（5 米, 3 米）
            GameHarness.Push(ServerCmdDef.OBJ_MOVE, new ObjMove { ObjID = 901, MoveType = (int)EnumMoveType.RUN, NewX = 50000, NewY = 30000 });
            // y comes from the pet itself, so only ground position counts, within 0.1 over up to
            // 600 frames.
            Assert.True(GameHarness.RunFramesUntil(() => Vector3.Distance(pet.GetPos(), new Vector3(5f, pet.GetPos().y, 3f)) < 0.1f, 600));

            World.Leave();
        }
    }
}
