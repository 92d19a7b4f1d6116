/*
 * Shows a popup list of rewards handed over by TaoTaoLeView. OnShow unpacks a (GLoader, reward
 * list) tuple, keeps the list and sets numItems, which renders each row through OnlistItemsRender;
 * a null argument hides the panel at once. The view stays invisible for one frame, then appears,
 * placed by UIHelper relative to the finger position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using NetCmd;
using static TaoTaoLeView;

/// <summary>
/// 功能描述：罐子内奖励展示
/// </summary>
public class TaoTaoLeBoxRewardsView : UIPanelBase
{
	private List<DataForRewardPool> rewardPoolList = new List<DataForRewardPool>();


    private MidTaoTaoLeBoxRewardsView _uiMid;
    public override void OnInitUIMid()
    {
        _uiMid = new(view);
    }
    
    
    public override void OnCreate(object obj = null)
    {
        InitAlphaMaskLayer();
        InitMaskOnClickClose();
        
        _uiMid.listItems.itemRenderer = OnlistItemsRender;
    }
    public override void OnShow(object obj = null)
    {
        if (obj == null)
        {
            Hide();
            return;
        }
        (GObject button, List<DataForRewardPool> dataList) = ((GLoader, List<DataForRewardPool>))obj;
        rewardPoolList = dataList;
        
        _uiMid.listItems.numItems = rewardPoolList.Count;

        view.visible = false;

        Singleton<TimeManager>.Instance.DelayDoByFrame(1,()=>
        {
            view.visible = true;
            Singleton<UIHelper>.Instance.SetUItoFingerPos(view, UIHelper.PopupPosTyp.UpDown);
        });
    }
    private void OnlistItemsRender(int index, GObject obj)
    {
        obj.data = index;
        GButton item = obj as GButton;
        int i = index;
        GLoader bg = item.GetChild("bg") as GLoader;
        CommonItemCom com = item.GetChild("ComItem").asCom as CommonItemCom;
        Controller ctShowBset = item.GetController("ctShowBset");
        
        DataForRewardPool data = rewardPoolList[i];
        // Unlike the main view's reward lists, every row here keeps controller page 0, whether or
        // not the entry is rare.
        ctShowBset.selectedIndex = 0;
        int itemId = data.itemId;
        ItemMeta itemMeta = (Singleton<DaoManager>.Instance.GetDao(DBName.ItemDB) as ItemDao).Query(itemId) as ItemMeta;
        com.SetData(itemMeta.ItemIdx, data.count, false, true);
        //点击
        item.onClick.Set(()=>
        {
            // Set replaces any earlier click handler, so a reused row opens the tip for the item
            // it renders now.
            Singleton<ToolManager>.Instance.ShowItemTip(itemId);
        });
    }
}
