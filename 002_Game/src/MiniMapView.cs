/*
 * Drives the corner minimap HUD: it wires a MapItemCom to this view's widgets, shows the current
 * PVP area label, a floor progress bar inside tower dungeons, and a channel picker that can move
 * the hero to another channel. OnCreate binds child widgets once; OnShow and OnHide start and stop
 * map updates. OnAddUIListener and OnRemoveUIListener attach and detach the event handlers.
 * Channel data arrives asynchronously: OnShow and a click on the combo box call RequestChannels,
 * and the ON_CHANNELS_STATE event then fills the list in UpdateChannelInfo.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using FairyGUI.Utils;
using GameFramework;
using Proto;
using UnityEngine;

/// <summary>
/// Widgets of one marker in the tower progress bar, created in OnCreate and read by
/// UpdateTowerProcess.
/// </summary>
public class TowerCom
{
    public GComponent parent;
    public GImage unFinishImg;
    public GImage finishImg;
    public GTextField towerText;
}

public class MiniMapView : UIViewBase
{
    private MapItemCom mapItemCom;
    private GTextField txtMapName;
    private GTextField txtPos;
    private GTextField txtArea;
    private Controller ctHideMap;
    private Controller cActivityTips;
    private GComponent objDebug;
    private GButton transferBtn;
    private GButton btnChanngelCheck;
    private GComboBox cbChannel;
    private MainPunishTImeCom punishTime;
    
    private GComponent towerProcess;
    private GImage towerProImg;

    /// <summary>
    /// Filled in order tower1, tower2, tower3; UpdateTowerProcess treats index 0 as the bottom
    /// marker, index 1 as the hero's moving marker and index 2 as the top marker.
    /// </summary>
    private List<TowerCom> towerComs = new List<TowerCom>();
 
    public override void OnCreate(object obj = null)
    {
        txtMapName = view.GetChild("txtMapName").asTextField;
        txtPos = view.GetChild("txtPos").asTextField;
        txtArea = view.GetChild("txtArea").asTextField;
        ctHideMap = view.GetController("ctHideMap");
        cActivityTips = view.GetController("cActivityTips");
        objDebug = view.GetChild("objDebug").asCom;
        cbChannel = view.GetChild("btnChannel").asComboBox;
        transferBtn = view.GetChild("transfer").asButton;
        btnChanngelCheck = view.GetChild("btnChanngelCheck").asButton;
        btnChanngelCheck.onClick.Add(OnChanngelCheck);
        cbChannel.onClick.Add(OnClickChannel);
        cbChannel.onChanged.Add(OnChannelSelect);
        transferBtn.onClick.Add(OnClickTransfer);
        punishTime = view.GetChild("punishTIme") as MainPunishTImeCom;
        mapItemCom = view.GetChild("mapItemCom") as MapItemCom;
        // MapItemCom is given this view's own name and position fields and debug panel, so it
        // writes those itself; these setters only need to run once, before the first OnShow.
        mapItemCom.SetMapStyle(MapItemCom.CTStyle.MiniMap);
        mapItemCom.UseMapScale(true);
        mapItemCom.SetComMapParent(mapItemCom);
        mapItemCom.SetMainDebugCom(objDebug);
        mapItemCom.SetCommonDebugCom(objDebug);
        mapItemCom.SetMapShow(ctHideMap);
        mapItemCom.SetOnClick(OnClickMap);
        mapItemCom.SetMapName(txtMapName);
        mapItemCom.SetTxtPos(txtPos);
        // The debug panel stays hidden until a DebugMainMiniMap event reaches OnDebugMainMiniMap.
        objDebug.visible = false;
        
        towerProcess = view.GetChild("towerProcess").asCom;
        towerProImg = towerProcess.GetChild("proImg").asImage;
        txtArea.onClick.Add(OnTxtArea);

        // The prefab is expected to hold exactly the children tower1 to tower3, each with finish,
        // unfinish and towerText.
        for (int i = 0; i < 3; i++)
        {
            GComponent towerCom = towerProcess.GetChild("tower" + (i + 1)).asCom;
            GImage finishImg = towerCom.GetChild("finish").asImage;
            GImage unfinishImg = towerCom.GetChild("unfinish").asImage;
            GTextField floorText = towerCom.GetChild("towerText").asTextField;

            TowerCom newCom = new TowerCom();
            newCom.parent = towerCom;
            newCom.finishImg = finishImg;
            newCom.towerText = floorText;
            newCom.unFinishImg = unfinishImg;
            
            towerComs.Add(newCom);
        }
        
        // Paired with RemoveObjectBind in OnDestroy, so the binding lives as long as the view.
        RedManager.Instance.AddObjectBind(view, 45, 0f, 75f);
    }

    public override void OnDestroy()
    {
        RedManager.Instance.RemoveObjectBind(view, null);
        base.OnDestroy();
    }


    private void OnTxtArea(EventContext context)
    {
        ToolManager.Instance.ShowInterfaceHelpById("Area_Tip");
    }
    
    /// <summary>
    /// Runs on entering a tower dungeon and on every RoleMove event, so it is called often and
    /// recomputes the whole bar from the hero's current position each time.
    /// </summary>
    private void UpdateTowerProcess(object obj = null)
    {
        MapMeta mapMeta = DaoManager.Instance.Query(DBName.MapDB, MapModel.Instance.mapCode) as MapMeta;
        int myTowerFloor = 0;
        
        // A map whose Area is empty has no floors, so the bar is hidden and the markers are left
        // untouched.
        if (String.IsNullOrEmpty(mapMeta.Area))
        {
            towerProcess.visible = false;
            return;
        }
        
        towerProcess.visible = true;
        
        int maxTowerfloor = 7;
        int myTowerFloor2Y = 126;

        for (int i = 0; i < towerComs.Count; i++)
        {
            TowerCom towerCom = towerComs[i];
            towerCom.finishImg.visible = false;
            towerCom.unFinishImg.visible = true;
            
            // Only the middle marker shows the finished image, carries the hero's floor number and
            // moves vertically.
            if (i == 1)
            {
                towerCom.finishImg.visible = true;
                towerCom.unFinishImg.visible = false;
                
                if (CharManager.Instance.GetHeroAgent() != null)
                {
                    myTowerFloor = MapManager.Instance.GetMapAreaFloorByMapId(
                        CharManager.Instance.GetHeroAgent().GetPos(), MapModel.Instance.mapCode);

                    // Floor 0 means no floor was found for the position; the marker then keeps its
                    // old text and place.
                    if (myTowerFloor != 0)
                    {
                        towerCom.towerText.text = myTowerFloor.ToString();

                        if (myTowerFloor > 1 && myTowerFloor < maxTowerfloor)
                        {
                            // Each floor steps 126 / 6 = 21 px upward. Example: floor 3 gives 126
                            // - 21 * 2 = 84; floor 2 gives 105, clamped to 99; floor 6 gives 21,
                            // clamped to 29. The clamp keeps the marker between the bottom and top
                            // markers.
                            int y = Mathf.Clamp(myTowerFloor2Y - myTowerFloor2Y / (maxTowerfloor - 1) * (myTowerFloor - 1), 29, 99);
                            towerCom.parent.SetXY(0, y);    
                        }
                        else if (myTowerFloor == 1)
                        {
                            towerCom.parent.SetXY(0, myTowerFloor2Y);
                        }
                        else
                        {
                            // Floors at or above 7, and any other nonzero floor outside 1 to 6,
                            // put the marker at y = 0, the top.
                            towerCom.parent.SetXY(0, 0);
                        }
                    }
                }
            }
            else if (i == 2)
            {
                // The top marker always shows the fixed maximum of 7 and the bottom marker shows
                // 1.
                towerCom.towerText.text = maxTowerfloor.ToString();
            }
            else
            {
                towerCom.towerText.text = "1";
            }
        }
    }

    /// <summary>
    /// Map updates start here and stop in OnHide; the area label is refreshed and a channel request
    /// is sent, and its answer comes back later through ON_CHANNELS_STATE.
    /// </summary>
    public override void OnShow(int pageIdx, object obj = null)
    {
        mapItemCom.ShowMap = true;
        mapItemCom.StartUpdate();
        mapItemCom.Show();
        mapItemCom.OnNpcTaskStateUpdate(null);
        OnUpdataArea();
        punishTime.OnShow();
        GameModule.Instance.RequestChannels();
    }

    public override void OnHide()
    {
        mapItemCom.ShowMap = false;
        mapItemCom.RemoveUpdate();
        punishTime.OnHide();
    }

    private void OnDebugMainMiniMap(object obj)
    {
        objDebug.visible = true;

    }


    /// <summary>
    /// Every registration here must have a matching entry in OnRemoveUIListener with the same
    /// delegate, or the handler stays attached after removal.
    /// </summary>
    public override void OnAddUIListener()
    {
        AddListener(UIEventType.DebugMainMiniMap, OnDebugMainMiniMap);
        AddListener(UIEventType.OnSceneChangeFinish, OnSceneChangeFinish);
        AddListener(UIEventType.OnCharUpdate, mapItemCom.OnCharUpdate);
        AddListener(UIEventType.OnFindPathUpdate, mapItemCom.OnPathUpdate);
        AddListener(UIEventType.OnNpcTaskStateUpdate, mapItemCom.OnNpcTaskStateUpdate);
        AddListener(UIEventType.OnMiniMapPointFocusChange, mapItemCom.OnPointFocuStateChange);
        AddListener(UIEventType.TeamDataChange, mapItemCom.OnTeamDataUpdate);
        AddListener(UIEventType.GuildMyGuildMebChange, mapItemCom.OnGuildDataUpdate);
        AddListener(UIEventType.ON_CHANNELS_STATE, UpdateChannelInfo);
        AddListener(UIEventType.RoleMove, UpdateTowerProcess);
        AddListener(UIEventType.OnTerriWarInfo, mapItemCom.OnTerriWarUpdate);
        AddListener(UIEventType.OnPlayerPosChange, mapItemCom.OnPlayerPosChange);
        AddListener(UIEventType.ChallengerSafeRangeUpdata, mapItemCom.OnChallengerSafeRangeUpdata);
        AddListener(UIEventType.ChallengerStage, mapItemCom.OnChallengerStageUpdata);
        AddListener(UIEventType.OnBuffHideChange, mapItemCom.OnHideChange);
        // Watches hero property 1413 and refreshes the area label through OnBattleAreaChange.
        PropertyObserverManager.Instance.AddMineListener(1413, OnBattleAreaChange);
        punishTime.OnAddUIListener();
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.DebugMainMiniMap, OnDebugMainMiniMap);
        RemoveListener(UIEventType.OnSceneChangeFinish, OnSceneChangeFinish);
        RemoveListener(UIEventType.OnCharUpdate, mapItemCom.OnCharUpdate);
        RemoveListener(UIEventType.OnFindPathUpdate, mapItemCom.OnPathUpdate);
        RemoveListener(UIEventType.OnNpcTaskStateUpdate, mapItemCom.OnNpcTaskStateUpdate);
        RemoveListener(UIEventType.OnMiniMapPointFocusChange, mapItemCom.OnPointFocuStateChange);
        RemoveListener(UIEventType.TeamDataChange, mapItemCom.OnTeamDataUpdate);
        RemoveListener(UIEventType.GuildMyGuildMebChange, mapItemCom.OnGuildDataUpdate);
        RemoveListener(UIEventType.ON_CHANNELS_STATE, UpdateChannelInfo);
        RemoveListener(UIEventType.RoleMove, UpdateTowerProcess);
        RemoveListener(UIEventType.OnTerriWarInfo, mapItemCom.OnTerriWarUpdate);
        RemoveListener(UIEventType.OnPlayerPosChange, mapItemCom.OnPlayerPosChange);
        RemoveListener(UIEventType.ChallengerSafeRangeUpdata, mapItemCom.OnChallengerSafeRangeUpdata);
        RemoveListener(UIEventType.ChallengerStage, mapItemCom.OnChallengerStageUpdata);
        RemoveListener(UIEventType.OnBuffHideChange, mapItemCom.OnHideChange);
        PropertyObserverManager.Instance.RemoveMineListener(1413, OnBattleAreaChange);
        punishTime.OnRemoveUIListener();
    }

    private void UpdateChannelInfo(object obj)
    {
        // Each combo entry gets a display title and a value string; the value doubles as a
        // connection flag.
        List<ChannelData> channelList = obj as List<ChannelData>;
        int curChannelId = GetCurChannel();
        int curChannelIndex = 0;
        string[] titles = new string[channelList.Count];
        string[] values = new string[channelList.Count];
        for (int i = 0; i < channelList.Count; i++)
        {
            ChannelData channelData = channelList[i];
            titles[i] = LanguageManager.GetFormat("MiniMap_5", channelData.id);
            if (channelData.state == EnumGsState.Disconnect)
            {
                // A disconnected channel's value is offset by 10000, so id 2 becomes "10002";
                // OnChannelSelect and OnChanngelCheck reject values of 10000 or more.
                values[i] = (channelData.id + 10000).ToString();
            }
            else
            {
                values[i] = channelData.id.ToString();
            }

            if (curChannelId == channelData.id)
            {
                // If the current channel is not in the list, the selection stays on the first
                // entry.
                curChannelIndex = i;
            }
        }

        cbChannel.items = titles;
        cbChannel.values = values;
        cbChannel.UpdateDropdownList();
        cbChannel.selectedIndex = curChannelIndex;
        // The dropdown's inner list is set as well so its highlighted row matches the combo box
        // selection.
        cbChannel.dropdown.GetChild("list").asList.selectedIndex = curChannelIndex;
        // Channel ids of 10 or more show the single text MiniMap_7 instead of a numbered title.
        cbChannel.text = curChannelId >= 10 ? LanguageManager.Get("MiniMap_7") : LanguageManager.GetFormat("MiniMap_5", curChannelId);
    }

    private void OnSceneChangeFinish(object obj)
    {
        OnUpdataArea();
        mapItemCom.OnSceneChangeFinish(obj);
    }

    private void OnCharUpdateCall()
    {
    }


    private void OnClickMap(object obj)
    {
        if (FunOpenManager.Instance.CheckFunOpen(EnumFunctionId.Map, true))
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.MapView, TerritoryModel.Instance.WorldMapShowPage);
    }

    private void OnClickTransfer()
    {
        if (FunOpenManager.Instance.CheckFunOpen(EnumFunctionId.Transfer, true))
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.TransmitView, 0);
    }

    /// <summary>
    /// Checks run in order and the first failing one shows its tip line and returns: the map's GsId
    /// must be 255, the selected channel must not carry the 10000 offset, and the hero must not be
    /// in a dungeon or a monster siege.
    /// </summary>
    private void OnChanngelCheck(EventContext context)
    {
        int curMapGSid = MapModel.Instance.mapmeta.GsId;
        if (curMapGSid != 255)
        {
            ToolManager.Instance.ShowTipLineByLanguageId("MiniMap_2");
            return;
        }
        int selectGSIndex = int.Parse(cbChannel.value);
        if (selectGSIndex >= 10000)
        {
            ToolManager.Instance.ShowTipLineByLanguageId("MiniMap_4");
            return;
        }
        bool inDunage = DungeonModel.Instance.CheckInDungeon() || MonsterSiegeModel.Instance.InMonsterSiege();
        if (inDunage)
        {
            ToolManager.Instance.ShowTipLineByLanguageId("MiniMap_8");
            return;
        }
    }

    private void OnClickChannel(EventContext context)
    {
        GameModule.Instance.RequestChannels();
    }

    /// <summary>
    /// A jump is sent only when a different, connected channel is picked; auto attack, auto fight,
    /// follow and pathfinding are stopped first.
    /// </summary>
    private void OnChannelSelect(EventContext context)
    {
        int selectGSIndex = int.Parse(cbChannel.value);
        if (GetCurChannel() != selectGSIndex && selectGSIndex < 10000)
        {
            MonoSingleton<AIManager>.Instance.StopAutoAttack();
            MonoSingleton<AIManager>.Instance.StopAutoFight();
            MonoSingleton<AIManager>.Instance.StopFollow();
            Singleton<AIFindPathModel>.Instance.StopFindPath();
            // Channel ids shown in the UI are one-based, so the zero-based index is sent back.
            GameModule.Instance.SendJumpGS(selectGSIndex - 1);
        }

        // Always resets the box to the hero's current channel, whether or not a jump was sent.
        OnChannelChange();
    }


    private int GetCurChannel()
    {
        // The hero property holds a zero-based channel; adding 1 gives the one-based id used in
        // titles and values.
        int curChannelId = (int)HeroModel.Instance.GetIntProp(PropCode.Attr_CurGsChannel) + 1;
        return curChannelId;
    }

    private void OnChannelChange()
    {
        int curChannelId = GetCurChannel();
        cbChannel.value = curChannelId.ToString();
        cbChannel.text = curChannelId >= 10 ? LanguageManager.Get("MiniMap_7") : LanguageManager.GetFormat("MiniMap_5", curChannelId);
    }

    /// <summary>
    /// Picks what the activity tips area shows: controller page 2 with the tower bar inside a tower
    /// dungeon, otherwise page 1 with a coloured PVP area label.
    /// </summary>
    private void OnUpdataArea()
    {

        var curDungeonBase = DungeonModel.Instance.curDungeonMeta;

        if (curDungeonBase != null && curDungeonBase.SubType == EnumDungeonSubType.Tower)
        {
            cActivityTips.selectedIndex = 2;
            UpdateTowerProcess();
            return;
        }
        
        cActivityTips.selectedIndex = 1;
        EnumPVPRange range;
        // Battle area type 3 wins over the safe-map check; otherwise a safe map shows Safe, and
        // any other type is cast straight to EnumPVPRange.
        if (3 == (int)HeroModel.Instance.GetIntProp(PropCode.Attr_BattleAreaType))
        {
            range = EnumPVPRange.PVP;
        }
        else
        {
            if (MapModel.Instance.IsSafeMap())
            {
                range = EnumPVPRange.Safe;
            }
            else
            {
                range = (EnumPVPRange)(int)HeroModel.Instance.GetIntProp(PropCode.Attr_BattleAreaType);
                // Type 0 is shown as Freedom.
                if (range == 0)
                {
                    range = EnumPVPRange.Freedom;
                }
            }
        }
        // The language key is built from the enum's integer, PVP_Area_ followed by that number.
        txtArea.text = LanguageManager.GetFormat("MainView_5", LanguageManager.Get(string.Format("PVP_Area_{0}", ((int)range))));
        switch (range)
        {
            case EnumPVPRange.Safe:
                txtArea.color = ToolManager.Instance.GetColorByCode("3DEE34");
                break;
            case EnumPVPRange.Freedom:
                txtArea.color = ToolManager.Instance.GetColorByCode("EAE6D0");
                break;
            // None and PVP share the same colour; ranges not listed keep the label's previous
            // colour.
            case EnumPVPRange.None:
            case EnumPVPRange.PVP:
                txtArea.color = ToolManager.Instance.GetColorByCode("E24535");
                break;
        }
    }

    /// <summary>
    /// Ignores the changed property and rebuilds the whole area display.
    /// </summary>
    private void OnBattleAreaChange(PropertyData.Property property = null)
    {
        OnUpdataArea();
    }
}
