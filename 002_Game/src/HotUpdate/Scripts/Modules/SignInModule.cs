/*
 * Tracks which level gifts the server reports and shows the results of level reward claims.
 * OnReceivedLevelRewardList appends each level from the server's gift list to _giftLevel.
 * JudgeLevelReward and JudgeLevelRewardStatus read that list together with the hero's level.
 * OnReceiveLevelReward turns the claim return code into a tip and, on success, broadcasts a
 * refresh of the level reward view. Init registers both handlers and Dispose removes them.
 */
using System.Collections.Generic;
using Google.Protobuf;
using NetCmd;
using Newtonsoft.Json;

namespace HotUpdate.Scripts.Modules
{
    public class SignInModule : Singleton<SignInModule>
    {
        public override void Init()
        {
            HallConnector.Instance.AddProtoListener(ServerCmdDef.S_LEVEL_GIFT_INFO, OnReceivedLevelRewardList);
            HallConnector.Instance.AddProtoListener(ServerCmdDef.S_LEVEL_GIFT_ACK, OnReceiveLevelReward);
        }

        /// <summary>
        /// Linear search of _giftLevel; it returns false while the list is empty, as it is before
        /// any gift list has arrived.
        /// </summary>
        public bool JudgeLevelReward(int level)
        {
            for (int i = 0; i < _giftLevel.Count; i++)
            {
                if (level == _giftLevel[i])
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns 1 when the hero is below the given level, 2 when the level is in _giftLevel, and
        /// 0 otherwise. The hero-level check comes first, so a listed level above the hero's level
        /// still gives 1. Example: with hero level 10 and list {5}, level 20 gives 1, level 5 gives
        /// 2 and level 8 gives 0.
        /// </summary>
        public int JudgeLevelRewardStatus(int level)
        {
            if (Singleton<HeroModel>.Instance.GetLevel() < level)
            {
                return 1;
            } 
            else if (JudgeLevelReward(level))
            {
                return 2;
            }
            return 0;
        }

        // 接收等级奖励
        private void OnReceivedLevelRewardList(IMessage msg)
        {
            NetCmd.LevelGiftInfo response = msg as NetCmd.LevelGiftInfo;
            if (response != null)
            {
                for (int i = 0; i < response.Levelgiftlist.Count; i++)
                {
                    NetCmd.LevelGifts _level = response.Levelgiftlist[i];
                    // The list is never cleared here, so a second gift-list message appends its
                    // levels after the earlier ones and keeps duplicates.
                    _giftLevel.Add(_level.Level);
                }
            }
        }

        private void OnReceiveLevelReward(IMessage msg)
        {
            NetCmd.LevelGifts response = msg as NetCmd.LevelGifts;
            if (response != null)
            {
                switch (response.Ret)
                {
                    // Only code 0 refreshes the view; codes outside 0 to 3 show nothing.
                    case 0:
                        Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("LevelReward_1");
                        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.REFRESH_LEVELREWARDVIEW);
                        break;
                    case 1:
                        Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Carnival_Error_3");
                        break;
                    case 2:
                        Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("LevelReward_2");
                        break;
                    case 3:
                        Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("LevelReward_3");
                        break;
                    default:
                        break;
                }
            }
        }

        public override void Dispose()
        {
            MonoSingleton<HallConnector>.Instance.RemoveProtoListener(ServerCmdDef.S_LEVEL_GIFT_INFO, OnReceivedLevelRewardList);
            MonoSingleton<HallConnector>.Instance.RemoveProtoListener(ServerCmdDef.S_LEVEL_GIFT_ACK, OnReceiveLevelReward);
        }

        /// <summary>
        /// Levels reported by the server's gift list, read by JudgeLevelReward.
        /// </summary>
        private List<int> _giftLevel = new List<int>();
    }
}
