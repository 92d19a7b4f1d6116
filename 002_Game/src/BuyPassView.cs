/// <summary>
/// A panel type that adds nothing beyond calling the base constructor.
/// </summary>
public class BuyPassView : UIPanelBase
{
    public BuyPassView() : base()
    {

    }
}
