public enum AttributeEnum
{
    DIAMOND = 0,
}
