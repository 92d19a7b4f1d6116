/*
 * Hosts three guild management subpages and switches between them with the GuildManageIndex
 * controller. OnCreate builds each page once and stores it under its enum value, OnShow picks the
 * start page by authority, and every controller change hides the old page before showing the new
 * one.
 */
using System.Collections.Generic;

using FairyGUI;


public class GuildManagedPage : UISubViewBase
{
    private MidGuildManagedPage _midGuildManagedPage;
    private enum GuildManagedPageType
    {
        EnterConformPage=0,
        ChangeJobPage=1,
        ModifyPermissionPage=2,
    }
    /// <summary>
    /// Keyed by the int value of GuildManagedPageType, which must equal the GuildManageIndex page
    /// index of that subpage.
    /// </summary>
    private Dictionary<int, UIViewBase> _page;
    /// <summary>
    /// Tracks the page currently shown so the next switch knows which one to hide.
    /// </summary>
    private int _nowSelectPageIndex;
    public override void OnInitUIMid()
    {
        _midGuildManagedPage=new MidGuildManagedPage(view);
    }

    public override void OnCreate(object obj = null)
    {
        _nowSelectPageIndex=0;
        _page=new Dictionary<int, UIViewBase>();
        _page[(int)GuildManagedPageType.EnterConformPage]=new EnterConformPage();
        // Only this subpage receives the parent page as a second Awake argument.
        _page[(int)GuildManagedPageType.EnterConformPage].Awake(_midGuildManagedPage.EnterConformPage ,this);
        _page[(int)GuildManagedPageType.ChangeJobPage]=new ChangeJobPage();
        _page[(int)GuildManagedPageType.ChangeJobPage].Awake(_midGuildManagedPage.ChangeJobPage);
        _page[(int)GuildManagedPageType.ModifyPermissionPage]=new ModifyPermissionPage();
        _page[(int)GuildManagedPageType.ModifyPermissionPage].Awake(_midGuildManagedPage.ModifyPermissionPage);
        _midGuildManagedPage.GuildManageIndex.onChanged.Set(OnChangeGuildManageIndex);
    }

    private void OnChangeGuildManageIndex(EventContext context)
    {
        _page[_nowSelectPageIndex].Hide();
        _nowSelectPageIndex = _midGuildManagedPage.GuildManageIndex.selectedIndex;
        _page[_nowSelectPageIndex].Show();
    }
    public override void OnShow(int pageIdx, object obj = null)
    {
        // With authority index 3 the full tab bar and first page are shown; otherwise tab mode 1
        // opens on ChangeJobPage.
        if (GuildModel.Instance.IsSelfHaveAuthorityByIndex(3))
        {
            _midGuildManagedPage.ctTabShow.selectedIndex = 0;
            _midGuildManagedPage.GuildManageIndex.selectedIndex =0;
            _nowSelectPageIndex=0;
        }
        else
        {
            _midGuildManagedPage.ctTabShow.selectedIndex = 1;
            _nowSelectPageIndex=(int)GuildManagedPageType.ChangeJobPage;
            _midGuildManagedPage.GuildManageIndex.selectedIndex =(int)GuildManagedPageType.ChangeJobPage;
        }
        _page[_nowSelectPageIndex].Show();
    }
    public override void OnHide()
    {
        // Hides every subpage, not only the selected one, so none stays visible after the tab
        // closes.
        foreach (var whole in _page)
        {
            whole.Value.Hide();
        }
    }
    
    
}
