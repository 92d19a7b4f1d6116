/*
 * Wraps a dropped entity for pickup: the constructor reads its drop component, looks up the item
 * record by id, marks currency, and records whether the bag already holds a limited item.
 */
using UnityEngine;
/// <summary>
/// 拾取功能使用的数据结构
/// </summary>
class PickData
{
    public Entity entity { get; private set; }
    public ItemMeta meta { get; private set; }
    public ComDrop comDrop { get; private set; }
    public bool inBag { get; private set; }
    public bool isMoney { get; private set; }

    public PickData(Entity entity)
    {
        this.entity = entity;
        comDrop = entity.GetComponent<ComDrop>(true, null);
        meta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, comDrop.GetItemId(), false) as ItemMeta;
        isMoney = meta.Kind == EnumItemKind.PAY;
        // inBag is only checked for non-money items with a positive AddLimit; otherwise it stays
        // false.
        if (!isMoney && meta.AddLimit > 0)
        {
            inBag = Singleton<ItemModel>.Instance.GetItemDataByItemId(meta.ItemIdx) != null;
        }
    }

}
