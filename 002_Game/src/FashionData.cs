/*
 * Wraps one fashion config entry with its item config and tracks the owned copies of it: one
 * wardrobe record and a list of bag records. Expiry comes from the wardrobe record's create time
 * plus the item's TypeValue read as hours, and -1 means no expiry. Setting the wardrobe record
 * schedules a dress-refresh request for when that expiry passes. IsOverTime and GetRemainTimeStr
 * read the same derived value.
 */
using UnityEngine;


public class FashionData
{
    private FashionMeta _fashionMeta;
    private ItemMeta _itemMeta;

    private ItemPropertyData _itemDataInWardrobe;
    /// <summary>
    /// Bag copies keep their arrival order and may repeat; List.Remove drops only the first
    /// matching entry.
    /// </summary>
    private System.Collections.Generic.List<ItemPropertyData> _itemDataListInBag = new System.Collections.Generic.List<ItemPropertyData>();

    public bool isTry;

    public FashionMeta fashionMeta
    {
        get
        {
            return _fashionMeta;
        }

    }
    public ItemMeta itemMeta
    {
        get
        {
            return _itemMeta;
        }

    }


    public bool isInWardrobe
    {
        get { return _itemDataInWardrobe != null; }
    }

    public bool isInBag
    {
        get { return _itemDataListInBag.Count > 0; }
    }

    public FashionData(FashionMeta fashionMeta)
    {
        this._fashionMeta = fashionMeta;

        // The item config is looked up once here by the fashion's ItemIdx, and every later expiry
        // read reuses it.
        _itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, fashionMeta.ItemIdx) as ItemMeta;
    }

    public void SetItemDataInWardrobe(ItemPropertyData data)
    {
        _itemDataInWardrobe = data;

        // Passing null clears the wardrobe record and schedules nothing.
        if (_itemDataInWardrobe != null)
        {
            int expirationDate = GetExpirationDate();

            if (expirationDate != -1)
            {
                // The delay ends two seconds after expiry. A record created at 1000 with TypeValue
                // 24 expires at 87400, so at server time 87000 the wait is 402 seconds. An expiry
                // already in the past clamps to 0 and refreshes at once.
                int src = expirationDate - Singleton<TimeManager>.Instance.ServerTimeSecInt + 2;
                src = Mathf.Max(0, src);

                if (src == 0)
                {
                    Singleton<ItemModule>.Instance.SendDressRefreshItemDress();
                    return;
                }
                Singleton<TimeManager>.Instance.DelayDoByTime(src, () =>
                {
                    Singleton<ItemModule>.Instance.SendDressRefreshItemDress();
                });
            }


        }
    }

    public void AddItemDataInBag(ItemPropertyData data)
    {
        _itemDataListInBag.Add(data);
    }

    public void RemoveItemDataInBag(ItemPropertyData data)
    {
        _itemDataListInBag.Remove(data);
    }

    public uint GetObjIdInBag()
    {
        if (_itemDataListInBag.Count > 0)
        {
            // Gives the first bag copy's ObjId, or 0 when the bag is empty.
            return _itemDataListInBag[0].ObjId;
        }
        return 0;
    }

    /// <summary>
    /// 获取当前换装的时装
    /// </summary>
    /// <returns></returns>
    public bool IsDressRoom()
    {
        return Singleton<WardrobeModel>.Instance.IsDressRoom(fashionMeta.ItemIdx);
    }

    /// <summary>
    /// 时装的过期时间 -1表示永久有效
    /// </summary>
    /// <returns></returns>
    public int GetExpirationDate()
    {
        int returnValue = -1;

        string typeValue = itemMeta.TypeValue;
        if (string.IsNullOrEmpty(typeValue)) return returnValue;

        int value = 0;
        if (int.TryParse(typeValue, out value))
        {
            if (_itemDataInWardrobe != null)
            {
                // TypeValue counts hours, so a value of 2 adds 7200 seconds to the create time. A
                // non-numeric TypeValue or a missing wardrobe record leaves -1, the same result as
                // a permanent item.
                returnValue = _itemDataInWardrobe.GetCreateTime() + value * 60 * 60;
            }
        }

        return returnValue;
    }

    public bool IsOverTime()
    {
        int expirationDate = GetExpirationDate();
        if (expirationDate == -1)
        {
            return false;
        }
        // An expiry exactly equal to the server time already counts as over.
        return expirationDate - Singleton<TimeManager>.Instance.ServerTimeSecInt <= 0;
    }


    /// <summary>
    /// 获取剩余时间
    /// </summary>
    /// <returns></returns>
    public string GetRemainTimeStr()
    {

        int expirationDate = GetExpirationDate();
        if (expirationDate == -1)
        {
            return LanguageManager.Get("Title_RemainForver");
        }
        else
        {
            return Singleton<TimeManager>.Instance.GetCountdownTime(expirationDate, false, true);
        }
    }
}
