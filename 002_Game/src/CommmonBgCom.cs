/*
 * Extends the common background with a tab list and a page controller, fetched by name when the
 * component is built from its XML. The page controller is handed to the owning panel when tabs are
 * set, and the title is written to the title field from the base class.
 */
using FairyGUI;
using System.Collections.Generic;

public class CommmonBgCom : CommmonBgComBase
{
    public const string URL = "ui://Common/CommmonBgCom";

    private GList _list_tab;
    private Controller _ctPage;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        _list_tab = GetChild("list_tab").asList;
        _ctPage = GetController("ctPage");
    }

    /// <summary>
    /// _uiPanelBase must be set here before SetListTab, since InitPageController reaches the panel
    /// through it.
    /// </summary>
    public override void Init(UIPanelBase uiPanelBase, string url = "")
    {
        base.Init(uiPanelBase, url);
    }

    /// <summary>
    /// 设置带页签的信息
    /// </summary>
    /// <param name="tabs"></param>
    public void SetListTab(List<CommonBgTabListItem> tabs)
    {
        // The tabs argument is not read; only the panel's page controller is set up.
        InitPageController();
    }

    private void InitPageController()
    {
        _uiPanelBase.InitPageController(_ctPage);
    }

    /// <summary>
    /// 设置标题
    /// </summary>
    /// <param name="str"></param>
    public override void SetTitle(string str)
    {
        _title.text = str;
    }
}

/// <summary>
/// 设置带页签的信息
/// </summary>
public class CommonBgTabListItem
{
    public string title = "";
    public string iconUrl = "";
    public string iconSelUrl = "";
    public string name = "";
}
