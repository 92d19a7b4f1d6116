/*
 * Evolution page: a list of gold equipment positions taken from GoldEquipModel.ShowEquipPos.
 * Selecting one reads its unlocked grade and chooses a layout for the next grade. That is GradeMax
 * when GoldEquipGradeDB has no row for the next grade, GradeUp when IsGradeMeet passes, and
 * GradeMeet otherwise. It shows the current and next equipment, the strengthen-level mapping, and
 * the retained awaken and affix figures worked out from the evolution meta. Those figures are
 * shown as ranges or single values depending on the cost component's best toggle. Unlock,
 * best-selection and bag events all redraw by re-clicking the selected list item.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;
using Random = System.Random;


public class GoldEquipEvolveSubView : UISubViewBase
{
    GTextField _nowName;
    GTextField _nextName;
    GTextField _maxName;
    GTextField _retainLv;
    GTextField _retainAwaken;
    GTextField _retainCaffixCount;
    GTextField _retainCaffixLv;
    CommonEquipCom _nowEquip;
    CommonEquipCom _maxEquip;
    CommonItemCom _nextEquip;
    GoldEquipEvolutionCom _costCom;
    GoldEquipEvolveTipsCom _tipsCom;
    GList _goldList;
    GList _reList;
    Controller _ctType;
    Controller _caffixCount;
    Controller _ctShowReView;
    /// <summary>
    /// Rows of StrengthenParallel, each a string pair of current strengthen level and the level
    /// kept after evolving.
    /// </summary>
    Dictionary<int, List<string>> _strengthenParallel;
    List<GProgressBar> _affixBars = new List<GProgressBar>();
    List<GTextField> _affixTxts = new List<GTextField>();

    /// <summary>
    /// Values are page indexes of the _ctType controller.
    /// </summary>
    enum ctType
    {
        GradeUp = 0,
        GradeMeet,
        GradeMax
    }
    
    
    

    public override void OnCreate(object obj = null)
    {
        _nowName = view.GetChild("nowName").asTextField;
        _nextName = view.GetChild("nextName").asTextField;
        _maxName = view.GetChild("maxName").asTextField;
        _retainLv = view.GetChild("retainLv").asTextField;
        _retainAwaken = view.GetChild("retainAwaken").asTextField;
        _retainCaffixLv = view.GetChild("retainCaffixLv").asTextField;
        _retainCaffixCount = view.GetChild("retainCaffixCount").asTextField;
        _nowEquip = view.GetChild("nowEquip") as CommonEquipCom;
        _maxEquip = view.GetChild("maxEquip") as CommonEquipCom;
        _nextEquip = view.GetChild("nextEquip") as CommonItemCom;
        _costCom = view.GetChild("costCom") as GoldEquipEvolutionCom;
        _tipsCom = view.GetChild("tipsCom") as GoldEquipEvolveTipsCom;
        _goldList = view.GetChild("goldList").asList;
        _reList = view.GetChild("reListCom").asCom.GetChild("reList").asList;
        _ctType = view.GetController("ctType");
        _caffixCount = view.GetController("caffixCount");
        _ctShowReView = view.GetChild("reListCom").asCom.GetController("ctShowReView");
        for (int i = 1; i < 4; i++)
        {
            _affixBars.Add(view.GetChild($"affixBar{i}").asProgress);
            _affixTxts.Add(view.GetChild($"affix{i}").asTextField);
        }
        _goldList.itemRenderer = OnGoldListItemRenderer;
        _reList.itemRenderer = OnReListItemRenderer;
        _nextEquip.AddClickShowTip();

    }

    /// <summary>
    /// equipPos is an equipment position, not a list index, and is translated into an index below.
    /// </summary>
    public override void OnShow(object equipPos)
    {
        int pos = 0;
        if (equipPos != null)
        {
            pos = (int)equipPos;
        }

        _goldList.numItems = GoldEquipModel.ShowEquipPos.Count;
        // A position missing from ShowEquipPos keeps its raw value, and the clamp then limits it.
        // For example, position 7 with five entries selects index 4.
        if (pos != 0)
        {
            for (int i = 0; i < GoldEquipModel.ShowEquipPos.Count; i++)
            {
                if ((int)equipPos == GoldEquipModel.ShowEquipPos[i])
                {
                    pos = i;
                }
            }
        }

        // Max(0, …) keeps the upper bound valid when the list is empty.
        pos = System.Math.Clamp(pos, 0, System.Math.Max(0, GoldEquipModel.ShowEquipPos.Count - 1));
        _goldList.selectedIndex = pos;
        // The simulated click runs OnClickGoldListItem, which reads the selectedIndex set on the
        // line above.
        _goldList.GetChildAt(pos).onClick.Call();
    }

    public void UpdateUI(object obj)
    {
        _goldList.numItems = GoldEquipModel.ShowEquipPos.Count;
        // Re-renders all rows and re-clicks the current selection so every panel is recomputed.
        _goldList.GetChildAt(_goldList.selectedIndex).onClick.Call();
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.GoldEquipUnLock, UpdateUI);
        AddListener(UIEventType.GoldEquipBestSelChange, UpdateUI);
        AddListener(UIEventType.OnBagChange, UpdateUI);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.GoldEquipUnLock, UpdateUI);
        RemoveListener(UIEventType.GoldEquipBestSelChange, UpdateUI);
        RemoveListener(UIEventType.OnBagChange, UpdateUI);
    }

    private void OnGoldListItemRenderer(int index, GObject item)
    {
        GButton btn = item.asButton;
        int pos = GoldEquipModel.ShowEquipPos[index];
        // Each row is labelled with its unlocked grade, while its red point checks the next grade.
        int nowGrade = Singleton<GoldEquipModel>.Instance.GetGridUnLockGrade(pos);

        int nextGrade = nowGrade + 1;


        ItemMeta meta = Singleton<GoldEquipModel>.Instance.GetGoldEquipItemMeta(pos, nowGrade);
        if (meta == null)
        {
            Logger.LogError($"道具表找不到对应黄金装备信息 Pos{pos} Grade{nowGrade}");
            return;
        }

        btn.GetChild("title2").asTextField.text =
            LanguageManager.GetFormat("GoldEquipUI_41", LanguageManager.Get($"Global_Numb_{nowGrade}"));
        btn.title = meta.Name;


        Singleton<RedManager>.Instance.SetBtnRedPointState(btn, Singleton<GoldEquipModel>.Instance.IsGradeMeet(pos, nextGrade), 30f, 0f);
        btn.onClick.Add(OnClickGoldListItem);
    }

    private void OnClickGoldListItem(EventContext eventContext)
    {
        // The handler ignores the clicked object and works from the list's selectedIndex.
        int pos = GoldEquipModel.ShowEquipPos[_goldList.selectedIndex];
        int nowGrade = Singleton<GoldEquipModel>.Instance.GetGridUnLockGrade(pos);

        int nextGrade = nowGrade + 1;
        Logger.Log($"点击Pos {pos} Grade{nowGrade}");
        SetReview(nextGrade);
        // A missing grade row for the next grade means the position is already at the highest
        // configured grade.
        var meta = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipGradeDB, nextGrade, false);

        if (meta == null)
        {
            //配表最大级
            SetGradeMax(pos, nowGrade);
        }
        else
        {
            //是否在下面有进阶单
            if (Singleton<GoldEquipModel>.Instance.IsGradeMeet(pos, nextGrade, false))
            {
                // GradeUp passes the real position to the cost component so its cost list and
                // material selection stay live.
                SetGradeUp(pos, nextGrade);
            }
            else
            {
                // GradeMeet shows the requirement tips. Its cost component gets position 0, which
                // only resets the material count and best toggle.
                SetGradeMeet(pos, nextGrade);
            }
        }
    }
    
    private void OnReListItemRenderer(int index, GObject item)
    {
        List<string> reList = _strengthenParallel[index];
        GComponent com=item.asCom;
        GTextField nowLevel=com.GetChild("nowLevel").asTextField;
        GTextField nextLevel = com.GetChild("nextLevel").asTextField;

        nowLevel.text = reList[0];
        nextLevel.text = reList[1];
    }

    //显示强化覆盖映射表
    private void SetReview(int grade)
    {
        // The review sub-panel returns to page 0 on every selection. With no evolution row, the
        // mapping list is emptied.
        _ctShowReView.selectedIndex = 0;
        GoldEquipEvolutionMeta meta = (GoldEquipEvolutionMeta)Singleton<DaoManager>.Instance.Query(
            DBName.GoldEquipEvolutionDB, grade, false);
        if (meta == null)
        {
            _reList.numItems = 0;
            return;
        }
        _strengthenParallel = meta.StrengthenParallel;

        _reList.numItems = _strengthenParallel.Count;
    }

    //当前进度是达到的最高级
    void SetGradeMax(int pos, int grade)
    {
        //当前显示为最高，下一个进阶不显示
        _ctType.selectedIndex = (int)ctType.GradeMax;

        //true 表示已解锁当前部位的黄金装备
        if (Singleton<GoldEquipModel>.Instance.GetGoldEquipDatas().TryGetValue(pos, out ItemPropertyData equipData))
        {
            // The already-unlocked equipment is shown when the player owns it; otherwise an empty
            // slot with the position background and name is shown.
            _maxEquip.SetData(equipData, ItemEquipTipSource.Preview, true);
            _maxName.text = equipData.GetItemMeta().Name;
        }
        else
        {
            var meta = Singleton<GoldEquipModel>.Instance.GetGoldEquipItemMeta(pos, grade);
            _maxName.text = meta.Name;
            _maxEquip.SetData(null);
            _maxEquip.SetPosBg(pos);
            _maxEquip.SetEquipName(pos);
        }
    }
    
    void SetGradeMeet(int pos, int grade)
    {
        _ctType.selectedIndex = (int)ctType.GradeMeet;

        //cost
        _costCom.SetData(0, grade);

        _tipsCom.SetData(pos, grade);

        SetEquipUp(pos, grade);
    }

    void SetGradeUp(int pos, int grade)
    {
        _ctType.selectedIndex = (int)ctType.GradeUp;

        _costCom.SetData(pos, grade);

        SetEquipUp(pos, grade);
    }

    void SetEquipUp(int pos, int grade)
    {

        Dictionary<int, ItemPropertyData> goldEquipDatas = Singleton<GoldEquipModel>.Instance.GetGoldEquipDatas();
        // Read after the cost component's SetData, which may have just reset the toggle.
        bool isBest = _costCom.IsBest();
        var evolutionMeta = (GoldEquipEvolutionMeta)Singleton<DaoManager>.Instance.Query(DBName.GoldEquipEvolutionDB,
            grade);
        //解锁了部位的黄金装备
        if (goldEquipDatas.TryGetValue(pos, out ItemPropertyData equipData))
        {
            _nowEquip.SetData(equipData, ItemEquipTipSource.Preview, true);
            _nowName.text = equipData.GetItemMeta().Name;
            List<GoldEquipAwakePropData> prop = equipData.GetGoldEquipAwakePropDataList();
            _caffixCount.selectedIndex = prop.Count;
            for (int i = 0; i < prop.Count; i++)
            {
                GoldEquipAwakePropData awakePropData = prop[i];

                AttributeDisplayMeta attributeDisplayMeta =
                    (AttributeDisplayMeta)Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB,
                        awakePropData.PropCode);
                _affixBars[i].value = awakePropData.PropNowVal;
                _affixBars[i].max = awakePropData.PropMaxVal;

                if (attributeDisplayMeta.PercentDisplay != 0)
                {
                    _affixBars[i].GetChild("title").asTextField.text =
                        $"{MathF.Round(awakePropData.PropNowVal / (float)attributeDisplayMeta.Rules, 2)}/{MathF.Round(awakePropData.PropMaxVal / (float)attributeDisplayMeta.Rules, 2)}%";
                }
                
                _affixTxts[i].text = awakePropData.PropName;
            }

            // Looks up the strengthen level at the current grade (the next grade minus 1) by
            // string match against the first column. Strength "12" with row ["12","8"] shows 8; no
            // match shows 0.
            string nowLv=Singleton<GoldEquipModel>.Instance.GetGridStrengthLv(pos, grade-1).ToString();
            string retainLv = string.Empty;
            for (int i = 0; i < evolutionMeta.StrengthenParallel.Count; i++)
            {
                if (evolutionMeta.StrengthenParallel[i][0] == nowLv)
                {
                    retainLv = evolutionMeta.StrengthenParallel[i][1];
                    break;
                }
            }
            if (string.IsNullOrEmpty(retainLv))
            {
                _retainLv.text = LanguageManager.GetFormat("GoldEquipUI_22", 0);
            }
            else
            {
                _retainLv.text = LanguageManager.GetFormat("GoldEquipUI_22",retainLv);
            }

            
            int nowAwaken = equipData.GetAwakenStar();

            // The first AwakenReduce row gives one retained value and the last row the other, both
            // floored at 0. With 5 stars and reductions 1 and 3, this gives 4 and 2.
            int retainAwakenForMin = System.Math.Max(0, nowAwaken - evolutionMeta.AwakenReduce[0][0]);
            int retainAwakenForMax =
                System.Math.Max(0, nowAwaken - evolutionMeta.AwakenReduce[evolutionMeta.AwakenReduce.Count - 1][0]);

            // Without best and with differing values, a range is shown using the last-row value
            // first. Best shows only the first-row value with its own text, and otherwise a single
            // value is shown.
            if (!isBest && retainAwakenForMin != retainAwakenForMax)
            {
                _retainAwaken.text = LanguageManager.GetFormat("GoldEquipUI_23", retainAwakenForMax,retainAwakenForMin);
            }
            else if (isBest == true)
            {
                _retainAwaken.text = LanguageManager.GetFormat("GoldEquipUI_43",retainAwakenForMin);
            }
            else
            {
                _retainAwaken.text = LanguageManager.GetFormat("GoldEquipUI_24",retainAwakenForMin);
            }

            // The last argument 1 asks for affix counts; the calls below pass 0 for affix levels,
            // each for both retained star values.
            int nowAwakenAffixCount =
                Singleton<GoldEquipModel>.Instance.GetAwakenAffixCount(retainAwakenForMin, pos, grade, 1);
            int retainAwakenAffixCount =
                Singleton<GoldEquipModel>.Instance.GetAwakenAffixCount(retainAwakenForMax, pos, grade, 1);


            if (!isBest && retainAwakenForMin != retainAwakenForMax)
            {
                _retainCaffixCount.text = LanguageManager.GetFormat("GoldEquipUI_25",retainAwakenAffixCount,nowAwakenAffixCount);
            }
            else if (isBest == true)
            {
                _retainCaffixCount.text = LanguageManager.GetFormat("GoldEquipUI_44",nowAwakenAffixCount);
            }
            else
            {
                _retainCaffixCount.text =LanguageManager.GetFormat("GoldEquipUI_26",nowAwakenAffixCount);
            }


            int nowAwakeAffixLv =
                Singleton<GoldEquipModel>.Instance.GetAwakenAffixCount(retainAwakenForMin, pos, grade,0);
            int retainAwakeAffixLv =
                Singleton<GoldEquipModel>.Instance.GetAwakenAffixCount(retainAwakenForMax, pos, grade,0);

            if (!isBest && nowAwakeAffixLv != retainAwakeAffixLv)
            {
                _retainCaffixLv.text = LanguageManager.GetFormat("GoldEquipUI_27",retainAwakeAffixLv,nowAwakeAffixLv);
            }
            else if (isBest==true)
            {
                _retainCaffixLv.text = LanguageManager.GetFormat("GoldEquipUI_45",nowAwakeAffixLv);
            }
            else
            {
                _retainCaffixLv.text = LanguageManager.GetFormat("GoldEquipUI_28",nowAwakeAffixLv);
            }

        }
        else
        {
            //英雄当前未下发的部位信息
            var meta = Singleton<GoldEquipModel>.Instance.GetGoldEquipItemMeta(pos, grade - 1);
            // With no equipment data for this position, all retained figures are zero and the item
            // name comes from the current grade (the next grade minus 1).
            _caffixCount.selectedIndex = 0;
            _retainLv.text=LanguageManager.GetFormat("GoldEquipUI_22",0);
            _retainAwaken.text = LanguageManager.GetFormat("GoldEquipUI_24",0);
            _retainCaffixCount.text = LanguageManager.GetFormat("GoldEquipUI_26",0);
            _retainCaffixLv.text = LanguageManager.GetFormat("GoldEquipUI_28",0);
            _nowName.text = meta.Name;
            _nowEquip.SetData(null);
            _nowEquip.SetPosBg(pos);
            _nowEquip.SetEquipName(pos);
        }


        var nextMeta = Singleton<GoldEquipModel>.Instance.GetGoldEquipItemMeta(pos, grade);

        // The next-grade item is set before the null check, so a missing meta still reaches
        // SetData and then clears the name.
        _nextEquip.SetData(nextMeta, 0, false, true, false, 0);
        if (nextMeta == null)
        {
            _nextName.text = string.Empty;
            return;
        }

        _nextName.text = nextMeta.Name;
    }
}
