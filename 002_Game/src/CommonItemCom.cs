/*
 * Renders a reusable item slot for the FairyGUI UI, plus two smaller widgets built on it.
 * CommonItemCom binds its named children once in ConstructFromXML. The ItemPropertyData, id and
 * ItemInfo overloads of SetData all end in the ItemMeta overload, which stores the item, count and
 * ownership flags and calls UpdateUI. UpdateUI picks equip, rune, inlay-fragment, wing or
 * plain-quality drawing by item kind, then sets the icon, the count or level text and any icon
 * level. State set beforehand, such as the quality override, player detail record and strengthen
 * threshold, changes how later refreshes draw. CommonItemCostCom pairs a slot with an
 * owned-versus-needed cost text, and CommonItemCountCom shows an icon with a plain count.
 */
using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;
using LGame;
using NetCmd;
using static Constant;
using DG.Tweening;
using Module.Info;

#region 通用物品icon
/// <summary>
/// 通用物品icon
/// </summary>
public class CommonItemCom : GComponent
{
    public const string URL = "ui://Common/CommonItemCom";

    const string fx_baoxianglingqu = "Prefab/Effect/UI/fx_BoxInsert.prefab";
    const string flowingLightUrl = "ui://e60mssaaoi7k7c";

    GLoader _loader_quality;
    GLoader _loader_icon;
    GTextField _txt_count;
    GTextField _txt_level;
    GLoader _loader_qualityFont;         //装备品级字体
    GComponent _strengthLevel;           //强化等级
    GTextField _strengthLevelText;       //强化等级
    GComponent _starLevel;               //装备星级
    GTextField _starLevelText;           //装备星级
    GLoader _runeLevelload;           //符文等级
    GObject _bg;
    GObject _bg2;
    GGraph _effParent;
    GGroup _goldSolt;

    /// <summary>
    /// Created on the first ShowFlashEff call and kept for the life of the slot; HideFlashEff only
    /// hides it.
    /// </summary>
    GoWrapper _fx_Falsh;

    Controller _ctFrame;
    Controller _cAdd;                    //是否添加标识
    Controller _ctPromote;               //装备是否提升
    Controller _ctBgType;
    Controller _cGoldSlot;               //是否锁住

    GLoader _flowingLight;                                     //流光显示
    GMovieClip _movieClip;

    GImage imgEmptyMask;                      //省空位显示用的遮罩  显示在道具时不显示遮罩 空位时显示

    GLoader _loaderFlag;

    GButton _btnLock;    //是否锁定
    Controller _cLock;

    private ItemPropertyData _itemData;        //已有数据的某道具
    private ItemMeta _itemMeta;                  //未拥有的道具 可以取其他配表数据
    /// <summary>
    /// The id-based overloads default this to -1, meaning no count was given, so the count text
    /// stays hidden unless ownership display is on.
    /// </summary>
    private int _itemCount = 0;
    private bool _itemBind = false;
    private bool _convertNum = false;
    private bool _myOwn;                       //拥有者所有 比如 5/6 拥有者已有五个 需要6个
    /// <summary>
    /// Owned amount shown before the slash; 0 makes UpdateUI read the amount live from the item or
    /// inlay-fragment model.
    /// </summary>
    private int _myCount;
    /// <summary>
    /// Threshold: the equipment strengthen badge shows only for levels above this, and it is also
    /// passed to the tooltip. Set by SetStrengthenLv and not reset by Clear.
    /// </summary>
    private int _strengthenLv = 0;              //强化等级
    /// <summary>
    /// Awaken stars show only when above this value, so with 1 a single star is hidden and two are
    /// shown.
    /// </summary>
    private int _showStarLv = 1;                 //装备展示星级起始等级
    public int ItemQuality { set { _itemQuality = value; } }
    /// <summary>
    /// -1 means use the quality from the item table. Any other value set through ItemQuality
    /// overrides it on every later refresh, since Clear does not reset it.
    /// </summary>
    private int _itemQuality = -1;
    private int _runeLevel = 1;
    /// <summary>
    /// When set, gold and challenger equip strengthen levels come from this player's records
    /// instead of the local models.
    /// </summary>
    private PlayerDetailInfo _playerDetailInfo; //装备金装时 查看角色详情中的强化等级

    /// <summary> 翅膀 </summary>
    private GComponent _wingStar;
    /// <summary>
    /// Rebuilt around _wingStar on each wing refresh.
    /// </summary>
    private WingComStars _comStars;
    
