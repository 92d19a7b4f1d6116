/*
 * Shows another player's profile, HP/MP/rage/Sd bars, experience and attribute lists from a
 * PlayerDetailInfo passed in through SetPlayerDetailInfo, which must happen before OnShow because
 * nearly every update reads it. OnShow picks the MP or rage bar, resets the list scroll and calls
 * UpdateUI, which fills the header, bars and experience at once but defers the attribute lists by
 * 0.2 seconds through UpdateProps. UpdatePropsCall rebuilds the meta lists for the player's job
 * from the attribute display table and sets item counts, after which the GList renderers read
 * those lists by index. OnAddUIListener binds property IDs to the matching update method and
 * OnRemoveUIListener unbinds the same set.
 */
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using GameFramework;
using LGame;
using UnityEngine;
using Module.Info;

public class BagOtherAttrSubView : UISubViewBase
{
    private MidBagOtherAttrSubView _uiMid;
    private CommonPlayerHeadCom _comPlayerHead;

    private GList _gListBg;
    private GList _gListProp; //属性ListView
    private GList _glistFive;
    private GList _glistFaction;

    private GProgressBar _barHp;
    private GProgressBar _barMp;
    private GProgressBar _barRage;
    private GProgressBar _barSd;
    private GProgressBar _barExp; //经验条

    private EAttrType _curAttrType = EAttrType.Base;
    /// <summary>
    /// Rows for the main attribute list: the Base and Special metas merged and then sorted; the
    /// whole list is replaced on each rebuild in UpdatePropsCall.
    /// </summary>
    private List<AttributeDisplayMeta> _listAttrMeta = new List<AttributeDisplayMeta>();
    /// <summary>
    /// Rows for the second list: the Five and Factions metas merged and sorted with the same
    /// comparator.
    /// </summary>
    private List<AttributeDisplayMeta> _listAttrMetaFive = new List<AttributeDisplayMeta>();
    /// <summary>
    /// Holds exactly two entries after a rebuild, faction One at index 0 and faction Two at index
    /// 1, which OnFactionRender reads by index.
    /// </summary>
    private List<SkillFactionMeta> _listAttrMetaFaction = new List<SkillFactionMeta>(); // 功法

    private List<int> _listenAttrList; //监听的属性列表(所有放到属性面板上的属性)
    /// <summary>
    /// GetRemainPoint subtracts these values from the status points; UpdatePropsCall clears it, so
    /// right after a rebuild the shown remainder equals the raw status points.
    /// </summary>
    private Dictionary<int, int> _dictAddProp = new Dictionary<int, int>(); //临时加点（用户自己操作）
    private PlayerDetailInfo _playerDetailInfo; //玩家装备详情

    /// <summary>
    /// Built on first read from the Base, Five and Special metas of the current job and then
    /// cached, so later reads return the IDs of that first job; the first read needs
    /// _playerDetailInfo to be set.
    /// </summary>
    private List<int> listenAttrList
    {
        get
        {
            if (_listenAttrList == null)
            {
                _listenAttrList = new List<int>();
                var job = _playerDetailInfo.playerData.GetJob(); //经验条下方不需要显示经验，因为已经在经验条监听了
                var attrDisplayDao = Singleton<DaoManager>.Instance.GetDao<AttributeDisplayDao>(DBName.AttributeDisplayDB);
                var baseAttrMeta = attrDisplayDao.QueryByJobAndType(EAttrType.Base, job);
                var fiveAttrMeta = attrDisplayDao.QueryByJobAndType(EAttrType.Five, job);
                var specialAttrMeta = attrDisplayDao.QueryByJobAndType(EAttrType.Special, job);
                var listAll = baseAttrMeta.Union(fiveAttrMeta).ToList().Union(specialAttrMeta).ToList(); //所有的
                foreach (var attr in listAll)
                {
                    // The IDs skipped here are the same ones OnAddUIListener binds to UpdateInfo
                    // or UpdateHpMpSp, so a change to them refreshes only that part and does not
                    // also rebuild the lists.
                    switch ((int)attr.Attribute)
                    {
                        case 5:
                        case 101:
                        case 109:
                        case 113:
                        case 363:
                        case 510:
                        case 361:
                        case 509:
                            continue;
                        default:
                            _listenAttrList.Add((int)attr.Attribute);
                            break;
                    }
                }

                // These four IDs are added for every job on top of the meta-derived ones, so their
                // changes also trigger a list rebuild.
                _listenAttrList.Add(355);
                _listenAttrList.Add(356);
                _listenAttrList.Add(116);
                _listenAttrList.Add(117);
            }

            return _listenAttrList;
        }
    }

