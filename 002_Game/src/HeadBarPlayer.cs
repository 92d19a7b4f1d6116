/*
 * Drives the floating head bar drawn over a player character. OnCreate looks up the FairyGUI
 * children once, and SetOwner binds an owner and refreshes every part. OnAddUIListener subscribes
 * per-property handlers keyed by the owner's objId plus global UI events, and OnRemoveUIListener
 * must mirror them one for one. Each handler recomputes one part from current data: the name line
 * with its relation icon, purple-name countdown and territory-war side, the worn or territory-war
 * title, military rank, guild name and duty, hp bar, door progress and talk bubble. Two FairyGUI
 * timers run per bar, a one-second name countdown and a 0.1-second door countdown, and OnHide
 * cancels both.
 */
using FairyGUI;
using Proto;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;


public  class HeadBarPlayer : HeadBarChar
{
    /// <summary>
    /// Optional: null when the layout has no objTitle child, so every title path checks it before
    /// use.
    /// </summary>
    public GLabel labTitle;
    private GLabel objGuildName;
    private GLabel objDoor;
    private GImage imgMask;
    private GImage progOpen;
    private GImage progClose;
    private Controller ctIcon;
    private GLabel objHp;
    private GProgressBar hpBar;
    /// <summary>
    /// Seconds left in the door countdown; set to 2 by StartDoorActionTime and lowered by 0.1 on
    /// each OnDoorActionTime tick.
    /// </summary>
    private float doorActionTime;

    public override void OnCreate(System.Object obj = null)
    {
        base.OnCreate(obj);

        labTitle = listObj.GetChild("objTitle")?.asLabel;
        // Unlike objTitle and objHp, objDoor and its imgMask, progOpen, progClose and ctIcon
        // children are read without a null check, so the layout must contain them.
        objDoor = listObj.GetChild("objDoor").asLabel;
        imgMask = objDoor.GetChild("imgMask").asImage;
        progOpen = objDoor.GetChild("progOpen").asImage;
        progClose = objDoor.GetChild("progClose").asImage;
        ctIcon = objDoor.GetController("ctIcon");

        objGuildName = listObj.GetChild("objGuildName").asLabel;

        objHp = listObj.GetChild("objHp")?.asLabel;
        if (objHp != null)
        {
            // The hp bar runs on a 0..1 scale so OnHpUpdate can assign a fraction; it stays hidden
            // until OnObserveChange turns it on.
            this.hpBar = objHp.GetChild("hpBar").asProgress;
            this.hpBar.max = 1;
            objHp.visible = false;
        }
    }

    public override void SetOwner(Entity owner)
    {
        base.SetOwner(owner);
        // Refresh every part for the new owner; the null property and zero objId only mean no
        // particular change. OnPunishTimeUpdate already rebuilds the name, and OnObserveChange
        // receives the owner, so when the owner is non-null it skips its own name rebuild.
        OnPunishTimeUpdate(null, 0);
        OnMilitaryRankUpdate(null, 0);
        OnTitleUpdate(null, 0);
        OnGuildNameUpdate(null, 0);
        OnObserveChange(owner);
    }

