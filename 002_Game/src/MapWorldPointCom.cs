/*
 * Draws one clickable world-map location and handles its click. SetData stores the location's
 * WorldMapMeta and optional WorldMapData, looks up the map record, scales and places itself and
 * its dot, and in Territory mode picks a ctTerriState page from ownership and phase. In Normal
 * mode a click opens a goto panel with GoToCall and HideCall as callbacks. In Territory mode a
 * click checks the territory, hero level and open time, then broadcasts the map code for
 * MapWorldMapSubView to route. GoToCall checks that the hero is alive, high enough in level and
 * outside a dungeon, stops automatic AI, and sends a transmit request behind a progress bar.
 */
using FairyGUI;
using UnityEngine;
using System;
using NetCmd;

public class MapWorldPointCom : GButton
{
    public const string URL = "ui://Map/MapWorldPointCom";

    /// <summary>
    /// Assigned only through SetData; OnClickBtn ignores clicks until it is set.
    /// </summary>
    public WorldMapMeta meta { get; private set; }  //mate携带信息 例如 MapCode
    public WorldMapData worldMapData { get; private set; }

    GLoader _icon;
    GLoader _iconSel;
    Controller _nameType;
    GImage _dot;
    GTextField _name;
    GTextField _needLv;
    Controller _ctTerriState; //领土数据  从领土数据冲获取数据 通过mapCode
    GTextField _txtGuildName;
    GLoader _guildIconBg;
    GLoader _guildIcon;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        _icon = GetChild("icon").asLoader;
        _iconSel = GetChild("iconSel").asLoader;
        _dot = GetChild("dot").asImage;
        _name = GetChild("name").asTextField;
        _needLv = GetChild("needLv").asTextField;
        _nameType = GetController("nameType");

