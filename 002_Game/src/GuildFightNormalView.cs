/*
 * Shows the current stage of a guild fight dungeon and lets the player travel to its targets.
 * UpdateUI reads the dungeon state and picks the stage's mark type from the trigger table. It then
 * switches ctStage between an energy-monster kill counter, a list of boss avatars and a boss
 * stage, and UpdateBossHp fills the HP bar from a server message. Each button and boss list item
 * reads a position from the DuplicateAssistDB row for the current dungeon and scales it to world
 * units. It then stops auto fight, auto attack and follow before starting path finding. OnCreate
 * must run first, since it binds every widget and handler the other methods use.
 */
using FairyGUI;
using GameFramework;
using NetCmd;
using UnityEngine;


public class GuildFightNormalView: UIViewBase
{

    /// <summary>
    /// Index 0, 1 or 2 for the EnergyMonster, BossAvater or Boss mark types; UpdateUI leaves it
    /// unchanged when it finds no mark.
    /// </summary>
    private Controller _ctStage;
    private GLabel _comTitle;
    /// <summary>
    /// Cast from _tarItem and filled the first time UpdateUI shows stage 0; later calls only
    /// refresh its count text.
    /// </summary>
    private CommonItemCom _comItem;
    private GComponent _tarItem;
    private GTextField _txtDes;
    private GButton _btnGo;
    private GButton _btnBoss;
    private GList _listBoss;
    private GProgressBar _barHp;

    private Controller _ctShowHp;
    private GButton _btnTip;
    private GTextField _txtCurHp;
    private GTextField _txtTip;

    public override void OnCreate(object obj = null)
    {
        _ctStage = view.GetController("ctStage");
        _tarItem = view.GetChild("tarItem").asCom;
        _txtDes = view.GetChild("txtDes").asTextField;
        _btnBoss = view.GetChild("btnBoss").asButton;
        _btnGo = view.GetChild("btnGo").asButton;
        _listBoss = view.GetChild("listBoss").asList;
        _barHp = view.GetChild("barHp").asProgress;
        _comTitle = view.GetChild("comTitle").asLabel;

        _ctShowHp = view.GetController("ctShowHp");
        _btnTip = view.GetChild("btnTip").asButton;
        _txtCurHp = view.GetChild("txtCurHp").asTextField;
        _txtTip = view.GetChild("txtTip").asTextField;


        // The renderer stores each item's index in the button's data, and OnClickBossItem reads it
        // back to choose the AvatarPos entry.
        _listBoss.itemRenderer = OnBossItemRender;
        _listBoss.onClickItem.Set(OnClickBossItem);
        _btnBoss.onClick.Set(OnClickGoBoss);
        _btnGo.onClick.Set(OnClickGo);
        _btnTip.onClick.Set(OnClickBtnTip);
    }

    private void OnClickBtnTip(EventContext context)
    {
        Singleton<ToolManager>.Instance.ShowInterfaceHelpById("Guildduplicate_Tip6",null);
    }

    private void OnClickBossItem(EventContext context)
    {
        int index = (int)((GButton)context.data).data;
        DuplicateAssistMeta meta = Singleton<DaoManager>.Instance.Query(DBName.DuplicateAssistDB, Singleton<DungeonModel>.Instance.curDungeonId) as DuplicateAssistMeta;
        // AvatarPos holds one comma-separated entry per boss, separated by "|", and the list index
        // picks the entry.
        string[] pos = meta.AvatarPos.Split("|")[index].Split(",");
        // Each integer is scaled by 0.0001, and the second and third fields become z and y, so
        // "120000,50000,3000" gives (12, 0.3, 5).
        Vector3 tarPos = new Vector3(int.Parse(pos[0]) * 0.0001f, int.Parse(pos[2]) * 0.0001f, int.Parse(pos[1]) * 0.0001f);
        MonoSingleton<AIManager>.Instance.StopAutoFight();
        MonoSingleton<AIManager>.Instance.StopAutoAttack();
        MonoSingleton<AIManager>.Instance.StopFollow();
        Singleton<AIFindPathModel>.Instance.StartFindPath(tarPos);
    }

    private void OnBossItemRender(int index, GObject item)
    {
        GButton bossBtn = item as GButton;
        bossBtn.title = LanguageManager.GetFormat("GuildDungeon_35", index + 1);
        Controller ct = bossBtn.GetController("ctState");

        var curBossInfos = Singleton<DungeonModel>.Instance.curDungeonInfo.MonList;
        // A boss shows state 1 only once its kill count reaches its maximum; items past the end of
        // MonList show state 0.
        if (index < curBossInfos.Count)
        {
            if (curBossInfos[index].CurKillNum < curBossInfos[index].MaxKillNum)
            {
                ct.selectedIndex = 0;
            }
            else
            {
                ct.selectedIndex = 1;
            }
        }
        else
        {
            ct.selectedIndex = 0;
        }
        bossBtn.data = index;


    }

