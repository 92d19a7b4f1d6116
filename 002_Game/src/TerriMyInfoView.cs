/*
 * Shows one territory's summary panel. OnCreate looks up the child widgets and wires the buttons
 * once. OnShow stores the passed TerritoryMeta in _meta, which every later step reads, then fills
 * the panel through UpdateUI and the HP text. UpdateUI rebuilds _levyItems and sets both lists'
 * numItems, so both renderers read _levyItems and must run after it is rebuilt. The TerriLevy
 * event reruns UpdateUI on the same _meta, while the levy, detail and strategy buttons hand _meta
 * or its id to other panels or broadcast an event.
 */
using System.Collections.Generic;
using FairyGUI;
using NetCmd;
using UnityEngine;

public class TerriMyInfoView : UIViewBase
{
    private GLabel _titleName;//领地名字
    private GTextField _txtStar;//领地星级
    private GList _listLevy;//税收物品
    private GList _listReward;//防守奖励
    private GTextField _txtTotalTime;//总时长
    private GButton _btnOwner;//归属
    private GButton _btnLevy;//征收按钮
    private GButton _btnBack;//战略按钮
    private Controller _ctState;//领地状态
    private GLabel _labDeclare;//宣战来源
    private GButton _btnHelp;//帮助说明
    private GButton _btnHpTip;
    private GTextField _txtHp;
    private GButton _btnDetail;//进入详情

    private TerritoryMeta  _meta;//基础数据参考策划文档以及客户端表

    //税收物品
    private List<ItemInfo> _levyItems = new List<ItemInfo>();
    //防守奖励
    private List<ItemInfo> _rewardItems = new List<ItemInfo>();
    public override void OnCreate(object obj = null)
    {
        _titleName = view.GetChild("titleName").asLabel;
        _txtStar = view.GetChild("txtStar").asTextField;
        _listLevy = view.GetChild("listLevy").asList;
        // FairyGUI calls this renderer once per index when UpdateUI sets numItems, and the
        // renderer indexes into _levyItems.
        _listLevy.itemRenderer = OnLevyItemRender;
        _listReward = view.GetChild("listReward").asList;
        _listReward.itemRenderer = OnRewardItemRender;
        _txtTotalTime = view.GetChild("txtTotalTime").asTextField;
        _btnOwner = view.GetChild("btnOwner").asButton;
        _btnLevy = view.GetChild("btnLevy").asButton;
        //征收按钮
         _btnLevy.onClick.Set(OnClickLevy);
        _btnBack = view.GetChild("btnBack").asButton;
        // 战略按钮
         _btnBack.onClick.Set(OnClickBack);
        //领地状态
        _ctState = view.GetController("ctState");
        _labDeclare = view.GetChild("labDeclare").asLabel;
        _btnHelp = view.GetChild("btnHelp").asButton;
        _btnHelp.onClick.Set(() =>
        {
            Singleton<ToolManager>.Instance.ShowInterfaceHelpById("Territory_Tip11");
        });
        _btnHpTip=view.GetChild("btnHpTip").asButton;
         _btnHpTip.onClick.Set(() =>
        {
            Singleton<ToolManager>.Instance.ShowInterfaceHelpById("Territory_Tip14");
        });
        _txtHp=view.GetChild("txtHp").asTextField;
        _btnDetail=view.GetChild("btnDetail").asButton;
        _btnDetail.onClick.Set(OnClickDetail);
    }

