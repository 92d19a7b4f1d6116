/*
 * Keeps the player's unlocked titles keyed by title id, and reads the worn title id from a hero
 * property at Init. Server updates arrive through UpdateTitleInfo and RemoveOldTitleInfo. The
 * query methods work out active, worn, limited and expired states from that dictionary and the
 * server clock. An Expire of 0 means permanent, and any other value is an absolute server time in
 * seconds. GetAllAdditionAttrs sums attributes across titles by attribute id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using NetCmd;

public class TitleModel : Singleton<TitleModel>
{
    public Dictionary<int, NewTitlePer> mTitleInfos;
    public int mWearId;
    /// <summary>
    /// While true, newly added titles show no activation tip; UpdateTitleInfo only reads this flag.
    /// </summary>
    public bool firstEnter = true;
    public override void Dispose() { }
    public override void Init()
    {
        mTitleInfos = new Dictionary<int, NewTitlePer>();
        mWearId = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_Title_Wear);
    }

    public void UpdateTitleInfo(NewTitlePer titlePer)
    {
        if (mTitleInfos.ContainsKey(titlePer.Titleid))
        {
            // The tip appears only when the new expiry is positive and later than the stored one,
            // for example 5000 replacing 3000. The stored Expire is overwritten either way, and
            // the other fields of the stored record stay as they were.
            if (titlePer.Expire > 0 && titlePer.Expire > mTitleInfos[titlePer.Titleid].Expire)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Title_AddTime_Success"));
            }
            mTitleInfos[titlePer.Titleid].Expire = titlePer.Expire;
        }
        else
        {
            mTitleInfos.Add(titlePer.Titleid, titlePer);
            if (!firstEnter)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Title_Active_Success"));
            }
        }
    }

    /// <summary>
    /// Keeps only the titles whose ids appear in ids, so an empty list clears them all. The keys
    /// are copied first because a Dictionary cannot be changed while it is being enumerated.
    /// </summary>
    public void RemoveOldTitleInfo(List<int> ids)
    {
        List<int> allId = mTitleInfos.Keys.ToList();
        List<int> removeIds = new List<int>();
        for (int i = 0; i < allId.Count; i++)
        {
            if (!ids.Contains(allId[i]))
            {
                removeIds.Add(allId[i]);
            }
        }
        for (int i = 0; i < removeIds.Count; i++)
        {
            mTitleInfos.Remove(removeIds[i]);
        }
    }

    public NewTitlePer GetTitleInfo(int id)
    {
        if (mTitleInfos.ContainsKey(id))
        {
            return mTitleInfos[id];
        }
        return null;
    }
    public bool CheckActive(int id)
    {
        return mTitleInfos.ContainsKey(id);
    }
    /// <summary>
    /// Treats the title id as an item id and checks that at least one such item is held.
    /// </summary>
    public bool CheckCanActive(int id)
    {
        return Singleton<ItemModel>.Instance.CheckItemCount(id, 1, false);
    }

    /// <summary>
    /// Returns 0 when the title is not active and no matching item is held, 1 when it is not active
    /// but the item is held, and 2 when it is already active.
    /// </summary>
    public int GetActiveState(int id)
    {
        if (!CheckActive(id))//未激活
        {
            if (!CheckCanActive(id))//没物品
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }
        return 2;
    }

    public bool CheckWear(int id)
    {
        // The title must also be held, so an mWearId pointing at a removed title reads as not
        // worn.
        return mTitleInfos.ContainsKey(id) && mWearId == id;
    }

    public bool CheckLimitState(int id)
    {
        return mTitleInfos.ContainsKey(id) && mTitleInfos[id].Expire != 0;
    }

    public int GetRemainTime(int id)
    {
        if (CheckLimitState(id))
        {
            // Clamped at 0: Expire 1000 at server time 1200 gives 0, not -200.
            int remainTime = mTitleInfos[id].Expire - Singleton<TimeManager>.Instance.ServerTimeSecInt;
            return Mathf.Max(0, remainTime);
        }
        return 0;
    }

    public string GetRemainTimeStr(int id)
    {
        if (CheckLimitState(id))
        {
            int remainTime = GetRemainTime(id);
            return Singleton<TimeManager>.Instance.GetCountdownTime(mTitleInfos[id].Expire, false, true);
        }
        else
        {
            return LanguageManager.Get("Title_RemainForver");
        }
    }

    public bool CheckOutTime(int id)
    {
        // A title that is not held, or is permanent, is never out of time. A timed title is out
        // only once the server time is strictly past its Expire.
        if (mTitleInfos.ContainsKey(id))
        {
            if (mTitleInfos[id].Expire == 0)
            {
                return false;
            }
            else
            {
                return mTitleInfos[id].Expire < Singleton<TimeManager>.Instance.ServerTimeSecInt;
            }
        }
        else
        {
            return false;
        }
    }

    public NewTitlePer GetWearTitle()
    {
        // Returns null when mWearId is not a key of mTitleInfos.
        if (mWearId != 0)
        {
            return GetTitleInfo(mWearId);
        }
        return null;
    }

    /// <summary>
    /// Merges list into map by attrId. The first entry for an id is stored as it is, and later
    /// entries add their attrVal into that stored entry.
    /// </summary>
    public void ComBine(Dictionary<int, TitleAttrData> map, List<TitleAttrData> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            TitleAttrData data = list[i];
            if (!map.ContainsKey(data.attrId))
            {
                map.Add(data.attrId, data);
            }
            else
            {
                map[data.attrId].attrVal += data.attrVal;
            }
        }
    }

    public List<TitleAttrData> GetAllAdditionAttrs()
    {
        Dictionary<int, TitleAttrData> map = new Dictionary<int, TitleAttrData>();
        foreach (var data in mTitleInfos)
        {
            TitleMeta title = Singleton<DaoManager>.Instance.Query(DBName.TitleDB, data.Value.Titleid, true) as TitleMeta;
            // Unexpired titles add their active attributes, and the worn one its wear attributes too;
            // expired ones add nothing.
            if (!CheckOutTime(data.Key))
            {
                ComBine(map, title.GetActiveAttributeList());
                if (CheckWear(data.Key))
                {
                    ComBine(map, title.GetWearAttributeList());
                }
            }
        }
        List<TitleAttrData> attrs = new List<TitleAttrData>();
        foreach (var item in map)
        {
            attrs.Add(item.Value);
        }
        return attrs;
    }

    public ItemPropertyData GetAddTimeItemData(int id)
    {
        TitleMeta title = Singleton<DaoManager>.Instance.Query(DBName.TitleDB, id, true) as TitleMeta;
        List<ItemPropertyData> titles = Singleton<ItemModel>.Instance.GetBagItemsByKind(EnumItemKind.TITLE);
        for (int i = 0; i < titles.Count; i++)
        {
            ItemMeta itemData = titles[i].GetItemMeta();
            // Prefers a bag title item whose config Type is 3 and whose ItemIdx matches id.
            // Otherwise it falls back to ItemModel's lookup by item id.
            if (itemData.Type == 3 && itemData.ItemIdx == id)
            {
                return titles[i];
            }
        }
        return Singleton<ItemModel>.Instance.GetItemDataByItemId(id);
    }

    public List<TitleMeta> GetAllTitleByTab(int tab)
    {
        List<TitleMeta> titles = new List<TitleMeta>();
        // Scans the whole TitleDB on each call and keeps the titles whose Tab matches, in table
        // order.
        foreach (var item in Singleton<DaoManager>.Instance.QueryAll(DBName.TitleDB))
        {
            TitleMeta title = item as TitleMeta;
            if (title.Tab == tab)
            {
                titles.Add(title);
            }
        }
        return titles;
    }

    public List<TitleAttrData> GetActiveAttributeList(int id)
    {
        TitleMeta title = Singleton<DaoManager>.Instance.Query(DBName.TitleDB, id, true) as TitleMeta;
        return title.GetActiveAttributeList();
    }
    public List<TitleAttrData> GetWearAttributeList(int id)
    {
        TitleMeta title = Singleton<DaoManager>.Instance.Query(DBName.TitleDB, id, true) as TitleMeta;
        return title.GetWearAttributeList();
    }
}
