public enum UnlockId
{
    TerriWar = 0,
}
