/*
 * Level tips panel that compares the reward tier already reached with the next one. Each show, and
 * each WARDROBEVIEW_REFRESHINEVALUE event, reloads the shine level from WardrobeModel and runs
 * UpdateUI. UpdateUI walks the reward table loaded in OnCreate, fills desStr1 for the reached tier
 * and desStr2 for the next, and sets the list counts so the renderers draw those strings. The
 * level-up button only sends a request; the panel redraws when the refresh event arrives.
 */
using FairyGUI;
using Game;
using System.Collections.Generic;

public class WardrobeLevelTipsView : UIPanelBase
{
    private MidWardrobeLevelTipsView _uiMid;
    private CommmonBgCom2 _bgview;
    private GComponent shineItem_1;
    private GComponent shineItem_2;


    int ShineValue;//光能值
    int ShineLevel;//当前阶数
    /// <summary>
    /// Text lines for item1 (reached tier) and item2 (next tier); both are rebuilt from scratch in
    /// each UpdateUI.
    /// </summary>
    List<string> desStr1 = new List<string>();
    List<string> desStr2 = new List<string>();
    List<IMeta> ShinerewardList = new List<IMeta>();//阶段光能表总数
    private Controller cIsHighestLevel;
    GButton btnTipsLevelUp;//进阶按钮
    private GList desList_1;
    private GList desList_2;

    public override void OnInitUIMid()
    {
        _uiMid = new MidWardrobeLevelTipsView(view);
    }

    public override void OnCreate(object obj = null)
    {
        //创建通用背景图
        _bgview = _uiMid.bgview as CommmonBgCom2;
        _bgview.Init(this, "");
        _bgview.InitBtnClose();

        //阶段
        cIsHighestLevel = _uiMid.cIsHighestLevel;
        shineItem_1 = _uiMid.item1;
        shineItem_2 = _uiMid.item2;
        btnTipsLevelUp = _uiMid.btnLevelUp;
        btnTipsLevelUp.onClick.Set(OnClickLevelUp);
        desList_1 = shineItem_1.GetChild("desList").asList;
        desList_1.itemRenderer = OnRenderDesList1;
        desList_2 = shineItem_2.GetChild("desList").asList;
        desList_2.itemRenderer = OnRenderDesList2;
        // Default level label for item1, kept when the first row is already above the current
        // level.
        shineItem_1.GetChild("level").asTextField.text = "0";
        // Loaded once per panel creation. UpdateUI takes the first row whose ShineRewardID exceeds
        // the level as the next tier, and the row before it as the reached one, so row order
        // decides which tiers appear.
        ShinerewardList = Singleton<DaoManager>.Instance.QueryAll(DBName.FashionShinerewardDB);
    }
    public override void OnShow(object obj = null)
    {
        OnRefreshTipsItem();
    }

