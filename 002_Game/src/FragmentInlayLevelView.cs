/*
 * Popup showing the current and next refining values for one position type, which is passed as the
 * show argument; showing it without an argument closes it at once. The view is filled while hidden
 * and revealed one frame later beside the pointer. ctrlType switches between a current-to-next
 * layout and a max-level layout.
 */
using FairyGUI;
using Game;

public class FragmentInlayLevelView : UIPanelBase
{
    MidFragmentInlayLevelView _uiMid;

    /// <summary>
    /// Position type taken from OnShow; every model query in InitView is keyed by it.
    /// </summary>
    FragmentInlayModel.PosType _posType;

    public override void OnInitUIMid()
    {
        _uiMid = new MidFragmentInlayLevelView(view);
        InitAlphaMaskLayer();
        InitMaskOnClickClose();
        InitBtnClose(_uiMid.btnClose);
    }

    public override void OnAddUIListener()
    {

    }

    public override void OnRemoveUIListener()
    {

    }

    public override void OnShow(object obj = null)
    {
        if (obj == null)
        {
            Hide();
            return;
        }
        _posType = (FragmentInlayModel.PosType)obj;

        view.visible = false;
        InitView();
        TimeManager.Instance.DelayDoByFrame(1, () =>
        {
            view.visible = true;
            UIHelper.Instance.SetUItoFingerPos(view, UIHelper.PopupPosTyp.LeftRight);
        });
    }

    public override void OnEnable()
    {

    }

    public override void OnHide()
    {

    }

    public override void OnDisable()
    {

    }

    public void InitView()
    {
        FragmentInlayModel.Instance.GetRefiningLevel(_posType);
        var isMax = FragmentInlayModel.Instance.CheckRefiningMaxLevel(_posType);
        var curValue = FragmentInlayModel.Instance.GetCurMaxPointValue(_posType);
        int curRefining = FragmentInlayModel.Instance.GetRefiningValue(_posType);
        // Index 1 is the max-level layout with a single value; index 0 shows current and next
        // values, and the next-level queries for it are made only in the else branch.
        if (isMax)
        {
            _uiMid.ctrlType.selectedIndex = 1;
            //最高等级
            _uiMid.textMaxLevel.text = curValue.ToString();

            _uiMid.textDes_1.text = LanguageManager.GetFormat("FragmentInlayText_15", curRefining);
        }
        else
        {
            var nextValue = FragmentInlayModel.Instance.GetNextMaxPointValue(_posType);
            var nextRefining = FragmentInlayModel.Instance.GetNextRefiningValue(_posType);
            _uiMid.ctrlType.selectedIndex = 0;
            _uiMid.textCurLevel.text = curValue.ToString();
            _uiMid.textNextLevel.text = nextValue.ToString();

            _uiMid.textDes_1.text = LanguageManager.GetFormat("FragmentInlayText_16", curRefining, nextRefining);
        }
    }
}
