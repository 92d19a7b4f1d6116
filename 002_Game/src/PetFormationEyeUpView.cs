/*
 * Drives the upgrade panel for one formation eye, whose position arrives in OnShow as a boxed int.
 * UpdataUI looks up the FormationOpen row for the position's current eye level. If the position is
 * below its maximum level, it also loads the next level's row and fills the percent tips, the cost
 * list and the hero-level requirement. The upgrade button checks every cost item, then the hero
 * level, and only then sends the level-up request. A PetChangeFormation event re-runs UpdataUI, so
 * the panel follows the new level after the server applies it.
 */
using UnityEngine;
using FairyGUI;

public class PetFormationEyeUpView : UIPanelBase
{
    private MidPetFormationEyeUpView _uiMid;
    CommmonBgCom3 _commonBgCom;

    FormationOpenMeta formationMetaBefore;
    FormationOpenMeta formationMetaAfter;

    int _pos;//位置  1主战斗
    public override void OnInitUIMid()
    {
        _uiMid = new MidPetFormationEyeUpView(view);
    }
    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        _commonBgCom = _uiMid.viewBg as CommmonBgCom3;
        _commonBgCom.Init(this, "");

        // Keeps the label's original text in data, so each refresh rebuilds lv.text from that base
        // plus the cost string instead of appending to the previous result.
        _uiMid.lv.data = _uiMid.lv.text;

        _uiMid.btnLvUp.onClick.Add(OnClickLvUp);
        _uiMid.cost.itemRenderer = OnCostItemRenderer;
    }
    public override void OnShow(object obj = null)
    {
        // obj must be a boxed int; unboxing null or another type throws before any UI is filled.
        _pos = (int)obj;

        UpdataUI();
    }
    public void UpdataUI()
    {
        int level = PetModel.Instance.GetFormationEyeLevel(_pos); 
        // The config id is built from both position and level, so each position has its own row
        // per level.
        var id = FormationOpenDao.ConvertId(_pos,level);
        formationMetaBefore = DaoManager.Instance.Query(DBName.FormationOpenDB, id) as FormationOpenMeta;
        _uiMid.tips1.SetVar("val", (formationMetaBefore.PostPercent).ToString()).FlushVars();
        _uiMid.tips3.SetVar("val", (formationMetaBefore.PostPercent).ToString()).FlushVars();

        // Cleared first so a next-level row from an earlier refresh is not kept once the position
        // reaches its maximum level.
        formationMetaAfter = null;
        var cfg = DaoManager.Instance.GetDao(DBName.FormationOpenDB) as FormationOpenDao;
        var maxLv = cfg.GetMaxLvByPos(_pos);
        // Controller page 0 shows the upgrade content and page 1 the maximum state; at max, the
        // cost list, tips2 and the level label are left as they were.
        if (level<maxLv)
        {
            var nextLevelId = FormationOpenDao.ConvertId(_pos, level + 1);
            formationMetaAfter = DaoManager.Instance.Query(DBName.FormationOpenDB, nextLevelId) as FormationOpenMeta;
            // The cost to go from the current level to the next is read from the current level's
            // row, not the next one.
            _uiMid.cost.numItems = formationMetaBefore.PosCostItems.Count;

            _uiMid.tips2.SetVar("val", formationMetaAfter.PostPercent.ToString()).FlushVars();
            _uiMid.lv.text = _uiMid.lv.data?.ToString()+ ToolManager.Instance.GetCostStr(HeroModel.Instance.GetLevel(), formationMetaBefore.UpgradeNeedLv);

            _uiMid.ctMaxLv.selectedIndex = 0;
        }
        else
        {
            _uiMid.ctMaxLv.selectedIndex = 1;
        }
        
    }


    private void OnClickLvUp(EventContext context)
    {
        // Only after every cost item passes does the hero-level check run, and that check alone
        // shows a tip.
        for (int i = 0; i < formationMetaBefore.PosCostItems.Count; i++)
        {
            var itemInfo = formationMetaBefore.PosCostItems[i];
            bool hasEnough = ItemModel.Instance.CheckItemCount(itemInfo.itemId, itemInfo.itemCount);
            if (hasEnough == false)
            {
                return;//材料不足
            }
        }

        if (HeroModel.Instance.GetLevel()< formationMetaBefore.UpgradeNeedLv)
        {
            ToolManager.Instance.ShowLineTip(LanguageManager.Get("PetUI_32"));
            return;
        }

        // The request carries the Pos field of the loaded config row.
        PetModule.Instance.SendPetFormationEyeLevelUp(formationMetaBefore.Pos);
    }
    private void OnCostItemRenderer(int index, GObject obj)
    {
        
        GComponent gCom = obj as GComponent;
        CommonItemCom itemCom = gCom.GetChild("item") as CommonItemCom;
        GTextField count = gCom.GetChild("count")as GTextField;
        // index runs over the same PosCostItems list whose Count set numItems in UpdataUI.
        var costItem = formationMetaBefore.PosCostItems[index];
        itemCom.SetData(costItem.itemId, costItem.itemCount);

        // Shows the owned amount against the required amount for this item.
        count.text= ToolManager.Instance.GetCostStr(ItemModel.Instance.GetItemCount(costItem.itemId), costItem.itemCount, false);

        itemCom.AddClickShowTip();
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.PetChangeFormation, OnPetChangeFormation);
        
    }
    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.PetChangeFormation, OnPetChangeFormation);
       
    }
    private void OnPetChangeFormation(object obj)
    {
        UpdataUI();
    }
}
