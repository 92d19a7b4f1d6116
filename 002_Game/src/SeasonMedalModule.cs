/*
 * Network and event glue for season achievements and the medal-decoration talent tree. Init
 * registers six server reply handlers, two property listeners and a role-info event listener.
 * Achievement requests all use the AchievementOpt message, with an OptType selecting the
 * operation. Talent requests use their own MedalDecorate messages, and data replies are handed to
 * SeasonMedalModel. Non-zero reply codes are shown as tips keyed by the code.
 */
using Google.Protobuf;

public class SeasonMedalModule : Singleton<SeasonMedalModule>
{
	public override void Dispose()
	{
	}

	public override void Init()
	{
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_ACHIEVEMENT_ALL_DATA, OnAllAchievementData);
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_ACHIEVEMENT_TASK_DATA, OnAchievementTaskData);
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_ACHIEVEMENT_OPT, OnAchievementOpt);
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_TALENT_GET_BUFF, OnGetBuff);
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_TALENT_LEARN, OnLearnSkillPoint);
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_TALENT_RESET_SKILL, OnResetSkill);
		// Changes to property 1549 and the GET_ROLE_INFO event both trigger the same
		// OnMedalDecorateData reload; property 1543 refreshes red types 117 and 116.
		Singleton<PropertyObserverManager>.Instance.AddMineListener(1549, OnMedalDecorateData);
		Singleton<PropertyObserverManager>.Instance.AddMineListener(1543, OnSeasonAchievementPoint);
		Singleton<EventCenter>.Instance.AddListener(EventEnum.GET_ROLE_INFO, OnGetRoleInfo);
	}

	private void OnAchievementOpt(IMessage message)
	{
		NetCmd.AchievementOpt achievementOpt = message as NetCmd.AchievementOpt;
		// Only failures are handled here, and a zero RetCode does nothing. For example, RetCode 3
		// shows "SeasonMedal_Err_3".
		if (achievementOpt.RetCode != 0)
		{
			Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("SeasonMedal_Err_" + achievementOpt.RetCode);
		}
	}

	private void OnAllAchievementData(IMessage message)
	{
		NetCmd.AllAchievementData mdata = message as NetCmd.AllAchievementData;
		Singleton<SeasonMedalModel>.Instance.OnAllAchievementData(mdata);
	}

	private void OnAchievementTaskData(IMessage message)
	{
		NetCmd.AchievementData data = message as NetCmd.AchievementData;
		Singleton<SeasonMedalModel>.Instance.OnAchievementTaskData(data);
	}

	public void SendGetTaskReward(uint taskId)
	{
		NetCmd.AchievementOpt achievementOpt = new NetCmd.AchievementOpt();
		// OptType 2 carries one task id with the current season from SeasonModel. The all-tasks
		// variant uses 3 with no task id, and the data fetch uses 1 with a caller-supplied season.
		achievementOpt.OptType = 2;
		achievementOpt.SeasonId = (uint)Singleton<SeasonModel>.Instance.GetCurSeason();
		achievementOpt.TaskId = taskId;
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_ACHIEVEMENT_OPT, achievementOpt);
	}

	public void SendGetAllTaskReward()
	{
		NetCmd.AchievementOpt achievementOpt = new NetCmd.AchievementOpt();
		achievementOpt.OptType = 3u;
		achievementOpt.SeasonId = (uint)Singleton<SeasonModel>.Instance.GetCurSeason();
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_ACHIEVEMENT_OPT, achievementOpt);
	}

	public void SendGetAchievementData(uint seasonId)
	{
		NetCmd.AchievementOpt achievementOpt = new NetCmd.AchievementOpt();
		// Unlike the reward requests, the season here comes from the caller, so data for a season
		// other than the current one can be requested.
		achievementOpt.OptType = 1u;
		achievementOpt.SeasonId = seasonId;
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_ACHIEVEMENT_OPT, achievementOpt);
	}

	public void SendLearnSkillPoint(uint skillId)
	{
		NetCmd.MedalDecorateLearnSkill mdLearnSkill = new NetCmd.MedalDecorateLearnSkill();
		mdLearnSkill.SkillPointID = skillId;
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_TALENT_LEARN, mdLearnSkill);
	}

	public void SendGetBuff()
	{
		NetCmd.MedalDecorateGetBuff mdgetBuff = new NetCmd.MedalDecorateGetBuff();
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_TALENT_GET_BUFF, mdgetBuff);
	}

	private void OnGetBuff(IMessage message)
	{
		NetCmd.MedalDecorateGetBuff medalDecorateGetBuff = message as NetCmd.MedalDecorateGetBuff;
		if (medalDecorateGetBuff.RetCode != 0)
		{
			// OnGetBuff and OnLearnSkillPoint share the "E_MedalDecorateError_" key prefix.
			Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("E_MedalDecorateError_" + medalDecorateGetBuff.RetCode);
		}
	}

	private void OnLearnSkillPoint(IMessage message)
	{
		NetCmd.MedalDecorateLearnSkill medalDecorateLearnSkill = message as NetCmd.MedalDecorateLearnSkill;
		if (medalDecorateLearnSkill.RetCode != 0)
		{
			Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("E_MedalDecorateError_" + medalDecorateLearnSkill.RetCode);
		}
		else
		{
			// The model learns the skill point only after a zero RetCode, using the id echoed in
			// the reply rather than the one sent.
			Singleton<SeasonMedalModel>.Instance.OnLearnSkillPoint(medalDecorateLearnSkill.SkillPointID);
		}
	}

	private void OnMedalDecorateData(PropertyData.Property property)
	{
		Singleton<SeasonMedalModel>.Instance.OnMedalDecorateData();
	}

	private void OnSeasonAchievementPoint(PropertyData.Property property)
	{
		// The property value is not read; any change just asks for both red-point types to be
		// re-evaluated, 117 first.
		Singleton<RedManager>.Instance.UpdateRedType(117);
		Singleton<RedManager>.Instance.UpdateRedType(116);
	}

	private void OnGetRoleInfo(object obj)
	{
		Singleton<SeasonMedalModel>.Instance.OnMedalDecorateData();
	}

	public void SendResetSkill()
	{
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_TALENT_RESET_SKILL, null);
	}

	private void OnResetSkill(IMessage message)
	{
		NetCmd.MedalDecorateResetSkill medalDecorateResetSkill = message as NetCmd.MedalDecorateResetSkill;
		// Only a zero RetCode has a visible effect: the "SeasonMedal_27" tip, followed by the
		// OnTalentResetSuccess broadcast.
		if (medalDecorateResetSkill.RetCode == 0)
		{
			Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("SeasonMedal_27");
			MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnTalentResetSuccess);
		}
	}
}
