/*
 * Hosts the pet property page and the stage-up page under the ctPage controller, and passes the
 * current pet and the stage selection results down to them. SetData refreshes both pages, while
 * switching pages refreshes only the page shown.
 */
using FairyGUI;

public class PetInfoCom : GComponent
{
    public const string URL = "ui://Pet/PetInfoCom";

    private PetPropertyData _pet;
    private PetGrowUpPropCom _guPropCom = null;
    private PetGrowUpStageCom _guStepCom = null;
    private GButton _btnProp = null;
    private GButton _btnStep = null;
    private Controller _ctPage = null;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        _guPropCom = GetChild("guPropCom") as PetGrowUpPropCom;
        _guStepCom = GetChild("guStepCom") as PetGrowUpStageCom;
        _btnProp = GetChild("btnProp") as GButton;
        _btnStep = GetChild("btnStep") as GButton;
        _ctPage = GetController("ctPage");        
        _ctPage.onChanged.Add(OnPageChange);
        _guPropCom.InitAddButton(_btnProp);
        _guStepCom.InitAddButton(_btnStep);
    }

    void OnPageChange(EventContext context = null)
    {
        // Index 0 is the property page; any other index refreshes the stage page.
        if (_ctPage.selectedIndex == 0)
        {
            _guPropCom.SetData(_pet);
        }
        else
        {
            _guStepCom.SetData(_pet);
        }        
    }

    public void SetData(PetPropertyData pet)
    {
        // A null argument keeps the previous pet, so both pages are refreshed with the pet already
        // stored.
        if (pet != null) 
        {
            _pet = pet;
        }
        _guPropCom.SetData(_pet);
        _guStepCom.SetData(_pet);
    }

    public void OnPetSelStepCost(object obj)
    {
        _guStepCom.OnPetSelStepCost(obj);
    }

    public void Clear()
    {
        _pet = null;
    }
}
