/*
 * Shows floating tip lines of two kinds, text and item, each with a waiting queue and a showing
 * queue. OnShow puts the string into the waiting queue for its kind. A per-frame timer registered
 * in OnCreate moves at most one waiting entry into view per 0.3 seconds per kind, and retires at
 * most one entry per kind per frame once it has been shown for more than 1.25 seconds. Retired
 * labels return to a shared pool. New labels are created from the Common package, added under the
 * view, and reused after that.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

public class CommonTipLineView : UIPanelBase
{

    private struct TipLineData
    {
        public PageTypeTipLine pageType;
        public string text;
        public float startTime;
        public GLabel obj;
    }

    Queue<TipLineData> _queueWaitTxt = new Queue<TipLineData>();
    Queue<TipLineData> _queueShowTxt = new Queue<TipLineData>();
    Queue<TipLineData> _queueWaitItem = new Queue<TipLineData>();
    Queue<TipLineData> _queueShowItem = new Queue<TipLineData>();
    Stack<GLabel> _objPool = new Stack<GLabel>();

    float _lastShowTimeTxt;
    float _lastShowTimeItem;
    /// <summary>
    /// Minimum background width for a tip label.
    /// </summary>
    float _lableMinWidth = 500;

    public override void OnCreate(object obj = null)
    {
        view.Center();

        Timers.inst.AddUpdate(OnTimer);
    }

    public override void OnShow(int pageType, object obj = null)
    {
        // obj must be a string; a different type throws at the cast.
        string text = (string)obj;
        AddText((PageTypeTipLine)pageType, text);
    }

    private void AddText(PageTypeTipLine pageType, string text)
    {
        if (pageType == PageTypeTipLine.Text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            TipLineData _temp = new TipLineData
            {
                text = text,
                pageType = pageType,
            };
            _queueWaitTxt.Enqueue(_temp);
        }
        else if (pageType == PageTypeTipLine.Item)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            TipLineData _temp = new TipLineData
            {
                text = text,
                pageType = pageType,
            };
            _queueWaitItem.Enqueue(_temp);
        }
    }

    private void OnTimer(object param)
    {
        OnTextRefresh();
        OnItemRefresh();
    }

    private void OnTextRefresh()
    {
        var time = Time.time;
        if (_queueShowTxt.Count > 0)
        {
            // Only the head of the queue is checked. Entries are enqueued in start-time order, so
            // the head is always the oldest.
            TipLineData _temp = _queueShowTxt.Peek();
            if (time - _temp.startTime > 1.25f)
            {
                _temp.obj.visible = false;
                _objPool.Push(_temp.obj);
                _queueShowTxt.Dequeue();
            }
        }
        if (_queueWaitTxt.Count > 0)
        {
            if (time - _lastShowTimeTxt > 0.3f)
            {
                _lastShowTimeTxt = time;
                TipLineData _temp = _queueWaitTxt.Dequeue();
                var com = GetObj();
                com.GetController("cUi").selectedIndex = (int)_temp.pageType;
                com.title = _temp.text;
                (com.GetChild("n2").asImage).width = Mathf.Max((com.GetChild("title").width + 50), _lableMinWidth);
                com.SetXY(0, 0);
                com.GetTransition("ts").Play();
                _temp.startTime = time;
                _temp.obj = com;
                _queueShowTxt.Enqueue(_temp);
            }
        }
    }

    private void OnItemRefresh()
    {
        var time = Time.time;
        if (_queueShowItem.Count > 0)
        {
            TipLineData _temp = _queueShowItem.Peek();
            if (time - _temp.startTime > 1.25f)
            {
                _temp.obj.visible = false;
                _objPool.Push(_temp.obj);
                _queueShowItem.Dequeue();
            }
        }
        if (_queueWaitItem.Count > 0)
        {
            if (time - _lastShowTimeItem > 0.3f)
            {
                _lastShowTimeItem = time;
                TipLineData _temp = _queueWaitItem.Dequeue();
                var com = GetObj();
                com.GetController("cUi").selectedIndex = (int)_temp.pageType;
                com.GetChild("title2").asTextField.text = _temp.text;
                // Item tips sit left of centre by 350 scaled by the UI scale, and 300 down. At
                // scale 1 that is (-350, 300), while text tips sit at (0, 0).
                var offx = -350f * MonoSingleton<UIMgr>.Instance.GetUIScale().x;
                com.SetXY(offx, 300);
                com.GetTransition("ts").Play();
                _temp.startTime = time;
                _temp.obj = com;
                _queueShowItem.Enqueue(_temp);
            }
        }
    }

    private GLabel GetObj()
    {
        GLabel com;
        if (_objPool.Count > 0)
        {
            com = _objPool.Pop();
        }
        else
        {
            com = UIPackage.CreateObject("Common", "objTipLine").asLabel;
            view.AddChild(com);
        }
        com.visible = true;
        // Resets the width because a pooled label keeps whatever width its last text gave it.
        com.GetChild("n2").asImage.width = _lableMinWidth; 
        return com;
    }
}
