/*
 * Shows the possible results of one rune composite recipe with each result's chance, plus the
 * share returned on failure. OnShow takes the recipe, fills the list through InitView and, one
 * frame later, makes the panel visible and moves it to the pointer position. InitView parses the
 * recipe's "id:weight" list, turns the weights into percentages truncated to two decimals, and
 * sorts the rows. The list renderer then draws each row from that stored data.
 */
using System;
using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// 符文合成信息界面
/// </summary>
public class RuneCompoundInfoView : UIPanelBase
{
    #region 界面组件

    private MidRuneCompoundInfoView _uiMid;
    /// <summary>
    /// One list row: the result item, its raw weight, the rune level to display and the formatted
    /// chance text.
    /// </summary>
    private struct ItemProData
    {
        public int itemID;
        public ItemMeta itemMeta;
        public int itemPro;
        public int runeLv;
        public string strPro;
    }

    #endregion

    #region 变量
    /// <summary>
    /// 使用的合成表单张
    /// </summary>
    private RuneCompositeMeta _curFragmentCompositeMeta;
    /// <summary>
    /// Rows built by InitView and read by index in OnListItemRenderer.
    /// </summary>
    private List<ItemProData> _listItemProData;
    #endregion

    public override void OnInitUIMid()
    {
        _uiMid = new MidRuneCompoundInfoView(view);
        InitAlphaMaskLayer();
        InitMaskOnClickClose();
        _uiMid.listItem.itemRenderer = OnListItemRenderer;
    }

    public override void OnAddUIListener() { }
    public override void OnRemoveUIListener() { }

    /// <summary>
    /// 重写展示函数（数据 = RuneCompositeMeta）
    /// </summary>
    public override void OnShow(object obj = null)
    {
        // The recipe is cleared first so a bad argument cannot leave the previous recipe on
        // screen. A null or wrong type hides the panel.
        _curFragmentCompositeMeta = null;

        if (obj is RuneCompositeMeta)
        {
            _curFragmentCompositeMeta = obj as RuneCompositeMeta;
        }

        if (_curFragmentCompositeMeta == null)
        {
            Hide();
            return;
        }

        // The panel stays hidden while the list is filled and is shown in the next frame, when it
        // is also moved to the pointer position.
        view.visible = false;
        InitView();

        Singleton<TimeManager>.Instance.DelayDoByFrame(1, () =>
        {
            view.visible = true;
            Singleton<UIHelper>.Instance.SetUItoFingerPos(view);
        });
    }

    public override void OnEnable() { }
    public override void OnHide() { }
    public override void OnDisable() { }

    /// <summary>
    /// 初始化界面数据
    /// </summary>
    private void InitView()
    {
        int failRetPro = _curFragmentCompositeMeta.FailRetPro;
        // FailRetPro is divided with integer division. For example, 5000 gives 50 and 2550 gives
        // 25.
        _uiMid.textDes.text = LanguageManager.GetFormat("FragmentInlayText_39", failRetPro/100);

        _listItemProData = new List<ItemProData>();

        //道具合成概率
        string[] str_itempro = _curFragmentCompositeMeta.CompItem.Split(",");
        int sum_pro = 0;
        for (int i = 0; i < str_itempro.Length; i++)
        {
            string[] str_ = str_itempro[i].Split(":");
            int itemid = int.Parse(str_[0]);
            int itempro = int.Parse(str_[1]);
            sum_pro += itempro;
        }
        //分母为0情况
        if (sum_pro == 0)
        {
            _uiMid.listItem.numItems = 0;
            return;
        }

        decimal sum_allpro = 0;
        for (int i = 0; i < str_itempro.Length; i++)
        {
            string[] str_ = str_itempro[i].Split(":");
            int itemid = int.Parse(str_[0]);
            int itempro = int.Parse(str_[1]);


            ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemid) as ItemMeta;
            // Each weight is scaled to hundredths of a percent and truncated. For example, weights
            // 1 and 2 give a total of 3: 1/3·10000 = 3333.33 truncates to 3333, shown as 33.33%,
            // and 2 gives 66.66%. The shown values can therefore add up to less than 100.
            decimal item_pro = itempro / (decimal)sum_pro * 100 * 100;
            item_pro = Math.Truncate(item_pro) / 100;

            sum_allpro += item_pro;

            ItemProData data = new ItemProData();
            data.itemID = itemid;
            data.itemMeta = itemMeta;
            data.itemPro = itempro;
            data.runeLv = _curFragmentCompositeMeta.CompositeLevel;
            data.strPro = string.Format("{0}%", item_pro);

            _listItemProData.Add(data);
        }

        // Sorts by ascending weight, with ties broken by item id, so the rarest results come
        // first.
        _listItemProData.Sort((a, b) =>
        {
            return a.itemPro != b.itemPro ? a.itemPro.CompareTo(b.itemPro) : a.itemID.CompareTo(b.itemID);
        });

        if (_listItemProData.Count > 0)
        {
            _uiMid.listItem.numItems = _listItemProData.Count;
            // The list scrolls back to the first row so a reused panel starts at the top.
            _uiMid.listItem.ScrollToView(0);
        }
        else
        {
            _uiMid.listItem.numItems = 0;
        }
    }

    /// <summary>
    /// 渲染列表子物件
    /// </summary>
    private void OnListItemRenderer(int index, GObject item)
    {
        GComponent gcom = item as GComponent;
        CommonItemCom itemCom = gcom.GetChild("itemCom") as CommonItemCom;
        GTextField textName = gcom.GetChild("textName").asTextField;
        GTextField textPro = gcom.GetChild("textPro").asTextField;

        ItemProData itemData = _listItemProData[index];
        // Every row shows the same rune level, the recipe's CompositeLevel.
        itemCom.SetData(itemData.itemMeta, -1, false, true);
        itemCom.SetRuneLevel(itemData.runeLv);
        itemCom.AddClickShowTip();
        textName.text = itemData.itemMeta.Name;
        textPro.text = itemData.strPro;
    }
}
