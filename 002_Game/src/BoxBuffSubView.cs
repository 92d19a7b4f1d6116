/// <summary>
/// Buff tab page, registered as page 0 by BoxAppView.
/// </summary>
public class BoxBuffSubView : UISubViewBase
{
    private MidBoxBuffSubView _uiMid;
    
    private const int buffGiftId = 2;

    public override void OnInitUIMid()
    {
    }
}
