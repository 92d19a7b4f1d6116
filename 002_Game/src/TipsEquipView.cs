/*
 * Tip panels built on UIPanelBase that each take their data through OnShow: equipment, plain item,
 * watched-monster refresh and quick-use popups. The equipment tip looks up the item's table rows
 * and, when comparing, the item worn in the same slot. It fills the left and right EquipTipCom
 * widgets, then keeps the panel hidden until a two-frame delay places it. Newly obtained equipment
 * also runs a countdown that equips it. On hide, the equipment and quick-use panels either advance
 * the item model's quick-use queue or re-check equipment, depending on how they were closed. The
 * monster tip queues watched monsters and shows them one at a time with a refresh countdown.
 */
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;
using Proto;
using NetCmd;

/// <summary>
/// 装备tips
/// </summary>
public class TipsEquipView : UIPanelBase
{
    public MidTipsEquipView _uiMid;
    private EquipTipCom _comLeftEquipTip;
    private EquipTipCom _comRightEquipTip;
    private SuitInfoCom _suitInfoComLeft;
    private SuitInfoCom _suitInfoComRight;
    /// <summary>
    /// Two-frame layout delay started by OnShow; while non-null the panel is not yet placed, which
    /// AddOnTimerCall relies on.
    /// </summary>
    private Timer _timer;
    /// <summary>
    /// Per-second countdown, started only for newly obtained equipment that has item data; on
    /// expiry it equips through AutoEquip.
    /// </summary>
    private Timer _autoEquipTimer;
    /// <summary>
    /// Argument of the latest OnShow, used by AutoEquip, the countdown text and the customFunc call
    /// in OnHide; it is null after a show with a missing or wrong-typed argument.
    /// </summary>
    public ParamTipsEquipView paramCache;
    /// <summary>
    /// Callback deferred by AddOnTimerCall; when set, the layout step runs it instead of showing
    /// and positioning the panel.
    /// </summary>
    private System.Action _tempAction;
    private GTextField autoText;
    /// <summary>
    /// Seconds left in the auto-equip countdown; reset to 5 whenever that timer is stopped.
    /// </summary>
    private int leftTime = 5;
    /// <summary>
    /// True when the player (mask, close call) or the countdown closed the panel; OnHide uses it to
    /// choose between showing the next quick-use item and re-checking equipment.
    /// </summary>
    bool _isClickClose;

    public override void OnInitUIMid()
    {
        _uiMid = new MidTipsEquipView(view);
    }

    //照理说在这里进行控件数据的初始化
    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        // When comparing, the left widget shows the worn item and the right one the candidate;
        // otherwise only the left widget is used.
        _comLeftEquipTip = new EquipTipCom(_uiMid.leftEquipTip, this, EnumEquipTipsPos.Left);
        _comRightEquipTip = new EquipTipCom(_uiMid.rightEquipTip, this, EnumEquipTipsPos.Right);

        _uiMid.leftSwitchBtn.onClick.Set(OnClickBtnLeft);
        _uiMid.rightSwitchBtn.onClick.Set(OnClickBtnRight);

        autoText = view.GetChild("autoText").asTextField;
        
        // The toggle starts unselected on creation; OnAutoPopupChange stores each later change.
        _uiMid.btnPopup.selected = false;
        _uiMid.btnPopup.onChanged.Add(OnAutoPopupChange);
        
        _uiMid.btnNoPopup.onChanged.Add(OnNoPopupChange);
        
        // Either event makes OnOtherViewHide re-run the equipment check one second later.
        Singleton<EventCenter>.Instance.AddListener(EventEnum.NPC_TALK_END, OnOtherViewHide);
        Singleton<EventCenter>.Instance.AddListener(EventEnum.UserViewHide, OnOtherViewHide);

