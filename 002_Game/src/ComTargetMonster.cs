/*
 * Shows the currently selected monster in the target panel: its name prefixed by its localized
 * monster type, head icon, level, HP bar, element icons, a damage/hate rank panel and a list of
 * droppable function items. ConstructFromXML must run first to bind the child widgets. SetTarget
 * then fills every part from the entity and its MonsterDB record, and requests a hurt list for
 * boss-like types. Later HP changes come through UpdateHpMp. Rank data comes through the Updata*
 * methods, which drop anything sent for an object other than the stored target.
 */
using FairyGUI;
using System;
using System.Collections.Generic;

/// <summary>
/// 目标Monster
/// </summary>
public class ComTargetMonster : ComTargetBase
{
    public const string URL = "ui://Main/targetMonster";

    private GLabel objHead_target;
    private CommonScrollingTextCom txt_name_target;
    private GTextField txt_level_target;
    private GProgressBar prog_HP_target;
    private GList lsitTargetBuff;
    private GList eleList;
    private GButton btnSwich;

    //MOnsterType
    private Controller cMonsterType;

    private MainRankListCom _rankInfo;
    /// <summary>
    /// Target last passed to SetTarget. The rank update methods compare incoming object ids against
    /// it, and SendRankInfo does nothing while it is null.
    /// </summary>
    private Entity _nowTarget;

    /// <summary>
    /// 掉落列表 名字带AC的列表
    /// </summary>
    private GList _acItemList;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        objHead_target = GetChild("objHead_target") as GLabel;
        txt_name_target = GetChild("txt_name_target") as CommonScrollingTextCom;
        txt_level_target = GetChild("txt_level_target") as GTextField;
        prog_HP_target = GetChild("prog_HP_target") as GProgressBar;
        lsitTargetBuff = GetChild("lsitTargetBuff") as GList;
        eleList = GetChild("eleList") as GList;
        btnSwich = GetChild("btnSwich") as GButton;
        _rankInfo = GetChild("rankInfo") as MainRankListCom;

        cMonsterType = objHead_target.GetController("cMonsterType");

