/*
 * Shows the guild's members in a virtual list, lets the viewer re-sort it with five column
 * buttons, and opens a popup to change a member's duty. OnShow reads the viewer's own record.
 * SetEventListItemCountAndRefresh then runs ResetData, which sets the edit permission and has
 * RefreshListSort copy and sort the model's members into _playerDataList. Only after that does it
 * set numItems, so the renderer can index that list. The sort buttons share _nowSortMod and pick a
 * comparer from _sortFunc by its integer value. EditDutyPopView receives a (target, playerId)
 * tuple, enables only the duties the viewer may assign, and on closing confirms and sends the
 * change.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using FairyGUI;
using LitJson;

// 任职界面
public class ChangeJobPage : UIViewBase
{
    /// <summary>
    /// Virtual list whose rows are built on demand from _playerDataList by index, so that list must
    /// hold at least numItems entries.
    /// </summary>
    private GList _playerList;              // 成员列表
    /// <summary>
    /// Set true by ResetData when the viewer's authority passes check 15; handed to every row and
    /// checked again in OnEditJobBtnClick.
    /// </summary>
    private bool _isCanEditJob;             // 是否拥有更改职位权限
    /// <summary>
    /// Viewer's own member record, refetched on every OnShow; its "duty" property, or 0 when
    /// absent, feeds the permission check.
    /// </summary>
    private GuildMemberData _playerGuildInfo; // 玩家公会信息
    /// <summary>
    /// Sorted copies of the model's members; rows read it by index, and OnEditJobBtnClick takes the
    /// target PlayerId from it by the same index.
    /// </summary>
    private List<GuildMemberData> _playerDataList;  // 成员列表数据

    /// <summary>
    /// Created anew on each permitted edit request and disposed by the popup itself when it leaves
    /// the stage.
    /// </summary>
    private GComponent _editDutyPopViewObj; // 编辑头衔界面层级
    private EditDutyPopView _editDutyPopView; // 编辑头衔界面类
    
    // 排序按钮
    private GButton _btnSort1; // 战力按钮
    private GButton _btnSort2; // 周贡献按钮
    private GButton _btnSort3; // 历史贡献按钮
    private GButton _btnSort4; // 职位按钮
    private GButton _btnSort5; // 军职按钮

    //按钮状态控制器
    private Controller _btnSortController1; // 战力按钮控制器
    private Controller _btnSortController2; // 周贡献按钮控制器
    private Controller _btnSortController3; // 历史贡献按钮控制器
    private Controller _btnSortController4; // 职位按钮控制器
    private Controller _btnSortController5; // 军职按钮控制器
    /// <summary>
    /// The same five controllers in button order, so SetBtnsController can reset them together. The
    /// click handlers use index 0 for unsorted, 1 for ascending and 2 for descending.
    /// </summary>
    private List<Controller> _btnSortList; // 按钮状态控制器列表
    
    /// <summary>
    /// Comparers looked up by the integer value of NowSortModType in RefreshListSort: slot 0 is the
    /// default order, followed by pairs reading combat, weeklyctb, wfund, seasonscore, duty and
    /// seasonpvpscore. Reordering this list or the enum changes which comparer a mode uses.
    /// </summary>
    private List<Func<GuildMemberData, GuildMemberData, int>> _sortFunc;
    
    // 当前选中排序方式
    private NowSortModType _nowSortMod;
    
    // 滚动效果文本控件
    private CommonScrollingTextCom _title1;
    private CommonScrollingTextCom _title2;
    private CommonScrollingTextCom _title3;
    private CommonScrollingTextCom _title4;
    private CommonScrollingTextCom _title5;

    // 初始
    public override void OnCreate(object obj = null)
    {
        this._playerList = this.view.GetChild("PlayerList").asList;
        this._isCanEditJob = false;
        // SetVirtual makes the list recycle row objects, so OnListRenderer runs for each visible
        // index and must rebuild the row each time.
        this._playerList.SetVirtual();
        this._playerList.onClickItem.Set(this.OnPlayerListItemClick);
        this._playerList.itemRenderer = this.OnListRenderer;
        this._playerDataList = new List<GuildMemberData>();
        
        _btnSort1 = view.GetChild("btnSort1").asButton;
        _btnSort2 = view.GetChild("btnSort2").asButton;
        _btnSort3 = view.GetChild("btnSort3").asButton;
        _btnSort4 = view.GetChild("btnSort4").asButton;
        _btnSort5 = view.GetChild("btnSort5").asButton;
        // Each column has its own handler, but all of them read and write the single shared
        // _nowSortMod.
        _btnSort1.onClick.Set(OnSortBtn1Click);
        _btnSort2.onClick.Set(OnSortBtn2Click);
        _btnSort3.onClick.Set(OnSortBtn3Click);
        _btnSort4.onClick.Set(OnSortBtn4Click);
        _btnSort5.onClick.Set(OnSortBtn5Click);

        // Title texts are scrolling text components, filled with localized strings by InitTitle on
        // every show.
        _title1 = _btnSort1.GetChild("title").asCom as CommonScrollingTextCom;
        _title2 = _btnSort2.GetChild("title").asCom as CommonScrollingTextCom;
        _title3 = _btnSort3.GetChild("title").asCom as CommonScrollingTextCom;
        _title4 = _btnSort4.GetChild("title").asCom as CommonScrollingTextCom;
        _title5 = _btnSort5.GetChild("title").asCom as CommonScrollingTextCom;
        
        _btnSortController1 = _btnSort1.GetController("sortType");
        _btnSortController2 = _btnSort2.GetController("sortType");
        _btnSortController3 = _btnSort3.GetController("sortType");
        _btnSortController4 = _btnSort4.GetController("sortType");
        _btnSortController5 = _btnSort5.GetController("sortType");
        _btnSortList = new List<Controller>
        {
            _btnSortController1,
            _btnSortController2,
            _btnSortController3,
            _btnSortController4,
            _btnSortController5
        };

        // Every comparer returns -1 when either side is null. The column comparers read an int
        // from the member's Property JSON and treat a missing key as 0.
        _sortFunc = new List<Func<GuildMemberData, GuildMemberData, int>>
        {
            (a, b) => // 默认排序
            {
                if (a == null || b == null)
                {
                    return -1;
                }
        
                // 离线状态玩家固定在后
                if (a.Offt <= 0 && b.Offt > 0)
                {
                    return -1;
                }
                if (a.Offt > 0 && b.Offt <= 0)
                {
                    return 1;
                }
        
                // With equal Offt the order is lower Duty first, then higher Combat, then higher
                // SeasonScore. For example, equal duty with combat 900 against 500 puts 900 first.
                // Otherwise the larger Offt goes first, such as 300 before 100.
                if (a.Offt == b.Offt)
                {
                    if (a.Duty != b.Duty)
                    {
                        // 职位不同以职位排序
                        return a.Duty.CompareTo(b.Duty);
                    }

                    if (a.Combat != b.Combat)
                    {
                        return b.Combat.CompareTo(a.Combat);
                    }
            
                    // 战力相同以赛季积分排序
                    return b.SeasonScore.CompareTo(a.SeasonScore);
                }
                        
                // 离线在线状态以离线状态排序
                return b.Offt.CompareTo(a.Offt);
            },
            (a, b) => // 战力降序
            {
                if (a == null || b == null)
                {
                    return -1;
                }
                // A missing "combat" counts as 0, and the JsonData value is cast to int, so the
                // property must hold an integer.
                int aCombatPoint = a.Property.ContainsKey("combat") ? (int)a.Property["combat"] : 0;
                int bCombatPoint = b.Property.ContainsKey("combat") ? (int)b.Property["combat"] : 0;
                // Results come from direct comparison rather than subtraction, so large values
                // cannot overflow the result.
                if (aCombatPoint == bCombatPoint)
                {
                    return 0;
                }
                if (aCombatPoint < bCombatPoint)
                {
                    return -1;
                }
                return 1;
            },
            (a, b) => // 战力升序
            {
                if (a == null || b == null)
                {
                    return -1;
                }
                // Same key as the previous comparer with the -1 and 1 results swapped, so the two
                // orders mirror each other.
                int aCombatPoint = a.Property.ContainsKey("combat") ? (int)a.Property["combat"] : 0;
                int bCombatPoint = b.Property.ContainsKey("combat") ? (int)b.Property["combat"] : 0;
                if (aCombatPoint == bCombatPoint)
                {
                    return 0;
                }
                if (aCombatPoint < bCombatPoint)
                {
                    return 1;
                }
                return -1;
            },
            (a, b) => // 周贡献降序
            {
                if (a == null || b == null)
                {
                    return -1;
                }
                // Reads "weeklyctb", defaulting to 0 when the key is absent.
                int aWeekConvi = a.Property.ContainsKey("weeklyctb") ? (int)a.Property["weeklyctb"] : 0;
                int bWeekConvi = b.Property.ContainsKey("weeklyctb") ? (int)b.Property["weeklyctb"] : 0;
                if (aWeekConvi == bWeekConvi)
                {
                    return 0;
                }
                if (aWeekConvi < bWeekConvi)
                {
                    return -1;
                }
                return 1;
            },
            (a, b) => // 周贡献升序
            {
                if (a == null || b == null)
                {
                    return -1;
                }
                // Mirror of the previous comparer on the same "weeklyctb" key.
                int aWeekConvi = a.Property.ContainsKey("weeklyctb") ? (int)a.Property["weeklyctb"] : 0;
                int bWeekConvi = b.Property.ContainsKey("weeklyctb") ? (int)b.Property["weeklyctb"] : 0;
                if (aWeekConvi == bWeekConvi)
                {
                    return 0;
                }
                if (aWeekConvi < bWeekConvi)
                {
                    return 1;
                }
                return -1;
            },
            (a, b) => // 历史贡献降序
            {
                if (a == null || b == null)
                {
                    return -1;
                }
                // Reads "wfund" for the history column, defaulting to 0.
                int aHistoryConvi = a.Property.ContainsKey("wfund") ? (int)a.Property["wfund"] : 0;
                int bHistoryConvi = b.Property.ContainsKey("wfund") ? (int)b.Property["wfund"] : 0;
                if (aHistoryConvi == bHistoryConvi)
                {
                    return 0;
                }
                if (aHistoryConvi < bHistoryConvi)
                {
                    return -1;
                }
                return 1;
            },
            (a, b) => // 历史贡献升序
            {
                if (a == null || b == null)
                {
                    return -1;
                }
                // Mirror of the previous comparer on "wfund".
                int aHistoryConvi = a.Property.ContainsKey("wfund") ? (int)a.Property["wfund"] : 0;
                int bHistoryConvi = b.Property.ContainsKey("wfund") ? (int)b.Property["wfund"] : 0;
                if (aHistoryConvi == bHistoryConvi)
                {
                    return 0;
                }
                if (aHistoryConvi < bHistoryConvi)
                {
                    return 1;
                }
                return -1;
            },
            (a, b) => // 赛季竞技点降序
            {
                if (a == null || b == null)
                {
                    return -1;
                }
                // Reads "seasonscore", defaulting to 0.
                int aSeasonScore = a.Property.ContainsKey("seasonscore") ? (int)a.Property["seasonscore"] : 0;
                int bSeasonScore = b.Property.ContainsKey("seasonscore") ? (int)b.Property["seasonscore"] : 0;
                if (aSeasonScore == bSeasonScore)
                {
                    return 0;
                }
                if (aSeasonScore < bSeasonScore)
                {
                    return -1;
                }
                return 1;
            },
            (a, b) => // 赛季竞技点升序
            {
                if (a == null || b == null)
                {
                    return -1;
                }
                // Mirror of the previous comparer on "seasonscore".
                int aSeasonScore = a.Property.ContainsKey("seasonscore") ? (int)a.Property["seasonscore"] : 0;
                int bSeasonScore = b.Property.ContainsKey("seasonscore") ? (int)b.Property["seasonscore"] : 0;
                if (aSeasonScore == bSeasonScore)
                {
                    return 0;
                }
                if (aSeasonScore < bSeasonScore)
                {
                    return 1;
                }
                return -1;
            },
            (a, b) => // 职位降序
            {
                if (a == null || b == null)
                {
                    return -1;
                }
                // Reads "duty". It returns 1 when a's duty is smaller, so List.Sort puts higher
                // duty values first.
                int aDuty = a.Property.ContainsKey("duty") ? (int)a.Property["duty"] : 0;
                int bDuty = b.Property.ContainsKey("duty") ? (int)b.Property["duty"] : 0;
                if (aDuty == bDuty)
                {
                    return 0;
                }
                if (aDuty < bDuty)
                {
                    return 1;
                }
                return -1;
            },
            (a, b) => // 职位升序
            {
                if (a == null || b == null)
                {
                    return -1;
                }
                // Mirror of the previous comparer: lower duty values come first.
                int aDuty = a.Property.ContainsKey("duty") ? (int)a.Property["duty"] : 0;
                int bDuty = b.Property.ContainsKey("duty") ? (int)b.Property["duty"] : 0;
                if (aDuty == bDuty)
                {
                    return 0;
                }
                if (aDuty < bDuty)
                {
                    return -1;
                }
                return 1;
            },
            (a, b) => // 军职降序
            {
                if (a == null || b == null)
                {
                    return -1;
                }
                // Reads "seasonpvpscore" for the military column, defaulting to 0.
                int aMilitarycombat = a.Property.ContainsKey("seasonpvpscore") ? (int)a.Property["seasonpvpscore"] : 0;
                int bMilitarycombat = b.Property.ContainsKey("seasonpvpscore") ? (int)b.Property["seasonpvpscore"] : 0;
                if (aMilitarycombat == bMilitarycombat)
                {
                    return 0;
                }
                if (aMilitarycombat < bMilitarycombat)
                {
                    return -1;
                }
                return 1;
            },
            (a, b) => // 军职升序
            {
                if (a == null || b == null)
                {
                    return -1;
                }
                // Mirror of the previous comparer on "seasonpvpscore".
                int aMilitarysocre = a.Property.ContainsKey("seasonpvpscore") ? (int)a.Property["seasonpvpscore"] : 0;
                int bMilitarysocre = b.Property.ContainsKey("seasonpvpscore") ? (int)b.Property["seasonpvpscore"] : 0;
                if (aMilitarysocre == bMilitarysocre)
                {
                    return 0;
                }
                if (aMilitarysocre < bMilitarysocre)
                {
                    return 1;
                }
                return -1;
            },
        };
    }

    #region 列表控制
    // 成员列表项点击
    private void OnPlayerListItemClick(EventContext context)
    {
        
    }
    
    // members 成员列表渲染
    private void OnListRenderer(int index, GObject item)
    {
        GComponent itemCom = item as GComponent;
        if (itemCom != null)
        {
            // A new MemberListItem wraps the recycled component on every render, so no row object
            // state carries over between scrolls. The row receives this page as its owner.
            MemberListItem memListItem = new MemberListItem();
            memListItem.Awake(itemCom, this);
            // The index is below numItems, which SetEventListItemCountAndRefresh assigns only
            // after RefreshListSort has filled this list.
            GuildMemberData guildMemberData = this._playerDataList[index];
            // Only the id and the copied Property go to the row, together with the current sort
            // mode and edit permission.
            GameData memData = new GameData();
            memData["id"] = guildMemberData.PlayerId;
            memData["Property"] = guildMemberData.Property;
            memListItem.SetData(index, memData, true, _nowSortMod, _isCanEditJob);
            memListItem.Show();
        }
    }
    #endregion

    #region 数据处理
    //重置界面数据
    public override void OnShow(int pageIdx, object obj = null)
    {
        // Refetched on every show so the permission check uses current data; the list is then
        // rebuilt and the localized titles reapplied.
        _playerGuildInfo = GuildModel.Instance.GetMyInfo();
        // null binds to the int? overload, so no row cap applies.
        SetEventListItemCountAndRefresh(null);

        InitTitle();
    }

    private void InitTitle()
    {
        _title1.SetData(LanguageManager.Get("Guild_Ui_Title_1"));
        _title2.SetData(LanguageManager.Get("Guild_Ui_Title_2"));
        _title3.SetData(LanguageManager.Get("Guild_Ui_Title_3"));
        _title4.SetData(LanguageManager.Get("Guild_Ui_Title_4"));
        _title5.SetData(LanguageManager.Get("Guild_Ui_Title_5"));
    }
    
    //重置界面数据
    private void ResetData()
    {
        // Authority level 0 is used when the viewer record is missing. A missing "duty" property
        // counts as duty 0 before it is mapped to an authority level.
        int dutyLevel = 0;
        if (_playerGuildInfo != null)
        {
            int position = _playerGuildInfo.Property.ContainsKey("duty") ? (int)_playerGuildInfo.Property["duty"] : 0;
            dutyLevel = GuildModel.Instance.GetAuthorityByDuty(position);
        }

        // Check index 15 is the same permission EditDutyPopView.OnShow requires before showing
        // itself.
        if (GuildModel.Instance.IsHaveAuthorityByIndex(dutyLevel, 15))
        {
            this._isCanEditJob = true;
        }
            
        // Re-sorts with the active mode so a data refresh keeps the user's chosen order.
        this.RefreshListSort(_nowSortMod);
    }
    // 刷新列表
    private void SetEventListItemCountAndRefresh(object obj = null)
    {
        // This overload has the shape registered in OnAddUIListener. The null argument binds to
        // the int? overload as the more specific conversion, so this call delegates instead of
        // recursing.
        SetEventListItemCountAndRefresh(null);
    }
    // 重设列表数量并刷新
    private void SetEventListItemCountAndRefresh(int? maxRows)
    {
        // ResetData must run first: it fills _playerDataList, and assigning numItems on the
        // virtual list triggers rendering that indexes it.
        this.ResetData();
        // The row count follows the model's member count, the same source RefreshListSort copied
        // from.
        List<GuildMemberData> mebDataList = GuildModel.Instance.GetMebs();
        if (maxRows != null)
        {
            // maxRows caps the row count without exceeding the member count. For example, 30 members
            // with maxRows 20 show 20 rows, and with maxRows 50 they show 30 rows.
            if (mebDataList != null) this._playerList.numItems = mebDataList.Count > maxRows ? (int)maxRows : mebDataList.Count;
            else this._playerList.numItems = 0;
        }
        else this._playerList.numItems = mebDataList?.Count ?? 0;
    }
    
    // 编辑头衔弹出界面
    public void OnEditJobBtnClick(int index, GComponent target, bool isSameDuty, bool isTemp)
    {
        // 任职目标为相同职务，弹出提示
        if (isSameDuty)
        {
            // The same-duty and temporary-member checks run before the index and permission
            // checks, so they show their tips even to viewers without permission.
            ToolManager.Instance.ShowTipLineByLanguageId("Guild_Tishi_9");
            return;
        }

        // 目标职务为临时成员，弹出提示
        if (isTemp)
        {
            ToolManager.Instance.ShowTipLineByLanguageId("Guild_Tishi_12");
            return;
        }

        // When the index is past the end of the sorted list, nothing happens and no tip is shown.
        if (this._playerDataList != null && index < this._playerDataList.Count)
        {
            // 有编辑职位权限打开任职界面
            if (this._isCanEditJob)
            {
                // A fresh popup object and view class are built for each request.
                this._editDutyPopViewObj = UIPackage.CreateObject("GuildMembersAndManaged", "EditDutyPopView").asCom;
                this._editDutyPopView = new EditDutyPopView();
                this._editDutyPopView.Awake(this._editDutyPopViewObj);
                // EditDutyPopView.OnShow pattern-matches this as a two-item ITuple and acts only
                // if the second item is a string.
                this._editDutyPopView.Show(0, (target, this._playerDataList[index].PlayerId));
            }
            else // 无权限提示
            {
                ToolManager.Instance.ShowTipLineByLanguageId("Guild_Tishi_8");
            }
        }
    }
    #endregion

    #region 排序
    
    // 战斗力排序
    private void OnSortBtn1Click(EventContext context)
    {
        // The cycle for this column is None, then descending (controller 2), then ascending (1),
        // then None (0). If another column's mode is active, the default branch first resets every
        // button to 0 and then marks this one descending.
        switch (_nowSortMod)
        {
            case NowSortModType.None:
                _nowSortMod = NowSortModType.CombatPointDescend;
                _btnSortController1.selectedIndex = 2;
                RefreshListSort(NowSortModType.CombatPointDescend);
                break;
            case NowSortModType.CombatPointDescend:
                _nowSortMod = NowSortModType.CombatPointAscend;
                _btnSortController1.selectedIndex = 1;
                RefreshListSort(NowSortModType.CombatPointAscend);
                break;
            case NowSortModType.CombatPointAscend:
                _nowSortMod = NowSortModType.None;
                _btnSortController1.selectedIndex = 0;
                RefreshListSort(NowSortModType.None);
                break;
            default:
                _nowSortMod = NowSortModType.CombatPointDescend;
                SetBtnsController(0);
                _btnSortController1.selectedIndex = 2;
                RefreshListSort(NowSortModType.CombatPointDescend);
                break;
        }
        // RefreshListSort has already refreshed the list and scrolled to the top; this refreshes
        // again and drops any selected row.
        _playerList.RefreshVirtualList();
        _playerList.ClearSelection();
    }

    // 周贡献排序
    private void OnSortBtn2Click(EventContext context)
    {
        // Same three-step cycle as OnSortBtn1Click, using the weekly contribution modes and button
        // 2's controller.
        switch (_nowSortMod)
        {
            case NowSortModType.None:
                _nowSortMod = NowSortModType.WeekContributeDescend;
                _btnSortController2.selectedIndex = 2;
                RefreshListSort(NowSortModType.WeekContributeDescend);
                break;
            case NowSortModType.WeekContributeDescend:
                _nowSortMod = NowSortModType.WeekContributeAscend;
                _btnSortController2.selectedIndex = 1;
                RefreshListSort(NowSortModType.WeekContributeAscend);
                break;
            case NowSortModType.WeekContributeAscend:
                _nowSortMod = NowSortModType.None;
                _btnSortController2.selectedIndex = 0;
                RefreshListSort(NowSortModType.None);
                break;
            default:
                _nowSortMod = NowSortModType.WeekContributeDescend;
                SetBtnsController(0);
                _btnSortController2.selectedIndex = 2;
                RefreshListSort(NowSortModType.WeekContributeDescend);
                break;
        }
        _playerList.RefreshVirtualList();
        _playerList.ClearSelection();
    }
    
    // 历史贡献排序
    private void OnSortBtn3Click(EventContext context)
    {
        // Same three-step cycle, using the historical contribution modes and button 3's
        // controller.
        switch (_nowSortMod)
        {
            case NowSortModType.None:
                _nowSortMod = NowSortModType.HistoricalContributionDescend;
                _btnSortController3.selectedIndex = 2;
                RefreshListSort(NowSortModType.HistoricalContributionDescend);
                break;
            case NowSortModType.HistoricalContributionDescend:
                _nowSortMod = NowSortModType.HistoricalContributionAscend;
                _btnSortController3.selectedIndex = 1;
                RefreshListSort(NowSortModType.HistoricalContributionAscend);
                break;
            case NowSortModType.HistoricalContributionAscend:
                _nowSortMod = NowSortModType.None;
                _btnSortController3.selectedIndex = 0;
                RefreshListSort(NowSortModType.None);
                break;
            default:
                _nowSortMod = NowSortModType.HistoricalContributionDescend;
                SetBtnsController(0);
                _btnSortController3.selectedIndex = 2;
                RefreshListSort(NowSortModType.HistoricalContributionDescend);
                break;
        }
        _playerList.RefreshVirtualList();
        _playerList.ClearSelection();
    }
    
    // 职位排序
    private void OnSortBtn4Click(EventContext context)
    {
        // Same three-step cycle, using the duty modes and button 4's controller.
        switch (_nowSortMod)
        {
            case NowSortModType.None:
                _nowSortMod = NowSortModType.DutyDescend;
                _btnSortController4.selectedIndex = 2;
                RefreshListSort(NowSortModType.DutyDescend);
                break;
            case NowSortModType.DutyDescend:
                _nowSortMod = NowSortModType.DutyAscend;
                _btnSortController4.selectedIndex = 1;
                RefreshListSort(NowSortModType.DutyAscend);
                break;
            case NowSortModType.DutyAscend:
                _nowSortMod = NowSortModType.None;
                _btnSortController4.selectedIndex = 0;
                RefreshListSort(NowSortModType.None);
                break;
            default:
                _nowSortMod = NowSortModType.DutyDescend;
                SetBtnsController(0);
                _btnSortController4.selectedIndex = 2;
                RefreshListSort(NowSortModType.DutyDescend);
                break;
        }
        _playerList.RefreshVirtualList();
        _playerList.ClearSelection();
    }
    
    // 军职排序
    private void OnSortBtn5Click(EventContext context)
    {
        // Same three-step cycle, using the military modes and button 5's controller.
        switch (_nowSortMod)
        {
            case NowSortModType.None:
                _nowSortMod = NowSortModType.MilitaryDescend;
                _btnSortController5.selectedIndex = 2;
                RefreshListSort(NowSortModType.MilitaryDescend);
                break;
            case NowSortModType.MilitaryDescend:
                _nowSortMod = NowSortModType.MilitaryAscend;
                _btnSortController5.selectedIndex = 1;
                RefreshListSort(NowSortModType.MilitaryAscend);
                break;
            case NowSortModType.MilitaryAscend:
                _nowSortMod = NowSortModType.None;
                _btnSortController5.selectedIndex = 0;
                RefreshListSort(NowSortModType.None);
                break;
            default:
                _nowSortMod = NowSortModType.MilitaryDescend;
                SetBtnsController(0);
                _btnSortController5.selectedIndex = 2;
                RefreshListSort(NowSortModType.MilitaryDescend);
                break;
        }
        _playerList.RefreshVirtualList();
        _playerList.ClearSelection();
    }
    
    /// <summary>
    /// Rebuilds _playerDataList from the model on every call instead of re-sorting the existing
    /// copies.
    /// </summary>
    private void RefreshListSort(NowSortModType? sortModType)
    {
        // 拷贝成员数据
        var memberData = GuildModel.Instance.GetMebs();
        // When the model returns null, the previous contents of _playerDataList stay in place and
        // are only re-rendered.
        if (memberData != null && sortModType != null)
        {
            this._playerDataList.Clear();
            
            for (int i = 0; i < memberData.Count; i++)
            {
                var item = memberData[i];
                // Each copy keeps only PlayerId and Property. The JSON round trip builds a new
                // JsonData tree, so the copies share no Property objects with the model.
                GuildMemberData info = new GuildMemberData();
                info.PlayerId = item.PlayerId;
                info.Property = JsonMapper.ToObject(item.Property.ToJson());
                this._playerDataList.Add(info);
            }
            
            // The enum value indexes _sortFunc directly. List.Sort is not stable, so members the
            // comparer treats as equal may change order between refreshes.
            this._playerDataList?.Sort((a, b) => _sortFunc[(int)sortModType].Invoke(a, b));
        }

        _playerList.RefreshVirtualList();
        // Every re-sort scrolls back to the first row.
        _playerList.ScrollToView(0);
    }
    
    private void SetBtnsController(int index)
    {
        // Only controller states 0, 1 and 2 are accepted; any other value leaves every button
        // unchanged.
        if (index < 0 || index > 2)
        {
            return;
        }
        foreach (var item in _btnSortList)
        {
            item.selectedIndex = index;
        }
        
    }
    #endregion

    #region 注册监听
    /// <summary>
    /// Any change to the guild member list reruns ResetData and resets the row count.
    /// </summary>
    public override void OnAddUIListener()
    {
        // 成员列表数据变更刷新任职列表
        this.AddListener(UIEventType.GuildMyGuildMebChange, this.SetEventListItemCountAndRefresh);
    }

    public override void OnRemoveUIListener()
    {
        // Removes the same method group that OnAddUIListener registered.
        this.RemoveListener(UIEventType.GuildMyGuildMebChange, this.SetEventListItemCountAndRefresh);
    }
    #endregion
}

// 编辑职位弹出界面
public class EditDutyPopView : UIViewBase
{
    /// <summary>
    /// Its selected index is the duty value. OnShow sets it from the target's duty, and
    /// OnPopupClosed sends it as the new duty, with 0 handled as a president transfer.
    /// </summary>
    private Controller _selectDuty; // 选择的职位控制器
    
    private GButton _btnEditDuty1; // 设置官员头衔按钮
    private GButton _btnEditDuty2; // 设置长老头衔按钮
    private GButton _btnEditDuty3; // 设置精英头衔按钮
    private GButton _btnEditDuty4; // 设置帮众头衔按钮
    private GButton _btnEditDuty5; // 设置成员头衔按钮
    /// <summary>
    /// A button's position i doubles as the duty index passed to GetDutyMembersCount and compared
    /// with the viewer's duty.
    /// </summary>
    private List<GButton> _btnEditDutyGroup; // 设置职位按钮组

    /// <summary>
    /// Maps each button index 0–4 to that button's "isFull" controller; index 1 on it marks a duty
    /// whose member cap is reached.
    /// </summary>
    private Dictionary<int, Controller> _isFullCtrl;

    private string _targetPlayerId;
    /// <summary>
    /// The target's duty when the popup opened; OnPopupClosed sends a request only if the selection
    /// differs from it.
    /// </summary>
    private int _rowSelectDuty;

    // 初始
    public override void OnCreate(object obj = null)
    {
        this._selectDuty = this.view.GetController("selectJob");
        this._selectDuty.onChanged.Set(this.OnSelectJobControllerChange);
        
        this._btnEditDuty1 = this.view.GetChild("BtnEditDuty1").asButton;
        this._btnEditDuty2 = this.view.GetChild("BtnEditDuty2").asButton;
        this._btnEditDuty3 = this.view.GetChild("BtnEditDuty3").asButton;
        this._btnEditDuty4 = this.view.GetChild("BtnEditDuty4").asButton;
        this._btnEditDuty5 = this.view.GetChild("BtnEditDuty5").asButton;

        this._btnEditDutyGroup = new List<GButton>(){
            _btnEditDuty1,
            _btnEditDuty2,
            _btnEditDuty3,
            _btnEditDuty4,
            _btnEditDuty5
        };

        _isFullCtrl = new Dictionary<int, Controller>();
        for (int i = 0; i < this._btnEditDutyGroup.Count; i++)
        {
            GButton child = this._btnEditDutyGroup[i];
            _isFullCtrl[i] = child.GetController("isFull");
        }
    }

    /// <summary>
    /// Clears per-open state. Enabled flags are not reset here, but every OnShow path that shows
    /// the popup sets all five.
    /// </summary>
    private void ResetData()
    {
        // The id holds the text "0" until OnShow stores the real target.
        _targetPlayerId = 0.ToString();
        foreach (var item in _isFullCtrl)
        {
            item.Value.selectedIndex = 0;
        }

        _rowSelectDuty = 0;
    }
    
    private void OnSelectJobControllerChange(EventContext context)
    {
    }

    // 界面显示
    public override void OnShow(int pageIdx, object obj = null)
    {
        // 仅用于界面内部参数传递
        if (obj is ITuple {Length: 2} args)
        {
            // Any argument other than a (GComponent, string) pair is ignored, and the popup is not
            // shown.
            if (args[0] is GComponent target && args[1] is string targetPlayerId)
            {
                ResetData();
                GuildEnumDuty myDuty = GuildModel.Instance.GetMyDuty();    // 行使任职权限者的职位
                int myAuthority = GuildModel.Instance.GetMyAuthority();    // 获取自己的权限等级
                int targetPlayerDuty = GuildModel.Instance.GetDutyByPlayerId(targetPlayerId);  // 被任命者的职位等级
                this._targetPlayerId = targetPlayerId;

                // A negative authority or a missing permission 15 only logs a warning, and the
                // popup is never shown.
                if (myAuthority >= 0 && GuildModel.Instance.IsHaveAuthorityByIndex(myAuthority, 15))
                {
                    // Shows the view as a popup anchored at the clicked row component; closing it
                    // removes it from the stage.
                    GRoot.inst.ShowPopup(view, target);
                    this._selectDuty.selectedIndex = targetPlayerDuty;
                    // The baseline is read back from the controller, so it matches the index the
                    // controller actually holds.
                    this._rowSelectDuty = this._selectDuty.selectedIndex;
                 
                    // 设置可供选择的任职
                    int targetPosition = GuildModel.Instance.GetDutyByPlayerId(targetPlayerId);
                    // A viewer duty number above the target's disables all five buttons while the
                    // popup stays open; for example, viewer duty 2 against target duty 1.
                    if ((int) myDuty > targetPosition)
                    {
                        foreach (var button in this._btnEditDutyGroup)
                        {
                            button.enabled = false;
                        }
                        return;
                    }
                    
                    // 帮主或副帮主
                    if (GuildModel.Instance.IsGuildPresident())
                    {
                        // Every button starts enabled. Button 0 skips the cap check; any other
                        // button is disabled and flagged full once its current count reaches the
                        // cap, such as 5 of 5.
                        for (int i = 0; i < this._btnEditDutyGroup.Count; i++)
                        {
                            this._btnEditDutyGroup[i].enabled = true;
                            (int curCount, int maxCount) = GuildModel.Instance.GetDutyMembersCount(i);
                            if (i != 0)
                            {
                                if (curCount >= maxCount)
                                {
                                    _isFullCtrl[i].selectedIndex = 1;
                                    this._btnEditDutyGroup[i].enabled = false;
                                }
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < this._btnEditDutyGroup.Count; i++)
                        {
                            // 只允许看到比自己低职位系数的组
                            if ((int)myDuty < i)
                            {
                                this._btnEditDutyGroup[i].enabled = true;
                                (int curCount, int maxCount) = GuildModel.Instance.GetDutyMembersCount(i);
                                if (curCount >= maxCount)
                                {
                                    _isFullCtrl[i].selectedIndex = 1;
                                    this._btnEditDutyGroup[i].enabled = false;
                                }
                            }
                            else
                            {
                                this._btnEditDutyGroup[i].enabled = false;
                            }
                        }
                    }
                }
                else
                {
                    // 无编辑权限，忽略本次打开请求
                    Logger.LogWarning("在未拥有任命权限的情况下打开任命界面，将忽略本次打开请求");
                }
            }
        }
    }

    /// <summary>
    /// Runs when the view leaves the stage. A changed selection asks for confirmation, and the
    /// confirm callbacks read _targetPlayerId and the controller index when pressed.
    /// </summary>
    public void OnPopupClosed(EventContext context)
    {
        // 判断推送变更任命请求
        if (_selectDuty.selectedIndex != _rowSelectDuty)
        {
            // Index 0 is sent as a president transfer rather than an ordinary duty change.
            if (_selectDuty.selectedIndex == 0)
            {
                ToolManager.Instance.ShowCheck(
                    "",
                    LanguageManager.Get("Guild_Tishi_10"),
                    () =>
                    {
                        GuildModel.Instance.SendTransferPresident(_targetPlayerId);
                    },
                    null);
            }
            else
            {
                ToolManager.Instance.ShowCheck(
                    "",
                    LanguageManager.Get("Guild_Tishi_31"),
                    () =>
                    {
                        GuildModel.Instance.SendSetNewDuty(_targetPlayerId, _selectDuty.selectedIndex);
                    },
                    null);
            }
        }
        
        // The view is disposed on every close, changed or not, because ChangeJobPage builds a new
        // one for each open.
        this.view.Dispose();
    }
    
    public override void OnAddUIListener()
    {
        // Uses Set rather than Add, so registering again still leaves a single handler.
        view.onRemovedFromStage.Set(OnPopupClosed);
    }

    public override void OnRemoveUIListener()
    {
        view.onRemovedFromStage.Remove(OnPopupClosed);
    }
}
