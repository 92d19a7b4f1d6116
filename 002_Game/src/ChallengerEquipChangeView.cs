/*
 * Lists every challenger equipment grade as suit entries and reloads the list when equipment is
 * worn or an illusion level rises.
 */
using FairyGUI;
using LGame;
using System.Collections.Generic;

public class ChallengerEquipChangeView : UIPanelBase
{
    private List<ChallengerEquipGradeMeta> gradeMetas = new List<ChallengerEquipGradeMeta>();
    private MidChallengerEquipChangeView _uiMid;
    public override void OnInitUIMid()
    {
        _uiMid = new MidChallengerEquipChangeView(view);
        var bgView = _uiMid.bgView as CommmonBgCom2;
        InitMaskLayer();
        bgView.Init(this, "");
        _uiMid.suitList.itemRenderer = OnItemRenderer;
    }
    public override void OnShow(int pageIdx, object obj = null)
    {
        UpdataUI();
    }

    /// <summary>
    /// Reloads the grade metas before setting numItems, because OnItemRenderer indexes gradeMetas
    /// by row and setting numItems renders the rows.
    /// </summary>
    public void UpdataUI(object obj = null)
    {
        gradeMetas = Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipGradeMetas();       
        _uiMid.suitList.numItems = gradeMetas.Count;
    }

    /// <summary>
    /// Each row component gets the grade meta at its index.
    /// </summary>
    private void OnItemRenderer(int index, GObject item)
    {
        var com = item as ChallengerEquipSuitCom;
        var meta = gradeMetas[index];
        com.SetData(meta);
    }
    public override void OnAddUIListener()
    {
        AddListener(UIEventType.ChallengerEquipWear,UpdataUI);
        AddListener(UIEventType.ChallengerEquipIllusionUpgrade,UpdataUI);
    }
    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.ChallengerEquipWear,UpdataUI);
        RemoveListener(UIEventType.ChallengerEquipIllusionUpgrade,UpdataUI);
    }
}
