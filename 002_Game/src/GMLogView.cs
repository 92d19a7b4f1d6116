/*
 * Drives a debug panel with two lists, one for GMModel's log messages and one for its error
 * messages, plus a list of GM commands that are sent through ChatModule. OnCreate wires every
 * button once, and three developer-mode checkboxes are saved to PlayerPrefs. Log-change events
 * only set dirty flags, and OnUpdate later resizes the lists, so a burst of events costs at most
 * one refresh per frame. The normal log is refreshed only while its group is visible. OnShow marks
 * it dirty so it catches up when the panel opens. The item renderers read each row's text or
 * command data from GMModel by index.
 */
using System;
using FairyGUI;
using UnityEngine;
using Game;

public class GMLogView : UIPanelBase
{
    MidGMLogView _uiMid;

    override public void OnInitUIMid()
    {
        _uiMid = new MidGMLogView(view);
    }

    public override void OnCreate(object obj = null)
    {
        // Close hides both groups but not the panel itself. OnShow with true shows the log again,
        // and btn_open_gm shows the GM group again.
        _uiMid.btn_close.onClick.Add(() =>
        {
            _uiMid.group_log.visible = false;
            _uiMid.group_gm.visible = false;
        });
        _uiMid.btn_clear.onClick.Add(() =>
        {
            Singleton<GMModel>.Instance.Clear();
        });
        _uiMid.btn_clear_error.onClick.Add(() =>
        {
            Singleton<GMModel>.Instance.ClearError();
        });
        _uiMid.btn_move.onClick.Add(() =>
        {
            // The two groups swap sides. With a view width of 1920, a log group at x 0 moves to
            // 960 and the GM group moves to 0, and the next click reverses this.
            if (_uiMid.group_log.x == 0)
            {
                _uiMid.group_log.x = view.width-960;
                _uiMid.group_gm.x = 0;
            }
            else
            {
                _uiMid.group_log.x = 0;
                _uiMid.group_gm.x = view.width-960;
            }
        });
        _uiMid.btn_send.onClick.Add(() =>
        {
            Singleton<ChatModule>.Instance.DoGMCode(_uiMid.text_input.text);
        });
        _uiMid.btn_check_printProto.onClick.Add(() =>
        {
            // The handler reads selected after the click, so it already holds the new value. That
            // value is stored as 1 or 0 and saved at once.
            DeveloperMode.isPrintProtoLog = _uiMid.btn_check_printProto.selected;
            if (DeveloperMode.isPrintProtoLog)
                PlayerPrefs.SetInt("PrintProto", 1);
            else
                PlayerPrefs.SetInt("PrintProto", 0);
            PlayerPrefs.Save();
        });
        // The checkbox is initialised from DeveloperMode so it matches the current setting when
        // the panel is created.
        _uiMid.btn_check_printProto.selected = DeveloperMode.isPrintProtoLog;
        _uiMid.btn_check_writeLog.onClick.Add(() =>
        {
            DeveloperMode.isWriteLog = _uiMid.btn_check_writeLog.selected;
            if (DeveloperMode.isWriteLog)
            {
                // Only the flag and the pref change here. The message tells the user the change
                // takes effect after a restart.
                Singleton<ToolManager>.Instance.ShowCheck("", "写日志文件已开启，需重启游戏后生效", null, null, UIParamTipCheck.CtType.OnlyOk);
                PlayerPrefs.SetInt("WriteLog", 1);
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowCheck("", "写日志文件已关闭，需重启游戏后生效", null, null, UIParamTipCheck.CtType.OnlyOk);
                PlayerPrefs.SetInt("WriteLog", 0);
            }
            PlayerPrefs.Save();
        });
        _uiMid.btn_check_writeLog.selected = DeveloperMode.isWriteLog;
        _uiMid.btn_check_writeRecord.onClick.Add(() =>
        {
            DeveloperMode.isWriteRecord = _uiMid.btn_check_writeRecord.selected;
            if (DeveloperMode.isWriteRecord)
            {
                Singleton<ToolManager>.Instance.ShowCheck("", "写回放文件已开启，需重启游戏后生效", null, null, UIParamTipCheck.CtType.OnlyOk);
                PlayerPrefs.SetInt("WriteRecord", 1);
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowCheck("", "写回放文件已关闭，需重启游戏后生效", null, null, UIParamTipCheck.CtType.OnlyOk);
                PlayerPrefs.SetInt("WriteRecord", 0);
            }
            PlayerPrefs.Save();
        });
        _uiMid.btn_check_writeRecord.selected = DeveloperMode.isWriteRecord;
        
        // Only list_log is virtual. list_log_error and list_log_error's renderer create an item
        // for every entry.
        _uiMid.list_log.SetVirtual();
        _uiMid.list_log.itemRenderer = OnRenderListLogItem;
        _uiMid.list_log_error.itemRenderer = OnRenderListLogErrorItem;

        // The label starts as "cancel pin to bottom" because _isBottom starts true. Each click
        // flips the flag and the label together.
        _uiMid.btn_bottom.text = "取消置底";
        _uiMid.btn_bottom.onClick.Add(() =>
        {
            _isBottom = !_isBottom;
            if (_isBottom)
            {
                _uiMid.btn_bottom.text = "取消置底";
            }
            else
            {
                _uiMid.btn_bottom.text = "置底";
            }
        });
        _uiMid.btn_open_gm.onClick.Add(() =>
        {
            _uiMid.group_gm.visible = true;
            // The GM group is placed on the side opposite the log group.
            if (_uiMid.group_log.x == 0)
            {
                _uiMid.group_gm.x = view.width-960;
            }
            else
            {
                _uiMid.group_gm.x = 0;
            }
        });
        _uiMid.btn_close_gm.onClick.Add(() =>
        {
            _uiMid.group_gm.visible = false;
        });
        _uiMid.list_gm.itemRenderer = OnRenderListGMItem;
        _uiMid.list_gm.onClickItem.Set(OnClickListGMItem);
        _uiMid.btn_test.onClick.Add(() =>
        {
        });
    }
    public override void OnAddUIListener()
    {
        AddListener(UIEventType.GM_UpdateLog, OnUpdateLog);
        AddListener(UIEventType.GM_UpdateLogError, OnUpdateLogError);
    }
    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.GM_UpdateLog, OnUpdateLog);
        RemoveListener(UIEventType.GM_UpdateLogError, OnUpdateLogError);
    }

    bool _isNeedUpdateListLog = false;
    void OnUpdateLog(object obj)
    {
        _isNeedUpdateListLog = true;
    }
    void UpdateLog()
    {
        int count = Singleton<GMModel>.Instance.GetMsgCount();
        _uiMid.list_log.numItems = count;
        // The count check keeps ScrollToView from getting -1 when the log is empty.
        if (_isBottom && count > 0)
        {
            _uiMid.list_log.ScrollToView(count - 1);
        }
    }
    bool _isBottom = true;

    bool _isNeedUpdateListLogError = false;
    void OnUpdateLogError(object obj)
    {
        _isNeedUpdateListLogError = true;
    }
    void UpdateLogError()
    {
        int count = Singleton<GMModel>.Instance.GetErrorMsgCount();
        _uiMid.list_log_error.numItems = count;
    }

    public override void OnShow(object obj)
    {
        // obj must be a boxed bool. A null or any other type makes this cast throw.
        bool isOn = (bool)obj;
        _uiMid.group_log.visible = isOn;
        // Marks the log dirty so the next OnUpdate refreshes it, if it is visible.
        OnUpdateLog(null);
        if (isOn)
        {
            OnUpdateGM();
        }
    }

    void OnUpdateGM()
    {
        _uiMid.list_gm.numItems = Singleton<GMModel>.Instance.GetGMMetaCount();
    }

    public override void OnUpdate()
    {
        // While the log group is hidden, the flag stays set. The refresh then happens on the first
        // update after the group becomes visible.
        if (_isNeedUpdateListLog && _uiMid.group_log.visible)
        {
            UpdateLog();
            _isNeedUpdateListLog = false;
        }
        if (_isNeedUpdateListLogError)
        {
            UpdateLogError();
            _isNeedUpdateListLogError = false;
        }
    }

    void OnRenderListLogItem(int index, GObject item)
    {
        var comp = item.asCom;
        var text = comp.GetChild("text").asRichTextField;
        string msg = Singleton<GMModel>.Instance.GetMsgTextByIndex(index);
        // Natural width is measured first. Text wider than 800 is laid out again at a fixed width
        // of 800 with height auto-size, so it wraps. The text is assigned again to redo the
        // layout.
        text.autoSize = AutoSizeType.Both;
        text.text = msg;
        float width = text.actualWidth;
        float widthMax = 800;
        if (width > widthMax)
        {
            text.autoSize = AutoSizeType.Height;
            text.width = widthMax;
            text.text = msg;
        }
        // Each row takes the text's height, so rows in the virtual list can differ in height.
        comp.height = text.height;
    }

    void OnRenderListLogErrorItem(int index, GObject item)
    {
        var comp = item.asCom;
        var text = comp.GetChild("text").asRichTextField;
        // Uses the same layout as the log renderer, but reads the error messages.
        string msg = Singleton<GMModel>.Instance.GetErrorMsgTextByIndex(index);
        text.autoSize = AutoSizeType.Both;
        text.text = msg;
        float width = text.actualWidth;
        float widthMax = 800;
        if (width > widthMax)
        {
            text.autoSize = AutoSizeType.Height;
            text.width = widthMax;
            text.text = msg;
        }
        comp.height = text.height;
    }

    void OnRenderListGMItem(int index, GObject item)
    {
        var button = item.asButton;
        var meta = Singleton<GMModel>.Instance.GetGMMetaByIndex(index);
        // A null or empty ParamDesc shows the "(no parameters needed)" label.
        if (string.IsNullOrEmpty(meta.ParamDesc))
        {
            button.text = $"{meta.Name}\n(无需参数)";
        }
        else
        {
            button.text = $"{meta.Name}\n({meta.ParamDesc})";
        }
    }

    void OnClickListGMItem(EventContext context)
    {
        // The index is the clicked child's position in list_gm. It is used directly as the GMModel
        // command index.
        int index = _uiMid.list_gm.GetChildIndex((GObject)context.data);
        var meta = Singleton<GMModel>.Instance.GetGMMetaByIndex(index);
        // A command is sent as "@" plus meta.Text. When a command takes parameters, the typed
        // input is appended after a space.
        if (meta.ParamCount <= 0)
        {
            // 无参数指令
            Singleton<ChatModule>.Instance.DoGMCode($"@{meta.Text}");
        }
        else
        {
            string param = _uiMid.text_input_gm.text;
            if (param == "")
            {
                Singleton<ToolManager>.Instance.ShowLineTip("指令参数错误");
            }
            else
            {
                // Splitting on single spaces counts the tokens. For example, "5 10" gives 2 tokens
                // and passes a ParamCount of 2. A double space yields empty tokens that still
                // count. Only a minimum is checked, and the raw input is sent unchanged.
                var strs = param.Split(' ');
                if (strs.Length < meta.ParamCount)
                {
                    Singleton<ToolManager>.Instance.ShowLineTip("指令参数错误");
                }
                else
                {
                    Singleton<ChatModule>.Instance.DoGMCode($"@{meta.Text} {param}");
                }
            }
        }
    }

}
