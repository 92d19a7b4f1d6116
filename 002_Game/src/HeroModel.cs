/*
 * Keeps the local hero's property data and server id in one singleton and exposes typed getters
 * over them. InitHeroData builds the property data and, when the game was opened from the box, may
 * send a daily request; Clear drops both the data and the server id. Nearly every getter goes
 * through GetIntProp, GetStringProp or GetBytesValue, which return 0, an empty string or an empty
 * byte array while no hero data is set, so callers get defaults instead of errors before
 * InitHeroData or after Clear. Some byte properties are decoded as protobuf messages afresh on
 * each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Google.Protobuf;
using NetCmd;

public class HeroModel:Singleton<HeroModel>
{
    //主角实体数据
    private PlayerPropertyData _heroData = null;
    //主角的服务器Id
    private int  _serverId = 0;

    public PlayerPropertyData heroData
    {
        get
        {
            return this._heroData;
        }
    }


    //获取主角服务器ID
    public int  ServerId
    {
        get { return _serverId; }
    }

	//死亡时间
	public double reliveTime = double.MinValue;
    //初始化角色数据
    public void InitHeroData(object data, uint objId)
    {
        Logger.LogDebug(string.Format("初始化主角数据 objId:{0}", objId));
        // Each call replaces any earlier hero data; the server id is left as it was.
        this._heroData = new PlayerPropertyData(data, objId);
        //如果是盒子打开的，需要判断每日第一次进
        if (Singleton<SDKManagerEx>.Instance.IsOpenFromBox())
        {
            var data_box = GetGameBoxWeekData();
            if (data_box != null)
            {
				//首杀
				int dailyTime = Singleton<TimeManager>.Instance.GerServerTodayResetTime();
                // Sends the request only when the stored daily first-run time is earlier than
                // today's server reset time, so later logins on the same day send nothing.
                if (data_box.DailyFirstRunTime < (ulong)dailyTime)
                {
                    Singleton<GameModule>.Instance.SendGameBoxGetOpt(0, 0);
                }
            }
        }
    }

    //从数据中心获取主角ObjId
    public uint GetHeroObjId()
    {
        if (_heroData != null)
        {
            return _heroData.ObjId;
        }
        return 0;
    }

    public string GetPlayerId()
    {
        if (_heroData != null)
        {
            return _heroData.GetPlayerId();
        }
        // The id is returned as a string, so the no-hero default is "0" rather than a number.
        return "0";
    }

    public string GetHeroName()
    {
        if (_heroData != null)
        {

            return _heroData.GetName();
        }
        return "";
    }

    public long GetIntProp(PropCode propCode)
    {
        if (_heroData != null)
        {
            // All integer getters below pass through here, so each one yields 0 while no hero data
            // is set.
            return _heroData.GetIntValue(propCode, false);
        }
        return 0;
    }

    public string GetStringProp(PropCode propCode)
    {
        if (_heroData != null)
        {
            return _heroData.GetStrValue(propCode);
        }
        return string.Empty;
    }

	public byte[] GetBytesValue(PropCode propCode)
    {
		if (_heroData != null)
		{
			return _heroData.GetBytesValue(propCode);
		}

		return new byte[0];
	}

    public int GetLevel()
    {
        return (int)GetIntProp(PropCode.Attr_Level);
    }
	//获取首次领取祝福奖励的值
	public int GetBlessValueAlreadyGet(int blessId=1)
    {
        string blessInfo = GetStringProp(PropCode.Attr_IsGetShouHu);
        if (string.IsNullOrEmpty(blessInfo))
            return 0;
        // This is a substring test, so a stored "12" counts as taken for blessId 1 and for blessId
        // 2.
        if (blessInfo.Contains(blessId.ToString()))
            return 1;
        else
            return 0;
    }

    public EnumJob GetJob(bool isOri=true)
    {
        if (isOri)
        {
            return (EnumJob)GetIntProp(PropCode.Attr_Job);
        }
        else
        {
            // With isOri false, a transformed hero whose stored job is 2 reports ChangeToDragon;
            // every other case returns the stored job unchanged.
            if (GetTransformation() != 0 && (int)GetIntProp(PropCode.Attr_Job) == 2)//玩家转之后
            {
                return EnumJob.ChangeToDragon;
            }
            else
            {
                return (EnumJob)GetIntProp(PropCode.Attr_Job);
            }
        }
    }

    public int GetCurExp()
    {
        return (int)GetIntProp(PropCode.Attr_CurExp);
    }

	//装备战力
	public int GetCombat()
	{
		return (int)GetIntProp(PropCode.Attr_FixCombat);
	}

	//升级经验
	public int GetMaxExp()
    {
        return (int)GetIntProp(PropCode.Attr_ExpMax);
    }
    public int GetEnergy()
    {
        return (int)GetIntProp(PropCode.Attr_Energy);
    }


    public EnumSex GetSex()
    {
        return (EnumSex)GetIntProp(PropCode.Attr_Sex);
    }

    //0 未变身 1风龙 2火龙
    public int GetTransformation()
    {
        return (int)GetIntProp(PropCode.Attr_Transformation);
    }


	// 角色清理
	public void Clear()
	{
		if (_heroData != null)
		{
            Logger.LogDebug(string.Format("清除主角数据 objId:{0}", _heroData.ObjId));
            _heroData = null;
		}
        // The server id is reset as well, so SetServerId must be called again after Clear.
        this._serverId = 0;
	}
	public override void Dispose()
	{
	}

	//获取战盟技能列表
	public string GetGuildSkills()
	{
		return GetStringProp(PropCode.Attr_GuildSkills);
	}


    //是否在惩罚状态
    public bool GetInPunish()
    {
        var color = (int)GetIntProp( PropCode.Attr_NameColor );
        // Only the name colors 56 and 151 count as punished; any other value returns false.
        return color == 56 || color == 151;
    }

    //玩家当前性别、职业的展示etc
    public CharacterCreationMeta GetCharacterCreation()
    {
        // Uses the default original job, so a transformed hero still maps to its base creation
        // entry.
        int id = CharacterCreationDao.ConvertId( (int)GetSex(), (int)GetJob() );
        return Singleton<DaoManager>.Instance.Query( DBName.CharacterCreationDB, id, true ) as CharacterCreationMeta;
    }

    //职业资源名称
    public string GetConsumeName()
    {
        var jobConsume = GetCharacterCreation().JobConsume;
        // The key is built from the consume code's integer value, for example "PropCodeName_5" for
        // code 5.
        return LanguageManager.Get( $"PropCodeName_{(int)jobConsume}" );
    }

    //门派点数
    public int GetFactionPoint(SkillFactionType faction)
    {
        // Any faction other than One reads the second faction attribute.
        if (faction == SkillFactionType.One)
        {
            return (int)GetIntProp( PropCode.Attr_Faction1 );
        }
        return (int)GetIntProp( PropCode.Attr_Faction2 );
    }

    public float GetAddSkillDistance()
    {
        //里面存的是万分比，需要转成小数
        return GetIntProp( PropCode.Attr_AddSkillDistance ) * 0.0001f;
    }


    //玩家是否死亡
    public bool GetIsDie()
    {
        return GetIntProp( PropCode.Attr_Status ) == 1;
    }

    //能学习/转换的技能点
    public int GetSkillPoint()
    {
        return (int)GetIntProp( PropCode.Attr_SkillPoint );
    }


    //获取云盘CDK码信息
    public Dictionary<int,string> GetCloudCDKInfo()
    {
        var cloudCDKInfo = GetStringProp(PropCode.Attr_CDKInfo);
        // Passes "|" and ":" as the two separators to the string-to-dictionary conversion.
        return Singleton<ToolManager>.Instance.ConverStringToDicStr(cloudCDKInfo, "|", ":");
    }
    //设置主角的serverId
    public void SetServerId(int serverId)
    {
        this._serverId = serverId;
    }

	//是否还在获得坐骑
	public bool IsGetFlying()
    {
        return GetIntProp(PropCode.Attr_FlyStatus) == 1;
	}

    //是否有战斗坐骑
	public bool IsBattleFlying()
	{
		return GetIntProp(PropCode.Attr_Liftoff) != 0;
	}

	//是否有骑乘坐骑
	public bool IsRideFlying()
	{
		return GetIntProp(PropCode.Attr_RideFlyStatus) == 1;
	}

	//是否在骑乘
	public bool IsRide()
    {
        return GetIntProp(PropCode.Attr_Appr) != 0;
    }

	//是否在御灵状态
	public bool IsObMod()
	{
		return GetIntProp(PropCode.Attr_Observe) != 0;
	}

	public void GetFlyBattleTime(out float lastTime, out float maxTime, out float flyPercent)
    {
        // LiftTime is in milliseconds; the 0.1 second floor keeps the percentage division below
        // from dividing by zero.
        maxTime = MathF.Max(0.1f, GetIntProp(PropCode.Attr_LiftTime) * 0.001f);
        // Liftoff is read as a millisecond end time, so the remaining seconds are it minus the
        // server time, capped at maxTime and floored at 0; with LiftTime 60000 and Liftoff 30
        // seconds ahead, this gives 30 of 60 seconds and 50 percent.
        lastTime = MathF.Min(maxTime, (float)(GetIntProp(PropCode.Attr_Liftoff) * 0.001 - Singleton<TimeManager>.Instance.ServerTimeSecDouble));
        lastTime = MathF.Max(0, lastTime);
        flyPercent = lastTime / maxTime * 100;
	}

    //获取战时连携的列表
    public byte[] GetPetSkillCombo()
    {
        return GetBytesValue(PropCode.Attr_PetSkillCombo);
    }

    //惩罚持续时间
    public double GetPenaltyTime()
    {
        // The stored milliseconds are turned into seconds, so 5000 becomes 5.
        return GetIntProp(PropCode.Attr_MonsterInvadeReliveCd) * 0.001f;
    }

	public double GetPetComboCd()
	{
		double comboCd = 0;

		OnePetSkillCombo destCombo = Singleton<PetModel>.Instance.GetNowPetSkillCombo();

		if (destCombo != null)
		{
			//只有存在除辅助以外上阵的宠物才会应用连携CD
			foreach(var pair in destCombo.slotMap)
			{
				if(pair.Value.pet != null && pair.Key != 1)
				{
					// Returned as stored, with no unit conversion, unlike GetPenaltyTime.
					comboCd = GetIntProp(PropCode.Attr_PetSkillComboCD);
					break;
				}
			}
		}

		return comboCd;
	}

    public int GameBoxFirstReward()
    {
        return (int)GetIntProp(PropCode.Attr_GameBoxFirstReward);
    }
    public int GameBoxDailyReward()
    {
        return (int)GetIntProp(PropCode.Attr_GameBoxDailyReward);
    }
    public GameBoxWeekData GetGameBoxWeekData()
    {
        byte[] data= GetBytesValue(PropCode.Attr_GameBoxWeekData);
		GameBoxWeekData gameBoxWeekData = null;
		try
		{
			// An empty byte array, as returned when no hero data is set, parses into a default
			// message.
			gameBoxWeekData = GameBoxWeekData.Parser.ParseFrom(data);
			Logger.LogDebug("收到属性协议(Attr_GameBoxWeekData):" + HallConnector.ConvertJsonString(gameBoxWeekData.ToString()));
		}
		catch (Exception)
		{
			// A parse failure yields a fresh default instance, so this method does not return
			// null.
			gameBoxWeekData = new GameBoxWeekData();
			Logger.LogDebug("收到属性协议(Attr_GameBoxWeekData) 但解析错误，生成初始化信息");
		}		
		return gameBoxWeekData;
    }
	public int GetTrajectoryCDTime(int routeId)
	{
		byte[] data = GetBytesValue(PropCode.Attr_WingFlyRouteCD);
		UINTMAP map = new UINTMAP();
		CodedInputStream input = new CodedInputStream(data);
		// Unlike GetGameBoxWeekData, decoding errors are not caught here and reach the caller.
		map.MergeFrom(input);
		uint cd;
		// A missing route leaves cd at 0, so unknown routes report no cooldown.
		map.UintMap.TryGetValue((uint)routeId, out cd);
		return (int)cd;
	}

	public Dictionary<int, int> GetTrajectoryCDTimeMap()
	{
		byte[] data = GetBytesValue(PropCode.Attr_WingFlyRouteCD);
		UINTMAP map = new UINTMAP();
		CodedInputStream input = new CodedInputStream(data);
		map.MergeFrom(input);
		// Keys and values are cast from uint to int, so values above int.MaxValue turn negative.
		return map.UintMap.ToDictionary(pair => (int)pair.Key, pair => (int)(pair.Value));
	}
}
