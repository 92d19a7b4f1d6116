/// <summary>
/// Compose red states numbered 0–3, where None (0) is the default value.
/// </summary>
public enum EComposeRedState
{
    None = 0,
    Add = 1,
    Make = 2,
    Read = 3,
}
