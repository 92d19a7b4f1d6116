/*
 * Guild member-management sub page holding a members panel and an event panel, switched by the
 * MembersAndEvent controller. OnCreate reads panels from the wrapper that OnInitUIMid builds, so
 * OnInitUIMid must run first.
 */
using FairyGUI;

public class MembersManagedPage : UISubViewBase
{
    private MidMembersManagedPage _midMembersManagedPage;
    private MembersPage _membersPage;
    private EventPage _eventPage;
    public override void OnInitUIMid()
    {
        _midMembersManagedPage = new MidMembersManagedPage(view);
    }

    public override void OnCreate(object obj = null)
    {
        _membersPage = new MembersPage();
        _membersPage.Awake(_midMembersManagedPage.MembersPage);

        _eventPage = new EventPage();
        _eventPage.Awake(_midMembersManagedPage.EventPage);

        _midMembersManagedPage.MembersAndEvent.onChanged.Set(ChangePage);
    }

    /// <summary>
    /// Index 0 shows members and 1 shows events; any other index changes nothing.
    /// </summary>
    private void ChangePage(EventContext context)
    {
        if (_midMembersManagedPage.MembersAndEvent.selectedIndex == 0)
        {
            _membersPage.Show();
            _eventPage.Hide();
        }
        else if (_midMembersManagedPage.MembersAndEvent.selectedIndex == 1)
        {
            _membersPage.Hide();
            _eventPage.Show();
        }
    }
    public override void OnShow(int pageIdx, object obj = null)
    {
        // Each showing starts on the members tab; OnHide hides both panels.
        _midMembersManagedPage.MembersAndEvent.selectedIndex = 0;
        _membersPage.Show();
    }

    public override void OnHide()
    {
        _membersPage.Hide();
        _eventPage.Hide();
    }
}
