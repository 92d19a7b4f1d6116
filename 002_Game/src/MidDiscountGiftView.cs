/*
 * Binds a banner component, time background image, gift list, title loader and time text of a
 * FairyGUI component.
 */
using FairyGUI;

public class MidDiscountGiftView
{
	/// <summary>
	/// Although named loaderBanner, this child is cast to GComponent, not GLoader, so GLoader
	/// members are not available on it.
	/// </summary>
	public GComponent loaderBanner;
	public GImage imgTimeBg;
	public GList listGift;
	public GLoader loaderTitleTxt;
	public GTextField labTime;
	public MidDiscountGiftView(GComponent root)
	{
		loaderBanner = root.GetChild("loaderBanner").asCom;
		imgTimeBg = root.GetChild("imgTimeBg").asImage;
		listGift = root.GetChild("listGift").asList;
		loaderTitleTxt = root.GetChild("loaderTitleTxt").asLoader;
		labTime = root.GetChild("labTime").asTextField;
	}
}
