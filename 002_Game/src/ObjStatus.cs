/// <summary>
/// Object status values; Die, valued 1, is the only one defined.
/// </summary>
public enum ObjStatus
{
    Die = 1,
}
