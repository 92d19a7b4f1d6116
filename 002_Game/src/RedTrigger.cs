/// <summary>
/// Red-dot key of the best-friend page's add button: the friend apply key FriendModel registers, which the
/// recent page's add button and MainView's friend button bind too (16).
/// </summary>
public static class RedTrigger
{
    public const int Friend_Add_Red = (int)RedPointType.Friend3;
}
