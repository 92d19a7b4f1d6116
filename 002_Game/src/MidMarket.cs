/*
 * Unlike the other view wrappers, this one resolves a nested chain. jiesuan comes from the root;
 * baihuoitem and allprice come from inside jiesuan; oneprice and proadd come from inside
 * baihuoitem.
 */
using FairyGUI;

/// <summary>
/// MidMarket
/// </summary>
public class MidMarket
{
	public GComponent jiesuan;
	public GComponent baihuoitem;
	public GComponent oneprice;
	public GComponent proadd;
	public GComponent allprice;
	public MidMarket(GComponent root)
	{
		jiesuan = root.GetChild("jiesuan").asCom;
		// Reads the jiesuan field assigned on the line above, and the next two lines read
		// baihuoitem. Moving any of these assignments above its parent would dereference a null
		// field.
		baihuoitem = jiesuan.GetChild("baihuoitem").asCom;
		oneprice = baihuoitem.GetChild("oneprice").asCom;
		proadd = baihuoitem.GetChild("proadd").asCom;
		allprice = jiesuan.GetChild("allprice").asCom;
	}
}
