/*
 * A challenger-map marker. Show picks its look by the ChallengerPointType index. SetBornVal turns
 * it into a clickable spawn choice and highlights it when its index equals
 * ChallengerModel.BornIdx. Clicking toggles the choice: clicking the selected point sends 0, and
 * clicking any other point sends that point's index. Each click updates both the local model and
 * the server request. Clear resets the click state for reuse.
 */
using FairyGUI;
using UnityEngine;

/// <summary>
/// 对应 MapChallengerPointCom
/// </summary>
public class MapChallengerPointCom : MapPointBaseCom
{
    public const string URL = "ui://Common/MapChallengerPointCom";

    private Controller ctType;
    private GLoader pointIcon;

    private GTextField _title;
    private GButton _btnBorn;
    private Controller _selBtnBorn;
    private int _bornIndex = 0;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);

        ctType = GetController("ctType");
        pointIcon = GetChild("mark").asLoader;
        _title = GetChild("title").asTextField;
        _btnBorn = GetChild("btnBorn").asButton;
        _selBtnBorn = _btnBorn.GetController("cSel");
        // 900 is 30 squared.
        ClickDis = 900;//半径30米内
    }

    public void Show(ChallengerPointType ct)
    {
        ctType.selectedIndex = (int)ct;
    }

    public void SetBornVal(int index, Vector3 clickPos)
    {
        _bornIndex = index;
        // cSel is 1 (selected) only when this marker's index is the model's current BornIdx,
        // otherwise 0.
        _selBtnBorn.selectedIndex = _bornIndex == Singleton<ChallengerModel>.Instance.BornIdx ? 1 : 0;
        isClick = true;
        ClickPos = clickPos;
    }

    public override void OnClickCall(EventContext context)
    {
        // Reselecting the active spawn sends 0 instead of the index, both to the local model and
        // through ChallengerModule.
        if (_bornIndex == Singleton<ChallengerModel>.Instance.BornIdx)
        {
            Singleton<ChallengerModel>.Instance.OnChallengerFortressSelectBornItem(0);
            Singleton<ChallengerModule>.Instance.SendChallengerFortressSelectBornItem(0);
        }
        else
        {
            Singleton<ChallengerModel>.Instance.OnChallengerFortressSelectBornItem(_bornIndex);
            Singleton<ChallengerModule>.Instance.SendChallengerFortressSelectBornItem(_bornIndex);
        }
    }

    public override void Clear()
    {
        _bornIndex = 0;
        isClick = false;
        ClickPos = Vector3.zero;
    }
}
