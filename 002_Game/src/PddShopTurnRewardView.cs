/// <summary>
/// Shows the icon of one coupon whose id arrives in OnShow as a uint and is looked up in the coupon
/// table. A null or non-uint argument hides the panel at once; an id with no matching row leaves
/// the icon as it was. Clicking the mask clears the icon first and hides the panel 0.1 seconds
/// later through TimeManager.
/// </summary>
public class PddShopTurnRewardView:UIPanelBase
{
    private MidPddShopTurnRewardView _uiMid;
    private PDDCouponMeta _couponMeta;
    
	public override void OnInitUIMid()
	{
        _uiMid = new MidPddShopTurnRewardView(view);
	}
	
	public override void OnCreate(object obj=null)
	{
        InitMaskLayer();
        InitBackImg(_uiMid.imgBg,"UI/AABigPic/com_js_d1.png");
        _uiMid.btnMask.onClick.Set(OnClickBtnMask);
    }

    private void OnClickBtnMask()
    {
        _uiMid.rewardItem.icon = "";
        Singleton<TimeManager>.Instance.DelayDoByTime(0.1f, () =>
        {
            Hide();
        });
    }

	public override void OnShow(object obj=null)
	{
        if (obj==null)
        {
            Hide();
            return;
        }

        if (obj is uint)
        {
            uint couponId=(uint) obj;
            PDDCouponMeta meta = Singleton<DaoManager>.Instance.Query(DBName.PDDCouponDB, (int) couponId, true) as PDDCouponMeta;
            if (meta!=null)
            {
                _couponMeta = meta;
                _uiMid.rewardItem.icon = _couponMeta.Icon;
            }
        }
        else
        {
            Hide();
        }
	}
}
