/*
 * Shows a popup that lists the ways to get blessing value, with one row per BlessGetWayMeta read
 * from the database when the panel is created. OnCreate loads the metas and hooks up the row
 * renderer. OnShow sets the list size, which makes the renderer draw each row, and writes the
 * current value against the limit. Each row stores its index so the click handler can find its
 * meta again. Clicking a row either closes the panel or jumps to another interface first,
 * depending on the row's type.
 */
using System.Collections.Generic;
using FairyGUI;
using LitJson;

public class BlessTargetView : UIPanelBase
{
    private MidBlessTargetView _uiMid;

    public override void OnInitUIMid()
    {
        _uiMid = new MidBlessTargetView(view);
    }

    private List<BlessGetWayMeta> blessGetWayMetas;
    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        
        // The renderer has to be assigned before OnShow sets numItems, because setting numItems is
        // what calls it.
        _uiMid.itemList.itemRenderer = OnItemListRenderer;
        
        var dao = Singleton<DaoManager>.Instance.GetDao(DBName.BlessGetWayDB) as BlessGetWayDao;
        // The metas are loaded once, at creation, and OnShow relies on them. Rows match this
        // list's order.
        blessGetWayMetas = dao.GetAllMetas();
        
        icon1 = view.GetChild("icon1").asLoader;
        icon1.onClick.Set(() =>
        {
            Singleton<ToolManager>.Instance.ShowItemTip(Constant.ItemId.WillPower);
        });
    }

    private GLoader icon1;
    public override void OnClickMask()
    {
        Hide();
    }

    private void OnItemListRenderer(int index, GObject item)
    {
        var meta = blessGetWayMetas[index];
        var com = item as GComponent;
        if (meta != null)
        {
            // The index is stored on the row so OnClickBlessTarget can get the same meta back.
            com.data = index;
            com.GetChild("textNum").text = "X" + meta.blessNum;
            com.GetChild("textDes").text = meta.title;
            var itemCom = com.GetChild("itemCom") as CommonItemCom;
            itemCom.AddClickShowTip();
            itemCom.SetData(99, meta.blessNum, false);
            // The type is shifted and clamped to controller page 0 or 1. For example, type 1 gives
            // 0, type 2 gives 1, and type 3 becomes 2 and is clamped to 1.
            var type = meta.type - 1;
            if (type < 0)
            {
                type = 0;
            }
            else if (type > 1)
            {
                type = 1;
            }
            com.GetController("cType").selectedIndex = type;
            // Set replaces any earlier handler, so a reused row never holds more than one click
            // callback.
            com.onClick.Set(OnClickBlessTarget);
        }
    }

    private void OnClickBlessTarget(EventContext context)
    {
        var index = (int)(context.sender as GComponent).data;
        var meta = blessGetWayMetas[index];

        // Types other than 1 and 2 do nothing, and the panel stays open.
        if (meta.type == 1)
        {
            Hide();
        }
        else if (meta.type == 2)
        {
            // A jumpid of 0 skips the jump, but the panel still closes.
            if (meta.jumpid != 0)
            {
                Singleton<InterfaceJumpManager>.Instance.JumpInterface(meta.jumpid, "", 0);
            }

            Hide();
        }
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        _uiMid.itemList.numItems = blessGetWayMetas.Count;
        this._uiMid.textNowBless.text =
            Singleton<BlessModule>.Instance.GetBlessValue().ToString() + "/" +
            Singleton<BlessModule>.Instance.GetNowBlessLimit();
    }


    public override void OnHide()
    {

    }
}
