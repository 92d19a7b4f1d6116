/*
 * Runs a rune upgrade panel that compares the rune's current level with the next level and lets
 * the player request one step up. OnShow stores the payload through SetUIData, and UpdateUI then
 * rebuilds everything shown: icons, names, attribute text, owned runes that match, any missing
 * material, and a currency cost read from the level table. The upgrade button uses the same level
 * and cost lookups. It stops if currency is short, offers to buy missing runes from the shop, or
 * sends the upgrade request. Rune-op, mall-buy and bag-change events all lead back into UpdateUI,
 * so the display follows each server reply.
 */
using System.Collections.Generic;
using System.Text;
using FairyGUI;
using NetCmd;
using UnityEngine;

//----------------<{(神器-精纯)}> 打造页<UIRune>----------------//
public class RuneUpgradeView : UIPanelBase
{
    /// <summary>
    /// Created in OnInitUIMid; OnCreate and InitUI dereference it, so it must be set before they
    /// run.
    /// </summary>
    private MidRuneUpgradeView _midUIRuneUpgrade;
    private RuneUnit           _mRuneUnit;
    private RuneIcon           runeIconBefore;
    private RuneIcon           runeIconAfter;

    /// <summary>
    /// Filtered in UpdateUI and indexed by OnRenderCostItem, so it must be assigned before
    /// costList.numItems is set.
    /// </summary>
    private List<ItemPropertyData> _mHasRuneData;
    private GLoader                _mCostLoader;
    private GTextField             _mCostText;

    private List<string> runeBeforeList = new List<string>();
    private List<string> runeAfterList  = new List<string>();
    /// <summary>
    /// When zero, the rune unit itself is passed to the model's material queries; otherwise null is
    /// passed.
    /// </summary>
    private int          _mObjId;
    private int          _mTab;
    private int          _mPos;
    /// <summary>
    /// Defaults to 2 and is overwritten by SetUIData; when it is 1, OnRuneOp also takes the object
    /// id from the acknowledgement.
    /// </summary>
    private int          _mContext = 2;
    /// <summary>
    /// Neither flag is changed here; both are forwarded as-is with every upgrade request.
    /// </summary>
    private int          isAutoUse = 1;
    private int          isAutoCost;

    public override void OnInitUIMid()
    {
        _midUIRuneUpgrade = new MidRuneUpgradeView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBtnClose(_midUIRuneUpgrade.bg.GetChild("btnClose").asButton);
        InitUI();
    }

    void InitUI()
    {
        runeIconBefore = new RuneIcon(_midUIRuneUpgrade.IconBefore, 0);
        runeIconAfter  = new RuneIcon(_midUIRuneUpgrade.IconAfter, 0);

        _midUIRuneUpgrade.buffBefore.itemRenderer  = OnRenderBuffItem;
        _midUIRuneUpgrade.buffAfter.itemRenderer   = OnRenderAfrerBuffItem;
        _midUIRuneUpgrade.costList.itemRenderer    = OnRenderCostItem;
        _midUIRuneUpgrade.costList1.itemRenderer   = OnRenderLackCostItem;
        _midUIRuneUpgrade.BtnUpgrade.onClick.Set(OnClickUpgradeBtn);
        _mCostLoader              = _midUIRuneUpgrade.moneyCost.GetChild("imgIcon").asLoader;
        _mCostText                = _midUIRuneUpgrade.moneyCost.GetChild("labCost").asTextField;
        _midUIRuneUpgrade.tip.visible = false;
    }

    private void OnRenderCostItem(int index, GObject item)
    {
        var gird = item.asCom.GetChild("gird").asCom as CommonItemCom;
        var id = _mHasRuneData[index].GetItemId();
        var count = _mHasRuneData[index].GetItemCount();
        gird.SetData(id, count, false);
        gird.SetRuneLevel(_mHasRuneData[index].GetRuneLevel());
        // The closure reads the field when clicked, so it shows whatever entry sits at that index
        // in the current list.
        gird.onClick.Set(() =>
        {
            Singleton<ToolManager>.Instance.ShowItemTip(_mHasRuneData[index], ItemEquipTipSource.Preview);
        });
    }

