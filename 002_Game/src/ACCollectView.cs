/*
 * Shows the collection targets of one area-conquer chapter, built from the chapter's
 * AreaConquerMeta rows whose Group matches the collect type in the show parameter. Page 0 lists
 * items with progress per row, and selecting one fills a detail area with its description and
 * get-way links. Other pages show a treasure box's rewards and the NPC location that leads to it.
 * Get-way clicks either jump to another view or start pathfinding to an NPC and close this panel
 * and ACView. OnShow must rebuild _curMetas before any list is refreshed, because every renderer
 * indexes the shared fields it fills.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
public class ACCollectView : UIPanelBase
{
    private MidACCollectView _uiMid;
    private CommmonBgCom2 _viewBg;
    private ACCollectShowParam _param;
    /// <summary>
    /// Rows of the current chapter whose Group equals the collect type, in QueryByChapter order;
    /// rebuilt on each OnShow, and a row's index here is also its index in itemList.
    /// </summary>
    private List<AreaConquerMeta> _curMetas = new List<AreaConquerMeta>();
    /// <summary>
    /// Feeds getWayList: jump link strings for an item's detail, or a single NPC code for the box
    /// detail.
    /// </summary>
    private string[] _getwayList;
    private List<ItemInfo> _boxRewards;
    private int _collectedMap;
    /// <summary>
    /// Item shown in the detail area, set by RefreshItemDetail; its ItemIdx is passed along when a
    /// get-way link is followed.
    /// </summary>
    private ItemMeta _curItemMeta;

    public override void OnInitUIMid()
    {
        _uiMid = new MidACCollectView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        // The renderers read _curMetas, _boxRewards and _getwayList, so rows only render correctly
        // once OnShow or a detail refresh has filled them.
        _uiMid.itemList.itemRenderer = OnCollectItemRender;
        _uiMid.itemList.onClickItem.Set(OnClickItem);

        _uiMid.treasureList.itemRenderer = OnCollectTreasureRender;

        _uiMid.getWayList.itemRenderer = OnGetwayItemRender;
        _uiMid.getWayList.onClickItem.Set(OnClickGetWayItem);

        _viewBg = _uiMid.viewBg as CommmonBgCom2;
        _viewBg.Init(this, "");

        _uiMid.btnGo.onClick.Set(OnClickGo);
    }

    private void OnClickGo()
    {
        if (_curMetas[0] == null)
        {
            return;
        }
        // ctState page 1 is set by RefreshTreasureDetail while treasure maps are still missing;
        // the button then re-shows page 0 with the collect type switched, which changes the shared
        // _param.
        if (_uiMid.ctState.selectedIndex == 1)
        {
            _param.collectType = ACTargetType.CollectTreasureMap;
            OnShow(0, _param);
        }
        else
        {
            //不是当前期的地图，提示会去旧赛季领取
            if (_curMetas[0].Season < Singleton<SeasonModel>.Instance.GetCurSeason())
            {
                // GoToBox is passed as the dialog's callback instead of being called directly.
                Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"),
                    LanguageManager.Get("AC_Text33"), GoToBox);
            }
            else
            {
                GoToBox();
            }
        }
    }

    private void GoToBox()
    {
        NpcListMeta boxSeeker =
            Singleton<DaoManager>.Instance.Query(DBName.NpcListDB, _curMetas[0].NpcCode) as NpcListMeta;
        // NPC coordinates are stored scaled by 10000, so Xpot 1234500 becomes 123.45; Hpot goes to
        // the vector's Y and Ypot to its Z.
        Vector3 position = new Vector3(boxSeeker.Xpot * 1e-4f, boxSeeker.Hpot * 1e-4f, boxSeeker.Ypot * 1e-4f);
        Singleton<AIFindPathModel>.Instance.StartFindPath(boxSeeker.Map, position);
        // Both this panel and ACView are closed so the player is not behind open UI while
        // pathfinding runs.
        Hide();
        MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.ACView);
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        _param = (ACCollectShowParam)obj;
        // Page 0 shows the item list; any other index shows the treasure box.
        _uiMid.ctCollectType.selectedIndex = pageIdx;
        // Must run first: the refresh calls below and RefreshUI all read _curMetas.
        RefreshMetas();
        if (pageIdx == 0)
        {
            RefreshCollectItemShow();
        }
        else
        {
            RefreshCollectTreasureShow();
            RefreshTreasureDetail();
        }

        RefreshUI();
    }

    private void RefreshUI()
    {
        AreaConquerChapterMeta chaptrMeta =
            Singleton<DaoManager>.Instance.Query(DBName.AreaConquerChapterDB, _param.chapter) as
                AreaConquerChapterMeta;
        // The box type shows two separate counters, one for treasure maps and one for keys,
        // instead of a single finished-task count.
        if (_param.collectType == ACTargetType.CollectBox)
        {
            _uiMid.txtTitle.text = LanguageManager.GetFormat("AC_Text8", chaptrMeta.ChapterNane);
            var (collectedMap, totalNeedMap) =
                Singleton<ACModel>.Instance.GetCollectedAndTotalNeed(_param.chapter,
                    ACTargetType.CollectTreasureMap);
            var (collectedKey, totalNeedKey) =
                Singleton<ACModel>.Instance.GetCollectedAndTotalNeed(_param.chapter, ACTargetType.CollectKey);
            _uiMid.txtCount1.text = string.Format("{0}/{1}", collectedMap, totalNeedMap);
            _uiMid.txtCount2.text = string.Format("{0}/{1}", collectedKey, totalNeedKey);
        }
        else
        {
            // Other types show finished tasks over the number of rows of that type, e.g. 3 of 8
            // item rows done gives counts 3 and 8 in the title.
            int collectedCount = Singleton<ACModel>.Instance.GetFinishedTaskCount(_param.chapter, _param.collectType);
            if (_param.collectType == ACTargetType.CollectItem)
            {
                _uiMid.txtTitle.text = LanguageManager.GetFormat("AC_Text5", chaptrMeta.ChapterNane,
                    collectedCount, _curMetas.Count);
            }
            else if (_param.collectType == ACTargetType.CollectKey)
            {
                _uiMid.txtTitle.text = LanguageManager.GetFormat("AC_Text7", chaptrMeta.ChapterNane,
                    collectedCount, _curMetas.Count);
            }
            else if (_param.collectType == ACTargetType.CollectTreasureMap)
            {
                _uiMid.txtTitle.text = LanguageManager.GetFormat("AC_Text6", chaptrMeta.ChapterNane,
                    collectedCount, _curMetas.Count);
            }
        }
    }

    private void RefreshMetas()
    {
        List<AreaConquerMeta> allMetas = (Singleton<DaoManager>.Instance.GetDao(DBName.AreaConquerDB)
                as AreaConquerDao)
            .QueryByChapter(_param.chapter);
        _curMetas.Clear();
        foreach (AreaConquerMeta meta in allMetas)
        {
            // Group holds the collect type as an int; rows of other groups are skipped.
            if (meta.Group == (int)_param.collectType)
            {
                _curMetas.Add(meta);
            }
        }
    }

    private void RefreshCollectItemShow()
    {
        //收集道具
        _uiMid.itemList.numItems = _curMetas.Count;
        // Defaults to the first row; when an item id was requested, the row whose AimList parses
        // to that id is chosen instead.
        int selectedIndex = 0;
        if (_param.itemId > 0)
        {
            for (int i = 0; i < _curMetas.Count; i++)
            {
                // AimList holds a single item id as text here; int.Parse throws if it is anything
                // else.
                int curItemId = int.Parse(_curMetas[i].AimList);
                if (curItemId == _param.itemId)
                {
                    selectedIndex = i;
                    break;
                }
            }
        }

        _uiMid.itemList.selectedIndex = selectedIndex;
        // Invoking the child's click handlers makes the list run OnClickItem, which fills the
        // detail area; assigning selectedIndex alone only moves the highlight.
        _uiMid.itemList.GetChildAt(selectedIndex).onClick.Call();
    }

    private void RefreshCollectTreasureShow()
    {
        //收集宝箱
        _boxRewards = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(_curMetas[0].BasisReward,
            ",", ":");
        var (collectedMap, totalNeedMap) =
            Singleton<ACModel>.Instance.GetCollectedAndTotalNeed(_curMetas[0].Chapter,
                ACTargetType.CollectTreasureMap);
        _collectedMap = collectedMap;
        // Setting numItems renders one cell per reward through OnCollectTreasureRender.
        _uiMid.treasureList.numItems = _boxRewards.Count;
        _uiMid.treasureList.selectedIndex = 0;
    }

    private void OnCollectTreasureRender(int index, GObject item)
    {
        CommonItemCom com = item.asCom as CommonItemCom;
        ItemInfo info = _boxRewards[index];
        if (info != null)
        {
            com.SetData(info.itemId, info.itemCount, info.itemBind);
            com.AddClickShowTip();
        }
    }

    private void OnGetwayItemRender(int index, GObject item)
    {
        GButton com = item as GButton;
        string linkStr = _getwayList[index];
        // Non-box entries are link strings titled by their link meta's TargetName, and the title
        // is left as it was when no meta is found.
        if (_param.collectType != ACTargetType.CollectBox)
        {
            com.data = linkStr;
            FunctionInterfaceLinkMeta linkMeta = Singleton<ItemModel>.Instance.GetJumpInterfaceLinkMeta(linkStr);
            if (linkMeta != null)
            {
                com.title = linkMeta.TargetName;
            }
        }
        else
        {
            // Box entries are NPC codes, titled with map name and truncated coordinates, e.g. Xpot
            // 1234500 and Ypot 987600 give (123,98).
            com.data = linkStr;
            NpcListMeta boxSeeker = Singleton<DaoManager>.Instance.Query(DBName.NpcListDB, linkStr) as NpcListMeta;
            MapMeta mapMeta = Singleton<DaoManager>.Instance.Query(DBName.MapDB, boxSeeker.Map) as MapMeta;
            com.title = string.Format("{0}({1},{2})", mapMeta.MapName, (int)(boxSeeker.Xpot * 1e-4f),
                (int)(boxSeeker.Ypot * 1e-4f));
        }
    }

    private void OnCollectItemRender(int index, GObject item)
    {
        GButton button = item as GButton;
        GComponent com = button.GetChild("itemCell").asCom;
        GTextField txtCellName = button.GetChild("txtItemName").asTextField;
        GTextField txtCount = button.GetChild("txtCount").asTextField;
        Controller ctComplete = button.GetController("ctHasCollected");
        // Read back by OnClickItem to find the row in _curMetas.
        button.data = index;
        AreaConquerMeta data = _curMetas[index];
        int count = Singleton<ACModel>.Instance.GetProgress(data.TargetId);
        // A row counts as collected once progress reaches Step; controller page 1 marks it
        // collected.
        bool isCompleted = count >= data.Step;
        txtCount.text = string.Format("{0}/{1}", count, data.Step);
        txtCellName.text = Singleton<ToolManager>.Instance.GetItemNameById(int.Parse(data.AimList));
        ctComplete.selectedIndex = isCompleted ? 1 : 0;
        (com as CommonItemCom).SetData(int.Parse(data.AimList));
        (com as CommonItemCom).HideCount();
    }

    private void OnClickItem(EventContext context)
    {
        // For onClickItem, context.data is the clicked child, whose data was set to the row index
        // in OnCollectItemRender.
        int index = (int)(context.data as GButton).data;
        RefreshItemDetail(index);
    }

    private void OnClickGetWayItem(EventContext context)
    {
        GButton item = context.data as GButton;
        if (_param.collectType != ACTargetType.CollectBox)
        {
            string linkStr = item.data.ToString();
            // The panel closes only when JumpToView returns true.
            if (Singleton<ItemModel>.Instance.JumpToView(linkStr, _curItemMeta.ItemIdx))
            {
                Hide();
            }
        }
        else
        {
            // Same steps as GoToBox, but using the NPC code stored on the clicked entry.
            string linkStr = (string)item.data;
            NpcListMeta boxSeeker = Singleton<DaoManager>.Instance.Query(DBName.NpcListDB, linkStr) as NpcListMeta;
            Vector3 position =
                new Vector3(boxSeeker.Xpot * 1e-4f, boxSeeker.Hpot * 1e-4f, boxSeeker.Ypot * 1e-4f);
            Singleton<AIFindPathModel>.Instance.StartFindPath(boxSeeker.Map, position);
            Hide();
            MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.ACView);
        }
    }

    private void RefreshTreasureDetail()
    {
        AreaConquerMeta boxMeta = _curMetas[0];
        if (boxMeta == null)
        {
            return;
        }

        _uiMid.titleName.title = LanguageManager.Get("AC_Text30");
        _uiMid.txtDes.text = LanguageManager.Get("AC_Text31");
        _uiMid.titleGetWay.text = LanguageManager.Get("AC_Text13");
        // The box detail has exactly one get-way entry: the box NPC's code.
        _getwayList = new[] { boxMeta.NpcCode };
        _uiMid.getWayList.numItems = 1;
        var targetState = Singleton<ACModel>.Instance.GetTargetState(boxMeta.TargetId);
        var (collectedMap, totalNeedMap) = Singleton<ACModel>.Instance.GetCollectedAndTotalNeed(_param.chapter,
            ACTargetType.CollectTreasureMap);
        // Missing maps are checked before the claim state, so page 1 (go collect maps) wins over
        // page 2 (already claimed); page 0 means the box can be sought.
        if (collectedMap < totalNeedMap)
        {
            _uiMid.ctState.selectedIndex = 1;
        }
        else if (targetState == ACRewardState.HasGet)
        {
            _uiMid.ctState.selectedIndex = 2;
        }
        else
        {
            _uiMid.ctState.selectedIndex = 0;
        }
    }

    private void RefreshItemDetail(int idx)
    {
        AreaConquerMeta data = _curMetas[idx];
        if (data == null)
        {
            return;
        }

        // The item id comes from AimList, as in the item list.
        ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, int.Parse(data.AimList)) as ItemMeta;
        _curItemMeta = itemMeta;
        _uiMid.titleName.title = itemMeta.Name;
        _uiMid.txtDes.text = itemMeta.Description;
        // Item details always use state page 0.
        _uiMid.ctState.selectedIndex = 0;
        _uiMid.titleGetWay.text = LanguageManager.Get("AC_Text14");
        _getwayList = Singleton<ItemModel>.Instance.GetJumpStrList(itemMeta).ToArray();
        // With no jump links the get-way list is emptied.
        if (_getwayList.Length == 0)
        {
            _uiMid.getWayList.numItems = 0;
            return;
        }

        _uiMid.getWayList.numItems = _getwayList.Length;
    }
}
