/*
 * Shows one chapter of one season as a FairyGUI panel. The panel holds season and chapter
 * drop-down lists, an item collection list, a monster list with live respawn countdowns, map, key
 * and box collection tiles, a chapter progress bar with reward boxes, and a monster model or drop
 * preview. Each opening picks a season and chapter, either from the indices ACModel saved or from
 * an item id passed in. RefeshACMetas then loads that chapter's entries into _acMetas, grouped by
 * Group, and RefreshUI redraws every section from _acMetas and ACModel. Selection changes and the
 * two registered UI events repeat this load-then-refresh path, and OnHide stops the timers and
 * saves the selected indices back to ACModel.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using Google.Protobuf.Collections;
using NetCmd;
using UnityEngine;

/// <summary>
/// OnCreate reads every child through _uiMid, so OnInitUIMid must have built it first. OnShow
/// relies on the callbacks and fields that OnCreate bound.
/// </summary>
public class ACView : UIPanelBase
{
    #region 组件
    private MidACView _uiMid;

    // 进度组件
    private Dictionary<int, GButton> _boxs = new Dictionary<int, GButton>();

    // 数据
    private Dictionary<int, List<AreaConquerMeta>> _acMetas = new Dictionary<int, List<AreaConquerMeta>>();
    /// <summary>
    /// Group 5 entries in the order SortMonsters returns. The monster list row index maps straight
    /// into this list.
    /// </summary>
    private List<AreaConquerMeta> _sortedMonster = new List<AreaConquerMeta>();
    private List<ItemInfo> _dropItems = new List<ItemInfo>();

    // 大小信息
    private float _perRowCount = 5;
    /// <summary>
    /// Cell size, row title height and row gap in pixels, used only by the row height formula in
    /// OnItemListRender.
    /// </summary>
    private int _itemSize = 97;
    private int _titleHeight = 32;
    private int _listSpace = 4;

    // 怪物刷新时间定时器
    private ConcurrentDictionary<GTextField, int> _monsterTimers = new ConcurrentDictionary<GTextField, int>();
    /// <summary>
    /// Box countdown timers keyed by box index. InitBtnBoxs starts at most one per pass, and
    /// StopBoxTimer or StopAllBoxTimer removes them.
    /// </summary>
    private Dictionary<int, Timer> _boxTimers = new Dictionary<int, Timer>();

    // 列表创建组件
    private GList _listChapter;
    private GList _listSeason;
    private GList _dropList;

    // 下拉列表进度显示
    private GTextField _progressChapter;
    private GTextField _progressSeason;

    // arrNeed组件
    private GLoader[] _mapShard = new GLoader[8];

    //怪物信息显示组件
    private GTextField _txtMonsterName;
    private GTextField _txtCondition;
    private GTextField _txtMapName;

    //下拉菜单
    private GButton _btnSelectChapter;
    private GButton _btnSelectSeason;

    //挑战
    private GButton _btnChallenge;

    //展示用组件
    private GTextField _numMap;
    private GTextField _numKey;
    private GTextField _numBox;
    private GTextField _titleMap;
    private GTextField _titleKey;
    private GLoader _keyIcon;
    private GGraph _modelTouch;

    //控制器
    private Controller _ctUseMap;
    private Controller _ctUseKey;

    // 怪物展示组件
    private CommmonBgCom _commmonBgCom;
    private CommonModelCom _comModel;

    // 赛季章节数据
    private List<AreaConquerChapterMeta> _chapters;
    /// <summary>
    /// Index into _chapters, paired with _curChapterId, the id of the same chapter. OnHide saves
    /// the index so InitDefaultSelect can restore it.
    /// </summary>
    private int _selectChapterIdx;
    private int _curChapterId;

    // 赛季数据
    private int _selectSeasonIdx;
    private int _curSeasonId;
    /// <summary>
    /// Set by OnClickMonsterItem. RefreshMonsters fires that click on the selected row, so this is
    /// filled whenever the chapter has at least one monster.
    /// </summary>
    private AreaConquerMeta _curMonsterMeta;
    private List<SeasonMeta> _seasons;

    //刷新计时器
    private Timer _refreshTimer;
    /// <summary>
    /// Makes RefreshItemlist scroll to the guided item at most once per opening.
    /// </summary>
    private bool _freshOnShow;

    //是否是第一次显示模型
    private bool _isFirstShowModel;
    private Controller _ctIsUnlock;

    // 引导相关
    private int _useItemId;
    private GComponent _useGrid;
    private int _curMonsterId;

    // 宝箱展示用
    private List<int> usebleShard = new List<int>();
    private List<int> usebleKey = new List<int>();
    #endregion

    #region 初始化
    public override void OnInitUIMid()
    {
        _uiMid = new MidACView(view);
    }

    public override void OnCreate(object obj = null)
    {
        // Runs once per panel. It binds list renderers and click handlers; the lists only render
        // later, when their numItems is set.
        InitMaskLayer();
        _commmonBgCom = _uiMid.viewBg as CommmonBgCom;
        _commmonBgCom.Init(this, "");
        _listChapter = _uiMid.comSelectChapter.GetChild("list").asList;
        _listChapter.itemRenderer = OnChapterItemRender;
        _listChapter.onClickItem.Add(OnClickChapterItem);
        _btnSelectChapter = _uiMid.comSelectChapter.GetChild("btnDownSelect").asButton;
        _progressChapter = _btnSelectChapter.GetChild("txtProgress").asTextField;

        _listSeason = _uiMid.comSelectSeason.GetChild("list").asList;
        _listSeason.itemRenderer = OnSeasonItemRender;
        _listSeason.onClickItem.Add(OnClickSeasonItem);
        _btnSelectSeason = _uiMid.comSelectSeason.GetChild("btnDownSelect").asButton;
        _progressSeason = _btnSelectSeason.GetChild("txtProgress").asTextField;

        _dropList = _uiMid.comShowDrop.GetChild("dropList").asList;
        _dropList.itemRenderer = OnDropItemRender;

        _uiMid.itemList.itemRenderer = OnItemListRender;
        _uiMid.monsterList.itemRenderer = OnMonsterItemRender;
        // EventListener.Set replaces any earlier callbacks, while Add appends, so repeated binding
        // here cannot stack handlers.
        _uiMid.monsterList.onClickItem.Set(OnClickMonsterItem);
        _btnSelectChapter.onClick.Set(OnClickSelectChapter);
        _btnSelectSeason.onClick.Set(OnClickSelectSeason);
        _uiMid.btnPreview.onClick.Set(OnClickBtnPreview);

        _btnChallenge = _uiMid.comShowMonster.GetChild("btnChallenge").asButton;
        _btnChallenge.onClick.Set(OnClickChallenge);
        _txtMonsterName = _uiMid.comShowMonster.GetChild("txtMonsterName").asTextField;
        _txtCondition = _uiMid.comShowMonster.GetChild("txtCondition").asTextField;
        _txtMapName = _uiMid.comShowMonster.GetChild("txtMapName").asTextField;

        _comModel = _uiMid.comShowMonster.GetChild("modelCom") as CommonModelCom;
        _modelTouch = _uiMid.comShowMonster.GetChild("modelTouch").asGraph;
        _ctIsUnlock = _uiMid.comShowMonster.GetController("ctIsUnlock");


        // Binds children icon1 through icon8 into slots 0 to 7, matching the eight-slot array.
        for (int i = 0; i < 8; i++)
        {
            _mapShard[i] = _uiMid.mapItem.GetChild($"icon{i + 1}").asLoader;
        }

        _numMap = _uiMid.mapItem.GetChild("txtNum").asTextField;
        _ctUseMap = _uiMid.mapItem.GetController("ctUse");

        _numKey = _uiMid.keyItem.GetChild("txtNum").asTextField;
        _ctUseKey = _uiMid.keyItem.GetController("ctUse");
        _numBox = _uiMid.boxItem.GetChild("txtNum").asTextField;

        _keyIcon = _uiMid.keyItem.GetChild("icon").asLoader;

        _titleMap = _uiMid.mapItem.GetChild("title").asTextField;
        _titleKey = _uiMid.keyItem.GetChild("title").asTextField;

        _uiMid.mapItem.onClick.Set(OnClickMapItem);
        _uiMid.boxItem.onClick.Set(OnClickBoxItem);
        _uiMid.keyItem.onClick.Set(OnClickKeyItem);
        _uiMid.ctShowType.onChanged.Set(OnShowTypeChange);
        _uiMid.btnTips.onClick.Set(OnClickBtnTip);
    }
    #endregion


    #region 按钮回调
    private void OnClickBtnTip()
    {
        Singleton<ToolManager>.Instance.ShowInterfaceHelpById("Ac_Tip1");
    }

    private void OnClickMapItem(EventContext context)
    {
        // If a shard is in the bag, one unit of the first one is used at once. Otherwise the
        // collect view opens on the treasure-map target for this chapter.
        if (usebleShard.Count > 0)
        {
            SendItemUse(usebleShard[0]);
        }
        else
        {
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.ACCollectView, 0, true, new ACCollectShowParam()
            {
                chapter = _curChapterId,
                collectType = ACTargetType.CollectTreasureMap,
            }); ;
        }
    }

    private void OnClickBoxItem(EventContext context)
    {
        // Unlike the map and key tiles, the box tile always opens the collect view, and it passes
        // 1 instead of 0 as the second argument.
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.ACCollectView, 1, true, new ACCollectShowParam()
        {
            chapter = _curChapterId,
            collectType = ACTargetType.CollectBox,
        });
    }

    private void OnClickKeyItem(EventContext context)
    {
        if (usebleKey.Count > 0)
        {
            SendItemUse(usebleKey[0]);
        }
        else
        {
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.ACCollectView, 0, true, new ACCollectShowParam()
            {
                chapter = _curChapterId,
                collectType = ACTargetType.CollectKey,
            });
        }
    }

    private void OnClickBtnPreview(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.ACRewardView, 0, false, _curChapterId);
    }

    private void OnClickSeasonItem(EventContext context)
    {
        // The row's data holds its index in _seasons, which OnSeasonItemRender set.
        int idx = (int)(context.data as GButton).data;
        int seasonId = _seasons[idx].SeasonId;
        _btnSelectSeason.selected = false;

        // Only seasons numbered at least ACModel.SeasonId - 1 can be chosen. For example, with
        // SeasonId 5, seasons 4 and up are accepted; choosing season 3 restores the previous list
        // selection, shows a tip and changes nothing.
        if (seasonId < Singleton<ACModel>.Instance.SeasonId - 1)
        {
            _listSeason.selectedIndex = _selectSeasonIdx;
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("AC_Text34");
            return;
        }
        _selectSeasonIdx = idx;
        OnSelectSeaosn(seasonId);
    }

    private void OnSelectSeaosn(int seasonId)
    {
        // Loads the season's chapters and jumps to the first one, then reloads and redraws.
        // _chapters must not be empty, because index 0 is read.
        SeasonMeta seasonMeta = Singleton<DaoManager>.Instance.Query(DBName.SeasonDB, seasonId) as SeasonMeta;
        _btnSelectSeason.title = seasonMeta.SeasonName;
        RefreshChapterMetas(seasonId);
        _curSeasonId = seasonId;
        // Re-reads the unlocked seasons so the drop-down reflects the latest unlock state the next
        // time it opens.
        _seasons = Singleton<ACModel>.Instance.GetUnlockedSeasons();
        _btnSelectChapter.title = _chapters[0].ChapterNane;
        _curChapterId = _chapters[0].ChapterId;
        RefeshACMetas(_curChapterId);
        RefreshUI();
    }

    private void OnClickChapterItem(EventContext context)
    {
        // Chapter rows carry a ChapterId rather than an index, so this loop recovers the index. If
        // no chapter matches, the title and index keep their old values while _curChapterId still
        // switches.
        int id = (int)(context.data as GButton).data;
        for (int i = 0; i < _chapters.Count; i++)
        {
            if (_chapters[i].ChapterId == id)
            {
                _btnSelectChapter.title = _chapters[i].ChapterNane;
                _selectChapterIdx = i;
            }
        }
        _btnSelectChapter.selected = false;
        _curChapterId = id;
        RefeshACMetas(_curChapterId);
        RefreshUI();
        RefreshProgressTxt();
    }

    private void OnClickSelectSeason(EventContext context)
    {
        // Fills the list only when the toggle button has just been opened, then re-highlights the
        // stored selection.
        if (_btnSelectSeason.selected)
        {
            _listSeason.numItems = _seasons.Count;
            _listSeason.selectedIndex = _selectSeasonIdx;
        }
    }

    private void OnClickSelectChapter(EventContext context)
    {
        if (_btnSelectChapter.selected)
        {
            _listChapter.numItems = _chapters.Count;
            _listChapter.selectedIndex = _selectChapterIdx;
        }
    }

    private void OnClickChallenge()
    {
        // AimList is parsed as a monster id. If the monster has no placement data, LinkTarget must
        // split on '|' into at least a name and a parameter for a UI jump; otherwise the click
        // does nothing.
        MonsterRefMeta meta = Singleton<ACModel>.Instance.GetMonsterRefMetaByMonsterId(int.Parse(_curMonsterMeta.AimList));
        if (meta == null)
        {
            if (string.IsNullOrEmpty(_curMonsterMeta.LinkTarget))
            {
                return;
            }

            var urlParam = _curMonsterMeta.LinkTarget.Split('|');
            if (urlParam.Length <= 1)
            {
                return;
            }

            Singleton<InterfaceJumpManager>.Instance.ShowUIByNameParam(urlParam[0], "", urlParam[1]);
            return;
        }

        AIManager.Instance.StopAutoFight();
        AIManager.Instance.StopAutoAttack();
        AIManager.Instance.StopFollow();
        // Stored coordinates are scaled by 0.0001, so Xpos 1250000 becomes 125.0. Hpos feeds the
        // Vector3 y component and Ypos feeds z.
        Singleton<AIFindPathModel>.Instance.StartFindPath(meta.MapId, new Vector3(meta.Xpos * 0.0001f, meta.Hpos * 0.0001f, meta.Ypos * 0.0001f));
        Hide();

    }

    private void OnShowTypeChange()
    {
        // Controller page 0 shows the monster model and any other page shows its drop list, both
        // for the monster currently selected.
        if (_uiMid.ctShowType.selectedIndex == 0)
        {
            RefreshModelShow(_curMonsterMeta);
        }
        else
        {
            RefreshDropShow(_curMonsterMeta);
        }
    }

    private void OnClickMonsterItem(EventContext context)
    {
        // Row data holds the row index set in OnMonsterItemRender, which indexes _sortedMonster.
        int idx = (int)(context.data as GComponent).data;
        AreaConquerMeta meta = _sortedMonster[idx];
        if (_uiMid.ctShowType.selectedIndex == 0)
        {
            RefreshModelShow(meta);
        }
        else
        {
            RefreshDropShow(meta);
        }

        _curMonsterMeta = meta;
    }
    #endregion

    #region 列表item渲染

    private void OnSeasonItemRender(int index, GObject item)
    {
        GButton btn = item as GButton;
        SeasonMeta meta = _seasons[index];
        var isHasRed = Singleton<ACModel>.Instance.GetIsSeasonHasRed(meta.SeasonId);
        btn.GetChild("imgRed").visible = isHasRed;
        // The progress string from ACModel is appended directly after the season name.
        btn.title = meta.SeasonName + Singleton<ACModel>.Instance.GetSeasonProgressPercent(meta.SeasonId);
        btn.data = index;
    }

    private void OnChapterItemRender(int index, GObject item)
    {
        GButton btn = item as GButton;
        AreaConquerChapterMeta meta = _chapters[index];
        var isHasRed = Singleton<ACModel>.Instance.GetIsChapterHasRed(meta.Season, meta.ChapterId);
        btn.GetChild("imgRed").visible = isHasRed;
        btn.title = meta.ChapterNane + Singleton<ACModel>.Instance.GetChapterProgressPercent(meta.ChapterId);
        // Stores ChapterId, not the index, unlike season rows; OnClickChapterItem relies on this.
        btn.data = meta.ChapterId;
    }

    private void OnItemListRender(int index, GObject item)
    {
        // Each row is one group 1 entry; AimList is an item id and Step is how many the entry
        // needs. The inner list draws Step cells. Cells below count are collected, and the next
        // num cells, where num is the quantity held, are usable. Example: Step 5, count 2, num 2
        // gives cells 0 and 1 collected, cells 2 and 3 usable, and cell 4 masked.
        AreaConquerMeta meta = _acMetas[1][index];
        GComponent gComponent = item as GComponent;
        int count = Singleton<ACModel>.Instance.GetProgress(meta.TargetId);
        ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, int.Parse(meta.AimList)) as ItemMeta;
        string quality = Singleton<UIHelper>.Instance.GetEquipBgByTier(itemMeta.Quality);
        GList list = gComponent.GetChild("itemList").asList;
        gComponent.GetChild("txtKind").asTextField.text = $"{itemMeta.Name}     ({count}/{meta.Step})";
        list.itemRenderer = (int idx, GObject cell) =>
        {
            GComponent cellCom = cell as GComponent;
            // The mask page is 1 when idx + 1 > count, that is, for every cell not yet collected.
            cellCom.GetController("ctMask").selectedIndex = (idx + 1 > count) ? 1 : 0;
            cellCom.GetChild("loader_icon").asLoader.url = itemMeta.IconId;
            cellCom.GetChild("loader_quality").asLoader.url = quality;
            var num = Singleton<ACModel>.Instance.GetAcItemNum(itemMeta.ItemIdx);
            bool canUse = num > 0 && idx >= count && idx < (count + num);
            // Records only the first usable cell of the guided item, because _useGrid stays set
            // until OnShow clears it. UserGuideGetItemById returns this cell.
            if (_useItemId != 0 && int.Parse(meta.AimList) == _useItemId && _useGrid == null && canUse)
            {
                _useGrid = cellCom;
            }
            cellCom.GetController("ctUse").selectedIndex = canUse ? 1 : 0;
            // The cell stores canUse as a boxed bool, which the click handler tests with 'is
            // true'.
            cellCom.data = canUse;
        };

        list.onClickItem.Set((EventContext context) =>
        {
            if (((GComponent)context.data).data is true)
            {
                SendItemUse(itemMeta.ItemIdx);
            }
            else
            {
                MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.ACCollectView, 0, true, new ACCollectShowParam()
                {
                    chapter = _curChapterId,
                    collectType = ACTargetType.CollectItem,
                    itemId = itemMeta.ItemIdx
                });
            }

        });
        list.numItems = meta.Step;
        // Sets the row height from its cell rows. Example: Step 7 gives Ceil(1.4) = 2 rows * 97 +
        // Floor(1.4) = 1 gap * 4 + 32 = 230.
        item.height = Mathf.CeilToInt(meta.Step / _perRowCount) * _itemSize + Mathf.FloorToInt(meta.Step / _perRowCount) * _listSpace + _titleHeight;
    }

    private void OnMonsterItemRender(int index, GObject item)
    {
        AreaConquerMeta meta = _sortedMonster[index];
        GComponent gComponent = item as GComponent;
        gComponent.data = index;
        int monsterId = int.Parse(meta.AimList);
        bool isHideMonster = false;
        // A monster with no placement data shows no respawn text and cannot be walked to by
        // OnClickChallenge.
        if (Singleton<ACModel>.Instance.GetMonsterRefMetaByMonsterId(monsterId) == null)
        {
            isHideMonster = true;
        }
        GTextField txtRefresh = gComponent.GetChild("txtRefresh").asTextField;
        CommonScrollingTextCom txtName = gComponent.GetChild("txtName") as CommonScrollingTextCom;
        GProgressBar progressBar = gComponent.GetChild("progress").asProgress;
        GButton headButton = gComponent.GetChild("icon").asButton;
        Controller ctUnlock = gComponent.GetController("ctUnlock");
        Controller ctType = gComponent.GetController("cMonsterType");
        GButton btnCheck = gComponent.GetChild("btnCheck").asButton;

        var count = Singleton<ACModel>.Instance.GetProgress(meta.TargetId);

        progressBar.max = meta.Step;
        progressBar.value = count;

        var monsterMeta = Singleton<DaoManager>.Instance.Query(DBName.MonsterDB, monsterId) as MonsterMeta;
        ctType.selectedIndex = (int)monsterMeta.MonsterType;
        // The respawn time is an absolute server second. A value of 0, or a time already past,
        // shows the ready text and drops the field from the countdowns. A future time registers
        // the field and starts the shared timer if none is running.
        int time = Singleton<ACModel>.Instance.GetMonsterRefreshTime(monsterId);
        bool hasFind = Singleton<ACModel>.Instance.GetHasFindMonster(monsterId);
        // The care toggle appears selected only for discovered monsters that ACModel already marks
        // as cared.
        btnCheck.selected = (hasFind && Singleton<ACModel>.Instance.IsCare(meta.AimList));
        if (hasFind)
        {
            if (isHideMonster)
            {
                txtRefresh.text = "";
            }
            else if (time == 0 || time <= Singleton<TimeManager>.Instance.ServerTimeSecInt)
            {
                txtRefresh.text = LanguageManager.Get("AC_Text9");
                _monsterTimers.TryRemove(txtRefresh, out _);
            }
            else
            {
                _monsterTimers.TryAdd(txtRefresh, time);
                if (_refreshTimer == null)
                {
                    _refreshTimer = Singleton<TimeManager>.Instance.StartTimer(0, 1.0f, OnRefreshTimer);
                }
            }

            ctUnlock.selectedIndex = 0;
            // The UBB color tag tints the map type prefix that stands in as the row name.
            txtName.SetData($"[color=#C6B289]{meta.MapTypePrefix}[/color]", 28, false);
        }
        else
        {
            txtName.SetData(LanguageManager.Get(("AC_Text28")), 28, false);
            txtRefresh.text = "";
            ctUnlock.selectedIndex = 1;
        }

        // Set replaces the closure on each render, so the handler always sees this render's
        // hasFind. For an undiscovered monster the toggle is forced back off with a tip, so no
        // care state is stored.
        btnCheck.onClick.Set(() =>
        {
            if (hasFind)
            {
                Singleton<ACModel>.Instance.SetMonsterCare(meta.AimList, btnCheck.selected);
                if (btnCheck.selected)
                {
                    Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("AC_Text27");
                }
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("AC_Text26");
                btnCheck.selected = false;
            }
        });
    }

    private void OnDropItemRender(int index, GObject item)
    {
        ItemInfo info = _dropItems[index];
        GComponent com = item as GComponent;
        CommonItemCom grid = com.GetChild("itemCell").asCom as CommonItemCom;
        GTextField title = com.GetChild("title").asTextField;
        GTextField txtDes = com.GetChild("txtDes").asTextField;
        // Each drop row looks up the item by id for its icon, count, name and description; the
        // cell shows item tips on click.
        ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, info.itemId) as ItemMeta;
        grid.SetData(itemMeta, info.itemCount);
        grid.AddClickShowTip();
        title.text = itemMeta.Name;
        txtDes.text = itemMeta.Description;
    }
    #endregion

    #region 生命周期
    public override void OnShow(object obj = null)
    {
        // An int argument is the id of the item the guide wants used, which drives the season and
        // chapter choice. Any other argument clears it.
        if (obj is int)
        {
            int itemId = (int)obj;
            _useItemId = itemId;
        }
        else
        {
            _useItemId = 0;
        }

        _curMonsterId = 0;

        // Per-opening state: allows one scroll to the guided item, forgets the recorded guide
        // cell, and makes the next model display a full ShowModel.
        _freshOnShow = true;
        _useGrid = null;
        _isFirstShowModel = true;
        InitDefaultSelect();
        RefreshUI();
    }

    /// <summary>
    /// Scans every entry for a group 1 entry whose AimList equals the guided item, takes its season
    /// and loads that season's chapters, then finds the chapter index. If nothing matches,
    /// _chapters is not reloaded and _selectChapterIdx keeps its old value.
    /// </summary>
    private void GetSelectByUseItem()
    {
        var acMetas = Singleton<DaoManager>.Instance.QueryAll(DBName.AreaConquerDB);
        var chapter = 0;
        for (int i = 0; i < acMetas.Count; i++)
        {
            var meta = acMetas[i] as AreaConquerMeta;
            if (meta.Group == 1 && _useItemId == int.Parse(meta.AimList))
            {
                chapter = meta.Chapter;
                _curSeasonId = meta.Season;
                RefreshChapterMetas(_curSeasonId);
                break;
            }
        }

        for (int i = 0; i < _chapters.Count; i++)
        {
            if (chapter == _chapters[i].ChapterId)
            {
                _selectChapterIdx = i;
                break;
            }
        }
    }

    /// <summary>
    /// Picks the season and chapter, sets both selector titles, then loads the chapter entries.
    /// Callers run RefreshUI afterwards.
    /// </summary>
    public void InitDefaultSelect()
    {
        _seasons = Singleton<ACModel>.Instance.GetUnlockedSeasons();
        if (_useItemId != 0)
        {
            GetSelectByUseItem();
        }
        else
        {
            _selectChapterIdx = Singleton<ACModel>.Instance.GetCurChaper();
            _selectSeasonIdx = Singleton<ACModel>.Instance.GetCurSelectSeason();
            // Clamps the saved season index to the last unlocked season; for example, a saved 4
            // with three unlocked seasons becomes 2. At least one unlocked season is required.
            if (_selectSeasonIdx > _seasons.Count - 1)
            {
                _selectSeasonIdx = _seasons.Count - 1;
            }
            _curSeasonId = _seasons[_selectSeasonIdx].SeasonId;
            RefreshChapterMetas(_curSeasonId);
        }


        int curSeasonId = Singleton<ACModel>.Instance.SeasonId;
        // Falls back to ACModel.SeasonId when no season has been chosen yet.
        if (_curSeasonId == 0)
        {
            _curSeasonId = curSeasonId;
        }


        SeasonMeta seasonMeta = Singleton<DaoManager>.Instance.Query(DBName.SeasonDB, _curSeasonId) as SeasonMeta;
        _btnSelectSeason.title = seasonMeta.SeasonName;

        // A saved chapter index past the end of the current season's chapters resets to the first
        // chapter.
        if (_selectChapterIdx > _chapters.Count - 1)
        {
            _selectChapterIdx = 0;
        }
        _btnSelectChapter.title = _chapters[_selectChapterIdx].ChapterNane;
        _curChapterId = _chapters[_selectChapterIdx].ChapterId;

        // Derives the list index from the season id, because the item-driven path sets only the
        // id.
        for (int i = 0; i < _seasons.Count; i++)
        {
            if (_seasons[i].SeasonId == _curSeasonId)
            {
                _selectSeasonIdx = i;
                break;
            }
        }
        RefeshACMetas(_curChapterId);
    }

    private void RefreshUI(object obj = null)
    {
        // The drop tab is shown only while SeasonModel.GetCurSeason() returns less than 5.
        _uiMid.tabShowDrop.visible = Singleton<SeasonModel>.Instance.GetCurSeason() < 5;
        // RefreshMonsters fires a click on the selected row, which updates _curMonsterMeta and the
        // model or drops before the other sections redraw.
        RefreshItemlist();
        RefreshMonsters();
        RefreshProgressTxt();
        RefreshProgress();
        RefreshCollects();
        ReFreshRed();
        InitBtnBoxs();
    }

    private void RefreshCollects()
    {
        // Cleared on each refresh so the tile clicks only see items that are currently held.
        usebleShard.Clear();
        usebleKey.Clear();
        var (mapCount, mapTotal) = Singleton<ACModel>.Instance.GetCollectedAndTotalNeed(_curChapterId, ACTargetType.CollectTreasureMap);
        var collects = _acMetas[2];
        _ctUseMap.selectedIndex = 0;
        for (int i = 0; i < _mapShard.Length; i++)
        {
            // Slots from index mapCount onward are grayed. For example, mapCount 3 leaves slots 0
            // to 2 normal and 3 to 7 grayed.
            _mapShard[i].grayed = (i > mapCount - 1);
            _numMap.text = $"{mapCount}/{mapTotal}";
            // ElementAt requires group 2 to have at least eight entries, one for each slot.
            var meta = collects.ElementAt(i);
            _mapShard[i].url = meta.IconInUi;
            var mId = int.Parse(meta.AimList);
            if (Singleton<ACModel>.Instance.GetAcItemNum(mId) > 0)
            {
                usebleShard.Add(mId);
                _ctUseMap.selectedIndex = 1;
            }
        }

        
        var (keyCount, keyTotal) = Singleton<ACModel>.Instance.GetCollectedAndTotalNeed(_curChapterId, ACTargetType.CollectKey);
        _numKey.text = $"{keyCount}/{keyTotal}";
        // While keys are incomplete the tile is grayed and uses the first group 3 icon; once
        // complete it uses the first group 8 icon. Both groups must therefore exist.
        if (keyCount < keyTotal)
        {
            _keyIcon.grayed = true;
            _numKey.grayed = true;
            _titleKey.grayed = true;
            _keyIcon.url = _acMetas[3][0].IconInUi;
        }
        else
        {
            _keyIcon.grayed = false;
            _numKey.grayed = false;
            _titleKey.grayed = false;

            _keyIcon.url = _acMetas[8][0].IconInUi;
        }

        var keys = _acMetas[3];
        _ctUseKey.selectedIndex = 0;
        // Every held key id is collected, but only the first is used on click. Any held key
        // switches the tile to its use state.
        for (int i = 0; i < keys.Count; i++)
        {
            var kId = int.Parse(keys.ElementAt(i).AimList);
            if (Singleton<ACModel>.Instance.GetAcItemNum(kId) > 0)
            {
                usebleKey.Add(kId);
                _ctUseKey.selectedIndex = 1;
            }


        }


        var (boxCount, boxTotal) = Singleton<ACModel>.Instance.GetCollectedAndTotalNeed(_curChapterId, ACTargetType.CollectBox);
        _numBox.text = $"{boxCount}/{boxTotal}";
        _uiMid.boxItem.GetChild("title").asTextField.text = LanguageManager.Get("AC_Text16");
        _uiMid.boxItem.GetChild("icon").asLoader.url = _acMetas[4][0].IconInUi;
        // The box tile stays grayed until every box for the chapter is collected.
        _uiMid.boxItem.grayed = boxCount < boxTotal;
    }

    private void RefreshProgressTxt()
    {
        // Fills the progress labels inside both selector buttons and the three per-type progress
        // titles, using the format strings from LanguageManager.
        _progressChapter.text = Singleton<ACModel>.Instance.GetChapterProgressPercent(_curChapterId);
        _progressSeason.text = Singleton<ACModel>.Instance.GetSeasonProgressPercent(_curSeasonId);
        _uiMid.labTitleTreasure.title = LanguageManager.GetFormat("AC_Text22", Singleton<ACModel>.Instance.GetChapterTypeProgress(_curChapterId, ProgressType.Treasure));
        _uiMid.labTitleItem.title = LanguageManager.GetFormat("AC_Text23", Singleton<ACModel>.Instance.GetChapterTypeProgress(_curChapterId, ProgressType.Item));
        _uiMid.txtKillMonster.text = LanguageManager.GetFormat("AC_Text24", Singleton<ACModel>.Instance.GetChapterTypeProgress(_curChapterId, ProgressType.KillMonster));
    }

    private void RefreshItemlist()
    {
        if (_acMetas.TryGetValue(1, out var itemMetas))
        {
            // Setting numItems renders the rows, and that render is where _useGrid gets recorded.
            _uiMid.itemList.numItems = itemMetas.Count;
            if (_useItemId != 0 && _freshOnShow)
            {
                for (int i = 0; i < itemMetas.Count; i++)
                {
                    if (int.Parse(itemMetas[i].AimList) == _useItemId)
                    {
                        _uiMid.itemList.ScrollToView(i);
                        _freshOnShow = false;
                        break;
                    }
                }
            }
        }
        else
        {
            _uiMid.itemList.numItems = 0;
        }
    }

    private void RefreshMonsters(object obj = null)
    {
        // Group 5 holds the chapter's monsters. The countdown map is cleared before rendering, so
        // only rows drawn in this pass register their deadlines again.
        if (_acMetas.TryGetValue(5, out var monsterMetas))
        {
            _sortedMonster = SortMonsters(monsterMetas);
            _monsterTimers.Clear();
            _uiMid.monsterList.numItems = _sortedMonster.Count;
            // Selects the first row when nothing is selected, then fires that row's click so the
            // preview and _curMonsterMeta follow the selection.
            if (_uiMid.monsterList.selectedIndex < 0)
            {
                _uiMid.monsterList.selectedIndex = 0;
            }
            _uiMid.monsterList.GetChildAt(_uiMid.monsterList.selectedIndex).onClick.Call();
        }
        else
        {
            _monsterTimers.Clear();
            _uiMid.monsterList.numItems = 0;
        }
    }

    /// <summary>
    /// Each entry's Sort becomes TargetId plus a tier bonus, and the list is then ordered from high
    /// to low. Unfinished, discovered and already respawned monsters get +99999. Unfinished,
    /// discovered and waiting ones get +66666, unfinished undiscovered ones get +33333, and any
    /// other reward state gets nothing. Example: TargetId 12 ready scores 100011 and sorts ahead of
    /// TargetId 40 undiscovered at 33373. Sort is written on the shared entry objects.
    /// </summary>
    private List<AreaConquerMeta> SortMonsters(List<AreaConquerMeta> list)
    {
        List<AreaConquerMeta> monsters = new List<AreaConquerMeta>();

        foreach (var meta in list)
        {
            int id = int.Parse(meta.AimList);
            meta.Sort = meta.TargetId;
            ACRewardState state = Singleton<ACModel>.Instance.GetRewardState(meta);
            int time = Singleton<ACModel>.Instance.GetMonsterRefreshTime(id);
            bool hasFindMonster = Singleton<ACModel>.Instance.GetHasFindMonster(id);
            if (state == ACRewardState.UnFinish)
            {
                if (hasFindMonster)
                {
                    if (time <= 0)
                    {
                        meta.Sort += 99999;
                    }
                    else
                    {
                        meta.Sort += 66666;
                    }
                }
                else
                {
                    meta.Sort += 33333;
                }
            }

            monsters.Add(meta);
        }

        return monsters.OrderByDescending(a => a.Sort).ToList();
    }

    /// <summary>
    /// Regroups all of the chapter's entries by Group, keeping their query order within each group.
    /// The Finishtext of a group 9 or group 8 entry becomes the map or key tile title; the last one
    /// read wins.
    /// </summary>
    private void RefeshACMetas(int chapterId)
    {
        AreaConquerDao areaConquerDao = Singleton<DaoManager>.Instance.GetDao(DBName.AreaConquerDB) as AreaConquerDao;
        _acMetas.Clear();
        foreach (AreaConquerMeta meta in areaConquerDao.QueryByChapter(chapterId))
        {
            if (_acMetas.ContainsKey(meta.Group))
            {
                _acMetas[meta.Group].Add(meta);
            }
            else
            {
                _acMetas.Add(meta.Group, new List<AreaConquerMeta> { meta });
            }

            if (meta.Group == 9)
            {
                _titleMap.text = meta.Finishtext;
            }

            if (meta.Group == 8)
            {
                _titleKey.text = meta.Finishtext;
            }
        }
    }

    private void RefreshChapterMetas(int seasonId)
    {
        AreaConquerChapterDao areaConquerChapterDao = Singleton<DaoManager>.Instance.GetDao(DBName.AreaConquerChapterDB) as AreaConquerChapterDao;
        // _chapters is replaced with the season's chapter list; every index-based reader of
        // _chapters depends on this call.
        _chapters = areaConquerChapterDao.QueryBySeason(seasonId);
    }

    /// <summary>
    /// Group 7 entries are the progress bar boxes, and group 6 entries, when present, pair with
    /// them by index. Buttons are created on demand and parented to the progress bar. They are
    /// never destroyed, only hidden when a chapter has fewer boxes.
    /// </summary>
    private void InitBtnBoxs()
    {
        if (_acMetas.TryGetValue(7, out var rewards))
        {
            if (_boxs.Count < rewards.Count)
            {
                int count = rewards.Count - _boxs.Count;
                for (int i = 0; i < count; i++)
                {
                    GButton button = UIPackage.CreateObject("AC", "boxItem").asButton;
                    _uiMid.progress.AddChild(button);
                    _boxs.Add(_boxs.Count, button);
                }
                foreach (var box in _boxs.Values)
                {
                    box.visible = true;
                }
            }
            else
            {
                for (int i = 0; i < _boxs.Count; i++)
                {
                    _boxs[i].visible = i < rewards.Count;
                }
            }

            var metac = Singleton<DaoManager>.Instance.Query(DBName.AreaConquerChapterDB, _curChapterId) as AreaConquerChapterMeta;
            // A box countdown may show only if the chapter exists and its SeasonstageId is 0 or
            // not above the current season stage.
            var couldShowCount = metac != null && (metac.SeasonstageId <= Singleton<SeasonModel>.Instance.GetCurStage() || metac.SeasonstageId == 0);
            bool hasTimmer = false;
            _acMetas.TryGetValue(6, out var group6Rewards);
            for (int i = 0; i < _boxs.Count; i++)
            {
                if (_boxs[i].visible)
                {
                    var totalProgress = Singleton<ACModel>.Instance.GetChapterProgress(_curChapterId).Item2;
                    var stauts = Singleton<ACModel>.Instance.GetRewardState(rewards[i]);
                    // Merges the paired states with this priority: CanGet, then UnFinish, then
                    // HasGet; otherwise the group 7 state stands. Example: group 7 HasGet with
                    // group 6 CanGet shows CanGet.
                    if (group6Rewards != null && group6Rewards.Count > i)
                    {
                        var group6Stauts = Singleton<ACModel>.Instance.GetRewardState(group6Rewards[i]);
                        if (stauts == ACRewardState.CanGet || group6Stauts == ACRewardState.CanGet)
                        {
                            stauts = ACRewardState.CanGet;
                        }
                        else if (stauts == ACRewardState.UnFinish || group6Stauts == ACRewardState.UnFinish)
                        {
                            stauts = ACRewardState.UnFinish;
                        }
                        else if (stauts == ACRewardState.HasGet || group6Stauts == ACRewardState.HasGet)
                        {
                            stauts = ACRewardState.HasGet;
                        }
                    }

                    _boxs[i].icon = rewards[i].IconInUi;

                    Controller ctState = _boxs[i].GetController("ctState");
                    // Controller pages: 1 can claim, 2 claimed, 3 outdated, and 0 for any other
                    // state.
                    if (stauts == ACRewardState.CanGet)
                    {
                        ctState.selectedIndex = 1;
                    }
                    else if (stauts == ACRewardState.HasGet)
                    {
                        ctState.selectedIndex = 2;
                    }
                    else if (stauts == ACRewardState.OutDate)
                    {
                        ctState.selectedIndex = 3;
                    }
                    else
                    {
                        ctState.selectedIndex = 0;
                    }


                    // Places the box along a 900-pixel track in proportion to its Step, capped at
                    // the end. Example: Step 30 of 120 total gives x = 225.
                    float len = 900 * rewards[i].Step / totalProgress;
                    len = Mathf.Min(900, len);
                    _boxs[i].SetXY(len, -70);
                    _boxs[i].data = i;
                    _boxs[i].onClick.Set((context) =>
                    {
                        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.ACRewardView, 0, false, _curChapterId);
                    });

                    if (_boxs[i].visible)
                    {
                        int boxIndex = (int)_boxs[i].data;
                        var time = Singleton<SeasonModel>.Instance.GetStateCountTime(rewards[boxIndex].TimeLimit);
                        // Only the first visible box that has time left, is unfinished and is
                        // allowed by the stage gets a countdown in each pass. Any older timer for
                        // that index is stopped first, and every other box has its title cleared
                        // and its timer stopped.
                        if (time > 0 && !hasTimmer && stauts == ACRewardState.UnFinish && couldShowCount)
                        {
                            if (_boxTimers.ContainsKey(boxIndex))
                            {
                                StopBoxTimer(boxIndex);
                            }
                            // Each tick writes the remaining time into the box title; at the end
                            // the title is cleared and the timer removed from _boxTimers.
                            Timer timer = Singleton<TimeManager>.Instance.StartTimer(time, 1, (leftTime, isEnd) =>
                             {
                                 if (!isEnd)
                                 {
                                     _boxs[boxIndex].title = Singleton<TimeManager>.Instance.GetCountdownTime2((int)leftTime, true);
                                 }
                                 else
                                 {
                                     _boxs[boxIndex].title = "";
                                     StopBoxTimer(boxIndex);
                                 }
                             });
                            _boxTimers.Add(boxIndex, timer);
                            hasTimmer = true;
                        }
                        else
                        {
                            _boxs[boxIndex].title = "";
                            StopBoxTimer(boxIndex);
                        }
                    }
                }
            }
        }
    }

    private void RefreshModelShow(AreaConquerMeta meta)
    {
        int monsterId = int.Parse(meta.AimList);

        // Skips the work when the same monster is selected again. _curMonsterId is updated even
        // for undiscovered monsters, so a repeat click on one is skipped too.
        if (_curMonsterId != 0 && _curMonsterId == monsterId)
        {
            return;
        }

        _curMonsterId = monsterId;
        var monsterMeta = Singleton<DaoManager>.Instance.Query(DBName.MonsterDB, monsterId) as MonsterMeta;
        var props = new RepeatedField<PerProperty>();
        // An undiscovered monster shows the locked page and placeholder text and leaves the model
        // untouched.
        if (!Singleton<ACModel>.Instance.GetHasFindMonster(int.Parse(meta.AimList)))
        {
            _ctIsUnlock.selectedIndex = 1;
            _txtMonsterName.text = LanguageManager.Get("AC_Text28");
            _txtCondition.text = "???";
            return;
        }

        _ctIsUnlock.selectedIndex = 0;

        // The first display after OnShow builds a property set with a new id and shows the model.
        // Later displays only swap the appearance and monster index through ChangeModel.
        if (_isFirstShowModel)
        {
            PlayerPropertyData playerPropertyData = new PlayerPropertyData(props, MonoSingleton<CharManager>.Instance.GetNewId());
            playerPropertyData.SetIntValue(PropCode.Attr_Appr, monsterMeta.Appr, true);
            playerPropertyData.SetIntValue(PropCode.Attr_MonsterIdx, monsterMeta.MonsterIdx, true);
            _comModel.ShowModel(ObjType.Monster, playerPropertyData);
            _isFirstShowModel = false;
        }
        else
        {
            props.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Appr, IntValue = monsterMeta.Appr });
            props.Add(new PerProperty { ProperCode = (int)PropCode.Attr_MonsterIdx, IntValue = monsterMeta.MonsterIdx });
            _comModel.ChangeModel(props);
        }

        // Both hurt task types show Step in their condition text; all other task types use one
        // fixed text.
        if (meta.TaskType == "HurtMonster" || meta.TaskType == "TotalHurtMonster")
        {
            _txtCondition.text = LanguageManager.GetFormat("AC_Text18", meta.Step);
        }
        else
        {
            _txtCondition.text = LanguageManager.Get("AC_Text19");
        }

        // A NotfoundMap of 0 hides the map name. Otherwise the linked interface's TargetParam is
        // split on '|' and its first field is used as the map id. An empty map id leaves the
        // previous map name in place.
        if (meta.NotfoundMap == 0)
        {
            _txtMapName.text = "???";
        }
        else
        {
            var link = Singleton<DaoManager>.Instance.Query(DBName.FunctionInterfaceLinkDB, meta.NotfoundMap) as FunctionInterfaceLinkMeta;
            string mapId = link.TargetParam.Split('|')[0];
            if (!string.IsNullOrEmpty(mapId))
            {
                MapMeta mapMeta = Singleton<DaoManager>.Instance.Query(DBName.MapDB, mapId) as MapMeta;
                _txtMapName.text = mapMeta.MapName;
            }
        }

        // The first line shows the level and the localized MonsterType_N label, where N is the
        // type's int value; the second line shows the monster name.
        _txtMonsterName.text = $"LV.{monsterMeta.Level} {LanguageManager.Get($"MonsterType_{(int)monsterMeta.MonsterType}")}\n{monsterMeta.MonsterName}";
    }

    private void RefreshDropShow(AreaConquerMeta meta)
    {
        _dropItems.Clear();

        if (string.IsNullOrEmpty(meta.MonsterDropShow))
        {
            _dropList.numItems = 0;
        }
        else
        {
            // MonsterDropShow is split with the ',' and ':' separators into item ids and counts,
            // which OnDropItemRender then reads.
            _dropItems = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(meta.MonsterDropShow, ",", ":");
            _dropList.numItems = _dropItems.Count;
        }
    }

    private void RefreshProgress()
    {
        // The chapter's current and total progress drive the bar, the percent text and the
        // "cur/total" label.
        var (cur, total) = Singleton<ACModel>.Instance.GetChapterProgress(_curChapterId);
        _uiMid.progress.max = total;
        _uiMid.progress.min = 0;
        _uiMid.progress.value = cur;
        _uiMid.txtProgres.text = Singleton<ACModel>.Instance.GetChapterProgressPercent(_curChapterId);
        _uiMid.txtProgTitle.text = $"{cur}/{total}";
    }

    private void ReFreshRed()
    {
        var hasRed = false;
        // The chapter selector shows a red dot if any chapter of the current season has one, the
        // season selector if any unlocked season has one, and the preview button if the current
        // chapter has a reward red dot.
        for (int i = 0; i < _chapters.Count; i++)
        {
            hasRed = Singleton<ACModel>.Instance.GetIsChapterHasRed(_curSeasonId, _chapters[i].ChapterId);
            if (hasRed)
            {
                break;
            }
        }

        var hasRedSeason = false;
        for (int i = 0; i < _seasons.Count; i++)
        {
            hasRedSeason = Singleton<ACModel>.Instance.GetIsSeasonHasRed(_seasons[i].SeasonId);
            if (hasRedSeason)
            {
                break;
            }
        }

        var hasRewardRed = Singleton<ACModel>.Instance.GetIsChapterHasRewardRed(_curSeasonId, _curChapterId);
        _uiMid.comSelectSeason.GetChild("imgRed").visible = hasRedSeason;
        _uiMid.comSelectChapter.GetChild("imgRed").visible = hasRed;
        _uiMid.btnPreview.GetChild("imgRed").visible = hasRewardRed;
    }

    /// <summary>
    /// 请求使用物品
    /// </summary>
    /// <param name="id"></param>
    private void SendItemUse(int id)
    {
        // Looks the item up in the bag by item id and uses one unit by its object id; if none is
        // held, nothing is sent.
        var itemData = Singleton<ItemModel>.Instance.GetItemDataByItemId(id);
        if (itemData == null)
        {
            return;
        }
        Singleton<ItemModel>.Instance.UseItem(itemData.ObjId, 1);
    }

    public override void OnHide()
    {
        // Saves the selected indices so that the next InitDefaultSelect reopens on the same season
        // and chapter.
        _acMetas.Clear();
        StopMonsterTimer();
        StopAllBoxTimer();
        Singleton<ACModel>.Instance.SetCurChaper(_selectChapterIdx);
        Singleton<ACModel>.Instance.SetCurSelectSeason(_selectSeasonIdx);
    }
    #endregion

    #region 定时器相关回调
    private void OnRefreshTimer(float leftTime, bool isEnd)
    {
        foreach (var pair in _monsterTimers)
        {
            // The leftTime parameter is overwritten with deadline minus the current server second.
            // For example, deadline 1000 at server time 940 shows 60 seconds; at 0 or below the
            // field switches to the ready text and is removed.
            leftTime = pair.Value - Singleton<TimeManager>.Instance.ServerTimeSecInt;
            if (leftTime <= 0)
            {
                pair.Key.text = LanguageManager.Get("AC_Text9");
                _monsterTimers.TryRemove(pair.Key, out _);
            }
            else
            {
                pair.Key.text = LanguageManager.GetFormat("AC_Text10", Singleton<TimeManager>.Instance.ConvertSecToTimeStr((int)leftTime));
            }
        }
    }

    private void StopMonsterTimer()
    {
        // Nulling the reference lets the next monster render start a fresh timer.
        if (_refreshTimer != null)
        {
            _refreshTimer.Stop();
            _refreshTimer = null;
        }
    }

    private void StopBoxTimer(int idx)
    {
        if (_boxTimers.TryGetValue(idx, out var timer))
        {
            timer.Stop();
            _boxTimers.Remove(idx);
        }
    }

    private void StopAllBoxTimer()
    {
        // Stops every box countdown and empties the map, so no callback touches the buttons while
        // the panel is hidden.
        foreach (var timer in _boxTimers.Values)
        {
            timer.Stop();
        }
        _boxTimers.Clear();
    }

    #endregion

    #region 模型展示
    public override void OnEnable()
    {
        // Forwards touch begin, move and end on the touch area to the model component; OnDisable
        // detaches the same handlers and clears the model.
        _modelTouch.onTouchBegin.Add(OnTouchModelBegin);
        _modelTouch.onTouchMove.Add(OnTouchModelMove);
        _modelTouch.onTouchEnd.Add(OnTouchModelEnd);
    }

    public override void OnDisable()
    {
        _modelTouch.onTouchBegin.Remove(OnTouchModelBegin);
        _modelTouch.onTouchMove.Remove(OnTouchModelMove);
        _modelTouch.onTouchEnd.Remove(OnTouchModelEnd);
        _comModel.ClearModel();
    }

    private void OnTouchModelBegin(EventContext eventContext)
    {
        _comModel.OnTouchBeginCall(eventContext);
    }
    /// 处理方向
    private void OnTouchModelMove(EventContext eventContext)
    {
        _comModel.OnTouchMoveCall(eventContext);
    }

    private void OnTouchModelEnd(EventContext eventContext)
    {
        _comModel.OnTouchEndCall(eventContext);
    }

    #endregion

    #region 事件回调
    public override void OnAddUIListener()
    {
        // UpDateAcInfo redraws the whole panel, while AcMonsterRefresh redraws only the monster
        // list and its countdowns.
        AddListener(UIEventType.UpDateAcInfo, RefreshUI);
        AddListener(UIEventType.AcMonsterRefresh, RefreshMonsters);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.UpDateAcInfo, RefreshUI);
        RemoveListener(UIEventType.AcMonsterRefresh, RefreshMonsters);
    }

    public GComponent UserGuideGetItemById(int itemId)
    {
        // If no usable cell for a guided item has been recorded, re-runs the item-driven selection
        // and refresh so the render can record one. The result can still be null when no cell of
        // that item is usable.
        if (_useGrid == null)
        {
            _useItemId = itemId;
            InitDefaultSelect();
            RefreshUI();
        }

        return _useGrid;
    }
    #endregion
}
