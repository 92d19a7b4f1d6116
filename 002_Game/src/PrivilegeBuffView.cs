/*
 * Shows a two-card panel: the player's active V3 privilege buff and, when one exists, the next
 * higher privilege tier that would improve it. On each refresh, UpdateData filters the privilege
 * table, picks the current and next tiers and builds text rows from the buff tables. UpdateUI then
 * sets the list count so FairyGUI renders each card from those rows, and UpdateText fills the
 * counters on card 0. A repeating timer rewrites the remaining buff minutes on card 0. Card 0's
 * button requests the daily buff, and card 1's button opens the privilege panel at the matching
 * tier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LitJson;
using NetCmd;
using FairyGUI;

/// <summary>
/// Rebuilds all of its state on each show or privilege update event, so no field needs to survive
/// from an earlier refresh.
/// </summary>
public class PrivilegeBuffView : UIPanelBase
{
    private MidPrivilegeBuffView _uiMid;
    
    // 当前生效的特权
    private PrivilegeV3Meta currentV3Meta;
    /// <summary>
    /// Null when no higher tier in PrivilegeCfg improves on the current one; in that case only card
    /// 0 is rendered.
    /// </summary>
    private PrivilegeV3Meta nextV3Meta;
    /// <summary>
    /// Privilege rows the player may see, kept in table order; GetNextPrivilegeMeta only searches
    /// this list, so it must be filled first.
    /// </summary>
    private List<PrivilegeV3Meta> PrivilegeCfg = new List<PrivilegeV3Meta>();
    
    /// <summary>
    /// Text rows for card 0, in this order: daily count, duration in minutes, level range, then for
    /// each buff a name row followed by its effect rows.
    /// </summary>
    private List<string> currentList = new List<string>();
    
    /// <summary>
    /// Same row layout as currentList but for the next tier; OnRenderNextListDescItem relies on row
    /// positions 0, 1 and 3.
    /// </summary>
    private List<string> nextList = new List<string>();
    
    /// <summary>
    /// Refreshes the remaining-time text; each UpdateText replaces it, and OnHide stops it.
    /// </summary>
    private Timer _buffTimer;

    public override void OnInitUIMid()
    {
        _uiMid = new MidPrivilegeBuffView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBtnClose(_uiMid.btnClose);
        // Each card in listBuff is drawn by this renderer when numItems is set in UpdateUI.
        _uiMid.listBuff.itemRenderer = OnRenderListBuffItem;
    }
    
    public override void OnClickMask()
    {
        Hide();
    }
    
    public override void OnShow(int pageIdx, object obj = null)
    {
        UpdateUI();
    }

    private void UpdateUI(object obj = null)
    {
        // Must run before numItems is set, because setting numItems renders the cards right away
        // and the renderers read the lists and metas.
        UpdateData();
        if (nextV3Meta == null)
        {
            _uiMid.listBuff.numItems = 1;
        }
        else
        {
            _uiMid.listBuff.numItems = 2;
        }
        // Runs after the list count is set, because it reads card 0 through GetChildAt(0).
        UpdateText();
    }

    private void OnRenderListBuffItem(int index, GObject item)
    {
        var comItem = item.asCom;
        var cBg = comItem.GetController("cBg");
        var cLevel = comItem.GetController("cLevel");
        var listDesc = comItem.GetChild("listDesc").asList;
        var btnCur = comItem.GetChild("btnCur").asButton;
        var btnNext = comItem.GetChild("btnNext").asButton;

        // Card 0 is the current tier and card 1 the next, so the background page matches the card
        // index.
        cBg.selectedIndex = index;
        if (index == 0)
        {
            // PrivilegeType is 1-based while controller pages are 0-based, so type 1 selects page
            // 0.
            cLevel.selectedIndex = currentV3Meta.PrivilegeType - 1;
            listDesc.itemRenderer = OnRenderCurListDescItem;
            listDesc.numItems = currentList.Count;
            // Set replaces any earlier handler, so re-rendering a card never stacks click
            // callbacks.
            btnCur.onClick.Set(OnClickNormalBtn);
            Singleton<RedManager>.Instance.SetBtnRedPointState(btnCur, Singleton<RechargeModule>.Instance.IsCanGetBuff(), 14, -5);
        }
        else
        {
            cLevel.selectedIndex = nextV3Meta.PrivilegeType - 1;
            listDesc.itemRenderer = OnRenderNextListDescItem;
            listDesc.numItems = nextList.Count;
            btnNext.onClick.Set(OnClickPrivilegeBtn);
            btnNext.title = string.Format(LanguageManager.Get("PrivilegeView_21"), nextV3Meta.Desc);
        }
    }

    private void OnRenderCurListDescItem(int index, GObject item)
    {
        var comItem = item as GComponent;
        var loaderBg = comItem.GetChild("loaderBg").asLoader;
        var txtDesc = comItem.GetChild("txtDesc").asTextField;
        var imgUp = comItem.GetChild("imgUp").asImage;
        // Background stripes: even rows get a blue background and odd rows hide it, so rows 0, 2
        // and 4 are shaded.
        if (index % 2 == 0)
        {
            loaderBg.visible = true;
            loaderBg.url = "ui://Privilege/bottom_blue";
        }
        else
        {
            loaderBg.visible = false;
        }
        // Index maps straight onto currentList, whose count was given to this list as numItems.
        txtDesc.text = currentList[index];
        imgUp.visible = false;
    }
    
    private void OnRenderNextListDescItem(int index, GObject item)
    {
        var comItem = item as GComponent;
        var loaderBg = comItem.GetChild("loaderBg").asLoader;
        var txtDesc = comItem.GetChild("txtDesc").asTextField;
        var imgUp = comItem.GetChild("imgUp").asImage;
        if (index % 2 == 0)
        {
            loaderBg.visible = true;
            // Next-tier rows use the yellow stripe in place of the blue one.
            loaderBg.url = "ui://Privilege/bottom_yellow";
        }
        else
        {
            loaderBg.visible = false;
        }
        txtDesc.text = nextList[index];
        
        // 有提升的会显示箭头
        if (index == 0) // 每日领取个数
        {
            var curPriCount = Singleton<RechargeModule>.Instance.GetPrivilege("dailybuff");
            // The next count is the current daily count plus the next tier's own dailybuff bonus,
            // so the arrow shows exactly when that bonus is positive (for example 2 + 1 > 2).
            var nextPriCount = Singleton<RechargeModule>.Instance.GetPrivilege("dailybuff") + (nextV3Meta.Privilege.ContainsKey("dailybuff") ? nextV3Meta.Privilege["dailybuff"] : 0);
            imgUp.visible = nextPriCount > curPriCount;
        }
        else if (index == 1) // 持续时间
        {
            var privilegeDao = Singleton<DaoManager>.Instance.GetDao(DBName.PrivilegeBuffV3DB) as PrivilegeBuffV3Dao;
            var curBuffGroupId = privilegeDao.GetBuffGroupId(currentV3Meta.BuffId, Singleton<HeroModel>.Instance.GetLevel()).BuffGroupId;
            var curCombMeta = Singleton<DaoManager>.Instance.Query(DBName.BuffCombinationDB, curBuffGroupId) as BuffCombinationMeta;
            var curPriCount = Singleton<RechargeModule>.Instance.GetPrivilege("dailybuff");
            currentList.Add(string.Format(LanguageManager.Get("PrivilegeBuffUI_1"), curPriCount));
            var decodeData = Singleton<ToolManager>.Instance.GetDecodeJsonData(curCombMeta.Combination);
            var closeTimeSec = int.Parse(decodeData[decodeData.Keys.ElementAt(0)]["t"].ToString());
            // The two divisions treat "t" as milliseconds, and integer division truncates: 1800000
            // gives 30 minutes, 90000 gives 1.
            var closeTimeMin = closeTimeSec / 1000 / 60;
            
            var nextBuffGroupId = privilegeDao.GetBuffGroupId(nextV3Meta.BuffId, Singleton<HeroModel>.Instance.GetLevel()).BuffGroupId;
            var nextCombMeta = Singleton<DaoManager>.Instance.Query(DBName.BuffCombinationDB, nextBuffGroupId) as BuffCombinationMeta;
            var nextPriCount = Singleton<RechargeModule>.Instance.GetPrivilege("dailybuff") +
                               (nextV3Meta.Privilege.ContainsKey("dailybuff") ? nextV3Meta.Privilege["dailybuff"] : 0);
            nextList.Add(string.Format(LanguageManager.Get("PrivilegeBuffUI_1"), nextPriCount));
            decodeData = Singleton<ToolManager>.Instance.GetDecodeJsonData(nextCombMeta.Combination);
            var nextCloseTimeSec = int.Parse(decodeData[decodeData.Keys.ElementAt(0)]["t"].ToString());
            var nextCloseTimeMin = nextCloseTimeSec / 1000 / 60;
            // The arrow shows only when the next tier's duration, in whole minutes, is longer than
            // the current one.
            imgUp.visible = nextCloseTimeMin > closeTimeMin;
        }
        else if (index == 3) // BUFF常驻
        {
            imgUp.visible = true;
            var privilegeDao = Singleton<DaoManager>.Instance.GetDao(DBName.PrivilegeBuffV3DB) as PrivilegeBuffV3Dao;
            var curBuffGroupId = privilegeDao.GetBuffGroupId(currentV3Meta.BuffId, Singleton<HeroModel>.Instance.GetLevel()).BuffGroupId;
            var curCombMeta = Singleton<DaoManager>.Instance.Query(DBName.BuffCombinationDB, curBuffGroupId) as BuffCombinationMeta;
            var nextBuffGroupId = privilegeDao.GetBuffGroupId(nextV3Meta.BuffId, Singleton<HeroModel>.Instance.GetLevel()).BuffGroupId;
            var nextCombMeta = Singleton<DaoManager>.Instance.Query(DBName.BuffCombinationDB, nextBuffGroupId) as BuffCombinationMeta;
            // A next combination with more buff entries counts as an upgrade without comparing
            // values.
            if (nextCombMeta.DesVal.Count > curCombMeta.DesVal.Count)
            {
                imgUp.visible = true;
            }
            else
            {
                // Otherwise the values of the buff chosen by GetBuffIDInGuildChamber are compared
                // position by position across both combinations.
                var curBuffVals = curCombMeta.DesVal[curCombMeta.GetBuffIDInGuildChamber()];
                var nextBuffVals = nextCombMeta.DesVal[nextCombMeta.GetBuffIDInGuildChamber()];
                var showUpIcon = false;
                for (int i = 0; i < nextBuffVals.Length; i++)
                {
                    // The first value that is higher, for example next 12 against current 10,
                    // shows the arrow and ends the loop.
                    if (int.Parse(nextBuffVals[i]) > int.Parse(curBuffVals[i]))
                    {
                        showUpIcon = true;
                        break;
                    }
                }
                imgUp.visible = showUpIcon;
            }
        }
        else
        {
            imgUp.visible = false;
        }
    }

    private void OnClickPrivilegeBtn(EventContext context)
    {
        // Stays 0 if no configured tier matches; otherwise it becomes the last position in
        // PrivilegeCfg with the next tier's type, and that page index is passed to the privilege
        // panel.
        var index = 0;
        for (int i = 0; i < PrivilegeCfg.Count; i++)
        {
            if (nextV3Meta.PrivilegeType == PrivilegeCfg[i].PrivilegeType)
            {
                index = i;
            }
        }
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.PrivilegeView, 0, false, index);
    }

    private void OnClickNormalBtn(EventContext context)
    {
        var buffCount = (int) Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_PrivilegeV3_GotBuffNum);
        var maxCount = Singleton<RechargeModule>.Instance.GetPrivilege("dailybuff");
        // Only blocks when both numbers are non-zero and the limit is reached, for example 3 of 3;
        // with a daily limit of 0 the request is still sent.
        if (buffCount >= maxCount && buffCount != 0 && maxCount != 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PrivilegeTips_1"));
            return;
        }

        // If the buff is still running, a confirmation dialog appears first and the request is
        // sent only from its confirm callback.
        if (GetBuffRemainTime() > 0)
        {
            Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), LanguageManager.Get("PrivilegeTips_4"), () =>
            {
                Singleton<RechargeModule>.Instance.ReqGetPrivilegeBuff();
            });
        }
        else
        {
            Singleton<RechargeModule>.Instance.ReqGetPrivilegeBuff();
        }
    }

    private void UpdateData()
    {
        // The filtered list must be built before GetNextPrivilegeMeta searches it.
        SetPrivilegeCfg();
        currentV3Meta = GetCurrentPrivilegeMeta();
        nextV3Meta = GetNextPrivilegeMeta();
        // Both lists are cleared so repeated refreshes do not append duplicate rows.
        currentList.Clear();
        nextList.Clear();
        
        var privilegeDao = Singleton<DaoManager>.Instance.GetDao(DBName.PrivilegeBuffV3DB) as PrivilegeBuffV3Dao;
        // The buff group depends on the player's level, so the same tier can show different buffs
        // and level bounds at different levels.
        var curPriBuffLv = privilegeDao.GetBuffGroupId(currentV3Meta.BuffId, Singleton<HeroModel>.Instance.GetLevel());
        var curBuffGroupId = curPriBuffLv.BuffGroupId;
        var curCombMeta = Singleton<DaoManager>.Instance.Query(DBName.BuffCombinationDB, curBuffGroupId) as BuffCombinationMeta;
        
        // 个数
        var curPriCount = Singleton<RechargeModule>.Instance.GetPrivilege("dailybuff");
        currentList.Add(string.Format(LanguageManager.Get("PrivilegeBuffUI_1"), curPriCount));
        var curDecodeData = Singleton<ToolManager>.Instance.GetDecodeJsonData(curCombMeta.Combination);
        // Only the first key of the decoded combination is read for the duration.
        var closeTimeSec = int.Parse(curDecodeData[curDecodeData.Keys.ElementAt(0)]["t"].ToString());
        var closeTimeMin = closeTimeSec / 1000 / 60;
        currentList.Add(string.Format(LanguageManager.Get("PrivilegeBuffUI_2"), closeTimeMin));
        currentList.Add(string.Format(LanguageManager.Get("PrivilegeBuffUI_3"), curPriBuffLv.LevelMin, curPriBuffLv.LevelMax));
        
        foreach (var buffDes in curCombMeta.DesVal)
        {
            var buffId = buffDes.Key;
            var buffMeta = Singleton<DaoManager>.Instance.Query(DBName.BuffDB, buffId) as BuffMeta;
            
            var valArray = buffDes.Value;
            object[] objs = new object[valArray.Length];
            for (int i = 0; i < valArray.Length; i++)
            {
                // Each value is parsed as an integer, so a non-numeric entry throws, and it is
                // then wrapped in green color markup before being placed into the buff
                // description.
                objs[i] = $"[color=#30e94a]{int.Parse(valArray[i])} [/color]";
            }
            var des = string.Format(buffMeta.BuffDes, objs);
            // The description is split on the full-width comma; the loop below starts at 1, so the
            // part before the first comma is not listed and the name row is added in its place.
            // For "A，B，C", rows B and C are added.
            var desArr = des.Split("，");
            currentList.Add(string.Format(LanguageManager.Get("PrivilegeBuffUI_4"), buffMeta.Name));
            for (int i = 1; i < desArr.Length; i++)
            {
                currentList.Add(string.Format(LanguageManager.Get("PrivilegeBuffUI_5"), desArr[i]));
            }
        }

        // With no next tier, nextList stays empty and only card 0 is shown.
        if (nextV3Meta == null) return;
        
        var nextBuffGroup = privilegeDao.GetBuffGroupId(nextV3Meta.BuffId, Singleton<HeroModel>.Instance.GetLevel());
        var nextBuffGroupId = nextBuffGroup.BuffGroupId;
        var nextCombMeta = Singleton<DaoManager>.Instance.Query(DBName.BuffCombinationDB, nextBuffGroupId) as BuffCombinationMeta;
        // The next tier's count is shown as the current total plus its own dailybuff bonus, the
        // same sum the arrow logic uses.
        var nextPriCount = Singleton<RechargeModule>.Instance.GetPrivilege("dailybuff") +
                           (nextV3Meta.Privilege.ContainsKey("dailybuff") ? nextV3Meta.Privilege["dailybuff"] : 0);
        nextList.Add(string.Format(LanguageManager.Get("PrivilegeBuffUI_1"), nextPriCount));
        
        var nextDecodeData = Singleton<ToolManager>.Instance.GetDecodeJsonData(nextCombMeta.Combination);
        var nextCloseTimeSec = int.Parse(nextDecodeData[nextDecodeData.Keys.ElementAt(0)]["t"].ToString());
        var nextCloseTimeMin = nextCloseTimeSec / 1000 / 60;
        nextList.Add(string.Format(LanguageManager.Get("PrivilegeBuffUI_2"), nextCloseTimeMin));
        nextList.Add(string.Format(LanguageManager.Get("PrivilegeBuffUI_3"), nextBuffGroup.LevelMin, nextBuffGroup.LevelMax));
        
        foreach (var buffDes in nextCombMeta.DesVal)
        {
            var buffId = buffDes.Key;
            var buffMeta = Singleton<DaoManager>.Instance.Query(DBName.BuffDB, buffId) as BuffMeta;
            
            var valArray = buffDes.Value;
            object[] objs = new object[valArray.Length];
            for (int i = 0; i < valArray.Length; i++)
            {
                objs[i] = $"[color=#30e94a]{int.Parse(valArray[i])} [/color]";
            }
            var des = string.Format(buffMeta.BuffDes, objs);
            var desArr = des.Split("，");
            nextList.Add(string.Format(LanguageManager.Get("PrivilegeBuffUI_4"), buffMeta.Name));
            for (int i = 1; i < desArr.Length; i++)
            {
                nextList.Add(string.Format(LanguageManager.Get("PrivilegeBuffUI_5"), desArr[i]));
            }
        }
    }

    private void SetPrivilegeCfg()
    {
        // Rebuilt from the full table on every refresh so that changes in recharge totals and
        // owned privileges take effect.
        PrivilegeCfg.Clear();
        var server = Singleton<RechargeModule>.Instance.GetV3Privilege();
        var allPri = Singleton<DaoManager>.Instance.QueryAll(DBName.PrivilegeV3DB);
        foreach (PrivilegeV3Meta meta in allPri)
        {
            // Rows with recharge ID 1 or 2 are never offered.
            if (meta.RechargeID == 1 || meta.RechargeID == 2) continue; // 屏蔽 默认 充值额度 配置表没有
            // DisplayType 0 is always listed, 1 only once total recharge reaches DisplayTypeNum,
            // and 2 only if some privilege the server reports has a type equal to DisplayTypeNum;
            // any other type is left out.
            if (meta.DisplayType == 0)
            {
                PrivilegeCfg.Add(meta);
            }
            else if (meta.DisplayType == 1)
            {
                var totalRmb = (int) Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_RechargeTotalRMB);
                if (totalRmb >= meta.DisplayTypeNum)
                {
                    PrivilegeCfg.Add(meta);
                }
            }
            else if (meta.DisplayType == 2)
            {
                // The break stops at the first matching owned privilege, so a row is added at most
                // once.
                foreach (var privilege in server)
                {
                    var priV3Meta = Singleton<DaoManager>.Instance.Query(DBName.PrivilegeV3DB, privilege.Id) as PrivilegeV3Meta;
                    if (priV3Meta.PrivilegeType == meta.DisplayTypeNum)
                    {
                        PrivilegeCfg.Add(meta);
                        break;
                    }
                }
            }
        }
    }

    private PrivilegeV3Meta GetCurrentPrivilegeMeta()
    {
        var server = Singleton<RechargeModule>.Instance.GetV3Privilege();
        // With no server privileges, the first row of the privilege table serves as the current
        // tier.
        if (server.Count == 0)
        {
            var meta = Singleton<DaoManager>.Instance.QueryAll(DBName.PrivilegeV3DB)[0] as PrivilegeV3Meta;
            return meta;
        }
        else
        {
            // 线过滤过期的
            var effectId = server[server.Count - 1].Id;
            for (int i = server.Count - 1; i >= 0; i--)
            {
                if (server[i].ExpiredTime == 0 || server[i].ExpiredTime > Singleton<TimeManager>.Instance.ServerTimeSecInt)
                {
                    effectId = server[i].Id;
                    break;
                }
            }
            var meta = Singleton<DaoManager>.Instance.Query(DBName.PrivilegeV3DB, effectId) as PrivilegeV3Meta;
            return meta;
        }
    }
    
    private PrivilegeV3Meta GetNextPrivilegeMeta()
    {
        // Works out the current tier on its own rather than reading currentV3Meta, so it gives the
        // same result whether or not that field has been set.
        var curMeta = GetCurrentPrivilegeMeta();
        var privilegeDao = Singleton<DaoManager>.Instance.GetDao(DBName.PrivilegeBuffV3DB) as PrivilegeBuffV3Dao;
        var curGroupID = privilegeDao.GetBuffGroupId(curMeta.BuffId, Singleton<HeroModel>.Instance.GetLevel()).BuffGroupId;
        foreach (var meta in PrivilegeCfg)
        {
            // Returns the first higher tier in PrivilegeCfg order that grants a daily buff count
            // or has a different buff; a higher tier that has neither is skipped.
            if (meta.PrivilegeType > curMeta.PrivilegeType)
            {
                var groupID = privilegeDao.GetBuffGroupId(meta.BuffId, Singleton<HeroModel>.Instance.GetLevel()).BuffGroupId;
                if (meta.Privilege.ContainsKey("dailybuff") || meta.BuffId != curMeta.BuffId)
                {
                    return meta;
                }
            }
        }

        // Null means there is nothing to upgrade to, and callers then hide card 1.
        return null;
    }

    private float GetBuffRemainTime()
    {
        var heroEntity = MonoSingleton<CharManager>.Instance.GetHeroAgent();
        float minutes = 0;
        // Without a hero agent the result is 0, which hides the time text and skips the
        // confirmation on claim.
        if (heroEntity != null)
        {
            var buffCom = heroEntity.GetComponent<ComBuff>();
            var privilegeDao = Singleton<DaoManager>.Instance.GetDao(DBName.PrivilegeBuffV3DB) as PrivilegeBuffV3Dao;
            var curBuffGroupId = privilegeDao.GetBuffGroupId(currentV3Meta.BuffId, Singleton<HeroModel>.Instance.GetLevel()).BuffGroupId;
            var curCombMeta = Singleton<DaoManager>.Instance.Query(DBName.BuffCombinationDB, curBuffGroupId) as BuffCombinationMeta;
            var buffId = curCombMeta.GetBuffIDInGuildChamber();
            var datas = buffCom.GetBuffList();
            for (int i = 0; i < datas.Count; i++)
            {
                if (buffId == datas[i].GetBuffId())
                {
                    // Uses the first matching buff only; Max against 0 clamps an already-passed
                    // end time to 0. An end time 900 seconds away gives 15 minutes.
                    minutes = Mathf.Max(minutes, (float)(datas[i].GetEndTime() - Singleton<TimeManager>.Instance.ServerTimeSecDouble) / 60f);
                    return minutes;
                }
            }
        }

        return minutes;
    }

    private void UpdateText(object obj = null)
    {
        var curBuffLevel = _uiMid.listBuff.GetChildAt(0).asCom;
        
        // 剩余领取次数
        var leftCountText = curBuffLevel.GetChild("leftCountText").asTextField;
        
        var curCount = (int) Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_PrivilegeV3_GotBuffNum);
        var maxCount = Singleton<RechargeModule>.Instance.GetPrivilege("dailybuff");
        // Clamped so that more claims than the limit, for example 5 of 3, shows 0 rather than a
        // negative count.
        leftCountText.text = string.Format(LanguageManager.Get("PrivilegeView_19"), Mathf.Max(0, maxCount - curCount));
        
        // 剩余持续时间
        var endTimeText = curBuffLevel.GetChild("tipsText").asTextField;
        var minutes = GetBuffRemainTime();
        
        // Any old timer is stopped first so that only one timer updates the text after repeated
        // refreshes.
        if (_buffTimer != null)
        {
            _buffTimer.Stop();
            _buffTimer = null;
        }

        _buffTimer = Singleton<TimeManager>.Instance.StartTimer(0, 1, OnTimer);
        // A missing or expired buff clears the text at once; otherwise the text is left for
        // OnTimer to fill.
        if (minutes <= 0)
        {
            endTimeText.text = "";
        }
        
        var btnCur = curBuffLevel.GetChild("btnCur").asButton;
        // Updates the red dot as well, because this also runs from the property listener without
        // re-rendering the card.
        Singleton<RedManager>.Instance.SetBtnRedPointState(btnCur, Singleton<RechargeModule>.Instance.IsCanGetBuff(), 14, -5);
    }

    private void OnTimer(float arg1, bool arg2)
    {
        var endTimeText = _uiMid.listBuff.GetChildAt(0).asCom.GetChild("tipsText").asTextField;
        // The cast truncates, so 0.9 minutes left shows as 0 and clears the text even though the
        // buff is still active.
        var minutes = (int)GetBuffRemainTime();
        if (minutes > 0)
        {
            endTimeText.text = string.Format(LanguageManager.Get("PrivilegeView_20"), minutes);
        }
        else
        {
            endTimeText.text = "";
        }
    }

    public override void OnHide()
    {
        // Stopping here keeps the timer from writing into the panel while it is hidden.
        if (_buffTimer != null)
        {
            _buffTimer.Stop();
            _buffTimer = null;
        }
    }

    public override void OnAddUIListener()
    {
        // A privilege info update rebuilds everything, including the number of cards.
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.PrivilgeInfoUpdate, UpdateUI);
        
        // A change to this watched property only refreshes card 0's counters, timer and red dot.
        Singleton<PropertyObserverManager>.Instance.AddMineListener(1436, new Action<PropertyData.Property>(UpdateText));
    }

    public override void OnRemoveUIListener()
    {
        // Each registration in OnAddUIListener has a removal here with the same event and property
        // key.
        MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.PrivilgeInfoUpdate, UpdateUI);
        
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(1436, new Action<PropertyData.Property>(UpdateText));
    }
}
