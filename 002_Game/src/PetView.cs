/*
 * Builds the tabbed pet system panel: a money bar for two pet currencies, a background component,
 * and five pages stored in dictPage under keys 0 to 4. Each page is woken with its tab button, its
 * content component, a function id and this panel. Red dot bindings are set on two tab buttons in
 * OnCreate and removed again in OnDestroy before the base teardown. Opening the panel only plays
 * the window sound, and its listener hooks are empty.
 */
using System.Collections.Generic;

//宠物系统界面
public class PetView : UIPanelBase
{
    MidPetView _uiMid;
    CommmonBgCom _commmonBgCom;

    public override void OnInitUIMid()
    {
        _uiMid = new MidPetView(view);
    }

    public override void OnAddUIListener()
    {
    }

    public override void OnRemoveUIListener()
    {
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitMoneyBar(_uiMid.bar, new MoneyTypeInfo[] { Constant.MoneyType.PetExp, Constant.MoneyType.PetFood });
        _commmonBgCom = _uiMid.imgBg as CommmonBgCom;
        _commmonBgCom.Init(this, "");
        InitPageController(_uiMid.ctPage);
        // The keys 0 to 4 match the first argument passed to each page's Awake below.
        dictPage.Add(0, new PetInfoView());
        dictPage.Add(1, new PetFormationView());
        dictPage.Add(2, new PetEvolveView());
        dictPage.Add(3, new PetBookSubView());
        dictPage.Add(4, new PetContinuousAttackView());


        dictPage[0].Awake(0, _uiMid.list_tab.GetChild("petpage").asButton, _uiMid.propCom, EnumFunctionId.PetMain, this);
        dictPage[1].Awake(1, _uiMid.list_tab.GetChild("battlepage").asButton, _uiMid.formationCom, EnumFunctionId.PetFormation, this);
        dictPage[2].Awake(2, _uiMid.list_tab.GetChild("upstarpage").asButton, _uiMid.petEvolveCom, EnumFunctionId.PetEvolve, this);
        dictPage[3].Awake(3, _uiMid.list_tab.GetChild("bookpage").asButton, _uiMid.petBookCom, EnumFunctionId.PetBook, this);
        dictPage[4].Awake(4, _uiMid.list_tab.GetChild("attackpage").asButton, _uiMid.petAttackCom, EnumFunctionId.PetAttack, this);
        // Red dot bindings use fixed id sets; the same two tab buttons are unbound in OnDestroy.
        Singleton<RedManager>.Instance.AddObjectBind(_uiMid.list_tab.GetChild("petpage").asButton, new HashSet<int>() { 74, 75, 76 } );
        Singleton<RedManager>.Instance.AddObjectBind(_uiMid.list_tab.GetChild("battlepage").asButton, new HashSet<int>() { 73, 77 });

    }

    public override void OnDestroy()
    {
        Singleton<RedManager>.Instance.RemoveObjectBind(_uiMid.list_tab.GetChild("petpage").asButton);
        Singleton<RedManager>.Instance.RemoveObjectBind(_uiMid.list_tab.GetChild("battlepage").asButton);
        base.OnDestroy();
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
    }
}