    //领地详情
    private void OnClickDetail(EventContext context)
    {
        // The whole _meta object goes to the detail panel, so OnShow must have stored it before
        // this click.
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.MapTerriBuffView, 0, false, _meta, true);
    }

    //征收
    private void OnClickLevy(EventContext context)
    {
        // Two guards run in order: guild authority first, then remaining occupy time, where any
        // total of zero or less shows a tip and stops before the levy panel opens.
        if (!Singleton<TerritoryModel>.Instance.IsHaveAuthority())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TerriTory_15");
            return;
        }
        if (Singleton<TerritoryModel>.Instance.GetTotalTime(_meta.TerritoryId) <= 0)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TerriTory_34");
            return;
        }
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.MapTerriLevyView, 0, false, _meta.TerritoryId, true);
    }

    public override void OnShow(object obj = null)
    {
        // Without a meta nothing is refreshed, and _meta keeps whatever it held before.
        if (obj == null)
        {
            return;
        }
        // A direct cast, so a non-null argument that is not a TerritoryMeta throws here.
        _meta = (TerritoryMeta)obj;
        UpdateUI();
        InitMonsterHpShow();
    }

    private void InitMonsterHpShow()
    {
        var hpStr = Singleton<TerritoryModel>.Instance.GetTerriHpShow(_meta.TerritoryId);
        _txtHp.text = LanguageManager.GetFormat("TerriTory_91", hpStr);
    }

    //刷新界面
    private void UpdateUI(object obj=null)
    {
        _titleName.text = _meta.TerritoryName;
        _txtStar.text = _meta.TerritoryLv.ToString();
        _levyItems.Clear();
        // The list is reassigned from the guild income string, and the member income items are
        // then appended after it, so with two guild entries and one member entry the member item
        // sits at index 2.
        _levyItems = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(_meta.GuildIncome, ",", ":", true);
        List<ItemInfo> info = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(_meta.MemberIncome, ",", ":", true);
        for (int i = 0; i < info.Count; i++)
        {
            _levyItems.Add(info[i]);
        }
        //征收物品列表
        _listLevy.numItems = _levyItems.Count;
        //防守奖励列表
        _listReward.numItems = _levyItems.Count;
        //归属
        _btnOwner.title = Singleton<GuildModel>.Instance.GetGuildName();
        //总可占领时长
        var (hour, min) = Singleton<TerritoryModel>.Instance.GetTotalHourAndMin(_meta.TerritoryId);
        // Hour and minute come from the model as a pair and fill the TerriTory_29 format.
        _txtTotalTime.text = LanguageManager.GetFormat("TerriTory_29", hour, min);
        //领地状态
        //攻打宣战
        var territoryInfo = Singleton<TerritoryModel>.Instance.GetTerriInfoByTerriId(_meta.TerritoryId);
        // A territory with no model info is treated as KaiHuang, which leads to controller page 0
        // below.
        var state = territoryInfo != null ? Singleton<TerritoryModel>.Instance.GetTerriModeState(territoryInfo.Id) : EnumTerriModeState.KaiHuang;
        // Page 1 needs model info, a non-empty attacker name and any state other than KaiHuang.
        if (territoryInfo != null && !string.IsNullOrEmpty(territoryInfo.AttackerName) && state != EnumTerriModeState.KaiHuang)
        {
            _ctState.selectedIndex = 1;
            // Battle uses the TerriTory_43 text, and every other non-KaiHuang state uses
            // TerriTory_42.
            if (state == EnumTerriModeState.Battle) //进攻
            {
                _labDeclare.title = LanguageManager.GetFormat("TerriTory_43", territoryInfo.AttackerName);
            }
            else
            {
                _labDeclare.title = LanguageManager.GetFormat("TerriTory_42", territoryInfo.AttackerName);
            }
        }
        else
        {
            _ctState.selectedIndex = 0;
        }
        UpdateBtnBack();
    }

    /// <summary>
    /// 刷新战略按钮的显隐
    /// </summary>
    void UpdateBtnBack()
    {
        bool isOpen = Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.TerriStrategy);
        // The strategy button shows only while the TerriStrategy function is not open.
        _btnBack.visible = !isOpen;
    }

    //税收物品渲染
    private void OnLevyItemRender(int index, GObject item)
    {
        ItemInfo info = _levyItems[index];
        GLabel label = item as GLabel;
        label.icon = Singleton<ToolManager>.Instance.GetItemIconById(info.itemId);
        label.title = LanguageManager.GetFormat("TerriTory_9", info.itemCount);
    }
    //防守奖励渲染
    private void OnRewardItemRender(int index, GObject item)
    {
        ItemInfo info = _levyItems[index];
        GLabel label =item as GLabel;
        var time = Singleton<TerritoryModel>.Instance.GetTotalTime(_meta.TerritoryId);
        label.icon = Singleton<ToolManager>.Instance.GetItemIconById(info.itemId);
        // Shows the per-unit count times the model's total time, so a count of 5 and a time of 3
        // shows 15, and the time is re-read for each item rendered.
        label.title =(info.itemCount*time).ToString();
    }


    public override void OnHide()
    {
        // Both lists are emptied on hide, and UpdateUI rebuilds _levyItems on the next show.
        _levyItems.Clear();
        _rewardItems.Clear();
    }

    //战略点击
    private void OnClickBack()
    {
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.BackToTerriInfo);
    }

    public override void OnAddUIListener()
    {
        // UpdateUI takes an unused object parameter so it fits the listener signature, and it
        // refreshes with the current _meta.
        AddListener(UIEventType.TerriLevy, UpdateUI);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.TerriLevy, UpdateUI);
    }
}
