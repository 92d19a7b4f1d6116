// Stand-in for FairyGUI's GRichTextField: a text field whose text may hold markup and links.
namespace FairyGUI
{
    public class GRichTextField : GTextField
    {
        protected override void CreateDisplayObject()
        {
            displayObject = new Container();
        }
    }
}
