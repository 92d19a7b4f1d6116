/*
 * Builds the guild creation form, where two five-entry lists choose a background colour and a
 * badge, a preview flag view shows the current pair, and a name input is checked before a create
 * request is sent. OnCreate wires the renderers and click handlers once and creates the preview
 * view. OnShow then randomises both selections, picks a random notice text, clears the name and
 * refreshes the badge name and preview. List selections are zero-based, while the model, the badge
 * config lookup and the create request receive index + 1. OnHide hides the preview created in
 * OnCreate.
 */
using FairyGUI;
using System;
using UnityEngine;


public class GuildCreateView : UISubViewBase
{
    private MidGuildCreateView _midGuildCreateView;

    private CommonGuildFlagView _viewFlag;
    private string _noticeContent;

    public override void OnInitUIMid()
    {
        _midGuildCreateView = new MidGuildCreateView(view);
    }

    public override void OnCreate(object obj = null)
    {
        // A click on a colour item only redraws the preview, because the badge name label depends
        // on the badge list alone.
        _midGuildCreateView.listColor.itemRenderer = OnItemRender;
        _midGuildCreateView.listColor.onClickItem.Set(OnClickItem);

        // A click on a badge item goes through UpdateView, which refreshes both the badge name
        // label and the preview.
        _midGuildCreateView.listFalg.itemRenderer = OnItemRender2;
        _midGuildCreateView.listFalg.onClickItem.Set(OnClickItem2);

        _midGuildCreateView.btnCreate.onClick.Set(OnClickCreate);
        _viewFlag = new CommonGuildFlagView();
        _viewFlag.Awake(_midGuildCreateView.viewFlag);

        // The cost label and the count text use fixed numbers here; only the cost item's id and
        // icon come from GuildModel.
        _midGuildCreateView.labCost.text = LanguageManager.GetFormat("Guild_Ui_6", 5.ToString(), null);
        _midGuildCreateView.txtCostItem.text = 1.ToString();

        // The id is captured by the click closure so tapping the icon shows that item's tip.
        var (id,iconUrl) = GuildModel.Instance.CreateCostItem;
        _midGuildCreateView.itemIcon.url = iconUrl;
        _midGuildCreateView.itemIcon.onClick.Set(() => { ToolManager.Instance.ShowItemTip(id);});

        // Five items per list match InitViewFalgDefault, whose random indices are 0 to 4 because
        // Random.Next excludes its upper bound.
        _midGuildCreateView.listColor.numItems = 5;
        _midGuildCreateView.listColor.selectedIndex = 0;
        _midGuildCreateView.listFalg.numItems = 5;
        _midGuildCreateView.listFalg.selectedIndex = 0;
        _midGuildCreateView.imgBg.url = "UI/AABigPic/gh_cjgh_dw.png";
        // The input limit of 7 matches the length check in OnClickCreate.
        _midGuildCreateView.inputName.maxLength = 7;
        _midGuildCreateView.inputName.onFocusOut.Set(OnNameInputFinish);
    }

    private void OnNameInputFinish(EventContext context)
    {

    }

    /// <summary>
    /// Stores the row index and loads that colour's background through the 1-based lookup, e.g.
    /// index 0 uses GetFlagBgUrl(1).
    /// </summary>
    private void OnItemRender(int index, GObject item)
    {
        var com = item as GComponent;
        if (com != null)
        {
            com.data = index;
            var url = GuildModel.Instance.GetFlagBgUrl(index + 1);;
            com.GetChild("icon").asLoader.url = url;
        }
    }

    private void OnClickItem(EventContext context)
    {
        UpdateFlag();
    }

    /// <summary>
    /// Passes the badge first and the colour second, both converted from zero-based list selections
    /// to 1-based ids.
    /// </summary>
    private void UpdateFlag()
    {
        _viewFlag.SetData(_midGuildCreateView.listFalg.selectedIndex + 1, _midGuildCreateView.listColor.selectedIndex + 1);
    }

    private void OnItemRender2(int index, GObject item)
    {
        var com = item as GComponent;
        if (com != null)
        {
            com.data = index;
            com.GetChild("flagImg").asLoader.url = GuildModel.Instance.GetCompleteFlagIconUrl(index + 1);
        }
    }

    private void OnClickItem2(EventContext context)
    {
        UpdateView();
    }

    /// <summary>
    /// If the badge config is missing or is not a GuildBadgeMeta, the name label keeps its previous
    /// text, but the preview is still refreshed.
    /// </summary>
    private void UpdateView()
    {
        var cfgMeta = Singleton<DaoManager>.Instance.GetDao<GuildBadgeDao>(DBName.GuildBadgeDB).GetCfgByIndex(_midGuildCreateView.listFalg.selectedIndex + 1);
        if (cfgMeta != null)
        {
            GuildBadgeMeta guildBadgeMeta = cfgMeta as GuildBadgeMeta;
            if (guildBadgeMeta != null)
            {
                _midGuildCreateView.labFalgName.text = guildBadgeMeta.Name;
            }
        }
        UpdateFlag();
    }

    private void OnClickInputNotice(EventContext context)
    {
    }

