// Stand-in for FairyGUI's BlendMode: how a display node blends (kept, not drawn).
namespace FairyGUI
{
    public enum BlendMode
    {
        Normal,
        None,
        Add,
        Multiply,
        Screen,
        Erase,
        Mask,
        Below,
        Off,
        One_OneMinusSrcAlpha
    }
}
