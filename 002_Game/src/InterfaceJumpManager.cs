/*
 * Turns a function-link ID into a navigation action. A few negative IDs run hard-coded handlers.
 * Every other ID is looked up in the FunctionInterfaceLinkDB table, gated by CheckInterfaceOpen,
 * and dispatched on the row's LinkType to open a panel, path-find to a position, enter an activity
 * or open a URL. ShowUIByNameParam resolves a panel from the name of a static UIDefine property
 * and turns the row's bar- and colon-separated parameter strings into panel data. GoToPos,
 * JumpComposeId, JumpComposeMenu and ShowWeeklyDetailView handle the more involved link types.
 * JumpInterface returns whether the jump went ahead, and many refusals also show a tip line.
 */
using GameFramework;
using System.Collections.Generic;
using System;
using UnityEngine;
using Proto;
using System.Reflection;

public class InterfaceJumpManager : Singleton<InterfaceJumpManager>
{
    /// <summary>
    /// Handlers keyed by negative link IDs. JumpInterface checks this table before any table
    /// lookup, so these IDs never reach FunctionInterfaceLinkDB. They always report success, even
    /// when the handler only shows a tip.
    /// </summary>
    private Dictionary<int, Action> SpecialJump = new()
    {
        { -1, () =>
        {
            Singleton<GuildDungeonModule>.Instance.HandleTryEnter();
        } },
        { -2, () =>
        {
            Singleton<TerritoryModule>.Instance.HandleTryEnter();
        } },
        { -3, () =>
        {
            // 任意进度
            if (Singleton<LimitEventModel>.Instance.GetIsLimitEventOpen(400)
                || Singleton<LimitEventModel>.Instance.GetIsLimitEventOpen(401))
            {
                Singleton<DungeonModule>.Instance.SendGlobalBossTransMap();
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("LimitTimeStr_5");
            }
        } },
    };

    public static int TipsSelfSelectViewId = 700001;

    public override void Dispose()
    {
    }

    /// <summary>
    /// 功能界面跳转
    /// </summary>
    /// <param name="interfaceId">跳转界面</param>
    /// <param name="paramExtra">额外参数</param>
    /// <param name="itemID">物品ID,适用于物品tips按钮跳转</param>
    /// <returns>是否成功跳转</returns>
    public bool JumpInterface(EnumFunctionInterfaceLinkId interfaceId, string paramExtra = "", int itemID = 0)
    {
        // Casts the enum to its int value and defers to the int overload, so both overloads share
        // the same lookup and return rules.
        return JumpInterface((int)interfaceId, paramExtra, itemID);
    }

