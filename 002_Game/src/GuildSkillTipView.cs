/*
 * Shows a popup tip for a guild skill or buff. A ParamCustomBuffInfo supplies the title and text
 * directly; otherwise obj is read as GameData. When isBuff is true, the text comes from the buff
 * that the combination places in the guild chamber. Otherwise it comes from SkillDB for the
 * current level, plus the next level's text when a level+1 row exists. Clicking the mask hides the
 * popup.
 */
using NetCmd;

public class ParamCustomBuffInfo
{
    public string Name { get; set; }
    public string Des { get; set; }
}

public class GuildSkillTipView : UIPanelBase{
    private MidGuildSkillTipView _uiMid;


    public override void OnInitUIMid() {
        _uiMid = new MidGuildSkillTipView(view);
    }

    public override void OnCreate(object obj = null) {
        InitAlphaMaskLayer();
    }
    public override void  OnShow(object obj = null)
    {
        // Hidden first so that a next-level block from an earlier tip does not linger when there
        // is no next level.
        _uiMid.groupNext.visible = false;

        var customBuffInfo = obj as ParamCustomBuffInfo;
        if (customBuffInfo !=null)
        {
            _uiMid.labDec.text = customBuffInfo.Des;
            _uiMid.labTitle1.text = customBuffInfo.Name;
        }
        else
        {
            GameData varList = (GameData)obj;
            if ((bool)varList["isBuff"])
            {
                BuffCombinationMeta VillageBuffMeta = Singleton<DaoManager>.Instance.Query(DBName.BuffCombinationDB, (int)varList["buffId"]) as BuffCombinationMeta;
                var BuffMeta = Singleton<DaoManager>.Instance.Query(DBName.BuffDB, VillageBuffMeta.GetBuffIDInGuildChamber()) as BuffMeta;
                //当前buff 不需要数值拼接
                if (VillageBuffMeta.DesVal.Count == 0)
                {
                    _uiMid.labDec.text = BuffMeta.BuffDes;
                }
                else
                {
                    // DesVal is keyed by buff id; if the chamber buff has no entry, labDec keeps
                    // the text it had before.
                    if (VillageBuffMeta.DesVal.TryGetValue(BuffMeta.Id, out var inValString))
                    {
                        _uiMid.labDec.text = string.Format(BuffMeta.BuffDes, inValString);
                    }
                }
            }
            else
            {
                SkillMeta SMeta = Singleton<DaoManager>.Instance.Query(DBName.SkillDB, varList) as SkillMeta;
                if (SMeta != null)
                {
                    _uiMid.labDec.text = SMeta.SkillText;
                }

                // The level entry in varList itself is incremented before the second query, which
                // uses the same object as the lookup key.
                varList["level"] = (int) varList["level"] + 1;
                SkillMeta SMeta1 = Singleton<DaoManager>.Instance.Query(DBName.SkillDB, varList) as SkillMeta;
                if (SMeta1 != null)
                {
                    _uiMid.labInfo.text = SMeta1.SkillText;
                    _uiMid.groupNext.visible = true;
                }
            }

            _uiMid.labTitle1.text = LanguageManager.Get("TipTitle_1");
        }
        ShowPopup();
    }

    public override void  OnClickMask()
    {
        Hide();
    }
}
