/*
 * Lists a chapter's reward tiers, pairing each base reward row (Group Reward) with the extra
 * reward row at the same index (Group RewardExtra). Base cells show their share of the chapter
 * total as a percentage. Extra cells show their claim state unless the timer or season stage locks
 * them. A countdown runs for the first extra reward that still cannot be claimed, and when it ends
 * the whole list is rebuilt. Claim-all and find-back send ACModule requests, and the panel
 * rebuilds on UpDateAcInfo events; the timer stops on hide.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using GameFramework;
public class ACRewardView : UIPanelBase
{
    private MidACRewardView _uiMid;
    private CommmonBgCom2 _viewBg;
    /// <summary>
    /// _baseMeta and _extraMeta are paired by index: row i shows base i and, if present, extra i.
    /// </summary>
    private List<AreaConquerMeta> _baseMeta = new List<AreaConquerMeta>();
    private List<AreaConquerMeta> _extraMeta = new List<AreaConquerMeta>();
    /// <summary>
    /// Chapter totals cached by chapter id; entries are added once and never removed in this class.
    /// </summary>
    private Dictionary<int, int> _chapterTotal = new Dictionary<int, int>();
    private int _chapter;
    private Timer _extraTimer;
    /// <summary>
    /// Countdown length from GetStateCountTime; 0 means no countdown.
    /// </summary>
    private int _extraEndTime;
    /// <summary>
    /// Index of the extra row the countdown belongs to, or -1 when there is none.
    /// </summary>
    private int _timerIndex;

    public override void OnInitUIMid()
    {
        _uiMid = new MidACRewardView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        _viewBg = _uiMid.viewBg as CommmonBgCom2;
        _viewBg.Init(this, "");
        _uiMid.btnGetAll.onClick.Add(OnClickGetAll);
        _uiMid.btnTip.onClick.Add(OnClickBtnTip);
        _uiMid.rewardList.itemRenderer = OnRewardItemRender;
    }

    public override void OnShow(object obj = null)
    {
        // The show argument must be a boxed int chapter id.
        _chapter = (int)obj;
        RefreshUI();
    }

    public override void OnHide()
    {
        StopExtraTimer();
    }

    /// <summary>
    /// The unused object parameter lets this method double as the UpDateAcInfo listener.
    /// </summary>
    private void RefreshUI(object obj = null)
    {
        InitMeta(_chapter);
    }

    private void OnRewardItemRender(int index, GObject item)
    {
        AreaConquerMeta data = _baseMeta[index];
        ACRewardState state = Singleton<ACModel>.Instance.GetRewardState(data);
        SetRewardItemShow(item, data, state, true, index);
        // Rows beyond the extra list get only the base part, e.g. 5 base and 3 extra rows leave
        // rows 3 and 4 without an extra reward.
        if (index > _extraMeta.Count - 1)
        {
            return;
        }

        AreaConquerMeta extraData = _extraMeta[index];
        if (extraData != null)
        {
            ACRewardState extraState = Singleton<ACModel>.Instance.GetRewardState(extraData);
            SetRewardItemShow(item, extraData, extraState, false, index);
        }
    }

    private void SetRewardItemShow(GObject item, AreaConquerMeta data, ACRewardState state, bool isBase, int idx)
    {
        GButton com = item as GButton;
        Controller ctState = com.GetController("ctRewardState");
        Controller ctExtraState = com.GetController("ctRewardsteteExtra");
        GList itemList1 = com.GetChild("itemList").asList;
        GList itemList2 = com.GetChild("itemList2").asList;
        GObject btnFindBack = com.GetChild("btnFindBack").asButton;
        List<ItemInfo> rewards = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(data.BasisReward,
            ",", ":");
        if (isBase)
        {
            ctState.selectedIndex = (int)state;
            Singleton<UIHelper>.Instance.SetItemList(itemList1, rewards);
            double rate = Convert.ToDouble(data.Step) / Convert.ToDouble(GetChapterTotal(data.Chapter)) * 100;
            com.title = LanguageManager.GetFormat("AC_Text11", (Math.Round(rate, 1)).ToString("F1") + "%");
        }
        else
        {
            bool isShowTime = IsShowTime();
            // Rows after the countdown row are always locked; other rows show their state only if
            // the stage is reached or the state is CanGet or HasGet.
            if ((idx <= _timerIndex || _timerIndex == -1) && (isShowTime || state == ACRewardState.CanGet ||
                                                              (state == ACRewardState.HasGet)))
            {
                ctExtraState.selectedIndex = (int)state;
            }
            else
            {
                ctExtraState.selectedIndex = (int)ACRewardState.IsLocked; //到期变锁定
            }

            Singleton<UIHelper>.Instance.SetItemList(itemList2, rewards);
        }

        // Set on both the base and the extra pass with the same index; OnClickFindBack uses it to
        // look up _extraMeta.
        btnFindBack.data = idx;
        btnFindBack.onClick.Set(OnClickFindBack);
    }

    private void OnClickFindBack(EventContext context)
    {
        int idx = (int)((context.sender as GButton).data);
        AreaConquerMeta data = _extraMeta[idx];
        int costCount = data.FindRewardCost.itemCount;
        string itemName = Singleton<ToolManager>.Instance.GetItemNameById(data.FindRewardCost.itemId);
        Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"),
            LanguageManager.GetFormat("AC_Text32", costCount, itemName), () =>
            {
                // Sent only from the confirmation callback, with the extra row's TargetId.
                Singleton<ACModule>.Instance.SendACOpt((int)ACMcOpt.FindNoCollectReward, (uint)data.TargetId);
            });
    }

    private void InitMeta(int chaPterId)
    {
        _baseMeta.Clear();
        _extraMeta.Clear();
        List<AreaConquerMeta> allMetas = (Singleton<DaoManager>.Instance.GetDao(DBName.AreaConquerDB)
            as AreaConquerDao).QueryByChapter(chaPterId);
        foreach (AreaConquerMeta meta in allMetas)
        {
            // Each row goes to at most one list by Group; rows of other groups are ignored.
            if (meta.Group == (int)ACTargetType.Reward)
            {
                _baseMeta.Add(meta);
            }

            if (meta.Group == (int)ACTargetType.RewardExtra)
            {
                _extraMeta.Add(meta);
            }
        }

        // Must run before numItems so the cells rendered next see the current _timerIndex.
        RefreshTime();
        _uiMid.rewardList.numItems = _baseMeta.Count;
    }

    private void OnClickGetAll(EventContext context)
    {
        // The season check uses only the first base row; an older season asks for confirmation
        // first.
        if (_baseMeta[0].Season < Singleton<SeasonModel>.Instance.GetCurSeason())
        {
            Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"),
                LanguageManager.Get("AC_Text33"), GetAllReward);
        }
        else
        {
            GetAllReward();
        }
    }

    private void GetAllReward()
    {
        // One ClaimReward request is sent per row in CanGet state, base rows first; the view
        // itself is rebuilt only when UpDateAcInfo arrives.
        foreach (AreaConquerMeta baseMeta in _baseMeta)
        {
            if (Singleton<ACModel>.Instance.GetRewardState(baseMeta) == ACRewardState.CanGet)
            {
                Singleton<ACModule>.Instance.SendACOpt((int)ACMcOpt.ClaimReward, (uint)baseMeta.TargetId);
            }
        }

        foreach (AreaConquerMeta extraMeta in _extraMeta)
        {
            if (Singleton<ACModel>.Instance.GetRewardState(extraMeta) == ACRewardState.CanGet)
            {
                Singleton<ACModule>.Instance.SendACOpt((int)ACMcOpt.ClaimReward, (uint)extraMeta.TargetId);
            }
        }
    }

    private void OnClickBtnTip()
    {
        Singleton<ToolManager>.Instance.ShowInterfaceHelpById("Ac_Tip2");
    }

    private bool IsShowTime()
    {
        AreaConquerChapterMeta meta =
            Singleton<DaoManager>.Instance.Query(DBName.AreaConquerChapterDB, _chapter) as AreaConquerChapterMeta;

        // A missing chapter row gives false; a SeasonstageId of 0 is treated as reached.
        return meta != null && (meta.SeasonstageId <= Singleton<SeasonModel>.Instance.GetCurStage() ||
                                meta.SeasonstageId == 0);
    }

    private void RefreshTime()
    {
        _extraEndTime = 0;
        _timerIndex = -1;
        // Finds the first CanNotGet extra row with a positive countdown; rows whose countdown is 0
        // or less are passed over and the search goes on.
        for (int i = 0; i < _extraMeta.Count; i++)
        {
            AreaConquerMeta meta = _extraMeta[i];
            if (Singleton<ACModel>.Instance.GetRewardState(meta) == ACRewardState.CanNotGet && _extraEndTime <= 0)
            {
                _extraEndTime = Singleton<SeasonModel>.Instance.GetStateCountTime(meta.TimeLimit);
            }

            if (_extraEndTime > 0)
            {
                _timerIndex = i;
                break;
            }
        }

        bool isShowTime = IsShowTime();

        // A countdown starts only when there is a time left and the stage is reached.
        if (_extraEndTime > 0f & isShowTime)
        {
            StopExtraTimer();
            _extraTimer = Singleton<TimeManager>.Instance.StartTimer(_extraEndTime, 1f, OnExtraTimer);
        }
        else if (isShowTime)
        {
            StopExtraTimer();
            // With no countdown row, the text is cleared once the last extra reward is claimable
            // or claimed; otherwise the AC_Text2 message is shown.
            if (_timerIndex == -1 && _extraMeta.Count > 0)
            {
                var extraState =
                    Singleton<ACModel>.Instance.GetRewardState(_extraMeta[_extraMeta.Count - 1]);
                if (extraState == ACRewardState.HasGet || extraState == ACRewardState.CanGet)
                {
                    _uiMid.txtTime.text = "";
                    return;
                }
            }

            _uiMid.txtTime.text = LanguageManager.Get("AC_Text2");
        }
        else
        {
            StopExtraTimer();
            _uiMid.txtTime.text = "";
        }
    }

    private void OnExtraTimer(float leftTime, bool isOver)
    {
        if (leftTime > 0f)
        {
            // Scope for zstring temporaries used while building the countdown text.
            using (zstring.Block())
            {
                _uiMid.txtTime.text = LanguageManager.GetFormat("AC_Text4",
                    Singleton<TimeManager>.Instance.GetCountdownTime((int)leftTime, true, true));
            }
        }
        else
        {
            _uiMid.txtTime.text = LanguageManager.Get("AC_Text2");
            StopExtraTimer();
            // Rebuilding recomputes the metas and RefreshTime, which can move the countdown on to
            // the next extra row.
            RefreshUI();
        }
    }

    /// <summary>
    /// Can be called when no timer exists; clearing the field keeps later calls from stopping it
    /// twice.
    /// </summary>
    private void StopExtraTimer()
    {
        if (_extraTimer != null)
        {
            _extraTimer.Stop();
            _extraTimer = null;
        }
    }

    private int GetChapterTotal(int chapter)
    {
        // The total adds StepRate times Step for rows with StepRate above 0, otherwise CountUnit;
        // rows (2, 10) and (0, CountUnit 5) give 25.
        if (_chapterTotal.TryGetValue(chapter, out int total))
        {
            return total;
        }

        List<AreaConquerMeta> chapterMetas =
            (Singleton<DaoManager>.Instance.GetDao(DBName.AreaConquerDB) as AreaConquerDao)
            .QueryByChapter(chapter);
        int totalNeed = 0;
        foreach (AreaConquerMeta chapterMeta in chapterMetas)
        {
            if (chapterMeta.StepRate > 0)
            {
                totalNeed += chapterMeta.StepRate * chapterMeta.Step;
            }
            else
            {
                totalNeed += chapterMeta.CountUnit;
            }
        }

        _chapterTotal.Add(chapter, totalNeed);
        return totalNeed;
    }


    public override void OnAddUIListener()
    {
        // Paired with the removal below so events stop reaching the panel once its listeners are
        // removed.
        AddListener(UIEventType.UpDateAcInfo, RefreshUI);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.UpDateAcInfo, RefreshUI);
    }
}
