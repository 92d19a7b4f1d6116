/*
 * Shows one equipment slot that wraps a common item cell. It adds a position background icon, an
 * equipment name and greying for unmet attribute requirements. Data arrives through one of two
 * SetData overloads: from full item properties, or from a static item meta with no properties. A
 * click on slot position 14 or 15 opens a dedicated panel if that function is unlocked. Otherwise,
 * the click shows the item tip when properties exist, or passes to the inner item cell. Both
 * SetData overloads and Clear reset the position to 0, so SetPosIndex has to be called after them.
 */
using FairyGUI;
using GameFramework;
using Module.Info;

public class CommonEquipCom : GButton
{
    public const string URL = "ui://Common/CommonEquipCom";

    private const string posBgPath = "ui://Common/pos";

    private CommonItemCom _itemCom;

    /// <summary>
    /// 部位的背景图
    /// </summary>
    private GObject _bg;

    /// <summary>
    /// 部位的文字
    /// </summary>
    private GLoader _posIcon;

    /// <summary>
    /// 装备名字
    /// </summary>
    private GTextField _equipName;

    /// <summary>
    /// 物品的属性
    /// </summary>
    private ItemPropertyData _itemData;

    /// <summary>
    /// tips的来源
    /// </summary>
    private ItemEquipTipSource _tipsSource;

    /// <summary>
    /// 装备的位置
    /// </summary>
    private int _equipPos;

