/*
 * Wraps a FairyGUI component and looks up its min, max, number-control, tip text, confirm and
 * cancel children by name once, so the speed-up panel can use them as typed fields.
 */
using FairyGUI;

public class MidTreasureBoxSpeedView {
	public GComponent self;
    public GButton btnMin;
    public GButton btnMax;
    public GComponent numControll;
    public GTextField tipsText;
    public GButton btnOk;
    public GButton btnCancel;

	public MidTreasureBoxSpeedView(GComponent view) {
		self = view;
        // A missing child name gives null here, and a child of another widget type makes the
        // explicit cast throw InvalidCastException.
        btnMin = (GButton)view.GetChild("btnMin");
        btnMax = (GButton)view.GetChild("btnMax");
        numControll = (GComponent)view.GetChild("numControll");
        tipsText = (GTextField)view.GetChild("tipsText");
        btnOk = (GButton)view.GetChild("btnOk");
        btnCancel = (GButton)view.GetChild("btnCancel");
	}
}
