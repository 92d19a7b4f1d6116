// Stand-in for FairyGUI's GGroup: a named group of siblings.
namespace FairyGUI
{
    public class GGroup : GObject
    {
    }
}
