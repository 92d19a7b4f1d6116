/*
 * Shows the cost and the success chance for evolving a challenger equipment slot to a given grade,
 * and sends the unlock request when the button is pressed. SetData loads the evolution row for the
 * grade, caches its cost list for OnCostItemRenderer to draw, sets the button's red point and
 * refreshes the chance text through UpdataProText. OnClickSend reads the cost that SetData cached,
 * so it does nothing until SetData has run. It returns at the first cost item the player is short
 * of, then either asks for confirmation before sending or shows a line tip.
 */
using System.Collections.Generic;
using FairyGUI;
using Proto;


public class ChallengerEquipEvolutionCom : GComponent
{
    public const string URL = "ui://ChallengerEquipFeed/ChallengerEquipEvolutionCom";

    private GRichTextField _pro;
    private GButton _btnSend;
    private GList _costList;
    private int _pos;
    private int _grade;
    private int _selPro;
    private ChallengerEquipEvolutionMeta _evolutionMeta;
    private List<ItemInfo> _cost;
    private Controller _cUiType;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        _pro = GetChild("pro").asRichTextField;
        _btnSend = GetChild("btnSend").asButton;
        _btnSend.onClick.Add(OnClickSend);
        _costList= GetChild("costList").asList;
        _costList.itemRenderer = OnCostItemRenderer;
        _cUiType = GetController("cUiType");
        // _cUiType is set to page 1 here, and no other member of this class changes it.
        _cUiType.selectedIndex = 1;
    }


    public void SetData(int pos, int grade)
    {
        _evolutionMeta = Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipEvolutionDB, grade) as ChallengerEquipEvolutionMeta;
        // When CheckItemCount fails for the evolution material at the current _selPro, _selPro is
        // replaced by the number of that material held.
        if (!Singleton<ItemModel>.Instance.CheckItemCount(_evolutionMeta.MatID, _selPro, false))
        {
            _selPro = (int)Singleton<ItemModel>.Instance.GetItemCount(_evolutionMeta.MatID);
        }

        _pos = pos;
        _grade = grade;
        _cost = _evolutionMeta.EvolutionConsume;
        // Setting numItems makes the list call OnCostItemRenderer for each entry, and that
        // renderer indexes _cost, so _cost must be assigned first.
        _costList.numItems = _evolutionMeta.EvolutionConsume.Count;
        Singleton<RedManager>.Instance.SetBtnRedPointState(_btnSend,
            Singleton<ChallengerEquipModel>.Instance.IsGradeMeet(_pos, _grade));
        Singleton<DaoManager>.Instance.Query(DBName.ItemDB, _evolutionMeta.StarItemID);
        UpdataProText();
    }

    public void UpdataProText()
    {
        string proText = LanguageManager.Get("ChallengerEquipUI_52");
    
        string proValueText = "";
        // The bonus part is shown only for a positive _selPro, so zero or negative values show the
        // base chance alone.
        if (_selPro>0)
        {
            // Each unit of _selPro adds 5 to the bracketed bonus: a base of 30 with _selPro 2
            // shows "30%+（10%）".
            proValueText = string.Format("{0}%+（{1}%）", _evolutionMeta.EvolutionProbability, 5 * _selPro);
        }
        else
        {
            proValueText = string.Format("{0}%", _evolutionMeta.EvolutionProbability);
        }

        // The label text is followed by the value, wrapped in a green colour tag.
        _pro.text = string.Format("{0}[color=#628D3E]{1}[/color]", proText, proValueText);
    }

    private void OnClickSend(EventContext context)
    {
        if (_cost == null)
        {
            return;
        }

        // Stops at the first cost entry for which CheckItemCount fails, so nothing is sent unless
        // every entry passes.
        for (int i = 0; i < _cost.Count; i++)
        {
            var cost = _cost[i];
            if (!Singleton<ItemModel>.Instance.CheckItemCount(cost.itemId, cost.itemCount))
            {
                return;
            }
        }
        var equipData = Singleton<ChallengerEquipModel>.Instance.GetEquipDataByPos(_pos);
        var gridGrade = Singleton<ChallengerEquipModel>.Instance.GetGridUnLockGrade(_pos);
        int awakenId = ChallengerEquipAwakenDao.ConvertId((int)Singleton<HeroModel>.Instance.GetJob(), equipData.GetChallengerAwakenStar(),_pos);
        var awakenMeta = Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipAwakenDB, awakenId);
        // IsGradeMeet with false decides between a confirmation dialog and a line tip. The unlock
        // request is sent only from the dialog's confirm callback, with _pos and 0.
        if (Singleton<ChallengerEquipModel>.Instance.IsGradeMeet(_pos, _grade , false) )
        {
            GlobalTextMeta tipMeta = Singleton<DaoManager>.Instance.Query(DBName.GlobalTextDB, "ChallengerEquip5") as GlobalTextMeta;
            Singleton<ToolManager>.Instance.ShowCheck("", tipMeta.TalkShow,
                () =>
                {
                    Singleton<ChallengerEquipModule>.Instance.SendChallengerEquipUnlockSlot(_pos, 0, false);
                });
           
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("ChallengerEquipUI_54"));

        }
    }

    private void OnCostItemRenderer(int index, GObject item)
    {
        // Each cell is cast to CommonItemCostCom and gets the cost entry at the same index.
        var costCom = item as CommonItemCostCom;
        costCom.SetData(_cost[index]);
    }
}
