/*
 * Fills one row of the incoming best-friend request list, and its buttons send an agree or refuse
 * reply for that player. OnCreate caches the child widgets and wires the two buttons, and SetData
 * then fills the row from a RelationClassData. SetData must run before either button is clicked,
 * because both handlers read the stored record.
 */
using System.Collections.Generic;
using FairyGUI;
using LGame;
using Module.Relation;

//新的
public class FriendAddItem : UIViewBase
{

    private CommonPlayerHeadCom _comPlayerHead;
    private GTextField _labName;
    private GComponent _viewJob;
    private GTextField _labPower;
    private GButton _btnYes;
    private GButton _btnNo;
    private GTextField _txtLevel;
    private GLoader _imgIcon;
    private GTextField _labJob;

    private RelationClassData _data;
    /// <summary>
    /// Each child is looked up once by its package name. The job icon and job label are found
    /// inside the viewJob sub-component, not in the row itself. The handlers are registered with
    /// Set rather than added.
    /// </summary>
    public override void OnCreate(object obj = null)
    {
        _comPlayerHead = view.GetChild("viewHead").asCom as CommonPlayerHeadCom;
        _labName = (view.GetChild("labName")).asTextField;
        _viewJob = view.GetChild("viewJob").asCom;
        _labPower = (view.GetChild("labPower")).asTextField;
        _btnYes = view.GetChild("btnYes").asCom.asButton;
        _btnNo = view.GetChild("btnNo").asCom.asButton;
        _txtLevel = (view.GetChild("txtLevel")).asTextField;
        _imgIcon = _viewJob.GetChild("imgIcon").asLoader;
        _labJob = _viewJob.GetChild("labJob").asTextField;
        _btnYes.onClick.Set(OnBtnYesClick);
        _btnNo.onClick.Set(OnBtnNoClick);
    }

    private void OnBtnYesClick(EventContext context)
    {
        // Replies to this one request with a one-name list and the agree status. The No button
        // makes the same call with the refused status.
        FriendModel.Instance.SendApplyReq(FriendRelationType.BestFriend, new List<string>() { _data.PlayerName }, (int)EnumTicketStatus.Ticket_Agree);
    }

    private void OnBtnNoClick(EventContext context)
    {
        FriendModel.Instance.SendApplyReq(FriendRelationType.BestFriend, new List<string>() { _data.PlayerName }, (int)EnumTicketStatus.Ticket_Refused);
    }

    /// <summary>
    /// Stores the record for the button handlers, then fills the name, level, job and head. The
    /// power label shows SendScoring as plain digits.
    /// </summary>
    public void SetData(RelationClassData data)
    {
        _data = data;
        _labName.text = _data.PlayerName;
        _labPower.text = data.SendScoring.ToString();
        _txtLevel.text = LanguageManager.GetFormat("CommonLvShow", _data.Level);
        _imgIcon.url = ToolManager.Instance.GetJobIconUrl(_data.Job);

        _labJob.text = ToolManager.Instance.GetJobStrName(_data.Job);

        _comPlayerHead.SetData(_data.Job, _data.Sex, true, _data.PlayerName, _data.Level);
    }
}
