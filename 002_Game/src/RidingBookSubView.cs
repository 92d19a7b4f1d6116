/*
 * Shows the riding book: its level, its experience toward the next level, a comparison of book
 * attributes between the current and next level, and a list of every riding meta. Each list row
 * has a quality background, first attribute, star count, and training and get buttons. OnShow
 * loads the metas from RidingModel and InitView fills all four parts, while upgrade-success events
 * refresh the parts they affect. The upgrade button sends a request only after the max-level and
 * experience checks pass, and list rows are rendered on demand through the two itemRenderer
 * callbacks set in OnCreate.
 */
using FairyGUI;
using System;
using System.Collections.Generic;
using UnityEngine;
using static Constant;

public class RidingBookSubView : UISubViewBase
{
    private MidRidingBookSubView _uiMid;

    List<IMeta> _allRidingMeta = new List<IMeta>();

    /// <summary>
    /// Maps a riding quality from 1 to 6 to its row background; indexing with any other quality
    /// throws KeyNotFoundException in ListItemsRenderer.
    /// </summary>
    Dictionary<int, string> _dicItemBgForQuality = new Dictionary<int, string>();
    /// <summary>
    /// Format string whose {0} is filled with the meta's RidingBookname to form the icon path.
    /// </summary>
    string _bookIconPath = "UI/Riding/{0}.png";
    /// <summary>
    /// Merged current and next attribute values, rebuilt by UpdateRidingBookAttrInfo and read row
    /// by row by ListAttrRenderdr.
    /// </summary>
    List<RidingAttrChange> _bookAttrChangeList;


    public override void OnInitUIMid()
    {
        _uiMid = new MidRidingBookSubView(view);
    }

    public override void OnCreate(object obj = null)
    {
        _dicItemBgForQuality.Add(1, "ui://Riding/pzkd_p4");
        _dicItemBgForQuality.Add(2, "ui://Riding/pzkd_p3");
        _dicItemBgForQuality.Add(3, "ui://Riding/pzkd_p2");
        _dicItemBgForQuality.Add(4, "ui://Riding/pzkd_p5");
        _dicItemBgForQuality.Add(5, "ui://Riding/pzkd_p6");
        _dicItemBgForQuality.Add(6, "ui://Riding/pzkd_p7");


        // Renderers are set here, before any numItems assignment in OnShow, since setting numItems
        // is what invokes them.
        _uiMid.listItems.itemRenderer = ListItemsRenderer;
        _uiMid.listAttr.itemRenderer = ListAttrRenderdr;

        _uiMid.btnUpLevel.onClick.Set(OnBtnClickUpLevel);
        
    }

    public override void OnEnable()
    {
    }

