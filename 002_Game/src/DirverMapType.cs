/// <summary>
/// Map kind with one member, City, at 0, so an unset value reads as City.
/// </summary>
public enum DirverMapType
{
    City = 0,
}
