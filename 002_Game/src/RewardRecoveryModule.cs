/*
 * Connects the reward-retrieval screen to the hall server. Init subscribes handlers for the list
 * reply and the operation reply, and SendRewardRetrievalOpt sends one operation. Successful
 * replies are forwarded to RewardRecoveryModel.
 */
using System.Collections.Generic;
using Google.Protobuf;

public class RewardRecoveryModule : Singleton<RewardRecoveryModule>
{
	public override void Init()
	{
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_REWARD_RETRIEVAL_LIST, OnRewardRetrievalList);
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_REWARD_RETRIEVAL_OPT, OnRewardRetrievalOpt);
	}

	public void SendRewardRetrievalOpt(List<int> ids, RewardRecoveryOptType optType)
	{
	}

	public void SendRewardRetrievalOpt(int id, RewardRecoveryOptType optType)
	{
		NetCmd.RewardRetrievalOpt rewardRetrievalOpt = new NetCmd.RewardRetrievalOpt();
		rewardRetrievalOpt.Id = id;
		// The enum is sent as its underlying int, so Type carries the numeric value of optType.
		rewardRetrievalOpt.Type = (int)optType;
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_REWARD_RETRIEVAL_OPT, rewardRetrievalOpt);
	}

	public void OnRewardRetrievalOpt(IMessage message)
	{
		NetCmd.RewardRetrievalOpt rewardRetrievalOpt = message as NetCmd.RewardRetrievalOpt;
		if (rewardRetrievalOpt != null)
		{
			// A non-zero RetCode goes to the generic error display and leaves the model untouched;
			// only zero updates it.
			if (rewardRetrievalOpt.RetCode != 0)
			{
				Singleton<ToolManager>.Instance.ShowGeneralErrorCode(rewardRetrievalOpt.RetCode);
			}
			else
			{
				Singleton<RewardRecoveryModel>.Instance.OnRewardRetrievalOpt(rewardRetrievalOpt);
			}
		}
	}

	public void OnRewardRetrievalList(IMessage message)
	{
		NetCmd.RewardRetrievalList retrievalList = message as NetCmd.RewardRetrievalList;
		Singleton<RewardRecoveryModel>.Instance.OnRewardRetrievalList(retrievalList);
	}

	public override void Dispose()
	{
	}
}