        // Lock changes refresh the lock state on both widgets.
        AddListener(UIEventType.SetEquipLock, OnUpdataEquipInfo);
    }

    private void OnNoPopupChange(EventContext context)
    {
        // Stores "1" on any change of the toggle; OnShow reads the same setting to decide whether
        // to show this toggle at all.
        Singleton<SettingModel>.Instance.SetValue(SystemType.EquipTipsNoPopup, "1");
    }

    public override void OnDestroy()
    {
        Singleton<EventCenter>.Instance.RemoveListener(EventEnum.NPC_TALK_END, OnOtherViewHide);
        Singleton<EventCenter>.Instance.RemoveListener(EventEnum.UserViewHide, OnOtherViewHide);

        RemoveListener(UIEventType.SetEquipLock, OnUpdataEquipInfo);
    }

    private void OnAutoPopupChange(EventContext context)
    {
        // The key includes the player id, so each player id keeps its own value.
        Singleton<ClientDataManager>.Instance.SetBool($"IsCheckBetterEquipPopup{Singleton<HeroModel>.Instance.heroData.GetPlayerId()}", _uiMid.btnPopup.selected);
    }

    private void OnClickBtnLeft()
    {
        // Selecting the switch plays the suit panel's transition forward and deselecting plays it
        // in reverse; the right switch works the same way.
        if (_uiMid.leftSwitchBtn.selected)
        {
            _uiMid.tShowLeft.Play();
        }
        else
        {
            _uiMid.tShowLeft.PlayReverse();
        }
    }

    private void OnClickBtnRight()
    {
        if (_uiMid.rightSwitchBtn.selected)
        {
            _uiMid.tShowRight.Play();
        }
        else
        {
            _uiMid.tShowRight.PlayReverse();
        }
    }

    public void HideTipsView()
    {
        // Marks the close as player-driven so OnHide moves on to the next quick-use item instead
        // of re-checking equipment.
        _isClickClose = true;
        Hide();
    }

    public void HideTipsLock()
    {
        _comLeftEquipTip.HideEquipLock();
        _comRightEquipTip.HideEquipLock();
    }

    public void HideSkillPanel()
    {
        _uiMid.leftEquipSkill.visible = false;
        _uiMid.rightEquipSkill.visible = false;
    }

    public override void OnClickMask()
    {
        // A click outside counts as a player close and may equip a newly obtained item before
        // hiding.
        _isClickClose = true;
        AutoEquip();
    }

    /// <summary>
    /// Sends an equip request only when the cached item arrived as new equipment, has real item
    /// data and is not an ornament, using the slot from its equip table row; the panel hides in
    /// every case.
    /// </summary>
    public void AutoEquip()
    {
        if (paramCache != null)
        {
            if (!Singleton<OrnamentModel>.Instance.IsOrnamentByItemIdx(paramCache.itemId))
            {
                bool isCanEquip = paramCache.tipSource == ItemEquipTipSource.GetNewEquip;

                if (paramCache.itemData != null && isCanEquip)
                {
                    EnumEquipPos pos = paramCache.itemData.GetEquipMeta().EquipPos;
                    Singleton<ItemModule>.Instance.SendUseEquip(paramCache.itemData.ObjId, (uint)pos);
                }
            }
        }

        Hide();
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        // The argument is cached before the null check, so a bad argument leaves paramCache null
        // and hides the panel at once.
        ParamTipsEquipView param = obj as ParamTipsEquipView;
        paramCache = param;
        if (param == null)
        {
            Hide();
            return;
        }

        ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, param.itemId) as ItemMeta;
        ItemEquipMeta itemEquipMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemEquipDB, param.itemId) as ItemEquipMeta;
        // Without an equipment table row there is nothing to show, so the panel hides.
        if (itemEquipMeta == null)
        {
            Hide();
            return;
        }

        // Slot number, used to draw an empty-slot placeholder when nothing is worn there.
        int itemKind = (int)itemEquipMeta.EquipPos;

        _isClickClose = false;
        bool compare = param.compare;
        ItemPropertyData itemData = param.itemData;
        // With only an item id, a preview data object is built from a single property holding that
        // id, with the strength level taken from the argument.
        if (itemData == null)
        {
            Google.Protobuf.Collections.RepeatedField<PerProperty> repeatedPropertyDatas = new Google.Protobuf.Collections.RepeatedField<PerProperty>()
            {
                new PerProperty()
                {
                    IntValue = param.itemId,
                    ProperCode = 8013,
                }
            };
            itemData = new ItemPropertyData(repeatedPropertyDatas, 0);
            itemData.SetIntValue(PropCode.Attr_EquipStrengthenLv, paramCache.previewStrengthLv);
        }

        // Stays null unless comparing against an item that is not already worn, and also when that
        // slot is empty.
        ItemPropertyData compareData = null;

        if (compare)
        {
            //已穿戴的装备不需要对比
            if (IsEquipOnHero(itemMeta.Kind, itemData))
            {
                compare = false;
            }
            else
            {
                compareData = GetCompareDataByItemKind(itemMeta.Kind, itemEquipMeta);
            }
        }

        if (compare)
        {
            // Compare layout: the worn item, or an empty-slot placeholder, on the left; the
            // candidate on the right with the comparison data attached.
            _uiMid.isCompare.selectedIndex = 1;
            if (compareData == null)
            {
                _comLeftEquipTip.ShowNull(itemKind);
            }
            else
            {
                _comLeftEquipTip.ShowInfo(compareData, ItemEquipTipSource.Equip, true);
            }
            _comRightEquipTip.SetCompareData(compareData);
            _comRightEquipTip.ShowInfo(itemData, param.tipSource);
        }
        else
        {
            _uiMid.isCompare.selectedIndex = 0;
            _comLeftEquipTip.ShowInfo(itemData, param.tipSource);
            _comRightEquipTip.Hide();
        }
        // The preview state is index 1 only when tipSource has the underlying value 0.
        _uiMid.cpreview.selectedIndex = (param.tipSource != 0) ? 0 : 1;

        bool isFromGetEquip = param.tipSource == ItemEquipTipSource.GetNewEquip;
        UpdateEquipSkill(compareData, itemMeta, itemData);
        UpdateEquipSuitInfo(isFromGetEquip, compare, compareData, itemMeta);

        // The panel stays hidden until the layout step runs; timers from a previous show are
        // cancelled first so they cannot fire for this item.
        view.visible = false;
        if (_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }

        if (_autoEquipTimer != null)
        {
            _autoEquipTimer.Stop();
            _autoEquipTimer = null;
            autoText.text = "";
            leftTime = 5;
        }

        // The countdown needs a real item object, since AutoEquip equips by object id and a
        // preview built from an id has none.
        if(param.itemData != null && isFromGetEquip)
        {
            autoText.text = string.Format(LanguageManager.Get("EquipTips_0"), leftTime);
            // OnAutoEquipTimer counts leftTime down itself: starting from 5, the fifth callback
            // reaches 0 and equips.
            _autoEquipTimer = Singleton<TimeManager>.Instance.StartTimer(0d, 1, OnAutoEquipTimer);
        }

        // Newly obtained items are placed by OnTimerFromEquip near the right edge, others by
        // OnTimer in the centre, both two frames later.
        if (isFromGetEquip)
        {
            _timer = Singleton<TimeManager>.Instance.DelayDoByFrame(2, OnTimerFromEquip);
        }
        else
        {
            _timer = Singleton<TimeManager>.Instance.DelayDoByFrame(2, OnTimer);
        }
        // The no-popup toggle appears only for newly obtained items, and only while that setting
        // is off.
        _uiMid.btnNoPopup.visible = isFromGetEquip && !Singleton<SettingModel>.Instance.GetBool(SystemType.EquipTipsNoPopup);
    }

    private void OnAutoEquipTimer(float arg1, bool arg2)
    {
        // Example: 5 becomes 4, and the text shows 4; on the fifth call it becomes 0, the text is
        // cleared and the item is equipped as a player close.
        leftTime--;
        if(leftTime > 0)
        {
            // Ornaments get their own countdown text; AutoEquip does not equip them.
            if(Singleton<OrnamentModel>.Instance.IsOrnamentByItemIdx(paramCache.itemId))
            {
                autoText.text = string.Format(LanguageManager.Get("EquipTips_1"), leftTime);
            }
            else
            {
                autoText.text = string.Format(LanguageManager.Get("EquipTips_0"), leftTime);
            }
        }
        else
        {
            autoText.text = "";
            _isClickClose = true;
            AutoEquip();
        }
    }

    private void OnTimerFromEquip()
    {
        // A callback queued by AddOnTimerCall replaces the layout step, so the panel stays hidden
        // unless that callback shows it.
        if (_tempAction != null)
        {
            _tempAction.Invoke();
            _tempAction = null;
            return;
        }
        else
        {
            view.visible = true;

            // The panel is as tall as the taller of the two tip widgets.
            view.height = _uiMid.leftEquipTip.size.y > _uiMid.rightEquipTip.size.y ? _uiMid.leftEquipTip.size.y : _uiMid.rightEquipTip.size.y;

            float uiScaleX = MonoSingleton<UIMgr>.Instance.GetUIScale().x;
            // Placed 200 scaled units in from the right edge, e.g. screen width 1920, panel width
            // 800 and scale 1 give x = 1920 - 1000 = 920. It is centred vertically after also
            // reserving 49 scaled units.
            float posX = GRoot.inst.width - (view.width + 200) * uiScaleX;
            float posY = (GRoot.inst.height - view.height * uiScaleX - 49 * uiScaleX) / 2;
            view.SetXY((int)posX, (int)posY);
        }

        // Clearing the timer tells AddOnTimerCall that layout is done.
        _timer = null;
    }

    private void OnTimer()
    {
        if (_tempAction != null)
        {
            _tempAction.Invoke();
            _tempAction = null;
            return;
        }
        else
        {
            view.visible = true;

            // Height is the left widget's height when it is taller, otherwise the right widget's
            // height plus 49.
            view.height = _uiMid.leftEquipTip.size.y > _uiMid.rightEquipTip.size.y ? _uiMid.leftEquipTip.size.y : _uiMid.rightEquipTip.size.y + 49;

            float uiScaleX = MonoSingleton<UIMgr>.Instance.GetUIScale().x;
            // Centred on both axes, e.g. screen width 1920, panel width 800 and scale 1 give x =
            // 560.
            float posX = (GRoot.inst.width - view.width * uiScaleX) / 2;
            float posY = (GRoot.inst.height - view.height * uiScaleX) / 2;
            view.SetXY((int)posX, (int)posY);
        }

        _timer = null;
    }

    public void AddOnTimerCall(System.Action action)
    {
        // Runs the action now if layout has already happened; otherwise stores it for the pending
        // layout step. A second call before then replaces the first.
        _tempAction = action;

        if (_timer == null)
        {
            _tempAction?.Invoke();
            _tempAction = null;
        }
    }

    public override void OnHide()
    {
        _uiMid.isCompare.selectedIndex = 0;
        _uiMid.tShowRight.Stop();
        _uiMid.tShowLeft.Stop();

        if (_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }
        if (_autoEquipTimer != null)
        {
            _autoEquipTimer.Stop();
            _autoEquipTimer = null;
            autoText.text = "";
            leftTime = 5;
        }
        // A player close shows the next queued quick-use item on the next frame. Any other close
        // re-checks equipment after one second, skipped if a dialog or guide view is open then.
        if (_isClickClose)
        {
            Singleton<TimeManager>.Instance.DelayDoByFrame(1, Singleton<ItemModel>.Instance.DequeueQuickUseItemAndShowNext);
        }
        else
        {
            Singleton<TimeManager>.Instance.DelayDoByTime(1, CheckOpenEquipTip);
        }
        // Reset so the next show starts as a non-player close.
        _isClickClose = false;

        // paramCache is not cleared here, so the callback receives the last shown id and data.
        paramCache?.customFunc?.Invoke(paramCache.itemId, paramCache.itemData);
    }

    /// <summary>
    /// The left skill panel shows the worn item's skill, or is hidden when there is no comparison.
    /// The right one uses the candidate's data, falling back to the table row at star 1 and hiding
    /// only when both are missing.
    /// </summary>
    private void UpdateEquipSkill(ItemPropertyData compareData, ItemMeta itemMeta, ItemPropertyData equipData)
    {
        EquipSkillCom comSkill1 = _uiMid.rightEquipSkill as EquipSkillCom;
        EquipSkillCom comSkill2 = _uiMid.leftEquipSkill as EquipSkillCom;

        if (compareData != null)
        {
            comSkill2.SetDataByEquipSkill(compareData.GetItemMeta(), compareData.GetEquipStar(), 249, 670);
        }
        else
        {
            comSkill2.visible = false;
        }

        if (equipData != null)
        {
            comSkill1.SetDataByEquipSkill(equipData.GetItemMeta(), equipData.GetEquipStar(), 249, 670);
        }
        else if (itemMeta != null)
        {
            comSkill1.SetDataByEquipSkill(itemMeta, 1, 249, 670);
        }
        else
        {
            comSkill1.visible = false;
        }
    }

    /// <summary>
    /// Both suit switches start deselected and both suit panels collapse to width zero. Newly
    /// obtained items get no suit switches. Otherwise each side whose item has a suit id above 0
    /// shows its switch, and that side's SuitInfoCom is created on first use and filled.
    /// </summary>
    private void UpdateEquipSuitInfo(bool isFromGetEquip, bool isCompare, ItemPropertyData compareData, ItemMeta itemMeta)
    {
        _uiMid.leftSwitchBtn.selected = false;
        _uiMid.rightSwitchBtn.selected = false;
        _uiMid.leftSuitInfo.width = 0;
        _uiMid.rightSuitInfo.width = 0;
        if (isFromGetEquip)
        {
            _uiMid.leftSwitchBtn.visible = false;
            _uiMid.rightSwitchBtn.visible = false;
            return;
        }

        int curSuitId = itemMeta.GetSuitId();
        if (!isCompare)
        {
            _uiMid.leftSwitchBtn.visible = false;
            _uiMid.rightSwitchBtn.visible = curSuitId > 0;
            if (curSuitId > 0)
            {
                if (_suitInfoComRight == null)
                {
                    _suitInfoComRight = new SuitInfoCom(_uiMid.rightSuitInfo);
                }
                _suitInfoComRight.SetData(itemMeta);
            }
        }
        else
        {
            // No comparison item counts as suit id 0, so the left switch stays hidden.
            int compareSuitId = compareData == null ? 0 : compareData.GetItemMeta().GetSuitId();
            _uiMid.leftSwitchBtn.visible = compareSuitId > 0;
            _uiMid.rightSwitchBtn.visible = curSuitId > 0;
            if (compareSuitId > 0)
            {
                if (_suitInfoComLeft == null)
                {
                    _suitInfoComLeft = new SuitInfoCom(_uiMid.leftSuitInfo);
                }
                _suitInfoComLeft.SetData(compareData.GetItemMeta());
            }

            if (curSuitId > 0)
            {
                if (_suitInfoComRight == null)
                {
                    _suitInfoComRight = new SuitInfoCom(_uiMid.rightSuitInfo);
                }
                _suitInfoComRight.SetData(itemMeta);
            }
        }
    }

    private void CheckOpenEquipTip()
    {
        // The equipment check is skipped while a dialog or user guide panel is open.
        if (!MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.DialogView) 
            && !MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.UserGuideView))
        {
            Singleton<ItemModel>.Instance.CheckEquip();
        }
    }

    private void OnOtherViewHide(object obj)
    {
        Singleton<TimeManager>.Instance.DelayDoByTime(1, CheckOpenEquipTip);
    }

    private void OnUpdataEquipInfo(object obj)
    {
        _comLeftEquipTip.UpdateEquipLock();
        _comRightEquipTip.UpdateEquipLock();
    }

    /// <summary>
    /// Each equipment family asks its own model by object id; the default branch also counts the
    /// selected ornament as worn. Null data is never worn.
    /// </summary>
    private bool IsEquipOnHero(EnumItemKind itemKind, ItemPropertyData equipData)
    {
        if (equipData == null) return false;

        switch (itemKind)
        {
            case EnumItemKind.GOLD_EQUIP:
                return Singleton<GoldEquipModel>.Instance.CheckEquipIsOnHero(equipData.ObjId);
            case EnumItemKind.CHALLENGER_EQUIP:
                return Singleton<ChallengerEquipModel>.Instance.CheckEquipIsOnHero(equipData.ObjId);
            case EnumItemKind.DaLei_WingEquip:
                return Singleton<WingModel>.Instance.CheckEquipIsOnHero(equipData.ObjId);
            default:
                bool heroIsEquip = Singleton<EquipModel>.Instance.CheckEquipIsOnHero(equipData.ObjId);
                bool ornamentIsEquip = Singleton<OrnamentModel>.Instance.GetSelItem()?.ObjId == equipData.ObjId;
                return heroIsEquip || ornamentIsEquip;
        }
    }

    /// <summary>
    /// Returns what occupies the same slot in the matching family's model. Challenger gear is
    /// looked up by slot and grade, and the WenShi slot uses the selected ornament. The result may
    /// be null for an empty slot.
    /// </summary>
    private ItemPropertyData GetCompareDataByItemKind(EnumItemKind itemKind, ItemEquipMeta itemEquipMeta)
    {
        switch (itemKind)
        {
            case EnumItemKind.GOLD_EQUIP:
                return Singleton<GoldEquipModel>.Instance.GetEquipDataByPos((int)itemEquipMeta.EquipPos);
            case EnumItemKind.CHALLENGER_EQUIP:
                return Singleton<ChallengerEquipModel>.Instance.GetEquipDataByPos((int)itemEquipMeta.EquipPos, itemEquipMeta.Grade);
            case EnumItemKind.DaLei_WingEquip:
                return Singleton<WingModel>.Instance.GetWingEquipData((int)itemEquipMeta.EquipPos);
            default:
                if (itemEquipMeta.EquipPos == EnumEquipPos.WenShi)
                {
                    return Singleton<OrnamentModel>.Instance.GetSelItem();
                }
                return Singleton<EquipModel>.Instance.GetEquipDataByPos((int)itemEquipMeta.EquipPos);
        }
    }
}

