/*
 * Lists every gold equipment grade meta from GoldEquipModel in the suit list, with each row drawn
 * by a GoldSuitCom. The list is rebuilt on show and whenever equipment is worn or an illusion is
 * upgraded.
 */
using System.Collections.Generic;
using Game;

public class GoldEquipChangeView : UIPanelBase
{
    private MidGoldEquipChangeView _uiMid;
    private List<GoldEquipGradeMeta> gradeMetas = new List<GoldEquipGradeMeta>();

    public override void OnInitUIMid()
    {
        this._uiMid = new MidGoldEquipChangeView(this.view);
        CommmonBgCom2 commmonBgCom2 = this._uiMid.bgView as CommmonBgCom2;
        InitMaskLayer();
        commmonBgCom2.Init(this, "");
        this._uiMid.suitList.itemRenderer = OnItemRenderer;
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        UpdataUI();
    }

    /// <summary>
    /// Re-reads the grade metas each time and resets numItems, so every row re-renders with fresh
    /// data.
    /// </summary>
    public void UpdataUI(object obj = null)
    {
        gradeMetas = Singleton<GoldEquipModel>.Instance.GetGoldEquipGradeMetas();

        this._uiMid.suitList.numItems = gradeMetas.Count;
    }

    /// <summary>
    /// The index follows gradeMetas, which UpdataUI has just set together with numItems.
    /// </summary>
    private void OnItemRenderer(int index, FairyGUI.GObject item)
    {
        GoldSuitCom goldSuitCom = item as GoldSuitCom;
        GoldEquipGradeMeta gradeMeta = gradeMetas[index];
        goldSuitCom.SetData(gradeMeta);
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.GoldEquipWear, this.UpdataUI);
        AddListener(UIEventType.GoldEquipIllusionUpgrade, this.UpdataUI);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.GoldEquipWear, this.UpdataUI);
        RemoveListener(UIEventType.GoldEquipIllusionUpgrade, this.UpdataUI);
    }
}
