/*
 * Shows the tower challenge panel: a horizontal floor list with a background line list and an
 * arrow list kept at the same scroll position. It also shows the selected floor's rewards and
 * requirements and the idle-reward treasure box. _towerCfg holds one config per floor, indexed
 * from 0, and _curFloor is the number of floors cleared, so index _curFloor is the next floor to
 * challenge. SetSelectedLevel fills every detail for one floor and, via RefreshRewardStatus,
 * rebuilds _finishLevelList, which GetGreatFinishStatus reads. RefreshBtnQuickStatus redraws the
 * idle rewards and box tier; it runs from UpdateUI, from hero-property observers and from a UI
 * event. OnCreate must run first, because UpdateUI uses _towerCfg and _finishLevelList.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using GameFramework;
using Google.Protobuf.Collections;
using UnityEngine;

public class TowerView : UIPanelBase
{
    private MidTowerView _uiMid;

    // 当前已通关层

    private int _curFloor = 0;

    /// <summary>
    /// One-based floor number of the selection, set only by SetSelectedLevel; OnBtnStartClick
    /// converts it back to an index.
    /// </summary>
    private int _nowSelectedLevel = 1;

    // 塔配置

    private List<DuplicateMeta> _towerCfg;

    // 基础关卡完美通关奖励

    private List<ItemInfo> _rewardDataList;

    // 完美通关奖励

    private List<ItemInfo> _perfectRewardDataList;

    // 完美通关的关卡

    private Dictionary<int, int> _finishLevelList;

    private GButton btnLvupLimit;
    private GButton btnTips;
    private GTextField textperfect;
    private GLoader boxLoader;
    private GGraph boxEffectGraph;
    /// <summary>
    /// Maps a box tier (1 to 4) to its loaded effect object; the value stays null while the load is
    /// pending.
    /// </summary>
    private Dictionary<int, GameObject> boxEffectDict = new Dictionary<int, GameObject>();

    public override void OnInitUIMid()
    {
        _uiMid = new MidTowerView(view);
    }

    /// <summary>
    /// 初始化（只执行一次）
    /// </summary>
    public override void OnCreate(object obj = null)
    {
        // 遮罩层
        InitMaskLayer();
        // The "bg" child must be a CommmonBgCom or the call throws.
        var bgCom = view.GetChild("bg").asCom;
        (bgCom as CommmonBgCom).Init(this, "");

        // 等级列表
        _uiMid.TowerLevelList.itemRenderer = OnTowerLevelListRender;
        // Scrolling the floor list drags the other two lists along; see OnListBgScroll.
        _uiMid.TowerLevelList.scrollPane.onScroll.Add(OnListBgScroll);
        _uiMid.TowerLevelList.onClick.Set(OnTowerLevelListItemClick);

        // The virtual lists create items only for the visible range and call the renderers as they
        // scroll.
        _uiMid.TowerLevelList.SetVirtual();

        // 通往当前地图的等级列表
        _uiMid.TowerBglList.itemRenderer = OnTowerBgListRender;

        _uiMid.TowerBglList.SetVirtual();

        //当前位置箭头
        _uiMid.TowerList.itemRenderer = OnTowerListRender;

        _uiMid.TowerList.SetVirtual();

        // 开始挂塔按钮
        _uiMid.btnStart.onClick.Set(OnBtnStartClick);

        // 一键领取
        _uiMid.btnQuick.onClick.Set(OnClickQuickBtn);

        // 当前位置
        _uiMid.btnPositioning.onClick.Set(OnClickBtnPositioning);

        // 单例
        _towerCfg = Singleton<DungeonModel>.Instance.GetTowerCfg();
        // Initial value only; UpdateUI recomputes it with a clamp to the config size.
        _curFloor = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_TowerStoreyMax);

        // Created empty here and refilled by RefreshRewardStatus whenever a floor is selected.
        _finishLevelList = new Dictionary<int, int>();
        // These red-dot bindings are removed in OnDestroy.
        Singleton<RedManager>.Instance.AddObjectBind(_uiMid.btnQuick, RedType.TowerColse, 0, 0);
        btnLvupLimit = view.GetChild("btnLvupLimit").asButton;
        btnLvupLimit.onClick.Set(OnClickBtnLvUpLimit);
        btnTips = view.GetChild("btnTips").asButton;
        btnTips.onClick.Set(OnClickBtnTips);
        Singleton<RedManager>.Instance.AddObjectBind(btnLvupLimit, RedType.TowerBoxLvUp, 20, 0);
        textperfect = view.GetChild("textperfect").asTextField;
        boxLoader = view.GetChild("boxloader").asLoader;
        boxEffectGraph = view.GetChild("boxEffect").asGraph;
    }

    public override void OnDestroy()
    {
        Singleton<RedManager>.Instance.RemoveObjectBind(_uiMid.btnQuick);
        Singleton<RedManager>.Instance.RemoveObjectBind(btnLvupLimit);
        base.OnDestroy();
    }

    private void OnClickBtnTips(EventContext context)
    {
        // Uses the last cleared floor (_curFloor - 1), as SetRewards does in non-preview mode;
        // GetCfgQuickReward clamps -1 to 0.
        List<ItemInfo> quickRewardArray = GetCfgQuickReward(_curFloor - 1);
        string str = "";
        for (int i = 0; i < 3; i++)
        {
            if (i < quickRewardArray.Count)
            {
                ItemInfo quickReward = quickRewardArray[i];
                ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, Convert.ToInt32(quickReward.itemId)) as ItemMeta;
                if (itemMeta != null)
                {
                    // The per-minute amount is zero until at least one floor is cleared.
                    int itemsPerMinute = _curFloor == 0 ? 0 : quickReward.itemCount;
                    var AwardTime = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_GetTreasureBoxRewardTime);
                    // Whole minutes since the stored reward time: server time 1000 with a stored
                    // time of 400 gives 10.
                    int accuratetimer = (int)Mathf.Floor((Singleton<TimeManager>.Instance.ServerTimeSecInt - AwardTime) / 60.0f);//计算经过的整分钟数
                    // A stored time of 0 means no timer has started, so the elapsed minutes count
                    // as 0.
                    if (AwardTime == 0) accuratetimer = 0;
                    // The box level is raised to at least 1 before the table lookup.
                    int boxLevel = Math.Max((int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_TreasureBoxLevel), 1);
                    var TreasureBoxLevelMeta = Singleton<DaoManager>.Instance.Query(DBName.TreasureBoxLevelDB, boxLevel) as TreasureBoxLevelMeta;
                    var ItemNumLimit = TreasureBoxLevelMeta.ItemNumLimit[i].itemCount;
                    // The amount is capped by the box level's limit for the same slot i. With rate
                    // 5, 10 minutes and cap 30 it gives 30, so ItemNumLimit needs an entry for
                    // every reward shown, up to 3.
                    int reward = Math.Min(itemsPerMinute * accuratetimer, ItemNumLimit);
                    str += string.Format(LanguageManager.Get("TowerTips"), itemMeta.IconId, reward, ItemNumLimit);
                    str += "\r\n";
                }
            }
        }
        Singleton<ToolManager>.Instance.ShowDescription(LanguageManager.Get("ToolManager_8"), str.ToString(), btnTips, 600);
    }

    /// /点击封印等级上限按钮
    private void OnClickBtnLvUpLimit(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.TowerBoxLvUpView);
    }

    /// <summary>
    /// 显示界面
    /// </summary>
    public override void OnShow(object obj = null)
    {
        UpdateUI();
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
    }

    /// <summary>
    /// The first call for an index stores a null placeholder before the async load starts, so a
    /// call made while loading does not start a second load; later calls only reactivate the loaded
    /// object. Each load attaches its object as the native object of parent.
    /// </summary>
    public void ShowEffectInUI(int index, GGraph parent, string effPath, Vector3 pos, Vector3 scale)
    {
        if (!boxEffectDict.ContainsKey(index))
        {
            boxEffectDict.Add(index,null);
            MonoSingleton<GameObjectMgr>.Instance.LoadGameObjectAsync(effPath, (go, info) =>
            {
                if (go != null)
                {
                    go.SetActive(true);
                    go.transform.localPosition = pos;
                    go.transform.localScale = scale;
                    GoWrapper goWrapper = new GoWrapper();
                    goWrapper.SetWrapTarget(go, false);
                    parent.SetNativeObject(goWrapper);
                    boxEffectDict[index] = go;
                }
            });
        }
        else
        {
            if (boxEffectDict[index] != null)
            {
                boxEffectDict[index].SetActive(true);
            }
            
        }
        
    }

    public void UpdateUI()
    {
        // Clamped so that it is a valid _towerCfg index: with 12 floors and a stored maximum of 15
        // it becomes 11.
        _curFloor = Math.Min((int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_TowerStoreyMax), _towerCfg.Count - 1);

        //等级列表
        _uiMid.TowerLevelList.numItems = _towerCfg.Count;

        //通往当前地图的等级列表
        _uiMid.TowerBglList.numItems = _towerCfg.Count + 1;

        //当前位置箭头
        _uiMid.TowerList.numItems = (int)Mathf.Ceil(_towerCfg.Count / 5f) + 1;

        // Past floor 3 the list scrolls two floors beyond the current one to show what is ahead:
        // _curFloor 7 gives 9, clamped to the last index.
        int index = _curFloor;

        if (_curFloor > 3)
        {
            index = Mathf.Clamp(_curFloor + 2, 0, _towerCfg.Count - 1);
        }

        _uiMid.TowerLevelList.AddSelection(_curFloor, false);
        // Scrolls to the start first, then to the target, without animation.
        _uiMid.TowerLevelList.ScrollToView(0, false);
        _uiMid.TowerLevelList.ScrollToView(index, false);
        _uiMid.TowerLevelList.RefreshVirtualList();

        // Opens the details on the current floor.
        SetSelectedLevel(_curFloor + 1 > _towerCfg.Count ? _towerCfg.Count - 1 : _curFloor);

        RefreshBtnQuickStatus();
    }

    /// <summary>
    /// 点击进度位置
    /// </summary>
    private void OnClickBtnPositioning(EventContext context)
    {
        // Selects the first floor from 0 to _curFloor that is not perfectly finished; if all of
        // them are, the selection is left unchanged.
        for (int i = 0; i < _curFloor + 1; i++)
        {
            if (!GetGreatFinishStatus(i))
            {
                SetSelectedLevel(i);
                _uiMid.TowerLevelList.ScrollToView(i, true);
                _uiMid.TowerLevelList.AddSelection(i, false);
                break;
            }
        }

        // _finishLevelList holds the state of the last SetSelectedLevel call; when no floor is
        // perfectly finished, a tip is shown after the selection.
        if (_finishLevelList.Count == 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Tower_1"));
        }
    }

    /// <summary>
    /// 快速完成
    /// </summary>
    private void OnClickQuickBtn(EventContext context)
    {
        // A reward time of 0 means nothing has accumulated, so the request is refused locally with
        // a tip.
        if ((int) Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_GetTreasureBoxRewardTime) == 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("TowerQuickFinishAckError_1"));
            return;
        }
        Singleton<DungeonModule>.Instance.SendTowerQuickFinish();
    }

    /// <summary>
    /// 开始挂塔按钮点击事件
    /// </summary>
    private void OnBtnStartClick(EventContext context)
    {
        // SetSelectedLevel grays the button when the selected floor is beyond _curFloor.
        if ((context.sender as GButton).grayed)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("TowerViewTip_2"));//对不起，您的等级或者战力未到达指定条件，无法进行挂塔
            return;
        }
        // Converts the one-based floor back to the zero-based config index.
        int duplicateId = Singleton<DungeonModel>.Instance.GetCfgDuplicateId(this._nowSelectedLevel - 1);
        Singleton<DungeonModel>.Instance.EnterDungeon(duplicateId, 0);
    }

    /// <summary>
    /// 点击单个关卡
    /// </summary>
    private void OnTowerLevelListItemClick(EventContext context)
    {
        var index = _uiMid.TowerLevelList.selectedIndex;

        SetSelectedLevel(index);
    }

    /// <summary>
    /// 设置当前选中的奖励信息
    /// </summary>
    private void SetSelectedLevel(int nowLevel)
    {
        var curBattleScore = Singleton<TaskModule>.Instance.PlayerFightScore;

        // nowLevel is the zero-based index, and floor is the one-based number shown.
        var floor = nowLevel + 1; // 显示当前层级

        this._nowSelectedLevel = floor;

        _uiMid.textLevel.SetVar("level", floor.ToString()).FlushVars();

        _rewardDataList = GetCfgReward(nowLevel); // 基础通关奖励

        _perfectRewardDataList = GetCfgPerfectReward(nowLevel); // 完美通关奖励

        // 战斗力颜色
        var hasCE = GetCfgCE(nowLevel);

        // Index 1 when the player's score meets the floor's requirement; a floor with no meta
        // requires 100000.
        _uiMid.cBattleScoreColor.selectedIndex = (hasCE <= curBattleScore) ? 1 : 0;

        //奖励列表

        if (_rewardDataList != null)
        {
            Singleton<UIHelper>.Instance.SetItemList(_uiMid.rewardList, _rewardDataList, true);
        }

        if (_perfectRewardDataList != null)
        {
            Singleton<UIHelper>.Instance.SetItemList(_uiMid.greatRewardList, _perfectRewardDataList, true);
        }

        // 刷新奖励状态
        RefreshRewardStatus();


        //完美通关
        _uiMid.cIsGreatFinish.selectedIndex = GetGreatFinishStatus(nowLevel) ? 1 : 0;
        // A floor counts as cleared when its index is below _curFloor: with _curFloor 5, indices 0
        // to 4 show as cleared. The perfect-finish state above depends on the RefreshRewardStatus
        // call just before it.
        _uiMid.cIsSimpleFinish.selectedIndex = floor > _curFloor ? 0 : 1; // 基础通关

        var limitLevel = GetLimitLevel(nowLevel);
        // Floors up to and including _curFloor can be entered; later floors are grayed.
        _uiMid.btnStart.grayed = nowLevel > _curFloor;

        // A limit of 0, which is what a floor without meta gives, shows a localized text instead
        // of a number.
        if (limitLevel > 0)
        {
            _uiMid.textLimitLevel.SetVar("limitLevel", limitLevel.ToString()).FlushVars();
        }
        else
        {
            _uiMid.textLimitLevel.SetVar("limitLevel", LanguageManager.Get("Card_Tip_2")).FlushVars();
        }

        // GetPerfectTime converts the configured seconds to minutes before formatting.
        this.textperfect.text = string.Format(LanguageManager.Get("TowerViewTip_1"), this.GetPerfectTime(nowLevel));

        using (zstring.Block())
        {
            // Preview mode shows this floor's own quick rewards; the zstring block frees the
            // temporary names built inside it.
            SetRewards(nowLevel, "addaward", true);
        }

    }

    private void OnTowerBgListRender(int index, GObject item)
    {
        var item_1 = item as GComponent;
        var offLine = item_1.GetChild("offLine").asImage;
        var onLine = item_1.GetChild("onLine").asImage;

        // Each line segment is either fully lit or fully dark; segments up to index _curFloor are
        // lit, and this list has one more item than there are floors.
        float percent = index <= _curFloor ? 1 : 0;
        offLine.fillAmount = 1 - percent;
        offLine.visible = offLine.fillAmount > 0;
        onLine.fillAmount = percent;
        onLine.visible = onLine.fillAmount > 0;
    }

    private void OnTowerLevelListRender(int index, GObject item)
    {
        var item_1 = item as GComponent;
        int idx = index;

        var title = item_1.GetChild("title").asTextField;
        int levelLimitNumber = 0;
        var levelLimit = item_1.GetChild("textLevelLimit").asTextField;

        // Without meta the title is shown and the limit stays 0, so a current floor without meta
        // gets status 1.
        var meta = Singleton<DungeonModel>.Instance.GetDuplicateMeta(idx);

        title.SetVar("level", (idx + 1).ToString()).FlushVars();

        if (meta != null)
        {
            levelLimitNumber = meta.LimitLevel;
            if (levelLimitNumber <= Singleton<HeroModel>.Instance.GetLevel())
            {
                levelLimit.visible = false;
                title.visible = true;
            }
            else
            {
                levelLimit.visible = true;
                title.visible = false;
                levelLimit.SetVar("level", levelLimitNumber.ToString()).FlushVars();
            }
        }
        else
        {
            levelLimit.visible = false;
            title.visible = true;
        }
        // Cleared floors get 3 when perfectly finished and 2 otherwise. The current floor gets 0
        // while the hero's level is below its limit, otherwise 1, and every later floor gets 0.
        var controller = item_1.GetController("cStatus");
        // 1不可见 0可见不可通 2 可见可通过 3完美通关
        if (idx < _curFloor)
        {
            if (GetGreatFinishStatus(idx))
            {
                controller.selectedIndex = 3;
            }
            else
            {
                controller.selectedIndex = 2;
            }
        }
        else if (idx == _curFloor)
        {
            controller.selectedIndex = levelLimitNumber > Singleton<HeroModel>.Instance.GetLevel() ? 0 : 1;
        }
        else
        {
            controller.selectedIndex = 0;
        }
    }

    private void OnTowerListRender(int index, GObject item)
    {
    }

    /// <summary>
    /// 刷新关卡通关奖励点击状态
    /// </summary>
    private void RefreshRewardStatus()
    {
        // The property is a comma-separated list of one-based floor numbers: "1,3" stores indices
        // 0 and 2. Duplicates are skipped, and a non-numeric entry makes int.Parse throw.
        string towerPerfectStep = Singleton<HeroModel>.Instance.GetStringProp(PropCode.Attr_TowerPerfectStep);
        var towerArr = new string[0];
        if (!string.IsNullOrEmpty(towerPerfectStep))
        {
            towerArr = towerPerfectStep.Split(",");
        }
        _finishLevelList.Clear();
        for (int i = 0; i < towerArr.Length; i++)
        {
            int itemLevel = int.Parse(towerArr[i]);

            if (!_finishLevelList.ContainsKey(itemLevel - 1))
            {
                _finishLevelList.Add(itemLevel -1, 1);
            }
        }
    }

    /// <summary>
    /// 刷新快速完成按钮状态
    /// </summary>
    public void RefreshBtnQuickStatus(object property = null)
    {
        // Takes an object argument so the same delegate can be registered with the property
        // observer and with the UI event.
        this._uiMid.textExpDes.text = Singleton<DungeonModel>.Instance.GetTowerExpDes(true);

        using (zstring.Block())
        {
            // Non-preview mode shows the last cleared floor's rewards, with amounts shown as 0
            // while no floor is cleared.
            SetRewards(_curFloor, "award", false);
        }

        if (_curFloor > 0)
        {
            _uiMid.cIsFirstPass.selectedIndex = 1;
        }
        else
        {
            _uiMid.cIsFirstPass.selectedIndex = 0;
        }

        // The percentage chooses the box tier: 0 to 20 is tier 1, above 20 up to 50 is tier 2, and
        // above 50 up to 80 is tier 3. Anything else, including values below 0 or above 80, is
        // tier 4.
        var quickfishcount = Singleton<DungeonModel>.Instance.GetTowerExpPer();

        // Every loaded effect is hidden first so that only the chosen tier's effect is active
        // afterwards.
        foreach (var item in boxEffectDict)
        {
            if(item.Value != null)
            {
                item.Value.SetActive(false);
            }
            
        }

        if (quickfishcount >= 0 && quickfishcount <= 20)
        {
            boxLoader.url = "ui://z892p2dfqhoi5c6duo";
            ShowEffectInUI(1, boxEffectGraph, "Prefab/Effect/Equip/fx_baoxiang.prefab", new Vector3(180f, -100f, 0f), new Vector3(100f, 100f, 100f));
        }
        else if(quickfishcount > 20 && quickfishcount <= 50)
        {
            boxLoader.url = "ui://z892p2dfqhoi5c6dup";
            ShowEffectInUI(2,boxEffectGraph, "Prefab/Effect/Equip/fx_baoxiang_1.prefab", new Vector3(180f,-100f,0f), new Vector3(100f,100f,100f));
        }else if(quickfishcount > 50 && quickfishcount <= 80)
        {
            boxLoader.url = "ui://z892p2dfqhoi5c6duq";
            ShowEffectInUI(3,boxEffectGraph, "Prefab/Effect/Equip/fx_baoxiang_2.prefab", new Vector3(180f,-100f,0f), new Vector3(100f,100f,100f));
        }
        else
        {
            boxLoader.url = "ui://z892p2dfqhoi5c6dur";
            ShowEffectInUI(4,boxEffectGraph, "Prefab/Effect/Equip/fx_baoxiang_3.prefab", new Vector3(180f,-100f,0f), new Vector3(100f,100f,100f));
        }

        Singleton<RedManager>.Instance.UpdateRedType(RedType.TowerBoxLvUp);
    }

    /// <summary>
    /// 设置关卡快速完成
    /// </summary>
    private void SetRewards(int level,zstring name, bool isPreview = true)
    {
        // Preview mode reads the given floor, and the other mode reads the floor before it.
        List<ItemInfo> quickRewardArray = GetCfgQuickReward(isPreview ? level : level -1);
         
        for (int i = 1; i < 4; i++)
        {
            // Reads the children name1 to name3, for example "award1"; slots beyond the reward
            // count are hidden.
            var item = view.GetChild(zstring.Concat(name, i)).asLabel;
            if(i - 1 < quickRewardArray.Count)
            {
                var quickReward = quickRewardArray[i-1];
                var itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, Convert.ToInt32(quickReward.itemId)) as ItemMeta;
                item.visible = true;
                if (itemMeta != null)
                {
                    item.icon = Singleton<ToolManager>.Instance.GetItemIconById(quickReward.itemId);
                    item.text = LanguageManager.GetZFormat("TowerViewAward", !isPreview && _curFloor == 0 ? 0 : quickReward.itemCount);
                    // RewardsOnClick reads this item id from data to open the tip.
                    item.data = quickReward.itemId;
                }
                item.onClick.Add(RewardsOnClick);
            }
            else
            {
                item.visible = false;
            }
        }
    }

    private void RewardsOnClick(EventContext context)
    {
        var item = context.sender as GLabel;
        // data must hold a boxed int item id.
        Singleton<ToolManager>.Instance.ShowItemTip((int)item.data);
    }


    #region 数据获取

    private bool GetGreatFinishStatus(int level)
    {
        if (level < 0)
        {
            return false;
        }

        // Membership in _finishLevelList, filled from the perfect-step property, decides the
        // result.
        return _finishLevelList.Count > 0 && _finishLevelList.ContainsKey(level);
    }

    private List<ItemInfo> GetCfgQuickReward(int level)
    {
        // Negative indices become 0, so -1 reads floor 0.
        level = Mathf.Clamp(level, 0, _towerCfg.Count);

        // 获取从1级开塔到level级的一键领取奖励
        return GetTowerQuickAward(level);
    }

    private List<ItemInfo> GetCfgPerfectReward(int level)
    {
        var meta = Singleton<DungeonModel>.Instance.GetDuplicateMeta(level);
       
        // The meta lookup serves only as an existence check; the value itself comes from _towerCfg
        // at the same index.
        return meta == null ? null : _towerCfg[level].PerfectReward;
    }


    /// <summary>
    /// 获取（level及level之前）之间的一键领取奖励
    /// </summary>
    private List<ItemInfo> GetTowerQuickAward(int level)
    {
        var meta = Singleton<DungeonModel>.Instance.GetDuplicateMeta(level);
        return meta == null ? null : _towerCfg[level].DailyReward;
    }

    /// <summary>
    /// 获取塔某一层通又奖励
    /// </summary>
    private List<ItemInfo> GetCfgReward(int level)
    {
        var meta = Singleton<DungeonModel>.Instance.GetDuplicateMeta(level);
        
        return meta == null ? null : _towerCfg[level].RewardShow;
    }

    private int GetCfgCE(int level)
    {
        var meta = Singleton<DungeonModel>.Instance.GetDuplicateMeta(level);
       
        // A missing floor reports 100000, which keeps the score color at index 0 for any lower
        // score.
        return meta == null ? 100000 : _towerCfg[level].Combat;
    }

    private int GetLimitLevel(int level)
    {
        var meta = Singleton<DungeonModel>.Instance.GetDuplicateMeta(level);
       
        return meta == null ? 0 : _towerCfg[level].LimitLevel;
    }

    private float GetPerfectTime(int level)
    {
        var meta = Singleton<DungeonModel>.Instance.GetDuplicateMeta(level);
       
        // Seconds to minutes: 90 becomes 1.5.
        return meta == null ? 0f : _towerCfg[level].PerfectTime / 60.0f;
    }
    #endregion


    // 滚动容器背景列表
    private void OnListBgScroll(EventContext context)
    {
        // Copies the floor list's x offset so the background lines and arrows stay aligned with
        // the floors.
        _uiMid.TowerBglList.container.x = _uiMid.TowerLevelList.container.x;
        _uiMid.TowerList.container.x = _uiMid.TowerLevelList.container.x;

        _uiMid.TowerBglList.RefreshVirtualList();
        _uiMid.TowerList.RefreshVirtualList();
    }

    /// <summary>
    /// 隐藏界面
    /// </summary>
    public override void OnHide()
    {
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
        // The effects are only deactivated; they stay in boxEffectDict so that ShowEffectInUI can
        // reactivate them without loading again.
        foreach (var item in boxEffectDict)
        {
            if (item.Value != null)
            {
                item.Value.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 添加监听事件（可选）
    /// </summary>
    public override void OnAddUIListener()
    {
        // Either property changing redraws the box and idle rewards; OnRemoveUIListener removes
        // the same delegate for each registration.
        Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_TowerStoreyMax,
            RefreshBtnQuickStatus);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_GetTreasureBoxRewardTime,
            RefreshBtnQuickStatus);

        AddListener(UIEventType.TOWER_QUICKFINISH_REFRESH, RefreshBtnQuickStatus);
    }

    /// <summary>
    /// 移除监听事件（可选）
    /// </summary>
    public override void OnRemoveUIListener()
    {
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(PropCode.Attr_TowerStoreyMax,
            RefreshBtnQuickStatus);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(
            PropCode.Attr_GetTreasureBoxRewardTime, RefreshBtnQuickStatus);

        RemoveListener(UIEventType.TOWER_QUICKFINISH_REFRESH, RefreshBtnQuickStatus);
    }
}
