/*
 * Shows the player's amounts of a set of currencies as buttons in a FairyGUI list, each with an
 * add sub-button. SetMoneyTypes rebuilds the buttons, maps each currency to its button, subscribes
 * to changes and fills in the counts. A currency with a PropId above zero listens for its own
 * property change. All other currencies share one bag-change listener. Both listener paths end in
 * TweenValue, which animates the shown number toward the new amount. OnEnable and OnDisable must
 * be paired: OnEnable re-runs SetMoneyTypes, and OnDisable kills tweens and unsubscribes.
 */
using FairyGUI;
using Proto;
using System.Collections.Generic;

public class CommonMoneyBarCom
{
    private GComponent _root;
    private GList _listMoney;
    /// <summary>
    /// Currencies currently shown; when the constructor gets null this becomes gold coin, diamond
    /// and bind diamond.
    /// </summary>
    private MoneyTypeInfo[] _moneyTypes;
    /// <summary>
    /// Keyed by the MoneyTypeInfo itself, so passing the same currency twice makes the Add in
    /// SetMoneyTypes throw.
    /// </summary>
    private Dictionary<MoneyTypeInfo, GButton> _dictMoneyBtns = new Dictionary<MoneyTypeInfo, GButton>();
    /// <summary>
    /// Makes AddListeners and RemoveListeners run only once each between toggles, so repeated
    /// enable or disable calls do not subscribe twice or unsubscribe unmatched handlers.
    /// </summary>
    private bool _isRegistListener = false;
    /// <summary>
    /// Holds at most one running tween per currency; an entry is removed when the tween completes,
    /// is killed, or StopTweeners runs.
    /// </summary>
    private Dictionary<MoneyTypeInfo, GTweener> _dictTweener = new Dictionary<MoneyTypeInfo, GTweener>();
    /// <summary>
    /// Gold cap, read once here; a gold amount at or above it switches the button's ctMax
    /// controller to index 1.
    /// </summary>
    private int _maxGold;

    public CommonMoneyBarCom(GComponent root, MoneyTypeInfo[] moneyTypes = null)
    {
        _root = root;
        InitView();
        if (moneyTypes == null)
        {
            _moneyTypes = new MoneyTypeInfo[]
            {
                Constant.MoneyType.GoldCoin,
                Constant.MoneyType.Diamond,
                Constant.MoneyType.BindDiamond
            };
        }
        else
        {
            _moneyTypes = moneyTypes;
        }
        _maxGold = GlobalDao.GetGlobal().GoldLimit;
    }

    private void InitView()
    {
        _listMoney = _root.GetChild("listMoney").asList;
    }

    /// <summary>
    /// Sets every button's title directly from ItemModel with no animation. It uses the item count
    /// even for property-backed currencies.
    /// </summary>
    public void UpdateMoneyCount()
    {
        foreach (var item in _dictMoneyBtns)
        {
            long count = Singleton<ItemModel>.Instance.GetItemCount(item.Key.ItemId);
            item.Value.title = LanguageManager.ConvertNum(count);
            var ct = item.Value.GetController("ctMax");
            // With a cap of 1000000, a gold count of exactly 1000000 selects index 1. Every other
            // currency always gets index 0.
            if (item.Key == Constant.MoneyType.GoldCoin && count >= _maxGold)
            {
                ct.selectedIndex = 1;
            }
            else
            {
                ct.selectedIndex = 0;
            }
        }
    }

    public void OnEnable()
    {
        // Rebuilding here re-subscribes the listeners that OnDisable removed and refreshes counts
        // that may have changed while hidden.
        SetMoneyTypes(_moneyTypes);
    }

    public void OnDisable()
    {
        StopTweeners();
        RemoveListeners();
    }

    private void StopTweeners()
    {
        foreach (var item in _dictTweener)
        {
            item.Value.Kill();
        }
        // Cleared after the loop because a dictionary cannot be modified while it is being
        // enumerated.
        _dictTweener.Clear();
    }

    public void SetMoneyTypes(params MoneyTypeInfo[] moneyTypes)
    {
        StopTweeners();
        // Must run before _moneyTypes is replaced: RemoveListeners walks _moneyTypes to find what
        // to unsubscribe, and with the new array it would miss the old currencies' handlers.
        RemoveListeners();
        _dictMoneyBtns.Clear();
        _moneyTypes = moneyTypes;
        // Setting numItems makes the list hold exactly this many children, so GetChildAt(i) below
        // is valid for every i.
        _listMoney.numItems = _moneyTypes.Length;
        for (int i = 0; i < _moneyTypes.Length; i++)
        {
            // The click lambda captures this per-iteration local. Capturing the loop counter
            // instead would read its final value, equal to Length, once the loop ends.
            var type = _moneyTypes[i]; //MUST!
            var btn = _listMoney.GetChildAt(i).asButton;
            _dictMoneyBtns.Add(type, btn);
            btn.icon = type.Icon;
            btn.onClick.Set(() =>
            {
                Singleton<ToolManager>.Instance.ShowItemTip(type.ItemId);
            });
            var btnAdd = btn.GetChild("btnAdd").asButton;
            // The item id rides on the add button so the shared OnClickAdd handler can tell which
            // currency was pressed.
            btnAdd.data = type.ItemId;
            btnAdd.visible = type.ShowAddBtn;
            // Set replaces any earlier handler, so list items reused across SetMoneyTypes calls do
            // not pile up handlers.
            btnAdd.onClick.Set(OnClickAdd);
        }
        AddListeners();
        UpdateMoneyCount();
    }

