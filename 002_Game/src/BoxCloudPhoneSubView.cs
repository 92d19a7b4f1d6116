/*
 * Shows the cloud phone codes for the two grades in gradeVal as two list rows, either with a
 * copyable key or in the empty state. On show, it requests a code for each grade that has none
 * cached, but only if the hero's total recharge reaches that grade. When the server updates the
 * code info property, the cached info is reloaded and the list is redrawn.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

public class BoxCloudPhoneSubView : UISubViewBase
{
    private MidBoxCloudPhoneSubView _uiMid;
    private Dictionary<int, string> info;
    /// <summary>
    /// Maps row number (index + 1) to its grade amount. The same amount is the key into the code
    /// info and the threshold checked in SendCheck.
    /// </summary>
    private Dictionary<int, int> gradeVal = new Dictionary<int, int>()
    {
        {1,68},
        {2,128},
    };

    public override void OnInitUIMid()
    {
        _uiMid = new MidBoxCloudPhoneSubView(view);
    }
    
    /// <summary>
    /// 创建完成初始化界面的内容
    /// </summary>
    public override void OnCreate(object obj = null)
    {
        _uiMid.infos.itemRenderer = OnInfoRenderer;
    }

    public override void OnShow(object obj = null)
    {
        info = Singleton<HeroModel>.Instance.GetCloudCDKInfo();
        // Grades already present in info are not requested again.
        if (!info.ContainsKey(gradeVal[1]))
        {
            SendCheck(1);
        }
        
        if (!info.ContainsKey(gradeVal[2]))
        {
            SendCheck(2);
        }
        UpdataUI();
        
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
    }

    public void UpdataUI()
    {
        // Always two rows, one for each gradeVal entry; setting numItems re-runs OnInfoRenderer
        // for each.
        _uiMid.infos.numItems = 2;
    }
    
    private void OnInfoRenderer(int index, GObject item)
    {
        // Row 0 maps to grade 68 and row 1 maps to grade 128.
        int gradeIdx = index + 1;
        int grade = gradeVal[gradeIdx];
        GComponent comp = item as GComponent;
        GTextField title = comp.GetChild("title").asTextField;
        GTextField unit = comp.GetChild("unit").asTextField;
        GTextField key = comp.GetChild("key").asTextField;
        GButton copy = comp.GetChild("copy").asButton;
        Controller controller = comp.GetController("cNone");
        copy.onClick.Add(OnClickCopy);

        title.text = grade.ToString();
        unit.text = GlobalVar.MONEY_SYMBOL;
        // cNone page 0 shows the key and copy button. Page 1 is the empty state, and it clears
        // copy.data so a stale key cannot be copied.
        if (info.ContainsKey(grade))
        {
            controller.selectedIndex = 0;
            key.text = info[grade].ToString();
            copy.data = key.text;
            copy.visible = true;
        }
        else
        {
            controller.selectedIndex = 1;
            copy.data = "";
            copy.visible = false;
        }
    }

    private void OnClickCopy(EventContext context)
    {
        // The key string travels on the button's data, set by the renderer. Empty or non-string
        // data copies nothing.
        string cdkStr = (context.sender as GButton).data as string;
        if (!string.IsNullOrEmpty(cdkStr))
        {
            GUIUtility.systemCopyBuffer = cdkStr;
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Global_Copy"));
        }
    }

    private void SendCheck(int gradeIdx)
    {
        // With a recharge total of 100, grade 68 is requested and grade 128 is skipped.
        int cnt = (int) Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_RechargeTotalRMB);
        int grade = gradeVal[gradeIdx];
        if (grade <= cnt)
        {
            Singleton<CharModule>.Instance.SendCloudMobileCode(grade);
        }
    }
    
    public override void OnAddUIListener()
    {
        Singleton<PropertyObserverManager>.Instance.AddMineListener(1435,OnCDKInfo);
    }
        

    public override void OnRemoveUIListener()
    {
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(1435,OnCDKInfo);
    }
    
    /// <summary>
    /// The property argument is not read; the whole code dictionary is fetched again from the hero
    /// model.
    /// </summary>
    private void OnCDKInfo(PropertyData.Property property)
    {
        info = Singleton<HeroModel>.Instance.GetCloudCDKInfo();
        UpdataUI();
    }
}
