/*
 * Sub view for evolving challenger equipment: a list of the shown equipment positions and, for the
 * selected position, a detail panel whose layout depends on how far that slot can go. Clicking a
 * list item reads the slot's unlocked grade, fills the carry-over table for the next grade, and
 * picks one of three ctType pages. The pages are: maximum, when no grade row exists for the next
 * grade; ready, when IsGradeMeet passes; and requirements otherwise. The ready and requirements
 * pages both fill the cost component and the current/next preview, and only the requirements page
 * fills the tips component. Unlock, best-selection and bag-change events re-render the list and
 * replay the click on the selected item.
 */
using FairyGUI;
using Proto;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ChallengerEquipEvolveSubView : UISubViewBase
{
    GTextField _nowName;
    GTextField _nextName;
    GTextField _maxName;
    GTextField _retainLv;
    GTextField _retainAwaken;
    CommonEquipCom _nowEquip;
    CommonEquipCom _maxEquip;
    CommonItemCom _nextEquip;
    ChallengerEquipEvolutionCom _costCom;
    ChallengerEquipEvolveTipsCom _tipsCom;

    GList _challengerList;
    GList _reList;
    Controller _ctType;
    Controller _caffixCount;
    Controller _ctShowReView;
    List<GProgressBar> _affixBars = new List<GProgressBar>();
    List<GTextField> _affixTxts = new List<GTextField>();
    /// <summary>
    /// Rows of the next grade's carry-over table, each holding a strengthen level at [0] and the
    /// level kept after evolving at [1]. SetReview sets it, and OnReListItemRenderer reads it.
    /// </summary>
    private Dictionary<int, List<string>> _strengthenParallel;

    /// <summary>
    /// Names for the ctType controller pages. SetGradeUp, SetGradeMeet and SetGradeMax set pages 0,
    /// 1 and 2 as literals.
    /// </summary>
    enum ctType
    {
        GradeUp = 0,
        GradeMeet = 1,
        GradeMax = 2
    }

    public override void OnCreate(object obj = null)
    {
        _nowName = view.GetChild("nowName").asTextField;
        _nextName = view.GetChild("nextName").asTextField;
        _maxName = view.GetChild("maxName").asTextField;
        _retainLv = view.GetChild("retainLv").asTextField;
        _retainAwaken = view.GetChild("retainAwaken").asTextField;
        _nowEquip = view.GetChild("nowEquip") as CommonEquipCom;
        _maxEquip = view.GetChild("maxEquip") as CommonEquipCom;
        _nextEquip = view.GetChild("nextEquip") as CommonItemCom;
        _costCom = view.GetChild("costCom") as ChallengerEquipEvolutionCom;
        _tipsCom = view.GetChild("tipsCom") as ChallengerEquipEvolveTipsCom;
        _challengerList = view.GetChild("challengerList").asList;
        // The carry-over list and its page controller live inside the reListCom child, not
        // directly in the view.
        _reList = view.GetChild("reListCom").asCom.GetChild("reList").asList;
        _ctType = view.GetController("ctType");
        _caffixCount = view.GetController("caffixCount");
        _ctShowReView = view.GetChild("reListCom").asCom.GetController("ctShowReView");
        // Child suffix i is stored at index i-1, so SetEquipUp's awaken property 0 maps to
        // affixBar1 and affix1.
        for (int i = 1; i <= 3; i++)
        {
            _affixBars.Add(view.GetChild($"affixBar{i}").asProgress);
            _affixTxts.Add(view.GetChild($"affix{i}").asTextField);
        }
        _challengerList.itemRenderer = OnChallengerListItemRenderer;
        _reList.itemRenderer = OnReListItemRenderer;
        _nextEquip.AddClickShowTip();
    }

    public override void OnShow(object equipPos)
    {
        int viewpos = 0;
        if (equipPos != null)
        {
            viewpos = (int)equipPos;
        }
        // numItems is set first so that the list has children for GetChildAt below.
        _challengerList.numItems = ChallengerEquipModel.ShowEquipPos.Count;
        
        
        // A non-zero position is replaced by its index in ShowEquipPos: with ShowEquipPos [3,5,7]
        // and equipPos 5 the index is 1. A position not found keeps its own value, which the clamp
        // below bounds.
        if (viewpos != 0)
        {
            for (int i = 0; i < ChallengerEquipModel.ShowEquipPos.Count; i++)
            {
                if ((int)equipPos == ChallengerEquipModel.ShowEquipPos[i])
                {
                    viewpos = i;
                }
            }
        }

        viewpos = Math.Clamp(viewpos, 0, ChallengerEquipModel.ShowEquipPos.Count - 1);
       
        _challengerList.selectedIndex = viewpos;
        // Calling the cell's click handlers runs OnClickChallengerListItem, which reads the
        // selectedIndex set just above and draws the detail panel.
        _challengerList.GetChildAt(viewpos).onClick.Call();
       
    }

    /// <summary>
    /// Re-renders every cell, then replays the click on the current selection so that the detail
    /// panel reflects the new unlock, selection or bag state.
    /// </summary>
    public void UpdateUI(object obj)
    {
        _challengerList.numItems = ChallengerEquipModel.ShowEquipPos.Count;
        _challengerList.GetChildAt(_challengerList.selectedIndex).onClick.Call();
       
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.ChallengerEquipUnLock, UpdateUI);
        AddListener(UIEventType.ChallengerEquipBestSelChange, UpdateUI);
        AddListener(UIEventType.OnBagChange, UpdateUI);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.ChallengerEquipUnLock, UpdateUI);
        RemoveListener(UIEventType.ChallengerEquipBestSelChange, UpdateUI);
        RemoveListener(UIEventType.OnBagChange, UpdateUI);
    }


    /// <summary>
    /// Each cell shows the item name for the slot's current grade as its title and the grade
    /// numeral text in title2. Its red point shows whether the next grade's requirements pass. A
    /// missing item row logs an error and leaves the cell's earlier text.
    /// </summary>
    void OnChallengerListItemRenderer(int index, GObject item)
    {
        var button = item.asButton;
        var pos = ChallengerEquipModel.ShowEquipPos[index];
        var grade = Singleton<ChallengerEquipModel>.Instance.GetGridUnLockGrade(pos);
        var nextGrade = grade + 1;
   
        var itemData = Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipItemMeta(pos, grade);
        if (itemData==null)
        {
            Logger.LogError($"道具表找不到对应黄金装备信息 Pos{pos} Grade{grade}");
            return;
        }

        button.GetChild("title2").asTextField.text = LanguageManager.GetFormat("ChallengerEquipUI_41",LanguageManager.Get("Global_Numb_"+ grade));
        button.title = itemData.Name;
        Singleton<RedManager>.Instance.SetBtnRedPointState(button,Singleton<ChallengerEquipModel>.Instance.IsGradeMeet(pos,nextGrade));
        // The handler reads the list's selectedIndex rather than this cell's index.
        button.onClick.Add(OnClickChallengerListItem);
    }

    private void OnClickChallengerListItem(EventContext eventContext)
    {
        // The position comes from the selection, so the list must already have selected the
        // clicked cell; OnShow sets selectedIndex before it calls the handlers.
        var pos = ChallengerEquipModel.ShowEquipPos[_challengerList.selectedIndex];
        var grade = Singleton<ChallengerEquipModel>.Instance.GetGridUnLockGrade(pos);
        var nextGrade = grade + 1;
        Logger.Log($"点击Pos {pos} Grade{grade}");
        SetReview(nextGrade);
        // A null grade-table row for nextGrade is taken to mean the slot is already at its highest
        // grade.
        if (Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipGradeDB, nextGrade, false) == null)
        {
            SetGradeMax(pos, grade);
        }
        else
        {
            if (Singleton<ChallengerEquipModel>.Instance.IsGradeMeet(pos, nextGrade, false))
            {
                SetGradeUp(pos, nextGrade);
            }
            else
            {
                SetGradeMeet(pos, nextGrade);
            }
        }
    }

    void OnReListItemRenderer(int index, GObject item)
    {

        // The cell index is the row index into _strengthenParallel; each cell shows the row's
        // current and kept levels.
        List<string> parallelList = _strengthenParallel[index];
        var com = item.asCom;
        var nowLv = com.GetChild("nowLevel").asTextField;
        var nextLv = com.GetChild("nextLevel").asTextField;
        nowLv.text = parallelList[0];
        nextLv.text = parallelList[1];
    }

    /// <summary>
    /// The carry-over table comes from the target grade's evolution row, as the kept level in
    /// SetEquipUp does. Past the last grade there is no row and the table is empty.
    /// </summary>
    private void SetReview(int grade)
    {
        // Resets the reListCom's page to 0 on every selection.
        _ctShowReView.selectedIndex = 0;
        var gradeMeta = Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipEvolutionDB, grade, false) as ChallengerEquipEvolutionMeta;
        if (gradeMeta == null)
        {
            _reList.numItems = 0;
            return;
        }

        _strengthenParallel = gradeMeta.StrengthenParallel;
        _reList.numItems = _strengthenParallel.Count;
    }

    private void SetGradeMax(int pos, int grade)
    {
        // The maximum page hides the evolve controls; only a single equipment preview and its name
        // are filled.
        _ctType.selectedIndex = 2;
        ItemPropertyData equipData;

        if (Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipDatas().TryGetValue(pos, out equipData))
        {
            _maxEquip.SetData(equipData, ItemEquipTipSource.Preview); 
            _maxName.text = equipData.GetItemMeta().Name;
        }
        else
        {
            // With nothing at this position, the panel shows the item name for the current grade
            // and an empty frame with the slot's background and name.
            var itemData = Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipItemMeta(pos, grade);
            _maxName.text = itemData.Name;
            _maxEquip.SetData(null);
            _maxEquip.SetPosBg(pos);
            _maxEquip.SetEquipName(pos );
        }
    }

    private void SetGradeMeet(int pos, int grade)
    {
        // The requirements page uses the cost component and the tips component, and both get the
        // target grade.
        _ctType.selectedIndex = 1;
        _costCom.SetData(0, grade);
        _tipsCom.SetData(pos, grade);
        SetEquipUp(pos, grade);
    }

    private void SetGradeUp(int pos, int grade)
    {
        // The ready page uses the cost component only; the tips component keeps whatever it last
        // showed.
        _ctType.selectedIndex = 0;
        _costCom.SetData(pos, grade);
        SetEquipUp(pos, grade);
    }

    /// <summary>
    /// Fills the current-versus-next preview for evolving pos to grade. With equipment at pos, it
    /// shows the equipment's awaken bars, the strengthen level kept after evolving and the awaken
    /// line. Without equipment, it shows an empty frame named after the grade below. The next-grade
    /// item is filled last, and an unknown item blanks its name.
    /// </summary>
    private void SetEquipUp(int pos, int grade)
    {
        var equipDatas = Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipDatas();
        bool equipDataExist = false;
        // This row provides both the carry-over table and the AwakenReduce entries used below.
        var gradeMeta = Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipEvolutionDB, grade) as ChallengerEquipEvolutionMeta;
        if (equipDatas.TryGetValue(pos, out ItemPropertyData oldEquipData))
        {
            _nowEquip.SetData(oldEquipData, ItemEquipTipSource.Preview);
            _nowName.text = oldEquipData.GetItemMeta().Name;

            var awakenPropList = oldEquipData.GetChallengerEquipAwakePropDataList();
            // The affix-count page equals the number of awaken properties, with one prepared bar
            // per property.
            _caffixCount.selectedIndex = awakenPropList.Count;
     
            for (int i = 0; i < awakenPropList.Count; i++)
            {
                var awakenProp = awakenPropList[i];

                var displayMeta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, awakenProp.PropCode) as AttributeDisplayMeta;
                _affixBars[i].value = awakenProp.PropNowVal;
                _affixBars[i].max = awakenProp.PropMaxVal;
                // Only percent attributes get a rewritten title: values are divided by Rules and
                // rounded to two places, so 300 of 1000 with Rules 100 reads "3/10%".
                if (displayMeta.PercentDisplay != 0)
                {
                    _affixBars[i].GetChild("title").asTextField.text =
                        $"{MathF.Round(awakenProp.PropNowVal/(float)displayMeta.Rules,2)}/{MathF.Round(awakenProp.PropMaxVal/(float)displayMeta.Rules,2)}%";
                }
          
                _affixTxts[i].text = awakenProp.PropName;
            }
          


            // The strengthen level at the current grade (grade-1) is compared as a string because
            // the table rows hold strings. The first row whose [0] matches gives the kept level:
            // level 12 with rows [["10","5"],["12","6"]] keeps 6.
            var gridStrengthLv = Singleton<ChallengerEquipModel>.Instance.GetGridStrengthLv(pos,grade-1).ToString();
            string retainStr = string.Empty;
            for (int i = 0; i < gradeMeta.StrengthenParallel.Count; i++)
            {
                if (gradeMeta.StrengthenParallel[i][0] == gridStrengthLv)
                {
                    retainStr = gradeMeta.StrengthenParallel[i][1];
                    break;
                }
            }

            // When no row matches, the kept level is shown as 0.
            if (string.IsNullOrEmpty(retainStr))
            {
                _retainLv.text = LanguageManager.GetFormat("ChallengerEquipUI_22", 0);
                              
            }
            else
            {
                _retainLv.text = LanguageManager.GetFormat("ChallengerEquipUI_22", retainStr);
                
            }
            var awakenLv = oldEquipData.GetChallengerAwakenStar();
          
            

            var tAwakenLv = Math.Max(0, awakenLv - gradeMeta.AwakenReduce[0][0]);
            var maxAwakenLv = Math.Max(0, awakenLv - gradeMeta.AwakenReduce[gradeMeta.AwakenReduce.Count - 1][0]);
            if (!equipDataExist && tAwakenLv!=maxAwakenLv)
            {
                _retainAwaken.text = LanguageManager.Get("ChallengerEquipUI_66");
            }
            else if(equipDataExist)
            {
                
                _retainAwaken.text = LanguageManager.Get("ChallengerEquipUI_66");
            }
            else
            {
                _retainAwaken.text = LanguageManager.Get("ChallengerEquipUI_66");
            }
        }
        else
        {
            // With nothing equipped, the preview shows the item for grade-1, zero affixes and a
            // kept level of 0.
            var myItemData = Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipItemMeta(pos, grade - 1);
            _caffixCount.selectedIndex = 0;
            _retainLv.text = LanguageManager.GetFormat("ChallengerEquipUI_22", 0);
            _retainAwaken.text = LanguageManager.Get("ChallengerEquipUI_66");
            _nowName.text = myItemData.Name;
            _nowEquip.SetData(null);
            _nowEquip.SetPosBg(pos);
            _nowEquip.SetEquipName(pos);
        }

        var itemData = Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipItemMeta(pos, grade);
        // The next item is set before the null check, so a null itemData also reaches SetData.
        _nextEquip.SetData(itemData, -1);
        if (itemData == null)
        {
            _nextName.text = string.Empty;
            return;
        }

        _nextName.text = itemData.Name;
    }
}