    public override void OnAddUIListener()
    {
        // Every property subscription is keyed by agent.objId and must be removed with the same
        // code and handler in OnRemoveUIListener; several codes share one handler, e.g. current
        // and max hp both go to OnHpUpdate.
        Singleton<PropertyObserverManager>.Instance.AddListener(agent.objId, (int)PropCode.Attr_CurHp, OnHpUpdate);
        Singleton<PropertyObserverManager>.Instance.AddListener(agent.objId, (int)PropCode.Attr_HpMax, OnHpUpdate);
        //名字
        Singleton<PropertyObserverManager>.Instance.AddListener(agent.objId, (int)PropCode.Attr_UserNameInfo, OnNameUpdate);
        Singleton<PropertyObserverManager>.Instance.AddListener(agent.objId, (int)PropCode.Attr_FakeUserID, OnNameUpdate);
        Singleton<PropertyObserverManager>.Instance.AddListener(agent.objId, (int)PropCode.Attr_ActorChannel, OnNameUpdate);
        Singleton<PropertyObserverManager>.Instance.AddListener(agent.objId, (int)PropCode.Attr_Level, OnNameUpdate);
        // Both purple-name expiry and device bench changes restart the countdown through
        // OnPunishTimeUpdate.
        Singleton<PropertyObserverManager>.Instance.AddListener(agent.objId, (int)PropCode.Attr_PurpleNameTime, OnPunishTimeUpdate);
        Singleton<PropertyObserverManager>.Instance.AddListener(agent.objId, (int)PropCode.Attr_DeviceBench, OnPunishTimeUpdate);
        Singleton<PropertyObserverManager>.Instance.AddListener(agent.objId, (int)PropCode.Attr_Title_Wear, OnTitleUpdate);
        Singleton<PropertyObserverManager>.Instance.AddListener(agent.objId, (int)PropCode.Attr_MilitaryRankLevel, OnMilitaryRankUpdate);
        // Attr_Action carries the door open or close action read by OnTerriWarDoorUpdate.
        Singleton<PropertyObserverManager>.Instance.AddListener(agent.objId, (int)PropCode.Attr_Action, OnTerriWarDoorUpdate);
        Singleton<PropertyObserverManager>.Instance.AddListener(agent.objId, (int)PropCode.Attr_GuildName, OnGuildNameUpdate);
        Singleton<PropertyObserverManager>.Instance.AddListener(agent.objId, (int)PropCode.Attr_GuildDuty, OnGuildNameUpdate);
        Singleton<PropertyObserverManager>.Instance.AddListener(agent.objId, (int)PropCode.Attr_Title_GuildGrage, OnTitleUpdate);

        // Global UI events are not tied to this owner, so each handler re-reads its own data;
        // GuildMyGuildMebChange and OnGuildFriendListInfo both route to OnGuideDataChange, which
        // rebuilds the name icons.
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnObserveChange, OnObserveChange);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.GuildMyGuildMebChange, OnGuideDataChange);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.TeamDataChange, OnTeamDataChange);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnFunOpenChange, OnFunOpenChange);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.SettingShowTitleChanged, OnSettingShowTitleChanged);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnGuildFriendListInfo, OnGuideDataChange);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnInitTerriWarInfo, OnTerriWarTitleUpdate);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.GlobalUpdatePhotoMode, OnUpdatePhotoMode);
    }

    public override void OnRemoveUIListener()
    {
        // Removes exactly the pairs added in OnAddUIListener; the two lists must change together.
        Singleton<PropertyObserverManager>.Instance.RemoveListener(agent.objId, (int)PropCode.Attr_CurHp, OnHpUpdate);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(agent.objId, (int)PropCode.Attr_HpMax, OnHpUpdate);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(agent.objId, (int)PropCode.Attr_UserNameInfo, OnNameUpdate);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(agent.objId, (int)PropCode.Attr_FakeUserID, OnNameUpdate);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(agent.objId, (int)PropCode.Attr_ActorChannel, OnNameUpdate);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(agent.objId, (int)PropCode.Attr_Level, OnNameUpdate);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(agent.objId, (int)PropCode.Attr_PurpleNameTime, OnPunishTimeUpdate);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(agent.objId, (int)PropCode.Attr_DeviceBench, OnPunishTimeUpdate);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(agent.objId, (int)PropCode.Attr_Title_Wear, OnTitleUpdate);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(agent.objId, (int)PropCode.Attr_MilitaryRankLevel, OnMilitaryRankUpdate);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(agent.objId, (int)PropCode.Attr_Action, OnTerriWarDoorUpdate);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(agent.objId, (int)PropCode.Attr_GuildName, OnGuildNameUpdate);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(agent.objId, (int)PropCode.Attr_GuildDuty, OnGuildNameUpdate);
        Singleton<PropertyObserverManager>.Instance.RemoveListener(agent.objId, (int)PropCode.Attr_Title_GuildGrage, OnTitleUpdate);

        MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.OnObserveChange, OnObserveChange);
        MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.GuildMyGuildMebChange, OnGuideDataChange);
        MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.TeamDataChange, OnTeamDataChange);
        MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.OnFunOpenChange, OnFunOpenChange);
        MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.SettingShowTitleChanged, OnSettingShowTitleChanged);
        MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.OnGuildFriendListInfo, OnGuideDataChange);
        MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.OnInitTerriWarInfo, OnTerriWarTitleUpdate);
        MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.GlobalUpdatePhotoMode, OnUpdatePhotoMode);
    }

    /// <summary>
    /// Rebuilds the name label's rich text in a fixed order: at most one relation icon for other
    /// players, then the name with any purple-name countdown, then the territory-war side icon,
    /// then debug position text when isTestShowCharPos is set. The colour comes from ComChar's name
    /// colour code, and OnMasterUpdata is broadcast with this owner's objId afterwards.
    /// </summary>
    public override void OnNameUpdate(PropertyData.Property prop, uint objId)
    {
        StringBuilder sb = new StringBuilder();
        if (agent.isHero == false)
        {
            // teamId stays 0 when the owner has no property component, so CheckIsMyObTeamMember
            // then runs with 0.
            uint teamId = 0;
            if (agent.GetComponent<ComPlayer>()?.comProp != null)
            {
                teamId = agent.GetComponent<ComPlayer>().comProp.propertyData.GetTeamId();
            }

            // The relation icons are exclusive and checked in priority order: own team or
            // CheckIsMyObTeamMember first, then guild member or guild friend when the owner is not
            // in team mode, then isMenace; a player matching none gets no icon.
            if (Singleton<TeamModel>.Instance.IsMyTeamMeb(agent.GetComponent<ComPlayer>().GetPlayerId()) || Singleton<ChampionshipsModel>.Instance.CheckIsMyObTeamMember(teamId))
            {
                sb.Append(string.Format("[size=55][img]{0}[/img][/size] ", Constant.HeadFriendIcon));
            }
            else if (Singleton<GuildModel>.Instance.IsMyMebsOrGuildFriend(agent.GetPlayerData().GetUnionId()) && !agent.GetPlayerData().InTeamMode())
            {
                sb.Append(string.Format("[size=55][img]{0}[/img][/size] ", Constant.HeadGuideIcon));
            }
            else if (agent.GetComponent<ComChar>(true).isMenace())
            {
                sb.Append(string.Format("[size=55][img]{0}[/img][/size] ", Constant.HeadPvPIcon));
            }
        }

        sb.Append(GetPunishTimeText());
        sb.Append(GetTerriWarIdentity());

        if (Singleton<GlobalModel>.Instance.isTestShowCharPos == true)
        {
            sb.Append(DeBugMsg(false));
        }

        objName.title = sb.ToString();
        objName.titleColor = Singleton<ToolManager>.Instance.GetColorByCode(agent.GetComponent<ComChar>(true).GetNameColor(), true);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnMasterUpdata, agent.objId);
    }

    /// <summary>
    /// Returns the owner's name, with the remaining purple-name seconds in brackets only while the
    /// name colour equals pvpColor (253) and the expiry is still ahead of server time. Example:
    /// expiry 1060, server time 1000, colour 253 gives "Name(60)"; at server time 1060, or with any
    /// other colour, it gives just the name.
    /// </summary>
    public string GetPunishTimeText()
    {
        int color = 255;
        int time = 0;
        int pvpColor = 253;

        int serverTime = Singleton<TimeManager>.Instance.ServerTimeSecInt;
        // The local hero's values come from HeroModel, other players' from their own property
        // data.
        if (agent.isHero == true)
        {
            int limitTime = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_PurpleNameTime);
            color = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_NameColor);
            time = limitTime - serverTime;
        }
        else
        {
            int limitTime = (int)agent.GetPlayerData().GetIntValue(PropCode.Attr_PurpleNameTime);
            color = (int)agent.GetPlayerData().GetIntValue(PropCode.Attr_NameColor);
            time = limitTime - serverTime;
        }

        if (color == pvpColor && time > 0)
        {
            return string.Format("{0}({1})", agent.GetName(), time);
        }
        return agent.GetName();
    }

    /*
	地盘战中，玩家头顶需要攻守状态
	职业 ？头顶图标为攻守图标 ：头顶图标为攻守翻转的图标。
	判断方式 自己在攻#和 玩家在攻-> 自己看到玩家在守 || 自己在守#和 玩家在守-> 自己看玩家在攻
	
	# 如果是玩家自己 || 玩家是自己公会的人
	- 如果不是玩家自己 && 玩家不是自己公会的人
	 */
    public string GetTerriWarIdentity()
    {
        // Returns an empty string outside territory war or when the owner has no player data;
        // otherwise it returns one 46-size icon with a trailing space. Example: a defending viewer
        // looking at a player who is neither the hero nor a guild member takes the else branch
        // with isAttacker false and gets the attacker icon.
        if (Singleton<TerritoryModel>.Instance.IsInTerriWar())
        {
            var playerPropertyData = agent.GetPlayerData();
            if (playerPropertyData == null) return string.Empty;

            string atk = string.Format("[size=46][img]{0}[/img][/size] ", Constant.HeadAttackerIcon);
            string def = string.Format("[size=46][img]{0}[/img][/size] ", Constant.HeadDefenderIcon);


            bool isAttacker = Singleton<TerritoryModel>.Instance.IsAttacker();
            bool isGuildMeb = Singleton<GuildModel>.Instance.IsMyMebs(playerPropertyData.GetPlayerId());

            if (agent.isHero || isGuildMeb)
            {
                if (isAttacker)
                {
                    return atk;
                }
                else
                {
                    return def;
                }
            }
            else
            {
                if (isAttacker)
                {
                    return def;
                }
                else
                {
                    return atk;
                }
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// For the local hero with zero Attr_PkExp it also broadcasts UpdataHeadBar. In every case it
    /// restarts the countdown and rebuilds the name, so an expired countdown still drops its
    /// bracketed seconds.
    /// </summary>
    public void OnPunishTimeUpdate(PropertyData.Property prop, uint objId)
    {
        if (agent.isHero == true)
        {
            if (Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_PkExp) == 0)
            {
                Singleton<EventCenter>.Instance.Broadcast(EventEnum.UpdataHeadBar);
            }
        }
        StartTextTime();
        OnTextTime();
    }

    /// <summary>
    /// Cancels any running countdown first so each bar has at most one, and starts none when the
    /// expiry is already past. The timer fires every second leftSec + 1 times so the last tick
    /// lands after expiry: expiry 1060 at server time 1000 gives 61 ticks, and the final rebuild
    /// prints the plain name.
    /// </summary>
    public void StartTextTime()
    {
        CancelTextTime();

        int timeVal;
        if (agent.isHero == true)
        {
            timeVal = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_PurpleNameTime);
        }
        else
        {
            timeVal = (int)agent.GetPlayerData().GetIntValue(PropCode.Attr_PurpleNameTime);
        }
        int curTime = Singleton<TimeManager>.Instance.ServerTimeSecInt;
        if (timeVal < curTime) return;
        int limitTime = timeVal;
        int leftSec = limitTime - curTime;
        OnTextTime();
        Timers.inst.Add(1, leftSec + 1, OnTextTime, limitTime);
    }

    /// <summary>
    /// Timer callback; the limit time passed as its parameter is ignored because GetPunishTimeText
    /// re-reads expiry and server time on each call.
    /// </summary>
    public void OnTextTime(System.Object obj = null)
    {
        //紫名倒计时
        OnNameUpdate(null, 0);
    }

    /// <summary>
    /// Timers.Remove matches by callback, so this stops the countdown that StartTextTime started
    /// for this bar instance.
    /// </summary>
    public void CancelTextTime()
    {
        Timers.inst.Remove(OnTextTime);
    }

    /// <summary>
    /// Stops both timers so no tick updates a hidden bar, then hides rank, title and door.
    /// </summary>
    public override void OnHide()
    {
        base.OnHide();
	    this.CancelTextTime();
	    this.CancelDoorActionTime();
	    this.objMilitaryRank.visible = false; //军衔
	    if (this.labTitle != null) this.labTitle.visible = false; //称号
	    this.objDoor.visible = false;
    }

    void OnGuideDataChange(System.Object obj)
    {
        OnNameUpdate(null, 0);
    }

    void OnTeamDataChange(System.Object obj)
    {
        OnNameUpdate(null, 0);
    }

    /// <summary>
    /// obj carries a boxed EnumFunctionId; a null payload is ignored and only the MilitaryRank
    /// function refreshes the rank.
    /// </summary>
    void OnFunOpenChange(System.Object obj)
    {
        if (obj == null) return;
        if ((EnumFunctionId)obj == EnumFunctionId.MilitaryRank)
        {
            OnMilitaryRankUpdate(null, 0);
        }
    }

    /// <summary>
    /// Title, guild name and rank each check isOpenPhotoMode themselves, so re-running them hides
    /// or restores all three.
    /// </summary>
    void OnUpdatePhotoMode(System.Object obj)
    {
        OnTitleUpdate(null, 0);
        OnGuildNameUpdate(null, 0);
        OnMilitaryRankUpdate(null, 0);
    }

    void OnSettingShowTitleChanged(System.Object obj)
    {
        OnTitleUpdate(null, 0);
    }

    /// <summary>
    /// Order matters: territory war overrides everything; next, a same-mode ban, photo mode or the
    /// hero's own ShowTitle setting hides the title; only then is the worn title shown, and a worn
    /// id of 0 hides it.
    /// </summary>
    void OnTitleUpdate(PropertyData.Property prop, uint objId)
    {
        //称号
        if (labTitle != null)
        {
            // 地盘战
            if(Singleton<TerritoryModel>.Instance.IsInTerriWar())
            {
               OnTerriWarTitleUpdate();
                return;
            }  

            if (Singleton<SettingModel>.Instance.IsSameModelBan(agent, EnumSameMode.Normal) || Singleton<GlobalModel>.Instance.isOpenPhotoMode == true ||
                (agent.isHero == true && Singleton<SettingModel>.Instance.GetBool(SystemType.ShowTitle) == false))
            {
                labTitle.visible = false;
                return;
            }

            if (charPropertyData != null && charPropertyData.GetIntValue(PropCode.Attr_Title_Wear) != 0)
            {
                int titleIdWear = (int)charPropertyData.GetIntValue(PropCode.Attr_Title_Wear);
                CommonTitleCom comTitle = labTitle.GetChild("comTitle") as CommonTitleCom;
                // The title table row supplies the uniform scale (Scale3 on both axes) and the
                // label height.
                var titelMeta = Singleton<DaoManager>.Instance.Query(DBName.TitleDB, titleIdWear) as TitleMeta;
                comTitle.scale = new Vector2(titelMeta.Scale3, titelMeta.Scale3);
                comTitle.SetData(titleIdWear);
                labTitle.height = titelMeta.Height;
                labTitle.visible = true;
            }
            else
            {
                labTitle.visible = false;
            }
        }
    }

    /// <summary>
    /// Shows the title granted by the owner's territory-war buff, stored as a numeric string: empty
    /// or "0" hides the title, and int.Parse throws on any non-numeric value. The buff id is
    /// combined with the current season to find the shop row, whose TitleId selects the title.
    /// </summary>
    private void OnTerriWarTitleUpdate(System.Object obj = null)
    {
        if (labTitle == null) return;
        var entity = (agent.GetComponent<ComPlayer>()).comProp.propertyData;
        string buff = entity.GetStrValue(PropCode.Attr_TerritoryWarBuff);
        if (string.IsNullOrEmpty(buff))
        {
            labTitle.visible = false;
            return;
        }
        long id = int.Parse(buff);
        if (id == 0)
        {
            labTitle.visible = false;
            return;
        }
        int shopId = TerritoryWarShopDao.ConvertId(Singleton<SeasonModel>.Instance.GetCurSeason(), (int)id);
        var shopMeta = Singleton<DaoManager>.Instance.Query(DBName.TerritoryWarShopDB, shopId) as TerritoryWarShopMeta;
        // While the owner is hidden only a buff with BuffType 1 keeps its title;
        // OnModelVisibleChange re-runs this method when visibility changes.
        if(shopMeta.BuffType != 1 && agent.IsHide())
        {
            labTitle.visible = false;
            return;
        }
        CommonTitleCom comTitle = labTitle.GetChild("comTitle") as CommonTitleCom;
        var titelMeta = Singleton<DaoManager>.Instance.Query(DBName.TitleDB, shopMeta.TitleId) as TitleMeta;
        comTitle.scale = new Vector2(titelMeta.Scale3, titelMeta.Scale3);
        comTitle.SetData(shopMeta.TitleId);
        labTitle.height = titelMeta.Height;
        labTitle.visible = true;
    }

    /// <summary>
    /// Rank shows only outside photo mode, with the MilitaryRank function open and a non-zero rank
    /// level; the level is mapped with the current season to a rank table row whose coloured string
    /// becomes the label.
    /// </summary>
    public override void OnMilitaryRankUpdate(PropertyData.Property prop, uint objId)
    {
        base.OnMilitaryRankUpdate(prop, objId);
        if (objMilitaryRank != null && charPropertyData != null)
        {
            if (Singleton<GlobalModel>.Instance.isOpenPhotoMode == true)
            {
                objMilitaryRank.visible = false;
                return;
            }
            var funIsOpen = Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.MilitaryRank);
            long rankLevel = charPropertyData.GetIntValue(PropCode.Attr_MilitaryRankLevel);
            //玩家未开启 显示军衔功能 不显示 
            if (funIsOpen == false || rankLevel == 0)
            {
                objMilitaryRank.visible = false;
                return;
            }

            int id = MilitaryRankDao.ConvertId(Singleton<SeasonModel>.Instance.GetCurSeason(), (int)rankLevel);
            var meta = Singleton<DaoManager>.Instance.Query(DBName.MilitaryRankDB, id) as MilitaryRankMeta;

            objMilitaryRank.visible = true;
            objMilitaryRank.title = Singleton<SeasonModel>.Instance.GetMilitaryColorStr(meta);

        }
    }

    /// <summary>
    /// Stops a pending talk-bubble timer and clears the bubble before the base recycle, so the
    /// five-second hide callback cannot fire on a bar reused for another owner.
    /// </summary>
    public override void Recycle()
    {
        if (showTalkTimer != null)
        {
            showTalkTimer.Stop();
            showTalkTimer = null;
            this.txtTalk.text = "";
            this.talkCom.visible = false;
        }

        base.Recycle();
    }

    /// <summary>
    /// A null property is ignored. CloseDoor selects icon index 1 and OpendDoor index 0, which
    /// OnDoorActionTime uses to pick progClose or progOpen; any other action only hides the door
    /// and leaves a running countdown in place.
    /// </summary>
    void OnTerriWarDoorUpdate(PropertyData.Property prop, uint objId)
    {
        if (prop == null) return;
        var act = (EnumAttrActionType)prop.intVal;
        if (act == EnumAttrActionType.CloseDoor)
        {
            objDoor.visible = true;
            ctIcon.selectedIndex = 1;
            StartDoorActionTime();
            return;
        }
        if (act == EnumAttrActionType.OpendDoor)
        {
            objDoor.visible = true;
            ctIcon.selectedIndex = 0;
            StartDoorActionTime();
            return;
        }
        objDoor.visible = false;
    }

    /// <summary>
    /// Resets to a full 2 seconds and replaces any running countdown; 20 ticks of 0.1 seconds span
    /// that time.
    /// </summary>
    public void StartDoorActionTime()
    {
        this.doorActionTime = 2f;
        this.CancelDoorActionTime();
        Timers.inst.Add(0.1f, 20, OnDoorActionTime);
    }

    /// <summary>
    /// Each tick lowers the time by 0.1 and sets the mask and the active progress image to time /
    /// 2, hiding them at zero. Example: the first tick leaves 1.9, fill 0.95 and title "2" from
    /// Math.Ceiling; once the time reaches zero the door hides, the time resets to 2 and the timer
    /// is removed.
    /// </summary>
    public void OnDoorActionTime(System.Object obj = null)
    {
        this.doorActionTime -= 0.1f;
        float fillAmount = this.doorActionTime / 2;
        this.imgMask.fillAmount = fillAmount;
        this.imgMask.visible = fillAmount > 0;
        if (ctIcon.selectedIndex == 0)
        {
            progOpen.fillAmount = fillAmount;
            progOpen.visible = fillAmount > 0;
        }
        else
        {
            progClose.fillAmount = fillAmount;
            progClose.visible = fillAmount > 0;
        }
        objDoor.title = Math.Ceiling(doorActionTime).ToString();
        if (doorActionTime <= 0)
        {
            doorActionTime = 2f;
            objDoor.visible = false;
            this.CancelDoorActionTime();
        }
    }

    public void CancelDoorActionTime()
    {
        Timers.inst.Remove(OnDoorActionTime);
    }

    /// <summary>
    /// Shows "&lt;guild·duty&gt;", where the duty name is the localized text under "GuildDutyName_"
    /// plus the duty id, so duty 3 reads key GuildDutyName_3; photo mode or an empty guild name
    /// hides the label.
    /// </summary>
    void OnGuildNameUpdate(PropertyData.Property prop, uint objId)
    {
        if (objGuildName != null && charPropertyData != null)
        {
            if (Singleton<GlobalModel>.Instance.isOpenPhotoMode == true)
            {
                objGuildName.visible = false;
                return;
            }
            var guildName = charPropertyData.GetGuildName();
            if (string.IsNullOrEmpty(guildName))
            {
                objGuildName.visible = false;
                return;
            }
            var dutyId = charPropertyData.GetIntValue(PropCode.Attr_GuildDuty);
            string title = LanguageManager.Get("GuildDutyName_" + dutyId.ToString());
            objGuildName.visible = true;
            objGuildName.title = "<" + guildName + "·" + title + ">";
        }
    }

    /// <summary>
    /// Only bars whose layout has objHp get an hp bar; the value uses the 0..1 scale set in
    /// OnCreate.
    /// </summary>
    public override void OnHpUpdate(PropertyData.Property prop, uint objId)
    {
        if(hpBar != null && charPropertyData != null)
        {
            hpBar.value = charPropertyData.GetHpPercent();
        }
    }

    /// <summary>
    /// Lays the text out on one line first; if it is wider than 400 it fixes the width and wraps by
    /// height, setting the text again so the new mode is applied.
    /// </summary>
    public override void ShowTalkMsg(bool isShow, string msg)
    {
        base.ShowTalkMsg(isShow, msg);
        talkCom.visible = isShow;
        this.txtTalk.autoSize = AutoSizeType.Both;
        this.txtTalk.text = msg;
        if (this.txtTalk.width > 400)
        {
            this.txtTalk.width = 400;
            this.txtTalk.autoSize = AutoSizeType.Height;
            this.txtTalk.text = msg;
        }

        // A new message stops the earlier hide timer so it gets a full five seconds; the delayed
        // callback clears and hides the bubble and drops its own timer.
        if (isShow == true)
        {
            if (showTalkTimer != null)
            {
                showTalkTimer.Stop();
                showTalkTimer = null;
            }
            showTalkTimer = Singleton<TimeManager>.Instance.DelayDoByTime(5, () =>
            {
                this.txtTalk.text = "";
                this.talkCom.visible = false;
                showTalkTimer.Stop();
                showTalkTimer = null;
            });
        }
        // Places the bubble 150 above the anchor plus its scaled height: height 100 at UI scale y
        // 1.2 gives y = -270.
        talkCom.y = -150 - (talkCom.height * MonoSingleton<UIMgr>.Instance.GetUIScale().y);
    }
    /// <summary>
    /// Inside territory war the title depends on whether the owner is hidden, so it is recomputed
    /// here; outside it nothing changes.
    /// </summary>
    public override void OnModelVisibleChange()
    {
        if (Singleton<TerritoryModel>.Instance.IsInTerriWar())
        {
            OnTerriWarTitleUpdate();
        }
    }

    /// <summary>
    /// The hp bar shows only for other players while HeroModel.IsObMod and
    /// ChampionshipsModel.IsBattle both hold. The name is rebuilt only for a null payload.
    /// </summary>
    void OnObserveChange(System.Object obj)
    {
        if (objHp != null)
        {
            if (Singleton<HeroModel>.Instance.IsObMod() && Singleton<ChampionshipsModel>.Instance.IsBattle() && agent.isHero == false)
                objHp.visible = true;
            else
                objHp.visible = false;
        }

        if (obj == null)
            OnNameUpdate(null, 0);
    }
}