    private void OnClickUpgradeBtn()
    {
        var range   = (Singleton<DaoManager>.Instance.GetDao(DBName.RuneUpLvDB) as RuneUpLvDao).GetRuneLvRange(_mRuneUnit.Idx);
        // Example with range [1, 10]: level 3 targets 4, while level 10 stays at 10, the maximum
        // itself.
        var lv      = Mathf.Clamp(_mRuneUnit.Level + 1, range[0],                           range[1]);
        var gameData = new GameData();
        gameData["Id"]    = _mRuneUnit.Idx;
        gameData["Level"] = lv;
        var levelMeta = Singleton<DaoManager>.Instance.Query(DBName.RuneUpLvDB, gameData, true) as RuneUpLvMeta;
        // Cost is split on ':' and only the first part, the item id, is used for the check. The
        // required amount comes from GetCostMaterialNum, and the method returns early if
        // CheckItemCount fails.
        if (!string.IsNullOrEmpty(levelMeta.Cost))
        {
            var cost      = levelMeta.Cost.Split(":");
            var itemId     = int.Parse(cost[0]);
            var itemCount  = int.Parse(cost[1]);
            var count      = Singleton<RuneModel>.Instance.GetCostMaterialNum(_mRuneUnit.Idx, lv, 1, _mObjId == 0 ? _mRuneUnit : null);
            if (!Singleton<ItemModel>.Instance.CheckItemCount(itemId, count, true)) return;
        }
        // Reads the array filled by the last UpdateUI. A positive second element means runes are
        // missing, so a purchase is offered instead of sending the request.
        if (lackMaterial.Length >= 2 && lackMaterial[1] > 0)
        {
            var shoppingDao  = ((ShoppingDao)Singleton<DaoManager>.Instance.GetDao(DBName.ShoppingDB));
            // Looks up the shop entry by the rune's own item id; a null result falls through to
            // the generic tip below.
            var shoppingMeta = shoppingDao.QueryByItemId(_mRuneUnit.Idx);
            if (shoppingMeta != null)
            {
                var shopItemId = int.Parse(shoppingMeta.Cost.Split(':')[0]);
                var shopNum    = int.Parse(shoppingMeta.Cost.Split(':')[1]);
                var shopName   = (Singleton<DaoManager>.Instance.Query(DBName.ItemDB, shopItemId, true) as ItemMeta).Name;
                var runeName   = (Singleton<DaoManager>.Instance.Query(DBName.ItemDB, _mRuneUnit.Idx, true) as ItemMeta).Name;
                var moneyType  = shoppingMeta.OriginalPrice.itemId;
                // Total price is the unit price times the missing count. For example, a price of
                // 50 with 2 missing shows 100.
                var tipStr     = string.Format(LanguageManager.Get("RuneBuyTips"), shopNum * lackMaterial[1], shopName, lackMaterial[1], runeName);
                Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), tipStr,
                                                          () =>
                                                          {
                                                              // The mall acknowledgement is handled by
                                                              // OnMallBuyShop, which refreshes and resends the
                                                              // upgrade when its payload is true.
                                                              Singleton<StoreModule>.Instance.SendBuyMallItem(shoppingMeta.ID, lackMaterial[1], moneyType, shoppingMeta.Award.itemId, true);
                                                          }, null, UIParamTipCheck.CtType.OK_NO_CHECK, "", "", 0, UIParamTipCheck.KeepType.Cancel, "RuneUpgradeView");
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Global_UI_5");
            }
        }
        else
        {
            // The reply arrives as a RuneOp event and is handled by OnRuneOp.
            Singleton<RuneModule>.Instance.ReqRuneUpLv(_mContext, _mTab, _mPos, (uint)_mObjId, isAutoUse, isAutoCost);
        }
    }

    /// <summary>
    /// Element 0 is an item id and element 1 is the missing count. It stays null until UpdateUI
    /// runs, yet OnClickUpgradeBtn reads it directly.
    /// </summary>
    private int[] lackMaterial;

    private void OnRenderLackCostItem(int index, GObject item)
    {
        if (lackMaterial.Length >= 2)
        {
            var com        = item.asCom;
            var itemId     = lackMaterial[0];
            var lackNum    = lackMaterial[1];
            var runeDao    = Singleton<DaoManager>.Instance.GetDao(DBName.RuneUpLvDB) as RuneUpLvDao;
            var runeItem   = com.GetChild("gird").asCom as CommonItemCom;
            runeItem.SetData(itemId, lackNum, false);
            // Shows the missing rune at the lowest level of its configured range.
            runeItem.SetRuneLevel(runeDao.GetRuneLvRange(itemId)[0]);
            runeItem.AddClickShowTip();
        }
    }

    private void OnRenderBuffItem(int index, GObject item)
    {
        item.asCom.GetChild("n24").asTextField.text = runeBeforeList[index];
    }

    private void OnRenderAfrerBuffItem(int index, GObject item)
    {
        var com  = item.asCom;
        var text = com.GetChild("n24").asTextField;
        // The marker image appears on even rows, so with the single entry UpdateUI adds it is
        // shown.
        com.GetChild("n27").asImage.visible = index % 2 == 0;
        text.text                           = runeAfterList[index];
    }

    /// <summary>
    /// The cast throws if the payload is not a RuneUpLvData. Clearing the lists drops text left
    /// over from the previous rune.
    /// </summary>
    public void SetUIData(object obj = null)
    {
        var _mData   = (RuneUpLvData) obj;
        _mRuneUnit = _mData.mRuneUnit;
        _mContext  = _mData.mContext;
        _mTab      = _mData.mTab;
        _mPos      = _mData.mPos;
        _mObjId    = _mData.mObjId;
        runeBeforeList.Clear();
        runeAfterList.Clear();
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        // Without a payload there is nothing to show, so the panel closes itself.
        if (obj == null)
        {
            Hide();
            return;
        }
        SetUIData(obj);
        if (_mRuneUnit != null)
        {
            UpdateUI();
        }
    }

    /// <summary>
    /// Replaces the cached rune with the server's updated unit before redrawing.
    /// </summary>
    public void OnRuneOp(object obj = null)
    {
        var data    = (RuneUpLv)obj;
        _mRuneUnit = data.Ackdata;
        if (_mContext == 1) _mObjId = data.Objack;
        UpdateUI();
    }

    /// <summary>
    /// Builds one line per property of the given level: the name and a colon in grey, then "+value"
    /// in green, with line breaks only between lines. A level with no properties gives an empty
    /// string.
    /// </summary>
    public string GetBufferDesc(int level, int id)
    {
        var gameData = new GameData();
        gameData["Id"]    = id;
        gameData["Level"] = level;
        var meta   = Singleton<DaoManager>.Instance.Query(DBName.RuneUpLvDB, gameData, true) as RuneUpLvMeta;
        var builder = new StringBuilder();
        for (var j = 0; j < meta.Prop.Count; j++)
        {
            if (j != 0)
            {
                builder.AppendLine();
            }
            var attrInfo = meta.Prop[j];
            builder.Append("[color=#928d81]");
            builder.Append(Singleton<ToolManager>.Instance.GetPropNameById(attrInfo.id)).Append(":");
            builder.Append("[/color]");
            builder.Append("[color=#628D3E]+");
            builder.Append(Singleton<ToolManager>.Instance.GetPropValueById((PropCode)attrInfo.id, attrInfo.value));
            builder.Append("[/color]");

        }
        return builder.ToString();
    }

    /// <summary>
    /// Also bound directly to bag-change events, so it must tolerate being called with no argument
    /// at any time.
    /// </summary>
    public void UpdateUI(object obj = null)
    {
        if (_mRuneUnit == null) return;
        var item  = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, _mRuneUnit.Idx, true) as ItemMeta;
        var range = (Singleton<DaoManager>.Instance.GetDao(DBName.RuneUpLvDB) as RuneUpLvDao).GetRuneLvRange(_mRuneUnit.Idx);
        var lv    = Mathf.Clamp(_mRuneUnit.Level + 1, range[0], range[1]);
        // Controller index 1 marks the maximum level, reached once the current level is at or
        // above the range's upper bound.
        _midUIRuneUpgrade.isMax.selectedIndex = _mRuneUnit.Level >= range[1] ? 1 : 0;
        runeIconBefore.SetData(_mRuneUnit.Idx, _mRuneUnit.Level, (int)_mRuneUnit.Bind,null);
        runeIconAfter.SetData(_mRuneUnit.Idx, lv, (int)_mRuneUnit.Bind, null);
        _midUIRuneUpgrade.name1.text = $"{item.Name} {_mRuneUnit.Level}{LanguageManager.Get("RuneStage")}";
        _midUIRuneUpgrade.name2.text = $"{item.Name} {lv}{LanguageManager.Get("RuneStage")}";
        runeBeforeList.Clear();
        runeAfterList.Clear();
        runeBeforeList.Add(GetBufferDesc(_mRuneUnit.Level, _mRuneUnit.Idx));
        runeAfterList.Add(GetBufferDesc(lv, _mRuneUnit.Idx));
        _midUIRuneUpgrade.buffBefore.numItems = runeBeforeList.Count;
        _midUIRuneUpgrade.buffAfter.numItems  = runeAfterList.Count;
        var hasRuneData                          = Singleton<RuneModel>.Instance.GetHasRuneData(_mRuneUnit.Idx, lv);
        var res                                  = new List<ItemPropertyData>();
        for (var i = 0; i < hasRuneData.Count; i++)
        {
            // Entries on the current object are kept only if more than one is held. An entry with
            // count 1 is dropped, and one with count 3 is kept whole.
            if (hasRuneData[i].ObjId == _mObjId)
            {
                if (hasRuneData[i].GetItemCount() > 1)
                    res.Add(hasRuneData[i]);
            }
            else
            {
                res.Add(hasRuneData[i]);
            }
        }
        _mHasRuneData = res;
        _midUIRuneUpgrade.costList.numItems   = res.Count;
        lackMaterial = Singleton<RuneModel>.Instance.GetLackMaterial(_mRuneUnit.Idx, lv, _mObjId == 0 ? _mRuneUnit : null);
        // The "enough" marker shows when nothing is missing; a single lacking slot is rendered
        // otherwise.
        _midUIRuneUpgrade.enough.visible      = lackMaterial[1] <= 0;
        if (lackMaterial[1] > 0)
        {
            _midUIRuneUpgrade.costList1.numItems = 1;
        }
        else
        {
            _midUIRuneUpgrade.costList1.numItems = 0;
        }

        var gameData = new GameData();
        gameData["Id"]    = _mRuneUnit.Idx;
        gameData["Level"] = lv;
        var levelMeta = Singleton<DaoManager>.Instance.Query(DBName.RuneUpLvDB, gameData, true) as RuneUpLvMeta;
        if (!string.IsNullOrEmpty(levelMeta.Cost))
        {
            // Cost is "itemId:count" as in the click handler. The loader's click handler parses
            // the id again each time it is clicked.
            var cost      = levelMeta.Cost.Split(":");
            _mCostLoader.url = Singleton<ItemModel>.Instance.GetItemImageById(int.Parse(cost[0]));
            _mCostLoader.onClick.Set(() => { Singleton<ToolManager>.Instance.ShowItemTip(int.Parse(cost[0])); });
            var itemId     = int.Parse(cost[0]);
            var itemCount  = Singleton<ItemModel>.Instance.GetItemCount(itemId, false);
            var count      = Singleton<RuneModel>.Instance.GetCostMaterialNum(_mRuneUnit.Idx, lv, 1, _mObjId == 0 ? _mRuneUnit : null);
            // Shows owned over required, for example "120/200", with the owned amount cast to int.
            _mCostText.text                         = $"{(int)itemCount}/{count}";
            _midUIRuneUpgrade.moneyCost.visible = true;
        }
        else
        {
            // Levels with no currency cost hide the cost widget and clear its icon and text.
            _mCostText.text                     = "";
            _mCostLoader.url                    = "";
            _midUIRuneUpgrade.moneyCost.visible = false;
        }
    }

    private void OnMallBuyShop(object obj = null)
    {
        UpdateUI();
        // The purchased runes should now be in the bag, so a true payload resends the upgrade with
        // the current parameters.
        if (obj != null && (bool)obj)
        {
            Singleton<RuneModule>.Instance.ReqRuneUpLv(_mContext, _mTab, _mPos, (uint)_mObjId, isAutoUse, isAutoCost);
        }
    }

    /// <summary>
    /// Each listener added here is removed in OnRemoveUIListener; the two lists must be kept in
    /// step.
    /// </summary>
    public override void OnAddUIListener()
    {
        AddListener(UIEventType.RuneOp, OnRuneOp);
        AddListener(UIEventType.OnMallBuyShopAck, OnMallBuyShop);
        AddListener(UIEventType.OnBagChange, UpdateUI);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.RuneOp, OnRuneOp);
        RemoveListener(UIEventType.OnMallBuyShopAck, OnMallBuyShop);
        RemoveListener(UIEventType.OnBagChange, UpdateUI);
    }
}

/// <summary>
/// Payload passed to OnShow and unpacked by SetUIData; mContext defaults to 2 like the panel field.
/// </summary>
public class RuneUpLvData
{
    public int      mContext = 2;
    public int      mTab;
    public int      mPos;
    public int      mObjId;
    public RuneUnit mRuneUnit;
}

public class RunTabVirationData
{
    public int         mRuneVirationLevel;
    public string      mRuneTabVirationDesc;
    public List<string> mRuneAttrDesc;
    public int         level;
    public int         quality;
    public bool        isHaveSpecial;
    public string      mVibrationAttrsDesc;

    /// <summary>
    /// Only four fields are set here; level, quality and isHaveSpecial keep their default values.
    /// </summary>
    public RunTabVirationData(int RuneVirationLevel, string RuneTabVirationDesc, List<string> RuneAttrDesc, string VibrationAttrsDesc)
    {
        mRuneVirationLevel    = RuneVirationLevel;
        mRuneTabVirationDesc = RuneTabVirationDesc;
        mRuneAttrDesc        = RuneAttrDesc;
        mVibrationAttrsDesc  = VibrationAttrsDesc;
    }
}
