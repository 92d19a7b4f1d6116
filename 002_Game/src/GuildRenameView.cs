/*
 * Lets the guild change its name, its flag badge, or both. Two five-entry lists choose the badge
 * (listFalg) and its color (listColor); list index i stands for id i + 1. The selection is
 * previewed in a CommonGuildFlagView. OnShow preselects the guild's current flag and color.
 * OnClickConfirm runs its checks in order, works out which fields changed, and after a confirm
 * dialog sends only those changes through GuildModule: an empty name or 0 marks a field as
 * unchanged.
 */
using FairyGUI;
using Module.Guild;

public class GuildRenameView : UIPanelBase
{
    MidGuildRenameView _uiMid;
    CommonGuildFlagView _viewFlag;
    
    public override void OnInitUIMid()
    {
        _uiMid = new MidGuildRenameView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBtnClose(_uiMid.comBg.GetChild("btnClose").asButton);
        _uiMid.listColor.itemRenderer = OnItemRender;
        _uiMid.listColor.onClickItem.Set(OnClickItem);
        _uiMid.listFalg.itemRenderer = OnItemRender2;
        _uiMid.listFalg.onClickItem.Set(OnClickItem2);
        _uiMid.btnConfirm.onClick.Set(OnClickConfirm);
        _viewFlag = new CommonGuildFlagView();
        _viewFlag.Awake(_uiMid.viewFlag);
        // The shown cost of 1 matches the quantity checked in OnClickConfirm.
        _uiMid.txtCostItem.text = "1";
        _uiMid.itemIcon.url = Singleton<ToolManager>.Instance.GetItemIconById(Constant.ItemId.GuildRename);
        _uiMid.itemIcon.onClick.Set(()=>
        {
            Singleton<ToolManager>.Instance.ShowItemTip(Constant.ItemId.GuildRename);
        });
        // Five entries each, so selectedIndex 0-4 maps to flag and color ids 1-5.
        _uiMid.listColor.numItems = 5;
        _uiMid.listColor.selectedIndex = 0;
        _uiMid.listFalg.numItems = 5;
        _uiMid.listFalg.selectedIndex = 0;
        _uiMid.imgBg.url = "UI/AABigPic/gh_cjgh_dw.png";
        // The limit of 7 matches the length check on confirm.
        _uiMid.inputName.maxLength = 7;
    }
    void OnItemRender(int index,GObject item)
    {
        var gCom = item as GComponent;
        if(null == gCom)
            return;
        gCom.data = index;
        // Renders color entry index as background id index + 1.
        var url = Singleton<GuildModel>.Instance.GetFlagBgUrl(index + 1);
        gCom.GetChild("icon").asLoader.url = url;
    }
    
    void OnClickItem(EventContext context)
    {
        UpdateFlag();
    }
    
    void UpdateFlag()
    {
        // Both ids are list index + 1, e.g. badge index 2 and color index 0 preview flag 3 in
        // color 1.
        _viewFlag.SetData(_uiMid.listFalg.selectedIndex+1, _uiMid.listColor.selectedIndex+1);
    }
    void OnItemRender2(int index,GObject item)
    {
        var gCom = item as GComponent;
        if(null == gCom)
            return;
        gCom.data = index;
        var url = Singleton<GuildModel>.Instance.GetCompleteFlagIconUrl(index + 1);
        gCom.GetChild("flagImg").asLoader.url = url;
    }
    
    void OnClickItem2(EventContext context)
    {
        UpdateView();
    }
    
    void UpdateView()
    {
        // Shows the name of the selected badge from GuildBadgeDao; the label keeps its old text if
        // no config is found.
        var meta = Singleton<DaoManager>.Instance.GetDao<GuildBadgeDao>(DBName.GuildBadgeDB)
            .GetCfgByIndex(_uiMid.listFalg.selectedIndex + 1);
        if (meta != null)
        {
            var info = meta as GuildBadgeMeta;
            if (info != null)
            {
                _uiMid.labFalgName.text = info.Name;
            }
        }
        UpdateFlag();
    }