    /// <summary>
    /// 功能界面跳转
    /// </summary>
    /// <param name="interfaceId">跳转界面</param>
    /// <param name="paramExtra">额外参数</param>
    /// <param name="itemID">物品ID,适用于物品tips按钮跳转</param>
    /// <returns>是否成功跳转</returns>
    public bool JumpInterface(int interfaceId, string paramExtra = "", int itemID = 0)
    {
        if (SpecialJump.TryGetValue(interfaceId, out Action action))
        {
            action();
            return true;
        }

        // When no row comes back, the else branch at the end shows the generic not-open tip and
        // the jump fails.
        FunctionInterfaceLinkMeta interfaceMeta = Singleton<DaoManager>.Instance.Query(DBName.FunctionInterfaceLinkDB, interfaceId, false) as FunctionInterfaceLinkMeta;
        if (interfaceMeta != null)
        {
            // FrontUI holds another link ID as a decimal string, and int.Parse throws if it is not
            // an integer. That parent interface must pass its own open check. It is shown first,
            // with its own TargetParam and no extra parameters, so the target panel opens on top
            // of it.
            if (!string.IsNullOrEmpty(interfaceMeta.FrontUI))
            {
                FunctionInterfaceLinkMeta frontInterfaceMeta = Singleton<DaoManager>.Instance.Query(DBName.FunctionInterfaceLinkDB, int.Parse(interfaceMeta.FrontUI), false) as FunctionInterfaceLinkMeta;
                if (!CheckInterfaceOpen(frontInterfaceMeta))
                {
                    return false;
                }

                ShowUIByNameParam(frontInterfaceMeta.LinkTarget, frontInterfaceMeta.TargetParam, "");
            }

            // The front panel is already shown at this point. If the target's own check fails, the
            // method returns false with the front panel left open.
            if (CheckInterfaceOpen(interfaceMeta))
            {
                if (interfaceMeta.LinkType == FunctionInterfaceLinkMeta.ELinkType.UI)
                {
                    ShowUIByNameParam(interfaceMeta.LinkTarget, interfaceMeta.TargetParam, paramExtra);
                }
                else if (interfaceMeta.LinkType == FunctionInterfaceLinkMeta.ELinkType.GotoPos)
                {
                    // GoToPos only reports failure when TargetParam has no bar separator.
                    // Path-finding itself is not awaited here.
                    if (!GoToPos(interfaceMeta.TargetParam))
                    {
                        return false;
                    }
                }
                else if (interfaceMeta.LinkType == FunctionInterfaceLinkMeta.ELinkType.GoToPosAndAutoFight)
                {
                    // Auto-fight is not started here. It runs only when AIFindPathModel invokes
                    // the action handed to it.
                    if (!GoToPos(interfaceMeta.TargetParam, () =>
                    {
                        MonoSingleton<AIManager>.Instance.StartAutoFight();
                    }))
                    {
                        return false;
                    }
                }
                else if (interfaceMeta.LinkType == FunctionInterfaceLinkMeta.ELinkType.WorldBoss)
                {
                    // A zero WorldBossID means no transfer is requested. A tip is shown, but the
                    // method still returns true.
                    if (Singleton<DungeonModule>.Instance.WorldBossID != 0)
                    {
                        Singleton<DungeonModule>.Instance.SendGlobalBossTransMap();
                    }
                    else
                    {
                        Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("FunOpenUnlock_Close");
                    }
                }
                else if (interfaceMeta.LinkType == FunctionInterfaceLinkMeta.ELinkType.Guild)
                {
                    bool hasGuild = Singleton<GuildModel>.Instance.HasGuild();
                    // Players in a guild go to the member management panel and others to the join
                    // panel. The row's TargetParam is not used.
                    MonoSingleton<UIMgr>.Instance.ShowPanel(hasGuild ? UIDefine.GuildMembersManagedPanel : UIDefine.GuildJoinPanel);
                }
                else if (interfaceMeta.LinkType == FunctionInterfaceLinkMeta.ELinkType.Url)
                {
                    MonoSingleton<SDK.SDKManager>.Instance.OpenURL(interfaceMeta.TargetParam);
                }
                else if (interfaceMeta.LinkType == FunctionInterfaceLinkMeta.ELinkType.WeeklyDetail)
                {
                    // TargetParam must be an integer function ID. The panel opens only if a weekly
                    // entry is found within seven days starting today.
                    ShowWeeklyDetailView(int.Parse(interfaceMeta.TargetParam));
                }
                else if (interfaceMeta.LinkType == FunctionInterfaceLinkMeta.ELinkType.ComposeId)
                {
                    if (!JumpComposeId(interfaceMeta))
                    {
                        return false;
                    }
                }
                else if (interfaceMeta.LinkType == FunctionInterfaceLinkMeta.ELinkType.ComposeMenu)
                {
                    if (!JumpComposeMenu(interfaceMeta))
                    {
                        return false;
                    }
                }
                else if (interfaceMeta.LinkType == FunctionInterfaceLinkMeta.ELinkType.AoKeLa)
                {
                    Singleton<AoKeLaModel>.Instance.EnterAoKeLa();
                }
                else if (interfaceMeta.LinkType == FunctionInterfaceLinkMeta.ELinkType.GuildDungeon)
                {
                    // Only the guild level is checked in this branch. When it is high enough,
                    // nothing is opened and the method returns true.
                    int curGuildLv = Singleton<GuildModel>.Instance.GetGuildLevel();
                    int needGuildLv = GlobalDao.GetGlobal().GuildDupOpenLv;
                    if (curGuildLv < needGuildLv)
                    {
                        string str = LanguageManager.GetFormat("GuildDungeon_33", needGuildLv);
                        Singleton<ToolManager>.Instance.ShowLineTip(str);
                        return false;
                    }
                }
                else if (interfaceMeta.LinkType == FunctionInterfaceLinkMeta.ELinkType.SelfSelectItem)
                {
                    // With itemID 0, the default, this branch does nothing and the method falls
                    // through to return true. With a positive ID, the panel opens only if
                    // ItemModel resolves the ID to item data.
                    if (itemID > 0)
                    {
                        var itemData = Singleton<ItemModel>.Instance.GetItemDataBySelfSelectItemId(itemID);
                        if(itemData != null)
                        {
                            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.TipsSelfSelectView, 0, false, itemData);
                            return true;
                        }
                        else
                        {
                            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("ItemTipsUI11"));
                            return false;
                        }
                    }

                }

                // Reached by every LinkType branch that did not return early, including link types
                // not listed above.
                return true;
            }

