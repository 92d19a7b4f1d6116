/*
 * Shows the epic-dungeon selection panel: a virtual list of the dungeons of one subtype, a detail
 * pane for the chosen dungeon, and buttons to find a team or enter. OnShow loads the metas,
 * UpdateUI sizes the list, and SelectDefault picks a row. OnSelectDungeon then fills the details
 * and stores the choice in _curDuplicateMeta. Row clicks reach the same OnSelectDungeon through
 * OnClickListDungeonItem. Both buttons read _curDuplicateMeta, so a dungeon must have been
 * selected before either is pressed.
 */
using DG.Tweening;
using FairyGUI;
using System.Collections.Generic;
using System.Text;
using NetCmd;
using Proto;
using UnityEngine;
using LGame;
using TALNEZOGame;

public class DungeonDevilView : UIPanelBase
{
    private MidDungeonDevilView _uiMid;
    private CommmonBgCom _commmonBgCom;
    private Controller _ctTeam;

    /// <summary>
    /// Fixed to EpicDungeon on every OnShow; SelectDefault compares the remembered dungeon's
    /// subtype against it.
    /// </summary>
    private EnumDungeonSubType _curDungeonSubType;
    private List<DuplicateMeta> _listDuplicateMeta;
    /// <summary>
    /// Last selected dungeon. It is kept across hide and show, so reopening the panel restores the
    /// previous choice if it has the same subtype.
    /// </summary>
    private DuplicateMeta _curDuplicateMeta;

    /// <summary>
    /// Filled by UpdateDungeonCount for the selected dungeon and used only to build the
    /// remaining-rewards text.
    /// </summary>
    private int _maxRewardCount;
    private int _curRewardCount;

    public override void OnInitUIMid()
    {
        _uiMid = new MidDungeonDevilView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        _commmonBgCom = _uiMid.com_bg as CommmonBgCom;
        _commmonBgCom.Init(this);

        // In a virtual list the row objects are reused, so each row's data and text must be
        // rewritten in OnRenderListDungeonItem every time it is rendered.
        _uiMid.listDungeon.SetVirtual();
        _uiMid.listDungeon.itemRenderer = OnRenderListDungeonItem;
        _uiMid.listDungeon.onClickItem.Add(OnClickListDungeonItem);

        _uiMid.btnFindTeam.onClick.Set(OnClickFindTeam);
        _uiMid.btnEnter.onClick.Set(OnClickEnter);
    }

    public override void OnAddUIListener()
    {
    }
    public override void OnRemoveUIListener()
    {
    }

    public override void OnHide()
    {
        // The same sound call is made in OnShow, so opening and closing the panel both play it.
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
    }

    public override void OnShow(int pageIdx, object obj=null)
    {
        _curDungeonSubType = EnumDungeonSubType.EpicDungeon;
        // The list and the selection both come from this collection; UpdateUI must run after it is
        // replaced so numItems matches its count.
        _listDuplicateMeta = Singleton<DungeonModel>.Instance.GetMetasByType(_curDungeonSubType);

        UpdateUI(); 
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
    }

    private void UpdateUI()
    {
        _uiMid.listDungeon.numItems = _listDuplicateMeta.Count;
        SelectDefault();
    }

    /// <summary>
    /// Chooses the row to highlight. It keeps the remembered dungeon if its subtype matches and
    /// otherwise asks the model for a recommended one. If neither exists, or the chosen id is not
    /// in the current list, nothing is selected and the detail pane keeps its old contents.
    /// </summary>
    private void SelectDefault()
    {
        DuplicateMeta defaultMeta = _curDuplicateMeta;
        if (defaultMeta == null || defaultMeta.SubType != _curDungeonSubType)
        {
            defaultMeta = Singleton<DungeonModel>.Instance.GetRecommendDungeonMeta(_curDungeonSubType);
        }
        if (defaultMeta == null)
        {
            return;
        }

        for (int i = 0, imax = _listDuplicateMeta.Count; i < imax; i++)
        {
            if (defaultMeta.DuplicateId == _listDuplicateMeta[i].DuplicateId)
            {
                // Setting selectedIndex only moves the highlight and does not run the click
                // handler, so the detail pane is filled by calling OnSelectDungeon directly.
                _uiMid.listDungeon.selectedIndex=i;
                OnSelectDungeon(i);
                return;
            }
        }
    }

