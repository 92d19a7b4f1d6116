/*
 * Shows a confirmation panel before a role deletion request. OnShow takes a ParamDeleteRoleView
 * that carries the role and its slot index. UpdateView fills in the role's name, level, job and
 * head, and draws a fresh random check number. OnClickConfirm calls LoginModule.DeleteRoleReq only
 * when the typed text parses to exactly that number. The panel hides after every confirm or cancel
 * click, and focusing the input clears it.
 */
using FairyGUI;
using UnityEngine;

/// <summary>
/// Argument bundle passed as the object to DeleteRoleView.OnShow; the slot index is forwarded
/// unchanged to DeleteRoleReq.
/// </summary>
public class ParamDeleteRoleView
{
    public int selectIndex;
    public RoleData roleData;

    public ParamDeleteRoleView(int selectIndex, RoleData roleData)
    {
        this.selectIndex = selectIndex;
        this.roleData = roleData;
    }
}
public class DeleteRoleView : UIPanelBase
{
    private MidDeleteRoleView _uiMid;
    private CommonPlayerHeadCom _comPlayerHead;
    private ParamDeleteRoleView _deleteRoleData;
    private RoleData _roleData;
    private int _selectIndex;
    private CommmonBgCom2 _comBg;

    /// <summary>
    /// Code the player must type back; it is redrawn on every OnShow, so each opening of the panel
    /// needs a new number.
    /// </summary>
    int _checkNum;

    public override void OnInitUIMid()
    {
        _uiMid = new MidDeleteRoleView(view);
        _comPlayerHead = _uiMid.head as CommonPlayerHeadCom;
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        _comBg = _uiMid.bg as CommmonBgCom2;
        _comBg.Init(this, "");
        _uiMid.btnConfirm.onClick.Add(OnClickConfirm);
        _uiMid.btnCancel.onClick.Add(OnClickCancel);
        _uiMid.inputNum.onFocusIn.Add(OnInputFocusIn);
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        // OnShow needs a ParamDeleteRoleView argument; any other object makes the cast yield null,
        // and the next line then throws.
        _deleteRoleData = obj as ParamDeleteRoleView;
        _roleData = _deleteRoleData.roleData;
        _selectIndex = _deleteRoleData.selectIndex;

        UpdateView();
    }

    private void UpdateView()
    {
        System.Random random = new System.Random();
        // The upper bound is exclusive, so the value falls in 100000..999998 and always has six
        // digits.
        _checkNum = random.Next(100000, 999999);
        _uiMid.checkNum.text = string.Format("{0}[color=#C4290F]{1}[/color]", LanguageManager.Get("DelectRoleView_9"), System.Convert.ToString(_checkNum));
        _uiMid.name.text = _roleData._szRoleName;
        _uiMid.des2.text = LanguageManager.GetFormat("DelectRoleView_1", _roleData._szRoleName);
        _uiMid.txtLv.text = _roleData._wLevel.ToString();
        _uiMid.txtJob.text = Singleton<ToolManager>.Instance.GetJobStrName((EnumJob)_roleData._byJob);
        _uiMid.jobIcon.icon = Singleton<ToolManager>.Instance.GetJobIconUrl((EnumJob)_roleData._byJob);

        _comPlayerHead.SetData((EnumJob)_roleData._byJob, (EnumSex)_roleData._bySex, false);
    }

    private void OnClickConfirm()
    {
        int enteredNum;
        if (int.TryParse(_uiMid.inputNum.text, out enteredNum))
        {
            if (enteredNum != _checkNum)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DelectRoleView_2");
            }
            else
            {
                MonoSingleton<LoginModule>.Instance.DeleteRoleReq(_roleData._szRoleName, _selectIndex);
            }
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DelectRoleView_2");
        }

        // Runs on every path, so a wrong or non-numeric entry shows the tip and also closes the
        // panel; reopening draws a new code.
        Hide();
    }

    private void OnClickCancel()
    {
        Hide();
    }

    void OnInputFocusIn()
    {
        _uiMid.inputNum.text = "";
    }
}