/// <summary>
/// Arguments for TipsItemView; the button text and callback are passed through to ItemTipCom
/// unchanged.
/// </summary>
public class ParamTipsItemView
{
    public int itemId;
    public ItemPropertyData itemData;
    public ItemEquipTipSource tipSource;
    public string customBtnText;
    public System.Action<int, ItemPropertyData> customFunc;

    public ParamTipsItemView(ItemEquipTipSource _tipSource, int _itemId, ItemPropertyData _itemData = null,
        string _customBtnText = "", System.Action<int, ItemPropertyData> _customFunc = null)
    {
        this.itemId = _itemId;
        this.itemData = _itemData;
        this.tipSource = _tipSource;
        this.customBtnText = _customBtnText;
        this.customFunc = _customFunc;
    }
}

/// <summary>
/// 道具tips
/// </summary>
public class TipsItemView : UIPanelBase
{
    private MidTipsItemView _uiMid;
    private ItemTipCom _comItemTip;

    public override void OnInitUIMid()
    {
        _uiMid = new MidTipsItemView(view);
    }

    //照理说在这里进行控件数据的初始化
    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        _comItemTip = new ItemTipCom(_uiMid.itemTip, this);
    }

    public override void OnAddUIListener()
    {
        // Lock events refresh the lock state shown in the item tip.
        AddListener(UIEventType.OnItemLock, OnItemLock);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnItemLock, OnItemLock);
    }

    private void OnItemLock(object obj)
    {
        _comItemTip.OnItemLock();
    }

    public override void OnClickMask()
    {
        Hide();
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        ParamTipsItemView param = obj as ParamTipsItemView;
        if (param == null)
        {
            Hide();
            return;
        }

        _comItemTip.ShowInfo(param.itemId, param.itemData, param.tipSource, param.customBtnText, param.customFunc);
        // Hidden for one frame, then placed at the finger position after the content above has
        // been filled in (a tip closed within that frame stays hidden).
        view.visible = false;
        Singleton<TimeManager>.Instance.DelayDoByFrame(1, () =>
        {
            view.visible = visible;
            Singleton<UIHelper>.Instance.SetUItoFingerPos(view, UIHelper.PopupPosTyp.UpDown);
        });
    }
}

