/*
 * Caches one controller and twenty-two named children of the given root in public fields, most of
 * them text fields filled by the caller. The class runs no logic beyond this one-time lookup.
 */
using UnityEngine;
using FairyGUI;
using LGame;
public class MidWeChatChannelVipView
{
	public Controller c1;
	public GButton btnClose;
	public GGroup groupMsg;
	public GLoader loaderQR;
	public GLoader loaderQR2;
	public GTextField textDes_1;
	public GTextField textDes_2;
	public GTextField textDes_3;
	public GTextField txtQR;
	public GTextField txtQR2;
	public GTextField textDes_4;
	public GTextField textNum_1;
	public GTextField textDes_5;
	public GTextField textDes_6;
	public GTextField textNum_2;
	public GTextField textDes_7;
	public GTextField textDes_8;
	public GTextField textNum_3;
	public GTextField textDes_9;
	public GTextField textDes_10;
	public GTextField textNum_4;
	public GTextField textDes_11;
	public GTextField textDes_12;
	public MidWeChatChannelVipView( GComponent root)
	{
		// c1 is read from the root's own controllers, and an unknown name yields null here rather
		// than an exception.
		c1 = root.GetController("c1");
		btnClose = root.GetChild("btnClose").asButton;
		// groupMsg is cast to GGroup, so it governs its members' layout or visibility rather than
		// holding content.
		groupMsg = root.GetChild("groupMsg").asGroup;
		loaderQR = root.GetChild("loaderQR").asLoader;
		loaderQR2 = root.GetChild("loaderQR2").asLoader;
		// The numbered fields follow fixed names: twelve textDes and four textNum children,
		// interleaved in this order. Each exact name must exist among the root's direct children.
		textDes_1 = root.GetChild("textDes_1").asTextField;
		textDes_2 = root.GetChild("textDes_2").asTextField;
		textDes_3 = root.GetChild("textDes_3").asTextField;
		txtQR = root.GetChild("txtQR").asTextField;
		txtQR2 = root.GetChild("txtQR2").asTextField;
		textDes_4 = root.GetChild("textDes_4").asTextField;
		textNum_1 = root.GetChild("textNum_1").asTextField;
		textDes_5 = root.GetChild("textDes_5").asTextField;
		textDes_6 = root.GetChild("textDes_6").asTextField;
		textNum_2 = root.GetChild("textNum_2").asTextField;
		textDes_7 = root.GetChild("textDes_7").asTextField;
		textDes_8 = root.GetChild("textDes_8").asTextField;
		textNum_3 = root.GetChild("textNum_3").asTextField;
		textDes_9 = root.GetChild("textDes_9").asTextField;
		textDes_10 = root.GetChild("textDes_10").asTextField;
		textNum_4 = root.GetChild("textNum_4").asTextField;
		textDes_11 = root.GetChild("textDes_11").asTextField;
		textDes_12 = root.GetChild("textDes_12").asTextField;
	}
}
