/// <summary>
/// Update kinds: Add is 0, the default value, and Remove is 1.
/// </summary>
public enum ETechInfoUpdateType
{
    Add = 0,
    Remove = 1,
}
