/*
 * Shows the pet book tab: a grid of every book pet, filterable by element, plus the book's level,
 * experience bar and the attribute bonuses at the current and next book level. OnCreate wires the
 * element tabs, the two list renderers and the upgrade button, and OnShow loads the book pets and
 * draws everything through InitView. The upgrade button only sends a request; the tab redraws when
 * the exp or level change events registered in OnAddUIListener arrive. Each grid cell can open
 * PetBookPreviewView for its pet.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using NetCmd;
using UnityEngine;

public class PetBookSubView : UISubViewBase
{
    private MidPetBookSubView _uiMid;
    /// <summary>
    /// Background sprite per quality. Qualities 1 to 6 each have an entry, and the dictionary
    /// indexer in ListItemsRenderer throws KeyNotFoundException for any other value.
    /// </summary>
    private Dictionary<int, string> _dicItemBgForQuality = new Dictionary<int, string>();
    private List<PetMeta> _petMetas = new List<PetMeta>();
    private List<PetMeta> _showPetMetas = new List<PetMeta>();
    /// <summary>
    /// Current element filter: a ctProp page name, or AllKey to show every pet. It starts at
    /// AllKey, and OnCreate selects tab 0.
    /// </summary>
    private string nowSelProp = "All";
    private const string AllKey = "All";
    /// <summary>
    /// Rebuilt by UpdateBookAttrInfo and read by row index in ListAttrRenderdr.
    /// </summary>
    private List<PetAttrChange> _bookAttrChangeList;

    /// <summary>
    /// One attribute row with its value at the current and the next book level; 0 means that level
    /// has no entry for the attribute.
    /// </summary>
    public struct PetAttrChange
    {
        public int AttrID;
        public int CurValue;
        public int NextValue;
    }
    public override void OnInitUIMid()
    {
        _uiMid = new MidPetBookSubView(view);
    }

    public override void OnCreate(object obj = null)
    {
        _dicItemBgForQuality.Add(1, "ui://Pet/pzkd_p4");
        _dicItemBgForQuality.Add(2, "ui://Pet/pzkd_p3");
        _dicItemBgForQuality.Add(3, "ui://Pet/pzkd_p2");
        _dicItemBgForQuality.Add(4, "ui://Pet/pzkd_p5");
        _dicItemBgForQuality.Add(5, "ui://Pet/pzkd_p6");
        _dicItemBgForQuality.Add(6, "ui://Pet/pzkd_p7");

        // Every tab button present at creation gets the same handler, and each tab's own ctProp
        // page carries its filter value.
        for (int i = 0; i < _uiMid.propList.numItems; i++)
        {
            _uiMid.propList.GetChildAt(i).asButton.onClick.Add(OnClickPropItem);
        }

        // Selects tab 0 without scrolling it into view.
        _uiMid.propList.AddSelection(0, false);
        _uiMid.listItems.itemRenderer = ListItemsRenderer;

        _uiMid.listAttr.itemRenderer = ListAttrRenderdr;
        _uiMid.btnUpLevel.onClick.Set(OnBtnClickUpLevel);
    }

    public override void OnShow(object obj = null)
    {
        InitView();
    }

    public override void OnHide() { }
    public override void OnAddUIListener()
    {
        AddListener(UIEventType.OnPetBookExpChanged, OnPetBookExpChanged);
        AddListener(UIEventType.OnPetBookLevelChanged, OnPetBookLevelChanged);
    }
    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnPetBookExpChanged, OnPetBookExpChanged);
        RemoveListener(UIEventType.OnPetBookLevelChanged, OnPetBookLevelChanged);
    }
    private void OnPetBookExpChanged(object obj)
    {
        UpdateBookInfo();
    }
    /// <summary>
    /// A level change affects both the bar and the attribute table, while an exp change affects
    /// only the bar.
    /// </summary>
    private void OnPetBookLevelChanged(object obj)
    {
        UpdateBookInfo();
        UpdateBookAttrInfo();
    }
    #region  监听事件

    private void OnClickPropItem(EventContext context)
    {
        // The list is rebuilt only when the filter really changes.
        string selProp = (context.sender as GButton).GetController("ctProp").selectedPage;
        if(selProp != nowSelProp)
        {
            nowSelProp = selProp;
            UpdatePetList();
        }
    }

    private void OnBtnClickUpLevel(EventContext context)
    {
        // The max-level check comes first, so at max level that tip wins even with full exp. The
        // request is sent only once curExp reaches curLevelMaxExp; for example, 80 / 100 shows the
        // not-enough tip.
        int curExp = Singleton<PetModel>.Instance.GetBookCurExp();
        int curLevelMaxExp = Singleton<PetModel>.Instance.GetBookCurLevelMaxExp();
        if(Singleton<PetModel>.Instance.IsBookMaxLevel())
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PetBook_1"));
            return;
        }
        if(curExp < curLevelMaxExp)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PetBook_2"));
            return;
        }
        Singleton<PetModule>.Instance.SendPetBookUpgrade();
    }
    #endregion

    void InitView()
    {
        _uiMid.ctrlType.selectedIndex = 1;
        // Fetched once per show; tab switches only refilter this list.
        _petMetas = Singleton<PetModel>.Instance.GetPetMetaInBook();
        UpdatePetList();
        UpdateBookInfo();
        UpdateBookAttrInfo();
    }

    void UpdateView()
    {

    }

    void UpdatePetList()
    {
        _showPetMetas.Clear();
        for(int i = 0; i < _petMetas.Count; i++)
        {
            // The filter compares the enum's name with the tab's page name.
            if(_petMetas[i].ElementProperty.ToString() == nowSelProp || nowSelProp == AllKey)
            {
                _showPetMetas.Add(_petMetas[i]);
            }
        }

        // Order is higher BookPreviewStage first, then higher ElementProperty, then lower PetIdx.
        // For example, stages 5 and 3 put the stage-5 pet first whatever its element.
        _showPetMetas.Sort((PetMeta a, PetMeta b) => 
        {
            PetPropertyData petA = new PetPropertyData(new Google.Protobuf.Collections.RepeatedField<NetCmd.PerProperty>(), 0);
            petA.SetIntValue(PropCode.Attr_Pet_Idx, a.PetIdx);
            petA.DoInitMeta();
            petA.SetIntValue(PropCode.Attr_Pet_Level, a.BookPreviewLevel);
            petA.SetIntValue(PropCode.Attr_Pet_Stage, a.BookPreviewStage);

            PetPropertyData petB = new PetPropertyData(new Google.Protobuf.Collections.RepeatedField<NetCmd.PerProperty>(), 0);
            petB.SetIntValue(PropCode.Attr_Pet_Idx, b.PetIdx);
            petB.DoInitMeta();
            petB.SetIntValue(PropCode.Attr_Pet_Level, b.BookPreviewLevel);
            petB.SetIntValue(PropCode.Attr_Pet_Stage, b.BookPreviewStage);

            int stageA = a.BookPreviewStage;
            int stageB = b.BookPreviewStage;
            if(stageA == stageB)
            {
                if(a.ElementProperty == b.ElementProperty)
								{
									return a.PetIdx.CompareTo(b.PetIdx);
								}
                return b.ElementProperty.CompareTo(a.ElementProperty);
            }
            return stageB.CompareTo(stageA);
        });
        // Setting numItems redraws the grid through ListItemsRenderer.
        _uiMid.listItems.numItems = _showPetMetas.Count;
    }

    void UpdateBookInfo()
    {
        bool isMaxLevel = Singleton<PetModel>.Instance.IsBookMaxLevel();
        int level = Singleton<PetModel>.Instance.GetBookLevel();
        int curExp = Singleton<PetModel>.Instance.GetBookCurExp();
        int curLevelMaxExp = Singleton<PetModel>.Instance.GetBookCurLevelMaxExp();
        // At max level the controller shows one level text; otherwise it shows the current and
        // next level.
        if (isMaxLevel)
        {
            _uiMid.textMaxLevel.text = level.ToString();
            _uiMid.ctrlLevelType.selectedIndex = 1;
        }
        else
        {
            int nextLevel = level + 1;
            _uiMid.textCurLevel.text = level.ToString();
            _uiMid.textNextLevel.text = nextLevel.ToString();
            _uiMid.ctrlLevelType.selectedIndex = 0;
        }
        _uiMid.textLevel.text = level.ToString();
        _uiMid.progressBarExp.max = curLevelMaxExp;
        // Exp is clamped to the bar's max, so 120 exp against 100 shows 100/100 and a full bar.
        _uiMid.progressBarExp.value = Mathf.Min(curLevelMaxExp, curExp);
        _uiMid.textProBarExp.text = string.Format("{0}/{1}", Mathf.Min(curLevelMaxExp, curExp), curLevelMaxExp);
    }

    void UpdateBookAttrInfo()
    {
        int level = Singleton<PetModel>.Instance.GetBookLevel();
        // curAttrList
        List<string> cAttrs = Singleton<PetModel>.Instance.GetBookAttrList(level);
        // nextAttrList
        List<string> nAttrs = Singleton<PetModel>.Instance.GetBookAttrList(level + 1);
        // Entries are "id:value" strings. The first pass walks the current-level entries and
        // takes, for each, the value of the last matching id in the next-level list. The second
        // pass adds ids found only at the next level with a current value of 0. For example,
        // current [5:10] and next [5:15, 7:3] give 5: 10 to 15 and 7: 0 to 3.
        var attrChanges = new Dictionary<int, PetAttrChange>();
        for (int i = 0; i < cAttrs.Count; i++) 
        {
            string itemCAttr = cAttrs[i];
            int cAttrID = Convert.ToInt32(itemCAttr.Split(':')[0]);
            int cAttrValue = Convert.ToInt32(itemCAttr.Split(':')[1]);
            int nAttrValue = 0;
            for (int j = 0; j < nAttrs.Count; j++) 
            {
                string itemNAttr = nAttrs[j];
                int nAttrID = Convert.ToInt32(itemNAttr.Split(':')[0]);
                if (cAttrID == nAttrID) 
                {
                    nAttrValue = Convert.ToInt32(itemNAttr.Split(':')[1]);
                }
            }
            if(attrChanges.TryGetValue(cAttrID, out PetAttrChange cell))
            {
                cell.CurValue += cAttrValue;
                cell.NextValue += nAttrValue;

                attrChanges[cAttrID] = cell;
            } else
            {
                PetAttrChange change = new PetAttrChange() {
                    AttrID = cAttrID,
                    CurValue = cAttrValue,
                    NextValue = nAttrValue};

                attrChanges.Add(cAttrID, change);
            }
        }

        for(int i = 0; i < nAttrs.Count; i++)
        {
            string itemNAttr = nAttrs[i];
            int nAttrID = Convert.ToInt32(itemNAttr.Split(':')[0]);
            int nAttrValue = Convert.ToInt32(itemNAttr.Split(':')[1]);
            int cAttrValue = 0;
            if(!attrChanges.TryGetValue(nAttrID, out PetAttrChange cell))
            {
                PetAttrChange change = new PetAttrChange()
                {
                    AttrID = nAttrID,
                    CurValue = cAttrValue,
                    NextValue = nAttrValue
                };

                attrChanges.Add(nAttrID, change);
            }
        }
        // Row order follows the dictionary's enumeration order.
        _bookAttrChangeList = new List<PetAttrChange>();
        foreach (var item in attrChanges)
        {
            _bookAttrChangeList.Add(item.Value);
        }

        _uiMid.listAttr.numItems = _bookAttrChangeList.Count;
    }

    void ListItemsRenderer(int index, GObject item)
    {
        GLoader loaderBg = item.asCom.GetChild("loaderBg") as GLoader;
        GLoader loaderIcon = item.asCom.GetChild("loaderIcon") as GLoader;
        GTextField textName = item.asCom.GetChild("textName") as GTextField;
        GTextField textQuaStar = item.asCom.GetChild("textQuaStar") as GTextField;
        GTextField textNoGet = item.asCom.GetChild("textNoGet") as GTextField;
        GButton btnProp = item.asCom.GetChild("btnProp") as GButton;
        GButton btnShow = item.asCom.GetChild("btnShow") as GButton;

        PetMeta petMeta = _showPetMetas[index];

        loaderIcon.url = "UI/Icon/Pet/" + petMeta.BookPreviewIcon + ".png";
        PetPropertyData petData = new PetPropertyData(new Google.Protobuf.Collections.RepeatedField<NetCmd.PerProperty>(), 0);
        petData.SetIntValue(PropCode.Attr_Pet_Idx, petMeta.PetIdx);
        petData.DoInitMeta();
        petData.SetIntValue(PropCode.Attr_Pet_Level, petMeta.BookPreviewLevel);
        // A non-zero max stage means the pet has a recorded stage in the book: its grade uses that
        // stage and the icon stays in color. Zero falls back to the config's base grade, grays the
        // icon and shows the not-obtained text.
        int maxStage = (int)Singleton<PetModel>.Instance.GetBookMaxStage(petMeta.PetIdx);
        if(maxStage != 0)
        {
            petData.SetIntValue(PropCode.Attr_Pet_Stage, maxStage);
            loaderIcon.grayed = false;
            textQuaStar.text = Singleton<PetModel>.Instance.GetPetQuaStarText(petData.GetGrade());
            textQuaStar.visible = true;
            textNoGet.visible = false;
        } else
        {
            int baseGrade = petData.GetBaseGrade();
            petData.SetIntValue(PropCode.Attr_Pet_Stage, baseGrade);
            loaderIcon.grayed = true;
            textQuaStar.visible = false;
            textNoGet.visible = true;
            textNoGet.text = LanguageManager.Get("RidingText_15");
        }

        // The background comes from the quality table filled in OnCreate.
        loaderBg.url = _dicItemBgForQuality[petData.GetQuality()];
        textName.text = petData.GetName();
        (btnProp.GetController("ctProp")).selectedPage = petData.GetPetElementProperty().ToString();
        // Set replaces the earlier handler, so a recycled cell opens the pet it now shows.
        // PetBookPreviewView needs a PetMeta as its data argument or it hides itself.
        btnShow.onClick.Set(() => {
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.PetBookPreviewView, 0, false, petMeta, true);
        });
    }

    void ListAttrRenderdr(int index, GObject item)
    {
        Controller ctrl = item.asCom.GetController("ctrlType");
        GTextField textName = item.asCom.GetChild("textName") as GTextField;
        GTextField textCurValue = item.asCom.GetChild("textCurValue") as GTextField;
        GTextField textNextValue = item.asCom.GetChild("textNextValue") as GTextField;
        GTextField textMaxValue = item.asCom.GetChild("textMaxValue") as GTextField;

        PetAttrChange cell = _bookAttrChangeList[index];
        int attrID = cell.AttrID;
        int curValue = cell.CurValue;
        int nextValue = cell.NextValue;
        textName.text = Singleton<ToolManager>.Instance.GetPropNameById(attrID);

        // No next value, or no change, shows a single value on page 1; for example, current 10 and
        // next 0 shows 10. Otherwise page 0 shows both values, and an increase adds the
        // difference: current 10 and next 15 gives 15 with 5 in the RidingText_9 format. A
        // decrease shows both values with no difference.
        if(nextValue == 0 || curValue == nextValue)
        {
            ctrl.selectedIndex = 1;
            string maxValue = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)attrID, curValue);
            textMaxValue.text = maxValue;
        } else
        {
            ctrl.selectedIndex = 0;
            string curValueText = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)attrID, curValue);
            string nextValueText = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)attrID, nextValue);
            if(nextValue > curValue)
            {
                string addValue = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)attrID, nextValue - curValue);
                textCurValue.text = curValueText;
                textNextValue.text = LanguageManager.GetFormat("RidingText_9", nextValueText, addValue);
            } else
            {
                textCurValue.text = curValueText;
                textNextValue.text = nextValueText;
            }
        }
    }
}
