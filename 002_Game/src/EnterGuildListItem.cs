/*
 * Fills one row of a guild join-application list from a GuildMemberConformData and sends refuse
 * clicks up to the owning EnterConformPage. OnCreate must run first to cache the child widgets and
 * hook up the refuse button. SetData then fills those widgets and records PlayerId, which the
 * click handler needs before it forwards anything.
 */
using UnityEngine;
using Module.Guild;

public class EnterGuildListItem : UIViewBase {
    public string PlayerId;
    FairyGUI.GComponent _headIcon;
    FairyGUI.GTextField _nameText;
    FairyGUI.GTextField _jobText;
    FairyGUI.GTextField _levelText;
    FairyGUI.GTextField _battleMarkText;
    FairyGUI.GTextField _endTimeText;
    FairyGUI.GButton _btnRefuse;
    FairyGUI.Controller _bgColor;
    GuildMemberConformData _data;
    
    public override void OnCreate(object obj = null)
    {
        _headIcon = view.GetChild("HeadIcon").asCom;
        _nameText = view.GetChild("NameText").asTextField;
        _jobText = view.GetChild("JobText").asTextField;
        _levelText = view.GetChild("LevelText").asTextField;
        _battleMarkText = view.GetChild("BattleMarkText").asTextField;
        _endTimeText = view.GetChild("EndTimeText").asTextField;
        _btnRefuse = view.GetChild("btnRefuse").asButton;
        _bgColor = view.GetController("bgColor");
        
        _btnRefuse.onClick.Set(OnRefuseBtnClick);
    }

    void OnRefuseBtnClick(FairyGUI.EventContext context)
    {
        // Keeps the refuse click from bubbling further up to the list, so only the refuse action
        // handles it.
        context.StopPropagation();
        // PlayerId stays empty until SetData receives non-null data, so an unfilled row forwards
        // nothing.
        if (!string.IsNullOrEmpty(PlayerId))
        {
            EnterConformPage page = parent as EnterConformPage;
            if (page != null)
            {
                page.OnItemRefuseBtnClick(PlayerId);
            }
        }
    }

    public void SetData(int index, GuildMemberConformData application)
    {
        if (application != null)
        {
            _data = application;
            PlayerId = _data.PlayerId;
            EnumJob job = (EnumJob)_data.Job;
            _jobText.text = Singleton<ToolManager>.Instance.GetJobStrName(job);
            _nameText.text = _data.Name + string.Empty;
            _levelText.text = _data.Level.ToString();
            _battleMarkText.text = _data.Combat.ToString();
            _headIcon.GetChild("icon").asLoader.url = Singleton<ToolManager>.Instance.GetRoleHead(job, (EnumSex)_data.Sex);

            // remainTime / 3600 is integer division, so the hours are already whole. For example,
            // 5430 seconds left gives hour 1 and minute Floor(1830 / 60.0) = 30, shown as "01:30".
            int remainTime = _data.ExpireTime - Singleton<TimeManager>.Instance.ServerTimeSecInt;
            float hour = Mathf.Floor(remainTime / 3600);
            float minute = Mathf.Floor((remainTime - (hour * 3600)) / 60);
            string remainText = string.Format("{0}:{1}", hour.ToString().PadLeft(2, '0'), minute.ToString().PadLeft(2, '0'));

            _endTimeText.text = remainText;
        }
        else
        {
            Logger.LogWarning("itemData == null !! check set data");
        }

        // Runs even for null data: even indexes pick background 0 and odd ones pick 1, giving
        // alternating row colours.
        _bgColor.selectedIndex = index % 2 == 0 ? 0 : 1;
    }
}
