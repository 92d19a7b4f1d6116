using NetCmd;
using Xunit;

namespace Game.Tests
{
    /// <summary>好友（任务 40）：好友申请进申请列表，拉黑把人移出申请列表并记进黑名单，删除黑名单放出来，经 FriendModule 进 FriendModel。</summary>
    public class FriendTests
    {
        private static AddRelation Add(FriendRelationType type, string name)
        {
            var msg = new AddRelation { RelationType = (int)type };
            msg.RelationList.Add(new RelationData { PlayerName = name, PlayerID = 42 });
            return msg;
        }

        [Fact]
        public void ApplyBlackAndUnblack()
        {
            GameHarness.EnterGame();
            GameHarness.Hero(9001, (PropCode.Attr_PlayerID, "9001"), (PropCode.Attr_DisplayName, "me"));
            Singleton<FriendModule>.Instance.Startup();
            var friends = Singleton<FriendModel>.Instance;

            GameHarness.Push(ServerCmdDef.S_ADD_RELATION, Add(FriendRelationType.ApplyList, "amy"));
            Assert.Contains(friends.GetApplyList(), r => r.PlayerName == "amy");

            GameHarness.Push(ServerCmdDef.S_ADD_RELATION, Add(FriendRelationType.Black, "amy"));
            Assert.DoesNotContain(friends.GetApplyList(), r => r.PlayerName == "amy");
            Assert.True(friends.IsBlack("42"));

            var del = new DelRelation { RelationType = (int)FriendRelationType.Black };
            del.RelationList.Add(new RelationData { PlayerName = "amy", PlayerID = 42 });
            GameHarness.Push(ServerCmdDef.S_DELETE_RELATION, del);
            Assert.False(friends.IsBlack("42"));
        }
    }
}
