/*
 * Drives the guild-dungeon assist panel. It tracks how many avatars have been killed (0 to 2),
 * whether enough energy monsters are dead, the boss HP and the required item. It also sends the
 * hero pathfinding toward the next objective. UpdateUI reads progress from TerritoryModel and from
 * the current dungeon's DuplicateAssistDB record, filling static content only once. It sets
 * _killEnough, which OnClickGo uses to choose between an avatar position and the energy position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetCmd;
using FairyGUI;
using GameFramework;
using UnityEngine;

public class GuildFightLockBloodView : UIViewBase
{
    private Controller _ctFsState;
    private GLabel _titleMonsterName;
    private GProgressBar _barHp;
    private GList _listBuff;
    private CommonItemCom _tarItem;
    private GButton _btnGo;
    private GTextField _txtDes;

    /// <summary>
    /// Set by UpdateUI once the energy monster count reaches its non-zero requirement. OnClickGo
    /// reads it, so UpdateUI must run first.
    /// </summary>
    private bool _killEnough;
    /// <summary>
    /// Each entry holds a name and a description joined by &amp;, and is looked up by the buff
    /// item's data index.
    /// </summary>
    private List<string> _buffDes = new List<string>();
    private GLoader _imgGoMonster;
    private GButton _btnBoss;

    public override void OnCreate(object obj = null)
    {
        _ctFsState = this.view.GetController("ctFsState");
        _titleMonsterName = this.view.GetChild("titleMonsterName").asLabel;
        _barHp = this.view.GetChild("barHp").asProgress;
        _listBuff = this.view.GetChild("listBuff").asList;
        _listBuff.itemRenderer = OnBuffItemRender;
        _listBuff.onClickItem.Set(OnClickBuffItem);
        _tarItem = this.view.GetChild("tarItem").asCom as CommonItemCom;
        _btnGo = this.view.GetChild("btnGo").asButton;
        _btnGo.onClick.Set(OnClickGo);
        _txtDes = this.view.GetChild("txtDes").asTextField;
        _imgGoMonster = this.view.GetChild("imgGoMonster").asLoader;
        _imgGoMonster.onClick.Set(OnClickGoBoss);
        _btnBoss = this.view.GetChild("btnBoss").asButton;
        _btnBoss.onClick.Set(OnClickGoBoss);
    }

    /// <summary>
    /// Stores the item index as data so that the click handler can map the item back to its
    /// _buffDes entry.
    /// </summary>
    private void OnBuffItemRender(int index, GObject obj)
    {
        (obj as GButton).data = index;
    }

    private void OnClickBuffItem(EventContext context)
    {
        int i = (int)(context.data as GButton).data;
        // Splits the entry on & into name and description. For example, "Rage&Attack up" gives
        // Name Rage and Des "Attack up".
        string[] buffName = _buffDes[i].Split("&");
        var info = new ParamCustomBuffInfo();
        info.Name = buffName[0];
        info.Des = buffName[1];
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GuildSkillTipView, 0, false, info);
    }

    private void OnClickGo()
    {
        DuplicateAssistMeta dupAssistMeta = Singleton<DaoManager>.Instance.Query(DBName.DuplicateAssistDB,
            Singleton<DungeonModel>.Instance.curDungeonId) as DuplicateAssistMeta;
        Vector3 pos;
        // With enough energy kills, the target is the next avatar spawn: segment killAvaterCount
        // of the |-separated AvatarPos. Once both avatars are down, the button does nothing.
        if (_killEnough)
        {
            int killAvaterCount = Singleton<TerritoryModel>.Instance.GetKillAvaterCount();
            if (killAvaterCount >= 2)
            {
                return;
            }
            string[] strs = dupAssistMeta.AvatarPos.Split("|")[killAvaterCount].Split(",");
            // The config stores integers scaled by 10000, with the second value going to z and the
            // third to y. For example, "12000,34000,500" becomes (1.2, 0.05, 3.4).
            pos = new Vector3(int.Parse(strs[0])*0.0001f, int.Parse(strs[2]) * 0.0001f, int.Parse(strs[1]) * 0.0001f);
        }
        else
        {
            string[] strs = dupAssistMeta.EnergyPos.Split(",");
            pos = new Vector3(int.Parse(strs[0]) * 0.0001f, int.Parse(strs[2]) * 0.0001f, int.Parse(strs[1]) * 0.0001f);
        }

        // Auto fight, auto attack and follow are stopped before pathfinding starts, the same
        // sequence OnClickGoBoss uses.
        MonoSingleton<AIManager>.Instance.StopAutoFight();
        MonoSingleton<AIManager>.Instance.StopAutoAttack();
        MonoSingleton<AIManager>.Instance.StopFollow();
        Singleton<AIFindPathModel>.Instance.StartFindPath(pos, 0, null, false,false,true,true);
    }

    private void OnClickGoBoss()
    {
        DuplicateAssistMeta dupAssistMeta = Singleton<DaoManager>.Instance.Query(DBName.DuplicateAssistDB,
            Singleton<DungeonModel>.Instance.curDungeonId) as DuplicateAssistMeta;
        // The boss position is the third |-separated segment of MiniMapPos, converted the same way
        // as in OnClickGo.
        string[] s = dupAssistMeta.MiniMapPos.Split("|")[2].Split(",");
        Vector3 pos = new Vector3(int.Parse(s[0]) * 0.0001f, int.Parse(s[2]) * 0.0001f, int.Parse(s[1]) * 0.0001f);
        MonoSingleton<AIManager>.Instance.StopAutoFight();
        MonoSingleton<AIManager>.Instance.StopAutoAttack();
        MonoSingleton<AIManager>.Instance.StopFollow();
        Singleton<AIFindPathModel>.Instance.StartFindPath(pos, 0, null, false, false, true, true);
    }

    public void UpdateUI()
    {
        int killAvaterCount = Singleton<TerritoryModel>.Instance.GetKillAvaterCount();
        // The first two buff items switch ctState to page 1 once their avatar is killed. For
        // example, one kill sets item 0 to 1 and leaves item 1 at 0.
        for (int i = 0; i < 2; i++)
        {
            int index = 0;
            if (i < killAvaterCount)
            {
                index = 1;
            }
            (this._listBuff.GetChildAt(i).asButton).GetController("ctState").selectedIndex = index;
        }

        // With both avatars down, the panel switches to state 1 and the rest of the update is
        // skipped.
        if (killAvaterCount >= 2)
        {
            _ctFsState.selectedIndex = 1;
            return;
        }

        _ctFsState.selectedIndex = 0;
        // An empty boss title means the static content has not been filled yet, so the item, boss
        // name and buff list are loaded only once.
        if (string.IsNullOrEmpty(_titleMonsterName.text))
        {
            DuplicateAssistMeta dupAssistMeta =
                Singleton<DaoManager>.Instance.Query(DBName.DuplicateAssistDB, Singleton<DungeonModel>.Instance.curDungeonId) as
                    DuplicateAssistMeta;
            ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, dupAssistMeta.ItemId) as ItemMeta;
            _txtDes.text = itemMeta.Description;
            _tarItem.SetData(itemMeta, 0, false, true);
            _tarItem.AddClickShowTip();
            MonsterMeta monsterMeta = Singleton<DaoManager>.Instance.Query(DBName.MonsterDB, dupAssistMeta.BossId) as MonsterMeta;
            _titleMonsterName.text = monsterMeta.MonsterName;
            _buffDes = dupAssistMeta.BuffText.Split('|').ToList();
            _listBuff.numItems = _buffDes.Count;
        }

        var (nowCount, needCount) = Singleton<TerritoryModel>.Instance.GetEnergyMonsterNum();
        // A needCount of 0 never counts as enough. For example, 5 of 5 gives true and 4 of 5 gives
        // false.
        _killEnough = needCount != 0 && nowCount >= needCount;
        // The format argument is the next avatar's number, so 0 kills shows 1.
        _btnGo.title = _killEnough ? LanguageManager.GetFormat("GuildDungeon_32", killAvaterCount+1) : LanguageManager.Get("GuildDungeon_31");
        _btnGo.enabled = true;
        using (zstring.Block())
        {
            DuplicateAssistMeta dupAssistMeta =
                Singleton<DaoManager>.Instance.Query(DBName.DuplicateAssistDB,
                    Singleton<DungeonModel>.Instance.curDungeonId) as
                    DuplicateAssistMeta;
            // The description uses Item1Text before enough energy kills and Item2Text while the
            // avatar waits for summon. Otherwise it uses Item3Text and disables the Go button.
            if (!_killEnough)
            {
                _txtDes.text = dupAssistMeta.Item1Text;
            }
            else if (Singleton<TerritoryModel>.Instance.GetGuildDupAvaterState() == EnumGuildDupState.WaitForSummon)
            {
                _txtDes.text = string.Format(dupAssistMeta.Item2Text, killAvaterCount+1);
            }
            else
            {
                _txtDes.text = string.Format(dupAssistMeta.Item3Text, killAvaterCount+1);
                _btnGo.enabled = false;
            }

            // The count text color depends on whether nowCount has reached needCount, and the text
            // is built with zstring inside the block.
            zstring color = nowCount >= needCount ? "628d3e" : "a73939";
            _tarItem.SetCountText(zstring.Format("[color=#{0}]{1}/{2}[/color]", color, nowCount, needCount));
        }
    }

    public void UpdateBossHp(object obj)
    {
        // A null payload is ignored. Otherwise it is read as NewDuplicationMonsterHp for the max
        // and current boss HP.
        if (obj == null)
        {
            return;
        }

        NewDuplicationMonsterHp hp = obj as NewDuplicationMonsterHp;
        _barHp.max = hp.MaxHp;
        _barHp.value = hp.CurHp;
    }
}