    private void OnClickAdd(EventContext context)
    {
        // Stops the click from bubbling to the parent money button, which would otherwise also
        // open the item tip.
        context.StopPropagation();
        var sender = context.sender as GButton;
        var itemId = (int)sender.data;
        var moneyType = Singleton<ToolManager>.Instance.GetMoneyTypeByItemId(itemId);
        // Gold and diamond only show the not-open tip, the guild currency opens the conversion
        // panel, and any other currency does nothing.
        if (moneyType == Constant.MoneyType.GoldCoin)
        {
            Singleton<ToolManager>.Instance.ShowFunUnOpenTip();
            return;
        }
        if (moneyType == Constant.MoneyType.Diamond)
        {
            Singleton<ToolManager>.Instance.ShowFunUnOpenTip();
            return;
        }
        if (moneyType == Constant.MoneyType.GuildAoKeLaCoin)
        {
            UIMgr.Instance.ShowPanel(UIDefine.GuildConvertResView);
        }
    }

    private void AddListeners()
    {
        if (_isRegistListener)
        {
            return;
        }
        _isRegistListener = true;
        // Becomes true if any currency lacks a positive PropId; a single bag listener then serves
        // all of them.
        bool haveNormalProp = false;
        for (int i = 0; i < _moneyTypes.Length; i++)
        {
            var type = _moneyTypes[i]; //MUST
            if (type.PropId > 0)
            {
                Singleton<PropertyObserverManager>.Instance.AddMineListener(type.PropId, UpdatePropItemCount);
            }
            else
            {
                haveNormalProp = true;
            }
        }
        if (haveNormalProp)
        {
            UIMgr.Instance.AddListener(UIEventType.OnBagChange, UpdateBagItemCount);
        }
    }

    /// <summary>
    /// Mirrors AddListeners over the same _moneyTypes, so each subscription made there gets a
    /// matching removal.
    /// </summary>
    private void RemoveListeners()
    {
        if (!_isRegistListener)
        {
            return;
        }
        _isRegistListener = false;
        bool haveNormalProp = false;
        for (int i = 0; i < _moneyTypes.Length; i++)
        {
            var type = _moneyTypes[i]; //MUST
            if (type.PropId > 0)
            {
                Singleton<PropertyObserverManager>.Instance.RemoveMineListener(type.PropId, UpdatePropItemCount);
            }
            else
            {
                haveNormalProp = true;
            }
        }
        if (haveNormalProp)
        {
            UIMgr.Instance.RemoveListener(UIEventType.OnBagChange, UpdateBagItemCount);
        }
    }

    /// <summary>
    /// Runs on any bag change and re-reads the count of every currency with PropId 0, whether or
    /// not its amount changed; TweenValue ignores unchanged values.
    /// </summary>
    private void UpdateBagItemCount(object data)
    {
        for (int i = 0; i < _moneyTypes.Length; i++)
        {
            var type = _moneyTypes[i];
            if (type.PropId == 0)
            {
                TweenValue(type, Singleton<ItemModel>.Instance.GetItemCount(type.ItemId));
            }
        }
    }

    /// <summary>
    /// Updates only the first button whose PropId equals the changed property code.
    /// </summary>
    private void UpdatePropItemCount(PropertyData.Property prop)
    {
        foreach (var item in _dictMoneyBtns)
        {
            if (item.Key.PropId == (int)prop.propCode)
            {
                TweenValue(item.Key, prop.intVal);
                return;
            }
        }
    }

    /// <summary>
    /// If a tween is running for this currency, it is killed and the title jumps straight to val.
    /// Otherwise the current title is parsed as a long. A plain number such as "500" with val 800
    /// starts a one-second linear tween from 500 to 800. A title that does not parse as a long is
    /// overwritten with val directly.
    /// </summary>
    private void TweenValue(MoneyTypeInfo moneyType, long val)
    {
        GButton btnMoney;
        if (_dictMoneyBtns.TryGetValue(moneyType, out btnMoney))
        {
            GTweener tw;
            if (_dictTweener.TryGetValue(moneyType, out tw))
            {
                tw.Kill();
                _dictTweener.Remove(moneyType);
                btnMoney.title = LanguageManager.ConvertNum(val);
            }
            else
            {
                long curVal;
                if (long.TryParse(btnMoney.title, out curVal))
                {
                    if (curVal != val)
                    {
                        tw = GTween.ToDouble(curVal, val, 1);
                        _dictTweener.Add(moneyType, tw);
                        tw.SetEase(EaseType.Linear);
                        tw.OnUpdate(() =>
                        {
                            // The tween runs on doubles, so each frame truncates back to long
                            // before formatting.
                            btnMoney.title = LanguageManager.ConvertNum((long)tw.value.d);
                        });
                        tw.OnComplete(() =>
                        {
                            // Drops the finished entry so the next change starts a new tween
                            // instead of taking the kill-and-snap path.
                            if (_dictTweener.ContainsKey(moneyType))
                            {
                                _dictTweener.Remove(moneyType);
                            }
                        });
                    }
                }
                else
                {
                    btnMoney.title = LanguageManager.ConvertNum(val);
                }
            }
            // Uses the target value rather than the animated one, so the max state shows at the
            // start of a gold tween.
            var ct = btnMoney.GetController("ctMax");
            if (moneyType == Constant.MoneyType.GoldCoin && val >= _maxGold)
            {
                ct.selectedIndex = 1;
            }
            else
            {
                ct.selectedIndex = 0;
            }
        }
    }
}
