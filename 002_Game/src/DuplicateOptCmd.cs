public enum DuplicateOptCmd
{
    Member_Call = 0,
}
