/*
 * Shows a pet skill's current and next-level text and the materials and pet level the next level
 * needs, and sends the level-up request. OnShow stores the skill slot, id and level, then UpdataUI
 * rebuilds the display from the pet's live skill map. Level-up and bag-change events call UpdataUI
 * again, so the view follows the server's result and the item counts.
 */
using FairyGUI;
using UnityEngine;

public class PetSkillUpView : UIPanelBase
{
    private MidPetSkillUpView _uiMid;
    private CommmonBgCom3 _commmonBgCom;
    private PetSkillData _petSkillData;
    private PetPropertyData _pet;
    /// <summary>
    /// True when the pet's skill map has an entry at _index. When false, the level-up button is
    /// grayed and a click only shows a tip.
    /// </summary>
    private bool _unlock;
    private int _index;
    private int _level;
    private int _skillId;
    private SkillPetMeta petSkillMetaBefore;
    private SkillPetMeta petSkillMetaAfter;
    public override void OnInitUIMid()
    {
        _uiMid = new MidPetSkillUpView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        _commmonBgCom = _uiMid.viewBg as CommmonBgCom3;
        _commmonBgCom.Init(this,"");
        // Keeps the label's base text in data, so each refresh appends the level cost to it
        // instead of to the text of the last refresh.
        _uiMid.lv.data = _uiMid.lv.text;
        _uiMid.btnLvUp.onClick.Add(OnClickLvUp);
        _uiMid.cost.itemRenderer = OnCostItemRenderer;
    }

    public override void OnShow(object obj = null)
    {
        (var skillData, var writePet) = ((PetSkillData, PetPropertyData))obj;
        _index = skillData.index;
        // Raised to at least 1 so that a skill that is not yet learned still finds a level row in
        // SkillDB.
        _level = Mathf.Max(skillData.SkillLevel, 1);
        _skillId = skillData.SkillId;
        _pet = writePet;
        UpdataUI();
    }

    public void UpdataUI()
    {
        PetSkillData skill;
        // A learned skill uses the pet's current id and level. Otherwise the values passed to
        // OnShow are used.
        if (_pet.GetSkill().TryGetValue(_index, out skill))
        {
            _unlock = true;
            _petSkillData = new PetSkillData(skill.SkillId, skill.SkillLevel,0);
            _petSkillData.index = _index;
        }
        else
        {
            _unlock = false;
            _petSkillData = new PetSkillData(_skillId, _level, 0);
            _petSkillData.index = _index;
        }

        _uiMid.btnLvUp.grayed = !_unlock;
        petSkillMetaBefore = DaoManager.Instance.Query(DBName.SkillDB, new GameData
        {
            {"skillId",_petSkillData.SkillId},
            {"level",_petSkillData.SkillLevel}
        }) as SkillPetMeta;
        _uiMid.tips1.text = petSkillMetaBefore.SkillText;
        _uiMid.tips3.text = petSkillMetaBefore.SkillText;

        petSkillMetaAfter = null;
        // The next level and its costs are shown only below MaxLevel. At the max, controller page
        // 1 is selected and the next-level fields are not filled.
        if (_petSkillData.SkillLevel < petSkillMetaBefore.MaxLevel)
        {
            petSkillMetaAfter = DaoManager.Instance.Query(DBName.SkillDB, new GameData
            {
                {"skillId", _petSkillData.SkillId},
                {"level", _petSkillData.SkillLevel + 1}
            }) as SkillPetMeta;
            _uiMid.tips2.text = petSkillMetaAfter.SkillText;
            _uiMid.ctMaxLv.selectedIndex = 0;
            _uiMid.icon.url = string.Empty;
            _uiMid.cost2.text = string.Empty;
            _uiMid.cost.numItems = petSkillMetaBefore.NeedMaterials.Count;

            _uiMid.lv.text = _uiMid.lv.data?.ToString() +
                             ToolManager.Instance.GetCostStr(_pet.GetPetLevel(), petSkillMetaBefore.NeedLv, false);


        }
        else
        {
            _uiMid.ctMaxLv.selectedIndex = 1;
        }
    }
    private void OnClickLvUp(EventContext context)
    {
        if(_uiMid.btnLvUp.grayed)
        {
            ToolManager.Instance.ShowLineTip(LanguageManager.Get("PetUI_28"));
            return;
        }
        // Any missing material stops the request, then the pet level is checked. Only when both
        // checks pass is the level-up sent.
        for (int i = 0; i < petSkillMetaBefore.NeedMaterials.Count; i++)
        {
            ItemInfo itemInfo = petSkillMetaBefore.NeedMaterials[i];
            if (!Singleton<ItemModel>.Instance.CheckItemCount(itemInfo.itemId,itemInfo.itemCount,true))
            {
                return;
            }
        }
        if (_pet.GetPetLevel()< petSkillMetaBefore.NeedLv)
        {
            ToolManager.Instance.ShowLineTip(LanguageManager.Get("PetUI_29"));
            return;
        }
        Singleton<PetModule>.Instance.SendSkillLevelUp(_pet.ObjId, (uint)_petSkillData.SkillId);
    }
    void OnCostItemRenderer(int index,GObject obj)
    {
        GComponent go = obj as GComponent;
        CommonItemCom commonItemCom = go.GetChild("item") as CommonItemCom;
        GTextField textValue = go.GetChild("count") as GTextField;
        ItemInfo itemInfo = petSkillMetaBefore.NeedMaterials[index];
        commonItemCom.SetData(itemInfo.itemId, itemInfo.itemCount);
        textValue.text = ToolManager.Instance.GetCostStrByItemId(itemInfo.itemId, itemInfo.itemCount);
        commonItemCom.AddClickShowTip();
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.PetSkillLevelUp, OnPetSkillLevelUp);
        AddListener(UIEventType.OnBagChange, OnBagChange);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.PetSkillLevelUp, OnPetSkillLevelUp);
        RemoveListener(UIEventType.OnBagChange, OnBagChange);
    }

    void OnPetSkillLevelUp(object obj)
    {
        // The event carries a pet ObjId, so only a level-up for the pet on show triggers a
        // refresh.
        if ((uint)obj==_pet.ObjId)
        {
            UpdataUI();
        }
    }
    void OnBagChange(object obj)
    {
        // Refreshes so that the material counts and their colors reflect the new bag contents.
        UpdataUI();
    }
}
