/*
 * Shows one season privilege page per season up to the current one, and lets the player buy that
 * privilege or claim its reward. InitMetaList keeps table entries for seasons not after the
 * current one and records the current season's page in _curRealIndex. The arrow buttons move
 * _curIndex between 0 and that page. On the current season's page, UpdateUI fills five entry
 * buttons from PrivilegeDisplay, each opening a related panel; earlier seasons show their expired
 * item list instead. The buy button follows the bought and claimed flags, and a UI effect is
 * loaded once and reshown on each show.
 */
using UnityEngine;
using FairyGUI;
using System.Collections.Generic;

public class SeasonPrivilegeView : UIPanelBase
{
    MidSeasonPrivilegeView _uiMid;
    List<SeasonPrivilegeMeta> _metaList;
    /// <summary>
    /// Page being shown; the arrow handlers clamp it to 0.._curRealIndex.
    /// </summary>
    int _curIndex;
    /// <summary>
    /// Page of the current season; pages beyond it are never reachable.
    /// </summary>
    int _curRealIndex;
    GRichTextField _textDes1;
    GRichTextField _textDes2;
    GRichTextField _textDes3;
    GRichTextField _textDes4;
    GRichTextField _textDes5;
    GoWrapper _effWrapper;

    string _effPath = "Prefab/Effect/UI/fx_saijitequan.prefab";

    public override void OnInitUIMid()
    {
        _uiMid = new MidSeasonPrivilegeView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBtnClose(_uiMid.btnClose);
        InitBackImg(_uiMid.imgBg, "UI/AABigPic/bg_seasonPrivilege.png");

        _uiMid.btnBuy.onClick.Set(OnClickBuy);
        _uiMid.btnLeft.onClick.Set(OnClickLeft);
        _uiMid.btnRight.onClick.Set(OnClickRight);

        _uiMid.btnItem_1.onClick.Set(OnClickItem1);
        _uiMid.btnItem_2.onClick.Set(OnClickItem2);
        _uiMid.btnItem_3.onClick.Set(OnClickItem3);
        _uiMid.btnItem_4.onClick.Set(OnClickItem4);
        _uiMid.btnItem_5.onClick.Set(OnClickItem5);

        _textDes1 = _uiMid.btnItem_1.GetChild("textDes") as GRichTextField;
        _textDes2 = _uiMid.btnItem_2.GetChild("textDes") as GRichTextField;
        _textDes3 = _uiMid.btnItem_3.GetChild("textDes") as GRichTextField;
        _textDes4 = _uiMid.btnItem_4.GetChild("textDes") as GRichTextField;
        _textDes5 = _uiMid.btnItem_5.GetChild("textDes") as GRichTextField;
    }