    /// <summary>
    /// Looks up every named child and controller once, including the lock controller inside
    /// btnLock; the other methods rely on these fields being filled here.
    /// </summary>
    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);

        _bg = GetChild("bg");
        _bg2 = GetChild("bg2");
        _effParent = GetChild("effParent").asGraph;
        _goldSolt = GetChild("goldSolt").asGroup;
        _loader_icon = GetChild("loader_icon").asLoader;
        _loader_quality = GetChild("loader_quality").asLoader;
        _loader_qualityFont = GetChild("loader_qualityFont").asLoader;
        _strengthLevel = GetChild("StrengthLevel").asCom;
        _strengthLevelText = _strengthLevel.GetChild("strengthLevelText").asTextField;
        _starLevel = GetChild("StarLevel").asCom;
        _starLevelText = _starLevel.GetChild("starLevel").asTextField;
        _runeLevelload = GetChild("loader_runeLevel").asLoader;
        _flowingLight = GetChild("flowingLight").asLoader;
        _txt_count = GetChild("txt_count").asTextField;
        _txt_level = GetChild("txt_level").asTextField;

        _ctFrame = GetController("ctFrame");
        _cAdd = GetController("cAdd");
        _ctPromote = GetController("ctPromote");
        _ctBgType = GetController("ctBgType");
        _cGoldSlot = GetController("cGoldSlot");

        _movieClip = GetChild("clip").asMovieClip;

        imgEmptyMask = GetChild("imgEmptyMask").asImage;

        _loaderFlag = GetChild("loaderFlag").asLoader;

        _btnLock = GetChild("btnLock").asButton;
        _cLock = _btnLock.GetController("clock");

        _wingStar = GetChild("wingStar").asCom;
    }

    /// <summary>
    /// Returns the slot to its empty look: hides the icon, texts, badges and clip, drops the click
    /// tip, forgets the item and player detail, and shows it unlocked. The quality override,
    /// strengthen threshold and stored rune level are kept.
    /// </summary>
    public void Clear()
    {
        _bg.visible = true;

        _loader_icon.url = "";
        _loader_icon.visible = false;

        _loader_quality.url = "";
        _loader_qualityFont.url = "";
        _loader_qualityFont.visible = false;
        _strengthLevelText.text = "";
        _strengthLevel.visible = false;
        _starLevelText.text = "";
        _starLevel.visible = false;

        _txt_count.text = "";
        _txt_count.visible = false;
        _txt_level.text = "";
        _txt_level.visible = false;

        _runeLevelload.url = "";
        _runeLevelload.visible = false;

        SetCTPromote(EnumEquipPromote.None);

        //清理点击回调
        onClick.Remove(OnClickCall);

        _itemData = null;
        _itemMeta = null;
        _movieClip.playing = false;
        _movieClip.visible = false;
        imgEmptyMask.visible = false;

        _playerDetailInfo = null;

        _cLock.selectedIndex = 0;

        SetFlagShow(false);

        SetLock(false, false);

        _wingStar.visible = false;
    }

    /// <summary> 设置物品数据,根据ItemPropertyData </summary>
    public void SetData(ItemPropertyData itemData, bool convertNum = true,bool showLock = true)
    {
        // A null entry empties the slot instead of drawing anything.
        if (itemData == null)
        {
            Clear();
            return;
        }
        _itemData = itemData;
        int itemId = itemData.GetItemId();
        int itemCount = itemData.GetItemCount();
        ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta;
        bool itemBind = itemData.CheckItemBind();
        // Passes myOwn false and myCount 0, so the count text shows only this entry's own count.
        SetData(itemMeta, itemCount, itemBind, convertNum,false,0);

        // SetRuneLevel also stores _runeLevel, which the tooltip uses.
        if (itemData.GetItemKind() == EnumItemKind.RUNE)
        {
            SetRuneLevel(itemData.GetRuneLevel());
        }
        // Runs after the draw because the ItemMeta overload resets the lock controller to
        // unlocked.
        if (showLock)
        {
            UpdateLockForItemPropertyData();
        }
    }

    /// <summary> 设置物品数据,根据道具ID </summary>
    public void SetData(int itemId, int itemCount = -1, bool itemBind = false, bool convertNum = true, bool myOwn = false)
    {
        ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta;
        SetData(itemMeta, itemCount, itemBind, convertNum, myOwn,0);
    }

    /// <summary> 道具数据 </summary>
    public void SetData(ItemInfo itemInfo, bool convertNum = true, bool myOwn = false)
    {
        SetData(itemInfo.itemId, itemInfo.itemCount, itemInfo.itemBind, convertNum, myOwn);
    }

    /// <summary> 设置 myOwn 为true时使用 </summary>
    public void SetData(ItemMeta itemMeta, int itemCount = -1, bool itemBind = false, bool convertNum = true, bool myOwn = false,int myCount = 0)
    {
        // Every display field is overwritten here. _itemData, the quality override and the
        // thresholds keep their earlier values.
        _itemMeta = itemMeta;
        _itemCount = itemCount;
        _itemBind = itemBind;
        _convertNum = convertNum;
        _myOwn = myOwn;
        _myCount = myCount;
        // Clears any lock shown for the previous item; callers that track locks set it again
        // afterwards.
        _cLock.selectedIndex = 0;
        UpdateUI();
    }

    public void SetRuneLevel(int runeLevel)
    {
        // Stores the level that the rune tooltip in OnClickCall uses and shows its icon; the wing
        // path also calls this to show its grade.
        _runeLevel = runeLevel;
        _runeLevelload.url = Singleton<UIHelper>.Instance.GetRuneLevelIcon(_runeLevel);
        _runeLevelload.visible = true;
    }

    public ItemMeta GetItemMeta()
    {
        return _itemMeta;
    }

    /// <summary>
    /// 更新大小控件显示
    /// </summary>
    private void UpdateUI()
    {
        // Resets the promote marker and flash effect first, so state from the previous item does
        // not linger.
        SetCTPromote(EnumEquipPromote.None);
        HideFlashEff();

        //当前的物品不存在时
        if (_itemMeta == null)
        {
            imgEmptyMask.visible = false;

            Clear();
            return;
        }
        // Equipment and wing kinds clear this so that their stack count is not displayed.
        bool isHadCount = true;
        // Hides the level loader; the kind handlers and UpdateIconLv turn it back on when needed.
        _runeLevelload.url = "";
        _runeLevelload.visible = false;
        _strengthLevel.visible = _itemMeta.Kind == EnumItemKind.EQUIP ? true : false;
        _starLevel.visible = _itemMeta.Kind == EnumItemKind.GOLD_EQUIP ? true : false;
        _starLevel.visible = _itemMeta.Kind == EnumItemKind.CHALLENGER_EQUIP ? true : false;
        _movieClip.playing = false;
        _movieClip.visible = false;
        // The second background is hidden on every refresh, so ShowBG2 must be called after
        // SetData to show it.
        _bg2.alpha = 0;

        _wingStar.visible = false;
        switch (_itemMeta.Kind)
        {
            case EnumItemKind.EQUIP:
            case EnumItemKind.GOLD_EQUIP:
            case EnumItemKind.CHALLENGER_EQUIP:
                UpdateEquip();
                isHadCount = false;
                break;

            case EnumItemKind.RUNE:
                UpdateRuneLvIcon();
                break;
            case EnumItemKind.FRAGMENT_INLAY:
                UpdateFragmentInlaryLevel();
                break;
            case EnumItemKind.DaLei_WingEquip:
                UpdateWingEquip();
                isHadCount = false;
                break;
            default:
                SetItemQuality();
                break;
        }

        //功能图标额外处理
        if (_itemMeta.Kind == EnumItemKind.FUNCTION && _itemMeta.Type == 0)
        {
            SetFlagShow(true);
        }
        else
        {
            SetFlagShow(false);
        }

        _loader_icon.url = _itemMeta.IconId;
        _loader_icon.visible = true;
        // The empty-slot mask is shown whenever an item is drawn and hidden again by Clear.
        imgEmptyMask.visible = true;

        //显示数量 或 等级
        if (_itemMeta.Kind == EnumItemKind.EQUIP || _itemMeta.Kind == EnumItemKind.GOLD_EQUIP || _itemMeta.Kind == EnumItemKind.CHALLENGER_EQUIP)
        {
            _txt_count.visible = false;
            _txt_level.text = string.Format("Lv.{0}", _itemMeta.NeedLv);
            _txt_level.visible = true;
        }
        else
        {
            _txt_level.visible = false;
            // Formatted by LanguageManager.ConvertNum when convertNum is set, otherwise printed
            // raw, including -1 when no count was given.
            string count = _convertNum ? LanguageManager.ConvertNum(_itemCount) : _itemCount.ToString();
            if (_myOwn)
            {
                long myCount = _myCount;
                // A zero owned amount means none was passed in, so it is read live: inlay
                // fragments from their own model, other items from the item model.
                if (myCount == 0)
                {
                    if (_itemMeta.Kind == EnumItemKind.FRAGMENT_INLAY)
                    {
                        myCount = Singleton<FragmentInlayModel>.Instance.GetItemCount(_itemMeta.ItemIdx);
                    } else
                    {
                        myCount = Singleton<ItemModel>.Instance.GetItemCount(_itemMeta.ItemIdx);

                    }
                }
                string myCountStr = _convertNum ? LanguageManager.ConvertNum(myCount) : myCount.ToString();
                // Ownership mode shows owned over needed, e.g. owned 5 and count 6 give "5/6".
                _txt_count.text = myCountStr + "/" + count;
            }
            else
            {
                _txt_count.text = count;
            }
            // Always shown in ownership mode; otherwise shown only for counted kinds with a
            // positive count, so the default -1 hides it.
            _txt_count.visible = _myOwn || (isHadCount && _itemCount > 0) ? true : false;
        }

        // Runs last, so an icon level from the table replaces any rune or inlay level set above.
        UpdateIconLv();
    }

    private void UpdateRuneLvIcon()
    {
        //符文 显示星级
        if (_itemData != null)
        {
            _runeLevelload.url = Singleton<UIHelper>.Instance.GetRuneLevelIcon(_itemData.GetRuneLevel());
            _runeLevelload.visible = true;
        }
        SetItemQuality();
    }
    void UpdateFragmentInlaryLevel()
    {
        List<int> typeValues = Singleton<ItemModel>.Instance.GetFragmentInlayTypeValue(_itemMeta.TypeValue);
        int lv = 0;
        // The inlay type value is used only when it splits into exactly three numbers. Index 1 is
        // the level shown, e.g. [x, 3, y] shows the level-3 icon. Any other length shows no level
        // icon.
        if(typeValues.Count == 3)
        {
            lv = typeValues[1];
            int jieduan = typeValues[2];
            _runeLevelload.url = Singleton<UIHelper>.Instance.GetRuneLevelIcon(lv);
            _runeLevelload.visible = true;
        }
        SetItemQuality();
    }


    public void UpdateEquip()
    {
        // The override quality wins when set; otherwise the table value is used.
        int quality = _itemQuality == -1 ? _itemMeta.Quality : _itemQuality;

        int itemStar = 0;
        int strengthenLv = 0;
        int awakenStar = 0;
        // Star, strengthen and awaken values come from the owned instance, so equipment known only
        // from the table shows zeros.
        if (_itemData != null)
        {
            itemStar = _itemData.GetEquipStar();
            strengthenLv = _itemData.GetEquipStrengthenLv();
            awakenStar = _itemData.GetAwakenStar();
        }

        //金装
        if (_itemMeta.Kind == EnumItemKind.GOLD_EQUIP)
        {
            ItemEquipMeta equipMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemEquipDB, _itemMeta.ItemIdx) as ItemEquipMeta;
            if (_playerDetailInfo == null)
            {
                strengthenLv = Singleton<GoldEquipModel>.Instance.GetGridStrengthLv((int)equipMeta.EquipPos, equipMeta.Grade);
                
            }
            else
            {
                _playerDetailInfo.playerGoldEguipStrengThenLevel.TryGetValue((int)equipMeta.EquipPos, out strengthenLv);
               
            }
        }
        
        
        //挑战装备
        if (_itemMeta.Kind == EnumItemKind.CHALLENGER_EQUIP)
        {
            if (_itemData != null)
            {
                awakenStar = _itemData.GetChallengerAwakenStar();
            }
            ItemEquipMeta equipMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemEquipDB, _itemMeta.ItemIdx) as ItemEquipMeta;
            if (_playerDetailInfo == null)
            {
                strengthenLv = Singleton<ChallengerEquipModel>.Instance.GetGridStrengthLv((int)equipMeta.EquipPos, equipMeta.Grade);

            }
            else
            {
                _playerDetailInfo.playerChallengerEguipStrengThenLevel.TryGetValue((int)equipMeta.EquipPos, out strengthenLv);

            }
        }

        // The quality-font icon is chosen from the item's star count, not from its quality.
        _loader_qualityFont.url = Singleton<UIHelper>.Instance.GetItemQualityFontUrl(itemStar);
        _loader_qualityFont.visible = true;

        _loader_quality.url = Singleton<UIHelper>.Instance.GetEquipBgByTier(quality);

        SetCTFrame(quality);

        _strengthLevelText.text = strengthenLv.ToString();
        // Badges appear only above their thresholds. For example, strengthen 5 with threshold 0
        // shows "5", while awaken 1 with _showStarLv 1 stays hidden.
        _strengthLevel.visible = strengthenLv > _strengthenLv ? true : false;
        _starLevelText.text = awakenStar.ToString();
        _starLevel.visible = awakenStar > _showStarLv ? true : false;

        // The animated clip plays for table quality 4 and above, ignoring the override.
        if (_itemMeta.Quality >= 4)
        {
            _movieClip.playing = true;
            _movieClip.visible = true;
        }
        else
        {
            _movieClip.playing = false;
            _movieClip.visible = false;
        }
    }

    /// <summary>
    /// 装备所需属性
    /// </summary>
    public void MeetNeedAttr()
    {
        // Grays the slot if any required attribute value exceeds the hero's current value,
        // stopping at the first one that fails. An item with no requirements stays ungrayed. Needs
        // _itemMeta to be set.
        ItemEquipMeta itemEquip = Singleton<DaoManager>.Instance.Query(DBName.ItemEquipDB, _itemMeta.ItemIdx) as ItemEquipMeta;
        if (itemEquip.NeedAttrPoints.Count > 0)
        {
            foreach (var iter in itemEquip.NeedAttrPoints)
            {
                PropCode propCode = (PropCode)iter.Key;
                if (Singleton<HeroModel>.Instance.GetIntProp(propCode) < iter.Value)
                {
                    grayed = true;
                    return;
                }
            }
        }
        grayed = false;
    }

    public void SetItemQuality()
    {
        // Plain items get only the tier background and frame; the quality font is cleared.
        int quality = _itemQuality == -1 ? _itemMeta.Quality : _itemQuality;

        _loader_qualityFont.url = "";
        _loader_quality.url = Singleton<UIHelper>.Instance.GetEquipBgByTier(quality);
        SetCTFrame(quality);
    }
    /// <summary>
    /// 设置隐藏左下角计数文本
    /// </summary>
    public void HideCount()
    {
        // Equipment kinds are skipped because their text slot shows the level, not a count.
        if (_itemMeta.Kind != EnumItemKind.EQUIP && _itemMeta.Kind != EnumItemKind.GOLD_EQUIP && _itemMeta.Kind != EnumItemKind.CHALLENGER_EQUIP)
            _txt_count.visible = false;
    }
    /// <summary>
    /// 设置左下角个数
    /// </summary>
    /// <param name="str"></param>
    public void SetCountText(string str)
    {
        // For non-equipment, replaces the count with the caller's text and hides the level text;
        // equipment ignores the call.
        if (_itemMeta.Kind != EnumItemKind.EQUIP && _itemMeta.Kind != EnumItemKind.GOLD_EQUIP && _itemMeta.Kind != EnumItemKind.CHALLENGER_EQUIP)
        {
            _txt_count.text = str;
            _txt_count.visible = true;
            _txt_level.visible = false;
        }
    }
    /// <summary>
    /// 设置强化等级
    /// </summary>
    /// <param name="strengthenLv"></param>
    public void SetStrengthenLv(int strengthenLv)
    {
        // Also raises the threshold that UpdateEquip uses, so a later refresh shows the strengthen
        // badge only for levels above this value.
        _strengthenLv = strengthenLv;
        _strengthLevelText.text = _strengthenLv.ToString();
        _strengthLevel.visible = true;
    }
    /// <summary>
    /// 影藏强化等级
    /// </summary>
    public void SetStengLvVisible()
    {
        _strengthLevel.visible = false;
    }

    /// <summary>
    /// 设置控制器 eEquipBG为边框颜色切换控制器
    /// </summary>
    public void SetCTFrame(int quality)
    {
        // Frame index is 1 for quality below 5 and 0 for 5 and above, e.g. quality 3 selects 1 and
        // quality 6 selects 0.
        _ctFrame.selectedIndex =  quality < 5 ? 1 : 0;
    }

    public void SetQualityFontScale(float scale)
    {
        _loader_qualityFont.SetScale(scale, scale);
    }

    public void ShowBG(bool show)
    {
        _bg.alpha = show ? 1 : 0;
    }

    public void ShowBG2(bool show)
    {
        _bg2.alpha = show ? 1 : 0;
    }

    public void ShowFlashEff()
    {
        // The first call creates the wrapper and starts the async load. Later calls hide and
        // re-show the existing wrapper rather than loading the prefab again.
        if (null == _fx_Falsh)
        {
            _fx_Falsh = new GoWrapper();
            // The offset and scale place the prefab inside _effParent.
            ShowEffectInUI(_fx_Falsh, _effParent, fx_baoxianglingqu, new Vector3(50f, -50, 0f), new Vector3(50f, 50f, 50f));
        }
        else
        {
            _fx_Falsh.visible = false;
            _fx_Falsh.visible = true;
        }
    }

    public void HideFlashEff()
    {
        if (null != _fx_Falsh)
        {
            _fx_Falsh.visible = false;
        }
    }


    public void SetBgType(int type)
    {
        _ctBgType.selectedIndex = type;
    }

    public void AddClickShowTip()
    {
        // Set replaces any previous handler, so repeated calls do not stack; Clear removes it
        // again.
        onClick.Set(OnClickCall);
    }

    public void SetAdd(bool isAdd)
    {
        _cAdd.selectedIndex = isAdd ? 1 : 0;
    }

    public void SetCTPromote(EnumEquipPromote promote)
    {
        // The controller page index equals the enum value, so the controller's pages must follow
        // the enum order.
        _ctPromote.selectedIndex = (int)promote;
    }

    public void SetPromote(int beforePow = 0, int alterPow = 0)
    {
        // With no scores given, compares this item against what is equipped in the same slot. Gold
        // and challenger gear come from their models, ornament and guard from the selected item,
        // and the rest from the equip model. Non-equipment, or a slot with no instance, returns
        // without changing the marker.
        if (beforePow == 0 && alterPow == 0)
        {
            if (_itemData != null
                && (_itemData.GetItemKind() == EnumItemKind.EQUIP
                    || _itemData.GetItemKind() == EnumItemKind.GOLD_EQUIP
                    || _itemData.GetItemKind() == EnumItemKind.CHALLENGER_EQUIP))
            {
                ItemEquipMeta meta = _itemData.GetEquipMeta();
                int job = (int)Singleton<HeroModel>.Instance.GetJob();
                // An item for another class is marked invalid, and the score comparison is
                // skipped.
                if (!meta.NeedJob.Contains(job))
                {
                    //NeedJob不匹配 职业不符
                    SetCTPromote(EnumEquipPromote.Invalid);
                    return;
                }
                int position = (int)meta.EquipPos;
                ItemPropertyData oldItemData;
                if (_itemData.GetItemKind() == EnumItemKind.GOLD_EQUIP)
                {
                    oldItemData = Singleton<GoldEquipModel>.Instance.GetEquipDataByPos(position);
                }else if (_itemData.GetItemKind() == EnumItemKind.CHALLENGER_EQUIP)
                {
                    oldItemData = Singleton<ChallengerEquipModel>.Instance.GetEquipDataByPos(position);
                }else if (meta.EquipPos == EnumEquipPos.WenShi)
                {
                    oldItemData = Singleton<OrnamentModel>.Instance.GetSelItem();
                }else if (meta.EquipPos == EnumEquipPos.Guard)
                {
                    oldItemData = Singleton<GuardModel>.Instance.GetSelItem();
                }
                else
                {
                    oldItemData = Singleton<EquipModel>.Instance.GetEquipDataByPos(position);
                }
                // With nothing equipped, beforePow stays 0, so any positive score counts as an
                // upgrade.
                if (oldItemData != null && beforePow == 0)
                {
                    beforePow = oldItemData.GetEquipScore();
                }
                alterPow = _itemData.GetEquipScore();
            }
            else
            {
                return;
            }
        }
        // Only a strictly higher score lifts, e.g. 1200 against 1000; equal scores show no marker.
        // Items flagged as equipped get the LiftAdd page, others get Lift.
        if (beforePow < alterPow)
        {
            if (_itemData.GetIsEquip())
            {
                SetCTPromote(EnumEquipPromote.LiftAdd);
            }
            else
            {
                SetCTPromote(EnumEquipPromote.Lift);
            }
        }
        else
        {
            SetCTPromote(EnumEquipPromote.None);
        }
    }

    public void OnClickCall()
    {
        // Runes pass their stored level in a RuneUnit; all other items pass the strengthen
        // threshold as the tooltip level. An empty slot does nothing.
        if (_itemMeta != null)
        {
            if (_itemMeta.Kind == EnumItemKind.RUNE)
            {
                RuneUnit runeUnit = new RuneUnit();
                runeUnit.Idx = _itemMeta.ItemIdx;
                runeUnit.Level = _runeLevel;
                Singleton<ToolManager>.Instance.ShowItemTip(_itemMeta.ItemIdx, null, ItemEquipTipSource.Preview, true, "", null, 0, 0, runeUnit, 0);
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowItemTip(_itemMeta.ItemIdx, null, ItemEquipTipSource.Preview, true, "", null, 0, 0, null, _strengthenLv);
            }
        }
    }

    void SetFlagShow(bool isShow)
    {
        _loaderFlag.visible = isShow;
    }

    void ShowEffectInUI(GoWrapper goWrapper, GGraph graph, string effPath, Vector3 pos, Vector3 scale)
    {
        // Loading is asynchronous: the wrapper is attached to the graph only when the prefab
        // arrives, and a failed load leaves the graph empty.
        MonoSingleton<GameObjectMgr>.Instance.LoadGameObjectAsync(effPath, (go, info) =>
        {
            if (go != null)
            {
                go.SetActive(true);
                go.transform.localPosition = pos;
                go.transform.localScale = scale;
                goWrapper.SetWrapTarget(go, false);
                graph.SetNativeObject(goWrapper);
            }
        });
    }

    public void SetShowGoldSolt(bool isShow, int pos, int grade)
    {
        _goldSolt.visible = isShow;
        if (isShow)
        {
            // Index 0 when the slot's unlock grade is below the required grade, otherwise 1. This
            // matches SetLock, where 0 means locked.
            _cGoldSlot.selectedIndex = Singleton<GoldEquipModel>.Instance.GetGridUnLockGrade(pos) < grade ? 0 : 1;
        }

    }
    //挑战装备部分
    public void SetShowChallengerSolt(bool isShow, int pos, int grade)
    {
        // Same check as the gold slot but against the challenger model; both share _goldSolt and
        // its controller.
        _goldSolt.visible = isShow;
        if (isShow)
        {
            _cGoldSlot.selectedIndex = Singleton<ChallengerEquipModel>.Instance.GetGridUnLockGrade(pos) < grade ? 0 : 1;
        }

    }

    public void SetPlayerDetailInfo(PlayerDetailInfo playerDetailInfo)
    {
        // Must be set before SetData to affect the strengthen level drawn; Clear drops it.
        _playerDetailInfo = playerDetailInfo;
    }


    public void ShowFlowingLight()
    {
        _flowingLight.url = flowingLightUrl;
        _flowingLight.visible = true;
    }

    public void HideFlowingLight()
    {
        _flowingLight.visible = false;
    }


    public void SetLock(bool isShow, bool isLock)
    {
        // Shares the slot group with the gold and challenger checks, so whichever of these runs
        // last decides what shows.
        _goldSolt.visible = isShow;
        if (isShow)
        {
            _cGoldSlot.selectedIndex = isLock ? 0 : 1;
        }

    }

    public void UpdateLockForItemPropertyData()
    {
        // Index 2 means locked and 0 unlocked. The equipment lock is checked first. Only if that
        // leaves the slot unlocked are inlay fragments and runes checked against the item lock
        // list. Requires _itemData to be set.
        UpdateEquipLock();
        if (_cLock.selectedIndex != 2)
        {
            ItemMeta itemMeta = _itemData.GetItemMeta();
            if (itemMeta != null)
            {
                if (itemMeta.Kind == EnumItemKind.FRAGMENT_INLAY || itemMeta.Kind == EnumItemKind.RUNE)
                {
                    _cLock.selectedIndex = Singleton<ItemModel>.Instance.IsLockItem(_itemMeta.ItemIdx) ? 2 : 0;
                }
            }
        }
    }
    /// <summary>
    /// 更新装备锁定状态
    /// </summary>
    public void UpdateEquipLock()
    {
        // With no instance or unique id there is nothing to look up, so the slot shows unlocked.
        if (_itemData == null || _itemData.GetUniqueId() == 0)
        {
            _cLock.selectedIndex = 0;
            return;
        }
        _cLock.selectedIndex = Singleton<EquipModel>.Instance.IsLockEquiped(_itemData.GetUniqueId()) ? 2 : 0;
    }

    public void UpdateItemLock()
    {
        // Locks by item id rather than by instance, for slots filled from table data.
        if (_itemMeta == null)
        {
            _cLock.selectedIndex = 0;
            return;
        }
        _cLock.selectedIndex = Singleton<ItemModel>.Instance.IsLockItem(_itemMeta.ItemIdx) ? 2 : 0;
    }

    // 15级以后，符文换等级修改为翅膀等级、随机星级==品级（大雷） 刷新
    private void UpdateWingEquip()
    {
        // Without an equip entry the method returns early, leaving the stars hidden and no quality
        // background set.
        ItemEquipMeta itemEquip = Singleton<DaoManager>.Instance.Query(DBName.ItemEquipDB, _itemMeta.ItemIdx) as ItemEquipMeta;
        if (itemEquip == null)
            return;
        _comStars = new WingComStars(_wingStar);
        _comStars.Refresh(itemEquip.StarLevel);
        _wingStar.visible = true;
        // The rune-level loader doubles as the wing grade display.
        SetRuneLevel(itemEquip.Grade);

        var quality = _itemQuality == -1 ? _itemMeta.Quality : _itemQuality;

        _loader_quality.url = Singleton<UIHelper>.Instance.GetEquipBgByTier(quality);

        SetCTFrame(quality);

        if (_itemMeta.Quality >= 4)
        {
            _movieClip.playing = true;
            _movieClip.visible = true;
        }
        else
        {
            _movieClip.playing = false;
            _movieClip.visible = false;
        }
    }

    void UpdateIconLv()
    {
        // Any positive icon level from the table shows its icon; zero or less leaves the loader as
        // the kind handler left it.
        if (_itemMeta != null && _itemMeta.IconLv > 0)
        {
            _runeLevelload.url = Singleton<UIHelper>.Instance.GetRuneLevelIcon(_itemMeta.IconLv);
            _runeLevelload.visible = true;
        }
    }
}
#endregion


