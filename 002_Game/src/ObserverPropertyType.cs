public enum ObserverPropertyType
{
    Level = 0,
}
