/*
 * Builds a teleport panel whose entries are grouped by area, and sends the teleport request for
 * the chosen entry. SetAreaDatas rebuilds areaDatas from ConveyDB and ConveyAreaDB. It first adds
 * a world group of city entries the hero's level allows, then adds one group for each area
 * unlocked by the current season. The context field, set on every OnShow, picks one of two modes.
 * Mode 0 lists every entry, and mode 1 lists only entries with ShowInBuilding set, uses
 * BuildingCost instead of Cost, and sends a different request argument. The selected area row
 * decides which group the transmit list renders, and a click runs the checks and then a progress
 * bar whose callback sends the request.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

/// <summary>
/// One row of the area list: the name shown and the entries listed while that row is selected.
/// </summary>
public class AreaData 
{
    public string areaName;
    public List<ConveyMeta> conveyMetas = new List<ConveyMeta>();
}

public class TransmitView : UIPanelBase
{
    private MidTransmitView _uiMid;
    /// <summary>
    /// Rebuilt on every OnShow; an area-list item index equals an index into this list, and both
    /// renderers and the click handler index it by areaList.selectedIndex.
    /// </summary>
    List<AreaData> areaDatas = new List<AreaData>();
    /// <summary>
    /// The delayed transfer callback reads this value again when the bar completes, so it is the
    /// value at that moment that picks the request argument.
    /// </summary>
    int context = 0;//0=传送界面，1=引路客

    public int GetCurrentSeason()
    {
        return Singleton<SeasonModel>.Instance.GetCurSeason();
    }

    public void SetAreaDatas()
    {
        // Cleared first so that repeated OnShow calls replace the groups instead of appending
        // duplicates.
        areaDatas.Clear();
        var worldArea = new AreaData();
        worldArea.areaName = LanguageManager.Get("QuickTrans_8");
        List<ConveyMeta> metas = new List<ConveyMeta>();
        var arrPool = Singleton<DaoManager>.Instance.QueryAll(DBName.ConveyDB);
        int hasLvl = Singleton<HeroModel>.Instance.GetLevel();
        foreach (var item in arrPool)
        {
            ConveyMeta data = (item as ConveyMeta);
            // The world group takes only City entries with TypeID 1, and it is the only group
            // filtered by hero level.
            if (data.Type != (int) DirverMapType.City || data.TypeID != 1) continue;
            if (hasLvl < data.NeedLv) continue;
            if (context == 1)
            {
                if (data.ShowInBuilding == 1)
                {
                    metas.Add(data);
                }
            }
            else
            {
                metas.Add(data);
            }
        }
        worldArea.conveyMetas = metas;
        // In mode 1 an empty world group is dropped, while in mode 0 it is always added, so the
        // area list then has at least one row.
        if (context == 1)
        {
            if (metas.Count > 0)
            {
                areaDatas.Add(worldArea);
            }
        }
        else
        {
            areaDatas.Add(worldArea);
        }
        
        var season = GetCurrentSeason();
        var areaPool = Singleton<DaoManager>.Instance.QueryAll(DBName.ConveyAreaDB);
        foreach (var item in areaPool)
        {
            var area = (item as ConveyAreaMeta);
            // Areas whose Season is above the current season are skipped; with current season 2,
            // areas with Season 0, 1 and 2 are listed.
            if (area.Season >season) continue;
            var data = new AreaData();
            data.areaName = area.AreaNane;
            List<ConveyMeta> areaMetas = new List<ConveyMeta>();
            // Area groups apply no level filter, so locked entries are listed and are refused on
            // click by the NeedLv check.
            var conveyDatas = Singleton<DaoManager>.Instance.QueryAll(DBName.ConveyDB);
            foreach (var convey in conveyDatas)
            {
                var meta = (convey as ConveyMeta);
                if (meta.Type != (int) DirverMapType.City) continue;
                if(meta.Area != area.AreaId)continue;
                if (context == 1)
                {
                    if (meta.ShowInBuilding == 1)
                    {
                        areaMetas.Add(meta);
                    }
                }
                else
                {
                    areaMetas.Add(meta);
                }
            }
            data.conveyMetas = areaMetas;
            // An empty area group is left out in both modes.
            if (areaMetas.Count > 0)
            {
                areaDatas.Add(data);
            }
        }
    }

    public override void OnInitUIMid()
    {
        _uiMid = new MidTransmitView(view);
    }

    /// <summary>
    /// 初始化（只执行一次）
    /// </summary>
    public override void OnCreate(object obj = null)
    {
        InitBtnClose(_uiMid.btnClose);

        // 遮罩层
        InitMaskLayer();

        _uiMid.areaList.onClickItem.Add(OnClickAreaItem);
        _uiMid.areaList.itemRenderer = OnAreaItemRender;
        _uiMid.transmitList.itemRenderer = OnTransfomitItemRender;
    }
    
    /// <summary>
    /// 显示界面
    /// </summary>
    public override void OnShow(int pageIdx ,object obj = null)
    {
        if (obj != null)
        {
            // The argument must be a boxed int; the cast throws otherwise.
            context = (int)obj;
        }
        else
        {
            context = 0;
        }
        SetAreaDatas();
        _uiMid.areaList.numItems = areaDatas.Count;
        // The selection survives between shows; it is set to 0 only when nothing is selected yet.
        if (_uiMid.areaList.selectedIndex < 0)
        {
            _uiMid.areaList.selectedIndex = 0;
        }
        // Clamps a stale selection to the rebuilt groups. A previous index of 3 with 2 groups
        // gives 1, and 0 groups gives -1, which empties the transmit list.
        var index = Mathf.Min(areaDatas.Count - 1, _uiMid.areaList.selectedIndex);
        //设置当前传送阵
        _uiMid.transmitList.numItems = index >= 0 ? areaDatas[index].conveyMetas.Count : 0;
        var curMapMeta = Singleton<MapModel>.Instance.mapmeta;
        _uiMid.title.text = curMapMeta.MapName;
    }
    
    private void RefreshListItem()
    {
        // Setting numItems makes FairyGUI call OnTransfomitItemRender once per index of the
        // selected group.
        if (areaDatas[_uiMid.areaList.selectedIndex].conveyMetas.Count == 0)
        {
            _uiMid.transmitList.numItems = 0;
        }
        else
        {
            _uiMid.transmitList.numItems = areaDatas[_uiMid.areaList.selectedIndex].conveyMetas.Count;
        }
    }

    private void OnClickAreaItem()
    {
        RefreshListItem();
    }

    private void OnTransfomitItemRender(int index, GObject obj)
    {
        var data = areaDatas[_uiMid.areaList.selectedIndex].conveyMetas;
        if (data.Count <= 0) return;
        if (data[index] == null) return;
        var cData = data[index];
        // Cost strings have the form "id:count"; when Cost is empty the defaults are item 3 and
        // count 0.
        int costId = 3;
        int costNum = 0;
        // BuildingCost is read only when Cost is non-empty, and in mode 1 it replaces both parts.
        // For example, Cost "5:100" with BuildingCost "7:20" gives item 7, count 20.
        if (!string.IsNullOrEmpty(cData.Cost))
        {
            costId = int.Parse(cData.Cost.Split(':')[0]);
            if (context == 1)
            {
                costId = int.Parse(cData.BuildingCost.Split(':')[0]);
            }
            costNum = int.Parse(cData.Cost.Split(':')[1]);
            if (context == 1)
            {
                costNum = int.Parse(cData.BuildingCost.Split(':')[1]);
            }
        }
        string iconUrl = Singleton<ItemModel>.Instance.GetItemImageById(costId);
        var item = obj.asCom;
        item.GetChild("title").text = cData.MapName;
        item.GetChild("level").text = string.Format(LanguageManager.Get("QuickTrans_9"), cData.NeedLv);
        var button = item.GetChild("btnTransmit").asButton;
        // Set replaces any handler left from a reused item, and data stores the entry's index
        // within the selected group for the click handler.
        button.onClick.Set(OnClickTransmitBtn);
        button.data = index;
        button.asButton.GetChild("icon").asLoader.url = iconUrl;
        button.GetChild("title").asTextField.text = costNum.ToString();
    }

    private void OnAreaItemRender(int index, GObject obj)
    {
        obj.asCom.GetChild("title").asTextField.text = areaDatas[index].areaName;
    }

    /// <summary>
    /// 点击遮罩层(可选,继承实现)
    /// </summary>
    public override void OnClickMask()
    {
        Hide();
    }

    private void OnClickTransmitBtn(EventContext context)
    {
        int index = (int) (context.sender as GObject).data;
        var data = areaDatas[_uiMid.areaList.selectedIndex].conveyMetas;
        if (data.Count <= 0) return;
        if (data[index] == null) return;
        ConveyMeta cData = data[index];
        // Recomputes the cost exactly as the renderer does so that the count checked matches the
        // count displayed.
        int costId = 3;
        int costNum = 0;
        if (!string.IsNullOrEmpty(cData.Cost))
        {
            costId = int.Parse(cData.Cost.Split(':')[0]);
            if (this.context == 1)
            {
                costId = int.Parse(cData.BuildingCost.Split(':')[0]);
            }
            costNum = int.Parse(cData.Cost.Split(':')[1]);
            if (this.context == 1)
            {
                costNum = int.Parse(cData.BuildingCost.Split(':')[1]);
            }
        }
        
        //死亡状态不允许传送
        if (MonoSingleton<CharManager>.Instance.GetHeroAgent().GetComponent<ComHero>().IsDeadOrDeadState())
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("QuickTrans_10"));
            return;
        }

        if (Singleton<HeroModel>.Instance.GetLevel() < cData.NeedLv)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("QuickTrans_11"));
            return;
        }

        // The checks run in order: dead, level, inside a dungeon, and then item count. When the
        // items are insufficient no tip is shown here and nothing happens.
        if (Singleton<DungeonModel>.Instance.curDungeonId > 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("DungeonModule_31"));
            return;
        }

        // 检查材料
        if (Singleton<ItemModel>.Instance.CheckItemCount(costId, costNum))
        {
            // 倒计时条器

            Singleton<ToolManager>.Instance.ShowTransferProgramBar(() =>
            {
                // 死亡状态不允许传送
                if (MonoSingleton<CharManager>.Instance.GetHeroAgent().GetComponent<ComHero>()
                    .IsDeadOrDeadState()) {
                    // Death is checked again because the hero may die while the bar runs; the
                    // transfer is then dropped silently.
                    return;
                }

                // 终止战斗
                MonoSingleton<AIManager>.Instance.StopAutoFight();
                // 终止寻路
                Singleton<AIFindPathModel>.Instance.StopFindPath();
                // 终止跟随
                MonoSingleton<AIManager>.Instance.StopFollow();

                // 传送申请

                if (this.context == 1)
                {
                    // Mode 1 sends argument 2 and mode 0 sends 1, using the entry's idx.
                    Singleton<CharModule>.Instance.SendTransmitReq(cData.idx, 2);
                }
                else
                {
                    Singleton<CharModule>.Instance.SendTransmitReq(cData.idx, 1);
                }
            }, -1f, "MainViewTihsi_3");
        }
    }
}
