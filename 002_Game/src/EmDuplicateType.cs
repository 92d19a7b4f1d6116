public enum EmDuplicateType
{
    SeasonDuplicate = 0,
}
