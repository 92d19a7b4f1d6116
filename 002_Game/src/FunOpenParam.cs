/// <summary>
/// Carries the function id, display name, icon key and type page index into FunOpenTipView.
/// </summary>
public class FunOpenParam
{
    public EnumFunctionId functionId;
    public string txtName;
    public string icon;
    public int funType;
}
