public enum PropEnum
{
    Kind = 0,
}