    public void UpdateUI()
    {
        // A state of zero or below leaves the whole view as it was.
        int state = Singleton<DungeonModel>.Instance.GetDungeonState();
        if (state <= 0)
        {
            return;
        }
        EnumDupStatuesMarkType marktype = EnumDupStatuesMarkType.None;
        var metas = (Singleton<DaoManager>.Instance.GetDao(DBName.DuplicateTriggerDB) as DuplicateTriggerDao).GetTriggerMetasByStatus(Singleton<DungeonModel>.Instance.curDungeonInfo.DmID, Singleton<DungeonModel>.Instance.curDungeonInfo.State);
        int bossNum = 0;
        // marktype becomes the first non-None mark among triggers whose Statues equals state. A
        // different mark on a later matching trigger replaces it, and any mark other than
        // BossAvater ends the scan. While marktype is BossAvater, every trigger with that mark
        // from there on adds to bossNum.
        for (int i = 0; i < metas.Count; i++)
        {
            DuplicateTriggerMeta meta = metas[i];
            if (meta.Statues == state && meta.MarkType != EnumDupStatuesMarkType.None && marktype != meta.MarkType)
            {
                marktype = meta.MarkType;
                if (marktype != EnumDupStatuesMarkType.BossAvater)
                {
                    break;
                }
            }
            if (marktype == EnumDupStatuesMarkType.BossAvater && meta.MarkType == EnumDupStatuesMarkType.BossAvater)
            {
                bossNum++;
            }
        }
        if (marktype == EnumDupStatuesMarkType.EnergyMonster)
        {
            _ctStage.selectedIndex = 0;
        }
        else if (marktype == EnumDupStatuesMarkType.BossAvater)
        {
            _ctStage.selectedIndex = 1;
        }
        else if (marktype == EnumDupStatuesMarkType.Boss)
        {
            _ctStage.selectedIndex = 2;
        }
        _comTitle.title = LanguageManager.GetFormat("GuildDungeon_34", state);

        if (_ctStage.selectedIndex == 0)
        {
            // The item data and description are set only once; while _comItem is set, the
            // DuplicateAssistDB row is not read again here.
            if (_comItem == null)
            {
                _comItem = _tarItem as CommonItemCom;
                DuplicateAssistMeta meta = Singleton<DaoManager>.Instance.Query(DBName.DuplicateAssistDB, Singleton<DungeonModel>.Instance.curDungeonId) as DuplicateAssistMeta;
                ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, meta.ItemId) as ItemMeta;
                _txtDes.text = meta.Item0Text;
                _comItem.SetData(itemMeta);
                _comItem.AddClickShowTip();
            }
            using (zstring.Block())
            {
                int killNum = 0;
                int maxKillNum = 0;
                var bossinfos = Singleton<DungeonModel>.Instance.curDungeonInfo.MonList;
                // Kills and maxima are summed over all monsters, so 3/5 and 2/2 show as 5/7 in the
                // not-yet-met color.
                for (int i = 0; i < bossinfos.Count; i++)
                {
                    killNum += bossinfos[i].CurKillNum;
                    maxKillNum += bossinfos[i].MaxKillNum;
                }
                zstring color = killNum >= maxKillNum ? (zstring)"628d3e" : (zstring)"a73939";
                _comItem.SetCountText((string)zstring.Format("[color=#{0}]{1}/{2}[/color]", color, (zstring)killNum, (zstring)maxKillNum));
            }
        }
        else if (_ctStage.selectedIndex == 1)
        {
            // Setting numItems renders each item again through OnBossItemRender.
            _listBoss.numItems = bossNum;
            _txtTip.text = LanguageManager.GetFormat("TerriTory_92", bossNum);
        }

        // The HP line appears only inside the territory KaiHuang dungeon and shows the monster HP
        // for the territory returned by GetPrepareTerriId.
        if (Singleton<TerritoryModel>.Instance.IsInTerriToryKaiHuang())
        {
            _ctShowHp.selectedIndex = 1;
            int terriId = Singleton<TerritoryModel>.Instance.GetPrepareTerriId();
            _txtCurHp.text = Singleton<TerritoryModel>.Instance.GetKaiHuangMonsterHpShow(terriId);
        }
        else
        {
            _ctShowHp.selectedIndex = 0;
        }
    }

    public void UpdateBossHp(object obj)
    {
        // A null message leaves the bar unchanged.
        if (obj == null)
        {
            return;
        }
        NetCmd.NewDuplicationMonsterHp msg = obj as NetCmd.NewDuplicationMonsterHp;
        // max is set before value so the new value is placed against the new range.
        _barHp.max = msg.MaxHp;
        _barHp.value = msg.CurHp;
    }

    private void OnClickGo()
    {
        DuplicateAssistMeta meta = Singleton<DaoManager>.Instance.Query(DBName.DuplicateAssistDB, Singleton<DungeonModel>.Instance.curDungeonId) as DuplicateAssistMeta;
        // EnergyPos holds a single entry, turned into a position the same way as the boss entries.
        string[] pos = meta.EnergyPos.Split(",");
        Vector3 tarPos = new Vector3(int.Parse(pos[0]) * 0.0001f, int.Parse(pos[2]) * 0.0001f, int.Parse(pos[1]) * 0.0001f);
        MonoSingleton<AIManager>.Instance.StopAutoFight();
        MonoSingleton<AIManager>.Instance.StopAutoAttack();
        MonoSingleton<AIManager>.Instance.StopFollow();
        Singleton<AIFindPathModel>.Instance.StartFindPath(tarPos);
    }

    private void OnClickGoBoss()
    {
        DuplicateAssistMeta meta = Singleton<DaoManager>.Instance.Query(DBName.DuplicateAssistDB, Singleton<DungeonModel>.Instance.curDungeonId) as DuplicateAssistMeta;
        // Only the third "|" entry of MiniMapPos is used as the boss target.
        string[] pos = meta.MiniMapPos.Split("|")[2].Split(",");
        Vector3 tarPos = new Vector3(int.Parse(pos[0]) * 0.0001f, int.Parse(pos[2]) * 0.0001f, int.Parse(pos[1]) * 0.0001f);
        MonoSingleton<AIManager>.Instance.StopAutoFight();
        MonoSingleton<AIManager>.Instance.StopAutoAttack();
        MonoSingleton<AIManager>.Instance.StopFollow();
        Singleton<AIFindPathModel>.Instance.StartFindPath(tarPos);
    }






}
