/*
 * Shows the guild buffs offered at the current level of guild building type 1 in a virtual list
 * padded to at least six slots, and the buffs in use in a second list of two fixed slots.
 * UpdateView rebuilds both lists from the level's config JSON and the guild base data, then calls
 * UpdateSelectView. UpdateSelectView stores the selected buff id in _sendBuffId and sets the cost
 * label, and OnClickBuy sends that id. Clicking a filled slot in either list opens the buff tip
 * panel. A guild info change triggers a full rebuild, while a buff change only recalculates the
 * selection.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using LitJson;
public class GuildChamberView : UIViewBase 
{
    /// <summary>
    /// Buffs offered at the building's level, each with a buff id, a badge cost and a task id,
    /// indexed by the row of _listSkill.
    /// </summary>
    List<GuildBUffData>     _showBuffList = new List<GuildBUffData>();
    /// <summary>
    /// Buffs currently in use, read from the guild base data "buff" and indexed by the row of
    /// _listSkill2.
    /// </summary>
    List<UsedBuffData>      _useBuffList = new List<UsedBuffData>();
    GObject                 _labCost;
    GLoader                 _bg;
    GObject                 _btnBuy;
    GButton                 _checkAuto;
    GList                   _listSkill;
    GList                   _listSkill2;
    /// <summary>
    /// Last row of _listSkill that held data, restored when an empty padding slot is clicked.
    /// </summary>
    int                     _oldSelectIdx;
    /// <summary>
    /// Buff id from the last valid selection; while it is 0, OnClickBuy sends nothing.
    /// </summary>
    int                     _sendBuffId;
    GImage                  _redBuy;     //红点
    public override void OnCreate(object obj = null)
    {
        GLoader bg = view.GetChild("Bg").asLoader;
        bg.url = "UI/AABigPic/bg_yst_dk.png";
        
        _btnBuy = view.GetChild("btnBuy");
        _btnBuy.onClick.Set(OnClickBuy);

        _checkAuto = view.GetChild("checkAuto").asButton;
        _checkAuto.onClick.Set(OnClickAuto);

        _listSkill = view.GetChild("listSkill").asList;
        _listSkill.itemRenderer = OnItemRender;
        // A virtual list reuses item components, so OnItemRender must reset every child for each
        // index, including empty rows.
        _listSkill.SetVirtual();
        _listSkill.onClickItem.Set(OnClickItem);

        _listSkill2 = view.GetChild("listSkill2").asList;
        _listSkill2.itemRenderer = OnItemRender2;
        _listSkill2.onClickItem.Set(OnClickItem2);

        _labCost = view.GetChild("labCost");
        _redBuy = view.GetChild("redBuy").asImage;
    }
    
    public void OnItemRender(int index, GObject gObj)
    {
        GComponent item = gObj as GComponent;
        if (item != null)
        {
            // Rows past the end of _showBuffList are padding and render as empty slots with null
            // data.
            GuildBUffData data =  index < _showBuffList.Count ? _showBuffList[index] : null;              
            item.data = data;

            GComponent iconCom     = item.GetChild("viewIcon").asCom;
            Controller cUi         = iconCom.GetController("cUi");
            Controller cSelect     = item.GetController("cSelect");
            GImage red             = item.GetChild("imgRed").asImage;
            Controller showLv      = item.GetController("ctShowLv");
            CommonScrollingTextCom txtNameWrap = item.GetChild("txtName") as CommonScrollingTextCom;
            showLv.selectedIndex = 1;
            red.visible = false;
            if(data != null)
            {
                // buffID is looked up as a combination id, and the buff actually shown comes from
                // GetBuffIDInGuildChamber, then BuffDB for the icon and name.
                BuffCombinationMeta combinationMeta = Singleton<DaoManager>.Instance.Query(DBName.BuffCombinationDB, data.buffID) as BuffCombinationMeta;
                int selectBuffId = combinationMeta.GetBuffIDInGuildChamber();
                cUi.selectedIndex = 1;
                BuffMeta buffData = Singleton<DaoManager>.Instance.Query(DBName.BuffDB, selectBuffId) as BuffMeta;
                if(buffData != null)
                {
                    var iconId = buffData.BigIconId;
                    iconCom.GetChild("imgIcon").asLoader.url = Singleton<SkillModule>.Instance.GetSkillIconPath(iconId);
                    txtNameWrap.SetData(buffData.Name);
                }

                // cSelect follows GuildBuildModule's selection state, not the list's selected row.
                if (Singleton<GuildBuildModule>.Instance.IsSelectBuff(selectBuffId))
                {
                    cSelect.selectedIndex = 1;
                }
                else
                {
                    cSelect.selectedIndex = 0;
                }
            }
            else
            {
                cUi.selectedIndex = 0;
                txtNameWrap.SetData("");
                cSelect.selectedIndex = 0;
            }
        }
    }

    public void OnClickItem(EventContext eventContext)
    {
        GComponent uiView   = eventContext.data as GComponent;
        GuildBUffData data  = uiView.data as GuildBUffData;
        // Clicking an empty padding slot puts the previous selection back, so padding never
        // becomes the selected row.
        if (data == null)
        {
            _listSkill.selectedIndex = _oldSelectIdx;
            return;
        }
        _oldSelectIdx = _listSkill.selectedIndex;
        UpdateSelectView();

        GameData tipParam = new GameData();
        tipParam["isBuff"] = true;
        tipParam["buffId"] = data.buffID;
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GuildSkillTipView, 0, false, tipParam);
    }

    public void OnItemRender2(int index, GObject gObj)
    {
        GComponent item = gObj as GComponent;
        if (item != null)
        {
            GComponent iconCom  = item.GetChild("viewIcon") as GComponent;
            item.GetController("cUi").selectedIndex     = 1;
            UsedBuffData data = index < _useBuffList.Count ? _useBuffList[index] : null;
            // Rows past the end of _useBuffList clear item.data, so OnClickItem2 ignores clicks on
            // them.
            if (data != null)
            {
                item.data = data;
                BuffCombinationMeta combinationMeta = Singleton<DaoManager>.Instance.Query(DBName.BuffCombinationDB, data.buffId) as BuffCombinationMeta;
                int selectBuffId = combinationMeta.GetBuffIDInGuildChamber();
                iconCom.GetController("cUi").selectedIndex = 1;
                BuffMeta cfgMeta = Singleton<DaoManager>.Instance.Query(DBName.BuffDB, selectBuffId) as BuffMeta;
                if (cfgMeta != null)
                {
                    iconCom.GetChild("imgIcon").asLoader.url = Singleton<SkillModule>.Instance.GetSkillIconPath(cfgMeta.BigIconId);
                    item.GetChild("title").text = cfgMeta.Name;
                }
                item.GetController("cSelect").selectedIndex = 0;

            }
            else
            {
                item.data = null;
                iconCom.GetController("cUi").selectedIndex = 0;
                item.GetChild("title").text = "";
            }
        }
    }

    public void OnClickItem2(EventContext eventContext)
    {
        GComponent uiView = eventContext.data as GComponent;
        // Empty slots carry null data and open no tip.
        if (uiView.data == null)
        {
            return;
        }
        UsedBuffData data = (UsedBuffData)uiView.data;

        GameData tipParam = new GameData();
        tipParam["isBuff"] = true;
        tipParam["buffId"] = data.buffId;
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GuildSkillTipView, 0, false, tipParam);
    }

    public void OnClickBuy()
    {
        if (_sendBuffId != 0)
        {
            Singleton<GuildBuildModule>.Instance.SendBuyBuff(_sendBuffId);
        }
    }

    public void OnClickAuto()
    {
        int autoState = 0;
        if (_checkAuto.selected)
        {
            autoState = 1;
        }
        // Only sends the request; the checkbox is set again from "buffauto" the next time
        // UpdateView runs.
        Singleton<GuildBuildModule>.Instance.SendSetAutoBuff(autoState == 1);
    }


    public override void OnShow(object obj = null)
    {
        UpdateView();
        // Buying and the auto toggle both need guild authority index 6, otherwise they are
        // disabled.
        _btnBuy.enabled = Singleton<GuildModel>.Instance.IsSelfHaveAuthorityByIndex(6);
        _checkAuto.enabled = Singleton<GuildModel>.Instance.IsSelfHaveAuthorityByIndex(6);
        // Opening the screen clears the buy-buff login red dot and refreshes the red point.
        Singleton<GuildModel>.Instance.SetLoginRed(EnumLoginRedType.BuyBuff, false, refreshRed: true);
    }

    public void UpdateView(object obj = null)
    {
        _checkAuto.selected      = Singleton<GuildModel>.Instance.GetBaseDataNumProperty("buffauto") != 0;
        int buildLv              = Singleton<GuildModel>.Instance.GetGuildBuildLevelByType(1);
        GuildAssemblyHallMeta cfg = Singleton<DaoManager>.Instance.Query(DBName.GuildAssemblyHallDB, buildLv) as GuildAssemblyHallMeta;
        // Each element is a triple, e.g. [101, 50, 3] becomes buffID 101, badge cost 50, taskID 3.
        var buffData = Singleton<ToolManager>.Instance.GetDecodeJsonData(cfg.Buff);
        _showBuffList.Clear();
        for (int i = 0; i < buffData.Count; i++)
        {
            GuildBUffData subData = new GuildBUffData();
            subData.buffID    = (int)buffData[i][0];
            subData.badge     = (int)buffData[i][1];
            subData.taskID    = (int)buffData[i][2];
            _showBuffList.Add(subData);
        }

        _useBuffList.Clear();
        JsonData buff = Singleton<GuildModel>.Instance.GetBaseDataProperty("buff");
        // Each element is a pair [buffId, buffTime].
        for (int i = 0; i < buff.Count; i++)
        {
            UsedBuffData subData = new UsedBuffData();
            subData.buffId      = (int)buff[i][0];
            subData.buffTime    = (int)buff[i][1];
            _useBuffList.Add(subData);
        }

        // At least six rows: 4 offered buffs give 6 rows with the last two empty, and 8 give 8.
        _listSkill.numItems     = Math.Max(_showBuffList.Count, 6);
        // Always two rows, so used buffs beyond the second are not shown.
        _listSkill2.numItems    = 2;

        // Selects the first row when nothing is selected, so the cost label and _sendBuffId are
        // set on first open.
        if (_listSkill.selectedIndex == -1)
        {
            _listSkill.selectedIndex = 0;
        }

        _redBuy.visible = Singleton<GuildModel>.Instance.IsBuffBuyRed();

        UpdateSelectView();
    }

    public void UpdateSelectView(object obj = null)
    {
        // With no selection or a padding row selected, _sendBuffId and the cost label keep their
        // previous values.
        if(_listSkill.selectedIndex < 0 || _listSkill.selectedIndex >= _showBuffList.Count)
        {
            return;
        }
        GuildBUffData data  = _showBuffList[_listSkill.selectedIndex];
        if (data == null)
        {
            return;
        }
        _sendBuffId         = data.buffID;
        var guildFund       = Singleton<GuildModel>.Instance.GetGuildFund();
        // First color when the guild fund covers the badge cost, second otherwise, e.g. fund 40
        // against cost 50 picks "a73939".
        string color        = guildFund >= data.badge ? "EFC979" : "a73939";
        _labCost.text       = LanguageManager.GetFormat("Guild_Ui_15", color, data.badge);
    }

    public override void OnAddUIListener()
    {
        // A guild info change rebuilds both lists, while a buff change only recomputes the
        // selected cost.
        AddListener(UIEventType.GuildMyGuildInfoChange,     UpdateView);
        AddListener(UIEventType.GuildBuffChange,            UpdateSelectView);
    }

    public override void OnRemoveUIListener()
    {
        // Removes the same handler pairs that OnAddUIListener added.
        RemoveListener(UIEventType.GuildMyGuildInfoChange,  UpdateView);
        RemoveListener(UIEventType.GuildBuffChange,         UpdateSelectView);
    }
}
