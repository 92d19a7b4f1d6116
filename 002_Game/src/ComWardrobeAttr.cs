/*
 * Shows the wardrobe shine progress and the detail of the selected fashion. RefreshShineValueText
 * caches the shine level and value from WardrobeModel, then redraws through UpdateLeftPage.
 * UpdateLeftPage reuses the cached _shineValue, so the cache must be filled first. For a selected
 * fashion that is not placed in the dress room, UpdateLeftPage previews the value plus that
 * fashion's Shine inside the current level's span. Update polls the remaining-time label every
 * half second while the component is visible.
 */
using System.Collections.Generic;
using FairyGUI;
using Game;
using Newtonsoft.Json;
using UnityEngine;

public class ComWardrobeAttr : GComponent
{
    public const string URL = UIPackage.URLPrefix + "Wardrobe/ComWardrobeAttr";

    public Controller cTime;
    public GButton btnOpenTips;
    public GProgressBar ShineValueBar;
    public GButton btnLevelUp;
    public GComponent comDes1;
    public GGroup groupDetail;
    public GRichTextField des1;
    public GRichTextField des2;
    public GRichTextField des3;
    public GTextField textShineValue;
    public GTextField itemName;
    public GTextField time;
    public GTextField iconBtnNum;
    /// <summary>
    /// Last fashion passed to UpdateLeftPage; RefreshShineValueText passes it back, so a shine
    /// refresh keeps the same detail shown.
    /// </summary>
    FashionData _nowSelectClose = null;

    int _shineValue;            //光能数值
    int _shineLevel;            //光能等级

