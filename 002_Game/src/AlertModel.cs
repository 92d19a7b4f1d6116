/*
 * Queues confirmation dialogs that carry a checkbox and shows them one at a time in
 * CommonCheckView, remembering the checkbox choice per key. ShowCheckView runs the OK or cancel
 * callback at once when the dialog type is OK_NO_CHECK or CANCEL_NO_CHECK and the key's stored
 * choice is true. Otherwise it enqueues the dialog and calls ShowNextAlert. ShowNextAlert holds
 * back during a user guide or while the panel is open, and the guide-finish event retries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 弹出框Model
/// </summary>
public class AlertModel : Singleton<AlertModel>
{
    /// <summary>
    /// Pending dialogs in arrival order.
    /// </summary>
    private Queue<UIParamTipCheck> _tipsCheckViewDataList = new Queue<UIParamTipCheck>();
    /// <summary>
    /// Checkbox state per key. Keys never set read as false.
    /// </summary>
    private Dictionary<string, bool> _checkData = new Dictionary<string, bool>();

    public override void Init()
    {
        Singleton<EventCenter>.Instance.AddListener(EventEnum.UserguildFinish,OnUserguildFinish);
    }

    #region 带复选框的提示

    /// <summary>
    /// 显示带复选框的提示
    /// </summary>
    /// <param name="title"></param>
    /// <param name="content"></param>
    /// <param name="funcOk"></param>
    /// <param name="funcCancel"></param>
    /// <param name="cType"></param>
    /// <param name="okStr"></param>
    /// <param name="cancelStr"></param>
    /// <param name="keepTime"></param>
    /// <param name="keepType"></param>
    /// <param name="checkboxkey"></param>
    /// <param name="isShowItemId"></param>
    /// <param name="content2"></param>
    /// <param name="itemList"></param>
    /// <param name="itemList2"></param>
    public void ShowCheckView(string title, string content, Action funcOk, Action funcCancel, UIParamTipCheck.CtType cType,
        string okStr = "", string cancelStr = "", int keepTime = 0, UIParamTipCheck.KeepType keepType = UIParamTipCheck.KeepType.Cancel,
        string checkboxkey = "", int isShowItemId = 0, string content2 = "", List<ItemInfo> itemList = null, List<ItemPropertyData> itemList2 = null)
    {
        // For example, after SetCheckValue(key, true), an OK_NO_CHECK request with that key runs
        // funcOk and shows nothing.
        if (cType == UIParamTipCheck.CtType.OK_NO_CHECK && IsShowAlert(checkboxkey))
        {
            funcOk?.Invoke();
        }
        else if (cType == UIParamTipCheck.CtType.CANCEL_NO_CHECK && IsShowAlert(checkboxkey))
        {
            funcCancel?.Invoke();
        }
        else
        {
            _tipsCheckViewDataList.Enqueue(new UIParamTipCheck(title, content, funcOk, funcCancel, cType,
                okStr, cancelStr, keepTime, keepType, checkboxkey, isShowItemId, content2, itemList, itemList2));
            ShowNextAlert();
        }
    }

    /// <summary>
    /// 显示下一个警告框
    /// </summary>
    public void ShowNextAlert()
    {
        if (Singleton<UserGuideModule>.Instance.IsUserGuiding() == true)
            return;

        if (MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.CommonCheckView))
            return;
        
        //当弹出框的队列还有数据；并且当前没有弹出框
        
        if (_tipsCheckViewDataList.TryDequeue(out var data))
        {
            // Only one dialog is dequeued per call, so the rest wait for a later ShowNextAlert
            // call.
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.CommonCheckView, 0, false, data, true, false);
        }
    }

    /// <summary>
    /// 设置复选框的值
    /// </summary>
    /// <param name="key"></param>
    /// <param name="sel"></param>
    public void SetCheckValue(string key, bool sel)
    {
        // Overwrites an existing key and adds a missing one.
        if (_checkData.ContainsKey(key))
        {
            _checkData[key] = sel;
            return;
        }

        _checkData.Add(key, sel);
    }


    #endregion

    /// <summary>
    /// 是否显示警告
    /// </summary>
    /// <returns></returns>
    public bool IsShowAlert(string key)
    {
        // A missing key leaves result at its default of false.
        _checkData.TryGetValue(key, out bool result);
        return result;
    }

    public override void Dispose()
    {
    }

    #region 显示下一个警告

    /// <summary>
    /// 引导结束
    /// </summary>
    private void OnUserguildFinish(object obj)
    {
        //显示下一个警告框
        ShowNextAlert();
    }

    #endregion


    /// <summary>
    /// Drops every pending dialog and hides the one on screen.
    /// </summary>
    public void ClearAlert()
    {
        _tipsCheckViewDataList.Clear();
        MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.CommonCheckView,false);
    }
}
