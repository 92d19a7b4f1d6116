/*
 * Territory detail panel, opened with a TerritoryMeta, that shows the plot's level, name, levy
 * rewards, owner and current attacker, and offers a bid box for declaring an attack. OnShow stores
 * the meta in _meta, which every refresh and click handler reads. UpdateUI runs again on each
 * OnTerriInfo event, and the HP text runs again on each OnStrategyInfo event. Pressing declare
 * runs a chain of checks: authority, alliance with the owner, minimum bid, refuse-battle strategy
 * and cooldown. Only after those checks pass does it ask for confirmation, and the confirm
 * callback sends an Attack operation carrying the bid.
 */
using FairyGUI;
using Google.Protobuf.Collections;
using NetCmd;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TerriTheirInfoView : UIViewBase
{
    private GTextField _txtLv;
    private GList _listLevy;
    private GButton _btnDeclare;
    private GLabel _titleName;
    private GButton _btnBack;
    private GTextField _txtOwner;
    private GTextField _txtDeclareGuild;
    private GTextField _txtDeclareTime;
    private GComponent _objNumCtrl;
    private CommonNumberControlCom _numCtrl;
    private GButton _btnInputNum;
    private Controller _ctState;
    private GTextField _txtDeclarePrice;
    private GLabel _labDeclare;
    private GButton _btnHelp;
    private GButton _btnHpTip;
    private GTextField _txtHp;
    private GLoader _loaderCost1;
    private GLoader _loaderCost2;
    private GButton _btnDetail;

    /// <summary>
    /// Territory config passed to OnShow; it stays null until OnShow receives a non-null argument,
    /// and every update and handler reads it.
    /// </summary>
    private TerritoryMeta _meta;
    /// <summary>
    /// Guild income entries followed by member income entries; OnLevyItemRender indexes into it, so
    /// _listLevy.numItems must be set only after it is rebuilt.
    /// </summary>
    private List<ItemInfo> _levyItems = new List<ItemInfo>();

    public override void OnCreate(object obj = null)
    {
        _txtLv = view.GetChild("txtLv").asTextField;
        _listLevy = view.GetChild("listLevy").asList;
        _listLevy.itemRenderer = OnLevyItemRender;
        _titleName = view.GetChild("titleName").asLabel;
        _btnDeclare = view.GetChild("btnDeclare").asButton;
        _btnDeclare.onClick.Set(OnClickBtnOpt);
        _btnBack = view.GetChild("btnBack").asButton;
        _btnBack.onClick.Set(OnClickBack);
        _txtOwner = view.GetChild("txtOwner").asTextField;
        _txtDeclareTime = view.GetChild("txtDeclareTime").asTextField;
        _txtDeclareGuild = view.GetChild("txtDeclareGuild").asTextField;

        _objNumCtrl = view.GetChild("numCtrl").asCom;
        // Wraps the numCtrl component; its value is the bid that OnClickBtnOpt validates and
        // sends.
        _numCtrl = new CommonNumberControlCom(_objNumCtrl);
        _ctState = view.GetController("ctState");
        _labDeclare = view.GetChild("labDeclareState").asLabel;
        _txtDeclarePrice = view.GetChild("txtDeclarePrice").asTextField;
        _loaderCost1 = view.GetChild("loaderCost1").asLoader;
        _loaderCost2 = view.GetChild("loaderCost2").asLoader;
        // Both cost loaders show the guild radiance currency icon and open the same item tip when
        // clicked.
        _loaderCost1.url = Constant.MoneyType.RadianceGuild.Icon;
        _loaderCost1.onClick.Set(() => { Singleton<ToolManager>.Instance.ShowItemTip(Constant.ItemId.Radiance_Guild); });
        _loaderCost2.url = Constant.MoneyType.RadianceGuild.Icon;
        _loaderCost2.onClick.Set(() => { Singleton<ToolManager>.Instance.ShowItemTip(Constant.ItemId.Radiance_Guild); });

        _btnHelp = view.GetChild("btnHelp").asButton;
        _btnHelp.onClick.Set(() => { Singleton<ToolManager>.Instance.ShowInterfaceHelpById("Territory_Tip11"); });
        _btnHpTip = view.GetChild("btnHpTip").asButton;
        _btnHpTip.onClick.Set(() => { Singleton<ToolManager>.Instance.ShowInterfaceHelpById("Territory_Tip14"); });

        _txtHp = view.GetChild("txtHp").asTextField;
        _btnInputNum = view.GetChild("btnInputNum").asButton;
        _btnInputNum.onClick.Set(OnClickBtnInputNum);
        _btnDetail = view.GetChild("btnDetail").asButton;
        _btnDetail.onClick.Set(OnClickDetail);
    }

    private void OnClickDetail(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.MapTerriBuffView,0,false, _meta);
    }

    private void OnClickBtnInputNum(EventContext context)
    {
        // The input's upper limit is the guild's radiance truncated to int, but never below 1; a
        // negative result leaves the current bid unchanged.
        Singleton<ToolManager>.Instance.ShowNumInput((curNum) =>
        {
            if (curNum < 0)
                return;
            _numCtrl.value = curNum;
        }, Math.Max(1, (int)Singleton<GuildModel>.Instance.GetGuildRadiance()));
    }

    private void OnClickBtnOpt(EventContext context)
    {
        // Authority is checked before anything else, so members without it only ever see the
        // TerriTory_10 tip.
        if (!Singleton<TerritoryModel>.Instance.IsHaveAuthority())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TerriTory_10");
            return;
        }
        
        int curMyBid = _numCtrl.value;
        TerritoryInfo curTerriInfo = Singleton<TerritoryModel>.Instance.GetTerriInfoByTerriId(_meta.TerritoryId);
        if (Singleton<GuildModel>.Instance.IsMyGuildFriend(curTerriInfo.OwnerId))
        {
            //盟友掠夺者此时无法挑战
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TerriTory_89");
            return;
        }

        // Once a bid above the base exists, a new bid must reach the ceiling of 110% of it (e.g.
        // Bid 250 needs 275, Bid 101 needs 112 because 111.1 rounds up); otherwise the base bid
        // alone is the minimum.
        if (curTerriInfo != null && curTerriInfo.Bid > _meta.BaseBid)
        {
            if (curMyBid < Math.Ceiling(curTerriInfo.Bid * 1.1f))
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TerriTory_41");
                return;
            }
        }
        else
        {
            if (curMyBid < _meta.BaseBid)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TerriTory_40");
                return;
            }
        }

        //状态组是否满足
        if (CheckRefuseBattle())
            return;
            
        //冷却时间
        int declareCDEndTime = Singleton<GuildModel>.Instance.GetDeclareCDEndTime();
        // The cooldown end is in server seconds; while it lies in the future, the tip shows the
        // remaining countdown and the declaration stops.
        if (declareCDEndTime > Singleton<TimeManager>.Instance.ServerTimeSecInt)
        {
            string text = LanguageManager.GetFormat("TerriTory_95", Singleton<TimeManager>.Instance.GetCountdownTime(declareCDEndTime));
            Singleton<ToolManager>.Instance.ShowLineTip(text);
            return;
        }

        // Only the first comma-separated entry of DeclareWarLockHour is used as the lock time.
        TerritoryActivityMeta territoryActivityMeta = Singleton<TerritoryModel>.Instance.GetCurSeasonTerriActMeta();
        //检查时间 敌对未提前锁定 == 时间点-提前
        string lockTime = territoryActivityMeta.DeclareWarLockHour.Split(",")[0];
        // Computes the start of the early-lock window as lockTime minus EarlyLockDeclareMin. For
        // ":00" times, one hour is borrowed as 60 minutes: "20:00" with 15 becomes hour 19, minute
        // 60, then "19:45".
        string[] strs = lockTime.Split(":");
        int hourInt = int.Parse(strs[0]);
        int minInt = 60;
        if (strs[1]!="00")
        {
            minInt = int.Parse(strs[1]);
        }
        else
        {
            hourInt -= 1;
        }
        
        // A single hour is borrowed when the subtraction goes negative: "20:30" with 40 gives -10,
        // then 50 and hour 19, so "19:50"; minutes are formatted without zero padding.
        int minShow = minInt - territoryActivityMeta.EarlyLockDeclareMin;
        if (minShow < 0)
        {
            minShow += 60;
            hourInt -= 1;
        }
        
        // inEarlyLock only selects which confirmation text appears; both outcomes still allow the
        // send.
        bool inEarlyLock = Singleton<TimeManager>.Instance.JudgeInTime2(string.Format("{0}:{1}",hourInt,minShow),lockTime);

        // If our guild is already the attacker, the text differs because this is a re-bid; both
        // branches send the same Attack operation, and only from the confirm callback.
        if (Singleton<GuildModel>.Instance.GetGuildId() == curTerriInfo.AttackerId)
        {
            string confirmText = inEarlyLock? LanguageManager.GetFormat("TerriTory_94", territoryActivityMeta.EarlyLockDeclareMin) :
                LanguageManager.Get("TerriTory_76");
            Singleton<ToolManager>.Instance.ShowCheck("", confirmText, delegate
            {
                Singleton<TerritoryModule>.Instance.SendTerritoryOpt((int)EnumTdOptType.Attack, (uint)_meta.TerritoryId, (uint)curMyBid);
            }, null, UIParamTipCheck.CtType.OkAndCancel, "", "");
        }
        else
        {
            string confirmText = inEarlyLock ? 
                LanguageManager.GetFormat("TerriTory_93", territoryActivityMeta.EarlyLockDeclareMin, curMyBid): 
                LanguageManager.GetFormat("TerriTory_80", curMyBid);
            Singleton<ToolManager>.Instance.ShowCheck("", confirmText, delegate
            {
                Singleton<TerritoryModule>.Instance.SendTerritoryOpt((int)EnumTdOptType.Attack, (uint)_meta.TerritoryId, (uint)curMyBid);
            }, null, UIParamTipCheck.CtType.OkAndCancel, "", "");
        }
    }

    //检查拒战状态
    private bool CheckRefuseBattle()
    {
        // Any strategy record of type 4 on this territory blocks the declaration and shows
        // TerriTory_Strategy_23.
        TerriStrategyInfo strategyInfo = Singleton<TerritoryModel>.Instance.GetTerriStrategyInfo(_meta.TerritoryId, 4);
        if (strategyInfo != null)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("TerriTory_Strategy_23"));
            return true;
        }
        return false;
    }

    private void OnLevyItemRender(int index, GObject item)
    {
        // Each cell shows the item's icon and its count through the TerriTory_9 format, and
        // clicking it opens that item's tip.
        ItemInfo data = _levyItems[index];
        GLabel itemCom = (GLabel)item;
        itemCom.icon = Singleton<ToolManager>.Instance.GetItemIconById(data.itemId);
        itemCom.title = LanguageManager.GetFormat("TerriTory_9", data.itemCount);
        itemCom.onClick.Set(() => { Singleton<ToolManager>.Instance.ShowItemTip(data.itemId); });
    }

    public override void OnShow(object obj = null)
    {
        if (obj == null)
            return;
        // The argument must be a TerritoryMeta; a null argument returns early and leaves the
        // previous meta and display unchanged.
        _meta = (TerritoryMeta)obj;
        UpdateUI();
        InitMonsterHpShow();
    }

    /// <summary>
    /// The parameter is ignored; the HP string is read fresh from the model for the current
    /// territory.
    /// </summary>
    private void InitMonsterHpShow(object objj =null)
    {
        string hpShow = Singleton<TerritoryModel>.Instance.GetTerriHpShow(_meta.TerritoryId);
        _txtHp.text = LanguageManager.GetFormat("TerriTory_91",hpShow);
    }

    /// <summary>
    /// Refreshes base info, then declare info, then back-button visibility; this is also the
    /// OnTerriInfo handler.
    /// </summary>
    private void UpdateUI(object obj = null)
    {
        UpdateBaseInfo();
        UpdateDeclareInfo();
        UpdateBtnBack();
    }

    //大攻防TerriStrategy时:隐藏返回按钮
    private void UpdateBtnBack()
    {
        // The back button is hidden whenever the TerriStrategy function is open and shown
        // otherwise.
        bool isGVGOpen = Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.TerriStrategy,false);
        if (isGVGOpen)
            _btnBack.visible = false;
        else
            _btnBack.visible = true;
    }

    private void UpdateBaseInfo()
    {
        _txtLv.text = _meta.TerritoryLv.ToString();
        _titleName.title = _meta.TerritoryName;

        // If no DuplicateMeta exists for the meta's DuplicateId, the method returns before
        // rebuilding the levy list, so the previous rewards stay on screen.
        object t = Singleton<DaoManager>.Instance.Query(DBName.DuplicateDB, _meta.DuplicateId);
        if (!(t is DuplicateMeta gap))
            return;

        _levyItems.Clear();
        // Guild income comes first in the list, and member income is appended after it.
        _levyItems = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(_meta.GuildIncome);
        var rewards = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(_meta.MemberIncome);
        for (var i = 0; i < rewards.Count; i++)
        {
            _levyItems.Add(rewards[i]);
        }
        _listLevy.numItems = _levyItems.Count;
    }

    private void UpdateDeclareInfo()
    {
        TerritoryInfo curTerriInfo = Singleton<TerritoryModel>.Instance.GetTerriInfoByTerriId(_meta.TerritoryId);
        _txtOwner.text = curTerriInfo.OwnerName; // 占领者

        // The selected index is reset to 0 first. Each branch that returns early sets it to 1 with
        // a status title in _labDeclare, while only the biddable path leaves it at 0 and fills the
        // bid controls.
        EnumTerriModeState state = Singleton<TerritoryModel>.Instance.GetTerriModeState(curTerriInfo.Id);
        _ctState.selectedIndex = 0;
        // During KaiHuang, both fields show the TerriTory_3 text, and the status title depends on
        // whether the TerritoryWar function is open.
        if (state == EnumTerriModeState.KaiHuang) //开荒状态显示
        {
            _txtDeclareGuild.text = LanguageManager.Get("TerriTory_3"); // 领取者
            _txtDeclareTime.text = LanguageManager.Get("TerriTory_3"); // 领取时间
            if (Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.TerritoryWar, false))
            {
                _labDeclare.title = LanguageManager.Get("TerriTory_84");
            }
            else
            {
                _labDeclare.title = LanguageManager.Get("TerriTory_63");
            }
            _ctState.selectedIndex = 1;    
            return;
        }

        float defBid;
        // When an attacker exists, its name and bid time are shown. Under DeclareLock the title is
        // chosen in order: our guild is the attacker, then our guild holds the type-5 strategy
        // record, then the generic text.
        if (!string.IsNullOrEmpty(curTerriInfo.AttackerName))
        {
            _txtDeclareGuild.text = $"{curTerriInfo.AttackerName}"; // 领取者
            _txtDeclareTime.text = Singleton<TimeManager>.Instance.ConvertToDateTimeStr(curTerriInfo.BidTime, "yyyy-MM-dd HH:mm:ss"); // 领取时间

            if (state == EnumTerriModeState.DeclareLock) //购买截止期界面
            {
                if (curTerriInfo.AttackerId == Singleton<GuildModel>.Instance.GetGuildId())
                {
                    _labDeclare.title = LanguageManager.Get("TerriTory_97");//你已经成功购买到该地块
                }
                else
                {
                    TerriStrategyInfo strategyInfo = Singleton<TerritoryModel>.Instance.GetTerriStrategyInfo(curTerriInfo.Id, 5);
                    if(strategyInfo!=null && strategyInfo.guildId == Singleton<GuildModel>.Instance.GetGuildId())
                        _labDeclare.title = LanguageManager.Get("TerriTory_98");//你发出的召唤声明已成功得到领地的回应... 胜利在望
                    else
                        _labDeclare.title = LanguageManager.Get("TerriTory_44"); //购买截止期 
                }

                _ctState.selectedIndex = 1;
                return;
            }
            else if(state == EnumTerriModeState.Battle)//购买截止期后：展示战争状态
            {
                _labDeclare.title = LanguageManager.GetFormat("TerriTory_43", curTerriInfo.AttackerName); 
                _ctState.selectedIndex = 1;
                return;
            }
            // The suggested bid is 110% of the current bid, e.g. 300 becomes 330; this applies
            // whenever an attacker exists, even if Bid does not exceed BaseBid.
            defBid = curTerriInfo.Bid * 1.1f;
        }
        else
        {
            // With no attacker, the lock and battle states show the pending-war text; any other
            // state suggests the base bid.
            _txtDeclareGuild.text = LanguageManager.Get("TerriTory_3"); // 领取者
            _txtDeclareTime.text = LanguageManager.Get("TerriTory_3"); // 领取时间

            if (state == EnumTerriModeState.DeclareLock || state == EnumTerriModeState.Battle)//购买截止期或战争期
            {
                _labDeclare.title = LanguageManager.Get("TerriTory_99");//悬而未决的战争
                _ctState.selectedIndex = 1;
                return;
            }
            defBid = _meta.BaseBid;
        }

        _numCtrl.SetRange(int.MaxValue, 1, 1);
        // Without authority, the number box and input button are disabled, yet the suggested bid
        // still fills both the value and the price text.
        bool haveAuthority = Singleton<TerritoryModel>.Instance.IsHaveAuthority();//有权限
        _objNumCtrl.touchable = haveAuthority;
        _btnInputNum.enabled = haveAuthority;
        // Both the control value and the displayed price use the ceiling, e.g. a suggestion of
        // 111.1 becomes 112.
        _numCtrl.value = (int)Math.Ceiling(defBid);
        _txtDeclarePrice.text = ((int)Math.Ceiling(defBid)).ToString();
    }

    private void OnClickBack()
    {
        // Returning is delegated through a broadcast of BackToTerriInfo rather than closing this
        // panel directly.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.BackToTerriInfo);
    }

    public override void OnHide()
    {
        // Only the backing list is cleared; _listLevy.numItems keeps its old count until the next
        // UpdateBaseInfo.
        _levyItems.Clear();
    }

    public override void OnAddUIListener()
    {
        // Territory data updates redraw the whole panel, while strategy updates redraw only the HP
        // text.
        AddListener(UIEventType.OnTerriInfo, UpdateUI);
        AddListener(UIEventType.OnStrategyInfo,InitMonsterHpShow);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnTerriInfo, UpdateUI);
        RemoveListener(UIEventType.OnStrategyInfo, InitMonsterHpShow);
    }
}