    /// <summary>
    /// Runs the checks in a fixed order: quit cooldown, empty name, space, sensitive word, more
    /// than 7 characters, fewer than 2, then badge unlocked. The first check that fails stops the
    /// request. For example, "A" passes the space check and then fails the two-character minimum.
    /// </summary>
    private void OnClickCreate(EventContext context)
    {
        long time = GuildModel.Instance.GetQuitGuildCDEndTime();
        // The cooldown end is a server timestamp in seconds, and the countdown text is formatted
        // from that end time.
        if (TimeManager.Instance.ServerTimeSecInt < time)
        {
            string timeStr = TimeManager.Instance.GetCountdownTime((int)time, false);
            ToolManager.Instance.ShowLineTip(LanguageManager.GetFormat("Guild_Tishi_45", timeStr));
            return;
        }

        if (string.IsNullOrEmpty(_midGuildCreateView.inputName.text))
        {
            ToolManager.Instance.ShowTipLineByLanguageId("Guild_Tishi_7");
            return;
        }
        // Any space in the name is rejected with the sensitive-word tip.
        if (_midGuildCreateView.inputName.text.Contains(" "))
        {
            ToolManager.Instance.ShowTipLineByLanguageId("Tip_Sensitive_Word");
            return;
        }
        // When this check fails, the method returns without showing a tip of its own.
        if (ToolManager.Instance.IsContainsSensitiveWord(_midGuildCreateView.inputName.text))
        {
            return;
        }
        if (_midGuildCreateView.inputName.text.Length > 7)
        {
            ToolManager.Instance.ShowLineTip(LanguageManager.GetFormat("Guild_Tishi_4", 7));
            return;
        }
        if (_midGuildCreateView.inputName.text.Length < 2)
        {
            ToolManager.Instance.ShowTipLineByLanguageId("Guild_Tishi_70");
            return;
        }

        if (!GuildModel.Instance.IsUnlockBage(_midGuildCreateView.listFalg.selectedIndex + 1))
        {
            ToolManager.Instance.ShowTipLineByLanguageId("Guild_Tishi_6");
            return;
        }

        // _noticeContent is the random notice picked in OnShow, so it is sent even though the form
        // shows a different label text.
        GuildModule.Instance.SendCreateGuild( _midGuildCreateView.inputName.text, _midGuildCreateView.listFalg.selectedIndex + 1,
            _midGuildCreateView.listColor.selectedIndex + 1,_noticeContent);
    }


    public override void OnShow(int pageIdx, object obj = null)
    {
        // UpdateView runs last so the badge name and preview match the random selections made just
        // before.
        InitViewNoticeDefault();
        InitViewFalgDefault();
        _viewFlag.Show();
        _midGuildCreateView.inputName.text = "";
        UpdateView();
    }

    private void InitViewFalgDefault()
    {
        int minValue = 0;
        int maxValue = 5;
        System.Random random = new System.Random();
        int colorIndex = random.Next(minValue, maxValue);
        int flagIndex = random.Next(minValue, maxValue);

        _midGuildCreateView.listColor.selectedIndex = colorIndex;
        _midGuildCreateView.listFalg.selectedIndex = flagIndex;
    }

    private void InitViewNoticeDefault()
    {
        // Random.Next(1, 5) yields 1 to 4, so one of four notice keys is sent, while the label
        // always shows a separate fixed text.
        int minValue = 1;
        int maxValue = 5;
        System.Random random = new System.Random();
        int randomValue = random.Next(minValue, maxValue);
        _noticeContent = ToolManager.Instance.GetGlobalText(string.Format("GuildNotice_Tip{0}",randomValue));
        _midGuildCreateView.labNotice.text = ToolManager.Instance.GetGlobalText("GuildNotice_Tip6");
    }

    private void OnNoticeEdited()
    {
        // Shows how many characters remain of a 50-character limit.
        int length = 50 - _midGuildCreateView.labNotice.text.Length;
        _midGuildCreateView.titleEdit.title = LanguageManager.GetFormat("Guild_Tishi_43", length);
    }

    private void OnInputFinish(EventContext context)
    {
        InputEvent keyEvent = context.data as InputEvent;
        // Only Return or keypad Enter trigger the length check.
        if (keyEvent.keyCode == KeyCode.Return || keyEvent.keyCode == KeyCode.KeypadEnter)
        {
            Truncate();
        }
    }

    /// <summary>
    /// If the text is over 50 characters, it shows a tip, keeps the first 50 and clamps the count
    /// to 0. For example, 53 characters give -3, so the text is cut to 50 and the title shows 0.
    /// </summary>
    private void Truncate()
    {
        int length = 50 - _midGuildCreateView.labNotice.text.Length;
        if (length < 0)
        {
            ToolManager.Instance.ShowTipLineByLanguageId("Guild_Tishi_44");
            string subTx = _midGuildCreateView.labNotice.text.Substring(0, 50);
            _midGuildCreateView.labNotice.text = subTx;
            length = 0;
        }
        _midGuildCreateView.titleEdit.title = LanguageManager.GetFormat("Guild_Tishi_43", length);
    }

    public override void OnHide()
    {
        _viewFlag.Hide();
    }
}