        _ctTerriState = GetController("ctTerriState");
        _txtGuildName = GetChild("txtGuildName").asTextField;
        _guildIconBg = GetChild("guildIconBg").asLoader;
        _guildIcon = GetChild("guildIcon").asLoader;
        // Registered once at construction, so repeated SetData calls never stack click handlers.
        onClick.Add(OnClickBtn);
    }

    /// <summary>
    /// Called with no arguments, this redraws using the stored meta, which is how a refresh works
    /// after the map mode changes. It does nothing if no meta was ever given. worldMapData is
    /// replaced only together with a new meta.
    /// </summary>
    public void SetData(WorldMapMeta _meta = null, WorldMapData worldMapData = null)
    {
        if (_meta == null && meta == null)
            return;

        if (_meta != null)
        {
            meta = _meta;
            this.worldMapData = worldMapData;
        }

       
        MapMeta mapMeta = Singleton<DaoManager>.Instance.Query(DBName.MapDB, meta.MapCode.ToString(), true) as MapMeta;

        _icon.url = Singleton<MapModel>.Instance.GetWorldMapPath(meta.Btn, false);
        _iconSel.url = Singleton<MapModel>.Instance.GetWorldMapPath(meta.Btn, true);
        _name.text = mapMeta.MapName;
        _needLv.SetVar("level", mapMeta.NeedLevel.ToString()).FlushVars();
        // The name style switches to page 1 while the hero is below the map's level, for example
        // hero level 30 against a NeedLevel of 35.
        _nameType.selectedIndex = Singleton<HeroModel>.Instance.GetLevel() < mapMeta.NeedLevel ? 1 : 0;

        //设初始值
        _dot.scale = new Vector2(meta.DScale, meta.DScale);
        _dot.SetXY(meta.DOffset.X, meta.DOffset.Y);
        this.scale = new Vector2(meta.Scale, meta.Scale);
        this.SetXY(meta.Offset.X, meta.Offset.Y);

        //根据领土数据设置状态
        if (Singleton<TerritoryModel>.Instance.GetCurWorldMapMode() == EnumWorldMapMode.Territory)
        {
            TerritoryMeta territoryMeta = Singleton<TerritoryModel>.Instance.GetTerriMetaByMapcode(meta.MapCode);//静态表中搜索
            if (territoryMeta != null) 
            {
                TerritoryInfo info = Singleton<TerritoryModel>.Instance.GetTerriInfoByTerriId(territoryMeta.TerritoryId);
                if (info != null && info.OwnerId > 0)//已被占领
                {
                    // The guild name and flag are filled only on the Injure and MyOccupy pages;
                    // other occupied pages keep whatever these widgets held before.
                    SetTerriState(info);//获取领土状态
                    if (_ctTerriState.selectedIndex == (int)EnumTerriSelState.Injure
                    || _ctTerriState.selectedIndex == (int)EnumTerriSelState.MyOccupy)  //如果是占领状态
                    {
                        _txtGuildName.text = info.OwnerName;  //设置公会名字
                        _guildIcon.url = Singleton<GuildModel>.Instance.GetCompleteFlagIconUrl(info.Flag); //设置旗帜
                        _guildIconBg.url = Singleton<GuildModel>.Instance.GetFlagBgUrl(info.FlagColor);  //设置背景
                    }
                    return;
                }
                else //没有被占领 战争进行时的资源点状态
                {
                    // The territory being prepared shows KaiHuangBattle before any open-time
                    // check.
                    if (Singleton<TerritoryModel>.Instance.GetPrepareTerriId() == territoryMeta.TerritoryId)
                    {
                        _ctTerriState.selectedIndex = (int)EnumTerriSelState.KaiHuangBattle;  //开荒战争
                        return;
                    }
                    int leftOpenTime = 0;
                    if (Singleton<TerritoryModel>.Instance.GetIsTerriOpen(territoryMeta, out leftOpenTime))
                        _ctTerriState.selectedIndex = (int)EnumTerriSelState.KaiHuang; //开荒
                    else
                        _ctTerriState.selectedIndex = (int)EnumTerriSelState.NotOpen; //未开发
                    return;
                }
            }
            else //领土未开放
            {
                // A map with no territory record is greyed out and its name wrapped in grey colour
                // markup.
                grayed = true;
                _name.text = "[color=#666666]" + mapMeta.MapName + "[/color]";
            }
        }
        else
        {
            // Normal mode clears any territory page and the grey look left over from Territory
            // mode.
            _ctTerriState.selectedIndex = (int)EnumTerriSelState.Normal; //世界地图状态
            grayed = false;
        }
    }

    /// <summary>
    /// Chooses the page by ownership and phase. If the owner is the player's guild, the page is
    /// GuildOccupyMine when it is under attack during Declare, DeclareLock or Battle, and MyOccupy
    /// otherwise. If the player's guild is the attacker, the page is MineOccupyDeclare in Declare,
    /// MineOccupyBattle in Battle or DeclareLock, and Injure otherwise. Any other owner gives
    /// TheirOccupyDeclare in Declare and Injure otherwise.
    /// </summary>
    private void SetTerriState(TerritoryInfo terriInfo)
    {
        EnumTerriModeState terriMode = Singleton<TerritoryModel>.Instance.GetTerriModeState(terriInfo.Id);
        uint guildId = Singleton<GuildModel>.Instance.GetGuildId();
        bool guildState = terriMode == EnumTerriModeState.Declare || terriMode == EnumTerriModeState.DeclareLock || terriMode == EnumTerriModeState.Battle;

        if (terriInfo.OwnerId == guildId)//我的
        {
            if (terriInfo.AttackerId > 0 && guildState)
            {
                _ctTerriState.selectedIndex = (int)EnumTerriSelState.GuildOccupyMine; //我的公会占领下
            }
            else
            {
                _ctTerriState.selectedIndex = (int)EnumTerriSelState.MyOccupy;
            }
        }
        else if (guildId > 0 && terriInfo.AttackerId == guildId)//我攻打下 
        {
            if (terriMode == EnumTerriModeState.Declare)
            {
                _ctTerriState.selectedIndex = (int)EnumTerriSelState.MineOccupyDeclare;
            }
            else if (terriMode == EnumTerriModeState.Battle || terriMode == EnumTerriModeState.DeclareLock) //战斗期 及战后准备期
            {
                _ctTerriState.selectedIndex = (int)EnumTerriSelState.MineOccupyBattle;
            }
            else
            {
                _ctTerriState.selectedIndex = (int)EnumTerriSelState.Injure;
            }
        }
        else//被人占领
        {
            if (terriMode == EnumTerriModeState.Declare)//宣战 可以打
            {
                _ctTerriState.selectedIndex = (int)EnumTerriSelState.TheirOccupyDeclare;
            }
            else//不可以打
            {
                _ctTerriState.selectedIndex = (int)EnumTerriSelState.Injure;
            }
        }
    }

    public void OnClickBtn()
    {
        if (meta == null)return;

        Debug.Log("点击了地图按钮" + meta.MapCode.ToString());

        Action<WorldMapMeta> action = GoToCall;
        Action onHideAction = HideCall;

        if (Singleton<TerritoryModel>.Instance.GetCurWorldMapMode() == EnumWorldMapMode.Normal)
        {
            {
                // More than one entry in mates opens the list panel, where the chosen entry is
                // passed back to GoToCall; otherwise the single-map panel opens using this map's
                // level interval and name.
                if (worldMapData != null && worldMapData.mates.Count > 1)
                {
                    MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.MapGotoListView, 0, false, new WorldGoToData(action, onHideAction, worldMapData), true);
                }
                else
                {
                    var mapMeta = Singleton<DaoManager>.Instance.Query(DBName.MapDB, meta.MapCode.ToString(), true) as MapMeta;
                    MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.MapGotoView, 0, false, new WorldGoToData(action, onHideAction, null, mapMeta.LevelInterval, mapMeta.MapName), true);
                }
            }


            return;
        }

        MapMeta temp_mapMeta = Singleton<DaoManager>.Instance.Query(DBName.MapDB, meta.MapCode.ToString(), true) as MapMeta;

        TerritoryMeta territoryMeta = Singleton<TerritoryModel>.Instance.GetTerriMetaByMapcode(meta.MapCode);
        if (territoryMeta == null)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TerriTory_25");
            // Restores the previous selection of the controller this button belongs to, so a
            // rejected click does not leave this point selected.
            relatedController.selectedIndex = relatedController.previousIndex;
            return;
        }
        if (Singleton<HeroModel>.Instance.GetLevel() < territoryMeta.TerritoryLv)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Fun_Open_Errcode_5"));
            relatedController.selectedIndex = relatedController.previousIndex;
            return;
        }
        int leftOpenTime = 0;
        if (!Singleton<TerritoryModel>.Instance.GetIsTerriOpen(territoryMeta, out leftOpenTime))
        {
            // Tells the player the territory's level and the formatted time left before it opens.
            string content = LanguageManager.GetFormat("TerriTory_24", territoryMeta.TerritoryLv,
                    Singleton<TimeManager>.Instance.GetCountdownTime2(leftOpenTime, false));
            Singleton<ToolManager>.Instance.ShowCheck(temp_mapMeta.MapName, content, null, null, UIParamTipCheck.CtType.OnlyOk, "", "", 0, UIParamTipCheck.KeepType.Cancel, "");
            relatedController.selectedIndex = relatedController.previousIndex;
            return;
        }
        // MapWorldMapSubView.OnSelectMapItem receives this code and opens the matching territory
        // page.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnClickWorldMapItem, meta.MapCode);
    }

    /// <summary>
    /// A meta picked from the list panel overrides this point's own ConveyId. The checks run in
    /// order (dead, level below the transfer's NeedLv, inside a dungeon), and each shows a tip and
    /// stops.
    /// </summary>
    private void GoToCall(WorldMapMeta worldMapMeta = null)
    {
        int temp_convey = meta.ConveyId;
        if (worldMapMeta != null)
            temp_convey = worldMapMeta.ConveyId;

        ConveyMeta conveyMeta = Singleton<DaoManager>.Instance.Query(DBName.ConveyDB, temp_convey, true) as ConveyMeta;
        if (MonoSingleton<CharManager>.Instance.GetHeroAgent().GetComponent<ComHero>().IsDeadOrDeadState())
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("QuickTrans_10"));
            return;
        }
        if (Singleton<HeroModel>.Instance.GetLevel() < conveyMeta.NeedLv)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("QuickTrans_11"));
            return;
        }
        if (Singleton<DungeonModel>.Instance.curDungeonId > 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("DungeonModule_31"));
            return;
        }
        //主界面停止自动战斗 和 自动寻路任务
        MonoSingleton<AIManager>.Instance.StopAutoAttack();
        MonoSingleton<AIManager>.Instance.StopAutoFight();
        Singleton<AIFindPathModel>.Instance.StopFindPath();
        MonoSingleton<AIManager>.Instance.StopFollow();

        // The transmit request is sent from the progress bar's callback rather than at once.
        Singleton<ToolManager>.Instance.ShowTransferProgramBar(

          () =>
          {
              Singleton<CharModule>.Instance.SendTransmitReq(temp_convey, (int)ConveyType.WorldMap);
          }

          , -1f, "MainViewTihsi_3");
    }

    /// <summary>
    /// Passed as the goto panel's hide callback so the point is deselected when the panel closes.
    /// </summary>
    public void HideCall()
    {
        selected = false;
    }
}