    public override void OnShow(int pageType, object obj)
    {
        // The controller starts at page 0, and InitView moves it to page 1 once everything is
        // filled.
        _uiMid.ctrlType.selectedIndex = 0;
        _allRidingMeta = Singleton<RidingModel>.Instance.GetAllRidingMetas();
        InitView();
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.OnRidingBookUpgradeAckSuccess, OnRidingBookUpgradeAckSucess);
        AddListener(UIEventType.OnRidingUpgradeAckSuccess, OnRidingUpgradeAckSuccess);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnRidingBookUpgradeAckSuccess, OnRidingBookUpgradeAckSucess);
        RemoveListener(UIEventType.OnRidingUpgradeAckSuccess, OnRidingUpgradeAckSuccess);
    }

    public override void OnHide()
    {

    }

    public override void OnDisable()
    {

    }

    private void OnRidingBookUpgradeAckSucess(object obj)
    {
        UpdateBookLevelInfo();
        UpdateRidingBookAttrInfo();
        UpdateBtnState();
    }

    /// <summary>
    /// A riding upgrade can change star counts and red points in the list, so unlike the book
    /// upgrade handler this one also re-renders the riding list.
    /// </summary>
    private void OnRidingUpgradeAckSuccess(object obj)
    {
        UpdateBookLevelInfo();
        UpdateBtnState();
        UpdateRidingBookAttrInfo();
        UpdateRidingList();
    }

    private void OnBtnClickUpLevel(EventContext context)
    {
        int curLevel = Singleton<RidingModel>.Instance.GetBookLevel();
        int curExp = Singleton<RidingModel>.Instance.GetBookCurExp();
        int maxExp = Singleton<RidingModel>.Instance.GetBookCurLevelMaxExp();
        // The max-level check runs first, so at max level the max-level tip shows even when
        // experience is also short; the request is sent only when neither check stops it.
        if (Singleton<RidingModel>.Instance.IsBookMaxLevel())
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("RidingText_12"));//提示等阶已经满级
            return;
        }
        if (curExp < maxExp)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("RidingText_13"));//提示经验不足
            return;
        }
        Singleton<RidingModule>.Instance.SendRidingBookUpgrade();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void InitView()
    {
        UpdateBookLevelInfo();
        UpdateRidingList();
        UpdateRidingBookAttrInfo();
        UpdateBtnState();

        _uiMid.ctrlType.selectedIndex = 1;
    }

    /// <summary>
    /// Same refresh as InitView, without touching ctrlType.
    /// </summary>
    public void UpdateView()
    {
        UpdateBookLevelInfo();
        UpdateRidingList();
        UpdateRidingBookAttrInfo();
        UpdateBtnState();
    }

    public void UpdateBookLevelInfo()
    {
        bool isMaxLevel = Singleton<RidingModel>.Instance.IsBookMaxLevel();
        int curLevel = Singleton<RidingModel>.Instance.GetBookLevel();
        int curExp = Singleton<RidingModel>.Instance.GetBookCurExp();
        int maxExp = Singleton<RidingModel>.Instance.GetBookCurLevelMaxExp();
        // Controller page 1 shows only the capped level; page 0 shows the current and next level,
        // e.g. 4 and 5.
        if (isMaxLevel)
        {
            _uiMid.textMaxLevel.text = curLevel.ToString();
            _uiMid.ctrlLevelType.selectedIndex = 1;
        }
        else
        {
            int nextLevel = curLevel + 1;
            _uiMid.textCurLevel.text = curLevel.ToString();
            _uiMid.textNextLevel.text = nextLevel.ToString();
            _uiMid.ctrlLevelType.selectedIndex = 0;


        }

        _uiMid.textLevel.text = curLevel.ToString();

        _uiMid.progressBarExp.max = maxExp;
        // Experience is clamped to the level maximum: with curExp 150 and maxExp 100, the bar sits
        // at 100 and the text reads 100/100.
        _uiMid.progressBarExp.value = Mathf.Min(maxExp, curExp);
        _uiMid.textProBarExp.text = $"{Mathf.Min(maxExp, curExp)}/{maxExp}";
    }

    public void UpdateRidingList()
    {
        _uiMid.listItems.numItems = _allRidingMeta.Count;
    }

    private void ListItemsRenderer(int index, GObject item)
    {
        GLoader loaderBg = item.asCom.GetChild("loaderBg") as GLoader;
        GLoader loaderIcon = item.asCom.GetChild("loaderIcon") as GLoader;
        GTextField textAttrSpeed = item.asCom.GetChild("textAttrSpeed") as GTextField;
        GComponent comStras = item.asCom.GetChild("comStras") as GComponent;
        GButton btnTraining = item.asCom.GetChild("btnTraining") as GButton;
        GButton btnGet = item.asCom.GetChild("btnGet") as GButton;

        // ridingData is null when the player does not own this riding; the icon is then grayed and
        // the star lookup uses level 0.
        RidingMeta meta = _allRidingMeta[index] as RidingMeta;
        COneRiding ridingData = Singleton<RidingModel>.Instance.GetCOneRiding(meta.RidingIdx);
        
        loaderBg.url = _dicItemBgForQuality[meta.Quality];
        loaderIcon.url = string.Format(_bookIconPath, meta.RidingBookname);
        // RidingAttrList is read as comma-separated id:value pairs, and only the first pair is
        // shown: "3:120,5:40" gives attrId 3 and value 120, which GetPropValueById then formats.
        string firstAttr = meta.RidingAttrList.Split(",")[0];

        int attrId = Convert.ToInt32(firstAttr.Split(":")[0]);
        int attrNum = Convert.ToInt32(firstAttr.Split(":")[1]);
        string attrName = LanguageManager.Get("RidingText_7");
        string attrValue = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)attrId,attrNum);
        textAttrSpeed.text = $"{attrName}:+{attrValue}";

        int curStar = 0;
        loaderIcon.grayed = ridingData == null;

        if (ridingData != null)
        {
            curStar = ridingData.OnRiding.Level;
        }

        int starNum = Singleton<RidingModel>.Instance.GetUpgradeMetaStar(meta.RidingIdx, curStar);
        RefreshComStars(comStras, starNum);

        // Set replaces the handler from the row's previous use, so the captured meta always
        // matches the row being rendered.
        btnTraining.onClick.Set(() =>
        {
            MonoSingleton<UIMgr>.Instance.ShowPanel(
                UIDefine.RidingTrainingView, 0, false, meta.RidingIdx);
        });
        btnGet.onClick.Set(() =>
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("RidingText_18");
        });
        
        bool state = Singleton<RidingModel>.Instance.CheckRidingCanUpLevel(ridingData);

        //更换坐骑红点判定
        Singleton<RedManager>.Instance.SetBtnRedPointState(btnTraining,state,20);
    }

    private void RefreshComStars(GComponent com,int star)
    {
        GList listStars = com.GetChild("listStars") as GList;
        GGroup groupStar = com.GetChild("groupStar") as GGroup;
        GTextField textStarNum = com.GetChild("textStarNum") as GTextField;

        // Star display has three cases: zero or less hides both parts; more than five shows the
        // group with a number, e.g. 7; one to five shows that many list items.
        if (star <= 0)
        {
            listStars.visible = false;
            groupStar.visible = false;
            return;
        }
        if (star > 5)
        {
            
            listStars.visible = false;
            groupStar.visible = true;
            textStarNum.text = star.ToString();
            return;
        }

        listStars.visible = true;
        groupStar.visible = false;
        listStars.numItems = star;
    }

    public void UpdateRidingBookAttrInfo()
    {
        
        // Merges the attribute lists of the current and next book level by attribute id into
        // _bookAttrChangeList. For example, current ["1:10","2:5"] and next ["1:15","3:8"] give id
        // 1 going 10→15, id 2 going 5→0 and id 3 going 0→8.
        int level = Singleton<RidingModel>.Instance.GetBookLevel();
        //增加骑乘属性
        List<string> curLevelStr = Singleton<RidingModel>.Instance.GetBookAttrList(level);
        List<string> nextLevelStr = Singleton<RidingModel>.Instance.GetBookAttrList(level + 1);
        Dictionary<int, RidingAttrChange> dicBookAttrChange = new Dictionary<int, RidingAttrChange>();
        for (int i = 0; i < curLevelStr.Count; i++)
        {
            string curAttr = curLevelStr[i];
            int attrId = Convert.ToInt32(curAttr.Split(":")[0]);
            int curValue = Convert.ToInt32(curAttr.Split(":")[1]);
            int nextValue = 0;

            // Scans the whole next-level list; if an id appears there more than once, the last
            // match sets nextValue.
            for (int j = 0; j < nextLevelStr.Count; j++)
            {
                string next = nextLevelStr[j];
                int nextAttrId = Convert.ToInt32(next.Split(":")[0]);
                if (attrId == nextAttrId)
                {
                    nextValue = Convert.ToInt32(next.Split(":")[1]);
                }
            }

            // Entries that repeat an id in the current list are summed into one change, adding
            // both their current and next values. Writing the value back keeps the entry updated
            // even if RidingAttrChange is a value type.
            if (dicBookAttrChange.TryGetValue(attrId, out var attrChange))
            {
                attrChange.CurValue += curValue;
                attrChange.NextValue += nextValue;
                dicBookAttrChange[attrId] = attrChange;
            }
            else
            {
                RidingAttrChange ridingAttrChange = new RidingAttrChange()
                {
                    AttrID = attrId,
                    CurValue = curValue,
                    NextValue = nextValue,
                };
                dicBookAttrChange.Add(attrId, ridingAttrChange);
            }
        }

        // Adds attributes that exist only at the next level, with a current value of 0; ids
        // already merged are left as they are.
        for (int i = 0; i < nextLevelStr.Count; i++)
        {
            string nextAttr = nextLevelStr[i];
            int attrId = Convert.ToInt32(nextAttr.Split(":")[0]);
            int nextValue = Convert.ToInt32(nextAttr.Split(":")[1]);
            int curValue = 0;
            if (dicBookAttrChange.TryGetValue(attrId, out var attrChange))
            {

            }
            else
            {
                RidingAttrChange ridingAttrChange = new RidingAttrChange()
                {
                    AttrID = attrId,
                    CurValue = curValue,
                    NextValue = nextValue,
                };
                dicBookAttrChange.Add(attrId, ridingAttrChange);
            }
        }

        _bookAttrChangeList = new List<RidingAttrChange>();

        foreach(var pair in dicBookAttrChange)
        {
            _bookAttrChangeList.Add(pair.Value);
        }

        _uiMid.listAttr.numItems = _bookAttrChangeList.Count;
    }

    private void ListAttrRenderdr(int index,GObject item)
    {
        Controller ctrlType = item.asCom.GetController("ctrlType");
        GTextField textName = item.asCom.GetChild("textName") as GTextField;
        GTextField textCurValue = item.asCom.GetChild("textCurValue") as GTextField;
        GTextField textNextValue = item.asCom.GetChild("textNextValue") as GTextField;
        GTextField textMaxValue = item.asCom.GetChild("textMaxValue") as GTextField;

        RidingAttrChange attrChange = _bookAttrChangeList[index];
        int attrID = attrChange.AttrID;
        int curValue = attrChange.CurValue;
        int nextValue = attrChange.NextValue;

        textName.text = Singleton<ToolManager>.Instance.GetPropNameById(attrID);

        // A next value of 0, or no change, selects page 1, which shows only the current value; id
        // 2 in the earlier example (5→0) lands here and shows 5.
        if (nextValue == 0 || curValue == nextValue)
        {
            ctrlType.selectedIndex = 1;
            string maxValueStr = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)attrID, curValue);
            textMaxValue.text = maxValueStr;
        }
        else
        {
            ctrlType.selectedIndex = 0;

            string curValueStr = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)attrID, curValue);
            string nextValueStr = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)attrID, nextValue);

            // An increase shows the next value together with the gain through the RidingText_9
            // format, e.g. 10→15 passes the formatted 15 and 5; a decrease shows the two values
            // alone.
            if(nextValue > curValue)
            {
                string changeValue = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)attrID, nextValue - curValue);
                textCurValue.text = curValueStr;
                textNextValue.text = LanguageManager.GetFormat("RidingText_9", nextValueStr, changeValue);
            }
            else
            {
                textCurValue.text = curValueStr;
                textNextValue.text = nextValueStr;
            }
        }
    }

    private void UpdateBtnState()
    {
        // The button is enabled only when the model reports that the book can level up;
        // OnBtnClickUpLevel still runs its own checks.
        bool state = Singleton<RidingModel>.Instance.CheckBookLevelCanUp();
        _uiMid.btnUpLevel.enabled = state;
    }
}
