/*
 * Builds and refreshes the season medal talent page. OnShow loads the current season's TalentDB
 * rows into three slot dictionaries keyed by place, then UpdateUI lays out the talent icons column
 * by column, places level-requirement labels and fills the normal and buff attribute lists. It
 * also starts a one-second countdown for the active season buff. Talent icons are created once and
 * keep their first position, and later refreshes toggle visibility and re-render them. UpdateUI
 * also runs on the OnSeasonMedalTalentData event using the metas from the last OnShow, and the
 * buff timer is stopped on hide and on a successful reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using FairyGUI;
using Spine;
using UnityEngine;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;

public class SeasonMedalTalentSubView : UISubViewBase
{
    private MidSeasonMedalTalentSubView _uiMid;

    /// <summary>
    /// Talent metas of the current season for slots 1, 2 and 3, keyed by Place. InitMetas fills
    /// them with Add, so a duplicate Place within one slot throws.
    /// </summary>
    private Dictionary<int, TalentMeta> _dictTalent1 = new Dictionary<int, TalentMeta>();
    private Dictionary<int, TalentMeta> _dictTalent2 = new Dictionary<int, TalentMeta>();
    private Dictionary<int, TalentMeta> _dictTalent3 = new Dictionary<int, TalentMeta>();

    /// <summary>
    /// Cached icon objects per slot and place. An entry is created on its first layout and keeps
    /// its original position on later refreshes.
    /// </summary>
    private Dictionary<int, GObject> _dictTalentItem1 = new Dictionary<int, GObject>();
    private Dictionary<int, GObject> _dictTalentItem2 = new Dictionary<int, GObject>();
    private Dictionary<int, GObject> _dictTalentItem3 = new Dictionary<int, GObject>();
    /// <summary>
    /// Largest talent count among the three slots. UpdateTalentItem walks places 1 to this value,
    /// so a Place above this count is never laid out.
    /// </summary>
    private int _maxPlace = 0;

    /// <summary>
    /// Pool of level-requirement labels under lvConditionParent. Each layout reuses them in order
    /// and grows the pool on demand.
    /// </summary>
    private List<GObject> _listLvItem = new List<GObject>();

    private GComponent comParent1;
    private GComponent comParent2;
    private GComponent comParent3;
    private GComponent lvConditionParent;
    /// <summary>
    /// Column widths for normal and special icons. Every row advances its x offset by one of these
    /// per place, so columns line up across rows.
    /// </summary>
    private int widthNormal = 160;
    private int widthSpcial = 210;
    /// <summary>
    /// Half icon widths. They are added to a level label's x, shifting the label by half of the
    /// closing talent's icon.
    /// </summary>
    private int halfNormalIcon = 50;
    private int halfSpcialIcon = 72;

    /// <summary>
    /// Filled by UpdateAttrShow from the model. Its Count gates OnClickBuff and sets the row count
    /// of listBuffAttr.
    /// </summary>
    private Dictionary<int, int> _dicBuffAttr = new Dictionary<int, int>();
    /// <summary>
    /// Normal attribute rows, with the id 0 entry kept first.
    /// </summary>
    private List<AttrInfo> _listNormalAttr = new List<AttrInfo>();

    public override void OnCreate(object obj = null)
    {
        _uiMid = new MidSeasonMedalTalentSubView(view);
        comParent1 = _uiMid.comNode.GetChild("comParent1").asCom;
        comParent2 = _uiMid.comNode.GetChild("comParent2").asCom;
        comParent3 = _uiMid.comNode.GetChild("comParent3").asCom;
        lvConditionParent = _uiMid.comNode.GetChild("lvConditionParent").asCom;

        _uiMid.listNormalAttr.itemRenderer = NormalAttrRender;
        _uiMid.listBuffAttr.itemRenderer = BuffAttrRender;

        _uiMid.btnGet.onClick.Set(OnClickBuff);
        _uiMid.btnTips.onClick.Set(OnClickTips);
        _uiMid.btnReset.onClick.Set(OnClickReset);
    }

    /// <summary>
    /// Has three outcomes: a tip when nothing is activated, a free-reset confirm while ResetCount
    /// is below ResetFreeNum, and otherwise a paid confirm. Example: ResetFreeNum 3 and ResetCount
    /// 1 show 2 of 3 free resets left; at ResetCount 3 the cost dialog appears.
    /// </summary>
    private void OnClickReset(EventContext context)
    {
        //判断是否激活过
        if (!Singleton<SeasonMedalModel>.Instance.IsActivedAnyTalent())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("SeasonMedal_26");
        }
        else
        {
            var meta = MedalGlobalDao.GetGlobal();
            if (Singleton<SeasonMedalModel>.Instance.ResetCount < meta.ResetFreeNum)
            {
                var strContent = LanguageManager.GetFormat("SeasonMedal_24",
                    (meta.ResetFreeNum - Singleton<SeasonMedalModel>.Instance.ResetCount)
                    , meta.ResetFreeNum);
                Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), LanguageManager.Get("SeasonMedal_23"),
                    () =>
                    {
                        //重置
                        Singleton<SeasonMedalModule>.Instance.SendResetSkill();
                    }, null, UIParamTipCheck.CtType.OkAndCancel, "", "", 0,
                    UIParamTipCheck.KeepType.Cancel, "", 0, strContent);
            }
            else
            {
                var itemName = Singleton<ToolManager>.Instance.GetItemNameById(meta.ResetCostItem.itemId);
                var strCost = LanguageManager.GetFormat("SeasonMedal_25", itemName, meta.ResetCostItem.itemCount);
                Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), LanguageManager.Get("SeasonMedal_23"),
                    () =>
                    {
                        // The item check runs only when the player confirms, so the count is read
                        // at confirm time. With too few items the reset request is not sent.
                        if (!Singleton<ItemModel>.Instance.CheckItemCount(meta.ResetCostItem.itemId,
                                meta.ResetCostItem.itemCount))
                        {
                            return;
                        }
                        //重置
                        Singleton<SeasonMedalModule>.Instance.SendResetSkill();
                    }, null, UIParamTipCheck.CtType.OkAndCancel, "", "", 0,
                    UIParamTipCheck.KeepType.Cancel, "", 0, strCost);
            }
        }
    }

    private void OnClickTips(EventContext context)
    {
        Singleton<ToolManager>.Instance.ShowInterfaceHelpById("Achievement_Tips2");
    }



    /// <summary>
    /// Checks run in this order: no buff attributes, then no remaining uses, then whether the
    /// season buff is still running.
    /// </summary>
    private void OnClickBuff(EventContext context)
    {
        if (_dicBuffAttr.Count == 0)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("SeasonMedal_16");
        }
        else if (Singleton<SeasonMedalModel>.Instance.GetRemainBuffCount() <= 0)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("SeasonMedal_17");
        }
        else
        {
            // _buffEndTime is set by UpdateBuffTime and reset to 0 by StopBuffTimer. While it is
            // still in the future, the player must confirm before the request is sent.
            if (_buffEndTime > Singleton<TimeManager>.Instance.ServerTimeSecInt)
            {
                Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"),
                    LanguageManager.Get("PrivilegeTips_4"), () =>
                    {
                        Singleton<SeasonMedalModule>.Instance.SendGetBuff();
                    });
            }
            else
            {
                Singleton<SeasonMedalModule>.Instance.SendGetBuff();
            }
        }
    }


    /// <summary>
    /// Id 0 is the entry UpdateAttrShow puts first, and it shows its raw value under a fixed label.
    /// Other ids are treated as property codes for both name and formatted value.
    /// </summary>
    private void NormalAttrRender(int index, GObject item)
    {
        var listRenderer = item as GLabel;
        var info = _listNormalAttr[index];
        var id = info.id;
        var value = info.value;
        GTextField txtValue = listRenderer.GetChild("txtValue").asTextField;
        if (id == 0)
        {
            listRenderer.text = LanguageManager.Get("SeasonMedal_12");
            txtValue.text = value.ToString();
        }
        else
        {
            listRenderer.text = Singleton<ToolManager>.Instance.GetPropNameById(id);
            txtValue.text = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)id, value);
        }
    }

    private void BuffAttrRender(int index, GObject item)
    {
        // Rows follow the dictionary's enumeration order. ElementAt walks the dictionary from the
        // start on every call, twice per row.
        var id = _dicBuffAttr.ElementAt(index).Key;
        var value = _dicBuffAttr.ElementAt(index).Value;
        var label = item as GLabel;
        GTextField txtValue = label.GetChild("txtValue").asTextField;
        label.text = Singleton<ToolManager>.Instance.GetPropNameById(id);
        txtValue.text = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)id, value);

    }

    /// <summary>
    /// InitMetas must run first, because UpdateUI only reads the slot dictionaries and _maxPlace it
    /// fills.
    /// </summary>
    public override void OnShow(object obj = null)
    {
        InitMetas();
        UpdateUI();
    }


    /// <summary>
    /// Rebuilds the slot dictionaries from every TalentDB row of the current season. Rows with a
    /// Slot other than 1 to 3 are ignored.
    /// </summary>
    private void InitMetas()
    {
        _dictTalent1.Clear();
        _dictTalent2.Clear();
        _dictTalent3.Clear();
        var list = Singleton<DaoManager>.Instance.QueryAll(DBName.TalentDB);
        var curSeason = Singleton<SeasonModel>.Instance.GetCurSeason();
        for (int i = 0, length = list.Count; i < length; i++)
        {
            var meta = (TalentMeta)list[i];
            if (meta.SeasonId == curSeason)
            {
                if (meta.Slot == 1)
                {
                    _dictTalent1.Add(meta.Place, meta);
                }
                else if (meta.Slot == 2)
                {
                    _dictTalent2.Add(meta.Place, meta);
                }
                else if (meta.Slot == 3)
                {
                    _dictTalent3.Add(meta.Place, meta);
                }
            }
        }


        // Example: slots holding 8, 6 and 7 talents give _maxPlace 8.
        _maxPlace = _dictTalent1.Count > _dictTalent2.Count ? _dictTalent1.Count : _dictTalent2.Count;
        _maxPlace = _maxPlace > _dictTalent3.Count ? _maxPlace : _dictTalent3.Count;
        // The season name is set here rather than in UpdateUI, so event-driven refreshes leave it
        // unchanged.
        var seasonMeta = Singleton<DaoManager>.Instance.Query(DBName.SeasonDB, curSeason, true) as SeasonMeta;
        _uiMid.txtSeasonName.text = seasonMeta.SeasonName;
    }

    /// <summary>
    /// Lays out all three rows in one pass over the places, with x1, x2 and x3 as running offsets.
    /// A row with no talent at a place still advances by the width of the first slot's talent
    /// there, which keeps the columns aligned.
    /// </summary>
    private void UpdateTalentItem(object obj = null)
    {
        //所有隐藏
        foreach (var kv in _dictTalentItem1)
        {
            kv.Value.visible = false;
        }
        foreach (var kv in _dictTalentItem2)
        {
            kv.Value.visible = false;
        }
        foreach (var kv in _dictTalentItem3)
        {
            kv.Value.visible = false;
        }
        // Everything cached is hidden first, and only items reached in this pass are shown again.
        // This keeps labels left over from a longer earlier layout hidden.
        for (int i = 0; i < _listLvItem.Count; i++)
        {
            _listLvItem[i].visible = false;
        }
        var x1 = 0;
        var x2 = 0;
        var x3 = 0;

        // minX and maxX bound the current level segment in row 1. lastLevel is that segment's
        // NeedLevel, and it stays 0 until a talent with a level requirement is met.
        var minX = 0f;
        var maxX = 0f;
        var lastLevel = 0;
        var lvItemCount = 0;

        var nextHalfIcon = halfNormalIcon;
        //显示已经存在的
        for (var i = 1; i <= _maxPlace; i++)
        {
            if (!_dictTalent1.ContainsKey(i))
            {
              // Every place up to _maxPlace must exist in some slot; otherwise this returns null
              // and reading NeedLevel fails.
              var talentMeta=  GetRelativeTalentMeta(i);
              //空位
              if (talentMeta.NeedLevel != 0 && lastLevel == 0)
              {
                minX = x1;
                lastLevel = talentMeta.NeedLevel;
              }
              //结束一段
              if ((talentMeta.NeedLevel != 0 && talentMeta.NeedLevel > lastLevel && lastLevel!=0) || i == _maxPlace - 1)
                {
                    if (i == _maxPlace - 1)
                    {
                        maxX = x1;
                    }

                    // Uses the half width of the talent that closes the segment, not of the
                    // talents inside it.
                    nextHalfIcon = talentMeta.IsNormal ? halfNormalIcon : halfSpcialIcon;
                  //创建或者获取等级
                  GObject lvItem;
                  // Labels are taken from the pool in order, and lvItemCount counts the labels
                  // placed in this pass.
                  if (lvItemCount < _listLvItem.Count)
                  {
                    lvItem = _listLvItem[lvItemCount];
                    lvItem.visible = true;
                    lvItemCount++;
                  }
                  else
                  {
                    lvItem = UIPackage.CreateObject("SeasonMedal", "lvItem");
                    _listLvItem.Add(lvItem);
                    lvConditionParent.AddChild(lvItem);
                    lvItem.visible = true;
                    lvItemCount++;
                  }

                  lvItem.SetXY(minX+(maxX - minX) / 2 - lvItem.width / 2 + nextHalfIcon, 0);
                  RenderLvItem(lvItem,lastLevel);
                  lastLevel = talentMeta.NeedLevel;
                  minX = x1;
                }
                // maxX trails one column behind x1, so it holds the left edge of the last talent
                // before a closing one.
                maxX = x1;
                if (talentMeta.IsNormal)
                {
                    x1 += widthNormal;

                }
                else
                {
                    x1 += widthSpcial;
                }
            }
            else
            {
              var talentMeta = _dictTalent1[i];
              //根据前置和后置，推断是连续还是单独的
              var isSingleItem = talentMeta.Precondition.Count == 0 && talentMeta.Postposition.Count == 0;
              var relativeMeta = GetRelativeTalentMeta(i);
              var cellOffset = 0;
              if (isSingleItem && relativeMeta.IsNormal)
              {
                cellOffset = 28;
              }
              // An existing icon keeps the x it got when it was created; only new icons are
              // positioned.
              if (_dictTalentItem1.ContainsKey(i))
                {
                    _dictTalentItem1[i].visible = true;
                }
                else
                {
                    var prefab = talentMeta.IsNormal ? "tallentItem1" : "tallentItem2";
                    var talentItem = UIPackage.CreateObject("SeasonMedal", prefab);
                    // Special talents are inserted at child index 0, ahead of their siblings in
                    // the child order.
                    if (talentMeta.IsSpecial )
                    {
                        //但技能置顶
                        comParent1.AddChildAt(talentItem,0);
                    }
                    else
                    {
                        comParent1.AddChild(talentItem);
                    }

                    talentItem.SetXY(x1 - cellOffset, 0);
                    _dictTalentItem1[i] = talentItem;
                }


                //空位
              if (talentMeta.NeedLevel != 0 && lastLevel == 0)
              {
                minX = x1;
                lastLevel = talentMeta.NeedLevel;
              }
              //结束一段
              if ((talentMeta.NeedLevel != 0 && talentMeta.NeedLevel > lastLevel && lastLevel!=0) || i == _maxPlace - 1)
                {
                    if (i == _maxPlace - 1)
                    {
                        maxX = x1;
                    }
                    nextHalfIcon = talentMeta.IsNormal ? halfNormalIcon : halfSpcialIcon;
                  //创建或者获取等级
                  GObject lvItem;
                  if (lvItemCount < _listLvItem.Count)
                  {
                    lvItem = _listLvItem[lvItemCount];
                    lvItem.visible = true;
                    lvItemCount++;
                  }
                  else
                  {
                    lvItem = UIPackage.CreateObject("SeasonMedal", "lvItem");
                    _listLvItem.Add(lvItem);
                    lvConditionParent.AddChild(lvItem);
                    lvItem.visible = true;
                    lvItemCount++;
                  }

                  lvItem.SetXY(minX+(maxX - minX) / 2 - lvItem.width / 2+ nextHalfIcon, 0);
                  RenderLvItem(lvItem,lastLevel);
                  lastLevel = talentMeta.NeedLevel;
                  minX = x1;
                }
                maxX = x1;
                if (talentMeta.IsNormal)
                {
                    x1 += widthNormal;

                }
                else
                {
                    x1 += widthSpcial;
                }


                // Rendering runs on every pass, so lock and link states follow the latest model
                // data even for cached icons.
                RenderTalentItem(_dictTalentItem1[i],talentMeta);
            }



            // Rows 2 and 3 repeat the icon placement without any level segments.
            if (!_dictTalent2.ContainsKey(i))
            {
                if (GetRelativeTalentMeta(i).IsNormal)
                {
                    x2 += widthNormal;
                }
                else
                {
                    x2 += widthSpcial;
                }
            }
            else
            {
              var talentMeta = _dictTalent2[i];
              //根据前置和后置，推断是连续还是单独的
              var isSingleItem = talentMeta.Precondition.Count == 0 && talentMeta.Postposition.Count == 0;
              var relativeMeta = GetRelativeTalentMeta(i);
              var cellOffset = 0;
              if (isSingleItem && relativeMeta.IsNormal)
              {
                cellOffset = 28;
              }
              if (_dictTalentItem2.ContainsKey(i))
                {
                    _dictTalentItem2[i].visible = true;
                }
                else
                {
                    var prefab = talentMeta.IsNormal ? "tallentItem1" : "tallentItem2";
                    var talentItem = UIPackage.CreateObject("SeasonMedal", prefab);
                    if (talentMeta.IsSpecial)
                    {
                        comParent2.AddChildAt(talentItem, 0);
                    }
                    else
                    {
                        comParent2.AddChild(talentItem);
                    }
                    talentItem.SetXY(x2 - cellOffset, 0);
                    _dictTalentItem2[i] = talentItem;
                }

                if (talentMeta.IsNormal)
                {
                    x2 += widthNormal;

                }
                else
                {
                    x2 += widthSpcial;
                }
                RenderTalentItem(_dictTalentItem2[i],talentMeta);
            }

            if (!_dictTalent3.ContainsKey(i))
            {
                if (GetRelativeTalentMeta(i).IsNormal)
                {
                    x3 += widthNormal;
                }
                else
                {
                    x3 += widthSpcial;
                }
            }
            else
            {
                var talentMeta = _dictTalent3[i];
                var relativeMeta = GetRelativeTalentMeta(i);
                //根据前置和后置，推断是连续还是单独的
                var isSingleItem = talentMeta.Precondition.Count == 0 && talentMeta.Postposition.Count == 0;
                var cellOffset = 0;
                if (isSingleItem && relativeMeta.IsNormal)
                {
                    cellOffset = 28;
                }

                if (_dictTalentItem3.ContainsKey(i))
                {
                    _dictTalentItem3[i].visible = true;
                }
                else
                {
                    //绶带和祝福用方形的
                    var prefab = talentMeta.TalentType == TalentType.Normal ||
                                 talentMeta.TalentType == TalentType.Buff  ?
                        "tallentItem1" : "tallentItem2";
                    var talentItem = UIPackage.CreateObject("SeasonMedal", prefab);
                    if (talentMeta.IsSpecial)
                    {
                        comParent3.AddChildAt(talentItem, 0);
                    }
                    else
                    {
                        comParent3.AddChild(talentItem);
                    }

                    talentItem.SetXY(x3 - cellOffset, 0);
                    _dictTalentItem3[i] = talentItem;
                }

                if (talentMeta.IsNormal)
                {
                    x3 += widthNormal;

                }
                else
                {
                    x3 += widthSpcial;
                }
                RenderTalentItem(_dictTalentItem3[i],talentMeta);
            }
        }

        // Each row container is sized to its final offset, and the level container takes row 3's
        // width.
        comParent1.SetSize(x1,comParent1.height);
        comParent2.SetSize(x2,comParent2.height);
        comParent3.SetSize(x3,comParent3.height);
        lvConditionParent.SetSize(x3,lvConditionParent.height);
    }
    /// <summary>
    /// Shows the segment's required level through the TreasureBox_Tips7 format.
    /// </summary>
    private void RenderLvItem(GObject lvItem, int lv)
    {
      var label = lvItem as GLabel;
      label.text = LanguageManager.GetFormat("TreasureBox_Tips7",lv);
    }
    /// <summary>
    /// Also serves as the OnSeasonMedalTalentData handler, reusing the slot metas from the last
    /// InitMetas.
    /// </summary>
    private void UpdateUI(object obj = null)
    {
        //刷新天赋界面
        UpdateTalentItem();
        //每季度还剩多少次的属性buff
        var remainCount = Singleton<SeasonMedalModel>.Instance.GetRemainBuffCount();
        _uiMid.txtRemainCount.text = string.Format(LanguageManager.GetFormat("SeasonMedal_11",remainCount));
        _uiMid.labBuffCount.text = LanguageManager.Get("SeasonMedal_13");
        var buffCountLabel = (_uiMid.labBuffCount.GetChild("txtValue")) .asTextField;
        buffCountLabel.text =  Singleton<SeasonMedalModel>.Instance.BuffCount.ToString();

        _uiMid.labBuffTime.text = LanguageManager.Get("SeasonMedal_14");
        var buffTimeLabel = _uiMid.labBuffTime.GetChild("txtValue").asTextField;
        var meta = MedalGlobalDao.GetGlobal();
        // LastTime is divided by 60 before formatting; for example, 1800 gives 30.
        buffTimeLabel.text = LanguageManager.GetFormat("TreasureBox_Tips16",(meta.LastTime/60));

        //天赋加成属性show
        UpdateAttrShow();
        //增益剩余时间
        UpdateBuffTime();
        //如果今天可以点击次数大于0，显示小红点
        Singleton<RedManager>.Instance.
            SetBtnRedPointState(_uiMid.btnGet.asCom, remainCount != 0u, 140 - 120, 0);

    }

    /// <summary>
    /// End time of the season medal buff in server seconds. StopBuffTimer sets it back to 0.
    /// </summary>
    private double _buffEndTime = 0;
    private Timer _buffTimer = null;
    /// <summary>
    /// Looks for the season medal buff on the hero's ComBuff. When found, any running timer is
    /// replaced by a one-second tick; otherwise the countdown text is cleared. The early returns
    /// clear the text but leave an existing timer and _buffEndTime as they were.
    /// </summary>
    private void UpdateBuffTime()
    {
        var heroAgent = MonoSingleton<CharManager>.Instance.GetHeroAgent();
        if (heroAgent == null)
        {
            _uiMid.txttime.text = "";
            return;
        }
        var buff = heroAgent.GetComponent<ComBuff>();
        if (buff == null)
        {
            _uiMid.txttime.text = "";
            return;
        }
        var buffList = buff.GetBuffList();
        if (buffList == null || buffList.Count == 0)
        {
            _uiMid.txttime.text = "";
            return;
        }

        var buffId = Singleton<SeasonMedalModel>.Instance.GetSeasonMedalBuffId();
        for (int i = 0; i < buffList.Count; i++)
        {
            if (buffList[i].GetBuffId() == buffId)
            {
                StopBuffTimer();
                _buffEndTime = buffList[i].GetEndTime();
                _buffTimer = TimeManager.Instance.StartTimer(_buffEndTime, 1, OnTimer);
                return;
            }
        }

        _uiMid.txttime.text = "";
    }

    /// <summary>
    /// leftTime and isEnd are ignored. The remaining time is recomputed from _buffEndTime and
    /// server seconds on each tick, and at zero or below the timer stops and the text clears.
    /// </summary>
    private void OnTimer(float leftTime, bool isEnd)
    {
        if (_buffEndTime - TimeManager.Instance.ServerTimeSecInt <= 0)
        {
            StopBuffTimer();
            _uiMid.txttime.text = "";
            return;
        }
        _uiMid.txttime.text =
            LanguageManager.GetFormat("SeasonMedal_15",
                TimeManager.Instance.GetCountdownTime2((int)_buffEndTime, false));
    }

    /// <summary>
    /// Rebuilds both attribute collections from the model. Setting numItems then makes each list
    /// call its renderer for every row.
    /// </summary>
    private void UpdateAttrShow()
    {
        //buff触发展示的数据
        var normalAttrs = new Dictionary<int, int>();

        _dicBuffAttr.Clear();
        _listNormalAttr.Clear();
        // Both dictionaries are passed by ref, so GetAttrs may fill or replace either one.
        Singleton<SeasonMedalModel>.Instance.GetAttrs(ref normalAttrs, ref _dicBuffAttr);
        foreach (var kv in normalAttrs)
        {
            var attrInfo = new AttrInfo
            {
                id = kv.Key,
                value = kv.Value
            };
            //战力总和放前面
            if (kv.Key == 0)
            {
                // Example: if the entries are enumerated as 5, 0, 7, the rows become 0, 5, 7.
                _listNormalAttr.Insert(0, attrInfo);
            }
            else
            {
                _listNormalAttr.Add(attrInfo);
            }
        }
        _uiMid.listNormalAttr.numItems = _listNormalAttr.Count;
        _uiMid.listBuffAttr.numItems = _dicBuffAttr.Count;
    }
    /// <summary>
    /// Normal and Buff talents use the square item renderer, and every other type uses the linked
    /// special renderer.
    /// </summary>
    private void RenderTalentItem(GObject obj, TalentMeta meta)
    {
        if (meta.TalentType == TalentType.Normal || meta.TalentType== TalentType.Buff)
        {
            RenderNormalItem(obj, meta);
        }
        else
        {
            RenderSpecialItem(obj, meta);
        }
    }

    /// <summary>
    /// ctType is 1 for Normal and 0 for Buff. ctLock and ctState are set from enum casts, so their
    /// controller page order must match TalentLockState and TalentState.
    /// </summary>
    private void RenderNormalItem(GObject obj, TalentMeta meta)
    {
        var comTalentItem = obj as GLabel;
        var ctType = comTalentItem.GetController("ctType");
        var ctState = comTalentItem.GetController("ctState");
        var ctLock = comTalentItem.GetController("ctLock");
        ctType.selectedIndex = meta.TalentType == TalentType.Normal ? 1 : 0;
        var isActive = Singleton<SeasonMedalModel>.Instance.GetIsTalentActive(meta.PointId);
        var state = isActive ? TalentState.Active : TalentState.UnActive;
        var lockState = GetLockState(meta);
        ctLock.selectedIndex = (int)lockState;
        ctState.selectedIndex = (int)GetNextTalentState(meta);
        comTalentItem.data = meta;
        // onClick.Set replaces the previous handler, so re-rendering a cached icon does not stack
        // listeners.
        comTalentItem.onClick.Set(OnClickTalentItem);
        comTalentItem.icon = Singleton<SkillModule>.Instance.GetSkillIconPath(meta.Icon);

    }

    /// <summary>
    /// Gives the state of a normal item's outgoing connector, and returns None when there are no
    /// successors. Successors are checked in order, and reaching one of type AddBuffCount or
    /// FreeRelive gives None. Otherwise the result is Active if this talent itself is active and
    /// UnActive if not.
    /// </summary>
    private TalentState GetNextTalentState(TalentMeta meta)
    {
        if (meta.Postposition.Count == 0)
        {
            return TalentState.None;
        }

        foreach (var postposition in meta.Postposition)
        {
            var nextMeta = Singleton<DaoManager>.Instance.Query(DBName.TalentDB, postposition) as TalentMeta;
            //一般稀有的实线在左侧，正常的在下面，接一条短线接到极为稀有的倒置<
            //这里做经验处理，例如8环<-34，34x的34开头只有一个，直接处理就行
            if (nextMeta.TalentType == TalentType.AddBuffCount ||
                nextMeta.TalentType == TalentType.FreeRelive)
            {
                return TalentState.None;
            }

            var isActive = Singleton<SeasonMedalModel>.Instance.GetIsTalentActive(meta.PointId);
            if (isActive)
            {
                return TalentState.Active;
            }
        }
        return TalentState.UnActive;
    }
    /// <summary>
    /// Sets six connector controllers, one incoming and one outgoing per slot, from GetTalentState,
    /// plus the lock controller.
    /// </summary>
    private void RenderSpecialItem(GObject obj, TalentMeta meta)
    {
        var comTalentItem = obj as GLabel;
        GetTalentState(meta, out var lastState1, out var lastState2,
            out var lastState3, out var nextState1, out var nextState2, out var nextState3);
        var ctLastState1 = comTalentItem.GetController("ctLastState1");
        var ctLastState2 = comTalentItem.GetController("ctLastState2");
        var ctLastState3 = comTalentItem.GetController("ctLastState3");
        var ctNextState1 = comTalentItem.GetController("ctNextState1");
        var ctNextState2 = comTalentItem.GetController("ctNextState2");
        var ctNextState3 = comTalentItem.GetController("ctNextState3");
        ctLastState1.selectedIndex = (int)lastState1;
        ctLastState2.selectedIndex = (int)lastState2;
        ctLastState3.selectedIndex = (int)lastState3;
        ctNextState1.selectedIndex = (int)nextState1;
        ctNextState2.selectedIndex = (int)nextState2;
        ctNextState3.selectedIndex = (int)nextState3;
        var ctLock = comTalentItem.GetController("ctLock");
        var lockState = GetLockState(meta);
        ctLock.selectedIndex = (int)lockState;
        comTalentItem.icon = Singleton<SkillModule>.Instance.GetSkillIconPath(meta.Icon);
        comTalentItem.data = meta;
        comTalentItem.onClick.Set(OnClickTalentItem);
    }

    /// <summary>
    /// For each slot, the incoming state follows the activation of a predecessor in that slot. The
    /// outgoing state follows this talent's own activation for successors in that slot. Slots with
    /// no linked talent stay None, and if two predecessors share a slot, the later one in
    /// Precondition decides.
    /// </summary>
    private void GetTalentState(TalentMeta meta, out TalentState lastState1, out TalentState lastState2, out TalentState lastState3,
        out TalentState nextState1, out TalentState nextState2, out TalentState nextState3)
    {
        lastState1 = TalentState.None;
        lastState2 = TalentState.None;
        lastState3 = TalentState.None;
        foreach (var precondition in meta.Precondition)
        {
            var preMeta = Singleton<DaoManager>.Instance.Query(DBName.TalentDB, precondition) as TalentMeta;
            var isActive = Singleton<SeasonMedalModel>.Instance.GetIsTalentActive(preMeta.PointId);
            if (isActive)
            {
                if (preMeta.Slot == 1)
                {
                    lastState1 = TalentState.Active;
                }
                else if (preMeta.Slot == 2)
                {
                    lastState2 = TalentState.Active;
                }
                else if (preMeta.Slot == 3)
                {
                    lastState3 = TalentState.Active;
                }
            }
            else
            {
                if (preMeta.Slot == 1)
                {
                    lastState1 = TalentState.UnActive;
                }
                else if (preMeta.Slot == 2)
                {
                    lastState2 = TalentState.UnActive;
                }
                else if (preMeta.Slot == 3)
                {
                    lastState3 = TalentState.UnActive;
                }
            }
        }

        nextState1 = TalentState.None;
        nextState2 = TalentState.None;
        nextState3 = TalentState.None;
        var isSelfActive = Singleton<SeasonMedalModel>.Instance.GetIsTalentActive(meta.PointId);
        foreach (var postposition in meta.Postposition)
        {
            var postMeta = Singleton<DaoManager>.Instance.Query(DBName.TalentDB, postposition) as TalentMeta;
            if (isSelfActive)
            {
                if (postMeta.Slot == 1)
                {
                    nextState1 = TalentState.Active;
                }
                else if (postMeta.Slot == 2)
                {
                    nextState2 = TalentState.Active;
                }
                else if (postMeta.Slot == 3)
                {
                    nextState3 = TalentState.Active;
                }
            }
            else
            {
                if (postMeta.Slot == 1)
                {
                    nextState1 = TalentState.UnActive;
                }
                else if (postMeta.Slot == 2)
                {
                    nextState2 = TalentState.UnActive;
                }
                else if (postMeta.Slot == 3)
                {
                    nextState3 = TalentState.UnActive;
                }
            }
        }
    }

    /// <summary>
    /// Opens the skill detail panel with the meta that the renderers stored in the icon's data.
    /// </summary>
    private void OnClickTalentItem(EventContext context)
    {
        var item = context.sender as GLabel;
        var talentMeta = item.data as TalentMeta;
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.SeasonMedalSkillView, (int)EnumFunctionId.None, false,
            talentMeta);
    }

    /// <summary>
    /// Checks in order: a level below NeedLevel locks even an active talent; then an active talent
    /// counts as activated; then no preconditions, or any active precondition, makes it
    /// activatable. Anything else is locked.
    /// </summary>
    private TalentLockState GetLockState(TalentMeta meta)
    {
        var lv = Singleton<HeroModel>.Instance.GetLevel();
        if (lv < meta.NeedLevel)
        {
            return TalentLockState.Lock;
        }

        var isActive = Singleton<SeasonMedalModel>.Instance.GetIsTalentActive(meta.PointId);
        if (isActive)
        {
            return TalentLockState.Actived;
        }

        if (meta.Precondition.Count == 0)
        {
            return TalentLockState.CanActive;
        }

        foreach (var expectId in meta.Precondition)
        {
            if (Singleton<SeasonMedalModel>.Instance.GetIsTalentActive(expectId))
            {
                return TalentLockState.CanActive;
            }
        }

        return TalentLockState.Lock;
    }

    /// <summary>
    /// Returns the talent at a place from slot 1, then 2, then 3, or null. Layout uses it to size
    /// empty cells and to decide the 28-unit offset.
    /// </summary>
    private TalentMeta GetRelativeTalentMeta(int place)
    {
        if (_dictTalent1.ContainsKey(place))
        {
            return _dictTalent1[place];
        }
        if (_dictTalent2.ContainsKey(place))
        {
            return _dictTalent2[place];
        }
        if (_dictTalent3.ContainsKey(place))
        {
            return _dictTalent3[place];
        }

        return null;
    }

    /// <summary>
    /// Resetting _buffEndTime to 0 also makes OnClickBuff skip its confirmation.
    /// </summary>
    private void StopBuffTimer()
    {
        if (_buffTimer != null)
        {
            _buffTimer.Stop();
            _buffTimer = null;
        }

        _buffEndTime = 0;
    }

    /// <summary>
    /// Stops the countdown so it no longer ticks while the page is hidden.
    /// </summary>
    public override void OnHide()
    {
        StopBuffTimer();
    }
    /// <summary>
    /// After a talent reset, the countdown is cleared at once without waiting for the next
    /// UpdateUI.
    /// </summary>
    private void StopTimerFromResetSuccess(object obj)
    {
        StopBuffTimer();
        _uiMid.txttime.text = "";
    }
    /// <summary>
    /// Each listener is removed in OnRemoveUIListener using the same handler reference.
    /// </summary>
    public override void OnAddUIListener()
    {
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnSeasonMedalTalentData, UpdateUI);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnTalentResetSuccess, StopTimerFromResetSuccess);
    }

    public override void OnRemoveUIListener()
    {
        MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.OnSeasonMedalTalentData, UpdateUI);
        MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.OnTalentResetSuccess, StopTimerFromResetSuccess);
    }
}
