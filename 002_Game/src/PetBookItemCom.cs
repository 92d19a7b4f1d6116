/*
 * Fills one pet codex entry from a PetMeta. It shows the pet's name and element, and a model built
 * from a PetPropertyData that carries only the Kind property set to the meta's PetIdx. Each
 * SetData clears the previous model first, so the item can be reused for another meta. The details
 * button opens the details panel with the meta, while the upgrade and activate handlers only write
 * a log line.
 */
using FairyGUI;
using FairyGUI.Utils;
using Google.Protobuf.Collections;
using NetCmd;

public class PetBookItemCom : GComponent
{
    public const string URL = "ui://Pet/PetBookItemCom";
    private GButton _details;
    private GButton _prop;
    private GButton _btnUp;
    private GButton _btnTouch;
    private GTextField _name;
    private GTextField _quaStar;

    private CommonModelCom _modelCom;
    private Controller _ctLock;
    private Controller _ctProp;
    private PetMeta _petMeta;

    private PetPropertyData _rtPet;

    public override void ConstructFromXML(XML xml)
    {
        _details=GetChild("details") as GButton;
        _prop=GetChild("prop") as GButton;
        _btnUp=GetChild("btnUp") as GButton;
        _btnTouch= GetChild("btnTouch") as GButton;
        _name=GetChild("name") as GTextField;
        _quaStar=GetChild("quaStar") as GTextField;

        _modelCom=GetChild("modelCom") as CommonModelCom;
        _ctLock = GetController("ctLock");
        // The element controller belongs to the prop button's own component, not to this item.
        _ctProp=_prop.GetController("ctProp");

        _details.onClick.Add(OnClickDetails);
        _btnUp.onClick.Add(OnClickUp);
        _btnTouch.onClick.Add(OnClickTouch);
    }

    public void SetData(PetMeta petMeta)
    {
        Clear();

        _petMeta = petMeta;
        RepeatedField<PerProperty> perPropertyies = new RepeatedField<PerProperty>()
        {
            new PerProperty(){
                ProperCode = (int)PropEnum.Kind,
                IntValue = _petMeta.PetIdx,
            },
        };
        // The model id comes from UIModelManager converting PetIdx for the Pet object type.
        _rtPet = new PetPropertyData(perPropertyies, Singleton<UIModelManager>.Instance.ConvertId(_petMeta.PetIdx, ObjType.Pet));
        _modelCom.ShowModel(ObjType.Pet, _rtPet);
        
        _name.text = _petMeta.Name;
        _quaStar.text="";
        // The element page is chosen by name: the string form of ElementProperty must match a page
        // name of ctProp.
        _ctProp.SetSelectedPage(_petMeta.ElementProperty.ToString());
        // Every entry is shown on the unlocked page with empty star text and with the upgrade and
        // activate buttons hidden.
        _ctLock.selectedIndex = 0;
        _btnUp.visible = false;
        _btnTouch.visible = false;
    }

    public void Clear()
    {
        _modelCom.ClearModel();
        _rtPet = null;
    }

    private void OnClickDetails(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.PetDetailsView, 0, false, _petMeta);
    }

    private void OnClickUp(EventContext context)
    {
        Logger.Log("点击图鉴升级");
    }

    private void OnClickTouch(EventContext context)
    {
        Logger.Log("点击图鉴激活");
    }
}
