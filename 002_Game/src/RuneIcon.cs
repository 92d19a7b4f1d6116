/*
 * Drives one rune slot widget. The constructor finds the quality frame, icon, level, count and
 * level-icon children and wires the icon button, and one of two SetData overloads then fills them.
 * The RuneUnit overload shows a filled or empty slot and records the tab used for the tip. The
 * item-id overload shows a rune from its id, with a count only when property data is given. A
 * click acts only when mContext is "Rune": it opens the tip or broadcasts ClickRunePos.
 */
using FairyGUI;
using NetCmd;

public class RuneIcon
{
    public GImage lockImg;
    public GLoader qualityLoader;
    public GLoader iconLoader;
    public GTextField levelText;
    public GTextField numText;
    public GButton iconBtn;
    private RuneUnit mRuneUnit;
    private int mRunePos;
    private int mRuneTab;
    private int mRuneItemId;
    public string mContext;
    public GLoader mLevelLoader;
    public GComponent mRuneCom;
    public Controller ctFrame;
    /// <summary>
    /// pos is kept as mRunePos and sent with clicks. The icon child serves as both the button and
    /// the container of the inner icon loader.
    /// </summary>
    public RuneIcon(GComponent runeCom,int pos)
    {
        mRuneCom = runeCom;
        qualityLoader = runeCom.GetChild("quality").asLoader;
        var iconCom = runeCom.GetChild("icon").asCom;
        iconBtn = iconCom.asButton;
        iconBtn.onClick.Add(OnClickIconBtn);
        iconLoader = iconCom.GetChild("icon").asLoader;
        levelText = runeCom.GetChild("level").asTextField;
        numText = runeCom.GetChild("num").asTextField;
        mLevelLoader = runeCom.GetChild("levelIcon").asLoader;
        ctFrame = runeCom.GetController("ctFrame");
        mRunePos = pos;
    }
    
    public void SetData(object obj,int runeTab)
    {
        RuneUnit runeUnit = obj as RuneUnit;
        mRuneUnit = runeUnit;
        // An Idx above zero counts as a filled slot. A null unit or an Idx of zero or less shows
        // the placeholder at the smaller 59 size.
        if (runeUnit != null && runeUnit.Idx > 0)
        {
            iconLoader.SetSize(87,87);
            iconLoader.url = Singleton<ItemModel>.Instance.GetItemImageById(runeUnit.Idx);
            levelText.text = runeUnit.Level.ToString();
            numText.text = Singleton<ItemModel>.Instance.GetItemCount(runeUnit.Idx).ToString();
            var itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, runeUnit.Idx) as ItemMeta;
            qualityLoader.url = Singleton<UIHelper>.Instance.GetRuneBgByTier(itemMeta.Quality);
            mLevelLoader.url = Singleton<UIHelper>.Instance.GetRuneLevelIcon(runeUnit.Level);
            // ctFrame shows page 1 for quality below 5 and page 0 otherwise.
            ctFrame.selectedIndex = itemMeta.Quality<5?1:0;
        }
        else
        {
            iconLoader.SetSize(59,59);
            iconLoader.url = "ui://p478cjkgfls8c";
            levelText.text = "";
            numText.text = "";
            qualityLoader.url = "";
            mLevelLoader.url = "";
        }
        // The tab is stored in both branches and passed to the tip on click.
        mRuneTab = runeTab;
    }

    /// <summary>
    /// Resets the display to the placeholder and drops the unit and context, so clicks do nothing
    /// until mContext is set to "Rune" again. Icon size and ctFrame are left as they were.
    /// </summary>
    public void Clear()
    {
        iconLoader.url = "ui://p478cjkgfls8c";
        levelText.text = "";
        numText.text = "";
        mRuneUnit = null;
        mContext = "";
        qualityLoader.url = "";
        mLevelLoader.url = "";
    }

    /// <summary>
    /// Records mRuneItemId and leaves mRuneUnit unchanged. Without property data the count text is
    /// emptied.
    /// </summary>
    public void SetData(int ItemId,int Level,int bind,ItemPropertyData propertyData = null)
    {
        mRuneItemId = ItemId;
        iconLoader.url = Singleton<ItemModel>.Instance.GetItemImageById(ItemId);
        levelText.text = Level.ToString();
        var itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, ItemId) as ItemMeta;
        qualityLoader.url = Singleton<UIHelper>.Instance.GetRuneBgByTier(itemMeta.Quality);
        mLevelLoader.url = Singleton<UIHelper>.Instance.GetRuneLevelIcon(Level);
        if (propertyData == null)
        {
            numText.text = "";
            return;
        }
        numText.text = propertyData.GetItemCount().ToString();
    }
    
    public void OnClickIconBtn()
    {
        // Outside the "Rune" context clicks are ignored. Inside it, a filled unit opens the tip
        // with its tab, position and unit, and otherwise the slot position is broadcast through
        // UIMgr.
        if (mContext == "Rune")
        {
            if (mRuneUnit != null && mRuneUnit.Idx > 0)
            {
                Singleton<ToolManager>.Instance.ShowItemTip(mRuneUnit.Idx,
                    null,
                    ItemEquipTipSource.Rune,
                    false,
                    "",
                    null,
                    mRuneTab,
                    mRunePos,
                    mRuneUnit);
            }
            else
            {
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ClickRunePos,mRunePos);
            }
        }
        
    }
}