    //显示条目的主要实现
    public void UpdateUI()
    {
        desStr1.Clear();
        desStr2.Clear();
        // item2 is grayed by default; only the max-level branch below ungrays it.
        shineItem_2.grayed = true;
        // Stays true only when no row's ShineRewardID exceeds ShineLevel, meaning every tier is
        // reached.
        bool isFound = true;
        //根据当前光能Level，找对应的阶梯
        for (int i = 0; i < ShinerewardList.Count; ++i)
        {
            FashionShinerewardMeta fashionShinereward = ShinerewardList[i] as FashionShinerewardMeta;
            // For example, with IDs 1, 2 and 3 and level 1, row index 1 (ID 2) becomes the next
            // tier and row 0 (ID 1) the reached one.
            if (fashionShinereward.ShineRewardID > ShineLevel)//说明是属于当前阶段了
            {
                shineItem_2.GetChild("level").asTextField.text = fashionShinereward.ShineRewardID.ToString();
                // AttrList holds comma-separated id:value pairs. For example, "3:100,5:20" gives
                // two lines, each naming the display row for the id and the value formatted by
                // GetPropValueById. int.Parse throws on a non-numeric part.
                string[] strs = fashionShinereward.AttrList.Split(',');//获取到属性id和属性值
                for (int j = 0; j < strs.Length; j++)
                {
                    int Id = int.Parse(strs[j].Split(":")[0]);
                    int attributeValue = int.Parse(strs[j].Split(":")[1]);
                    AttributeDisplayMeta attributeDisplay = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, Id) as AttributeDisplayMeta;
                    string ContentStr = string.Format(LanguageManager.Get("WardrobeView_18"), attributeDisplay.Display, Singleton<ToolManager>.Instance.GetPropValueById(attributeDisplay.Attribute, attributeValue));
                    desStr2.Add(ContentStr);
                }

                //获取到上一阶段的
                if (i - 1 >= 0 && ShinerewardList[i - 1] == null)
                {
                    cIsHighestLevel.selectedIndex = 1;
                }
                else
                {
                    cIsHighestLevel.selectedIndex = 0;
                    if (i - 1 >= 0 && ShinerewardList[i - 1] != null)
                    {
                        FashionShinerewardMeta lastReward = ShinerewardList[i - 1] as FashionShinerewardMeta;
                        shineItem_1.GetChild("level").asTextField.text = lastReward.ShineRewardID.ToString();
                        string[] strArr = lastReward.AttrList.Split(',');
                        for (int j = 0; j < strArr.Length; j++)
                        {
                            int Id = int.Parse(strArr[j].Split(":")[0]);
                            int attributeValue = int.Parse(strArr[j].Split(":")[1]);
                            AttributeDisplayMeta attributeDisplay = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, Id) as AttributeDisplayMeta;
                            string ContentStr = string.Format(LanguageManager.Get("WardrobeView_18"), attributeDisplay.Display, Singleton<ToolManager>.Instance.GetPropValueById(attributeDisplay.Attribute, attributeValue));
                            desStr1.Add(ContentStr);
                        }
                    }
                }
                isFound = false;
                break;
            }
        }

        // Setting numItems makes each list call its renderer for every index below these counts.
        desList_1.numItems = desStr1.Count;
        desList_2.numItems = desStr2.Count;

        // At max level, item2 shows the last row ungrayed and replaces its lines. desStr1 was
        // cleared above and not refilled, so item1's list ends empty.
        if (isFound == true)
        {
            cIsHighestLevel.selectedIndex = 1;
            FashionShinerewardMeta highestReward = ShinerewardList[ShinerewardList.Count - 1] as FashionShinerewardMeta;
            shineItem_2.GetChild("level").asTextField.text = highestReward.ShineRewardID.ToString();
            shineItem_2.grayed = false;
            desStr2.Clear();
            string[] strArr = highestReward.AttrList.Split(',');
            for (int j = 0; j < strArr.Length; j++)
            {
                int Id = int.Parse(strArr[j].Split(":")[0]);
                int attributeValue = int.Parse(strArr[j].Split(":")[1]);
                AttributeDisplayMeta attributeDisplay = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, Id) as AttributeDisplayMeta;
                string ContentStr = string.Format(LanguageManager.Get("WardrobeView_18"), attributeDisplay.Display, Singleton<ToolManager>.Instance.GetPropValueById(attributeDisplay.Attribute, attributeValue));
                desStr2.Add(ContentStr);
            }
            desList_2.numItems = desStr2.Count;
        }
    }

    #region 各种UI界面事件
    void OnClickLevelUp(EventContext context)
    {
        ItemModule.Instance.SendShineLevelUp();
    }

    void OnRenderDesList2(int index, GObject item)
    {
        // The backing image n12 shows on odd rows only (1, 3, ...), giving alternating stripes.
        item.asCom.GetChild("n12").asImage.visible = (index % 2 != 0) ? true : false;
        item.asCom.GetChild("desText").asTextField.text = desStr2[index];
    }


    void OnRenderDesList1(int index, GObject item)
    {
        item.asCom.GetChild("n12").asImage.visible = (index % 2 != 0) ? true : false;
        item.asCom.GetChild("desText").asTextField.text = desStr1[index];
    }
    #endregion

    //注册回调
    public override void OnAddUIListener()
    {
        AddListener(UIEventType.WARDROBEVIEW_REFRESHINEVALUE, OnRefreshTipsItem);
    }

    //移除监听
    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.WARDROBEVIEW_REFRESHINEVALUE, OnRefreshTipsItem);
    }

    void OnRefreshTipsItem(System.Object obj = null)
    {
        ShineLevel = WardrobeModel.Instance.GetShineLevel();
        ShineValue = WardrobeModel.Instance.GetShineValue();
        UpdateUI();
    }
}
