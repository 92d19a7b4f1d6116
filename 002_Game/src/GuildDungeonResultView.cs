/*
 * Shows the outcome of a dungeon run from a ParmGuildDungeonResult. OnShow sorts the damage list
 * from highest to lowest. UpdateUI then sets the win or loss image and rewards, fills the ranking
 * list and finds the local hero's rank and damage by name. Those two values are kept in fields so
 * the world and guild share buttons can pack them, with the other result data, into a chat
 * message.
 */
using System;
using FairyGUI;
using NetCmd;

public class GuildDungeonResultView : UIPanelBase
{
    private MidGuildDungeonResultView _uiMid;
    private GButton _chanelWorld;
    private GButton _chanelGuild;
    private ParmGuildDungeonResult _parm;
    private long _myHurt;
    private long _myRank;

    public override void OnInitUIMid()
    {
        _uiMid = new MidGuildDungeonResultView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBackImg(_uiMid.imgPerson,
            "UI/AABigPic/bg_js.png");
        _chanelWorld = _uiMid.listChanel.GetChild("world").asButton;
        _chanelGuild = _uiMid.listChanel.GetChild("guild").asButton;
        _chanelWorld.onClick.Set(ShareWorld);
        _chanelGuild.onClick.Set(ShareGuild);
        _uiMid.btnLeave.onClick.Set(OnClickLeave);
        _uiMid.btnShare.onClick.Set(OnClickShare);
        _uiMid.btnMask.onClick.Set(OnClickBtnMask);
        _uiMid.listRank.itemRenderer = OnRankItemRender;
    }

    private void OnRankItemRender(int index, GObject item)
    {
        DuplicationHurt data = _parm.hurtList[index];
        GLabel btn = item as GLabel;
        var controller = btn.GetController("ctRankType");
        var txtRank = btn.GetChild("txtRank").asTextField;
        var txtName = btn.GetChild("txtName").asTextField;        
        // Rank 1 to 3 select controller states 0 to 2, and any larger rank shares state 3; for
        // example, Rank 2 gives 1 and Rank 7 gives 3. The number shown, however, is the sorted
        // position index+1.
        if (data.Rank < 4)
        {
            controller.selectedIndex = data.Rank - 1;
        }
        else
        {
            controller.selectedIndex = 3;
        }

        btn.title = data.Hurt.ToString();
        txtName.text = data.PlayerName;
        txtRank.text = (index+1).ToString();
    }

    private void ShareGuild(EventContext context)
    {      
        string str = GetShareStr();
        Singleton<ChatModule>.Instance.SendChatMsg(ChatType.Family,str);
    }

    private void ShareWorld(EventContext context)
    {
        string str = GetShareStr();
        Singleton<ChatModule>.Instance.SendChatMsg(ChatType.World, str);
    }

    private void OnClickBtnMask(EventContext context)
    {
        // The share button opens the channel choice (ctShare 1) and the mask closes it (ctShare
        // 0).
        _uiMid.ctShare.selectedIndex = 0;
    }

    private void OnClickLeave(EventContext context)
    {
        Singleton<DungeonModel>.Instance.LeaveDungeon();
        Hide();
    }

    private void OnClickShare(EventContext context)
    {
        _uiMid.ctShare.selectedIndex = 1;
    }

    public override void OnShow(object obj = null)
    {     
        _parm = obj as ParmGuildDungeonResult;
        // Sorting here, before UpdateUI, makes list position equal rank by damage; the list inside
        // the argument is reordered in place.
        _parm.hurtList.Sort((p1, p2) => p2.Hurt.CompareTo(p1.Hurt));
        UpdateUI();
    }

    private void UpdateUI()
    {
        _uiMid.ctFirstKill.selectedIndex = _parm.showFirstKill==1?1:0;       
        if (_parm.isWin == 1)
        {
            _uiMid.listScoreReward.visible = true;
            _uiMid.listGuildReward.visible = true;
            _uiMid.imgResult.url = "UI/AABigPic/imgsText/tittle_sl.png";
            Singleton<UIHelper>.Instance.SetItemList(_uiMid.listScoreReward, _parm.personalReward);
            Singleton<UIHelper>.Instance.SetItemList(_uiMid.listGuildReward, _parm.guildReward);
        }
        else
        {
            _uiMid.imgResult.url = "UI/AABigPic/imgsText/title_sb.png";
            _uiMid.listScoreReward.visible = false;
            _uiMid.listGuildReward.visible = false;         
        }

        _uiMid.listRank.numItems = _parm.hurtList.Count;
        // Both tips appear only on a loss (isWin 0).
        _uiMid.txtTip1.visible = _parm.isWin == 0;
        _uiMid.txtTip2.visible = _parm.isWin == 0;
        string playerName = Singleton<HeroModel>.Instance.GetHeroName();
        _myRank = 0;
        _myHurt = 0;
        // The first entry whose PlayerName equals the hero name sets rank and damage; for example,
        // third place in the sorted list gives rank 3. With no match, both stay 0.
        for (int i = 0; i < _parm.hurtList.Count; i++)
        {
            var hurt = _parm.hurtList[i];
            if (hurt.PlayerName == playerName)
            {
                _myHurt = hurt.Hurt;
                _myRank = i+1;
                break;
            }
        }

        _uiMid.txtMytRank.text = _myRank.ToString();
        _uiMid.txtMyDamage.text = _myHurt.ToString();
        _uiMid.txtMyName.text = playerName;
    }

    private string GetShareStr()
    {
        // Nine values are joined with '&' in this order: isWin, guild name, dungeon name, hero
        // name, damage, rank, time, showFirstKill, isGuildDungeon. The same values appear as
        // fields of ParmGuildDungeonShare. The joined string becomes the first argument of the
        // GuildDungeon_40 text, and the values reflect the last UpdateUI.
        string str = string.Format("{0}&{1}&{2}&{3}&{4}&{5}&{6}&{7}&{8}", _parm.isWin,
            Singleton<GuildModel>.Instance.GetGuildName(),
            _parm.dupName, Singleton<HeroModel>.Instance.GetHeroName(), _myHurt, _myRank, _parm.time,_parm.showFirstKill, _parm.isGuildDungeon);
        return LanguageManager.GetFormat("GuildDungeon_40", str, Singleton<HeroModel>.Instance.GetHeroName(), _parm.dupName);
    }
}
