
/*
 * Pet details panel that only builds its view, adds the mask layer, and initialises its common
 * background component.
 */
using FairyGUI;
using Proto;

public class PetDetailsView : UIPanelBase
{

	private MidPetDetailsView _uiMid;
	private CommmonBgCom3 _commmonBgCom;

	public override void OnInitUIMid()
	{
		_uiMid = new MidPetDetailsView(view);		
	}
	
	public override void OnCreate(object obj = null)
	{
		InitMaskLayer();
		_commmonBgCom = _uiMid.imgBg as CommmonBgCom3;
		_commmonBgCom.Init(this, "");
	}

	
}