/// <summary>
/// Argument for the monster refresh tip; refreshTime is compared with server time in seconds.
/// </summary>
public class ParamMonsterRefresh
{
    /// <summary>
    /// Kept as a string; UpdateUI parses it as an int for the monster table lookup.
    /// </summary>
    public string monsterId;
    public int refreshTime;
}

/// <summary>
/// 关注怪物刷新Tips
/// </summary>
public class TipsMonsterRefreshView : UIPanelBase
{
    private MidTipsMonsterRefreshView _uiMid;
    /// <summary>
    /// Pending monsters; the one on screen has been dequeued into _curShow.
    /// </summary>
    private Queue<ParamMonsterRefresh> _monsters = new Queue<ParamMonsterRefresh>();
    ParamMonsterRefresh _curShow;
    Timer _timer;


    public override void OnInitUIMid()
    {
        _uiMid = new MidTipsMonsterRefreshView(view);
    }

    public override void OnCreate(object obj = null)
    {
        _uiMid.btnGo.onClick.Set(OnClickGo);
        _uiMid.btnClose.onClick.Set(OnClickClose);
        _uiMid.btnCheck.onClick.Set(OnClickCheck);
    }

    private void OnClickCheck()
    {
        // Stores the care flag for the monster currently shown.
        Singleton<ACModel>.Instance.SetMonsterCare(_curShow.monsterId,_uiMid.btnCheck.selected);
    }

