using System.Collections.Generic;

/// <summary>
/// 天秤预览奖池
/// </summary>
public class LibraActRewardView : UIPanelBase
{
    private MidLibraActRewardView _uiMid;
    private List<SortItemInfo> rewardPoolList = new List<SortItemInfo>();//奖励预览列表
    /// <summary>
    /// 初始化布局
    /// </summary>
    public override void OnInitUIMid()
    {
        _uiMid = new MidLibraActRewardView(view);
    }
    /// <summary>
    /// 创建
    /// </summary>
    /// <param name="obj"></param>
    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitMaskOnClickClose();
        view.Center();//FairyGu里的居中方法
        _uiMid.listReward.itemRenderer = OnlistItemsRender; //设置物品渲染
    }
    /// <summary>
    /// 显示界面
    /// </summary>
    /// <param name="obj"></param>
    public override void OnShow(object obj = null)
    {
        // The list is fetched again on every open, so the preview follows the model's current
        // pool.
        rewardPoolList = Singleton<LibraActModel>.Instance.GetSortItemList(); //排序物品
        _uiMid.listReward.numItems = rewardPoolList.Count; //设置物品数量
    }
    /// <summary>
    /// 物品渲染
    /// </summary>
    /// <param name="index"></param>
    /// <param name="obj"></param>
    void OnlistItemsRender(int index, FairyGUI.GObject obj)
    {
        var comItem = obj.asCom as CommonItemCom;//转成CommonItemCom
        var itemInfo = rewardPoolList[index];//获取单个物品信息
        comItem.SetData(itemInfo, true);//设置物品信息
        comItem.AddClickShowTip(); //显示tips  需使用CommonItemCom渲染列表

        // Items whose LibraItemDB row has IsGrand other than 1 replace their count text with "保底".
        var libraItemId = LibraItemDao.ConvertId(Singleton<LibraActModel>.Instance.PoolId, itemInfo.PrizeId);//生成奖池物品ID
        var libraMeta = Singleton<DaoManager>.Instance.Query(DBName.LibraItemDB, libraItemId) as LibraItemMeta;

        if (libraMeta.IsGrand != 1)
        {
            comItem.SetCountText(LanguageManager.Get("LibraAct_05"));//"保底"
        }
    }
}