    public void SetPlayerDetailInfo(PlayerDetailInfo playerDetailInfo)
    {
        _playerDetailInfo = playerDetailInfo;
    }

    public override void OnInitUIMid()
    {
        // OnCreate reads children of _uiMid, so this must run before it.
        _uiMid = new MidBagOtherAttrSubView(view);
        _comPlayerHead = _uiMid.objPlayerIcon as CommonPlayerHeadCom;
    }

    public override void OnCreate(object obj = null)
    {
        _gListBg = _uiMid.objProp.GetChild("listBg").asList;
        _gListProp = _uiMid.objProp.GetChild("listProp").asList;
        _glistFive = _uiMid.objProp.GetChild("listFive").asList;
        _glistFaction = _uiMid.objProp.GetChild("listFaction").asList;

        // The renderers draw nothing until UpdatePropsCall sets numItems on each list.
        _gListBg.itemRenderer = OnListBgRender;
        _gListProp.itemRenderer = OnPropRender;
        _glistFive.itemRenderer = OnFiveRender;
        _glistFaction.itemRenderer = OnFactionRender;
        _gListProp.scrollPane.onScroll.Add(OnListPropScroll);
        _glistFive.scrollPane.onScroll.Add(OnListFiveScroll);

        _barHp = _uiMid.objProp.GetChild("barHp").asProgress;
        _barMp = _uiMid.objProp.GetChild("barMp").asProgress;
        _barRage = _uiMid.objProp.GetChild("barRage").asProgress;
        _barSd = _uiMid.objProp.GetChild("barSd").asProgress;
        _barExp = _uiMid.objProp.GetChild("barExp").asProgress;

        // The binding made here is removed in OnDestroy.
        Singleton<RedManager>.Instance.AddObjectBind(_uiMid.btnAdd, 41);
        _uiMid.btnAdd.onClick.Set(SetBtnAddOnClickCall);
        _uiMid.btnReset.onClick.Set(SetBtnResetOnClickCall);
        _uiMid.btnWorldLevel.onClick.Set(OnClickWorldLevel);
        // InitHPMPClick stores data on the bar fields, so it must follow their lookup above.
        InitHPMPClick();

        _uiMid.btnCopy.onClick.Set(OnClickCopy);
    }

    public override void OnDestroy()
    {
        // Drops the RedManager binding added in OnCreate before the base teardown runs.
        Singleton<RedManager>.Instance.RemoveObjectBind(_uiMid.btnAdd);
        base.OnDestroy();
    }

    // 复制名字
    private void OnClickCopy(EventContext context)
    {
        // Without a player there is no name to copy, so the click does nothing.
        if (_playerDetailInfo == null)
            return;
        GUIUtility.systemCopyBuffer = _playerDetailInfo.playerData.GetName();
        Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Setting_3");
    }

    // 功法渲染
    private void OnFactionRender(int index, GObject item)
    {
        var skillItem = item as GComponent;
        //功法序号
        var factionMeta = _listAttrMetaFaction[index];

        //属性名字
        var propValueText = skillItem.GetChild("txtPropValue") as CommonScrollingTextCom;
        var propNameText = skillItem.GetChild("txtPropName") as CommonScrollingTextCom;
        propNameText.SetData(factionMeta.FactionName, 24);
        // Faction One reads property 1354 and any other faction reads 1355; the integer value is
        // shown as text.
        var attrId = factionMeta.Faction == SkillFactionType.One ? 1354 : 1355;
        var propValue = _playerDetailInfo.playerData.GetIntValue((PropCode)attrId);
        propValueText.SetData(propValue.ToString(), 24);
        var bg = skillItem.GetChild("bg").asImage;
        // Even rows show the background at 0.2 alpha and odd rows hide it, so rows 0, 2, 4 are
        // shaded and rows 1, 3, 5 are not.
        bg.visible = index % 2 == 0;
        bg.alpha = index % 2 == 0 ? 0.2f : 0;
    }

