/*
 * Fills a siege info panel that has one row per monster type, taking counts from the siege model
 * and reward limits from the invade-type table. ConstructFromXML gathers the rows by name, so
 * MaxMonsterType must match the children "monster1"…"monsterN" in the layout. For each row,
 * SetMonsterItem sets the type, the count or refresh countdown, the remaining reward claims, the
 * grade and the reward list. OnHide must run when the panel closes, because the rows own running
 * timers.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using zstring = GameFramework.zstring;

public class MonsterSiegeMsgCom : GComponent
{
    public new const string URL = "ui://MonsterSiege/MonsterSiegeMsgCom";
    private List<MonsterSiegeMsgItemCom> _monsterList = new List<MonsterSiegeMsgItemCom>();
    private GTextField _bossRewardCount;
    private Controller _cGroup;


    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        for (int i = 0; i < MonsterSiegeModel.Ins.MaxMonsterType; i++)
        {
            using (zstring.Block())
            {
                // The index is 0-based and the name is 1-based, so i = 0 finds "monster1". A child
                // of another type is cast to null.
                _monsterList.Add(GetChild(zstring.Concat("monster", (i + 1))).asCom as MonsterSiegeMsgItemCom);
            }
        }

        _bossRewardCount = GetChild("bossRewardCount").asTextField;
        _cGroup = GetController("cGroup");
    }

    public void SetGroup(int index)
    {
        _cGroup.selectedIndex = index;
    }

    public MonsterSiegeMsgItemCom GetMonsterItem(int index)
    {
        if (_monsterList.Count > index && index >= 0)
        {
            return _monsterList[index];
        }

        return null;
    }

    public void UpdataBossRewardCount()
    {
        // The row with key 3 supplies the limit, and the spent count comes from
        // SiegeRewardType.Boss. For example, with RewardNum 5 and 2 used, lastNum is 3 and the
        // NewMonsterInvade6 text gets (3, 5). With 5 used, lastNum is 0 and the NewMonsterInvade7
        // text is used.
        var data = DaoManager.Ins.Query(DBName.MonsterInvadeTypeDB, 3) as MonsterInvadeTypeMeta;
        int max = data.RewardNum;
        int cur = MonsterSiegeModel.Ins.GetCurRewardTime(SiegeRewardType.Boss);
        int lastNum = max - cur;
        string content = lastNum > 0 ? LanguageManager.Get("NewMonsterInvade6") : LanguageManager.Get("NewMonsterInvade7");
        using (zstring.Block())
        {
            // Intern keeps the formatted text alive after the zstring block frees its temporary
            // strings.
            _bossRewardCount.text = zstring.Format(content, lastNum, max).Intern();
        }
    }

    public void SetMonsterItem(int index, MonsterInvadeMeta data, bool isKuaFu)
    {
        var pvpActivityMeta = MonsterSiegeModel.Ins.GetPvpActivityMeta();
        // The index must be within the row list: GetMonsterItem returns null otherwise, and the
        // next line dereferences the result. Setting an empty refresh time first stops any
        // countdown left from an earlier call.
        var item = GetMonsterItem(index);
        item.SetRefreshTime("");
        int monsterType = index + 1; //从1开始

        item.SetMonsterType(monsterType);
        int count = MonsterSiegeModel.Ins.GetMonsterCount(monsterType);
        //数量
        //跨服不在定居地图 不显示数量
        if (isKuaFu && !MapModel.Ins.IsMVPMap())
        {
            // A single space is used because SetCount treats null or empty as a request for the
            // CountTime text.
            item.SetCount(" ");
        }
        else if (count <= 0)
        {
            item.SetCount(); //清空
            item.SetRefreshTime(data.GetRefreshTime());
        }
        else
        {
            item.SetCount(count.ToString());
        }

        // Only types 1 and 2 show a remaining-claims line. data.RewardType is used both as the
        // table key and as the SiegeRewardType value.
        if (monsterType < 3)
        {
            int rewardType = data.RewardType;
            var meta = DaoManager.Ins.Query(DBName.MonsterInvadeTypeDB, rewardType) as MonsterInvadeTypeMeta;
            int max = meta.RewardNum;
            int cur = MonsterSiegeModel.Ins.GetCurRewardTime((SiegeRewardType)rewardType);
            int lastNum = max - cur;
            string content = lastNum > 0 ? LanguageManager.Get("NewMonsterInvade6") : LanguageManager.Get("NewMonsterInvade7");
            using (zstring.Block())
            {
                item.SetRewardTime(zstring.Format(content, lastNum, max).Intern());
            }
        }
        else
        {
            item.SetRewardTime("");
        }

        // The grade maps type 1 to None, type 2 to Elite and every higher type to Boss. Only Boss
        // shows the selection button.
        if (monsterType == 1)
        {
            item.SetIsBoss(MonsterSiegeMsgItemCom.MonsterGrade.None);
        }
        else if (monsterType == 2)
        {
            item.SetIsBoss(MonsterSiegeMsgItemCom.MonsterGrade.Elite);
        }
        else
        {
            item.SetIsBoss(MonsterSiegeMsgItemCom.MonsterGrade.Boss);
        }


        // The reward lookup is keyed by data.MonsterType. When the key is missing, the row gets an
        // empty list, so the reward list shows zero entries.
        if (!pvpActivityMeta.Reward.TryGetValue((int)data.MonsterType, out var rewards))
        {
            item.SetRewards(new List<ItemInfo>());
            Debug.LogError("怪物类型奖励配置不存在 奖励类型" + data.RewardType);
        }
        else
        {
            item.SetRewards(rewards);
        }
    }

    //UI关闭执行里面函数
    public void OnHide()
    {
        // Each row's OnHide removes its timers, so no callback keeps writing to hidden text
        // fields.
        for (int i = 0; i < _monsterList.Count; i++)
        {
            _monsterList[i].OnHide();
        }
    }
}
