/*
 * The monster siege window combines the snapshot component and the boss info component.
 * OnInitUIMid casts them from the generated layout, and OnCreate attaches their handlers once.
 * OnShow refreshes the components, the cross-server tip and the season level text each time the
 * window opens. Listeners added in OnAddUIListener send monster-count, rank and reward-setting
 * changes to the components. OnRemoveUIListener removes the same method pairs so no handler
 * outlives the window.
 */
using System.Collections.Generic;
using FairyGUI;

public class MonsterSiegeView : UIPanelBase
{
    private MidMonsterSiegeView _uiMid;
    private CommmonBgCom2 _commmonBgCom;
    private MonsterSiegeSnapShootCom _snapShoot;
    private MonsterSiegeBossMsgCom _bossMsg;

    public override void OnInitUIMid()
    {
        _uiMid = new MidMonsterSiegeView(view);
        _commmonBgCom = _uiMid.viewBg as CommmonBgCom2;
        _snapShoot = _uiMid.snapShoot as MonsterSiegeSnapShootCom;
        _bossMsg = _uiMid.bossMsg as MonsterSiegeBossMsgCom;
    }

    public override void OnCreate(object obj = null)
    {
        // Awake on both components runs here, not in OnShow, so their click handlers are added
        // only once.
        InitMaskLayer();
        InitBtnClose(_uiMid.btnClose);
        _snapShoot.Awake();
        _bossMsg.Awake();
        _uiMid.levelText.onClick.Add(OnGoToSeason);
    }

    public override void OnShow(object obj = null)
    {
        _snapShoot.Show();
        _bossMsg.Show();
        UpdataKFC();
        var curStage = SeasonModel.Ins.GetCurStage();
        SeasonStageMeta meta = DaoManager.Ins.Query(DBName.SeasonStageDB, curStage) as SeasonStageMeta;
        // The level text takes the LevelLimit of the current season stage as its only format
        // argument.
        _uiMid.levelText.text = string.Format(LanguageManager.Get("TowerTitle_11"), meta.LevelLimit);
        AudioManager.Ins.PlayWindowOpenOrClose();
    }

    public override void OnHide()
    {
        // Closing this window also closes the schedule window.
        UIMgr.Ins.HidePanel(UIDefine.ScheduleView);

        _bossMsg.OnHide();
        AudioManager.Ins.PlayWindowOpenOrClose();
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.MonsterInvadeNpcCount, OnMonsterInvadeNpcInfo);
        AddListener(UIEventType.RankOnrankAck, _snapShoot.UpdateRank);
        AddListener(UIEventType.MonsterInvadeNpcInfo, _bossMsg.UpdateMonsterInfo);
        // A change to the reward-set property, such as one caused by the boss reward toggle,
        // refreshes the boss info so the button matches the stored value.
        PropertyObserverManager.Ins.AddMineListener(PropCode.Attr_MonInvRewardSet, _bossMsg.UpdateMonsterInfo);
    }

    public override void OnRemoveUIListener()
    {
        // Each removal names the same method as its add, so the delegates compare equal and are
        // found.
        RemoveListener(UIEventType.MonsterInvadeNpcCount, OnMonsterInvadeNpcInfo);
        RemoveListener(UIEventType.RankOnrankAck, _snapShoot.UpdateRank);
        RemoveListener(UIEventType.MonsterInvadeNpcInfo, _bossMsg.UpdateMonsterInfo);
        PropertyObserverManager.Ins.RemoveMineListener(PropCode.Attr_MonInvRewardSet, _bossMsg.UpdateMonsterInfo);
    }

    private void OnMonsterInvadeNpcInfo(object obj)
    {
        // A monster count update refreshes both the player's score and the boss info.
        _snapShoot.UpdateMonsterInfo();
        _bossMsg.UpdateMonsterInfo();
    }
    void OnGoToSeason()
    {
        InterfaceJumpManager.Ins.JumpInterface(100012, "");
    }
    private void UpdataKFC()
    {
        kfConfigMeta kfConfigMeta = DaoManager.Ins.Query(DBName.kfConfigDB, HeroModel.Ins.ServerId, false) as kfConfigMeta;
        // With no cross-server config for this server, both tip texts are cleared and no zone list
        // is built.
        if (kfConfigMeta == null)
        {
            _uiMid.serverTips.text = string.Empty;
            _uiMid.KFCTips.text = string.Empty;
            return;
        }
        GlobalTextMeta meta = DaoManager.Ins.Query(DBName.GlobalTextDB, "MonsterInvade_Tip1") as GlobalTextMeta;
        string serverNames = "";

        // Zones are joined with "," and the servers inside a zone with "-". For example,
        // [[1,2],[3]] gives "A-B,C" if those ids name A, B and C. An id with no name row adds
        // nothing, but its separator is still written.
        for (int i = 0; i < kfConfigMeta.ZoneArea.Count; i++)
        {
            if (i > 0)
            {
                serverNames += ",";
            }
            List<int> zone = kfConfigMeta.ZoneArea[i];

            string zoneString = "";
            for (int j = 0; j < zone.Count; j++)
            {
                int serverNameIndex = zone[j];
                if (j > 0)
                {
                    zoneString += "-";
                }
                KfSeverNameMeta severNameMeta = DaoManager.Ins.Query(DBName.KfSeverNameDB, serverNameIndex) as KfSeverNameMeta;
                if (severNameMeta != null)
                {
                    zoneString += severNameMeta.Display;
                }
            }
            serverNames += zoneString;
        }
        // The zone text is shown in white, followed by a blank line and the global tip text.
        _uiMid.KFCTips.title = "[color=#FFFFFF]" + LanguageManager.GetFormat("NewMonsterInvade9", serverNames) + "[/color]" + "\n\n" + meta.TalkShow;
    }
}
