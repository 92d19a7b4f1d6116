/*
 * Shows the growth fund panel. A combo box lists one entry per fund type. Picking a type fills a
 * virtual reward list and sets the buy button from that type's server record. OnShow builds
 * growthFundMetasForType, and every later index lookup uses it: combo selection, dropdown red
 * dots, and the claim and buy clicks. InitView then loads the recharge rows and selects index 0.
 * UpdateTypeView rebuilds rewardCfgForShow, and when the fund status is 0 it also builds a sorted
 * growthFundPers that OnGrowthFundListRender pairs with it by row index. A
 * CHARGE_GROWTHFUND_REFRESH event reruns UpdateTypeView so that claims and purchases redraw.
 */
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using Game;

public class GrowthFundView : UIPanelBase
{
    private MidGrowthFundView _uiMid;
    /// <summary>
    /// Holds one representative meta per fund type, in combo box order. It is appended in OnShow
    /// and cleared in OnHide, so reopening the panel does not double the entries.
    /// </summary>
    private List<GrowthFundMeta> growthFundMetasForType = new List<GrowthFundMeta>();
    /// <summary>
    /// Fund recharge rows from GetDataByTypeDict, looked up by type id when the buy button is
    /// clicked.
    /// </summary>
    private Dictionary<int, RechargeMeta> mRechargeMetas = new Dictionary<int, RechargeMeta>();
    /// <summary>
    /// Reward configs currently bound to the list rows; row i renders rewardCfgForShow[i].
    /// </summary>
    private List<GrowthFundMeta> rewardCfgForShow = new List<GrowthFundMeta>();
    /// <summary>
    /// Server per-reward records for the selected type, filled only when the fund status is 0 and
    /// ordered by SortList.
    /// </summary>
    private List<NetCmd.GrowthFundPer> growthFundPers = new List<NetCmd.GrowthFundPer>();
    private List<GrowthFundMeta> rewardCfg;
    
    private readonly string[] IconStr = new string[]
    {
        "ui://je8jqudbh54z2y",
        "ui://je8jqudbh54z2z",
        "ui://je8jqudbg4n634",
        "ui://je8jqudbh54z30",
        "ui://je8jqudbg4n635",
        "ui://je8jqudbh54z31",
        "ui://je8jqudbh54z32",
        "ui://je8jqudbh54z33"
    };
    
    /// <summary>
    /// Server record for the selected type. Its Status decides both the buy button state and each
    /// row's claim button, and GetScore searches its Lists.
    /// </summary>
    private NetCmd.GrowthFundBatch GrowthFundList;

    public override void OnInitUIMid()
    {
        _uiMid = new MidGrowthFundView(view);
    }

    public override void OnCreate(object obj = null)
    {
        _uiMid.growthRewardList.itemRenderer = OnGrowthFundListRender;
        // The list is virtual, so rows are reused and the renderer must reset every piece of row
        // state it touches.
        _uiMid.growthRewardList.SetVirtual();

        _uiMid.btnBuy.onClick.Set(OnBtnBuyClick);
        _uiMid.comboBoxType.onChanged.Set(OnComboBoxTypeChanged);
        // This bind is removed again in OnDestroy.
        RedManager.Instance.AddObjectBind(_uiMid.comboBoxType, 3);
    }
    