    private void OnRenderListDungeonItem(int index, GObject obj)
    {
        GButton btn = obj.asButton;
        GTextField txtLevel = btn.GetChild("txtLevel").asTextField;
        GGroup groupLimit = btn.GetChild("group_limit").asGroup;
        GTextField textLimit = btn.GetChild("text_limit").asTextField;

        DuplicateMeta meta = _listDuplicateMeta[index];
        btn.title = meta.Title;
        btn.icon = meta.Icon3;
        // Stores the row index on the reused button so that OnClickListDungeonItem can map a click
        // back to _listDuplicateMeta.
        btn.data = index;
        txtLevel.text = LanguageManager.GetFormat("DungeonDetail_1", meta.LimitLevel);

        // OpenWeek is a comma-separated list of weekday numbers. If today is one of them, the
        // limit hint is hidden. Otherwise it lists the open days. For example, with "1,3,5" on
        // weekday 3 the loop breaks and the group is hidden; on weekday 2 all three day names are
        // joined. An empty OpenWeek hides the group.
        if (meta.OpenWeek!="")
        {
            int curWeek = Singleton<TimeManager>.Instance.GetCurWeekDay();
            string[] opens = meta.OpenWeek.Split(',');
            bool visible = true;

            StringBuilder sb = new StringBuilder();
            bool hasComma = false;
            for (int i = 0, len = opens.Length; i < len; i++)
            {
                int open = int.Parse(opens[i]);
                if (curWeek == open)
                {
                    visible = false;
                    // Leaving the loop early leaves sb incomplete, but the text is used only when
                    // visible stays true, which means the loop ran to the end.
                    break;
                }

                if (hasComma)
                {
                    sb.Append(',');
                }
                sb.Append(Singleton<TimeManager>.Instance.GetWeekDayStr(open));
                hasComma = true;
            }
            groupLimit.visible = visible;


            if (visible)
            {
                textLimit.text = LanguageManager.GetFormat("Fun_Open_Ui_1", sb.ToString());
            }
        }
        else
        {
            groupLimit.visible = false;
        }
    }

    private void OnClickListDungeonItem(EventContext eventContext)
    {
        // Reads the index that the renderer stored in the clicked button's data.
        int index = (int)((eventContext.data as GButton).data);
        OnSelectDungeon(index);
    }

