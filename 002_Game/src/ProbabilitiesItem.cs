/// <summary>
/// Plain data holder pairing an item id and count with an integer probability value.
/// </summary>
public class ProbabilitiesItem
{
    public int itemId;
    public int itemCount;

    public int itemProbabil;
    public ProbabilitiesItem(int itemId,int itemCount,int itemProbabil)
    {
        this.itemId = itemId;
        this.itemCount = itemCount;
        this.itemProbabil = itemProbabil;
    }
}