    public override void OnDestroy()
    {
        RedManager.Instance.RemoveObjectBind(_uiMid.comboBoxType);
        base.OnDestroy();
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.CHARGE_GROWTHFUND_REFRESH, OnGrowthFundRefresh);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.CHARGE_GROWTHFUND_REFRESH, OnGrowthFundRefresh);
    }

    private void OnComboBoxTypeChanged(EventContext context)
    {
        UpdateTypeView();
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        var info = GrowthFundModel.Instance.GetGrowthFundMetaListAllType();
        // After the reverse, the last group returned by GetGrowthFundMetaListAllType comes first
        // in the combo. The first meta of each inner list stands for its type.
        info.Reverse();
        for (var i = 0; i < info.Count; i++)
        {
            growthFundMetasForType.Add(info[i][0]);
        }

        var typeStrs = new List<string>();
        for (var i = 0; i < growthFundMetasForType.Count; i++)
        {
            typeStrs.Add(LanguageManager.GetFormat("Challenger_2", growthFundMetasForType[i].Title.ToString()));
        }

        _uiMid.comboBoxType.items = typeStrs.ToArray();
        _uiMid.comboBoxType.values = typeStrs.ToArray();
        // When the dropdown opens, row i gets a red dot from CheckGrowthFundRewardForType for
        // growthFundMetasForType[i]. This relies on the dropdown rows matching the items order.
        _uiMid.comboBoxType.onFocusIn.Set(() =>
        {
            var list = _uiMid.comboBoxType.dropdown.GetChild("list") as GList;
            for (var i = 0; i < list.numItems; i++)
            {
                var hasGetRewards =
                    RechargeModule.Instance.CheckGrowthFundRewardForType(growthFundMetasForType[i].TypeID);

                RedManager.Instance.SetBtnRedPointState(list.GetChildAt(i).asCom, hasGetRewards, 30f);
            }
        });
        InitView();
    }

    public override void OnHide()
    {
        growthFundMetasForType.Clear();
    }

    public void InitView()
    {
        GetRechargeData();
        // Index 0 is set before UpdateTypeView because that method reads selectedIndex.
        _uiMid.comboBoxType.selectedIndex = 0;
        UpdateTypeView();
    }

    private void GetRechargeData()
    {
        var rechargeDao = DaoManager.Instance.GetDao(DBName.RechargeDB) as RechargeDao;
        mRechargeMetas = rechargeDao.GetDataByTypeDict(EnumProductType.Fund);
    }

    private void UpdateTypeView()
    {
        var selIdx = _uiMid.comboBoxType.selectedIndex;
        var curTypeMeta = growthFundMetasForType[selIdx];
        // Holds all reward configs for the type. Status 0 shows only the configs matched by server
        // records; other statuses show all of them.
        rewardCfg = GrowthFundModel.Instance.GetGrowthFundMetaListForType(curTypeMeta.TypeID);
        
        var rechargeList = (DaoManager.Instance.GetDao(DBName.RechargeDB) as RechargeDao).GetDataByType(EnumProductType.Fund);
        // The price and diamond text come from the recharge row whose TuIdx equals the selected
        // type id.
        var metaRecharge = rechargeList.FirstOrDefault(data =>
        {
            return data.TuIdx == curTypeMeta.TypeID;
        });

        _uiMid.txtRechargeNum.text = metaRecharge.RmbNum.ToString();
        _uiMid.txtDiamondNum.text = metaRecharge.YbNum.ToString();


        // Cleared before the fetch so that switching types never leaves the previous type's rows
        // visible.
        growthFundPers.Clear();
        rewardCfgForShow.Clear();
        _uiMid.growthRewardList.numItems = 0;

        // When this returns null, nothing below runs, so the list stays empty and the buy button
        // keeps its previous state.
        GrowthFundList = RechargeModule.Instance.GetGetGrowthFund(curTypeMeta.TypeID);

        if (GrowthFundList != null)
        {
            // Status 0 (CanGet): rows follow the server's per-reward records in sorted order. Each
            // record maps to the first config with the same Idx, and buying is disabled.
            if (GrowthFundList.Status == 0)
            {
                for (var i = 0; i < GrowthFundList.Lists.Count; i++)
                {
                    growthFundPers.Add(GrowthFundList.Lists[i]);
                }

                growthFundPers.Sort(SortList);

                for (var j = 0; j < growthFundPers.Count; j++)
                {
                    var id = growthFundPers[j].Id;
                    for (var i = 0; i < rewardCfg.Count; i++)
                    {
                        if (rewardCfg[i].Idx == id)
                        {
                            rewardCfgForShow.Add(rewardCfg[i]);
                            break;
                        }
                    }
                }

                _uiMid.growthRewardList.numItems = rewardCfgForShow.Count;
                _uiMid.btnBuy.text = LanguageManager.Get("GrowthFundUI_1");
                _uiMid.btnBuy.enabled = false;
            }
            else if (GrowthFundList.Status == 3)
            {
                // Status 3 (AllGet) here, and status 2 below, show every config with buying
                // disabled. Their rows take button text from the overall status, not from
                // per-reward records.
                for (var i = 0; i < rewardCfg.Count; i++)
                {
                    rewardCfgForShow.Add(rewardCfg[i]);
                }

                _uiMid.growthRewardList.numItems = rewardCfgForShow.Count;
                _uiMid.btnBuy.text = LanguageManager.Get("GrowthFundUI_1");
                _uiMid.btnBuy.enabled = false;
            }
            else if (GrowthFundList.Status == 2)
            {
                for (var i = 0; i < rewardCfg.Count; i++)
                {
                    rewardCfgForShow.Add(rewardCfg[i]);
                }

                _uiMid.growthRewardList.numItems = rewardCfgForShow.Count;
                _uiMid.btnBuy.text = LanguageManager.Get("GrowthFundUI_1");
                _uiMid.btnBuy.enabled = false;
            }
            else
            {
                // Any other status, including 1 (NoRecharge), shows all rewards and enables
                // buying, with a label built from the money symbol and RmbNum.
                for (var i = 0; i < rewardCfg.Count; i++)
                {
                    rewardCfgForShow.Add(rewardCfg[i]);
                }

                _uiMid.growthRewardList.numItems = rewardCfgForShow.Count;
                _uiMid.btnBuy.text = LanguageManager.GetFormat("GrowthFundUI_2", GlobalVar.MONEY_SYMBOL,
                    metaRecharge.RmbNum);
                _uiMid.btnBuy.enabled = true;
            }
        }
    }

    /// <summary>
    /// Puts records with status 0 first, then status 1, then everything else, breaking ties by
    /// ascending Id. Example: Ids 5/3/4/1 with statuses 2/0/1/0 score 1/-1/0/-1 and sort to 1, 3,
    /// 4, 5.
    /// </summary>
    private int SortList(NetCmd.GrowthFundPer x, NetCmd.GrowthFundPer y)
    {
        var scoreX = GetScore(x);
        var scoreY = GetScore(y);

        if (scoreX != scoreY)
        {
            return scoreX.CompareTo(scoreY);
        }

        return x.Id.CompareTo(y.Id);
    }

    /// <summary>
    /// Finds the record again in GrowthFundList.Lists by Id and maps its status to -1, 0 or 1.
    /// growthFundPers is copied from Lists, so the Id is present; with duplicate Ids the first
    /// match wins.
    /// </summary>
    private int GetScore(NetCmd.GrowthFundPer x)
    {
        var score = 0;
        var idx = 0;
        for (var i = 0; i < GrowthFundList.Lists.Count; i++)
        {
            if (x.Id == GrowthFundList.Lists[i].Id)
            {
                idx = i;
                break;
            }
        }

        var value = GrowthFundList.Lists[idx].Status;
        if (value == 0)
        {
            score = -1;
        }
        else if (value == 1)
        {
            score = 0;
        }
        else
        {
            score = 1;
        }

        return score;
    }

    /// <summary>
    /// Values of GrowthFundBatch.Status as OnGrowthFundListRender compares them; UpdateTypeView
    /// tests the same numbers as plain literals.
    /// </summary>
    public enum GrowthStatus
    {
        CanGet = 0,
        NoRecharge = 1,
        DesEnable = 2,
        AllGet = 3,
    }

    private void OnGrowthFundListRender(int index, GObject obj)
    {
        var cfg = rewardCfgForShow[index];
        var item = obj as GComponent;

        item.GetChild("icon").asLoader.url = "ui://je8jqudbh54z33";
        item.GetChild("title").asTextField
            .SetVar("level", cfg.Level.ToString()).FlushVars();
        var axpitem = item.GetChild("reward") as CommonItemCountCom;
        // Award holds colon-separated integers, and the first two go to the reward item. For
        // example, "1001:5" becomes SetData(1001, 5, true); fewer than two parts or non-numeric
        // text throws.
        var str = cfg.Award.Split(':');
        axpitem.SetData(int.Parse(str[0]), int.Parse(str[1]), true);
        var btn = item.GetChild("btnGet").asButton;

        // Cleared first because virtual rows are reused, and a dot set for an earlier index would
        // otherwise stay on the row.
        RedManager.Instance.SetBtnRedPointState(btn, false);
        if (GrowthFundList.Status == (int) GrowthStatus.AllGet)
        {
            btn.text = LanguageManager.Get("GrowthFundUI_3");
            btn.enabled = false;
        }
        else if (GrowthFundList.Status == (int) GrowthStatus.NoRecharge
                 || GrowthFundList.Status == (int) GrowthStatus.DesEnable)
        {
            btn.text = LanguageManager.Get("GrowthFundUI_4");
            btn.enabled = false;
        }
        else if (GrowthFundList.Status == (int) GrowthStatus.CanGet)
        {
            // Only status 0 reaches here, where growthFundPers and rewardCfgForShow were filled in
            // the same sorted order, so one index gives both. A per-reward status of 0 is
            // claimable, 1 shows GrowthFundUI_6, and anything else shows the same GrowthFundUI_3
            // text as AllGet.
            var status = growthFundPers[index].Status;
            if (status == 0)
            {
                btn.text = LanguageManager.Get("GrowthFundUI_5");
                btn.enabled = true;
                var info = _uiMid.comboBoxType.selectedIndex;
                var typeMeta = growthFundMetasForType[info];
                // Set replaces the handler from the row's previous use. The click sends the type
                // id captured at render time together with this row's config Idx.
                btn.onClick.Set(() =>
                {
                    RechargeModule.Instance.SendGetGrowthFundPrize(typeMeta.TypeID, cfg.Idx);
                });
                RedManager.Instance.SetBtnRedPointState(btn, true, 30f);
            }
            else if (status == 1)
            {
                btn.text = LanguageManager.Get("GrowthFundUI_6");
                btn.enabled = false;
            }
            else
            {
                btn.text = LanguageManager.Get("GrowthFundUI_3");
                btn.enabled = false;
            }
        }
    }

    private void OnBtnBuyClick()
    {
        var idx = _uiMid.comboBoxType.selectedIndex;
        var typeMeta = growthFundMetasForType[idx];
        // A hero below the type's OpenLevel gets a tip naming the required level, and no purchase
        // starts.
        if (HeroModel.Instance.GetLevel() < typeMeta.OpenLevel)
        {
            ToolManager.Instance.ShowLineTip(LanguageManager.GetFormat("GrowthFund_1", typeMeta.OpenLevel));
            return;
        }

        // Pays through the recharge row keyed by type id in mRechargeMetas, which InitView loaded.
        // A missing key throws KeyNotFoundException.
        ToolManager.Instance.Recharge(
            mRechargeMetas[typeMeta.TypeID]);
    }

    private void OnGrowthFundRefresh(object obj)
    {
        UpdateTypeView();
    }
}