    private void OnClickClose()
    {
        // Closing moves to the next queued monster; the panel hides only when the queue is empty.
        if (_monsters.Count <= 0)
        {
            Hide();
            StopTimer();
        }
        else
        {
            UpdateUI();
        }
    }

    //前往
    private void OnClickGo()
    {
        // Travel is refused with a tip line inside a dungeon or during a territory war.
        bool isInDungeon = Singleton<DungeonModel>.Instance.CheckInDungeon();
        bool isInTown = Singleton<TerritoryModel>.Instance.IsInTerriWar();
        if (isInDungeon)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DungeonModule_31");
            return;
        }
        if (isInTown)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TipsMonsterRefresh_3");
            return;
        }

        // Auto attack, auto fight and follow are stopped before path finding. Table coordinates
        // are scaled by 0.0001, e.g. Xpos 123456 becomes 12.3456, with Hpos going to the y
        // component and Ypos to z.
        MonsterRefMeta monsterRefMeta = (Singleton<DaoManager>.Instance.GetDao(DBName.MonsterRefDB) as MonsterRefDao).QueryByMonsterId(_curShow.monsterId);
        MonoSingleton<AIManager>.Instance.StopAutoAttack();
        MonoSingleton<AIManager>.Instance.StopAutoFight();
        MonoSingleton<AIManager>.Instance.StopFollow();
        Singleton<AIFindPathModel>.Instance.StartFindPath(monsterRefMeta.MapId, new Vector3(monsterRefMeta.Xpos * 0.0001f, monsterRefMeta.Hpos * 0.0001f, monsterRefMeta.Ypos * 0.0001f));

        // Then moves on as the close button does.
        OnClickClose();
    }

    public override void OnShow(object obj = null)
    {
        if (obj == null)
        {
            // A null argument leaves the queue and display unchanged.
            return;
        }
        bool isUpdate = false;
        ParamMonsterRefresh paramMonsterRefresh = obj as ParamMonsterRefresh;
        // A monster already queued only has its refresh time updated. The one on screen is no
        // longer in the queue, so showing it again enqueues a new entry.
        foreach (ParamMonsterRefresh item in _monsters)
        {
            if (item.monsterId == paramMonsterRefresh.monsterId)
            {
                item.refreshTime = paramMonsterRefresh.refreshTime;
                isUpdate = true;
                break;
            }
        }
        if (!isUpdate)
        {
            _monsters.Enqueue(paramMonsterRefresh);
        }
        // UpdateUI takes the head of the queue, so each show replaces the monster on screen, which
        // is not put back.
        UpdateUI();
    }

    private void UpdateUI()
    {
        if (_monsters.Count == 0)
        {
            Hide();
            return;
        }
        _curShow = _monsters.Dequeue();

        StopTimer();
        int refreshTime = _curShow.refreshTime;
        // Seconds left = refreshTime minus server time, e.g. 1000 and 940 give a 60-second timer;
        // 0 or less shows the TipsMonsterRefresh_2 text at once.
        if (refreshTime - Singleton<TimeManager>.Instance.ServerTimeSecInt > 0)
        {
            _timer = Singleton<TimeManager>.Instance.StartTimer(refreshTime - Singleton<TimeManager>.Instance.ServerTimeSecInt, 1f, OnTimer);
        }
        else
        {
            _uiMid.txtTime.text = LanguageManager.Get("TipsMonsterRefresh_2");
        }

        MonsterMeta meta = Singleton<DaoManager>.Instance.Query(DBName.MonsterDB, int.Parse(_curShow.monsterId)) as MonsterMeta;
        _uiMid.txtName.text = meta.MonsterName;
        _uiMid.cMonsterType.selectedIndex = (int)(Singleton<DaoManager>.Instance.Query(DBName.MonsterDB, int.Parse(_curShow.monsterId)) as MonsterMeta).MonsterType;
        // The check box reflects whether this monster is cared for.
        _uiMid.btnCheck.selected = Singleton<ACModel>.Instance.IsCare(_curShow.monsterId);
    }

    private void OnTimer(float leftTime, bool isEnd)
    {
        // Shows the whole seconds left as a countdown; at zero it switches to the same text used
        // when the time has already passed.
        if (leftTime > 0)
        {
            _uiMid.txtTime.text = LanguageManager.GetFormat("TipsMonsterRefresh_1", Singleton<TimeManager>.Instance.GetCountdownTime2((int)leftTime, true));
            return;
        }

        _uiMid.txtTime.text = LanguageManager.Get("TipsMonsterRefresh_2");
    }

    private void StopTimer()
    {
        if (_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }
    }

}

