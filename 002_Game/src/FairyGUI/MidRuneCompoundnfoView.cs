/*
 * Binds a list and a text field, looked up by name, from the given component at construction.
 */
namespace FairyGUI
{
	public class MidRuneCompoundnfoView
	{
		public GList listItem;
		public GTextField textDes;

		public MidRuneCompoundnfoView(GComponent root)
		{
			listItem = root.GetChild("listItem").asList;
			textDes = root.GetChild("textDes").asTextField;
		}
	}
}
