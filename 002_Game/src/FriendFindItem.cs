/*
 * Fills one row of a player-search result and lets the user send that player a best-friend
 * request. SetData shows the name, score, level, job and head, and re-enables the add button. Rows
 * are reused by the list, so SetData must reset the button state that an earlier click on the same
 * component greyed out.
 */
using FairyGUI;
using LGame;
using Module.Relation;

public class FriendFindItem : UIViewBase
{

    private CommonPlayerHeadCom _comPlayerHead;
    private GTextField _labName;
    private GComponent _viewJob;
    private GTextField _labPower;
    private GButton _btnAdd;
    private GTextField _txtLevel;
    private GLoader _imgIcon;
    private GTextField _labJob;
    private RelationClassData _data;
    public override void OnCreate(object obj = null)
    {
        _comPlayerHead = view.GetChild("viewHead").asCom as CommonPlayerHeadCom;
        _labName = (view.GetChild("labName")).asTextField;
        _viewJob = view.GetChild("viewJob").asCom;
        _labPower = (view.GetChild("labPower")).asTextField;
        _btnAdd = view.GetChild("btnAdd").asButton;
        _txtLevel = (view.GetChild("txtLevel")).asTextField;
        _imgIcon = _viewJob.GetChild("imgIcon").asLoader;
        _labJob = _viewJob.GetChild("labJob").asTextField;
        _btnAdd.onClick.Set(OnBtnAddClick);
    }

    private void OnBtnAddClick(EventContext context)
    {
        // Names are compared as plain strings. If the row is the local hero, a tip is shown and no
        // request is sent.
        if (_data.PlayerName == HeroModel.Instance.GetHeroName())
        {
            ToolManager.Instance.ShowTipLineByLanguageId("Friend_Notice_6");
            return;
        }
        FriendModel.Instance.SendAddBestFriend(_data.PlayerName);
        // Greys and locks the button so this row cannot send again until SetData runs for it.
        _btnAdd.grayed = true;
        _btnAdd.touchable = false;
    }

    public void SetData(RelationClassData data)
    {
        _data = data;
        _btnAdd.grayed = false;
        _btnAdd.touchable = true;
        _labName.text = _data.PlayerName;
        _labPower.text = _data.SendScoring.ToString();
        _txtLevel.text = LanguageManager.GetFormat("CommonLvShow", _data.Level);
        _imgIcon.url = ToolManager.Instance.GetJobIconUrl(_data.Job);
        _labJob.text = ToolManager.Instance.GetJobStrName(_data.Job);
        _comPlayerHead.SetData(_data.Job, _data.Sex, true, _data.PlayerName, _data.Level);
    }
}
