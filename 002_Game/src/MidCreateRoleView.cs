/*
 * Collects the three controllers and twenty-three named children of a FairyGUI component into
 * public fields, once, at construction. Callers then drive tab, sex and job selection through the
 * controllers and read the name input through inputName, while the class itself holds no selection
 * state.
 */
using FairyGUI;

public class MidCreateRoleView
{
	/// <summary>
	/// Each of the three controllers may be null if the package lacks that name; nothing here
	/// checks them.
	/// </summary>
	public Controller ctJob;
	public Controller ctTab;
	public Controller ctSex;
	public GButton btnBack;
	/// <summary>
	/// The five job buttons are separate fields, so code mapping a job index to a button must pick
	/// the field itself.
	/// </summary>
	public GButton btnJob1;
	public GButton btnJob2;
	public GButton btnJob3;
	public GButton btnJob4;
	public GButton btnJob5;
	public GButton btnBoy;
	public GButton btnGirl;
	public GComponent JobDesCom;
	public GButton btnNext;
	public GButton btnLastHair;
	public GButton btnNextHair;
	public GButton btnLastFace;
	public GButton btnNextFace;
	public GButton btnTryOn;
	public GButton btnRevert;
	public GButton btnRandom;
	public GButton btnCreate;
	public GGraph graphTurn;
	public GList listProp;
	public GTextField textIndexHair;
	public GTextField textIndexFace;
	/// <summary>
	/// GTextInput derives from GTextField, so the entered name is read through the usual text
	/// property of this field.
	/// </summary>
	public GTextInput inputName;
	/// <summary>
	/// Because every asX is an "as" cast, a child whose type differs from the field's leaves that
	/// field null, while an absent child throws at once.
	/// </summary>
	public MidCreateRoleView(GComponent root)
	{
		ctJob = root.GetController("ctJob");
		ctTab = root.GetController("ctTab");
		ctSex = root.GetController("ctSex");
		btnBack = root.GetChild("btnBack").asButton;
		btnJob1 = root.GetChild("btnJob1").asButton;
		btnJob2 = root.GetChild("btnJob2").asButton;
		btnJob3 = root.GetChild("btnJob3").asButton;
		btnJob4 = root.GetChild("btnJob4").asButton;
		btnJob5 = root.GetChild("btnJob5").asButton;
		btnBoy = root.GetChild("btnBoy").asButton;
		btnGirl = root.GetChild("btnGirl").asButton;
		JobDesCom = root.GetChild("JobDesCom").asCom;
		btnNext = root.GetChild("btnNext").asButton;
		btnLastHair = root.GetChild("btnLastHair").asButton;
		btnNextHair = root.GetChild("btnNextHair").asButton;
		btnLastFace = root.GetChild("btnLastFace").asButton;
		btnNextFace = root.GetChild("btnNextFace").asButton;
		btnTryOn = root.GetChild("btnTryOn").asButton;
		btnRevert = root.GetChild("btnRevert").asButton;
		btnRandom = root.GetChild("btnRandom").asButton;
		btnCreate = root.GetChild("btnCreate").asButton;
		graphTurn = root.GetChild("graphTurn").asGraph;
		listProp = root.GetChild("listProp").asList;
		textIndexHair = root.GetChild("textIndexHair").asTextField;
		textIndexFace = root.GetChild("textIndexFace").asTextField;
		inputName = root.GetChild("inputName").asTextInput;
	}
}
