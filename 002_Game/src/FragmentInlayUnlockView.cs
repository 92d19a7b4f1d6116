/*
 * Shows a confirmation popup for unlocking one fragment inlay hole. OnShow checks the passed
 * GameData and stores the hole meta and equip position, then InitView fills in the required level,
 * the cost list and the rate. OK checks every cost item against the player's inventory before
 * sending the unlock request. The success and failure events come back through listeners: success
 * closes the popup, and failure redraws the cost list.
 */
using System.Collections.Generic;
using FairyGUI;
using LGame;
using Game;

public class FragmentInlayUnlockView : UIPanelBase
{
    #region 属性数据处理
    /// <summary>
    /// Generated bindings for the popup's widgets; they are created in OnInitUIMid, so they exist
    /// before any listener or renderer uses them.
    /// </summary>
    private MidFragmentInlayUnlockView _uiMid;
    private FragmentHoleMeta           _curFragmentHoleMeta;
    private EnumEquipPos               _equipType;
    /// <summary>
    /// Cost items parsed from the hole meta's Cost string in InitView; OnListItemRenderer, the OK
    /// check and the failure handler all read this list.
    /// </summary>
    private List<ItemInfo>             _curCurCostItemList;

    #endregion

    #region 系统函数

    public override void OnInitUIMid()
    {
        _uiMid = new MidFragmentInlayUnlockView(view);


        // The renderer must be assigned before InitView sets numItems, because setting numItems is
        // what calls it for each row.
        _uiMid.listItem.itemRenderer = OnListItemRenderer;

        InitMaskLayer();
        InitMaskOnClickClose();
    }

    public override void OnAddUIListener()
    {
        _uiMid.btnCancel.onClick.Set(OnClickBtnCancal);
        _uiMid.btnOk.onClick.Set(OnClickBtnOk);
        AddListener(UIEventType.OnFragmentInlayUnlockHoleSucess, OnFragmentInlayUnlockHoleSucess);
        AddListener(UIEventType.OnFragmentInlayUnlockHoleFailure, OnFragmentInlayUnlockHoleFailure);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnFragmentInlayUnlockHoleSucess, OnFragmentInlayUnlockHoleSucess);
        RemoveListener(UIEventType.OnFragmentInlayUnlockHoleFailure, OnFragmentInlayUnlockHoleFailure);
    }

    public override void OnShow(object obj = null)
    {
        // Any missing or mistyped argument hides the popup at once, so the later code can count on
        // _equipType and _curFragmentHoleMeta being set.
        if (obj == null)
        {
            this.Hide();
            return;
        }

        GameData data = (GameData)obj;
        if (data["fragmentHoleMeta"] == null ||
            !(data["fragmentHoleMeta"] is FragmentHoleMeta))
        {
            this.Hide();
            return;
        }

        if (data["equipType"] == null ||
            !(data["equipType"] is EnumEquipPos))
        {
            this.Hide();
            return;
        }

        // The equip position is unboxed with a direct cast; the type check above keeps that cast
        // from throwing.
        _equipType           = (EnumEquipPos)data["equipType"];
        _curFragmentHoleMeta = data["fragmentHoleMeta"] as FragmentHoleMeta;
        InitView();
    }

    public override void OnEnable()
    {
    }

    public override void OnHide()
    {
    }

    public override void OnDisable()
    {
    }
    #endregion

    private void OnFragmentInlayUnlockHoleSucess(object obj)
    {
        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("FragmentInlayText_9"));
        Hide();
    }

    private void OnFragmentInlayUnlockHoleFailure(object obj)
    {
        // Setting numItems again re-runs the renderer, so the have/need counts show inventory
        // after the failed attempt.
        _uiMid.listItem.numItems = _curCurCostItemList.Count;
        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("FragmentInlayText_10"));
    }

    #region 事件

    private void OnClickBtnOk(EventContext context)
    {
        bool bCanAfford = true;
        // Stops at the first item the player lacks; a single short item blocks the request, and
        // the request is never sent partly paid.
        for (int i = 0; i < _curCurCostItemList.Count; i++)
        {
            int itemId  = _curCurCostItemList[i].itemId;
            int itemNum = _curCurCostItemList[i].itemCount;
            if (!Singleton<ItemModel>.Instance.CheckItemCount(itemId, itemNum))
            {
                bCanAfford = false;
                break;
            }
        }

        if (!bCanAfford)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("FragmentInlayErrCode_8"));
            return;
        }

        int hole = _curFragmentHoleMeta.Hole;
        // The equip position is sent as its integer enum value, together with the hole index and
        // hole type from the meta.
        Singleton<FragmentInlayModule>.Instance.SendUnlockHole((int) _equipType, hole, _curFragmentHoleMeta.Type);
    }

    private void OnClickBtnCancal(EventContext context)
    {
        Hide();
    }

    private void InitView()
    {
        int needLv = _curFragmentHoleMeta.GetRefining;
        _uiMid.textContent_1.text = LanguageManager.GetFormat("FragmentInlayText_1", needLv);

        _curCurCostItemList = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(_curFragmentHoleMeta.Cost);
        _uiMid.listItem.numItems = _curCurCostItemList.Count;

        int probability = _curFragmentHoleMeta.Rate;
        // Integer division drops the remainder, so a Rate of 2550 shows as 25 and a Rate under 100
        // shows as 0.
        _uiMid.textContent_2.text = LanguageManager.GetFormat("FragmentInlayText_2", probability / 100);
    }

    private void OnListItemRenderer(int index, GObject item)
    {
        var com = item as CommonItemCom;
        ItemInfo itemInfo = _curCurCostItemList[index];
        int needCount = itemInfo.itemCount;
        // The owned count is read again on every render, so a redraw picks up inventory changes.
        int haveCount = (int) Singleton<ItemModel>.Instance.GetItemCount(itemInfo.itemId);
        string costStr = Singleton<ToolManager>.Instance.GetCostStr(haveCount, needCount);

        // Shows the item icon with the have/need text in place of a plain count; clicking the cell
        // opens the item tip.
        com.SetData(itemInfo.itemId, -1, false);
        com.SetCountText(costStr);
        com.AddClickShowTip();
    }

    #endregion
}
