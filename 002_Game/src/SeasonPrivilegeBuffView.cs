/*
 * Lists the effects of the current season's privilege buff and lets a player who bought the
 * privilege claim it. UpdateUI looks up the season's SeasonPrivilegeMeta and builds currentList as
 * display lines: the daily count, the duration, then each buff's name and clauses. It then writes
 * the remaining-uses text and renders the list and the button. A one-second timer keeps the
 * remaining-time tip current while the panel is open, and OnHide stops it. The button hides the
 * panel for non-buyers, blocks when daily uses are spent, asks for confirmation while the buff is
 * still active, and otherwise sends the GetBuff request.
 */
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.Linq;
using System;

public class SeasonPrivilegeBuffView : UIPanelBase
{
    MidSeasonPrivilegeBuffView _uiMid;

    SeasonPrivilegeMeta _privilegeMeta;

    /// <summary>
    /// Display lines rebuilt by UpdateData; OnRenderListDescItem reads them by index.
    /// </summary>
    List<string> currentList = new List<string>();

    /// <summary>
    /// Repeating timer started by UpdateText; only one is kept, and the old one is stopped before a
    /// new one starts.
    /// </summary>
    Timer _buffTimer;

    GTextField _tipsText;
    GTextField _leftCountText;

    public override void OnInitUIMid()
    {
        _uiMid = new MidSeasonPrivilegeBuffView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBtnClose(_uiMid.btnClose);
        _tipsText = _uiMid.buffItem.GetChild("tipsText").asTextField;
        _leftCountText = _uiMid.buffItem.GetChild("leftCountText").asTextField;
    }

    public override void OnClickMask()
    {
        Hide();
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        UpdateUI();
    }

    void UpdateUI(object obj = null)
    {
        UpdateData();
        UpdateText();
        UpdateBuffItem();
    }

    void UpdateBuffItem()
    {
        GList list = _uiMid.buffItem.GetChild("listDesc").asList;
        GButton btnOpt = _uiMid.buffItem.GetChild("btnOpt").asButton;

        list.itemRenderer = OnRenderListDescItem;
        // numItems is set after itemRenderer, so OnRenderListDescItem renders each row.
        list.numItems = currentList.Count;

        bool hasBuy = Singleton<SeasonPrivilegeModel>.Instance.HasBuyPrivilege((uint)_privilegeMeta.RechargeId);
        btnOpt.title = hasBuy ? LanguageManager.Get("SeasonPrivilege_5") : LanguageManager.Get("SeasonPrivilege_6");
        btnOpt.onClick.Set(OnClickBtnOpt);
        Singleton<RedManager>.Instance.SetBtnRedPointState(btnOpt, Singleton<SeasonPrivilegeModel>.Instance.IsCanGetBuff(), 14.0f, -5.0f);
    }

    void OnRenderListDescItem(int index, GObject item)
    {
        GComponent desCon = item as GComponent;
        GLoader loaderBg = desCon.GetChild("loaderBg").asLoader;
        GTextField txtDesc = desCon.GetChild("txtDesc").asTextField;
       
        // Even rows get the blue backdrop and odd rows none, giving alternating stripes.
        if(index % 2 == 0)
        {
            loaderBg.visible = true;
            loaderBg.url = "ui://Privilege/bottom_blue";
        }
        else
        {
            loaderBg.visible = false;
        }
        txtDesc.text = currentList[index];
    }