    private void OnClickItem1(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.RewardRecoveryView, 0, true);
    }

    private void OnClickItem2(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.SeasonPrivilegeACView, 0, false);
    }

    private void OnClickItem3(EventContext context)
    {
        // Requests military rank data before the help panel opens.
        Singleton<SeasonModule>.Instance.SendMilitaryRank();
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.SeasonMilitaryHelpView, 0, false);
    }

    private void OnClickItem4(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.ACView, 0, true);
    }

    private void OnClickItem5(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.SeasonPrivilegeBuffView, 0, true);
    }

    private void OnClickRight(EventContext context)
    {
        // Cannot move past the current season's page.
        _curIndex = System.Math.Min(_curIndex + 1, _curRealIndex);
        UpdateUI();
    }

    private void OnClickLeft(EventContext context)
    {
        _curIndex = System.Math.Max(_curIndex - 1, 0);
        UpdateUI();
    }

    private void OnClickBuy(EventContext context)
    {
        // A bought privilege claims its reward; otherwise the recharge entry starts a purchase,
        // which is skipped if no RechargeMeta exists for the id.
        if (Singleton<SeasonPrivilegeModel>.Instance.HasBuyPrivilege((uint)_metaList[_curIndex].RechargeId))
        {
            Singleton<SeasonPrivilegeModule>.Instance.SendSeasonPrivilegeOpt(SeasonPrivilegeOptType.GetReward, (uint)_metaList[_curIndex].RechargeId, 0);
        }
        else
        {
            RechargeMeta meta = Singleton<DaoManager>.Instance.Query(DBName.RechargeDB, _metaList[_curIndex].RechargeId) as RechargeMeta;
            if (meta != null)
            {
                Singleton<ToolManager>.Instance.Recharge(meta);
            }
        }
    }

    public override void OnShow(object obj = null)
    {
        InitMetaList();
        UpdateUI();
        // The effect is positioned and scaled once, when first loaded; later shows only toggle its
        // visibility.
        PlayEffect(ref _effWrapper, _uiMid.graphEff, _effPath, new Vector3(58, -95), new Vector3(100, 100));
    }

    private void UpdateUI(object obj = null)
    {
        SeasonPrivilegeMeta meta = _metaList[_curIndex];
        _uiMid.btnLeft.enabled = _curIndex > 0;
        _uiMid.btnRight.enabled = _curIndex < _curRealIndex;
        _uiMid.textReward.text = LanguageManager.GetFormat("SeasonPrivilege_3", meta.SkillPoint);
        _uiMid.txtSeason.text = meta.SeasonId.ToString();

        // Only the current season's page shows live entries. PrivilegeDisplay must hold at least
        // five entries separated by ';', each written as title|description, for example
        // A|x;B|y;C|z;D|w;E|v.
        if (_curIndex == _curRealIndex)
        {
            string[] des = meta.PrivilegeDisplay.Split(';');

            string[] des1 = des[0].Split('|');
            _uiMid.btnItem_1.title = des1[0];
            _textDes1.text = des1[1];

            string[] des2 = des[1].Split('|');
            _uiMid.btnItem_2.title = des2[0];
            _textDes2.text = des2[1];

            string[] des3 = des[2].Split('|');
            _uiMid.btnItem_3.title = des3[0];
            _textDes3.text = des3[1];

            string[] des4 = des[3].Split('|');
            _uiMid.btnItem_4.title = des4[0];
            _textDes4.text = des4[1];

            string[] des5 = des[4].Split('|');
            _uiMid.btnItem_5.title = des5[0];
            _textDes5.text = des5[1];

            _uiMid.ctSeason.selectedIndex = 0;
        }
        else
        {
            // Past seasons show the items listed in ExpiredItems.
            _uiMid.ctSeason.selectedIndex = 1;
            Singleton<UIHelper>.Instance.SetItemList(_uiMid.listReward, meta.ExpiredItems, true);
        }

        bool hasBuy = Singleton<SeasonPrivilegeModel>.Instance.HasBuyPrivilege((uint)meta.RechargeId);
        bool hasGetReward = Singleton<SeasonPrivilegeModel>.Instance.HasGetReward((uint)meta.RechargeId);

        // ctHasBuy: 0 means not bought (price button), 1 means bought but unclaimed (claim
        // button), 2 means claimed.
        if (!hasBuy)
        {
            _uiMid.ctHasBuy.selectedIndex = 0;
            RechargeMeta rechargeMeta = Singleton<DaoManager>.Instance.Query(DBName.RechargeDB, meta.RechargeId) as RechargeMeta;
            if (rechargeMeta != null)
            {
                // The price text is the currency symbol followed by RmbNum.
                _uiMid.btnBuy.title = string.Format(string.Format("{0}{1}", GlobalVar.MONEY_SYMBOL, rechargeMeta.RmbNum));
                _uiMid.richTextDes.text = LanguageManager.GetFormat("SeasonPrivilege_4", rechargeMeta.YbNum);
            }
        }
        else
        {
            if (hasGetReward)
            {
                _uiMid.ctHasBuy.selectedIndex = 2;
            }
            else
            {
                _uiMid.btnBuy.title = LanguageManager.Get("TaskView_9");
                _uiMid.ctHasBuy.selectedIndex = 1;
            }
        }

        // The buy button shows a red dot only when a bought reward is still unclaimed.
        Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.btnBuy, hasBuy && !hasGetReward, 60.0f, 0.0f);
        Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.btnItem_2, Singleton<SeasonPrivilegeModel>.Instance.CheckCanGetACItems(), 24.0f, 8.0f);
        Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.btnItem_5, Singleton<SeasonPrivilegeModel>.Instance.IsCanGetBuff(), 24.0f, 8.0f);
    }

    void InitMetaList()
    {
        if (_metaList != null)
        {
            _metaList.Clear();
        }
        else
        {
            _metaList = new List<SeasonPrivilegeMeta>();
        }
        // The order of QueryAll results gives the page order.
        List<IMeta> metas = Singleton<DaoManager>.Instance.QueryAll(DBName.SeasonPrivilegeDB);
        int season = Singleton<SeasonModel>.Instance.GetCurSeason();
        for (int i = 0; i < metas.Count; i++)
        {
            SeasonPrivilegeMeta meta = metas[i] as SeasonPrivilegeMeta;
            // Seasons after the current one are left out.
            if (meta.SeasonId <= season)
            {
                _metaList.Add(meta);
                // The current season's entry sets both the starting page and the last reachable
                // page.
                if (meta.SeasonId == season)
                {
                    _curRealIndex = i;
                    _curIndex = i;
                }
            }
        }
    }

    private void PlayEffect(ref GoWrapper goWrapper, GGraph graph, string path, Vector3 pos, Vector3 scale)
    {
        // The first call creates the wrapper and starts the async load; later calls hide and
        // reshow the existing wrapper, which HideEff hid.
        if (goWrapper == null)
        {
            goWrapper = new GoWrapper();
            ShowEffectInUI(goWrapper, graph, path, pos, scale);
        }
        else
        {
            goWrapper.visible = false;
            goWrapper.visible = true;
        }
    }

    private void ShowEffectInUI(GoWrapper goWrapper, GGraph graph, string effPath, Vector3 pos, Vector3 scale)
    {
        // The load is asynchronous; the wrapper is attached to the graph only when the object
        // arrives, and a null result leaves the graph empty.
        MonoSingleton<GameObjectMgr>.Instance.LoadGameObjectAsync(effPath, (go, info) =>
        {
            if (go != null)
            {
                go.SetActive(true);
                go.transform.localPosition = pos;
                go.transform.localScale = scale;
                goWrapper.SetWrapTarget(go, false);
                graph.SetNativeObject(goWrapper);
            }
        }, null);
    }

    public void HideEff()
    {
        if (_effWrapper != null)
        {
            // Only hidden, not destroyed, so PlayEffect can reshow the same wrapper.
            _effWrapper.visible = false;
        }
    }

    public override void OnHide()
    {
        HideEff();
    }

    public override void OnAddUIListener()
    {
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnSeasonPrivilegeInfo, UpdateUI);
    }

    public override void OnRemoveUIListener()
    {
        MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.OnSeasonPrivilegeInfo, UpdateUI);
    }
}
