/// <summary>
/// Value object for an item grant or cost, holding id, count, bind flag, rune level and effect
/// flag. In developer mode it also checks the count against the item table's safety cap.
/// </summary>
public class ItemInfo
{
    public int itemId;
    public int itemCount;
    public bool itemBind;

    public int runeLevel;

    public bool isShowEffect;

    public ItemInfo(int itemId, int itemCount, bool itemBind = true, bool checkSafetyCap = true,int runeLevel=0,bool isShowEffect=false)
    {
        // The check only logs, and the values are stored whatever it finds. A cap of 0 or a
        // missing table row skips the limit; with a cap of 100, a count of 150 logs an error.
        if (checkSafetyCap && DeveloperMode.isEnable)
        {
            ItemMeta meta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta;
            if (meta == null)
            {
                Logger.LogError(string.Format("D-道具表-Item 中无ItemIdx为【{0}】（itemCount）的道具，请检查配置", itemId));
            }
            int safe = meta != null ? meta.SafetyCap : 0;
            if (safe != 0)
            {
                if (itemCount > safe)
                {
                    Logger.LogError(string.Format("配置中ItemIdx为【{0}】（itemId）道具名字【{1}】， 产出或消耗超过了安全上限。请检查配置。配置数量为【{2}】（itemCount），安全上限为【{3}】（safetyCap）", itemId, meta.Name, itemCount, safe));
                }
            }
        }
        this.itemId = itemId;
        this.itemCount = itemCount;
        this.itemBind = itemBind;
        this.runeLevel = runeLevel;
        this.isShowEffect = isShowEffect;
    }

    public ItemInfo GetMulti(int multi)
    {
        // Built through the constructor, so the multiplied count is checked against the cap again.
        // runeLevel and isShowEffect fall back to 0 and false, and Clone below does the same.
        return new ItemInfo(this.itemId, this.itemCount * multi, this.itemBind);
    }

    public ItemInfo Clone()
    {
        return new ItemInfo(this.itemId, this.itemCount, this.itemBind);
    }
}
