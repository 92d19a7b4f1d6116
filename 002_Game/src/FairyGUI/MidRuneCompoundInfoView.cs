/*
 * Binds a list and a text field of the given component by child name when constructed.
 */
namespace FairyGUI
{
	public class MidRuneCompoundInfoView
	{
		public GList listItem;
		public GTextField textDes;

		public MidRuneCompoundInfoView(GComponent root)
		{
			listItem = root.GetChild("listItem").asList;
			textDes = root.GetChild("textDes").asTextField;
		}
	}
}
