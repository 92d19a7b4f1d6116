// Stand-in for FairyGUI's InputTextField: the display node of a text input (what Stage.focus holds while typing).
namespace FairyGUI
{
    public class InputTextField : Container
    {
    }
}