        // The switch state is restored from the locally stored bool "MonsterTargetRank", which
        // defaults to false. OnBtnSwitchChange writes it back, so the choice is kept the next time
        // the panel is built.
        btnSwich.selected = Singleton<ClientDataManager>.Instance.GetBool("MonsterTargetRank", false);
        //点击查看排行榜
        btnSwich.onClick.Set(OnClickBtnSwitch);
        btnSwich.onChanged.Set(OnBtnSwitchChange);
        _acItemList = GetChild("acItemList").asList;
        if (GlobalVar.isChannelBanshu)
        {
            btnSwich.visible = false;
        }
        eleList.itemRenderer = OnEleRenderer;
        // The rank panel starts empty, and SetTarget clears it again for each new target so rows
        // from an earlier monster do not mix in.
        _rankInfo.Clear();
        prog_HP_target.IsCeiling = true;
    }

    public override void SetTarget(Entity target)
    {
        _nowTarget = target;
        CharPropertyData charPropertyData = target.GetComponent<ComProperty>(true).propertyData;
        int monsterId = target.GetComponent<ComMonster>(true).GetMonsterId();
        MonsterMeta meta = Singleton<DaoManager>.Instance.Query(DBName.MonsterDB, monsterId) as MonsterMeta;
        //设置怪物类型
        txt_name_target.SetData(LanguageManager.Get($"MonsterType_{(int)meta.MonsterType}") + " " + meta.MonsterName,false);
        cMonsterType.selectedIndex = 0;
        //设置头像
        objHead_target.icon = Singleton<ToolManager>.Instance.GetMonsterHead(monsterId);
        //设置等级
        txt_level_target.text = LanguageManager.GetFormat("CommonLvShow", charPropertyData.GetLevel());
        prog_HP_target.max = charPropertyData.GetMaxHp();
        prog_HP_target.value = charPropertyData.GetCurHp();
        //设置属性配置
        eleList.data = meta.ElementShow;
        eleList.numItems = meta.ElementShow.Count;
        _rankInfo.Clear();
        //发送伤害排行
        SendRankInfo();
        UpdateACDropInfo(meta);
    }

    public override void UpdateHpMp(PropertyData.Property obj)
    {
        // Only max HP and current HP are applied; any other property code is ignored.
        if (obj.propCode == PropCode.Attr_HpMax)
        {
            prog_HP_target.max = obj.intVal;
        }
        else if (obj.propCode == PropCode.Attr_CurHp)
        {
            prog_HP_target.value = obj.intVal;
        }
    }

    /// <summary>
    /// 点击查看排行榜
    /// </summary>
    private void OnClickBtnSwitch() {
        // Only turning the switch on sends a fresh request. Turning it off just lets
        // OnBtnSwitchChange store the state.
        if (btnSwich.selected == false) {
            return;
        }
        SendRankInfo();
    }

    private void SendRankInfo()
    {
        if (_nowTarget == null)
        {
            return;
        }
        //显示排行榜怪物类型
        MonsterMeta meta = _nowTarget.GetComponent<ComMonster>(true).GetMeta();
        _rankInfo.SetMonsterMeta(meta, _nowTarget.objId);
        // Only Boss, Lucky, EliteBoss and WorldBoss targets ask CharModule to send a hurt list
        // request. Every other type only gets the meta set on the rank panel.
        switch (meta.MonsterType)
        {
            case EnumMonsterType.Boss:
            case EnumMonsterType.Lucky:
            case EnumMonsterType.EliteBoss:
            case EnumMonsterType.WorldBoss:
                Singleton<CharModule>.Instance.SendHurtList(_nowTarget.objId);
                break;
            case EnumMonsterType.None:
            case EnumMonsterType.Normal:
            case EnumMonsterType.Vanguard:
            case EnumMonsterType.Elite:
            case EnumMonsterType.Building:
            default:
                break;
        }
    }


    private void OnBtnSwitchChange()
    {
        Singleton<ClientDataManager>.Instance.SetBool("MonsterTargetRank", btnSwich.selected);
    }

    private void OnEleRenderer(int index, GObject item)
    {
        // Each element id is used directly as the cEle controller page index, so ids must fall
        // within that controller's page range.
        List<int> list = (List<int>)eleList.data;
        item.asCom.GetController("cEle").selectedIndex = list[index];
    }

    public void UpdataHurt(uint objId, HurtData hurt)
    {
        // Updates for any object other than the current target are dropped, so data for an earlier
        // target cannot overwrite the panel.
        if (_nowTarget == null || objId != _nowTarget.objId)
        {
            return;
        }
        _rankInfo.UpdataDamage(hurt);
    }

    public void UpdataHurts(uint objId, List<HurtData> hurts)
    {
        if (_nowTarget == null || objId != _nowTarget.objId)
        {
            return;
        }
        _rankInfo.UpdataDamages(hurts);
    }

    public void UpdataHate(uint objId, HateData hate)
    {
        if (_nowTarget == null || objId != _nowTarget.objId)
        {
            return;
        }
        _rankInfo.UpdataHate(hate);
    }

    public void UpdataHates(uint objId, List<HateData> hates)
    {
        if (_nowTarget == null || objId != _nowTarget.objId)
        {
            return;
        }
        _rankInfo.UpdataHates(hates);
    }

    public void RemoveHate(uint objId)
    {
        // Unlike the other update methods, this removal is forwarded without checking it against
        // the current target.
        _rankInfo.RemoveHate(objId);
    }

    /// <summary>
    /// 更新AC掉落信息
    /// </summary>
    private void UpdateACDropInfo(MonsterMeta monsterMeta)
    {
        // The list is hidden first, so a monster with no qualifying drops shows no list left over
        // from the previous target.
        _acItemList.visible = false;
        if (monsterMeta.DropItems.Count == 0)
        {
            return;
        }

        List<ItemInfo> list = new List<ItemInfo>();
        for (int i = 0; i < monsterMeta.DropItems.Count; i++)
        {
            ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, monsterMeta.DropItems[i]) as ItemMeta;
            // Only items whose Kind is FUNCTION and whose Type is 0 are kept. For example, three
            // drops of which one qualifies give a one-entry list.
            if (itemMeta.Kind == EnumItemKind.FUNCTION && itemMeta.Type == 0)
            {
                // The count is passed as 0, and the bound flag is true only when Bound equals 1.
                ItemInfo info = new ItemInfo(itemMeta.ItemIdx, 0, itemMeta.Bound == 1, true);
                list.Add(info);
            }
        }
        if (list.Count > 0)
        {
            _acItemList.visible = true;
            Singleton<UIHelper>.Instance.SetItemList(_acItemList, list);
        }
    }
}