/// <summary>
/// Cost entry: an item slot that opens its tooltip on click, plus a text built by GetCostStr from
/// the owned and needed amounts.
/// </summary>
public class CommonItemCostCom : GButton
{
    public const string URL = "ui://Common/CommonItemCostCom";

    CommonItemCom _comItem;
    GTextField _txtCount;

    public CommonItemCom comItem
    {
        get
        {
            return _comItem;
        }
    }
    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);
        _comItem = GetChild("comItem").asCom as CommonItemCom;
        // The tip handler stays until the slot's Clear runs, which happens when an id has no table
        // entry.
        _comItem.AddClickShowTip();

        _txtCount = GetChild("txtCount").asTextField;
    }

    public void SetData(int itemId, int needCount)
    {
        _comItem.SetData(itemId);
        // The owned amount is summed over all bag types.
        long myCount = Singleton<ItemModel>.Instance.GetItemCountAllTypeBag(itemId);
        _txtCount.text = Singleton<ToolManager>.Instance.GetCostStr(myCount, needCount);
    }

    public void SetData(ItemInfo itemInfo)
    {
        _comItem.SetData(itemInfo.itemId);
        var myCount = Singleton<ItemModel>.Instance.GetItemCountAllTypeBag(itemInfo.itemId);
        _txtCount.text = Singleton<ToolManager>.Instance.GetCostStr(myCount, itemInfo.itemCount);
    }

    public void SetCount(int myCount, int needCount)
    {
        _txtCount.text = Singleton<ToolManager>.Instance.GetCostStr(myCount, needCount);
    }

    public void SetRuneData(int itemId, int needCount, int runeLevel)
    {
        _comItem.SetData(itemId);
        // Only runes at exactly this level count toward the owned amount.
        long myCount = Singleton<RuneModel>.Instance.GetRuneCountWithLevel(itemId, runeLevel);
        _txtCount.text = Singleton<ToolManager>.Instance.GetCostStr(myCount, needCount);
        // Runs after SetData because the refresh hides the level loader.
        _comItem.SetRuneLevel(runeLevel);
    }
}

/// <summary>
/// Compact icon with a number label; the count is printed raw.
/// </summary>
public class CommonItemCountCom : GLabel
{
    public const string URL = "ui://Common/CommonItemCountCom";

    GLoader _icon;
    GTextField _title;

    ItemMeta _itemMeta;

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);
        _icon = GetChild("icon").asLoader;
        _title = GetChild("title").asTextField;
    }

    public void SetData(int itemId, int count, bool isClickShowTips = true)
    {
        // Needs a valid id, because the icon is read straight from the entry returned by this
        // lookup.
        _itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta;
        _icon.url = _itemMeta.IconId;
        _title.text = count.ToString();
        // With tips on, the icon takes touches and gets a single handler; with tips off, it
        // ignores touches and all its click handlers are removed.
        if (isClickShowTips)
        {
            _icon.touchable = true;
            _icon.onClick.Set(OnClickIcon);
        }
        else
        {
            _icon.touchable = false;
            _icon.onClick.Clear();
        }
    }

    void OnClickIcon()
    {
        if (_itemMeta != null)
        {
            Singleton<ToolManager>.Instance.ShowItemTip(_itemMeta.ItemIdx);
        }
    }
    public void SetCountAlpha(float value)
    {
        _title.alpha = value;
    }
}
