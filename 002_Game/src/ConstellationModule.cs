/*
 * Keeps the player's constellation star levels from the hall server and derives upgrade checks,
 * tier buffs and attribute totals from the ConstellationStar, ConstellationStarLevel and
 * ConstellationStarExtra tables. Server messages fill or change the ConstellationList map, keyed
 * by constellation type and then by star index, and every query reads that map next to the table
 * data. Outgoing requests for star upgrades and call-out or call-back go through HallConnector.
 * After a snapshot or a successful upgrade, red-point type 42 is refreshed; that refresh runs
 * UpdateRed, which scans every star through JudgeStarCanUp.
 */
using Google.Protobuf;
using NetCmd;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConstellationModule : Singleton<ConstellationModule>
{
	/// <summary>
	/// Every ConstellationStar row, loaded lazily by GetConstellationMeta; it holds one row per
	/// star, so a constellation id repeats.
	/// </summary>
	private List<IMeta> constellationMeta = new();
	/// <summary>
	/// Server star state: constellation type to star index to info. It only holds stars whose level
	/// is above zero, unless SetStarLevel adds one.
	/// </summary>
	private Dictionary<int, Dictionary<int, ConStarInfo>> ConstellationList = new();
	/// <summary>
	/// Per-constellation maximum star level, filled on first request by GetMaxStarLevel and never
	/// cleared.
	/// </summary>
	private Dictionary<int, int> levelCache = new();

    public override void Dispose()
    {
    }

    public override void Init()
    {
		// Both handlers must be registered before the server pushes data, or the first snapshot
		// and the upgrade replies are lost.
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_CONSTELLATION_UP_STAR_ACK, OnStarUp);
		MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_CONSTELLATION_INFO_UPDATE, OnConstellationList);
		// Red type 42 is lit when UpdateRed returns true; the next two calls register the
		// hero-level and item-id triggers that re-evaluate it.
		Singleton<RedManager>.Instance.AddRedPointFun(42, UpdateRed, EnumFunctionId.Constell);
		Singleton<RedManager>.Instance.AddRedTypeUpdateLevels(42, new HashSet<int> { 10, 20 });
		Singleton<RedManager>.Instance.AddRedTypeUpdateItemIds(42, new HashSet<int> { 1001 });
	}

	/// <summary>
	/// Lit when any star can be upgraded now, or when no constellation is out and at least one is
	/// open.
	/// </summary>
	private bool UpdateRed()
	{
		bool haveStarCanUp = JudgeHaveStarCanUp();
		bool haveConstellationOut = JudgeHaveConstellationOut();
		return haveStarCanUp || haveConstellationOut;
	}

    /// <summary>
    /// Sends ConState 1 to call the constellation out and 2 to call it back; the new state comes
    /// back through the hero property read by GetCurConstellationID.
    /// </summary>
    public void SendConstellationFollow(int constellationId, bool isFollow)
    {
		ConstellationCallInOrBack constellationCallInOrBack = new ConstellationCallInOrBack();
		constellationCallInOrBack.ConType = (uint)constellationId;
		if (isFollow)
        {
			constellationCallInOrBack.ConState = 1;
        }
        else
        {
			constellationCallInOrBack.ConState = 2;
		}
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_CALLOUT_ORBACK_CONSTELLATION_STAR, constellationCallInOrBack);
	}

    /// <summary>
    /// Replaces all star state with the server snapshot; the map is cleared first, so stars missing
    /// from the message count as level 0.
    /// </summary>
    private void OnConstellationList(IMessage message)
	{
		ConstellationStarUpdate resultMessage = (ConstellationStarUpdate)message;
		ConstellationList.Clear();
        if (resultMessage.List.Count > 0)
        {
            for (int i = 0; i < resultMessage.List.Count; i++)
            {
                // Stars at level 0 are skipped, so a star's presence in the map means it has at
                // least level 1; JudgeConstellationIsOpen relies on that.
                if (resultMessage.List[i].Level > 0)
                {
                    int key = (int)resultMessage.List[i].ConstellationType;
                    int starIndex = (int)resultMessage.List[i].StarIndex;
					if (!ConstellationList.ContainsKey(key))
					{
						ConstellationList.Add(key, new Dictionary<int, ConStarInfo>());
					}
					Dictionary<int, ConStarInfo> stars = ConstellationList[key];
					// A repeated type and index in one message overwrites the earlier entry, so
					// the last one wins.
					if (!stars.ContainsKey(starIndex))
					{
						stars.Add(starIndex, resultMessage.List[i]);
					}
					else
					{
						stars[starIndex] = resultMessage.List[i];
					}
				}
            }
            // The red point is only refreshed when the snapshot is non-empty; an empty message
            // clears the map but leaves the red state as it was.
            Singleton<RedManager>.Instance.UpdateRedType(42);
        }
    }

	public void SendStarUp(int constellationId, int starId)
    {
		UpConstellationStar upConstellationStar = new UpConstellationStar();
		upConstellationStar.ConstellationType = (uint)constellationId;
		upConstellationStar.StarIndex = (uint)starId;
		MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_UP_CONSTELLATION_STAR, upConstellationStar);
	}

    /// <summary>
    /// On success, the level is raised locally by one from the cached value instead of being read
    /// from the reply, so the cache stays correct only if each successful ack matches exactly one
    /// upgrade.
    /// </summary>
    private void OnStarUp(IMessage message)
    {
		UpConstellationStarAck resultMessage = (UpConstellationStarAck)message;
        if (resultMessage.Ret == 0)
        {
			int constellationId = (int)resultMessage.ConstellationType;
			int starId = (int)resultMessage.StarIndex;
			int curStarLevel = GetStarLevel(constellationId, starId);
			int newStarLevel = curStarLevel + 1;
			SetStarLevel(constellationId, starId, newStarLevel);
			Singleton<RedManager>.Instance.UpdateRedType(42);
			MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.UPDATE_STAR_UP);
		}
		// The tip is shown for success and failure alike, using the text key built from the result
		// code, e.g. "ConstellationProto_0".
		Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("ConstellationProto_" + resultMessage.Ret));
    }

    /// <summary>
    /// Queries the table only while the cached list is empty, so an empty table is queried again on
    /// every call.
    /// </summary>
    public List<IMeta> GetConstellationMeta()
    {
        if (constellationMeta.Count == 0)
        {
            constellationMeta = Singleton<DaoManager>.Instance.QueryAll(DBName.ConstellationStarDB);
		}
		return constellationMeta;
    }

    /// <summary>
    /// A star can be upgraded only when the hero level reaches OpenLevel, the summed level of
    /// non-precious stars reaches OpenNLevel, the star is below its cap for the current extra tier,
    /// and every cost item is held. starId is 1-based and indexes this constellation's rows
    /// directly.
    /// </summary>
    public bool JudgeStarCanUp(int constellationId, int starId)
    {
		ConstellationStarDao ConstellationStarDao = Singleton<DaoManager>.Instance.GetDao(DBName.ConstellationStarDB) as ConstellationStarDao;
		List<ConstellationStarMeta> allMateData = ConstellationStarDao.GetMetasByConstellationId(constellationId);
		int curStarLevel = GetStarLevel(constellationId, starId);
        int extraLevel = GetConstellationExtraLevel(constellationId);
        ConstellationStarMeta starMeta = allMateData[starId - 1];
        // MaxLevel is "extraLevel:cap" pairs separated by commas; e.g. "5:10,10:20" with extra
        // level 10 gives cap 20.
        string[] maxLevelStr = starMeta.MaxLevel.Split(',');
        int myLevel = Singleton<HeroModel>.Instance.GetLevel();
        int openLevel = starMeta.OpenLevel;
        if (myLevel < openLevel)
        {
            return false;
        }
        int normalTotalStarLevel = GetNormalStarTotalLevel();
        int openNLevel = starMeta.OpenNLevel;
        if (normalTotalStarLevel < openNLevel)
        {
            return false;
        }
        int maxLevel = 0;
        for (int i = 0; i < maxLevelStr.Length; i++)
        {
            string[] maxLevelConsume = maxLevelStr[i].Split(":");
            // If no pair matches the current extra level, maxLevel stays 0 and the check below
            // returns false.
            if (int.Parse(maxLevelConsume[0]) == extraLevel)
            {
                maxLevel = int.Parse(maxLevelConsume[1]);
            }
        }
        if (curStarLevel >= maxLevel)
        {
            return false;
        }
        if (allMateData != null && allMateData[starId - 1] != null)
        {
            // The cost string is "itemId:count" pairs separated by commas; an empty cost (for
            // example when the next level would pass the max star level) means the star cannot be
            // upgraded.
            string upStarConsume = GetStarUpConsume(constellationId, starId);
            if (!string.IsNullOrEmpty(upStarConsume))
            {
                string[] consumeArray = upStarConsume.Split(",");
				foreach (var consumeStr in consumeArray)
                {
                    int itemId = int.Parse(consumeStr.Split(":")[0]);
                    int count = int.Parse(consumeStr.Split(":")[1]);
                    if (!Singleton<ItemModel>.Instance.CheckItemCount(itemId, count, false))
                    {
                        return false;
                    }
                }
                return true;
            }
        }
		return false;
	}

    /// <summary>
    /// Returns true as soon as one star of the constellation passes JudgeStarCanUp.
    /// </summary>
    public bool JudgeStarHaveCanUp(int constellationId)
    {
		ConstellationStarDao constellationStarDao = Singleton<DaoManager>.Instance.GetDao(DBName.ConstellationStarDB) as ConstellationStarDao;
		List<ConstellationStarMeta> allMateData = constellationStarDao.GetMetasByConstellationId(constellationId);
        for (int i = 0; i < allMateData.Count; i++)
        {
            int starId = allMateData[i].StarIndex;
			if (JudgeStarCanUp(constellationId, starId))
            {
				return true;
            }
        }
		return false;
	}

	/// <summary>
	/// Loads the table rows first, then tests every star of every constellation, stopping at the
	/// first one that can be upgraded.
	/// </summary>
	public bool JudgeHaveStarCanUp()
	{
        GetConstellationMeta();
		for (int i = 0; i < constellationMeta.Count; i++)
        {
			ConstellationStarMeta tempData = constellationMeta[i] as ConstellationStarMeta;
			int constellationId = tempData.ConstellationType;
            int starId = tempData.StarIndex;
			if (JudgeStarCanUp(constellationId, starId))
			{
				return true;
			}
        }
		return false;
	}

	/// <summary>
	/// Only reports something when nothing is currently out: a nonzero call-out id makes this false
	/// straight away.
	/// </summary>
	public bool JudgeHaveConstellationOut()
	{
		GetConstellationMeta();
		if (GetCurConstellationID() != 0)
        {
			return false;
        }
		for (int i = 0; i < constellationMeta.Count; i++)
		{
			int constellationId = (constellationMeta[i] as ConstellationStarMeta).ConstellationType;
			if (JudgeConstellationIsOpen(constellationId))
            {
				return true;
            }
		}
		return false;
	}

    /// <summary>
    /// Read from the hero property the server keeps; 0 is treated elsewhere as "none out".
    /// </summary>
    public int GetCurConstellationID()
    {
		return (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_ConstellationCallOutID);
	}

    /// <summary>
    /// Counts the stars stored with a level above zero, not the stars defined in the table.
    /// </summary>
    public int GetConstellationStarCount(int constellationId)
    {
        if (ConstellationList.ContainsKey(constellationId))
        {
            var dic = ConstellationList[constellationId];
            return dic.Count;
        }
        return 0;
    }

	/// <summary>
	/// The constellation level is the lowest star level, starting from the max star level; e.g.
	/// stars at 3, 5, 4, 6, 7 give 3. It is 0 unless all five stars are present.
	/// </summary>
	public int GetConstellationLevel(int constellationId)
	{
		bool isOpen = JudgeConstellationIsOpen(constellationId);
		int maxLevel = GetMaxStarLevel(constellationId);
		if (isOpen && ConstellationList.ContainsKey(constellationId))
		{
			int minLevel = maxLevel;
			var dic = ConstellationList[constellationId];
			for (int i = 0; i < dic.Count; i++)
			{
				// Looks stars up by keys 1 to Count, so it expects star indices to run from 1 with
				// no gaps.
				ConStarInfo starInfo = ConstellationList[constellationId][i + 1];
				if (starInfo.Level < minLevel)
				{
					minLevel = (int)starInfo.Level;
				}
			}
			return minLevel;
		}
		return 0;
	}

	/// <summary>
	/// Returns the BuffText of the first tier, in table order, whose StarLevel is at or below the
	/// constellation level; it returns an empty string when the level is 0 or no tier matches.
	/// </summary>
	public string GetConstellationBuffStr(int constellationId)
	{
		int constellationLevel = GetConstellationLevel(constellationId);
		int maxLevel = GetMaxStarLevel(constellationId);
		if (constellationLevel > 0 && constellationLevel <= maxLevel)
		{
			ConstellationStarExtraDao dao = Singleton<DaoManager>.Instance.GetDao(DBName.ConstellationStarExtraDB) as ConstellationStarExtraDao;
			List<ConstellationStarExtraMeta> metaList = dao.GetMetasByConstellationId(constellationId);
			if (metaList != null)
			{
				for (int i = 0; i < metaList.Count; i++)
				{
					ConstellationStarExtraMeta tier = metaList[i];
					int starLevel = tier.StarLevel;
					if (constellationLevel >= starLevel)
					{
						return tier.BuffText;
					}
				}
			}
		}
		return "";
	}

	public string GetConstellationNextBuffStr(int constellationId)
	{
		int constellationLevel = GetConstellationLevel(constellationId);
		ConstellationStarExtraDao dao = Singleton<DaoManager>.Instance.GetDao(DBName.ConstellationStarExtraDB) as ConstellationStarExtraDao;
		List<ConstellationStarExtraMeta> metaList = dao.GetMetasByConstellationId(constellationId);
		int maxLevel = GetMaxStarLevel(constellationId);
		if (metaList != null)
		{
            // With no level yet, level 1 is assumed and the plain BuffText of the first tier
            // reachable at 1 is shown as the coming buff.
            if (constellationLevel == 0)
            {
				constellationLevel = 1;
				for (int i = 0; i < metaList.Count; i++)
				{
					ConstellationStarExtraMeta tier = metaList[i];
					int starLevel = tier.StarLevel;
					if (constellationLevel >= starLevel)
					{
						return tier.BuffText;
					}
				}
            }
			else if (constellationLevel > 0 && constellationLevel <= maxLevel)
			{
				for (int i = 0; i < metaList.Count; i++)
				{
					ConstellationStarExtraMeta tier = metaList[i];
					int starLevel = tier.StarLevel;
					if (constellationLevel >= starLevel)
					{
						// When a level exists, the first matching tier's NextBuffText is returned
						// instead.
						return tier.NextBuffText;
					}
				}
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Finds the star level of the next tier. With tiers 5, 10, 15 and level 7, the range test
	/// returns 10; at the last tier (level 16) it returns the current level. It falls back to 1
	/// when the level is at or past the max star level, or when no tier matches and no NextLevel
	/// was picked up.
	/// </summary>
	public int GetConstellationNextLevel(int constellationId)
	{
		int constellationLevel = GetConstellationLevel(constellationId);
		int maxLevel = GetMaxStarLevel(constellationId);
		if (constellationLevel < maxLevel)
        {
            ConstellationStarExtraDao dao = Singleton<DaoManager>.Instance.GetDao(DBName.ConstellationStarExtraDB) as ConstellationStarExtraDao;
            List<ConstellationStarExtraMeta> metaList = dao.GetMetasByConstellationId(constellationId);
            if (metaList != null)
            {
                int nextStarLevel = 0;
                for (int i = 0; i < metaList.Count; i++)
                {
                    ConstellationStarExtraMeta tier = metaList[i];
                    ConstellationStarExtraMeta nextTier = null;
                    if (i + 1 < metaList.Count)
                    {
                        nextTier = metaList[i + 1];
                    }
                    if (nextTier == null)
                    {
                        if (constellationLevel >= tier.StarLevel)
                        {
                            return constellationLevel;
                        }
                    }
                    else
                    {
                        if (constellationLevel >= tier.StarLevel && constellationLevel < nextTier.StarLevel)
                        {
                            return nextTier.StarLevel;
                        }
                    }
                    // Only reached when the range tests above did not return; remembers the
                    // NextLevel of the last tier already reached.
                    int starLevel = tier.StarLevel;
                    if (constellationLevel >= starLevel)
                    {
                        nextStarLevel = tier.NextLevel;
                    }
                }
                if (nextStarLevel != 0)
                {
                    return nextStarLevel;
                }
            }
        }
		return 1;
	}

	/// <summary>
	/// Formats the cached level of a star with ConvertLevelToStr.
	/// </summary>
	public string GetStarLevelStr(int constellationId, int starId)
	{
		int level = GetStarLevel(constellationId, starId);
		return ConvertLevelToStr(level);
	}

    /// <summary>
    /// Splits a level into groups of ten: 25 gives (3, 5), and 20 gives (2, 10) because a zero
    /// remainder is shown as the tenth step of the group before. Level 0 or below gives the
    /// "Constellation_1" text.
    /// </summary>
    public string ConvertLevelToStr(int level)
    {
        if (level > 0)
        {
			int transform = level / 10 + 1;
			int lastLevel = level % 10;
			if (lastLevel == 0)
            {
				lastLevel = 10;
				transform -= 1;
            }
            return string.Format(LanguageManager.Get("Constellation_4"), transform, lastLevel);
		}
		return LanguageManager.Get("Constellation_1");
	}

    /// <summary>
    /// Used after a successful upgrade; it creates missing entries, so a newly made ConStarInfo
    /// carries only its Level.
    /// </summary>
    private void SetStarLevel(int constellationId, int starId, int level)
    {
		if (!ConstellationList.ContainsKey(constellationId))
        {
			ConstellationList.Add(constellationId, new Dictionary<int, ConStarInfo>());
        }
		if (!ConstellationList[constellationId].ContainsKey(starId))
        {
			ConstellationList[constellationId].Add(starId, new ConStarInfo());
        }
		ConstellationList[constellationId][starId].Level = (uint)level;
    }

    /// <summary>
    /// Returns the property string of the star at its cached level; level 0 is passed to the level
    /// table unchanged.
    /// </summary>
    public string GetCurStarAttrList(int constellationId, int starId)
    {
		ConstellationStarDao ConstellationStarDao = Singleton<DaoManager>.Instance.GetDao(DBName.ConstellationStarDB) as ConstellationStarDao;
		List<ConstellationStarMeta> allMateData = ConstellationStarDao.GetMetasByConstellationId(constellationId);
        if (allMateData != null)
        {
			int curLevel = GetStarLevel(constellationId, starId);
            ConstellationStarLevelDao ConstellationStarLevelDao = Singleton<DaoManager>.Instance.GetDao(DBName.ConstellationStarLevelDB) as ConstellationStarLevelDao;
			return ConstellationStarLevelDao.GetAddProperty(constellationId, starId, curLevel);
		}
		return string.Empty;
	}
    
	/// <summary>
	/// Returns null, not an empty string, when the next level would pass the max star level or the
	/// constellation has no rows.
	/// </summary>
	public string GetNextStarAttrList(int constellationId, int starId)
	{
		ConstellationStarDao ConstellationStarDao = Singleton<DaoManager>.Instance.GetDao(DBName.ConstellationStarDB) as ConstellationStarDao;
		List<ConstellationStarMeta> allMateData = ConstellationStarDao.GetMetasByConstellationId(constellationId);
		int maxLevel = GetMaxStarLevel(constellationId);
		if (allMateData != null)
		{
            int curLevel = GetStarLevel(constellationId, starId);
            int nextLevel = curLevel + 1;
            if (nextLevel <= maxLevel)
            {
				ConstellationStarLevelDao ConstellationStarLevelDao = Singleton<DaoManager>.Instance.GetDao(DBName.ConstellationStarLevelDB) as ConstellationStarLevelDao;
				return ConstellationStarLevelDao.GetAddProperty(constellationId, starId, nextLevel);
			}
		}
		return null;
	}

	/// <summary>
	/// Picks the tier whose range [StarLevel, next tier's StarLevel) holds the constellation level,
	/// or the last tier once it is reached, and returns its "propCode:value" entries.
	/// </summary>
	public string[] GetCurConstellationAttrList(int constellationId)
	{
		ConstellationStarExtraDao dao = Singleton<DaoManager>.Instance.GetDao(DBName.ConstellationStarExtraDB) as ConstellationStarExtraDao;
		List<ConstellationStarExtraMeta> metaList = dao.GetMetasByConstellationId(constellationId);
        if (metaList != null)
        {
            int constellationLevel = GetConstellationLevel(constellationId);
			if (constellationLevel > 0)
			{
                for (int i = 0; i < metaList.Count; i++)
                {
                    ConstellationStarExtraMeta tier = metaList[i];
					ConstellationStarExtraMeta nextTier = null;
                    if (i + 1 < metaList.Count)
                    {
                        nextTier = metaList[i + 1];
                    }
					if (nextTier == null)
					{
						if (constellationLevel >= tier.StarLevel)
						{
							return tier.AddProperty.Split(",");
						}
					}
					else
					{
						if (constellationLevel >= tier.StarLevel && constellationLevel < nextTier.StarLevel)
						{
							return tier.AddProperty.Split(",");
						}
					}
                }
            }
		}
		return null;
	}

	/// <summary>
	/// Returns the properties of the tier after the current one. At the last tier it returns null;
	/// below level 1 it returns the first tier's properties as the first goal.
	/// </summary>
	public string[] GetNextConstellationAttrList(int constellationId)
	{
		ConstellationStarExtraDao dao = Singleton<DaoManager>.Instance.GetDao(DBName.ConstellationStarExtraDB) as ConstellationStarExtraDao;
		List<ConstellationStarExtraMeta> metaList = dao.GetMetasByConstellationId(constellationId);
		if (metaList != null)
		{
			int constellationLevel = GetConstellationLevel(constellationId);
            if (constellationLevel > 0)
            {
                for (int i = 0; i < metaList.Count; i++)
                {
                    ConstellationStarExtraMeta tier = metaList[i];
					ConstellationStarExtraMeta nextTier = null;
					if (i + 1 < metaList.Count)
					{
						nextTier = metaList[i + 1];
					}
					if (nextTier == null)
					{
						if (constellationLevel >= tier.StarLevel)
						{
							return null;
						}
					}
					else
					{
						if (constellationLevel >= tier.StarLevel && constellationLevel < nextTier.StarLevel)
						{
							return nextTier.AddProperty.Split(",");
						}
					}
                }
            }
            else
            {
				ConstellationStarExtraMeta firstTier = metaList[0];
				if (firstTier != null)
				{
					return firstTier.AddProperty.Split(",");
				}
			}
        }
		return null;
	}

	/// <summary>
	/// Adds up, for each property code, the values from every star's current level and then from
	/// the current constellation tier; entries are "propCode:value".
	/// </summary>
	public Dictionary<int, int> GetConstellatioAttr(int constellationId)
    {
		Dictionary<int, int> attrs = new();
		ConstellationStarDao ConstellationStarDao = Singleton<DaoManager>.Instance.GetDao(DBName.ConstellationStarDB) as ConstellationStarDao;
		List<ConstellationStarMeta> allMateData = ConstellationStarDao.GetMetasByConstellationId(constellationId);
		for (int i = 0; i < allMateData.Count; i++)
        {
            int starId = allMateData[i].StarIndex;
			string attrList = GetCurStarAttrList(constellationId, starId);
            if (!string.IsNullOrEmpty(attrList))
            {
				string[] attrArray = attrList.Split(",");
                for (int j = 0; j < attrArray.Length; j++)
                {
                    int propCode = int.Parse(attrArray[j].Split(":")[0]);
                    int attrValue = int.Parse(attrArray[j].Split(":")[1]);
                    if (!attrs.ContainsKey(propCode))
                    {
                        attrs[propCode] = attrValue;
                    }
                    else
                    {
                        attrs[propCode] += attrValue;
                    }
				}
			}
        }
		string[] tierAttrArray = GetCurConstellationAttrList(constellationId);
		if (tierAttrArray != null && tierAttrArray.Length > 0)
		{
			for (int j = 0; j < tierAttrArray.Length; j++)
			{
				int propCode = int.Parse(tierAttrArray[j].Split(":")[0]);
				int attrValue = int.Parse(tierAttrArray[j].Split(":")[1]);
				if (!attrs.ContainsKey(propCode))
				{
					attrs[propCode] = attrValue;
				}
				else
				{
					attrs[propCode] += attrValue;
				}
			}
		}
		return attrs;
	}

    /// <summary>
    /// Reads constellationMeta as it is cached now, so it yields nothing until GetConstellationMeta
    /// has loaded the rows; the id set keeps each constellation from being counted once per star
    /// row.
    /// </summary>
    public Dictionary<int, int> GetAllConstellatioAttr()
    {
        Dictionary<int, int> attrs = new();
        HashSet<int> countedIds = new();
        for (int i = 0; i < constellationMeta.Count; i++)
        {
            int constellationId = (constellationMeta[i] as ConstellationStarMeta).ConstellationType;
            if (!countedIds.Add(constellationId))
            {
                continue;
            }
			var dic = GetConstellatioAttr(constellationId);
			foreach (var kv in dic)
			{
                int key = kv.Key;
				int value = kv.Value;
				if (!attrs.ContainsKey(key))
				{
					attrs[key] = value;
				}
				else
				{
					attrs[key] += value;
				}
			}
        }
		return attrs;
    }


	/// <summary>
	/// Returns 0 for any constellation or star with nothing stored.
	/// </summary>
	public int GetStarLevel(int constellationId, int starId)
	{
		if (ConstellationList.ContainsKey(constellationId))
		{
			Dictionary<int, ConStarInfo> stars = ConstellationList[constellationId];
			if (stars.ContainsKey(starId))
			{
				return (int)stars[starId].Level;
			}
		}
		return 0;
	}

	/// <summary>
	/// Returns the cost string for the next level, or an empty string once the next level would
	/// pass the max star level.
	/// </summary>
	public string GetStarUpConsume(int constellationId, int starId)
	{
		ConstellationStarDao ConstellationStarDao = Singleton<DaoManager>.Instance.GetDao(DBName.ConstellationStarDB) as ConstellationStarDao;
		List<ConstellationStarMeta> allMateData = ConstellationStarDao.GetMetasByConstellationId(constellationId);
		int maxLevel = GetMaxStarLevel(constellationId);
		if (allMateData != null)
		{
            ConstellationStarMeta ConstellationStarMeta = allMateData[starId - 1];
            int curLevel = GetStarLevel(constellationId, starId);
            int nextLevel = curLevel + 1;
            if (nextLevel <= maxLevel)
            {
				ConstellationStarLevelDao ConstellationStarLevelDao = Singleton<DaoManager>.Instance.GetDao(DBName.ConstellationStarLevelDB) as ConstellationStarLevelDao;
				return ConstellationStarLevelDao.GetStarUpCost(constellationId, starId, nextLevel);
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Returns the highest tier StarLevel, in table order, at or below the lowest star level; e.g.
	/// tiers 5, 10, 15 and lowest star 12 give 10. Closed constellations, and open ones below every
	/// tier, get the first tier's StarLevel.
	/// </summary>
	public int GetConstellationExtraLevel(int constellationId)
    {
		ConstellationStarExtraDao dao = Singleton<DaoManager>.Instance.GetDao(DBName.ConstellationStarExtraDB) as ConstellationStarExtraDao;
		List<ConstellationStarExtraMeta> metaList = dao.GetMetasByConstellationId(constellationId);
		bool isOpen = JudgeConstellationIsOpen(constellationId);
		if (!isOpen)
        {
			return metaList[0].StarLevel;
        }
		int maxLevel = Singleton<ConstellationModule>.Instance.GetMaxStarLevel(constellationId);
		int maxStarLevel = 0;
		int minLevel = maxLevel;
		// Indexing directly is only reached after the open check, which guarantees the key exists.
		var constellatioData = ConstellationList[constellationId];
		if (constellatioData != null)
		{
			foreach (KeyValuePair<int, ConStarInfo> kv in constellatioData)
			{
				if (kv.Value.Level < minLevel)
				{
					minLevel = (int)kv.Value.Level;
				}
			}
			foreach (var extraMeta in metaList)
			{
				if (minLevel >= extraMeta.StarLevel)
				{
					maxStarLevel = extraMeta.StarLevel;
				}
			}
			if (maxStarLevel == 0)
			{
				maxStarLevel = metaList[0].StarLevel;
			}
		}
		return maxStarLevel;
	}

	/// <summary>
	/// Open means exactly five stars stored, each at level 1 or more since the snapshot drops
	/// level-0 stars.
	/// </summary>
	public bool JudgeConstellationIsOpen(int constellationId)
	{
		if (ConstellationList.ContainsKey(constellationId) && ConstellationList[constellationId].Count == 5)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The value cached is the static _maxStarLevel read just after the per-constellation lookup
	/// call, and it stays cached for the rest of the session.
	/// </summary>
	public int GetMaxStarLevel(int constellationId)
	{
		if (levelCache.ContainsKey(constellationId))
		{
			return levelCache[constellationId];
		}
		var levelDao = Singleton<DaoManager>.Instance.GetDao(DBName.ConstellationStarLevelDB) as ConstellationStarLevelDao;
		var allLevelData = levelDao.GetMetasByConstellationId(constellationId);
		var maxLevel = ConstellationStarLevelDao._maxStarLevel;
		levelCache.Add(constellationId, maxLevel);
		return maxLevel;
	}

	/// <summary>
	/// Sums the cached levels of every star flagged Precious == 0 across all constellations,
	/// querying the table on each call; JudgeStarCanUp compares the sum against OpenNLevel.
	/// </summary>
	public int GetNormalStarTotalLevel()
	{
		List<IMeta> metas = Singleton<DaoManager>.Instance.QueryAll(DBName.ConstellationStarDB);
		int normalLevel = 0;
		foreach (IMeta m in metas)
		{
			ConstellationStarMeta meta = m as ConstellationStarMeta;
			if (meta.Precious == 0)
			{
				normalLevel += GetStarLevel(meta.ConstellationType, meta.StarIndex);
			}
		}
		return normalLevel;
	}
}
