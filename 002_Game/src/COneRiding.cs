/// <summary>
/// Pairs a mount id with its server-side NetCmd.OneRiding record.
/// </summary>
public class COneRiding
{
    public int Id;
    public NetCmd.OneRiding OnRiding;
}