            return false;
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowFunUnOpenTip();
            return false;
        }
    }

    public void ShowUIByNameParam(string uiName, string paramPage = "", string paramExtra = "")
    {
        // uiName must match a public static property on UIDefine whose value is a UIPanelType. A
        // misspelled name, or a property of another type, makes the method do nothing and show no
        // tip.
        PropertyInfo property = typeof(UIDefine).GetProperty(uiName, BindingFlags.Static | BindingFlags.Public);
        if (property != null)
        {
            System.Object value = property.GetValue(null);
            UIPanelType uiPanelType = value as UIPanelType;

            if (uiPanelType != null)
            {
                int paramId = 0;
                GameData gameData = new GameData();
                // paramPage has the form page|state. For example, 2|stateA gives paramId 2 and
                // gameData uiState = stateA. A non-numeric first part leaves paramId at 0, and
                // anything after the second part is ignored.
                if (string.IsNullOrEmpty(paramPage) == false)
                {
                    string[] paramPageArr = paramPage.Split("|");
                    if ((paramPageArr.Length > 0) && (int.TryParse(paramPageArr[0], out paramId) == false))
                    {
                        paramId = 0;
                    }
                    if (paramPageArr.Length > 1)
                    {
                        gameData["uiState"] = paramPageArr[1];
                    }
                }
                // paramExtra is a bar-separated list of key:value pairs, so a:1|b:2 stores a = 1
                // and b = 2 as strings. Entries without a colon or with an empty key are skipped.
                // Text after a second colon is dropped, and a repeated key keeps its last value.
                if (string.IsNullOrEmpty(paramExtra) == false)
                {
                    string[] strArr = paramExtra.Split("|");
                    for (int i = 0; i < strArr.Length; ++i)
                    {
                        if (string.IsNullOrEmpty(strArr[i]) == false)
                        {
                            string[] extraDataArr = strArr[i].Split(":");
                            if (extraDataArr.Length >= 2)
                            {
                                string key = extraDataArr[0];
                                string extraValue = extraDataArr[1];
                                if (!string.IsNullOrEmpty(key))
                                {
                                    gameData[key] = extraValue;
                                }
                            }
                        }
                    }
                }

                MonoSingleton<UIMgr>.Instance.ShowPanel(uiPanelType, paramId, true, gameData, true, true);
            }
        }
    }

    /// <summary>
    /// Tests the row's one ConditionType against the player's current state. A LinkCondition that
    /// does not parse as an integer, or a condition type not listed, counts as open. showTip
    /// suppresses only the level and task tips and is forwarded to FunOpenManager; the guild tip
    /// below is shown either way.
    /// </summary>
    public bool CheckInterfaceOpen(FunctionInterfaceLinkMeta meta, bool showTip = true)
    {
        if (meta.ConditionType == FunctionInterfaceLinkMeta.EConditionType.Level)
        {
            
            int level;
            if (int.TryParse(meta.LinkCondition, out level))
            {
                // For example, with LinkCondition 30 a level-29 hero fails and the tip is
                // formatted with 30.
                if (Singleton<HeroModel>.Instance.GetLevel() < level)
                {
                    if (showTip)
                    {
                        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("InterfaceJumpManager_1", level.ToString()));
                    }
                    return false;
                }
            }
        }
        else if (meta.ConditionType == FunctionInterfaceLinkMeta.EConditionType.Task)
        {
            
            int taskId;
            if (int.TryParse(meta.LinkCondition, out taskId))
            {
                if (!Singleton<TaskModule>.Instance.CheckTaskIsFinish(taskId))
                {
                    // The tip names the unfinished task. If the task row is missing, no tip
                    // appears but the check still fails.
                    if (showTip)
                    {
                        TaskMeta taskMeta = Singleton<DaoManager>.Instance.Query(DBName.TaskDB, taskId) as TaskMeta;
                        if (taskMeta != null)
                        {
                            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("InterfaceJumpManager_1", taskMeta.TaskName));
                        }
                    }
                    return false;
                }
            }
        }
        else if (meta.ConditionType == FunctionInterfaceLinkMeta.EConditionType.JoinGuild)
        {
            if (!Singleton<GuildModel>.Instance.HasGuild())
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Fun_Open_Tip1");
                return false;
            }
        }
        else if (meta.ConditionType == FunctionInterfaceLinkMeta.EConditionType.UnLockFunction)
        {
            
            int functionId;
            if (int.TryParse(meta.LinkCondition, out functionId))
            {
                // The integer is cast straight to EnumFunctionId, so LinkCondition must hold that
                // enum's numeric value.
                if (!Singleton<FunOpenManager>.Instance.CheckFunOpen((EnumFunctionId)functionId, showTip))
                {
                    return false;
                }
            }
        }

        return true;
    }
    
    public void ShowWeeklyDetailView(int funcId)
    {
        // Starts the search at today's weekday and passes the same day as both start and stop day,
        // so up to a full week is tried before giving up. Nothing opens if no day matches.
        int curWeekDay = Singleton<TimeManager>.Instance.GetCurWeekDay();
        PracticeWeeklyMeta practiceWeeklyMeta = this.GetPracticeWeekMeta(funcId, curWeekDay, curWeekDay);
        if (practiceWeeklyMeta != null) 
        {
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.DailyDetailView, 0, false, practiceWeeklyMeta);
        }
    }
  
    /// <summary>
    /// Scans all PracticeWeeklyDB rows for one with the current practice stage, the given function
    /// ID and weekDay. A weekDay of 0 is treated as 7, so weeks run 1 to 7. If none matches, it
    /// recurses with the next day, wrapping 7 to 1, and stops on reaching stopDay. For curDay 3 it
    /// tries 3, 4, 5, 6, 7, 1, 2 and then returns null, so at most seven days are checked.
    /// </summary>
    private PracticeWeeklyMeta GetPracticeWeekMeta(int funcId, int weekDay, int curDay)
    {
        // A current day of 0 becomes stop day 7, matching the 0-to-7 mapping of weekDay below. The
        // first day tried is therefore the same day that ends the search.
        int stopDay = curDay == 0 ? 7 : curDay;
        List<IMeta> metas = Singleton<DaoManager>.Instance.QueryAll(DBName.PracticeWeeklyDB);
        PracticeWeeklyMeta result = null;
        int curPracticeId = Singleton<SeasonModel>.Instance.GetCurPracticeId();
        if (weekDay == 0)
        {
            weekDay = 7;
        }
        for (int i = 0; i < metas.Count; i++)
        {
            PracticeWeeklyMeta practiceWeeklyMeta = (metas[i] as PracticeWeeklyMeta);
            // Rows from other practice stages are ignored, so only the current stage's schedule
            // can match.
            if (practiceWeeklyMeta.SeasonStageId == curPracticeId)
            {
                if (practiceWeeklyMeta.FunctionId == funcId && weekDay == practiceWeeklyMeta.Week)
                {
                    result = practiceWeeklyMeta;
                    break;
                }
            }
        }
        if (result == null)
        {
            weekDay++;
            if (weekDay == 8)
            {
                weekDay = 1;
            }
            if (weekDay == stopDay)
            {
                return null;
            }
            // stopDay is passed on as curDay, so every recursive call keeps the same stop day.
            result = this.GetPracticeWeekMeta(funcId, weekDay, stopDay);
        }
        return result;
    }
    
    
    /// <summary>
    /// TargetParam is a ComposeDB ID. The compose view opens at that entry only when ComposeModule
    /// accepts the ID's book and the entry's menu exists and lists the hero's job in HSetJob.
    /// Otherwise the same tip is shown and the jump fails. An empty TargetParam fails without a
    /// tip.
    /// </summary>
    private bool JumpComposeId(FunctionInterfaceLinkMeta meta)
    {
        if(string.IsNullOrEmpty(meta.TargetParam))
        {
            return false;
        }
        var composeId = int.Parse(meta.TargetParam);
        var composeMeta = Singleton<DaoManager>.Instance.Query(DBName.ComposeDB, composeId) as ComposeMeta;
        if(!Singleton<ComposeModule>.Instance.CheckComposeBook(composeId))
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Fun_Open_Tip2");
            return false;
        }
        var menuMeta = Singleton<DaoManager>.Instance.Query(DBName.ComposeMenuDB, composeMeta.ComposeMenuID) as ComposeMenuMeta;
        if(menuMeta == null || !menuMeta.HSetJob.Contains((int)Singleton<HeroModel>.Instance.GetJob()))
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Fun_Open_Tip2");
            return false;
        }
        GameData data = new GameData();
        data["ComposeId"] = composeId;
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.ComposeView, 0, false, data);
        return true;
    }

    /// <summary>
    /// TargetParam is mainKind or mainKind|secondKind. The method finds which top tab and left
    /// entry of the compose view to select. It counts only menus for the hero's job that still hold
    /// at least one compose the hero's level allows and whose book check passes.
    /// </summary>
    private bool JumpComposeMenu(FunctionInterfaceLinkMeta meta)
    {
        if(string.IsNullOrEmpty(meta.TargetParam))
        {
            return false;
        }

        int mainKind = 0;
        int secondKind = 0;
        var strs = meta.TargetParam.Split('|');
        mainKind = int.Parse(strs[0]);
        if(strs.Length > 1)
        {
            secondKind = int.Parse(strs[1]);
        }
        
        // A second kind of 0 or less means only the top tab is chosen, and leftSelectIndex is sent
        // as -1.
        bool bHaveSecond = secondKind > 0;
        bool isJump = false;
        bool bHaveSecondKind = false;
        var topMenus = Singleton<DaoManager>.Instance.GetDao<ComposeMenuDao>(DBName.ComposeMenuDB)
            .GetTopMenusByJob(Singleton<HeroModel>.Instance.GetJob());
        int topIndex = 0;
        int leftIndex = -1;
        for (int i = 0; i < topMenus.Count; i++)
        {
            int kind = topMenus[i].MainKind;
            if (kind == mainKind)
            {
                List<ComposeMenuMeta> secondmenus = Singleton<DaoManager>.Instance.GetDao<ComposeMenuDao>(DBName.ComposeMenuDB)
                    .GetMenusByJobAndMainKind(Singleton<HeroModel>.Instance.GetJob(), kind);
                for (int j = 0; j < secondmenus.Count; j++)
                {
                    int menuId = secondmenus[j].ComposeMenuID;
                    var composes = Singleton<DaoManager>.Instance.GetDao<ComposeDao>(DBName.ComposeDB)
                        .GetComposeByMenuId(menuId, Singleton<HeroModel>.Instance.GetLevel());
                    // Composes failing the book check are dropped. A submenu with nothing usable
                    // is then skipped and does not count toward leftIndex.
                    composes.RemoveAll((compose)=>
                    {
                        return !Singleton<ComposeModule>.Instance.CheckComposeBook(compose.ComposeID);
                    });
                    if(composes.Count > 0)
                    {
                        isJump = true;
                        topIndex = i;
                        if(bHaveSecond)
                        {
                            // leftIndex counts usable submenus in order, so it ends at the
                            // matching one's position among them. For example, usable submenus of
                            // second kinds 2 then 5 with secondKind 5 give leftIndex 1.
                            leftIndex++;
                            if(secondmenus[j].SecondKind == secondKind)
                            {
                                bHaveSecondKind = true;
                                break;
                            }
                        }
                        else
                        {
                            // Without a second kind, the first usable submenu is enough to pick
                            // this top tab. This break leaves only the inner loop; the outer loop
                            // keeps scanning the remaining top menus.
                            break;
                        }
                    }
                }
            }
        }

        if(!isJump)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Fun_Open_Tip2");
            return false;
        }
        // A requested second kind that was never found among usable submenus fails, even though a
        // top tab was found.
        if(bHaveSecond && !bHaveSecondKind)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Fun_Open_Tip2");
            return false;
        }
        var gameData = new GameData();
        gameData["topSelectIndex"] = topIndex;
        gameData["leftSelectIndex"] = leftIndex;
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.ComposeView, 0, false, gameData);
        return true;
    }

    /// <summary>
    /// targetParam has the form first|a,b,c with integers scaled by 0.0001. b and c are swapped
    /// into the Vector3, so 1|150000,200000,30000 becomes (15, 3, 20) after the first segment is
    /// handed to the path finder. A missing bar returns false. Fewer than three numbers, or
    /// non-numeric text, makes the parsing throw.
    /// </summary>
    private bool GoToPos(string targetParam, Action action = null)
    {
        string[] strPosParlt = targetParam.Split("|");
        if (strPosParlt.Length < 2)
        {
            return false;
        }
        string[] sendPosParlt = strPosParlt[1].Split(",");
        Singleton<AIFindPathModel>.Instance.StartFindPath(strPosParlt[0],
                new Vector3(int.Parse(sendPosParlt[0]) * 0.0001f, int.Parse(sendPosParlt[2]) * 0.0001f, int.Parse(sendPosParlt[1]) * 0.0001f), action);
        return true;
    }

}
