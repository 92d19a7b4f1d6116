/*
 * Shows the awakening (star upgrade) page for one selected challenger equipment item and sends the
 * upgrade request. OnShow takes the selected object id from the feed panel, InitProperData loads
 * that item, and UpdateUI works out the current and next star, costs, locked-attribute tips and
 * illusion progress. UpdateUI then calls SetPropData to fill the two property lists. The list
 * renderers only read lists built beforehand (costDatas, tipDatas, mPropDataList,
 * mBasePropDataList), so each list is rebuilt before its numItems is set. Bag changes, illusion
 * upgrades and left-hand selection events re-run the same load-and-refresh path.
 */
using FairyGUI;
using LGame;
using System.Collections.Generic;
using System;
using UnityEngine;
using Color = UnityEngine.Color;
using NetCmd;

/// <summary>
/// Sub-view inside a parent panel; every widget field is looked up once by child name in OnCreate
/// and read by the other methods afterwards.
/// </summary>
public class ChallengerEquipAwakenView : UISubViewBase
{
    public enum EquipType
    {
        /// <summary>
        /// 已装备装备
        /// </summary>
        Equip = 1,
        /// <summary>
        /// 背包
        /// </summary>
        Bag = 2
    }
    /// <summary>
    /// One row of the top list: current and next-star values already formatted as text, the
    /// difference as text, and whether the up arrow shows.
    /// </summary>
    private class ChallengerEquipPropData
    {
        public string propName { get; set; }
        public string propNow { get; set; }
        public string propNext { get; set; }
        public string propAddNum { get; set; }
        public bool isUp { get; set; }
    }
    /// <summary>
    /// One row of the bottom progress list: the attribute code used for the display lookup, plus
    /// the raw current value and the raw value at the grade's maximum level.
    /// </summary>
    private class ChallengerEquipAwakePropData
    {
        public int propCode { get; set; }
        public string propName { get; set; }
        public int propNow { get; set; }
        public int propNext { get; set; }
    }

    /// <summary>
    /// Slot of the shown item, set in UpdateUI from the equip meta; it forms the slot part of every
    /// awaken-table id, so SetPropData and OnClickEquipBtn depend on UpdateUI having run first.
    /// </summary>
    private int mEquipPos;                  
    private GGroup _awaken;             
    private GGroup mNoEquipTips;            
    private GTextField mMaxTips;            
    private GTextField mNowequipname;  
    private GTextField mNeedMoney;         
    private GTextField mNowlevel;          
    private GTextField mNextlevel;       
    private GTextField mTipBottom;          
    private GTextField mIllusionLevel;      
    private GComponent costvalue;         
    private GComponent mNowequip;         
    private Controller _cEvolve;            
    private GList mGList;                 
    private GList mPropListTop;            
    private GList mPropListBottom;        
    private GList mTipList;                
    private ItemPropertyData mPropertyData;
    /// <summary>
    /// Next-star awaken values; SetPropData indexes this with every key of mEquipProp, so both
    /// dictionaries are expected to share keys.
    /// </summary>
    private Dictionary<int, int> mEquipProp;
    private Dictionary<int, int> mEquipPropNext; 
    /// <summary>
    /// Base awaken attributes of the item, keyed by attribute key with the attribute's level as
    /// value.
    /// </summary>
    private Dictionary<int, int> mBaseProp;
    private GButton mEquipAwakenBtn;       
    private GButton mIllusionBtn;            
    private GTextField _grade;                
    private GTextField _gradeVal;        
    private GImage mCostImg;                
    private Controller leveltipMax;     
    private Controller levelTipStar;        
    private Controller _ctShowReView;  

    private List<ChallengerEquipPropData> mPropDataList = new List<ChallengerEquipPropData>();
    private List<ChallengerEquipAwakePropData> mBasePropDataList = new List<ChallengerEquipAwakePropData>();
    /// <summary>
    /// Star counts still to be reached at which an attribute unlocks; one tip row each.
    /// </summary>
    private List<int> tipDatas = new List<int>();
    /// <summary>
    /// Material costs of the next star as raw "itemId:count" strings, one list row each.
    /// </summary>
    private List<string> costDatas = new List<string>();
    
