/*
 * Shows one buff in a tips list item. Assigning buffBase fills the name, description, stack count,
 * icon and remaining time. UpdateBuffTime can be called again on its own to refresh only the
 * countdown, and ConstructFromXML must run first so the child fields are bound.
 */
using FairyGUI;


public class BuffTipsItemCom : GComponent
{
    public const string URL = "ui://Tips/BuffTipsItemCom";
    private GTextField _name;
    private GTextField _time;
    private GTextField _dos;
    private GTextField _count;
    private GLoader _icon;
    private BuffBase _buffBase;

    public BuffBase buffBase
    {
        get => _buffBase;
        set
        {
            _buffBase = value;
            SetBuffMsg();
        }
    }

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        _name = GetChild("name").asTextField;
        _time = GetChild("time").asTextField;
        _dos = GetChild("dos").asTextField;
        _count = GetChild("count").asTextField;
        _icon = GetChild("icon").asLoader;
    }

    /// <summary>
    /// 设置Buff信息
    /// </summary>
    private void SetBuffMsg()
    {
        if (_buffBase == null) return;
        _name.text = _buffBase.GetBuffName();
        _dos.text = _buffBase.GetBuffBuffDes();
        // The stack count is shown only when it is above one: 3 stacks show "3", and a single
        // stack leaves the field blank.
        if (buffBase.GetOverlapCount() > 1)
        {
            _count.text = buffBase.GetOverlapCount().ToString();
        }
        else 
        {
            _count.text = "";
        }
        _icon.url = _buffBase.GetBuffIconUrl();
        UpdateBuffTime();
    }


    /// <summary>
    /// 更新Buff的时间
    /// </summary>
    public void UpdateBuffTime()
    {
        // A negative end time means the buff has no countdown, so the time text is cleared.
        if (_buffBase==null || _buffBase.GetEndTime() < 0)
        {
            _time.text = "";
            return;
        }
        // The end time is truncated and then one is added, so 99.4 becomes 100. Remaining seconds
        // below zero are clamped so the text never shows a negative time.
        int endTime = (int)_buffBase.GetEndTime()+1;
        int escapeTime = Singleton<TimeManager>.Instance.GetSurplusTimeByTime(endTime);
        if(escapeTime < 0) escapeTime = 0;
        _time.text = Singleton<TimeManager>.Instance.ConvertSecToTimeStr(escapeTime);
    }
}
