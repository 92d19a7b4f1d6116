/// <summary>
/// Numbering starts at 1: ViewPointView stores page index + 1, its pages in the order of its pictures
/// (2.5D, 3D, 3D auto). The normal follow, the default, is the 3D one.
/// </summary>
public enum EnumCameraFollowType
{
    D2p5 = 1,
    D3 = 2,
    D3Auto = 3,
    Normal = D3,
}
