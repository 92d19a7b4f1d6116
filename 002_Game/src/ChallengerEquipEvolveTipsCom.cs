/*
 * Requirement list for evolving a challenger equipment slot to a target grade, with shortcut
 * buttons. SetData checks these against the grade below the target: whether the slot holds
 * equipment of that grade, whether the slot's strengthen level reaches the evolution row's
 * threshold, and whether the equipment's awaken stars reach theirs. It also checks whether the
 * hero's level reaches the target grade's LvNeed. Each figure is coloured red when unmet and green
 * when met. SetData also records the qualifying equipment and the required item; the strengthen
 * and awaken buttons open the feed view on that equipment or, when there is none, show a tip
 * naming the required item.
 */
using FairyGUI;
using Proto;


public class ChallengerEquipEvolveTipsCom : GComponent
{
    public const string URL = "ui://ChallengerEquipFeed/ChallengerEquipEvolveTipsCom";
    private GTextField _lvTips;
    private GTextField _equipTips;
    private GTextField _strengthenTips;
    private GTextField _awakenTips;
    private GButton _btnGoStrengthen;
    private GButton _btnGoAwaken;
    private GButton _btnGoGet;
    private Controller _ctGet;
    /// <summary>
    /// Set by SetData only when the slot holds equipment of exactly the grade below the target;
    /// otherwise it is null.
    /// </summary>
    private ItemPropertyData _equip;
    /// <summary>
    /// The item required at the grade below the target, whose name appears in the equipment line
    /// and in the missing-equipment tip.
    /// </summary>
    private ItemMeta _needItem;
    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        _lvTips = GetChild("lvTips").asTextField;
        _equipTips = GetChild("equipTips").asTextField;
        _strengthenTips = GetChild("strengthenTips").asTextField;
        _awakenTips = GetChild("awakenTips").asTextField;
        _btnGoStrengthen = GetChild("btnGoStrengthen").asButton;
        _btnGoAwaken = GetChild("btnGoAwaken").asButton;
        _btnGoGet = GetChild("btnGoGet").asButton;
        
        _ctGet = GetController("ctGet");

      
        _btnGoAwaken.onClick.Add(GotoAwaken);
        _btnGoStrengthen.onClick.Add(GotoStrengthe);
        _btnGoGet.onClick.Add(GotoGet);
    }

    private void GotoGet(EventContext context)
    {
        // Jumps to a fixed interface link regardless of the current slot or grade.
        Singleton<InterfaceJumpManager>.Instance.JumpInterface(EnumFunctionInterfaceLinkId.SeasonStroy,"",0);
    }

    private void GotoAwaken(EventContext context)
    {
        if (_equip==null)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("ChallengerEquipUI_34",_needItem.Name));
            return;
        }
        // Red points are refreshed before the feed view opens. This call differs from
        // GotoStrengthe only in the second argument, 2 here and 0 there, and both pass the
        // equipment's ObjId.
        Singleton<ChallengerEquipModel>.Instance.UpdateAllRed(null);
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.ChallengerEquipFeedView, 2,false,_equip.ObjId);
        
    }

    private void GotoStrengthe(EventContext context)
    {
        if (_equip==null)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("ChallengerEquipUI_34",_needItem.Name));
            return;
        }
        Singleton<ChallengerEquipModel>.Instance.UpdateAllRed(null);

        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.ChallengerEquipFeedView, 0,false,_equip.ObjId);
    }

    public void SetData(int pos,int grade)
    {
        // Every requirement except level is read at grade-1, while the level requirement comes
        // from the target grade's row. A target of 3 checks grade 2 equipment, strengthen and
        // awaken, and grade 3's LvNeed.
        var nowGrade = grade - 1;
        var nowGradeMeta = Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipGradeDB, nowGrade) as ChallengerEquipGradeMeta;
        var evolutionMeta = Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipEvolutionDB, grade) as ChallengerEquipEvolutionMeta;
        _needItem = Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipItemMeta(pos, nowGrade);
        var equipDataList = Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipDatas();
        _equip = null;
        // The ContainsKey test keeps the indexer from running on a missing position. Equipment of
        // any other grade counts as missing, and ctGet switches to page 1.
        if (!equipDataList.ContainsKey(pos) ||
            equipDataList[pos].GetEquipMeta().Grade!=nowGrade)
        {
            _equipTips.text = LanguageManager.GetFormat("ChallengerEquipUI_31", $"[color=#ff0000]{_needItem.Name}[/color]");
            _ctGet.selectedIndex = 1;

        }
        else
        {
            _equipTips.text = LanguageManager.GetFormat("ChallengerEquipUI_31", $"[color=#529049]{_needItem.Name}[/color]");
            _equip = equipDataList[pos];

            _ctGet.selectedIndex = 0;
        }

        // The strengthen level is read per slot and grade, not from the equipment, so it is
        // checked even when _equip is null.
        if (Singleton<ChallengerEquipModel>.Instance.GetGridStrengthLv(pos,nowGrade)< evolutionMeta.StrengthenThreshold)
        {
            _strengthenTips.text =  LanguageManager.GetFormat("ChallengerEquipUI_32", $"[color=#ff0000]{evolutionMeta.StrengthenThreshold}[/color]");

        }
        else
        {
            _strengthenTips.text =  LanguageManager.GetFormat("ChallengerEquipUI_32", $"[color=#529049]{evolutionMeta.StrengthenThreshold}[/color]");
        }

        // With no qualifying equipment, the awaken requirement is always shown in red.
        if (_equip == null || _equip.GetChallengerAwakenStar() < evolutionMeta.AwakenThreshold)
        {
            _awakenTips.text =
                LanguageManager.GetFormat("ChallengerEquipUI_33", $"[color=#ff0000]{evolutionMeta.AwakenThreshold}[/color]");

        }
        else
        {
            _awakenTips.text =
                LanguageManager.GetFormat("ChallengerEquipUI_33", $"[color=#529049]{evolutionMeta.AwakenThreshold}[/color]");
        }

        // When the target grade has no row, the level line keeps its previous text.
        var gradeMeta = Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipGradeDB, grade, false) as ChallengerEquipGradeMeta;
        if (gradeMeta!=null)
        {
            var needLv = gradeMeta.LvNeed;
            if (needLv > Singleton<HeroModel>.Instance.GetLevel())
            {
                _lvTips.text = LanguageManager.GetFormat("ChallengerEquipUI_29",$"[color=#ff0000]{needLv}[/color]");
            }
            else
            {
                _lvTips.text = LanguageManager.GetFormat("ChallengerEquipUI_29", $"[color=#529049]{needLv}[/color]");
            }
        }
        
       
    }
}