/// <summary>
/// Quick-use popup for one item, optionally auto-using it after a countdown; on hide it may hand
/// over to the item model's quick-use queue.
/// </summary>
public class TipsQuickEquipWearView : UIPanelBase
{
    private enum PagType
    {
        Equip = 0,
        Item = 1,
    }

    private MidTipsQuickEquipWearView _uiMid;
    private CommonItemCom _comItem;

    private ItemPropertyData _data;

    /// <summary>
    /// _isClick marks a player close and _isUse a close after using; OnHide reads both.
    /// </summary>
    private bool _isClick;
    private bool _isUse;
    private Timer _timer;

    public override void OnInitUIMid()
    {
        _uiMid = new MidTipsQuickEquipWearView(view);
        _comItem = _uiMid.comItem as CommonItemCom;
    }

    public override void OnCreate(object obj = null)
    {
        // Sized to the full screen in unscaled units, e.g. a 1920-wide screen at scale 1.5 gives
        // 1280.
        Vector2 uiScale = MonoSingleton<UIMgr>.Instance.GetUIScale();
        view.width = GRoot.inst.width / uiScale.x;
        view.height = GRoot.inst.height / uiScale.y;

        _uiMid.btnClose.onClick.Add(OnClickBtnClose);
        _uiMid.btnUse.onClick.Add(OnClickBtnUse);
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        _data = (ItemPropertyData)obj;
        // A null argument hides the popup.
        if (_data == null)
        {
            Hide();
            return;
        }
        // Both flags are reset for each shown item.
        _isUse = false;
        _isClick = false;
        UpdateUI();

        if (_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }

        ItemMeta meta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, _data.GetItemId()) as ItemMeta;
        if (meta.QuickUseType == EnumQuickUseType.ShowAndAutoUse)
        {
            _uiMid.btnUse.text = LanguageManager.Get("Global_Use");
            // Five-second timer ticking each second. The button shows the whole seconds left,
            // clamped at 0, and the item is used when the timer reports its end.
            _timer = Singleton<TimeManager>.Instance.StartTimer(5, 1f, (float left, bool isEnd) =>
            {
                if (isEnd)
                {
                    OnClickBtnUse(null);
                }
                else
                {
                    int leftSeconds = (int)left;
                    if (leftSeconds < 0)
                    {
                        leftSeconds = 0;
                    }
                    _uiMid.btnUse.text = string.Format("{0}({1})", LanguageManager.Get("Global_Use"), leftSeconds);
                }
            });
        }
        else
        {
            _uiMid.btnUse.text = LanguageManager.Get("Global_Use");
        }
    }

    public override void OnEnable()
    {
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
    }

    public void UpdateUI(object obj = null)
    {
        _comItem.SetData(_data, true, true);
        _uiMid.txtName.text = _data.GetItemMeta().Name;
    }

    private void OnClickPageBtn()
    {
        _isClick = true;
    }

    private void OnClickBtnClose(EventContext context)
    {
        _isClick = true;
        Hide();
    }

    private void OnClickBtnUse(EventContext context)
    {
        // _data is cleared after a use, so a second trigger, such as the timer end after a click,
        // does nothing.
        if (_data == null)
        {
            return;
        }
        // The item is used only if the count check passes; the popup hides either way.
        if (Singleton<ItemModel>.Instance.CheckItemCount(_data.GetItemId(), _data.GetItemCount()))
        {
            Singleton<ItemModel>.Instance.UseItem(_data.ObjId, _data.GetItemCount());
        }
        _data = null;
        _isUse = true;
        Hide();
    }

    public override void OnHide()
    {
        base.OnHide();
        // After a player close or a use the queue always advances. Any other hide advances it only
        // when no user guide view is open.
        if (_isClick)
        {
            Singleton<TimeManager>.Instance.DelayDoByFrame(1, Singleton<ItemModel>.Instance.DequeueQuickUseItemAndShowNext);
        }
        else if (!MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.UserGuideView) || _isUse)
        {
            Singleton<TimeManager>.Instance.DelayDoByFrame(1, Singleton<ItemModel>.Instance.DequeueQuickUseItemAndShowNext);
        }
        _isClick = false;
        // Stopping the timer keeps an unfinished countdown from using an item after the popup is
        // gone.
        if (_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }
    }

    public override void OnAddUIListener()
    {
    }

    public override void OnRemoveUIListener()
    {
    }
}
