/// <summary>
/// Page indexes; Money, at index 0, is the only one defined.
/// </summary>
public enum PageIndex
{
    Money = 0,
}