    /// <summary>
    /// Fills every detail widget from the meta at index, so index must be valid for
    /// _listDuplicateMeta. Team dungeons show a player range built from LowerLimit and UpperLimit;
    /// solo dungeons show a fixed text.
    /// </summary>
    private void OnSelectDungeon(int index)
    {
        DuplicateMeta meta = _listDuplicateMeta[index];
        _curDuplicateMeta = meta;
        int duplicateId = meta.DuplicateId;

        _uiMid.objDungeonName.title = meta.Title;
        _uiMid.objDes.title = meta.Des;
        _uiMid.objDes.scrollPane.ScrollTop();
        _uiMid.imgDungeon.url = meta.Icon3;

        if (meta.IsTeam())
        {
            IsCleanUpOpen();
            _uiMid.txtPlayerCount.text = LanguageManager.GetFormat("DungeonDetail_2", meta.LowerLimit.ToString(), meta.UpperLimit.ToString());
        }
        else
        {
            _uiMid.txtPlayerCount.text = LanguageManager.Get("DungeonDetail_3");
        }
        UpdateDungeonCount();

        _uiMid.txtTimeLimit.text = Singleton<TimeManager>.Instance.ConvertSecToTimeStr(meta.Times);
        int bestTime = Singleton<DungeonModel>.Instance.GetBestTimeById(duplicateId);

        _uiMid.lblRecomAtk.text = LanguageManager.GetFormat("DungeonDetail_5", LanguageManager.ConvertNum(meta.Combat));
        _uiMid.txtRecomAtk.visible = false;

        // The reward strings come from the epic table row with the same id, so that row must exist
        // or dm is null at the next line.
        EpicDuplicateMeta dm= Singleton<DaoManager>.Instance.Query(DBName.EpicDuplicateDB, duplicateId, true) as EpicDuplicateMeta;
        string reward = dm.MonsterReward;
        List<ItemInfo> itemInfos = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(reward);
        // Each reward item is allotted 150 px, capped at 1200. For example, 5 items give 750 and
        // 10 items give 1200.
        _uiMid.listReward.width = Mathf.Min(1200, itemInfos.Count * 150); 
        Singleton<UIHelper>.Instance.SetItemList(_uiMid.listReward, itemInfos);
        string Bossreward = dm.BossReward;
        List<ItemInfo> itemboss = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(Bossreward);
        Singleton<UIHelper>.Instance.SetItemList(_uiMid.listBossReward, itemboss);


        int imyhas = (int)Singleton<ItemModel>.Instance.GetItemCount(meta.DuplicateCost.itemId);
        int needCount = meta.DuplicateCost.itemCount;
    
        _uiMid.costLoader.url =Singleton<ToolManager>.Instance.GetItemIconById(meta.DuplicateCost.itemId);
        // Set replaces the previous handler, so the tip always shows the cost item of the dungeon
        // selected most recently.
        _uiMid.costLoader.onClick.Set(() => 
        {
            Singleton<ToolManager>.Instance.ShowItemTip(meta.DuplicateCost.itemId);
        });
        // Shown as owned/required, for example "2/1".
        _uiMid.costText.text = imyhas.ToString() + "/" + needCount.ToString();
        // The first argument is the global open allowance minus the hero's used opens, and the
        // second is the allowance itself.
        _uiMid.limtText.text = string.Format(LanguageManager.Get("CallBossTips4"), GlobalDao.GetGlobal().EpicDuplicateOpen-Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_EpicDupOpenTimes), GlobalDao.GetGlobal().EpicDuplicateOpen);

    }

    private void IsCleanUpOpen()
    {
    }

    /// <summary>
    /// Caches the limits for the selected dungeon and shows the remaining count clamped at zero,
    /// with the maximum. For example, max 3 and current 5 give "0" out of 3 instead of a negative
    /// number.
    /// </summary>
    private void UpdateDungeonCount()
    {
        _maxRewardCount = Singleton<DungeonModel>.Instance.GetMaxRewardCountById(_curDuplicateMeta.DuplicateId);
        _curRewardCount = Singleton<DungeonModel>.Instance.GetCurRewardCountById(_curDuplicateMeta.DuplicateId);
        string rewardCount = LanguageManager.GetFormat("DungeonDetail_4", Mathf.Max(_maxRewardCount - _curRewardCount, 0), _maxRewardCount);
        _uiMid.txtRewardCount.text = rewardCount;
    }

    /// <summary>
    /// Opens the team panel for the selected dungeon. It returns silently when the dungeon has no
    /// team config, and shows an error tip when the hero's level is below the team's required
    /// level.
    /// </summary>
    private void OnClickFindTeam()
    {
        int duplicateId = _curDuplicateMeta.DuplicateId;

        TeamMeta curTeamMeta = Singleton<TeamModel>.Instance.GetTeamMetaByDungeonId(duplicateId);
        if (curTeamMeta == null)
        {
            return;
        }
        if (Singleton<HeroModel>.Instance.GetLevel() < curTeamMeta.Level)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Guild_Error_238"));
            return;
        }
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.TeamPanel, 0, false, curTeamMeta);
    }

    private void OnClickEnter()
    {
        int duplicateId = _curDuplicateMeta.DuplicateId;
        Singleton<DungeonModel>.Instance.EnterDungeon(duplicateId);
    }
}
