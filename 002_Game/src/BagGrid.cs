/*
 * Keeps a bag's items as an ordered list and as a map keyed by ObjId, and AddItem and SubItem
 * update both so each ObjId appears once. Sort reorders only the list, and the map does not depend
 * on list order.
 */
using System.Collections.Generic;
public class BagGrid
{
    public EnumPackbagType packbagType;
    public List<ItemPropertyData> items;
    public Dictionary<uint, ItemPropertyData> itemMap;
    public BagGrid(EnumPackbagType packbagType)
    {
        this.packbagType = packbagType;
        items = new List<ItemPropertyData>();
        itemMap = new Dictionary<uint, ItemPropertyData>();
    }
    /// <summary>
    /// A repeated ObjId replaces the old entry at its existing list position rather than adding a
    /// second one.
    /// </summary>
    public void AddItem(ItemPropertyData item)
    {
        if (itemMap.ContainsKey(item.ObjId))
        {
            int indexOf = items.IndexOf(itemMap[item.ObjId]);
            itemMap[item.ObjId] = item;
            items[indexOf] = item;
            return;
        }
        itemMap.Add(item.ObjId, item);
        items.Add(item);
    }
    public void SubItem(uint objId)
    {
        // Ids not in the map are ignored.
        if (itemMap.ContainsKey(objId))
        {
            int indexOf = items.IndexOf(itemMap[objId]);
            itemMap.Remove(objId);
            items.RemoveAt(indexOf);
        }
    }
    public void Sort()
    {
        items.Sort((a, b) =>
        {
            var aMeta = a.GetItemMeta();
            var bMeta = b.GetItemMeta();
            if (aMeta.Sort == bMeta.Sort)
            {
                if (aMeta.ItemIdx != bMeta.ItemIdx)
                {
                    return aMeta.ItemIdx.CompareTo(bMeta.ItemIdx);
                }
                else
                {
                    // Negated so larger stacks come first when Sort and ItemIdx match; counts 5
                    // and 2 order as 5, then 2.
                    return -a.GetItemCount().CompareTo(b.GetItemCount());
                }
            }
            else
            {
                return aMeta.Sort.CompareTo(bMeta.Sort);
            }
        });
    }
    public void Clear()
    {
        items.Clear();
        itemMap.Clear();
    }
}
