/*
 * Looks up one controller, two page components and two tag buttons on a FairyGUI root by name. The
 * buttons are kept apart from the pages, with no link made between them here.
 */
using FairyGUI;

/// <summary>
/// MidMembersManagedPage
/// </summary>
public class MidMembersManagedPage
{
	/// <summary>
	/// MembersAndEvent is read with GetController, so it is a controller on the root, not a child.
	/// </summary>
	public Controller MembersAndEvent;
	public GComponent MembersPage;
	public GComponent EventPage;
	public GButton btnTag1;
	public GButton btnTag2;
	public MidMembersManagedPage(GComponent root)
	{
		MembersAndEvent = root.GetController("MembersAndEvent");
		MembersPage = root.GetChild("MembersPage").asCom;
		EventPage = root.GetChild("EventPage").asCom;
		btnTag1 = root.GetChild("btnTag1").asButton;
		btnTag2 = root.GetChild("btnTag2").asButton;
	}
}
