/*
 * End-of-war result panel built from a TerritoryWarSettlement passed to OnShow. UpdateUI totals
 * the five score parts and works out win or loss and whether the player's guild defended. From
 * these it picks the message and title image, and it looks up personal and guild rewards by score.
 * The share button opens a channel picker that posts the model's share text to world or guild
 * chat, and the leave button sends the leave request before hiding.
 */
using System.Collections.Generic;
using FairyGUI;
using NetCmd;

public class TerritoryWarResultView : UIPanelBase
{
    private MidTerritoryWarResultView _uiMid;
    private GButton _chanelWorld;
    private GButton _chanelGuild;
    /// <summary>
    /// Set on each OnShow. UpdateUI reads it without a null check, so the panel must be shown with
    /// a settlement.
    /// </summary>
    TerritoryWarSettlement _settlement;

    public override void OnInitUIMid()
    {
        _uiMid = new MidTerritoryWarResultView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBackImg(_uiMid.loaderBg, "UI/AABigPic/bg_js.png");
        _chanelWorld = _uiMid.listChanel.GetChild("world").asButton;
        _chanelGuild = _uiMid.listChanel.GetChild("guild").asButton;
        _chanelWorld.onClick.Set(ShareWorld);
        _chanelGuild.onClick.Set(ShareGuild);
        _uiMid.btnLeave.onClick.Set(OnClickLeave);
        _uiMid.btnShare.onClick.Set(OnClickShare);
        _uiMid.btnMask.onClick.Set(OnClickBtnMask);
    }

    private void ShareGuild(EventContext context)
    {
        string msg = Singleton<TerritoryModel>.Instance.GetShareStr();
        Singleton<ChatModule>.Instance.SendChatMsg(ChatType.Family, msg);
    }

    private void ShareWorld(EventContext context)
    {
        string msg = Singleton<TerritoryModel>.Instance.GetShareStr();
        Singleton<ChatModule>.Instance.SendChatMsg(ChatType.World, msg);
    }

    private void OnClickBtnMask(EventContext context)
    {
        _uiMid.ctShare.selectedIndex = 0;
    }

    private void OnClickLeave(EventContext context)
    {
        if (Singleton<TerritoryModel>.Instance.TerriWarInfo != null)
        {
            // The leave request is sent only while war info exists, but the panel hides either
            // way.
            Singleton<TerritoryModule>.Instance.SendTerriWarOpt(EnumTerriWarOptType.Leave, Singleton<TerritoryModel>.Instance.TerriWarInfo.terriId);
        }
        Hide();
    }

    private void OnClickShare(EventContext context)
    {
        // ctShare page 1 shows the channel choices, and clicking the mask returns it to 0.
        _uiMid.ctShare.selectedIndex = 1;
    }

    

    public override void OnShow(object obj = null)
    {
        _settlement = obj as TerritoryWarSettlement;
        UpdateUI();
    }

    private void UpdateUI()
    {
        // The total score is the sum of the collect, kill, assist, door and crystal scores; for
        // example, 10+20+5+0+15 gives 50.
        long myScore = _settlement.MyCollectScore + _settlement.MyKillScore + _settlement.MyHelpKillScore + _settlement.MyDoorScore + _settlement.MyCrystalScore;
        _uiMid.labKillNum.text = _settlement.MyKillNum.ToString();
        _uiMid.labAssist.text = _settlement.MyHelpKillNum.ToString();
        _uiMid.labSerialKill.text = _settlement.MySerialKillNum.ToString();
        _uiMid.labPvPScore.text = myScore.ToString();

        _uiMid.labScoreKill.text = _settlement.MyKillScore.ToString();
        _uiMid.labScoreAssit.text = _settlement.MyHelpKillScore.ToString();
        _uiMid.labScoreDoor.text = _settlement.MyDoorScore.ToString();
        _uiMid.labScoreCrystal.text = _settlement.MyCrystalScore.ToString();
        _uiMid.labScoreCollect.text = _settlement.MyCollectScore.ToString();

        bool isWin = _settlement.Result == 1;
        // Territory table keys combine the current season with the settlement's territory id.
        long terrId = TerritoryDao.ConvertKey(Singleton<SeasonModel>.Instance.GetCurSeason(), (int)_settlement.TerritoryId);
        TerritoryMeta terriMeta = Singleton<DaoManager>.Instance.Query(DBName.TerritoryDB, terrId) as TerritoryMeta;
        EnumIdentity identity;

        // The player counts as defender only when their guild id equals the defending guild's id.
        // Any other guild, including none, counts as attacker.
        if (Singleton<GuildModel>.Instance.GetGuildId() == (long)_settlement.DefGuildId)
        {
            identity = EnumIdentity.Defender;
        }
        else
        {
            identity = EnumIdentity.Attacker;
        }

        // Win or loss picks the title image. Together with the identity it also picks one of four
        // message keys, each formatted with the territory name.
        if (isWin)
        {
            if (identity == EnumIdentity.Attacker)
            {
                _uiMid.txtResult.text = LanguageManager.GetFormat("TerriTory_65", terriMeta.TerritoryName);
            }
            else
            {
                _uiMid.txtResult.text = LanguageManager.GetFormat("TerriTory_67", terriMeta.TerritoryName);
            }
            _uiMid.loaderTitle.url = "UI/AABigPic/imgsText/tittle_sl.png";
        }
        else
        {
            if (identity == EnumIdentity.Attacker)
            {
                _uiMid.txtResult.text = LanguageManager.GetFormat("TerriTory_66", terriMeta.TerritoryName);
            }
            else
            {
                _uiMid.txtResult.text = LanguageManager.GetFormat("TerriTory_68", terriMeta.TerritoryName);
            }
            _uiMid.loaderTitle.url = "UI/AABigPic/imgsText/title_sb.png";
        }

        GameData data = new GameData();
        data["score"] = (int)myScore;
        data["rewardId"] = terriMeta.PvpRewardId;
        // The reward tier is found by passing the total score and the territory's reward id as
        // query data.
        TerritoryWarPvpRewardMeta pvpRewardMeta = Singleton<DaoManager>.Instance.Query(DBName.TerritoryWarPvpRewardDB, data, false) as TerritoryWarPvpRewardMeta;
        if (pvpRewardMeta != null)
        {
            // ctReward page 0 shows the personal and guild rewards, each taking its win or lose
            // column by the result. When no tier matches, page 1 is selected and both lists are
            // left unchanged.
            _uiMid.ctReward.selectedIndex = 0;
            string reward = isWin ? pvpRewardMeta.Reward : pvpRewardMeta.LoseReward;
            var itemInfos = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(reward);
            Singleton<UIHelper>.Instance.SetItemList(_uiMid.listScoreReward, itemInfos);

            string rewardGuild = isWin ? terriMeta.GuildWinReward : terriMeta.GuildLoseReward;
            List<ItemInfo> itemInfoGuilds = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(rewardGuild);
            Singleton<UIHelper>.Instance.SetItemList(_uiMid.listGuildReward, itemInfoGuilds);
        }
        else
        {
            _uiMid.ctReward.selectedIndex = 1;
        }
    }

}