    /// <summary>
    /// Accumulates frame time in Update and is reset to zero each time it reaches _smallInterval.
    /// </summary>
    float _smallTimer;          //每0.5秒刷新一次
    const float _smallInterval = 0.5f;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        cTime = GetController("cTime");
        btnOpenTips = GetChild("btnOpenTips").asButton;
        ShineValueBar = GetChild("ShineValueBar").asProgress;
        btnLevelUp = GetChild("btnLevelUp").asButton;
        comDes1 = GetChild("comDes1").asCom;
        groupDetail = GetChild("groupDetail").asGroup;
        des1 = comDes1.GetChild("des1") as GRichTextField;
        des2 = GetChild("des2").asRichTextField;
        des3 = GetChild("des3").asRichTextField;
        textShineValue = GetChild("textShineValue").asTextField;
        itemName = GetChild("itemName").asTextField;
        time = GetChild("time").asTextField;
        iconBtnNum = btnOpenTips.GetChild("num").asTextField;
        btnOpenTips.onClick.Set(OpenTips);
        // Both buttons open the same level tips panel.
        btnLevelUp.onClick.Set(OpenTips);
    }

    #region 逻辑
    public void OnAddUIListener()
    {
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.WARDROBEVIEW_REFRESHINEVALUE, RefreshShineValueText);
    }

    public void OnRemoveUIListener()
    {
        MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.WARDROBEVIEW_REFRESHINEVALUE, RefreshShineValueText);
    }

    public void RefreshShineValueText(object obj = null)
    {
        _shineLevel = WardrobeModel.Instance.GetShineLevel();
        _shineValue = WardrobeModel.Instance.GetShineValue();
        // Redraws the detail with the newly cached values first. The bar values set below are
        // written afterwards, so they replace the ones UpdateLeftPage set.
        UpdateLeftPage(_nowSelectClose);

        int ShineLevelValue = WardrobeModel.Instance.GetNextShineLevelShineValue();
        int shineValue = WardrobeModel.Instance.GetShineLevelShineValue();
        bool isMax = WardrobeModel.Instance.GetShineIsMax();
        iconBtnNum.text = _shineLevel.ToString();
        if (isMax)
        {
            // At max level the bar is drawn full with a 1 of 1 ratio.
            ShineValueBar.max = 1;
            ShineValueBar.value = 1;
        }
        else
        {
            // Progress is measured inside the current level. For example, a level start of 200, a
            // next level of 500 and a value of 350 give now 150 of total 300.
            int now = _shineValue - shineValue;
            int total = ShineLevelValue - shineValue;

            //满载状态保护
            if (now >= total)
                now = total;

            ShineValueBar.max = total;
            ShineValueBar.value = now;
        }
    }

    //更新左边衣服详情
    public void UpdateLeftPage(System.Object obj = null)
    {
        //下一阶的值
        int ShineLevelValue = WardrobeModel.Instance.GetNextShineLevelShineValue();
        bool isMax = WardrobeModel.Instance.GetShineIsMax();
        //本阶区间的值
        int shineValue = WardrobeModel.Instance.GetShineLevelShineValue();

        //本阶进度
        int BarTotal = ShineLevelValue - shineValue;
        // Uses the cached _shineValue, which only RefreshShineValueText sets; until that runs the
        // value is zero.
        int BarNow = _shineValue - shineValue;

        // A null or non-FashionData argument clears the selection and hides the detail group.
        _nowSelectClose = obj as FashionData;
        FashionData cdata = _nowSelectClose;
        if (cdata != null)
        {
            groupDetail.visible = true;
            if (DeveloperMode.isEnable)
            {
                // Developer mode appends the item id in parentheses after the name.
                itemName.text = string.Format("{0}({1})", cdata.itemMeta.Name, cdata.itemMeta.ItemIdx);
            }
            else
            {
                itemName.text = cdata.itemMeta.Name;
            }
            ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, cdata.itemMeta.ItemIdx) as ItemMeta;
            des1.text = cdata.fashionMeta.GetAttribute();

            des2.text = itemMeta.Description;
            des3.text = string.Format(LanguageManager.Get("WardrobeView_6"), cdata.fashionMeta.Shine.ToString());

            if (isMax)//满能满进度
            {
                List<IMeta> anta = Singleton<DaoManager>.Instance.QueryAll(DBName.FashionShinerewardDB);
                // Shinedemand of the last reward row. The label shows ShineLevelValue minus this
                // as both current and total: a next value of 1000 and a demand of 800 give
                // 200/200.
                int id = (anta[anta.Count - 1] as FashionShinerewardMeta).Shinedemand;
                RefreshShineAddValueBar(BarTotal, BarTotal);    //满能满进度
                textShineValue.text = string.Format(LanguageManager.Get("WardrobeView_16"), ShineLevelValue - id, ShineLevelValue - id);
            }
            else if (cdata.IsDressRoom())//放置房间的时装没有加成
            {
                RefreshShineAddValueBar(BarNow, BarTotal);    //没有加成增加能量，正常进度   
                // The label shows BarNow and BarTotal unclamped, while the bar itself is clamped
                // in RefreshShineAddValueBar.
                textShineValue.text = string.Format(LanguageManager.Get("WardrobeView_16"), BarNow, BarTotal);
            }
            else
            {
                // For example, BarNow 80, Shine 30 and total 100 give 110, which is clamped to a
                // full bar, while the label still shows 80, 30 and 100.
                RefreshShineAddValueBar(BarNow + cdata.fashionMeta.Shine, BarTotal);    //由于有当前选择的加成，因此能量条进度+增加大小
                textShineValue.text = string.Format(LanguageManager.Get("WardrobeView_17"), BarNow, cdata.fashionMeta.Shine, BarTotal);
            }
        }
        else
        {
            groupDetail.visible = false;
            if (isMax)
            {
                //本阶的光能值=去掉最后一个阶段值的最高阶段
                List<IMeta> anta = Singleton<DaoManager>.Instance.QueryAll(DBName.FashionShinerewardDB);
                int id = (anta[anta.Count - 1] as FashionShinerewardMeta).Shinedemand;
                RefreshShineAddValueBar(BarTotal, BarTotal);    //满能满进度
                textShineValue.text = string.Format(LanguageManager.Get("WardrobeView_16"), ShineLevelValue - id, ShineLevelValue - id);
            }
            else
            {
                RefreshShineAddValueBar(BarNow, BarTotal);    //没有加成增加能量，正常进度   
                textShineValue.text = string.Format(LanguageManager.Get("WardrobeView_16"), BarNow, BarTotal);
            }
        }
        // Refreshes the time label now instead of waiting for the next half-second tick.
        UpdateTime();
    }

    public void UpdateTime()
    {
        //展示剩余时间
        if (_nowSelectClose != null && _nowSelectClose.IsDressRoom())
        {
            // Index 1 shows the time label; only a selected fashion placed in the dress room has a
            // remaining time.
            cTime.selectedIndex = 1;
            time.text = string.Format(LanguageManager.Get("Title_RemainTime"), _nowSelectClose.GetRemainTimeStr());
        }
        else
        {
            cTime.selectedIndex = 0;
        }
    }

    //更新时间等不需要频繁调用的内容
    public void Update()
    {
        // Skipping while hidden means the timer neither advances nor refreshes the label.
        if (!visible)
            return;

        _smallTimer += Time.deltaTime;
        if (_smallTimer >= _smallInterval)
        {
            _smallTimer = 0;
            UpdateTime();
        }
    }

    void RefreshShineAddValueBar(int addValue, int totalValue)
    {
        // Keeps the value within 0..totalValue, so a negative progress or a preview past the level
        // end shows at most a full bar.
        addValue = System.Math.Clamp(addValue, 0, totalValue);
        ShineValueBar.value = addValue;
        ShineValueBar.max = totalValue;
    }
    #endregion



    #region 各种UI界面事件
    void OpenTips(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.WardrobeLevelTipsView);
    }
    #endregion



}