    void OnClickConfirm(EventContext context)
    {
        #region Verify

        // The checks run in order and each stops at its first failure: quit cooldown, item count,
        // empty name, spaces, sensitive words, length, badge unlocked.
        var cdEndTime = Singleton<GuildModel>.Instance.GetQuitGuildCDEndTime();
        if (Singleton<TimeManager>.Instance.ServerTimeSecInt < cdEndTime)
        {
            string time = Singleton<TimeManager>.Instance.GetCountdownTime((int)cdEndTime, false, false);
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("Guild_Tishi_45",time));
            return;
        }

        // Returns with no tip of its own here.
        if (!Singleton<ItemModel>.Instance.CheckItemCount(995 , 1, true))
        {
            return;
        }
        if (string.IsNullOrEmpty(_uiMid.inputName.text))
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Tishi_7");
            return;
        }

        if (_uiMid.inputName.text.Contains(" "))
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Tip_Sensitive_Word");
            return;
        }
        if (Singleton<ToolManager>.Instance.IsContainsSensitiveWord(_uiMid.inputName.text,true))
        {
            return;
        }
        
        // Names of 2 to 7 characters pass, e.g. 1 character fails the lower check and 8 the upper.
        if (_uiMid.inputName.text.Length > 7)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("Guild_Tishi_4",7));
            return;
        }
        if (_uiMid.inputName.text.Length < 2)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Tishi_70");
            return;
        }
        if (!Singleton<GuildModel>.Instance.IsUnlockBage(_uiMid.listFalg.selectedIndex+1))
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Tishi_6");
            return;
        }

        BaseGuildData data = Singleton<GuildModel>.Instance.GetBaseData();
        string gName = Singleton<GuildModel>.Instance.GetGuildName();
        int flag = (int) data.GetIntValue("flag");
        int flagc = (int) data.GetIntValue("flagc");
        // The name can never be empty here, so bName means a new name was typed that differs from
        // the current one.
        bool bName = gName != _uiMid.inputName.text;
        bool bFlag = flag != _uiMid.listFalg.selectedIndex + 1 || flagc != _uiMid.listColor.selectedIndex+1;
        // If neither the name nor the flag changed, a tip is shown and nothing is sent.
        if (!bName && !bFlag)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Tishi_72");
            return;
        }
        // The dialog text names the new name when there is one, otherwise it uses the flag-only
        // message.
        var content = LanguageManager.Get("Guild_Tishi_75");
        if (bName)
        {
            content = LanguageManager.GetFormat("Guild_Tishi_73", _uiMid.inputName.text);
        }
        var newName = bName? _uiMid.inputName.text: "";
        // Flag and color are sent separately, with 0 for unchanged. For example, current flag 3,
        // color 2, and a choice of badge index 2 with color index 3 sends flag 0 and color 4.
        var newFlag = flag != _uiMid.listFalg.selectedIndex + 1? _uiMid.listFalg.selectedIndex + 1: 0;
        var newFlagColor = flagc != _uiMid.listColor.selectedIndex + 1? _uiMid.listColor.selectedIndex + 1:0;
        // The rename is sent only from the confirm callback.
        Singleton<ToolManager>.Instance.ShowCheck("", content, () =>
        {
            Singleton<GuildModule>.Instance.SendRenameGuildName(newName,(uint)newFlag, (uint)newFlagColor);
        },null, UIParamTipCheck.CtType.OkAndCancel,"", "", 0, UIParamTipCheck.KeepType.Cancel, "", 0,
            LanguageManager.Get("Guild_Tishi_74"));
        #endregion
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        // The current flag is restored before UpdateView so the preview and badge name start from
        // the guild's own flag.
        InitViewFalgDefault();
        _viewFlag.Show(0);
        _uiMid.inputName.text = "";
        UpdateView();
    }
    
    void InitViewFalgDefault()
    {
        var data = Singleton<GuildModel>.Instance.GetBaseData();
        if (null == data)
        {
            return;
        }
        int flag = (int) data.GetIntValue("flag");
        int flagc = (int) data.GetIntValue("flagc");
        
        // Stored ids are 1-based and list indices 0-based, so 1 is subtracted. With no base data,
        // the previous selection stays.
        _uiMid.listColor.selectedIndex = flagc - 1;
        _uiMid.listFalg.selectedIndex = flag - 1;
    }

    public override void OnHide()
    {
        _viewFlag.Hide();
    }
}
