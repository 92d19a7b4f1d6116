/*
 * Shows either a single notice or a group of titled notices with a tab list. OnShow stores the
 * title and content lists from UIParamNotice, the list renders tabs from the titles, and clicking
 * a tab looks up both lists by the selected index. The two lists are shared between these methods
 * and must line up index for index. A single notice uses a fixed title and clears the tab list
 * instead.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Spine.Unity;

public class UIParamNotice
{
    /// <summary>
    /// 是否为公告
    /// </summary>
    public bool isNoticeGroup;

    /// <summary>
    /// 通知内容
    /// </summary>
    public string content;

    /// <summary>
    /// 公告标题列表
    /// </summary>
    public List<string> noticeTitleList;

    /// <summary>
    /// 公告内容列表
    /// </summary>
    public List<string> noticeContentList;

    public UIParamNotice(bool _isNoticeGroup, string _content, List<string> _noticeTitleList, List<string> _noticeContentList)
    {
        isNoticeGroup = _isNoticeGroup;
        content = _content;
        noticeTitleList = _noticeTitleList;
        noticeContentList = _noticeContentList;
    }
}

public class CommonNoticeView : UIPanelBase
{
    MidCommonNoticeView _uiMid;

    /// <summary>
    /// Replaced by the caller's lists on a group OnShow, and the render and click handlers read
    /// whichever lists were stored last.
    /// </summary>
    List<string> noticeTitleList = new List<string>();
    List<string> noticeContentList = new List<string>();

    public override void OnInitUIMid()
    {
        _uiMid = new MidCommonNoticeView(view);
    }

    public override void OnCreate(object obj = null)
    {
        view.GetChild("btnClose").onClick.Set(OnClickClose);
        _uiMid.listNoticeTab.itemRenderer = RenderNoticeTabItem;
        _uiMid.listNoticeTab.onClickItem.Add(onClickItem);
    }

    public override void OnShow(int pageIdx, object obj)
    {
        UIParamNotice param = obj as UIParamNotice;
        if (param != null)
        {
            if (param.isNoticeGroup)
            {
                noticeTitleList = param.noticeTitleList;
                noticeContentList = param.noticeContentList;
                // The tab count follows the title list, while the default selection below depends
                // on the content list, so each title needs a content at the same index.
                _uiMid.listNoticeTab.numItems = noticeTitleList != null ? noticeTitleList.Count : 0;

                if (noticeContentList.Count > 0)
                {
                    //默认第一个选中
                    _uiMid.labTitle.text = noticeTitleList[0];
                    _uiMid.content.text = Singleton<CSLangManager>.Instance.SplitMsgByLang(noticeContentList[0]);
                    _uiMid.listNoticeTab.selectedIndex = 0;
                }
                else
                {
                    // With no content entries, a fallback text is shown and no tab is selected.
                    _uiMid.content.text = LanguageManager.Get("ToolManager_3");
                }

            }
            else
            {
                _uiMid.labTitle.text = LanguageManager.Get("Notice_1");
                _uiMid.content.text = Singleton<CSLangManager>.Instance.SplitMsgByLang(param.content);
                _uiMid.listNoticeTab.numItems = 0;
            }

        }
        else
        {
            // A missing parameter, or one of the wrong type, closes the panel at once.
            Hide();
        }
    }

    void RenderNoticeTabItem(int index, GObject obj)
    {
        obj.asButton.text = Singleton<CSLangManager>.Instance.SplitMsgByLang(noticeTitleList[index]);
    }

    void onClickItem()
    {
        int selectIdx = _uiMid.listNoticeTab.selectedIndex;
        // Content passes through SplitMsgByLang before display.
        _uiMid.content.text = Singleton<CSLangManager>.Instance.SplitMsgByLang(noticeContentList[selectIdx]);
        _uiMid.labTitle.text = noticeTitleList[selectIdx];
    }

    public void OnClickClose()
    {
        Hide();
    }

}