    //跳转至加点界面
    private void SetBtnAddOnClickCall()
    {
        Singleton<InterfaceJumpManager>.Instance.ShowUIByNameParam("SkillAddAttrView", "", "");
    }

    //升重置
    private void SetBtnResetOnClickCall()
    {
        Singleton<SkillModule>.Instance.ReqResetNowAddScheme();
    }

    //属性样式
    private void OnPropRender(int index, GObject item)
    {
        // An item rendered past the end of _listAttrMeta is hidden instead of indexing out of
        // range; visibility is set back to true for valid rows because items are reused.
        if (index >= _listAttrMeta.Count)
        {
            item.visible = false;
            return;
        }

        item.visible = true;
        var meta = _listAttrMeta[index];
        var propItem = item as GComponent;
        var propValueText = propItem.GetChild("txtPropValue") as CommonScrollingTextCom;
        var propNameText = propItem.GetChild("txtPropName") as CommonScrollingTextCom;
        propNameText.text = meta.Display;
        var bg = propItem.GetChild("bg").asImage;
        bg.visible = index % 2 == 0;
        bg.alpha = index % 2 == 0 ? 0.2f : 0;
        //物理伤害 与 魔法攻击 特殊显示一下
        if (meta.Attribute == PropCode.Attr_PhysicalAttack)
        {
            var minAttr = Singleton<ToolManager>.Instance.GetPropValueById(_playerDetailInfo, PropCode.Attr_MinPhysicalAttack);
            var maxAttr = Singleton<ToolManager>.Instance.GetPropValueById(_playerDetailInfo, PropCode.Attr_MaxPhysicalAttack);
            using (zstring.Block())
            {
                propValueText.SetData(LanguageManager.GetZFormat("EquipTipCom_AttrValue", minAttr, maxAttr));
            }
        }
        else if (meta.Attribute == PropCode.Attr_MagicAttack)
        {
            var minAttr = Singleton<ToolManager>.Instance.GetPropValueById(_playerDetailInfo, PropCode.Attr_MinMagicAttack);
            var maxAttr = Singleton<ToolManager>.Instance.GetPropValueById(_playerDetailInfo, PropCode.Attr_MaxMagicAttack);
            using (zstring.Block())
            {
                propValueText.SetData(LanguageManager.GetZFormat("EquipTipCom_AttrValue", minAttr, maxAttr));
            }
        }
        else
        {
            var attrValue = Singleton<ToolManager>.Instance.GetPropValueById(_playerDetailInfo, meta.Attribute);
            propValueText.SetData(attrValue);
        }

        // Set replaces any earlier click handler, so a reused item opens the tip for the meta it
        // shows now and not for one it showed before.
        propNameText.onClick.Set(() => { MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.TipsDesView, 0, false, new object[4] { meta.Display, meta.Describe, propNameText, 317 }); });
    }

    //五行属性样式
    private void OnFiveRender(int index, GObject item)
    {
        var attrItem = item as GComponent;
        var bg = attrItem.GetChild("bg").asImage;
        bg.visible = index % 2 == 0;
        bg.alpha = index % 2 == 0 ? 0.2f : 0;
        // Striping is applied before the bounds check, so an item past the end still gets its
        // background set and keeps its previous visibility.
        if (index >= _listAttrMetaFive.Count)
            return;
        // _curAttrType starts as Base and this class never assigns it again.
        attrItem.visible = _curAttrType == EAttrType.Base;
        var meta = _listAttrMetaFive[index];
        var txtPropName = attrItem.GetChild("txtPropName") as CommonScrollingTextCom;
        var txtPropValue = attrItem.GetChild("txtPropValue") as CommonScrollingTextCom;

        txtPropName.SetData(meta.Display);
        var attrValue = Singleton<ToolManager>.Instance.GetPropValueById(_playerDetailInfo, meta.Attribute);
        txtPropValue.SetData(attrValue);
        txtPropName.onClick.Set(() => { MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.TipsDesView, 0, false, new object[4] { meta.Display, meta.Describe, txtPropName, 317 }); });
    }

    private void OnClickAttrItem(EventContext context)
    {
        // Reads the PropCode from the sender's data and opens the detailed tip only for a non-zero
        // value; for physical and magic attack the tip opens if either the min or the max is
        // non-zero.
        var attrId = (PropCode)(int)(context.sender as GComponent).data;
        if (attrId == PropCode.Attr_PhysicalAttack)
        {
            var minPhysicalAttack = _playerDetailInfo.playerData.GetIntValue(PropCode.Attr_MinPhysicalAttack);
            var maxPhysicalAttack = _playerDetailInfo.playerData.GetIntValue(PropCode.Attr_MaxPhysicalAttack);
            if (minPhysicalAttack == 0 && maxPhysicalAttack == 0)
                return;
        }
        else if (attrId == PropCode.Attr_MagicAttack)
        {
            var minMagicAttack = _playerDetailInfo.playerData.GetIntValue(PropCode.Attr_MinMagicAttack);
            var maxMagicAttack = _playerDetailInfo.playerData.GetIntValue(PropCode.Attr_MaxMagicAttack);
            if (minMagicAttack == 0 && maxMagicAttack == 0)
                return;
        }
        else
        {
            long baseValue = _playerDetailInfo.playerData.GetIntValue(attrId);
            if (baseValue == 0)
                return;
        }

        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.TipsAttrDetailedView, 0, false, attrId);
    }

    private void OnListBgRender(int index, GObject item)
    {
        // Only alpha alternates here; because this list gets at least 9 rows, the stripes fill the
        // panel even when both attribute lists are shorter.
        item.alpha = index % 2 == 0 ? 0.2f : 0;
    }

    private void OnListPropScroll()
    {
    }

    private void OnListFiveScroll()
    {
    }

    //获取剩余加点值
    private int GetRemainPoint()
    {
        // Example: 20 status points with pending additions of 3 and 2 leaves 15; the stored value
        // is cast to int before subtracting.
        var remainPoint = (int)_playerDetailInfo.playerData.GetIntValue(PropCode.Attr_StatusPoint);
        foreach (var pair in _dictAddProp)
        {
            remainPoint -= pair.Value;
        }

        return remainPoint;
    }

    public override void OnShow(object obj)
    {
        // With isChannelBanshu set, the MP bar is forced visible and the rage bar keeps whatever
        // visibility it had; otherwise Berserkers see the rage bar in place of the MP bar.
        if (GlobalVar.isChannelBanshu)
        {
            _barMp.visible = true;
        }
        else
        {
            if (_playerDetailInfo.playerData.GetJob() == EnumJob.Berserker)
            {
                _barMp.visible = false;
                _barRage.visible = true;
            }
            else
            {
                _barMp.visible = true;
                _barRage.visible = false;
            }
        }

        // Both lists scroll back to the top so each showing starts at the first row.
        _glistFive.container.y = 0;
        _gListProp.container.y = 0;
        UpdateUI();
    }

    //加点面板属性
    private void UpdateProps(object obj = null)
    {
        //延迟执行获取背包装备属性
        Timers.inst.Remove(UpdatePropsCall);
        // Removing before adding restarts the 0.2 second delay, so a burst of property changes
        // inside that window causes a single rebuild; the repeat count of 1 runs the callback
        // once.
        Timers.inst.Add(0.2f, 1, UpdatePropsCall);
    }

    private void UpdatePropsCall(object obj)
    {
        // No player data means there is nothing to list, so the lists keep their previous
        // contents.
        if (_playerDetailInfo.playerData == null)
            return;
        // All four lists are emptied first; the meta lists are then replaced by fresh query
        // results for the player's job.
        _dictAddProp.Clear();
        _listAttrMeta.Clear();
        _listAttrMetaFive.Clear();
        _listAttrMetaFaction.Clear();
        var job = _playerDetailInfo.playerData.GetJob();
        var attrDisplayDao = Singleton<DaoManager>.Instance.GetDao<AttributeDisplayDao>(DBName.AttributeDisplayDB);
        _listAttrMeta = attrDisplayDao.QueryByJobAndType(EAttrType.Base, job);
        //合并
        _listAttrMeta.AddRange(attrDisplayDao.QueryByJobAndType(EAttrType.Special, job));
        _listAttrMetaFive = attrDisplayDao.QueryByJobAndType(EAttrType.Five, job);
        //合并五行和功法
        _listAttrMetaFive.AddRange(attrDisplayDao.QueryByJobAndType(EAttrType.Factions, job));

        // 获取功法 and 排序
        _listAttrMetaFaction.Add(Singleton<SkillModule>.Instance.GetSkillFactionMeta(_playerDetailInfo.playerData.GetJob(), SkillFactionType.One));
        // Faction Two is added second, so OnFactionRender finds One at index 0 and Two at index 1.
        _listAttrMetaFaction.Add(Singleton<SkillModule>.Instance.GetSkillFactionMeta(_playerDetailInfo.playerData.GetJob(), SkillFactionType.Two));
        // Sorting groups metas by AttrType and then orders them by Order ascending within each
        // group.
        _listAttrMeta.Sort(SortAttrMeta);
        _listAttrMetaFive.Sort(SortAttrMeta);
        //至少显示9行
        int maxCount = _listAttrMeta.Count > _listAttrMetaFive.Count ? _listAttrMeta.Count : _listAttrMetaFive.Count;
        maxCount = maxCount > 9 ? maxCount : 9;
        // Each content list gets exactly its own count; only the background list is padded to
        // maxCount.
        _gListProp.numItems = _listAttrMeta.Count;
        _glistFive.numItems = _listAttrMetaFive.Count;
        _gListBg.numItems = maxCount;
        _glistFaction.numItems = _listAttrMetaFaction.Count;

        // Runs after _dictAddProp is cleared, so it shows the unreduced status points.
        UpdateRemainPoint();
    }

    private int SortAttrMeta(AttributeDisplayMeta x, AttributeDisplayMeta y)
    {
        if (x.AttrType != y.AttrType)
            return x.AttrType.CompareTo(y.AttrType);
        return x.Order.CompareTo(y.Order);
    }

    //属性-HPMPSP
    private void UpdateHpMpSp(PropertyData.Property prop = null)
    {
        // Values are cast to int, and the rage bar takes the same max and current values as the MP
        // bar.
        var hpMax = (int)_playerDetailInfo.playerData.GetIntValue(PropCode.Attr_HpMax);
        _barHp.max = hpMax;
        _barHp.value = (int)_playerDetailInfo.playerData.GetIntValue(PropCode.Attr_CurHp);

        var mpMax = (int)_playerDetailInfo.playerData.GetIntValue(PropCode.Attr_MpMax);
        _barMp.max = mpMax;
        _barMp.value = _playerDetailInfo.playerData.GetIntValue(PropCode.Attr_CurMp);

        _barRage.max = mpMax;
        _barRage.value = _playerDetailInfo.playerData.GetIntValue(PropCode.Attr_CurMp);

        // The Sd bar reads GetMaxSd and GetCurSd on the player data instead of property codes.
        var sdMax = _playerDetailInfo.playerData;
        _barSd.max = sdMax.GetMaxSd();
        _barSd.value = sdMax.GetCurSd();
    }

    //玩家信息
    private void UpdateInfo(PropertyData.Property prop = null)
    {
        var property = _playerDetailInfo.playerData;
        if (property == null)
            return;
        // Row 0 of the global table supplies ResetSchemeCostLevel, which fills the reset tip text.
        var globalMeta = Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0) as GlobalMeta; //配置表

        _comPlayerHead.SetData(property.GetJob(), property.GetSex());
        _uiMid.txtName.text = property.GetName();
        _uiMid.txtLevel.text = LanguageManager.GetFormat("BagAttrSub_1", property.GetLevel().ToString());
        _uiMid.txtFamily.text = property.GetGuildName();
        _uiMid.txtPower.text = property.GetCombat().ToString();
        _uiMid.tipsReset.visible = property.GetLevel() <= 50; //50级以下免费重置
        _uiMid.tipsReset.text = string.Format(LanguageManager.Get("SkillView_SkillFactionFreeReset"), globalMeta.ResetSchemeCostLevel);
        // The localization key is built from the numeric job value, so job 3 reads JobName_3.
        var jobName = LanguageManager.Get("JobName_" + (int)property.GetJob());
        _uiMid.txtJob.text = string.Format(LanguageManager.Get("BagAttrSub_3"), jobName);
    }

    //剩余属性值
    private void UpdateRemainPoint()
    {
        _uiMid.attributeNum.text = GetRemainPoint().ToString();
    }

    //经验条
    private void UpdateExp(object obj = null)
    {
        // ExpMax becomes the bar's max and CurExp its value, both cast to int.
        var totalExp = (int)_playerDetailInfo.playerData.GetIntValue(PropCode.Attr_ExpMax);
        var lastLvExp = (int)_playerDetailInfo.playerData.GetIntValue(PropCode.Attr_CurExp);
        _barExp.max = totalExp;
        _barExp.value = lastLvExp;
    }

    private void UpdateWorldLv()
    {
        //世界等级
        Singleton<SeasonModel>.Instance.GetCurWorldLevel();
        _uiMid.btnWorldLevel.visible = false;
        _uiMid.btnWorldLevel.title = "";
    }

    //更新面板信息
    private void UpdateUI()
    {
        // Header, bars and experience update at once; the attribute lists follow after
        // UpdateProps' delay.
        UpdateInfo();
        UpdateProps();
        UpdateHpMpSp();
        UpdateExp();
        UpdateWorldLv();
    }

    private void OnClickWorldLevel()
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.BagWorldLevelTipView);
    }

    //添加UI监听
    public override void OnAddUIListener()
    {
        // Each ID from listenAttrList triggers a deferred list rebuild; the IDs below are left out
        // of that list and mapped to narrower updates.
        foreach (var id in listenAttrList)
        {
            Singleton<PropertyObserverManager>.Instance.AddMineListener(id, UpdateProps);
        }

        Singleton<PropertyObserverManager>.Instance.AddMineListener(5, UpdateInfo);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(101, UpdateInfo);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(109, UpdateHpMpSp);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(113, UpdateHpMpSp);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(363, UpdateHpMpSp);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(510, UpdateHpMpSp);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(361, UpdateHpMpSp);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(509, UpdateHpMpSp);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(1007, UpdateExp);

        // Point allotment and skill view refresh events also go through the debounced rebuild.
        AddListener(UIEventType.OnAllotPoint, UpdateProps);
        AddListener(UIEventType.SkillViewRefashOpt, UpdateProps);
    }

    //移除监听
    public override void OnRemoveUIListener()
    {
        // Removal mirrors OnAddUIListener with the same delegates, and because listenAttrList is
        // cached, the same IDs are unbound that were bound.
        foreach (var id in listenAttrList)
        {
            Singleton<PropertyObserverManager>.Instance.RemoveMineListener(id, UpdateProps);
        }

        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(5, UpdateInfo);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(101, UpdateInfo);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(109, UpdateHpMpSp);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(113, UpdateHpMpSp);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(363, UpdateHpMpSp);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(510, UpdateHpMpSp);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(361, UpdateHpMpSp);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(509, UpdateHpMpSp);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(1007, UpdateExp);

        RemoveListener(UIEventType.OnAllotPoint, UpdateProps);
        RemoveListener(UIEventType.SkillViewRefashOpt, UpdateProps);
    }

    //HpMpSp初始化点击
    private void InitHPMPClick()
    {
        // Each bar stores the display meta of its current-value PropCode in data, which
        // OnClickAttr reads back; the rage bar shares the MP bar's meta.
        var dictCom = new Dictionary<PropCode, GComponent>();
        dictCom.Add(PropCode.Attr_CurHp, _barHp);
        dictCom.Add(PropCode.Attr_CurSd, _barSd);
        dictCom.Add(PropCode.Attr_CurMp, _barMp);
        foreach (var pair in dictCom)
        {
            var meta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, (int)pair.Key) as AttributeDisplayMeta;
            pair.Value.data = meta;
            pair.Value.onClick.Add(OnClickAttr);
            if (pair.Value == _barMp)
            {
                _barRage.data = meta;
                _barRage.onClick.Add(OnClickAttr);
            }
        }
    }

    private void OnClickAttr(EventContext context)
    {
        var gObj = context.sender as GObject;
        // The cast relies on data set in InitHPMPClick, so only the bars registered there should
        // route clicks here.
        var meta = (AttributeDisplayMeta)gObj.data;
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.TipsDesView, 0, false, new object[4] { meta.Display, meta.Describe, gObj, 317 });
    }

    public override void OnHide()
    {
        // Cancels a pending delayed rebuild so it cannot run while the view is hidden.
        Timers.inst.Remove(UpdatePropsCall);
    }

    private static class CtPropType
    {
        public const int Base = 0; // 基础属性
        public const int Special = 1; // 特殊属性
    }
}
