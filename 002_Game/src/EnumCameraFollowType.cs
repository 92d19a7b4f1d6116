/// <summary>
/// Numbering starts at 1: ViewPointView stores page index + 1.
/// </summary>
public enum EnumCameraFollowType
{
    D2p5 = 1,
    D3Auto = 2,
    Normal = 3,
    D3 = 4,
}
