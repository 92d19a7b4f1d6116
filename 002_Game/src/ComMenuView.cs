/*
 * Drives one function-menu button in a FairyGUI view. It sets the button's title and icon from a
 * FunctionUnlockMeta and binds red-dot state. For certain function ids it also attaches a property
 * listener, a UI-event listener or a Timer, and the Timer's OnTimer callback rewrites the button's
 * "custom" or "treasure" text with a countdown. A meta with InterfaceId 0 and a non-empty Subset
 * becomes a parent: its click toggles a child list that UpdateChildView fills with one nested
 * ComMenuView per unlocked sub-function, while other buttons open their target on click.
 * SetMenuData lets a caller override title, icon and countdown, and Destroy undoes the listeners,
 * bindings, effect and timer set up here.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using UnityEngine;

public class ComMenuView
{
    /// <summary>
    /// Meta that decides the button's title, icon, click target and which countdown or listener
    /// branch applies; public so a parent's GetChildButton can match children by FunctionId.
    /// </summary>
    public FunctionUnlockMeta _funMeta;
    /// <summary>
    /// True for views built by a parent's UpdateChildView; InitChildView returns at once for them,
    /// so menus nest only one level deep.
    /// </summary>
    private bool _isChild = false;
    private GButton _btnMenu;
    private GTextField _custom;
    private Controller _ctShowChild;
    private GComponent _objChildMenu;
    private GList _gListChild;
    private GTextField _treasureText;
    /// <summary>
    /// The one timer shared by every countdown mode; OnTimer stops it and sets it to null once its
    /// countdown has ended.
    /// </summary>
    private Timer _timer;
    private GGraph _effectGraph;
    private readonly Vector2 ComSize = new Vector2(130, 140);
    /// <summary>
    /// Path of the effect prefab shown or loading on _effectGraph; empty means no effect, and
    /// ShowEffect uses it to skip repeated requests for the same prefab.
    /// </summary>
    private string _effectResPath = string.Empty;
    /// <summary>
    /// Child views owned by a parent menu; rebuilt by UpdateChildView and released by
    /// RemoveChlidBtns.
    /// </summary>
    private List<ComMenuView> _listChildMenu = new List<ComMenuView>();
    
    /// <summary>
    /// Optional data from SetMenuData; RefreshTimeLimitActTime also creates one to hold the
    /// activity close time in countTime.
    /// </summary>
    private MenuData _menuData;
    
    public ComMenuView(GButton btn, FunctionUnlockMeta meta, bool isChild = false)
    {
        _btnMenu = btn;
        _funMeta = meta;
        _isChild = isChild;
        // Title and icon come from the meta first; SetMenuData and the LibraAct branch of OnTimer
        // can overwrite them later.
        _btnMenu.title = meta.Name;
        if(_funMeta.FunctionId == EnumFunctionId.FestivalActivity)
        {
            _btnMenu.icon = "UI/FestivalActivity/icon_jrhd_100064.png";
        }
        else if(_funMeta.FunctionId == EnumFunctionId.FestivalActivity_2)
        {
            _btnMenu.icon = "UI/FestivalActivity/icon_jrhd_100078.png";
        }
        else if(_funMeta.FunctionId == EnumFunctionId.FestivalActivity_3)
        {
            _btnMenu.icon = "UI/FestivalActivity/icon_jrhd_100097.png";
        }
        else
        {
            _btnMenu.icon = Singleton<FunOpenModule>.Instance.GetIconImg(meta.IconId);
        }
        // Set rather than Add on onClick, so a button reused for a new view keeps only one click
        // handler.
        _btnMenu.onClick.Set(OnClickMenu);
        _custom = _btnMenu.GetChild("custom")?.asTextField;

        _effectGraph = _btnMenu.GetChild("effect")?.asGraph;
        // The effect holder starts hidden.
        if(_effectGraph != null) _effectGraph.visible = false;

        if(!string.IsNullOrEmpty(_funMeta.Effect)) ShowEffect(_funMeta.Effect);
        if(_custom != null) 
        {
            _custom.text = "";
            _custom.visible = false;
        }
        _treasureText = _btnMenu.GetChild("treasure")?.asTextField;
        if (_treasureText != null) 
        {
            _treasureText.text = "";
            _treasureText.visible = false;
        }
        AddRedTypeBind();
        
        // InterfaceId 0 with sub-functions marks a parent menu that opens a child list instead of
        // jumping to an interface.
        if(meta.InterfaceId == 0 && meta.Subset.Count > 0)
        {
            InitChildView();
        }
        //刷新状态
        if (_funMeta.FunctionId == EnumFunctionId.Tower)
        {
            // Property 1419 changes re-run RefreshBtnQuickStatus; OnDestroy removes this same
            // listener, so the two id checks must stay in step.
            Singleton<PropertyObserverManager>.Instance.AddMineListener(1419, RefreshBtnQuickStatus);
            RefreshBtnQuickStatus();
        }
        else if (_funMeta.FunctionId == EnumFunctionId.TreasureBox)
        {
            // Each TreasureBoxOp UI event re-runs RefreshTreasureBoxText, which also starts the
            // countdown timer on first call.
            MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.TreasureBoxOp, RefreshTreasureBoxText);
            RefreshTreasureBoxText();
        }
        else if (_funMeta.FunctionId == EnumFunctionId.AllianceWill)
        {
            Singleton<PropertyObserverManager>.Instance.AddMineListener(1103, RefreshBlessText);
            RefreshBlessText(null);
        }
        else if (_funMeta.FunctionId == EnumFunctionId.GlobalBossTips)
        {
            // Reads row 400 of the time-limit notice table and shows its ForeshowDay through the
            // "LimitTimeStr_6" format text.
            TimeLimitNoticeMeta noticeMeta = Singleton<DaoManager>.Instance.Query(DBName.TimeLimitNoticeDB, 400) as TimeLimitNoticeMeta;
            _custom.text = LanguageManager.GetFormat("LimitTimeStr_6", noticeMeta.ForeshowDay);
            _custom.visible = true;
        }
        else if(_funMeta.FunctionId == EnumFunctionId.LimitTimeActivity)
        {
            RefreshTimeLimitActTime();
        }
        else if(_funMeta.FunctionId == EnumFunctionId.TotoroTreasure)
        {
            RefreshTotoroTreasureActTime();
        }
        else if(_funMeta.FunctionId == EnumFunctionId.Season)
        {
            RefreshTerriToryTime();
        }
        else if (_funMeta.FunctionId == EnumFunctionId.FuncSwitchNewTTL)
        {
            RefreshTaoTaoTime();
        }
        else if(_funMeta.FunctionId == EnumFunctionId.FestivalActivity || _funMeta.FunctionId == EnumFunctionId.FestivalActivity_2 || _funMeta.FunctionId == EnumFunctionId.FestivalActivity_3)
        {
            RefreshFestivalActivityTime();
        }
        else if(_funMeta.FunctionId == EnumFunctionId.FestivalQksBox)
        {
            RefreshQksBoxTime();
        }
        else if(_funMeta.FunctionId == EnumFunctionId.CandyHouse)
        {
            RefreshCandyHouseTime();
        }
        else if(_funMeta.FunctionId == EnumFunctionId.MagicBox)
        {
            RefreshMagicBoxTime();
        }
        else if(_funMeta.FunctionId == EnumFunctionId.AliceGift)
        {
            // AliceGift, LibraAct and PddShop share the generic StartTimer; their countdown text
            // is built in the matching OnTimer branch.
            StartTimer();
        }
        else if(_funMeta.FunctionId == EnumFunctionId.ActivityPass)
        {
            RefreshActivityPassTime();
        }
        else if(_funMeta.FunctionId == EnumFunctionId.LuckyBingo)
        {
            RefreshLuckyBingoTime();
        }
        else if(_funMeta.FunctionId == EnumFunctionId.SeasonRush)
        {
            RefreshSeasonRushTime();
        }
        else if (_funMeta.FunctionId == EnumFunctionId.LibraAct || _funMeta.FunctionId == EnumFunctionId.PddShop)
        {
            StartTimer();
        }
        // The button is made visible only after every branch above has set its text and timers.
        _btnMenu.visible = true;
    }
    /// <summary>
    /// Shows the current bless value against the current limit. At or above the limit the value is
    /// wrapped in red UBB markup: value 50 with limit 50 gives "[color=#ff0000]50[/color]/50",
    /// while 30 with limit 50 gives "30/50". Any other function id clears and hides the text.
    /// </summary>
    private void RefreshBlessText(PropertyData.Property property)
    {
        if(_funMeta.FunctionId == EnumFunctionId.AllianceWill)
        {
            int blessValue = Singleton<BlessModule>.Instance.GetBlessValue();
            if(blessValue >= Singleton<BlessModule>.Instance.GetNowBlessLimit())
            {
                _custom.text = string.Format("[color=#ff0000]{0}[/color]/{1}", blessValue, Singleton<BlessModule>.Instance.GetNowBlessLimit());
            }
            else
            {
                _custom.text = blessValue.ToString() + "/" + Singleton<BlessModule>.Instance.GetNowBlessLimit().ToString();
            }
            _custom.visible = true;
        }
        else
        {
            _custom.text = "";
            _custom.visible = false;
        }
    }
    /// <summary>
    /// Loads an effect prefab into _effectGraph unless the same path is already set. The path is
    /// stored before the load starts, so the completion callback can see whether DestroyEffect
    /// cleared it meanwhile. If it was cleared, the just-loaded prefab is destroyed instead of left
    /// on the button.
    /// </summary>
    private void ShowEffect(string effectResPath)
    { 
        if(_effectResPath == effectResPath) return;
        _effectResPath = effectResPath;

        Singleton<UIPrefabManager>.Instance.ShowUIPrefab(_effectGraph, _effectResPath, (go) =>
        {
            if(string.IsNullOrEmpty(_effectResPath))
            {
                Singleton<UIPrefabManager>.Instance.DestroyUIPrefab(_effectGraph);
            }
        }, false, false, new Vector3(100, 100, 100));
    }

    /// <summary>
    /// Does nothing when no effect is set; resetting the path afterwards lets a later ShowEffect
    /// with the same path load it again.
    /// </summary>
    private void DestroyEffect()
    {
        if(string.IsNullOrEmpty(_effectResPath)) return;
        Singleton<UIPrefabManager>.Instance.DestroyUIPrefab(_effectGraph);
        _effectResPath = string.Empty;
    }

    /// <summary>
    /// Timer callback. It branches on FunctionId to update the countdown text and stops _timer once
    /// the countdown has ended. Most branches ignore leftTime and compare an absolute end time with
    /// ServerTimeSecInt; only LimitEvent and Season read leftTime.
    /// </summary>
    private void OnTimer(float leftTime, bool isEnd)
    {
        if(_funMeta.FunctionId == EnumFunctionId.TreasureBox)
        {
            // The hint and button effect show only when a reward is available and the open count
            // is below 30; otherwise both are cleared.
            bool isGet = Singleton<TreasureBoxModule>.Instance.isGetReward();
            var openTimes = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_TreasureWorkshopOpenTimes);
            if (isGet && openTimes < 30)
            {
                _treasureText.text = LanguageManager.Get("TreasureBox_Tips6");
                _treasureText.visible = true;
                ShowEffect("Prefab/Effect/UI/fx_Button.prefab");
            }
            else
            {
                _treasureText.text = "";
                _treasureText.visible = false;
                DestroyEffect();
            }
           
            // While no reward is waiting, the remaining seconds replace the text set above; once
            // GetLeftTime reaches 0 the timer stops and the text stays as set above.
            if (isGet == false)
            {
                int sec = Singleton<TreasureBoxModule>.Instance.GetLeftTime();
                if (sec <= 0)
                {
                    if (_timer != null)
                    {
                        _timer.Stop();
                        _timer = null;
                    }
                    
                }
                else
                {
                    // Seconds are formatted by adding them to 1970-01-01. For example, 3725
                    // seconds gives "01:02:05" through HH:mm:ss, and 125 seconds gives "02:05"
                    // through mm:ss, which is used when sec is 3600 or less.
                    DateTime dateTime = new DateTime(1970, 1, 1).AddSeconds(sec);
                    if (sec > 3600)
                    {
                        _treasureText.text = string.Format("[color=#ff0000]{0}[/color]", dateTime.ToString("HH:mm:ss"));
                    }
                    else
                    {
                        _treasureText.text = string.Format("[color=#ff0000]{0}[/color]", dateTime.ToString("mm:ss"));
                    }
                    _treasureText.visible = true;
                }
            }
            
        }
        else if(_funMeta.FunctionId == EnumFunctionId.LimitEvent)
        {
            if(leftTime > 0)
            {
                // customTxt is used as a format string whose {0} receives the remaining time from
                // leftTime.
                _custom.text = string.Format(_menuData.customTxt, Singleton<TimeManager>.Instance.ConvertSecToTimeStr((int)leftTime)); 
                _custom.visible = true;
            }
            else
            {
                if(_timer != null)
                {
                    _timer.Stop();
                    _timer = null;
                }
            }
        }
        else if(_funMeta.FunctionId == EnumFunctionId.LimitTimeActivity)
        {
            // Here countTime holds an absolute close time in server seconds, stored by
            // RefreshTimeLimitActTime.
            if(_menuData.countTime - Singleton<TimeManager>.Instance.ServerTimeSecInt > 0)
            {
                _custom.text = string.Format("[color=#00ff00]{0}[/color]", Singleton<TimeManager>.Instance.GetCountdownTime2((int)_menuData.countTime, false));
            }
            else
            {
                // At zero, RefreshTimeLimitActTime re-reads the close time: a later close time
                // restarts the countdown, and otherwise the text is hidden.
                RefreshTimeLimitActTime();
            }
        }
        else if(_funMeta.FunctionId == EnumFunctionId.TotoroTreasure)
        {
            // Counts down to the TotoroTreasury close time; when that time passes, the timer stops
            // and the text is cleared.
            if(Singleton<TotoroTreasuryModel>.Instance.GetCloseTime() - Singleton<TimeManager>.Instance.ServerTimeSecInt > 0)
            {
                 _custom.text = string.Format("[color=#00ff00]{0}[/color]", Singleton<TimeManager>.Instance.GetCountdownTime2(Singleton<TotoroTreasuryModel>.Instance.GetCloseTime(), false));
            }
            else
            {
                if(_timer != null)
                {
                    _timer.Stop();
                    _timer = null;
                }
                _custom.text = "";
            }
        }
        else if(_funMeta.FunctionId == EnumFunctionId.Season)
        {
            // Season_68 is used while the territory function is not yet open and Season_69 once it
            // is; both format leftTime, which started as the seconds computed in
            // RefreshTerriToryTime.
            if(leftTime > 0)
            {
                int endTime;
                if (!Singleton<TerritoryModel>.Instance.GetIsFunTerriOpen(out endTime))
                {
                    _custom.text = LanguageManager.GetFormat("Season_68", Singleton<TimeManager>.Instance.ConvertSecondToTimeStr((int)leftTime));
                }
                else
                {
                    _custom.text = LanguageManager.GetFormat("Season_69", Singleton<TimeManager>.Instance.ConvertSecondToTimeStr((int)leftTime));
                }
            }
            else
            {
                if(_timer != null)
                {
                    _timer.Stop();
                    _timer = null;
                }
                _custom.text = "";
            }
        }
        else if (_funMeta.FunctionId == EnumFunctionId.FuncSwitchNewTTL)
        {
            // An end time of 0 or less counts as ended, as does any end time at or before the
            // current server time. Ending stops the timer and clears the text; otherwise the text
            // shows the green countdown to endTime. The branches below follow the same rule with
            // their own model's end time.
            var endTime = Singleton<TaoTaoModel>.Instance.GetEndTime();
            var isEndShow = endTime <= 0;
            if (endTime - Singleton<TimeManager>.Instance.ServerTimeSecInt <= 0)
            {
                isEndShow = true;
            }
            
            if(isEndShow)
            {
                if(_timer != null)
                {
                    _timer.Stop();
                    _timer = null;
                }
                _custom.text = "";
            }
            else
            {
                _custom.text = string.Format("[color=#00ff00]{0}[/color]", Singleton<TimeManager>.Instance.GetCountdownTime2(endTime, false));
            }
        }
        else if (_funMeta.FunctionId == EnumFunctionId.FestivalActivity || _funMeta.FunctionId == EnumFunctionId.FestivalActivity_2 || _funMeta.FunctionId == EnumFunctionId.FestivalActivity_3)
        {
            // Shared by all three festival activity ids, since they read one FestivalActivityModel
            // end time.
            var endTime = Singleton<FestivalActivityModel>.Instance.GetEndTime();
            var isEndShow = endTime <= 0;
            if (endTime - Singleton<TimeManager>.Instance.ServerTimeSecInt <= 0)
            {
                isEndShow = true;
            }
            
            if(isEndShow)
            {
                if(_timer != null)
                {
                    _timer.Stop();
                    _timer = null;
                }
                _custom.text = "";
            }
            else
            {
                _custom.text = string.Format("[color=#00ff00]{0}[/color]", Singleton<TimeManager>.Instance.GetCountdownTime2(endTime, false));
            }
        }
        else if (_funMeta.FunctionId == EnumFunctionId.FestivalQksBox)
        {
            var endTime = Singleton<QksBoxModel>.Instance.GetEndTime();
            var isEndShow = endTime <= 0;
            if (endTime - Singleton<TimeManager>.Instance.ServerTimeSecInt <= 0)
            {
                isEndShow = true;
            }
            
            if(isEndShow)
            {
                if(_timer != null)
                {
                    _timer.Stop();
                    _timer = null;
                }
                _custom.text = "";
            }
            else
            {
                _custom.text = string.Format("[color=#00ff00]{0}[/color]", Singleton<TimeManager>.Instance.GetCountdownTime2(endTime, false));
            }
        }
        else if (_funMeta.FunctionId == EnumFunctionId.CandyHouse)
        {
            // Same ended rule as above, written as two separate checks.
            var endTime = Singleton<CandyHouseModel>.Instance.GetEndTime();
            var isEndShow = false;
            if (endTime <= 0)
            {
                isEndShow = true;
            }

            if (endTime - Singleton<TimeManager>.Instance.ServerTimeSecInt <= 0)
            {
                isEndShow = true;
            }
            
            if(isEndShow)
            {
                if(_timer != null)
                {
                    _timer.Stop();
                    _timer = null;
                }
                _custom.text = "";
            }
            else
            {
                _custom.text = string.Format("[color=#00ff00]{0}[/color]", Singleton<TimeManager>.Instance.GetCountdownTime2(endTime, false));
            }
        }
        else if (_funMeta.FunctionId == EnumFunctionId.MagicBox)
        {
            // MagicBox uses the model's close time as its end time.
            var endTime = Singleton<MagicBoxModel>.Instance.GetCloseTime();
            var isEndShow = false;
            if (endTime <= 0)
            {
                isEndShow = true;
            }

            if (endTime - Singleton<TimeManager>.Instance.ServerTimeSecInt <= 0)
            {
                isEndShow = true;
            }
            
            if(isEndShow)
            {
                if(_timer != null)
                {
                    _timer.Stop();
                    _timer = null;
                }
                _custom.text = "";
            }
            else
            {
                _custom.text = string.Format("[color=#00ff00]{0}[/color]", Singleton<TimeManager>.Instance.GetCountdownTime2(endTime, false));
            }
        }
        else if (_funMeta.FunctionId == EnumFunctionId.AliceGift)
        {
            // AliceGift reads its end time from OlympicModule.
            var endTime = Singleton<OlympicModule>.Instance.GetAliceGiftEndTime();
            var isEndShow = false;
            if (endTime <= 0)
            {
                isEndShow = true;
            }

            if (endTime - Singleton<TimeManager>.Instance.ServerTimeSecInt <= 0)
            {
                isEndShow = true;
            }
            
            if(isEndShow)
            {
                if(_timer != null)
                {
                    _timer.Stop();
                    _timer = null;
                }
                _custom.text = "";
            }
            else
            {
                _custom.text = string.Format("[color=#00ff00]{0}[/color]", Singleton<TimeManager>.Instance.GetCountdownTime2(endTime, false));
            }
        }
        else if (_funMeta.FunctionId == EnumFunctionId.ActivityPass)
        {
            // Counts down to the end of the current activity pass.
            var endTime = Singleton<BattlePassModel>.Instance.GetActivityNowPassEndTime();
            var isEndShow = false;
            if (endTime <= 0)
            {
                isEndShow = true;
            }

            if (endTime - Singleton<TimeManager>.Instance.ServerTimeSecInt <= 0)
            {
                isEndShow = true;
            }
            
            if(isEndShow)
            {
                if(_timer != null)
                {
                    _timer.Stop();
                    _timer = null;
                }
                _custom.text = "";
            }
            else
            {
                _custom.text = string.Format("[color=#00ff00]{0}[/color]", Singleton<TimeManager>.Instance.GetCountdownTime2(endTime, false));
            }
        }
        else if (_funMeta.FunctionId == EnumFunctionId.LuckyBingo)
        {
            // LuckyBingo follows the same ended rule as the TaoTao branch.
            var endTime = Singleton<LuckyBingoModel>.Instance.GetEndTime();
            var isEndShow = endTime <= 0;
            if (endTime - Singleton<TimeManager>.Instance.ServerTimeSecInt <= 0)
            {
                isEndShow = true;
            }
            
            if(isEndShow)
            {
                if(_timer != null)
                {
                    _timer.Stop();
                    _timer = null;
                }
                _custom.text = "";
            }
            else
            {
                _custom.text = string.Format("[color=#00ff00]{0}[/color]", Singleton<TimeManager>.Instance.GetCountdownTime2(endTime, false));
            }
            
        }
        else if (_funMeta.FunctionId == EnumFunctionId.SeasonRush)
        {
            // SeasonRush counts down to the rush rank end time.
            var endTime = Singleton<RushRankModel>.Instance.GetSeasonRushRankEndTime();
            var isEndShow = endTime <= 0;
            if (endTime - Singleton<TimeManager>.Instance.ServerTimeSecInt <= 0)
            {
                isEndShow = true;
            }
            
            if(isEndShow)
            {
                if(_timer != null)
                {
                    _timer.Stop();
                    _timer = null;
                }
                _custom.text = "";
            }
            else
            {
                _custom.text = string.Format("[color=#00ff00]{0}[/color]", Singleton<TimeManager>.Instance.GetCountdownTime2(endTime, false));
            }
        }
        else if (_funMeta.FunctionId == EnumFunctionId.LibraAct)
        {
            int endTime = Singleton<LibraActModel>.Instance.ActEndTime;
            //判断是否有神像雕刻目标
            int godTime = Singleton<LibraActModel>.Instance.GetNextGodTime();
            // If the next god time lies within 10 * 60 = 600 seconds, the title switches and the
            // countdown targets godTime. For example, godTime = now + 300 shows the "LibraAct_04"
            // title and a 300-second countdown, while now + 900 restores the meta name and counts
            // to ActEndTime.
            if (godTime > 0 && godTime - Singleton<TimeManager>.Instance.ServerTimeSecInt <= 10 * 60)
            {
                _btnMenu.title = LanguageManager.Get("LibraAct_04");
                endTime = godTime;
            }
            else
            {
                _btnMenu.title = _funMeta.Name;
            }

            // Whether the countdown has ended depends only on ActEndTime, even when the text is
            // counting to godTime.
            var isEndShow = Singleton<LibraActModel>.Instance.ActEndTime - Singleton<TimeManager>.Instance.ServerTimeSecInt <= 0;
            if(isEndShow)
            {
                if(_timer != null)
                {
                    _timer.Stop();
                    _timer = null;
                }
                _custom.text = "";
            }
            else
            {
                _custom.text = string.Format("[color=#00ff00]{0}[/color]", Singleton<TimeManager>.Instance.GetCountdownTime2(endTime, false));
            }
        }
        else if (_funMeta.FunctionId == EnumFunctionId.PddShop)
        {
            // PddShop follows the same ended rule as the TaoTao branch.
            var endTime = Singleton<PddShopModel>.Instance.ActEndTime;
            var isEndShow = endTime <= 0;
            if (endTime - Singleton<TimeManager>.Instance.ServerTimeSecInt <= 0)
            {
                isEndShow = true;
            }
            
            if(isEndShow)
            {
                if(_timer != null)
                {
                    _timer.Stop();
                    _timer = null;
                }
                _custom.text = "";
            }
            else
            {
                _custom.text = string.Format("[color=#00ff00]{0}[/color]", Singleton<TimeManager>.Instance.GetCountdownTime2(endTime, false));
            }
        }
    }
    /// <summary>
    /// Builds the child list for a parent menu and listens for OnClickFunBtn, so any menu click can
    /// collapse this list. _ctShowChild is set before the listener is added, and Destroy removes
    /// the listener only when _ctShowChild is non-null.
    /// </summary>
    private void InitChildView()
    {
        if(_isChild) return;

        _ctShowChild = _btnMenu.GetController("ctShowChild");
        _objChildMenu = _btnMenu.GetChild("objChild").asCom;
        _gListChild = _objChildMenu.GetChild("listMenu").asList;
        UpdateChildView();
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnClickFunBtn, OnHideChildMenu);
    }

    private void OnHideChildMenu(object obj)
    {
        // Resets the child-list controller to index 0 when another menu broadcasts a click.
        if(_ctShowChild != null) _ctShowChild.selectedIndex = 0;
    }

    /// <summary>
    /// Clears the text, refreshes the two RunCheckPower red types on each property change, and then
    /// shows the tower description for the Tower function.
    /// </summary>
    private void RefreshBtnQuickStatus(object obj = null)
    {
        if(_custom != null)
        {
            _custom.text = "";
            _custom.visible = false;
        }
        Singleton<RedManager>.Instance.UpdateRedType(EnumRedType.RunCheckPower);
        Singleton<RedManager>.Instance.UpdateRedType(EnumRedType.RunCheckPower2);
        if (_funMeta.FunctionId == EnumFunctionId.Tower)
        {
            _custom.text = Singleton<DungeonModel>.Instance.GetTowerExpDes();
            _custom.visible = true;
        }
    }
    private void RefreshTreasureBoxText(object obj = null)
    {
        if (_funMeta.FunctionId == EnumFunctionId.TreasureBox)
        {
            // A timer is created only when none exists, so repeated TreasureBoxOp events do not
            // stack timers; it is started explicitly here.
            if (_timer == null)
            {
                _timer = Singleton<TimeManager>.Instance.StartTimer(0, 1f, OnTimer);
                _timer.Start();
            }
            var isGet = Singleton<TreasureBoxModule>.Instance.isGetReward();
            var openTimes = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_TreasureWorkshopOpenTimes);
            if (isGet && openTimes < 30)
            {
                ShowEffect("Prefab/Effect/UI/fx_Button.prefab");
            }
            else
            {
                DestroyEffect();
            }
        }
        else
        {
            if (_treasureText != null)
            {
                _treasureText.text = "";
                _treasureText.visible = false;
            }
            if (_timer != null)
            {
                _timer.Stop();
                _timer = null;
            }
        }
    }

    /// <summary>
    /// Rebuilds child views from scratch. Old children are released first, so a rebuild never
    /// leaves duplicate views or red bindings. Each Subset id is looked up in FunctionUnlockDB and
    /// kept only when found and unlocked. With none unlocked, the method returns without touching
    /// the list.
    /// </summary>
    private void UpdateChildView()
    {
        RemoveChlidBtns();

        if(_funMeta.InterfaceId > 0) return;

        List<FunctionUnlockMeta> canOpenList = new List<FunctionUnlockMeta>();
        for (int i = 0; i < _funMeta.Subset.Count; i++)
        {
            FunctionUnlockMeta meta = Singleton<DaoManager>.Instance.Query(DBName.FunctionUnlockDB, (int)_funMeta.Subset[i]) as FunctionUnlockMeta;
            if(meta != null && Singleton<FunOpenManager>.Instance.CheckFunOpen(meta.FunctionId, false))
            {
                canOpenList.Add(meta);
            }
        } 

        if(canOpenList.Count == 0)
        {
            return;
        }

        // Setting numItems creates the list's buttons, and each is wrapped in a child ComMenuView
        // in order. The first button's size is used for every item in the layout math below.
        _gListChild.numItems = canOpenList.Count;
        float itemWidth = 0;
        float itemHeight = 0;
        for (int i = 0; i < canOpenList.Count; i++)
        {
            GButton btn = _gListChild.GetChildAt(i).asButton;
            if(i == 0)
            {
                itemWidth = btn.width;
                itemHeight = btn.height;
            }
            ComMenuView childView = new ComMenuView(btn, canOpenList[i], true);
            _listChildMenu.Add(childView);
        }

        // For top menus the list grows in rows of columnCount items. For example, 5 items with
        // columnCount 3 give rows = 4 / 3 + 1 = 2, height = 2h + 1 lineGap, and width = 3w + 2
        // columnGap.
        if(_funMeta.AreaPosType == EMenuPosType.Top)
        {
            int row = (canOpenList.Count -1) / _gListChild.columnCount + 1;
            
            _gListChild.height = row * itemHeight + (row - 1) * _gListChild.lineGap; 

            int col = _gListChild.columnCount;
            if (canOpenList.Count < col )
            {
                col = canOpenList.Count;
            }
            _gListChild.width = col * itemWidth + (col - 1) * _gListChild.columnGap;
        }
        else
        {
            // Other menus grow in columns of lineCount items. For example, 5 items with lineCount
            // 2 give col = 4 / 2 + 1 = 3, width = 3w + 2 columnGap, and height = 2h + 1 lineGap.
            int col = (canOpenList.Count -1) / _gListChild.lineCount + 1;
            _gListChild.width = col * itemWidth + (col - 1) * _gListChild.columnGap;
            
            int row = _gListChild.lineCount;
            if (canOpenList.Count < row)
            {
                row = canOpenList.Count;
            }
            _gListChild.height = row * itemHeight + (row - 1) * _gListChild.lineGap; 
        }

    }

    /// <summary>
    /// Click handler. It collapses other menus, checks that the hero is alive, and then toggles
    /// this menu's child list or opens its target.
    /// </summary>
    private void OnClickMenu(EventContext context)
    {
        // The broadcast fires only when this menu has no child list or its list is hidden. It runs
        // before the toggle below, so this menu's own OnHideChildMenu reset happens before it
        // switches itself to Show.
        if(_ctShowChild == null || _ctShowChild.selectedIndex == (int)EMenuState.Hide)
        {
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnClickFunBtn);
        }

        // Stops the click from bubbling further up the display tree.
        context.StopPropagation();

        // 验证逻辑
        if(Singleton<HeroModel>.Instance.GetIsDie())
        {
            // A dead hero only sees a tip; the collapse broadcast above has already run.
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("GuildDungeon_23"));
            return;
        }

        if(_ctShowChild != null)
        {
            // Showing the list rebuilds the children, so sub-functions unlocked since the last
            // opening appear.
            if(_ctShowChild.selectedIndex == (int)EMenuState.Hide)
            {
                _ctShowChild.selectedIndex = (int)EMenuState.Show;
                UpdateChildView();
            }
            else
            {
                _ctShowChild.selectedIndex = (int)EMenuState.Hide;
            }
        }
        else
        {
            if (_funMeta.FunctionId == EnumFunctionId.Guild)
            {
                // Without a guild on a map where IsKFMap is true, a tip is shown and no panel
                // opens. Otherwise the members panel opens when the player has a guild, and the
                // join panel opens when not.
                if (Singleton<GuildModel>.Instance.HasGuild() == false && Singleton<MapModel>.Instance.IsKFMap())
                {
                    Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("FunOpenUnlock_Close_KuaFu");
                    return;
                }
                MonoSingleton<UIMgr>.Instance.ShowPanel(Singleton<GuildModel>.Instance.HasGuild() ? UIDefine.GuildMembersManagedPanel : UIDefine.GuildJoinPanel);
            }
            else if(_funMeta.FunctionId == EnumFunctionId.RollTask)
            {
                if(Singleton<TaskModule>.Instance.currentRollData != null)
                {
                    // Roll id 10 with its task over shows a tip; any other active roll opens the
                    // round-task view, and with no active roll a new accept request is sent.
                    if(Singleton<TaskModule>.Instance.currentRollData.rollId == 10 && Singleton<TaskModule>.Instance.currentRollData.IsTaskOver())
                    {
                        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("RollTaskTip_6")); 
                    }else
                        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnOpenRoundTaskView, Singleton<TaskModule>.Instance.currentRollData);  
                }
                else
                {
                    Singleton<TaskModule>.Instance.SendRollTaskNewAccept(true);
                }
            }
            else if (_funMeta.FunctionId == EnumFunctionId.GlobalBossTips)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("FunOpenUnlock_Close");
            }
            else if (_funMeta.FunctionId == EnumFunctionId.Abattoir)
            {
                var todayTime = Singleton<TimeManager>.Instance.GetTodayTimeSecond();
                // Blocked for GetTodayTimeSecond values from 14400 to 21600 inclusive; otherwise
                // path finding stops and a transfer progress bar sends the transmit request when
                // it completes.
                if (todayTime >= 4 * 3600 && todayTime <= 6 * 3600)
                {
                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("MonsterSiege_1"));
                    return;
                }
                Singleton<AIFindPathModel>.Instance.StopFindPath();
                Singleton<ToolManager>.Instance.ShowTransferProgramBar(() =>
                {
                    Singleton<CharModule>.Instance.SendTransmitReq((int)ECity.ROLL, (int)ECityNpc.ABATTOIR);
                }, -1f, "MainViewTihsi_3");

            }
            else
            {
                Singleton<InterfaceJumpManager>.Instance.JumpInterface(_funMeta.InterfaceId);
            }
        }

        // Right-area menus also broadcast OnClickRightFunBtn after the action; the early returns
        // above skip it.
        if(_funMeta.AreaPosType == EMenuPosType.Right)
        {
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnClickRightFunBtn);
        }
    }

    private void AddRedTypeBind()
    {
        // The red dot covers the function itself plus every sub-function, so a parent lights up
        // when any child needs attention. TreasureBox and Bag pass 0 and 9, and all others pass 20
        // and 20.
        List<EnumFunctionId> redFunIdList = new List<EnumFunctionId>(){_funMeta.FunctionId};
        redFunIdList.AddRange(_funMeta.Subset);
        if (_funMeta.FunctionId == EnumFunctionId.TreasureBox || _funMeta.FunctionId == EnumFunctionId.Bag)
            Singleton<RedManager>.Instance.AddObjectBindByFunId(_btnMenu, redFunIdList, 0, 9);
        else
            Singleton<RedManager>.Instance.AddObjectBindByFunId(_btnMenu, redFunIdList, 20, 20);
    }
    private void RemoveRedTypeBind()
    {
        Singleton<RedManager>.Instance.RemoveObjectBind(_btnMenu);
    }

    /// <summary>
    /// Releases each child's red binding and listeners through OnDestroy, then empties the list.
    /// </summary>
    private void RemoveChlidBtns()
    {
        for (int i = 0; i < _listChildMenu.Count; i++)
        {
            _listChildMenu[i].RemoveRedTypeBind();
            _listChildMenu[i].OnDestroy();
        }
        _listChildMenu.Clear();
    }

    /// <summary>
    /// Full teardown. It releases the effect, the children, this button's red binding and the
    /// child-list listener (resetting the controller to Hide), then runs OnDestroy for the
    /// constructor's listeners and the timer.
    /// </summary>
    public void Destroy()
    {
        DestroyEffect();
        RemoveChlidBtns();
        RemoveRedTypeBind();

        if(_ctShowChild != null)
        {
            _ctShowChild.selectedIndex = (int)EMenuState.Hide;
            MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.OnClickFunBtn, OnHideChildMenu);
        }

        OnDestroy();
    }

    /// <summary>
    /// Mirrors the constructor's Tower, TreasureBox and AllianceWill listener registrations. It
    /// also stops the timer, clears both text fields and drops menu data, so GetDataId and
    /// GetDataState return their defaults afterwards.
    /// </summary>
    private void OnDestroy()
    {
        if(_custom != null)
        {
            _custom.text = "";
            _custom.visible = false;
        }

        if(_funMeta.FunctionId == EnumFunctionId.Tower)
        {
            Singleton<PropertyObserverManager>.Instance.RemoveMineListener(1419, RefreshBtnQuickStatus);
        }
        if(_funMeta.FunctionId == EnumFunctionId.TreasureBox)
        {
            MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.TreasureBoxOp, RefreshTreasureBoxText);
        }
        if(_funMeta.FunctionId == EnumFunctionId.AllianceWill)
        {
            Singleton<PropertyObserverManager>.Instance.RemoveMineListener(1103, RefreshBlessText);
        }

        if(_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }
        if (_treasureText != null) 
        {
            _treasureText.text = "";
            _treasureText.visible = false;
        }
        _menuData = null;
    }


    //外部接口
    public GButton GetButton()
    {
        return _btnMenu;
    }

    /// <summary>
    /// Returns the button of the first child whose FunctionId matches, or null when nothing matches
    /// or this menu has no children.
    /// </summary>
    public GButton GetChildButton(EnumFunctionId id)
    {
        for (int i = 0; i < _listChildMenu.Count; i++)
        {
            if(_listChildMenu[i]._funMeta.FunctionId == id)
                return _listChildMenu[i].GetButton();
        }
        return null;
    }

    /// <summary>
    /// Replaces title and icon from the menu data. A positive countTime restarts the timer with
    /// countTime as its first argument and shows the button effect. Otherwise the timer stops,
    /// customTxt is shown as plain text and the effect is removed.
    /// </summary>
    public void SetMenuData(MenuData data)
    {
        _menuData = data;
        _btnMenu.title = _menuData.title;
        if(_funMeta.FunctionId == EnumFunctionId.FestivalActivity)
        {
            _btnMenu.icon = "UI/FestivalActivity/icon_jrhd.png";
        }
        else
        {
            _btnMenu.icon = string.Format("ui://CommonMainIcon/{0}", _menuData.icon);
        }

        if(_menuData.countTime > 0)
        {
            if(_timer != null)
            {
                _timer.Stop();
                _timer = null;
            }

            _timer = Singleton<TimeManager>.Instance.StartTimer(_menuData.countTime, 1, OnTimer);
            SetBtnEffShow(true);
        }
        else
        {
            if(_timer != null)
            {
                _timer.Stop();
                _timer = null;
            }
            _custom.text = _menuData.customTxt;
            _custom.visible = true;
            SetBtnEffShow(false);
        }
     
    }

    /// <summary>
    /// Returns 0 when no menu data has been set or after OnDestroy.
    /// </summary>
    public int GetDataId()
    {
        if(_menuData == null) return 0;
        return _menuData.id;
    }

    public EnumEventState GetDataState()
    {
        if(_menuData == null) return EnumEventState.None;
        return _menuData.state;
    }

    private void SetBtnEffShow(bool isShow)
    {
        if(isShow)
        {
            ShowEffect("Prefab/Effect/UI/fx_Button.prefab");
        }
        else
        {
            DestroyEffect();
        }
      
    }

    /// <summary>
    /// Stops any running timer, then stores the recharge module's close time in
    /// _menuData.countTime, creating the data object if needed. With a close time at or before
    /// server time, for example close 1000 at server time 1000, the text hides and no timer starts.
    /// Otherwise OnTimer counts down to it.
    /// </summary>
    private void RefreshTimeLimitActTime()
    {
        _custom.visible = true;
        if(_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }

        if(_menuData == null) 
        {
            _menuData = new MenuData();
        }
        _menuData.countTime = Singleton<RechargeModule>.Instance.GetTimeLimitActCloseTime();
        if(_menuData.countTime - Singleton<TimeManager>.Instance.ServerTimeSecInt <= 0)
        {
            _custom.visible = false;
            return;
        }

        _timer = Singleton<TimeManager>.Instance.StartTimer(0, 1, OnTimer);
    }

    private void RefreshTotoroTreasureActTime()
    {
        _timer = Singleton<TimeManager>.Instance.StartTimer(0, 1, OnTimer);
        _custom.visible = true;
    }

    /// <summary>
    /// Counts toward the territory-war function when the territory is open but TerritoryWar is
    /// still locked, and toward openTime when the territory is closed on server day 4 or later.
    /// Before day 4 with the territory closed, or open with TerritoryWar unlocked, the timer stops
    /// and the text is hidden. The seconds left are passed as the timer's first argument.
    /// </summary>
    private void RefreshTerriToryTime()
    {
        var isOpen = Singleton<TerritoryModel>.Instance.GetIsFunTerriOpen(out var openTime);
        var isNowOpen = Singleton<TimeManager>.Instance.GetServerOpenDayCount() >= 4;

        if (isOpen || isNowOpen == false)
        {
            if(isOpen && Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.TerritoryWar) == false)
            {
                int terriFunOpenTime = Singleton<TerritoryModel>.Instance.GetTerriWarFunOpenTime();
                _timer = Singleton<TimeManager>.Instance.StartTimer(terriFunOpenTime - Singleton<TimeManager>.Instance.ServerTimeSecInt, 1, OnTimer);
                _custom.visible = true;
            }
            else
            {
                if(_timer != null) 
                {
                    _timer.Stop();
                    _timer = null;
                }
                _custom.visible = false;
                _custom.text = "";
            }
        }
        else
        {
            _timer = Singleton<TimeManager>.Instance.StartTimer(openTime - Singleton<TimeManager>.Instance.ServerTimeSecInt, 1, OnTimer);
            _custom.visible = true;
        }
    }

    private void RefreshTaoTaoTime()
    {
        _timer = Singleton<TimeManager>.Instance.StartTimer(0, 1, OnTimer);
        _custom.visible = true;
    }


    private void RefreshFestivalActivityTime()
    {
        _timer = Singleton<TimeManager>.Instance.StartTimer(0, 1, OnTimer);
        _custom.visible = true;
    }
    
    private void RefreshQksBoxTime()
    {
        _timer = Singleton<TimeManager>.Instance.StartTimer(0, 1, OnTimer);
        _custom.visible = true;
    }
    
    private void RefreshCandyHouseTime()
    {
        _timer = Singleton<TimeManager>.Instance.StartTimer(0, 1, OnTimer);
        _custom.visible = true;
    }
    
    private void RefreshMagicBoxTime()
    {
        _timer = Singleton<TimeManager>.Instance.StartTimer(0, 1, OnTimer);
        _custom.visible = true;
    }
    
    private void RefreshActivityPassTime()
    {
        _timer = Singleton<TimeManager>.Instance.StartTimer(0, 1, OnTimer);
        _custom.visible = true;
    }
    
    private void RefreshLuckyBingoTime()
    {
        _timer = Singleton<TimeManager>.Instance.StartTimer(0, 1, OnTimer);
        _custom.visible = true;
    }
    
    private void RefreshSeasonRushTime()
    {
        _timer = Singleton<TimeManager>.Instance.StartTimer(0, 1, OnTimer);
        _custom.visible = true;
    }
    
    /// <summary>
    /// Generic countdown start used by AliceGift, LibraAct and PddShop; their OnTimer branches
    /// compute the remaining time from server time on each tick.
    /// </summary>
    private void StartTimer()
    {
        _timer = Singleton<TimeManager>.Instance.StartTimer(0, 1, OnTimer);
        _custom.visible = true;
    }
}