    void OnClickBtnOpt(EventContext context)
    {
        // For a player without the privilege, the button only closes the panel.
        if (!Singleton<SeasonPrivilegeModel>.Instance.HasBuyPrivilege((uint)_privilegeMeta.RechargeId))
        {
            Hide();
            return;
        }
        uint leftCount = Singleton<SeasonPrivilegeModel>.Instance.GetBuffNum();
        int dailybuff = Singleton<SeasonPrivilegeModel>.Instance.GetPrivilege("dailybuff");

        // The claimed count is compared to the daily allowance, so with dailybuff 3 a count of 3
        // stops here with a tip; a zero on either side never blocks.
        if (leftCount >= dailybuff && leftCount != 0 && dailybuff != 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PrivilegeTips_1"));
            return;
        }

        // While the privilege buff is still running, the request goes out only after the player
        // confirms in a dialog.
        if (GetBuffRemainTime() > 0f)
        {
            Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), LanguageManager.Get("PrivilegeTips_4"), () =>
            {
                Singleton<SeasonPrivilegeModule>.Instance.SendSeasonPrivilegeOpt(SeasonPrivilegeOptType.GetBuff, 0, 0);
            });
        }
        else
        {
            Singleton<SeasonPrivilegeModule>.Instance.SendSeasonPrivilegeOpt(SeasonPrivilegeOptType.GetBuff, 0, 0);
        }
    }

    void UpdateData()
    {
        // _privilegeMeta must be set before the buff group lookup below, and before
        // GetBuffRemainTime and the button handler read it.
        SetPrivilegeCfg();

        currentList.Clear();

        int buffId = _privilegeMeta.BuffGroupId;
        BuffCombinationMeta buffCombinationMeta = Singleton<DaoManager>.Instance.Query(DBName.BuffCombinationDB, buffId) as BuffCombinationMeta;
        //增益效果次数
        int buffTotalNum = Singleton<SeasonPrivilegeModel>.Instance.GetPrivilege("dailybuff");
        currentList.Add(string.Format(LanguageManager.Get("PrivilegeBuffUI_1"), buffTotalNum));

        JsonData jsonData = Singleton<ToolManager>.Instance.GetDecodeJsonData(buffCombinationMeta.Combination);
        // Takes the t field under the first key of the decoded combination JSON, reads it as
        // milliseconds and converts it to whole minutes; for example, 1800000 becomes 30.
        int buffMinTime = (int.Parse(jsonData[jsonData.Keys.ElementAt(0)]["t"].ToString()) / 1000) / 60;

        currentList.Add(string.Format(LanguageManager.Get("PrivilegeBuffUI_2"), buffMinTime));

        foreach(var kv in buffCombinationMeta.DesVal)
        {
            int combineID = kv.Key;
            BuffMeta buffMeta = Singleton<DaoManager>.Instance.Query(DBName.BuffDB, combineID) as BuffMeta;
            string[] needVal = kv.Value;
            // Each configured value is wrapped in a green colour tag and substituted into the
            // buff's description format.
            object[] values = new object[needVal.Length];

            for (int i = 0; i < needVal.Length; i++)
            {
                values[i] = String.Format("[color=#30e94a]{0} [/color]", int.Parse(needVal[i]));
            }

            // Splits on the full-width comma, so each clause of the description becomes its own
            // line.
            string[] splitStr = String.Format(buffMeta.BuffDes, values).Split("，");

            // Each buff contributes a heading line followed by one line per clause.
            currentList.Add(string.Format(LanguageManager.Get("PrivilegeBuffUI_4"), buffMeta.Name));

            for (int j = 0; j < splitStr.Length; j++)
            {
                currentList.Add(string.Format(LanguageManager.Get("PrivilegeBuffUI_5"), splitStr[j]));
            }
        }
    }

    void SetPrivilegeCfg()
    {
        int seasonID = Singleton<SeasonModel>.Instance.GetCurSeason();
        _privilegeMeta = Singleton<DaoManager>.Instance.Query(DBName.SeasonPrivilegeDB, seasonID) as SeasonPrivilegeMeta;
    }

    float GetBuffRemainTime()
    {
        Entity entity = MonoSingleton<CharManager>.Instance.GetHeroAgent();
        float remainMinutes = 0f;
        if (entity != null)
        {
            ComBuff comBuff = entity.GetComponent<ComBuff>();
            int buffId = _privilegeMeta.BuffGroupId;
            BuffCombinationMeta buffCombinationMeta = Singleton<DaoManager>.Instance.Query(DBName.BuffCombinationDB, buffId) as BuffCombinationMeta;
            // Only the buff id returned by GetBuffIDInGuildChamber is searched for among the
            // hero's buffs.
            int id = buffCombinationMeta.GetBuffIDInGuildChamber();

            List<BuffBase> list = comBuff.GetBuffList();
            for (int i = 0; i < list.Count; i++)
            {
                if (id == list[i].GetBuffId())
                {
                    // End time minus server time, divided by 60 to give minutes; the first match
                    // returns at once, and an expired buff yields 0 through Mathf.Max.
                    remainMinutes = Mathf.Max(remainMinutes, (float)(list[i].GetEndTime() - Singleton<TimeManager>.Instance.ServerTimeSecDouble) / 60.0f);
                    return remainMinutes;
                }
            }
        }
        // Zero when there is no hero agent or the buff is not present.
        return remainMinutes;
    }

    void UpdateText(object obj = null)
    {
        uint leftCount = Singleton<SeasonPrivilegeModel>.Instance.GetBuffNum();
        int dailybuff = Singleton<SeasonPrivilegeModel>.Instance.GetPrivilege("dailybuff");
        // Uses left are the daily allowance minus the claimed count, floored at 0.
        _leftCountText.text = string.Format(LanguageManager.Get("PrivilegeView_19"), Mathf.Max(0, dailybuff - leftCount));

        float remainTime = GetBuffRemainTime();
        if (_buffTimer != null)
        {
            _buffTimer.Stop();
            _buffTimer = null;
        }
        // Interval 1 with OnTimer as the callback; the timer runs until OnHide or the next
        // UpdateText.
        _buffTimer = Singleton<TimeManager>.Instance.StartTimer(0, 1, OnTimer);

        // Clears the tip at once when no buff is active; otherwise OnTimer fills it.
        if (remainTime <= 0f)
            _tipsText.text = "";

        Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.buffItem.GetChild("btnOpt").asButton, Singleton<SeasonPrivilegeModel>.Instance.IsCanGetBuff(), 14.0f, -5.0f);
    }

    private void OnTimer(float arg1, bool arg2)
    {
        // GetBuffRemainTime returns minutes, truncated here to a whole number, so with under one
        // minute left (for example 0.5) the tip is cleared.
        int seconds = (int)GetBuffRemainTime();
        if (seconds > 0)
            _tipsText.text = string.Format(LanguageManager.Get("PrivilegeView_20"), seconds);
        else
            _tipsText.text = "";
    }

    public override void OnHide()
    {
        // Stops the refresh timer so it does not keep firing after the panel is hidden.
        if(_buffTimer != null)
        {
            _buffTimer.Stop();
            _buffTimer = null;
        }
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
