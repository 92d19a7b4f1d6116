/// <summary>
/// Observable property kinds valued as their PropCode; only Level is defined.
/// </summary>
public enum ObserverPropertyType
{
    Level = PropCode.Attr_Level,
}
