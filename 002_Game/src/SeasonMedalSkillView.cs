/*
 * A popup panel for one season medal talent. OnShow receives a TalentMeta and stores it in
 * _talentMeta, which both UpdateUI and the learn-button handler read, so OnShow must run before
 * either. UpdateUI fills in the icon, name, a description chosen by talent type, the cost item and
 * colored condition lines. The learn handler checks learned state, hero level, item count and
 * prerequisites in that order, then sends the learn request and closes.
 */
using System.Collections.Generic;
using FairyGUI;
using System.Linq;
using System.Text;

public class SeasonMedalSkillView : UIPanelBase
{
    private MidSeasonMedalSkillView _uiMid;
    private TalentMeta _talentMeta;

    public override void OnInitUIMid()
    {
        // _uiMid must exist before OnCreate, which wires btnLearn through it.
        _uiMid = new MidSeasonMedalSkillView(view);
    }

    public override void OnCreate(object obj = null)
    {
        view.Center();
        InitAlphaMaskLayer();
        InitMaskOnClickClose();
        // Set replaces any earlier handler, so reopening the panel does not stack click handlers.
        _uiMid.btnLearn.onClick.Set(OnClickLearn);
    }


    private void OnClickLearn(EventContext context)
    {
        // A talent that is already learned makes the click do nothing, with no tip.
        if (Singleton<SeasonMedalModel>.Instance.GetIsTalentActive(_talentMeta.PointId))
        {
            return;
        }

        if (Singleton<HeroModel>.Instance.GetLevel() < _talentMeta.NeedLevel)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Fun_Open_Errcode_5");
            return;
        }


        // This call uses CheckItemCount's default third argument, while UpdateUI passes false; the
        // handler returns without a tip of its own.
        if (!Singleton<ItemModel>.Instance.CheckItemCount(_talentMeta.Consume.itemId,
                _talentMeta.Consume.itemCount))
        {
            return;
        }


        // Prerequisites are satisfied when any one of them is active, not all. For example, with
        // prerequisites {A, B} and only B active, the check passes. An empty list skips the check
        // entirely.
        if (_talentMeta.Precondition.Count > 0)
        {
            bool canLearn = false;
            for (int i = 0; i < _talentMeta.Precondition.Count; i++)
            {
                int id = _talentMeta.Precondition.ElementAt(i);
                if (Singleton<SeasonMedalModel>.Instance.GetIsTalentActive(id))
                {
                    canLearn = true;
                    break;
                }
            }

            if (!canLearn)
            {
                //前置天赋未学习
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("SeasonMedal_18");
                return;
            }
        }

