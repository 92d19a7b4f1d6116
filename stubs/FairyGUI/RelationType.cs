// Stand-in for FairyGUI's RelationType: how an object follows another (only Size is used).
namespace FairyGUI
{
    public enum RelationType
    {
        Size = 24
    }
}