    private ChallengerEquipAwakenSheetCom _awakenSheetCom;
    
    /// <summary>
    /// Object id of the item on show; it comes from the feed panel on show or from a left-hand
    /// click.
    /// </summary>
    private uint _selObjId = 0;
    
    /// <summary>
    /// Maps an attribute code to another code whose display name is shown in its place; a key found
    /// here sends SetPropData down its merged-row branch.
    /// </summary>
    private readonly Dictionary<int, int> mSubByTheMain = new Dictionary<int, int>();
    
    /// <summary>
    /// Looks up widgets and wires list renderers and click handlers once; later methods assume none
    /// of these fields are null.
    /// </summary>
    public override void OnCreate(object obj = null)
    {
        _awaken = view.GetChild("awaken").asGroup;
        mMaxTips = view.GetChild("MaxTips").asTextField;
        mMaxTips.visible = false;
        mNoEquipTips = view.GetChild("NoEquipTips").asGroup;
        mNoEquipTips.visible = false;
        var rightprop = view.GetChild("rightprop").asCom;
        mNowequipname = rightprop.GetChild("nowequipname").asTextField;
        mNowequip = rightprop.GetChild("nowequipicon").asCom;
        _cEvolve = view.GetController("cEvolve");
        var leveltip = rightprop.GetChild("leveltip").asCom;
        mNowlevel = leveltip.GetChild("nowlevel").asTextField;
        mNextlevel = leveltip.GetChild("nextlevel").asTextField;
        leveltipMax = leveltip.GetController("cMax");
        levelTipStar = leveltip.GetController("cStar");
        levelTipStar.selectedIndex = 1;
        _awakenSheetCom = view.GetChild("sheetCom") as ChallengerEquipAwakenSheetCom;
        _ctShowReView = view.GetController("ctShowReView");
        // Switching the review controller away from page 0 fills the sheet component with the
        // current item's data.
        _ctShowReView.onChanged.Add(OnCtShowReViewChange);
        costvalue = rightprop.GetChild("costvalue").asCom;
        mNeedMoney = costvalue.GetChild("needmoney").asTextField;
        // Tapping the cost icon shows the Zeny item tip in preview mode.
        mCostImg = costvalue.GetChild("n54").asImage;
        mCostImg.onClick.Set(() =>
        {
            Singleton<ToolManager>.Instance.ShowItemTip((int)BagItemType.Zeny, null, ItemEquipTipSource.Preview, true);
        });
        mGList = costvalue.GetChild("costList").asList;
        mGList.itemRenderer = OnGListItemRender;
        mPropListTop = rightprop.GetChild("proplist1").asList;
        mPropListTop.itemRenderer = OnRenderPropTopItem;
        mPropListBottom = rightprop.GetChild("proplist2").asList;
        mPropListBottom.itemRenderer = OnRenderPropBottomItem;
        mTipList = rightprop.GetChild("tipList").asList;
        mTipList.itemRenderer = OnRenderTipItem;
        mEquipAwakenBtn = rightprop.GetChild("yes").asButton;
        mEquipAwakenBtn.onClick.Add(OnClickEquipBtn);
        ((mEquipAwakenBtn.GetChild("title") as GTextField)!).text =
            LanguageManager.Get("ChallengerEquipUI_5");
        mIllusionBtn = view.GetChild("resonanceBtn").asButton;
        mIllusionBtn.onClick.Add(OnClickIllusionBtn);
        mIllusionLevel = mIllusionBtn.GetChild("resonanceNum").asTextField;
        _grade = view.GetChild("grade").asTextField;
        _gradeVal = view.GetChild("gradeVal").asTextField;
        mTipBottom = rightprop.GetChild("tipBottom").asTextField;
    }