        Singleton<SeasonMedalModule>.Instance.SendLearnSkillPoint((uint)_talentMeta.PointId);
        // The panel hides right after sending and does not wait for a reply.
        Hide();
    }

    public override void OnShow(object obj = null)
    {
        // With no argument there is nothing to display, so the panel closes itself.
        if (obj == null)
        {
            Hide();
            return;
        }

        _talentMeta = obj as TalentMeta;
        UpdateUI();
    }


    /// <summary>
    /// 更新UI
    /// </summary>
    private void UpdateUI()
    {
        // ctType uses index 1 for Normal and 0 for Buff. Every other type uses 2 and shows
        // SpecPro, with one text for FreeRelive and another for the rest.
        if (_talentMeta.TalentType == TalentType.Normal)
        {
            _uiMid.ctType.selectedIndex = 1;
            _uiMid.txtDes.text = GetPropDes();
        }
        else if (_talentMeta.TalentType == TalentType.Buff)
        {
            _uiMid.ctType.selectedIndex = 0;
            _uiMid.txtDes.text = GetPropDes(true);
        }
        else
        {
            _uiMid.ctType.selectedIndex = 2;
            if (_talentMeta.TalentType == TalentType.FreeRelive)
            {
                var des = LanguageManager.Get("SeasonMedal_19") +"\n"+ LanguageManager.GetFormat("SeasonMedal_9",
                    _talentMeta.SpecPro);
                _uiMid.txtDes.text = des;
            }
            else
            {
                var des = LanguageManager.Get("SeasonMedal_19")+"\n" + LanguageManager.GetFormat("SeasonMedal_10", _talentMeta.SpecPro);
                _uiMid.txtDes.text = des;
            }
        }

        bool isActive = Singleton<SeasonMedalModel>.Instance.GetIsTalentActive(_talentMeta.PointId);
        // ctState is 1 when the talent is learned and 0 otherwise.
        _uiMid.ctState.selectedIndex = isActive ? 1 : 0;

        _uiMid.loaderIcon.url =
            Singleton<SkillModule>.Instance.GetSkillIconPath(_talentMeta.Icon);
        _uiMid.txtSkillName.text = _talentMeta.TalentName;
        //消耗道具
        var itemMeta = (ItemMeta)Singleton<DaoManager>.Instance.Query(DBName.ItemDB, _talentMeta.Consume.itemId);
        _uiMid.txtCost.text = LanguageManager.GetFormat("SeasonMedal_5", itemMeta.Name);
        _uiMid.labCost.icon = itemMeta.IconId;
        // The lambda reads _talentMeta when clicked, and Set keeps only one handler across
        // repeated UpdateUI calls.
        _uiMid.labCost.onClick.Set(() =>
        {
            Singleton<ToolManager>.Instance.ShowItemTip(_talentMeta.Consume.itemId);
        });

        // The cost color depends on whether enough items are held. For example, with itemCount 5
        // and too few items, the label is "[color=#a73939]5[/color]".
        string costColor = Singleton<ItemModel>.Instance.CheckItemCount(_talentMeta.Consume.itemId,
            _talentMeta.Consume.itemCount, false)
            ? "6EBE59"
            : "a73939";
        _uiMid.labCost.text = string.Format("[color=#{0}]{1}[/color]", costColor,
            _talentMeta.Consume.itemCount);

        _uiMid.txtCondition.text = GetConditionTxt();
    }

    //形式：需要条件：(前置天赋名称、等级)
    private string GetConditionTxt()
    {
        // Each condition becomes its own line through AppendLine.
        StringBuilder sb = new StringBuilder();
        //前置条件
        if (_talentMeta.Precondition.Count == 1)
        {
            TalentMeta meta =
                (TalentMeta)Singleton<DaoManager>.Instance.Query(DBName.TalentDB, _talentMeta.Precondition.First());
            string color = Singleton<SeasonMedalModel>.Instance.GetIsTalentActive(meta.PointId)
                ? "6EBE59"
                : "a73939";
            sb.AppendLine(LanguageManager.GetFormat("SeasonMedal_20", color, meta.TalentName));
        }
        else if (_talentMeta.Precondition.Count > 1)
        {
            List<string> listPre = new List<string>();
            for (int i = 0; i < _talentMeta.Precondition.Count; i++)
            {
                TalentMeta meta =
                    (TalentMeta)Singleton<DaoManager>.Instance.Query(DBName.TalentDB,
                        _talentMeta.Precondition.ElementAt(i));
                string color = Singleton<SeasonMedalModel>.Instance.GetIsTalentActive(meta.PointId)
                    ? "6EBE59"
                    : "a73939";
                string str = "[color=#" + color + "]" + meta.TalentName + "[/color]";
                listPre.Add(str);
            }

            sb.AppendLine(LanguageManager.GetFormat("SeasonMedal_6", string.Join("、", listPre)));
        }

        //等级条件
        if (_talentMeta.NeedLevel > 0)
        {
            // A level of 0 or less adds no line. The level is met when the hero level is at least
            // NeedLevel, the same bound OnClickLearn enforces.
            string color = _talentMeta.NeedLevel <= Singleton<HeroModel>.Instance.GetLevel()
                ? "6EBE59"
                : "a73939";
            sb.AppendLine(
                LanguageManager.GetFormat("SeasonMedal_4", color, _talentMeta.NeedLevel));
        }

        return sb.ToString();
    }


    private string GetPropDes(bool isBuff = false)
    {
        StringBuilder sb = new StringBuilder();
        // isBuff picks the heading line, and then one line follows for each AddPro entry.
        if (isBuff)
        {
            sb.AppendLine(LanguageManager.Get("SeasonMedal_7"));
        }
        else
        {
            sb.AppendLine(LanguageManager.Get("SeasonMedal_19"));
        }

        for (int i = 0; i < _talentMeta.AddPro.Count; i++)
        {
            var attr = _talentMeta.AddPro[i];
            // Each entry's id selects its display row, and GetPropValueById formats the raw value
            // according to that row's Attribute.
            AttributeDisplayMeta displayMeta =
                (AttributeDisplayMeta)Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, attr.id);
            var value = Singleton<ToolManager>.Instance.GetPropValueById(displayMeta.Attribute, attr.value);


            sb.AppendLine(LanguageManager.GetFormat("SeasonMedal_8", displayMeta.Display, value));
        }

        return sb.ToString();
    }
}