    /// <summary>
    /// Null after Clear or after SetData(ItemMeta), so callers must check it before use.
    /// </summary>
    public ItemPropertyData itemData { get { return _itemData; } }

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        _itemCom = GetChild("com_item").asCom as CommonItemCom;
        _itemCom.SetBgType(ItemBgType.ItemBg_Bg1);
        _bg = GetChild("bg");
        _posIcon = GetChild("posIcon").asLoader;
        _equipName = GetChild("equipName").asTextField;
        // Set makes the tip handler the only click listener; RemoveOnClick takes it off again.
        onClick.Set(OnClickTips);
    }

    void OnClickTips()
    {
        // Position 14 or 15 opens its own panel when the function check passes. When the check
        // fails, the method still returns, so no item tip is shown.
        if (_equipPos == 14)
        {
            if (Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.WenShi, false))
            {
                MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.OrnamentView);
            }
            return;
        }
        else if (_equipPos == 15)
        {
            if (Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Guard, false))
            {
                MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GuardView);
            }
            return;
        }

        // Meta-only slots have no property data, so the click is handed to the inner item cell's
        // own handler.
        if (_itemData != null)
        {
            Singleton<ToolManager>.Instance.ShowItemTip(_itemData, _tipsSource);
        }
        else
        {
            _itemCom.OnClickCall();
        }
    }

    /// <summary>
    /// 清理
    /// </summary>
    public void Clear()
    {
        _itemCom.Clear();
        _itemCom.ShowBG(false);
        _itemCom.grayed = false;
        _itemData = null;
        _equipName.text = "";
        _equipPos = 0;
    }

    public void RemoveOnClick()
    {
        onClick.Remove(OnClickTips);
    }

    /// <summary>
    /// 设置物品
    /// </summary>
    /// <param name="itemProperty"></param>
    public void SetData(ItemPropertyData itemData, ItemEquipTipSource tipsSource = ItemEquipTipSource.Preview, bool showLock = true)
    {
        if(itemData == null)
        {
            Clear();
            return;
        }

        _itemData = itemData;
        _tipsSource = tipsSource;

        // A bag source always shows the lock, overriding the showLock argument.
        if (tipsSource == ItemEquipTipSource.Bag)
        {
            _itemCom.SetData(itemData, showLock: true);
        }
        else
        {
            _itemCom.SetData(itemData, showLock: showLock);
        }
        _itemCom.ShowBG(true);
        
        // This clears any earlier SetPosIndex, so a reused slot does not keep opening the position
        // 14 or 15 panel.
        _equipPos = 0;

        // Only this overload runs the requirement check. The meta overload leaves the greyed state
        // as it was.
        UpdateUI();
    }

    /// <summary>
    /// 设置物品
    /// </summary>
    /// <param name="pos"></param>
    public void SetData(ItemMeta itemMeta)
    {
        if (itemMeta == null)
        {
            Clear();
            return;
        }
        _tipsSource = ItemEquipTipSource.Preview;
        _itemData = null;

        _itemCom.SetData(itemMeta.ItemIdx);
        _itemCom.ShowBG(true);

        _equipPos = 0;
    }

    public void SetPosIndex(EnumEquipPos enumEquipPos)
    {
        _equipPos = (int)enumEquipPos;
    }

    /// <summary>
    /// 刷新UI
    /// </summary>
    public void UpdateUI()
    {
        MeetNeedAttr();
    }

    /// <summary>
    /// Requires _itemData, because it reads the equipment config from it. The slot greys on the
    /// first required attribute where the hero's value falls below the needed amount. If every
    /// requirement is met, or there are none, the greying is cleared. For example, a requirement of
    /// 50 against a hero value of 40 greys the slot.
    /// </summary>
    public void MeetNeedAttr()
    {
        var config = _itemData.GetEquipMeta();
        if (config.NeedAttrPoints.Count > 0)
        {
            foreach (var item in config.NeedAttrPoints)
            {
                if (Singleton<HeroModel>.Instance.GetIntProp((PropCode)item.Key) < item.Value)
                {
                    _itemCom.grayed = true;
                    return;
                }
            }
        }
        _itemCom.grayed = false;
    }

    public void ResetItemComGrayed()
    {
        _itemCom.grayed = false;
    }

    /// <summary>
    /// 设置底盘的数字图标
    /// </summary>
    /// <param name="pos"></param>
    public void SetPosBg(int pos)
    {
        _bg.visible = true;
        _posIcon.visible = true;

        using (GameFramework.zstring.Block())
        {
            _posIcon.url = GameFramework.zstring.Concat((GameFramework.zstring)posBgPath, (GameFramework.zstring)pos).Intern();
        }
    }

    public void SetEquipName(int equipPos)
    {
        // The language key is built from the position, so position 3 reads the EquipPos_3 entry.
        _equipName.text = LanguageManager.Get(string.Format("EquipPos_{0}", equipPos));
    }

    /// <summary>
    /// 设置品质框中文字大小
    /// </summary>
    /// <param name="scale"></param>
    public void SetQualityFontScale(float scale)
    {
        _itemCom.SetQualityFontScale(scale);
    }

    /// <summary>
    /// 设置槽背景显示隐藏
    /// </summary>
    public void SetBgVisible(bool isShow)
    {
        _bg.visible = isShow;
    }

    /// <summary>
    /// 设置末尾图标大小
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    public void SetPosSize(int x, int y)
    {
        _posIcon.SetSize(x, y);
    }

    /// <summary>
    /// 是否显示背景2
    /// </summary>
    public void ShowBG2(bool show)
    {
        _itemCom.ShowBG2(show);
    }

    /// <summary>
    /// 是否显示金钢石星级
    /// </summary>
    public void ShowGradeSlot(bool show = false, int pos = 0, int grade = 0)
    {
        _itemCom.SetShowGoldSolt(show, pos, grade);
    }

    /// <summary>
    /// 是否显示金钢石星级
    /// </summary>
    public void ShowChallengerEquipGradeSlot(bool show = false, int pos = 0, int grade = 0)
    {
        _itemCom.SetShowChallengerSolt(show, pos, grade);
    }

    /// <summary>
    /// 显示闪光特效
    /// </summary>
    public void ShowFlashEff()
    {
        _itemCom.ShowFlashEff();
    }

    /// <summary>
    /// 隐藏闪光特效
    /// </summary>
    public void HideFlashEff()
    {
        _itemCom.HideFlashEff();
    }

    /// <summary>
    /// 显示光效
    /// </summary>
    public void ShowFlowingLight()
    {
        _itemCom.ShowFlowingLight();
    }

    /// <summary>
    /// 隐藏光效
    /// </summary>
    public void HideFlowingLight()
    {
        _itemCom.HideFlowingLight();
    }

    /// <summary>
    /// 设置玩家详细信息（查看其他人的装备）
    /// </summary>
    public void SetPlayerDetailInfo(PlayerDetailInfo playerDetailInfo)
    {
        _itemCom.SetPlayerDetailInfo(playerDetailInfo);
    }
}
