public enum ObjStatus
{
    Die = 0,
}
