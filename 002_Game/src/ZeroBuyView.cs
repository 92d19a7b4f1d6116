/*
 * Shows the zero-price gift list with a single countdown. UpdateUI asks ZeroBuyModel which
 * ZeroGiftDB rows are open now and refreshes the list. A half-second timer then counts down either
 * to the first gift's start or to its end. When the start countdown runs out, the timer calls
 * UpdateUI again to switch to the end countdown; when the end countdown runs out, the timer stops.
 * The OnZeroBuyInfoData event also re-runs UpdateUI, and removing listeners stops both the view
 * timer and every item's timer.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
public class ZeroBuyView:UIPanelBase
{
    private MidZeroBuyView _uiMid;
    private Dictionary<int, ZeroBuyGiftItem> _items = new Dictionary<int, ZeroBuyGiftItem>();
    private Timer _timerBuy;
    private int _endTime;
    
    private List<ZeroGiftMeta> _metas = new List<ZeroGiftMeta>();
    private bool _isTimerBuy;
    
    public override void OnInitUIMid()
    {
        _uiMid = new MidZeroBuyView(view);
    }
    public override void OnCreate(object obj = null)
    {
        _uiMid.btnTip.onClick.Set(() =>
        {
            Singleton<ToolManager>.Instance.ShowInterfaceHelpById("ZeroBuy_Tips");
        });
        _uiMid.listGift.itemRenderer = OnItemRender;
    }
    private void OnItemRender(int index, GObject item)
    {
        // Wrappers are cached by list index, so each index is wrapped once, using the GObject it
        // first renders into.
        if (!_items.ContainsKey(index))
        {
            ZeroBuyGiftItem itemCom = new ZeroBuyGiftItem();
            itemCom.Awake(item.asCom);
            _items.Add(index,itemCom);
        }
        
        ZeroBuyGiftItem com = _items[index];
        com.SetData(_metas[index]);
        com.Show(0);
    }
    public override void OnShow(object obj = null)
    {
        UpdateUI();
    }
    private void UpdateUI(object obj = null)
    {
        var oldModeis = _metas;
        var allGifts = Singleton<DaoManager>.Instance.QueryAll(DBName.ZeroGiftDB);
        _metas = Singleton<ZeroBuyModel>.Instance.GetCurOpenList(allGifts);
        if (_metas.Count == 0)
        {
            _uiMid.txtTimeBuy.text = LanguageManager.Get("TotoroTreasury_8");
            // When nothing is open any more, the previous gifts stay in the list instead of being
            // cleared.
            if (oldModeis.Count > 0)
            {
                _metas = oldModeis;
                _uiMid.listGift.numItems = _metas.Count;
            }
            StopTimer();
            return;
        }

        _endTime = int.MaxValue;
       (var startTime, var endTime) = Singleton<ZeroBuyModel>.Instance.GetEndTime(_metas[0]);
       // Before the first gift's start time, the timer counts down to the start and sets
       // _isTimerBuy so that OnTimer refreshes when the gift opens. After the start, it counts
       // down to the gift's end.
       if (startTime - Singleton<TimeManager>.Instance.ServerTimeSecInt > 0)
       {
           _endTime = System.Math.Min(_endTime, startTime);
           _uiMid.wordLable.text = LanguageManager.Get("ZeroBuy_1");
           _isTimerBuy = true;
       }
       else
       {
           _endTime = System.Math.Min(_endTime, endTime);
           _uiMid.wordLable.text = LanguageManager.Get("ZeroBuy_2");
           _isTimerBuy = false;
       }
        // A running timer is kept, so a refresh called from OnTimer does not restart it.
        if (_timerBuy == null)
        {
            StartTimer();
        }
        _uiMid.listGift.numItems = _metas.Count;
    }
    
    private void StartTimer()
    {
        StopTimer();
        _timerBuy = Singleton<TimeManager>.Instance.StartTimer(0f,0.5f,OnTimer);
    }

    private void OnTimer(float arg1, bool arg2)
    {
        if (_endTime- Singleton<TimeManager>.Instance.ServerTimeSecInt > 0)
        {
            _uiMid.txtTimeBuy.text = Singleton<TimeManager>.Instance.GetCountdownTime(_endTime,false,true);
        }
        else
        {
            if (_isTimerBuy)
            {
                UpdateUI();
            }
            else
            {
                StopTimer();
            }
        }
    }
    
    private void StopTimer()
    {
        if (_timerBuy != null)
        {
            _timerBuy.Stop();
            _timerBuy = null;
        }
    }
    private void StopItemTimer()
    {
        // Looks items up by keys 0 to Count - 1, which are the render indices stored by
        // OnItemRender.
        for (int i = 0; i < _items.Count; i++)
        {
            _items[i].StopTimer();
        }
    }
    public override void OnAddUIListener()
    {
        StartTimer();
        AddListener(UIEventType.OnZeroBuyInfoData, UpdateUI); 
    }
    public override void OnRemoveUIListener()
    {
        StopTimer();
        StopItemTimer();
        RemoveListener(UIEventType.OnZeroBuyInfoData, UpdateUI); 
    }
}
