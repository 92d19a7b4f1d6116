/*
 * Shows the details of one territory passed to OnShow as a TerritoryMeta: level, name, preparation
 * cost in guild radiance, income items, first-occupation rewards and a monster HP line. Every
 * handler reads the _meta that OnShow stores, so OnShow with a non-null object has to come first.
 * The KaiHuang button runs ordered checks before opening the dungeon detail panel in KaiHuang
 * mode. The other buttons open help pages, item tips, the buff panel or broadcast a return to the
 * territory info view.
 */
using System.Collections.Generic;
using FairyGUI;
using GameFramework;
using NetCmd;
using UnityEngine;

public class TerriKaiHuangInfoView : UIViewBase
{
    private GTextField _txtLv;
    private GList _listLevy;
    private GList _listReward;
    private GLabel _labCost;
    private GButton _btnKaiHuang;
    private GTextField _costNum;
    private GLabel _titleName;
    private GButton _btnBack;
    private GButton _btnHelp;
    private GButton _btnHpTip;
    private GTextField _txtHp;
    private GButton _btnDetail;

    /// <summary>
    /// Guild income items followed by member income items, the data behind listLevy.
    /// </summary>
    private List<ItemInfo> _levyItems = new List<ItemInfo>();
    private TerritoryMeta _meta;

    public override void OnCreate(object obj = null)
    {
        _txtLv = view.GetChild("txtLv").asTextField;
        _listLevy = view.GetChild("listLevy").asList;
        _listLevy.itemRenderer = OnLevyItemRender;
        _listReward = view.GetChild("listReward").asList;
        _labCost = view.GetChild("labCost").asLabel;

        _costNum = _labCost.GetChild("txtCount").asTextField;
        _titleName = view.GetChild("titleName").asLabel;
        _btnKaiHuang = view.GetChild("btnKaiHuang").asButton;
        _btnKaiHuang.onClick.Set(OnClickKaiHuang);

        _btnBack = view.GetChild("btnBack").asButton;
        _btnBack.onClick.Set(OnClickBack);

        _labCost.GetChild("icon").asLoader.onClick.Set(() =>
        {
            Singleton<ToolManager>.Instance.ShowItemTip(Constant.ItemId.Radiance_Guild);
        });

        _btnHelp = view.GetChild("btnHelp").asButton;
        _btnHelp.onClick.Set(() =>
        {
            Singleton<ToolManager>.Instance.ShowInterfaceHelpById("Territory_Tip11");
        });
        
        _btnHpTip = view.GetChild("btnHpTip").asButton;
        _btnHpTip.onClick.Set(() =>
        {
            Singleton<ToolManager>.Instance.ShowInterfaceHelpById("Guildduplicate_Tip6");
        });
        
        _txtHp = view.GetChild("txtHp").asTextField;

        _btnDetail = view.GetChild("btnDetail").asButton;
        _btnDetail.onClick.Set(OnClickDetail);
    }
    
    void OnClickDetail(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.MapTerriBuffView, 0, false, _meta);
    }

    /// <summary>
    /// Checks run in order: the territory already has an owner, the player lacks authority, any
    /// territory is already being prepared, and not enough radiance for PreparationCost. The first
    /// three show tips, and the cost check returns without a tip of its own here. Only when all
    /// pass does the dungeon detail panel open.
    /// </summary>
    void OnClickKaiHuang(EventContext context)
    {
        if (Singleton<TerritoryModel>.Instance.IsTerriHasOwner(_meta.TerritoryId) == true)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TerriTory_12");
            return;
        }

        if (Singleton<TerritoryModel>.Instance.IsHaveAuthority() == false)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TerriTory_10");
            return;
        }

        if (Singleton<TerritoryModel>.Instance.GetPrepareTerriId() > 0)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TerriTory_11");
            return;
        }

        if (!Singleton<ItemModel>.Instance.CheckItemCount(Constant.MoneyType.RadianceGuild.ItemId, _meta.PreparationCost))
        {
            return;
        }
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GuildDungeonDetailView,
            obj: new ParamGDDetail()
                {detailType = DungeonDetailType.KaiHuang, meta = _meta});
    }
    
    /// <summary>
    /// Reads the buff id stored as an int in the clicked label's data and opens the skill tip panel
    /// with isBuff set.
    /// </summary>
    void OnClickBuffItem(EventContext context)
    {
        var buff = (int)(context.data as GLabel).data;
        var gameData = new GameData();
        gameData["isBuff"] = true;
        gameData["buffId"] = buff;
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GuildSkillTipView, 0, false, gameData);
    }

    /// <summary>
    /// Onclick.Set replaces any earlier handler, so a recycled row keeps only one handler, and that
    /// handler captures this row's itemInfo.
    /// </summary>
    void OnLevyItemRender(int index, GObject item)
    {
        var itemInfo = _levyItems[index];
        GLabel comItem = item as GLabel;
        comItem.icon = Singleton<ToolManager>.Instance.GetItemIconById(itemInfo.itemId);
        comItem.title = LanguageManager.GetFormat("TerriTory_9", itemInfo.itemCount);

        comItem.onClick.Set(() =>
        {
            Singleton<ToolManager>.Instance.ShowItemTip(itemInfo.itemId);
        });
    }

    /// <summary>
    /// A null argument returns early and leaves the previous _meta and display unchanged.
    /// </summary>
    public override void OnShow(object obj = null)
    {
        if (obj is null)
        {
            return;
        }
        _meta = (TerritoryMeta) obj;
        UpdateUI();
        InitMonsterHpShow();
    }

    void InitMonsterHpShow()
    {
        var hpStr = Singleton<TerritoryModel>.Instance.GetKaiHuangMonsterHpShow(_meta.TerritoryId);
        _txtHp.text = LanguageManager.GetFormat("TerriTory_87",hpStr);
    }

    /// <summary>
    /// Level and name are always set, but when DuplicateId has no DuplicateMeta the method returns
    /// before the cost, income and reward lists, which keep their previous content.
    /// </summary>
    void UpdateUI()
    {
        _txtLv.text = _meta.TerritoryLv.ToString();
        _titleName.title = _meta.TerritoryName;
        if (!(Singleton<DaoManager>.Instance.Query(DBName.DuplicateDB, _meta.DuplicateId) is DuplicateMeta instMeta))
        {
            return;
        }
        var radiance = Singleton<GuildModel>.Instance.GetGuildRadiance();
        var count = _meta.PreparationCost;
        _labCost.icon = Constant.MoneyType.RadianceGuild.Icon;
        _costNum.text = _meta.PreparationCost.ToString();

        _levyItems.Clear();

        // Item strings are split on "," between items and ":" inside each item; member income is
        // appended after guild income, so guild rows come first.
        _levyItems = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(_meta.GuildIncome, ",", ":");
        List<ItemInfo> memberItems = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(_meta.MemberIncome, ",", ":");
        for (int i = 0; i < memberItems.Count; i++)
        {
            _levyItems.Add(memberItems[i]);
        }

        _listLevy.numItems = _levyItems.Count;

        List<ItemInfo> _FirstItems = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(_meta.FirstguildReward, ",", ":");
        Singleton<UIHelper>.Instance.SetItemList(_listReward, _FirstItems);
    }

    void OnClickBack()
    {
        // Only broadcasts BackToTerriInfo; this view does not hide itself here.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.BackToTerriInfo);
    }
}
