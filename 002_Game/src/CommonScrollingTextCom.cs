/*
 * A label whose title is centred or left-aligned when it fits, and otherwise scrolls as a marquee
 * driven by a TimeManager timer. The marquee holds 2 seconds at the start and moves left at 40
 * pixels per second until the text's right edge reaches the label's. It then holds 2 seconds,
 * jumps back and repeats. ClearTimer and Dispose stop the cycle.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

public class CommonScrollingTextCom : GLabel
{
    public const string URL = "ui://Common/CommonScrollingTextCom";

    private GTextField title;
    
    private Timer _timer;
    private float _startTime;
    private float _endTime;

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);
            
        title = GetChild("title").asTextField;
    }

    public void SetData(string content)
    {
        SetData(content, 30, true);
    }

    public void SetData(string content, bool isCenter)
    {
        SetData(content, 30, isCenter);
    }
    
    public void SetData(string content, int size)
    {
        SetData(content, size, true);
    }

    public void SetData(string content, int size = 30, bool isCenter = true)
    {
        titleFontSize = size;
        title.text = content;
        
        // Fitting text stops any running marquee; e.g. label width 300 and text width 200 give x =
        // 50 when centred.
        if (title.width <= width)
        {
            ClearTimer();
            
            if (isCenter)
            {
                title.x = (width - title.width) / 2.0f;
            }
            else
            {
                title.x = 0.0f;
            }
            return;
        }

        // An already running marquee is kept, so a new long text continues the current cycle.
        if (_timer == null)
        {
            title.x = 0.0f;
            _startTime = Time.realtimeSinceStartup;
            _endTime = 0.0f;

            _timer = Singleton<TimeManager>.Instance.StartTimer(0d, 0.01f, (float f, bool b) =>
            {
                var currentTime = Time.realtimeSinceStartup;
                
                if (_endTime > 0.0f)
                {
                    if (currentTime >= _endTime)
                    {
                        _startTime = Time.realtimeSinceStartup;
                        _endTime = 0.0f;
                        title.x = 0.0f;
                    }
                    
                    return;
                }

                if (currentTime - _startTime <= 2.0f)
                {
                    return;
                }

                // The position depends on elapsed real time, not on the tick count. Example: a
                // label 300 wide and text 380 wide stop scrolling when x reaches -80, 2 seconds
                // after the initial hold.
                title.x = -(currentTime - _startTime - 2.0f) * 40.0f;
                
                if (title.x + title.width > width)
                {
                    return;
                }
                
                _endTime = currentTime + 2.0f;

            }, true);
        }
    }

    public void ClearTimer()
    {
        if (_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }
    }

    public override void Dispose()
    {
        ClearTimer();
        base.Dispose();
    }
}