    /// <summary>
    /// Page 0 needs no data. InitProperData resets the controller to 0, so each new selection
    /// returns to page 0 before the sheet is refilled.
    /// </summary>
    private void OnCtShowReViewChange(EventContext context)
    {
        if (_ctShowReView.selectedIndex == 0)
        {
            return;
        }

        if (mPropertyData == null)
        {
            return;
        }

        ItemEquipMeta equipBaseMeta = mPropertyData.GetEquipMeta();
        if (equipBaseMeta == null)
        {
            return;
        }
        
        // The sheet is keyed by hero job, equipment grade and slot.
        _awakenSheetCom.SetData((int)Singleton<HeroModel>.Instance.GetJob(),equipBaseMeta.Grade, (int)equipBaseMeta.EquipPos);
    }

    
    /// <summary>
    /// Opens the illusion panel with the item's grade as its argument.
    /// </summary>
    private void OnClickIllusionBtn(EventContext context)
    {
        if (mPropertyData == null) return;
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.ChallengerEquipAwakenIllusionView, 0, true,
            mPropertyData.GetEquipMeta().Grade);
    }
    
    /// <summary>
    /// Each cost entry is "itemId:count"; for example "1001:5" renders item 1001 with count 5. With
    /// 3 in the bag, 3 &lt; 5 selects the DragonEquipTips6 text; with 5 or more, DragonEquipTips5.
    /// </summary>
    private void OnGListItemRender(int index, GObject item)
    {
        CommonItemCom itemCom = (CommonItemCom)item;
        int itemId = int.Parse(costDatas[index].Split(":")[0]);
        int count = int.Parse(costDatas[index].Split(":")[1]);
        itemCom.SetData(itemId, count, false, true);
        itemCom.onClick.Set(() => { Singleton<ToolManager>.Instance.ShowItemTip(itemId); });
        var haveCount = (int)Singleton<ItemModel>.Instance.GetItemCount(itemId);
        if (haveCount >= count)
        {
            itemCom.SetCountText(string.Format(LanguageManager.Get("DragonEquipTips5"), haveCount, count));

        }
        else
        {
            itemCom.SetCountText(string.Format(LanguageManager.Get("DragonEquipTips6"), haveCount, count));
        }
    }

    /// <summary>
    /// 渲染上部属性
    /// </summary>
    private void OnRenderPropTopItem(int index, GObject obj)
    {
        var com = obj.asCom;
        var propName = com.GetChild("propname").asTextField;
        var propNowlevel = com.GetChild("propnowlevel").asTextField;
        var propNextlevel = com.GetChild("propnextlevel").asTextField;
        var addnum = com.GetChild("addnum").asTextField;
        var upjiantou = com.GetChild("upjiantou").asImage;
        // Rows follow mPropDataList, which SetPropData builds before UpdateUI sets numItems.
        var data = mPropDataList[index];
        propName.text = data.propName;
        propNowlevel.text = data.propNow;
        propNextlevel.text = data.propNext;
        addnum.text = data.propAddNum;
        upjiantou.visible = data.isUp;
    }

    /// <summary>
    /// 渲染底部属性
    /// </summary>
    private void OnRenderPropBottomItem(int index, GObject obj)
    {
        var com = obj.asCom;
        var propName = com.GetChild("propname").asTextField;
        var proBar = com.GetChild("bar").asProgress;
        var barTitle = proBar.GetChild("title").asTextField;
        var data = mBasePropDataList[index];
        // The display meta decides the title format: plain values through GetPropValueById, or
        // hundredths shown as a percentage.
        var meta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, data.propCode) as AttributeDisplayMeta;
        propName.text = data.propName;
        var value = data.propNow;
        proBar.max = data.propNext;
        // The bar value is capped at the max, but the title still shows the raw value; for example
        // now 120 and max 100 fill the bar and read 120/100.
        proBar.value = value >= proBar.max ? proBar.max : value;
        if (meta.PercentDisplay == 0)
        {
            barTitle.text = Singleton<ToolManager>.Instance.GetPropValueById(meta.Attribute, value) + "/" + Singleton<ToolManager>.Instance.GetPropValueById(meta.Attribute, data.propNext);
        }
        else
        {
            // Percent attributes are stored in hundredths: now 1250 and max 2000 read "12.5/20%".
            barTitle.text = $"{MathF.Round((value*0.01f),2)}/{MathF.Round((data.propNext*0.01f),2)}%";
        }
    }

    /// <summary>
    /// 渲染tipItem
    /// </summary>
    private void OnRenderTipItem(int index, GObject obj)
    {
        (obj.asCom.GetChild("label") as GTextField)!.text = LanguageManager.GetFormat("ChallengerEquipUI_8", tipDatas[index]);
    }

    /// <summary>
    /// 点击注灵按钮
    /// </summary>
    private void OnClickEquipBtn()
    {
        // Checks everything locally before sending the request and returns with no message if the
        // item is at max star or Zeny or any material is short.
        if (mPropertyData == null) return;
        var job = (int)Singleton<HeroModel>.Instance.GetJob();
        int grade = mPropertyData.GetEquipMeta().Grade;
        int mCupAwakenStar = mPropertyData.GetChallengerAwakenStar();
        // A star of 0 still uses the star-1 row, because ConvertId is never given star 0.
        int id = ChallengerEquipAwakenDao.ConvertId(job, mCupAwakenStar == 0 ? 1 : mCupAwakenStar, mEquipPos);
        var curMeta = Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipAwakenDB, id) as ChallengerEquipAwakenMeta;
        var cMeta = Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipGradeMeta(grade);
        // At or above the grade's MaxStar there is no next star to buy.
        if (mCupAwakenStar >= cMeta.MaxStar)
        {
            return;
        }
        // Costs are read from the next star's row: star 2 with MaxStar 5 reads the star-3 row.
        var next = Mathf.Clamp(mPropertyData.GetChallengerAwakenStar() + 1, 1, cMeta.MaxStar);
        int newId = ChallengerEquipAwakenDao.ConvertId(job, next, mEquipPos);
        var meta = Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipAwakenDB, newId) as ChallengerEquipAwakenMeta;
        if (!Singleton<ItemModel>.Instance.CheckItemCount((int)BagItemType.Zeny, meta.ExpendMoney)) return;
        // ExpendMat is a comma-separated list of "itemId:count"; empty pieces, such as one left by
        // a trailing comma, are skipped.
        string[] costs = meta.ExpendMat.Split(",");
        for (int i = 0; i < costs.Length; i++)
        {
            if (!string.IsNullOrEmpty(costs[i]))
            {
                var itemId = int.Parse(costs[i].Split(":")[0]);
                var count = int.Parse(costs[i].Split(":")[1]);
                if (!Singleton<ItemModel>.Instance.CheckItemCount(itemId, count)) return;
            }
        }
        // A positive equip position means the item is worn and it is sent as ReqEquipOn; position
        // 0 is sent as ReqAddNum; a negative position sends nothing.
        if (mPropertyData.GetEquipPos() > 0)
        {
            Singleton<ChallengerEquipModule>.Instance.ReqChallengerEquipAwaken(grade,(int)ChallengerEquip.Wear.ReqEquipOn , mPropertyData.ObjId);
        }
        else if (mPropertyData.GetEquipPos() == 0)
        {
            Singleton<ChallengerEquipModule>.Instance.ReqChallengerEquipAwaken(grade,(int)ChallengerEquip.Wear.ReqAddNum , mPropertyData.ObjId);
        }
    }

    /// <summary>
    /// The selected id is read from the feed panel, so that panel has to be open when this page
    /// shows.
    /// </summary>
    public override void OnShow(int pageType, object obj)
    {
        var feedView = MonoSingleton<UIMgr>.Instance.GetPanel("ChallengerEquipFeedView") as ChallengerEquipFeedView;
        _selObjId = feedView.GetSelObjId();
        InitProperData();
        UpdateUI();
    }

    
    /// <summary>
    /// Rebuilds both property lists for the loaded item. It needs mPropertyData non-null and
    /// mEquipPos set, which UpdateUI ensures before calling it.
    /// </summary>
    public void SetPropData()
    {
        mPropDataList.Clear();
        EnumJob raceId = Singleton<HeroModel>.Instance.GetJob();
        var grade = mPropertyData.GetEquipMeta().Grade;
        int mCupAwakenStar = mPropertyData.GetChallengerAwakenStar();
        int id = ChallengerEquipAwakenDao.ConvertId((int)raceId, mCupAwakenStar == 0 ? 1 : mCupAwakenStar, mEquipPos);
        Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipAwakenDB, id);
        var cMeta = Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipGradeMeta(grade);
        var next = Mathf.Clamp(mPropertyData.GetChallengerAwakenStar()+1, 1, cMeta.MaxStar);
        int newId = ChallengerEquipAwakenDao.ConvertId((int)raceId, next, mEquipPos);
        // The current values are read with the real star, which may be 0, while the row id uses at
        // least star 1.
        mEquipProp = Singleton<ChallengerEquipModel>.Instance.GetAwakenPropList(id, mCupAwakenStar);
        mEquipPropNext = Singleton<ChallengerEquipModel>.Instance.GetAwakenPropList(newId, next);
        foreach (var prop in mEquipProp)
        {
            var data = new ChallengerEquipPropData();
            var meta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, prop.Key) as AttributeDisplayMeta;
            data.propName = meta.Display;
            data.propNow = Singleton<ToolManager>.Instance.GetPropValueById(meta.Attribute,prop.Value).ToString();
            int value = mEquipPropNext[prop.Key];
            data.propNext = Singleton<ToolManager>.Instance.GetPropValueById(meta.Attribute,value).ToString();
            // The difference uses raw values, not the formatted ones; 100 now and 130 next give
            // "(+30)" and show the up arrow.
            var str = "(+" + (value - prop.Value).ToString() + ")";
            data.propAddNum = str;
            data.isUp = value - prop.Value > 0;
            //检查合并属性
            if (!mSubByTheMain.ContainsKey(prop.Key))
            {
                // Plain attributes get their own row and the loop goes on.
                mPropDataList.Add(data);
                continue;
            }
            else
            {
                // A merged attribute shows the mapped code's name and its raw current value rather
                // than the formatted value.
                data.propName = (Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, mSubByTheMain[prop.Key]) as AttributeDisplayMeta)!.Display;
                data.propNow =  prop.Value.ToString();
                mPropDataList.Add(data);
                // After adding the merged row the loop stops, so attributes after it in the
                // dictionary get no row.
                break;
            }
        }

        mBasePropDataList.Clear();
        mBaseProp = mPropertyData.GetChallengerEquipAwakenAttrData();
        foreach (var prop in mBaseProp)
        {
            // The current row is looked up at the attribute's own level and the max row at the
            // grade's LvMax; the max row's value becomes the bar maximum.
            int curId = ChallengerEquipAttrDbDao.ConvertId(1, prop.Key, prop.Value);
            var curMeta = Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipAttrDbDB, curId) as ChallengerEquipAttrDbMeta;
            int maxId = ChallengerEquipAttrDbDao.ConvertId(1, prop.Key, cMeta.LvMax);
            var maxMeta = Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipAttrDbDB, maxId) as ChallengerEquipAttrDbMeta;
            // Attribute text is "code:value"; the code comes from the current row and the values
            // from both rows.
            var curProp = curMeta.Attribute.Split(":");
            var maxProp = maxMeta.Attribute.Split(":");
            int propCode = int.Parse(curProp[0]);
            int propNow = int.Parse(curProp[1]);
            int propNext = int.Parse(maxProp[1]);
            var data = new ChallengerEquipAwakePropData();
            var meta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, propCode) as AttributeDisplayMeta;
            data.propCode = propCode;
            data.propName = meta.Display;
            data.propNow = propNow;
            data.propNext = propNext;
            //检查合并属性
            if (!mSubByTheMain.ContainsKey(prop.Key))
            {
                mBasePropDataList.Add(data);
            }
            else
            {
                // This merged branch also ends the loop after adding its row.
                data.propCode = propCode;
                
                data.propName = (Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, mSubByTheMain[propCode]) as AttributeDisplayMeta)!.Display;
                
                data.propNow = propNow;
                
                mBasePropDataList.Add(data);
                break;
            }
        }
    }
    
    

    /// <summary>
    /// 加载选中装备数据
    /// </summary>
    private void InitProperData()
    {
        // Resets the review page first so a new selection never keeps the sheet of the previous
        // item; mPropertyData is null when the id has no item, and UpdateUI handles that.
        _ctShowReView.selectedIndex = 0;
        mPropertyData = Singleton<ChallengerEquipModel>.Instance.GetEquipDataByObjId(_selObjId);
    }

    /// <summary>
    /// The parameter is ignored; it only lets this method serve as an event listener.
    /// </summary>
    public void UpdateUI(object parm = null)
    {
        // With no item, only the no-equipment tip shows and nothing else is computed.
        if (mPropertyData == null)
        {
            mNoEquipTips.visible = true;
            mNoEquipTips.text = LanguageManager.Get("ChallengerEquipUI_6");
            _awaken.visible = false;
            return;
        }
        mNoEquipTips.visible = false;
        _awaken.visible = true;
        var equipBaseMeta = mPropertyData.GetEquipMeta();       
        mEquipPos = (int)equipBaseMeta.EquipPos;
        var jobId = (int)Singleton<HeroModel>.Instance.GetJob();
        var grade = mPropertyData.GetEquipMeta().Grade;
        int mCupAwakenStar = mPropertyData.GetChallengerAwakenStar();
        int id = ChallengerEquipAwakenDao.ConvertId(jobId, mCupAwakenStar == 0 ? 1 : mCupAwakenStar, mEquipPos);
        var cMeta = Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipGradeMeta(grade);
        var curMeta = Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipAwakenDB, id) as ChallengerEquipAwakenMeta;
        var next = Mathf.Clamp(mPropertyData.GetChallengerAwakenStar() + 1, 1, cMeta.MaxStar);
        int newId = ChallengerEquipAwakenDao.ConvertId(jobId, next, mEquipPos);
        var meta = Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipAwakenDB, newId) as ChallengerEquipAwakenMeta;
        
        // At max star the cost block, the upgrade button and the bottom tip are hidden; the
        // next-star row is clamped to MaxStar and still read for costs and text.
        var isMax = mCupAwakenStar >= cMeta.MaxStar;//精炼界限
        mMaxTips.visible = isMax;
        costvalue.visible = !isMax;
        mTipBottom.visible = !isMax;
        mEquipAwakenBtn.visible = !isMax;
        //更新左边显示
        var item = mNowequip as CommonEquipCom;
        mNowequipname.text = equipBaseMeta.Name;
        item.SetData(mPropertyData, ItemEquipTipSource.Preview);
        //更新右边
        costDatas.Clear();
        string[] costs = meta.ExpendMat.Split(",");
        for (int i = 0; i < costs.Length; i++)
        {
            if (!string.IsNullOrEmpty(costs[i]))
                costDatas.Add(costs[i]);
        }
        mGList.numItems = costDatas.Count;
        tipDatas.Clear();

        // Scans stars 1 to MaxStar and keeps each unlock star above the current star; with current
        // star 2 and unlocks at 3 and 5, the tips show 3 and 5.
        for (int i = 0; i < cMeta.MaxStar; i++)
        {
            var hMeta =
                Singleton<ChallengerEquipModel>.Instance.GetUnlockAttributeStar(ChallengerEquipAwakenDao.ConvertId(
                    jobId, i + 1, mEquipPos));
            if (hMeta > 0 && mPropertyData.GetChallengerAwakenStar() < hMeta)
            {
                tipDatas.Add(hMeta);
            }
        }

        mTipList.numItems = tipDatas.Count;
        // The tip list is resized to fit its rows, since the count changes per item.
        mTipList.ResizeToFit();
        mNeedMoney.text = meta.ExpendMoney.ToString();
        mNowlevel.text = mPropertyData.GetChallengerAwakenStar().ToString();
        if (isMax)
        {
            leveltipMax.selectedIndex = 1;
            mNextlevel.visible = false;
        }
        else
        {
            leveltipMax.selectedIndex = 0;
            mNextlevel.visible = true;
            mNextlevel.text = Mathf.Clamp(mPropertyData.GetChallengerAwakenStar() + 1, 1, cMeta.MaxStar).ToString();
        }

        // SetPropData must run before numItems is set, because setting numItems calls the
        // renderers over the rebuilt lists.
        SetPropData();
        mPropListTop.numItems = mPropDataList.Count;
        mPropListBottom.numItems = mBasePropDataList.Count;
        // The bottom list is sized for at most four visible rows.
        mPropListBottom.ResizeToFit(4);
        // The bottom tip shows the GetIllusion value of the next star's row.
        mTipBottom.text = LanguageManager.GetFormat("ChallengerEquipUI_7", meta.GetIllusion);
        
        mIllusionLevel.text = Singleton<ChallengerEquipModel>.Instance.GetIllusionLevel(grade).ToString();

        
        _grade.text =
            LanguageManager.GetFormat("ChallengerEquipUI_41",
                LanguageManager.Get($"Global_Numb_{grade}"));
        //额价值 当前等级
        var itemIllusionlevel = Singleton<ChallengerEquipModel>.Instance.GetIllusionLevel(grade);
        var itemIllusionId = ChallengerEquipIllusionDao.ConvertId(jobId, grade,
            itemIllusionlevel == 0 ? 1 : itemIllusionlevel);
        var itemIllusioMeta =
            Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipIllusionDB, itemIllusionId) as
                ChallengerEquipIllusionMeta;
        var nextIllusionLevelId = Mathf.Clamp(itemIllusionlevel + 1, 1, itemIllusioMeta.LvMax);
        var nextIllusionLevel = ChallengerEquipIllusionDao.ConvertId(jobId, grade, nextIllusionLevelId);
        var nextItemIllusioMeta = Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipIllusionDB, nextIllusionLevel) as
            ChallengerEquipIllusionMeta;
        // Shows the grade's current illusion value against what the next level needs.
        _gradeVal.text = Singleton<ToolManager>.Instance.GetCostStr(Singleton<ChallengerEquipModel>.Instance.GetIllusionValue(grade), nextItemIllusioMeta.GetIllusion);
        // The red point shows only when the value reaches the next level's requirement and the
        // level is still below LvMax.
        Singleton<RedManager>.Instance.SetBtnRedPointState(mIllusionBtn, Singleton<ChallengerEquipModel>.Instance.GetIllusionValue(grade) >= nextItemIllusioMeta.GetIllusion && Singleton<ChallengerEquipModel>.Instance.GetIllusionLevel(grade) < nextItemIllusioMeta.LvMax);
    }
    /// <summary>
    /// 点击左侧物品   传Obj
    /// </summary>
    /// <param name="param"></param>
    public void OnClickLeftEquip(object param)
    {
        _selObjId = (uint)param;
        InitProperData();
        UpdateUI(null);
    }
    /// <summary>
    /// These listeners pair with the removals in OnRemoveUIListener; bag changes refresh costs and
    /// owned counts.
    /// </summary>
    public override void OnAddUIListener()
    {
        AddListener(UIEventType.ClickChallengerEquipAwakenItem,OnClickLeftEquip);
        AddListener(UIEventType.ChallengerEquipIllusionUpgrade,UpdateUI);
        AddListener(UIEventType.OnBagChange,UpdateUI);
    }
    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.ClickChallengerEquipAwakenItem,OnClickLeftEquip);
        RemoveListener(UIEventType.ChallengerEquipIllusionUpgrade,UpdateUI);
        RemoveListener(UIEventType.OnBagChange,UpdateUI);
    }
}
