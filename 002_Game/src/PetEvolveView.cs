/*
 * Drives a pet evolution panel built on FairyGUI. The player picks a main pet, a secondary pet and
 * a set of material pets, and the panel shows the evolution requirements and cost for them. The
 * PetEvolveDB row for the main pet's config id supplies every threshold, the material count
 * (Consume[2]), the evolve skills and the step cost; with no main pet a fixed key is used so a
 * preview still renders. Selection panels report back through UI events, and each handler changes
 * the three selection fields and then refreshes only the widgets that depend on them. Pressing the
 * upgrade button runs the same checks in order and sends the evolution request only when all of
 * them pass.
 */
using FairyGUI;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The three selection fields persist between hides and shows of the panel, so OnShow has to
/// re-check them against the pet model before anything is drawn.
/// </summary>
public class PetEvolveView : UISubViewBase
{
    /// <summary>
    /// Wrapper around the view's widgets, created in OnInitUIMid; every Update method and click
    /// handler reaches the widgets through it, so OnInitUIMid must run before OnCreate.
    /// </summary>
    private MidPetEvolveView _uiMid;
    /// <summary>
    /// Main pet; its config id picks the PetEvolveDB row that every requirement and cost lookup
    /// uses.
    /// </summary>
    private PetPropertyData _mainPet;
    /// <summary>
    /// Secondary pet. It is only meaningful while a main pet is set: OnShow clears it when the main
    /// pet is gone, and it is reset whenever the main pet changes.
    /// </summary>
    private PetPropertyData _secondaryPet;
    /// <summary>
    /// Condition lines built by UpdateMianPetConditions and read by index in
    /// OnListConditionsRenderer, so the list's numItems must be set from this list's Count after
    /// every rebuild.
    /// </summary>
    private List<string> _ListMainPetConditions;
    /// <summary>
    /// Step cost parsed in UpdateCost. OnClickBtnUpStar checks it without re-parsing, so it holds
    /// whatever UpdateCost last computed and is not cleared when the main pet becomes null.
    /// </summary>
    private ItemInfo stepCost;
    /// <summary>
    /// PetEvolveDB key used in place of a config id when no main pet is selected, so the info and
    /// condition areas still have a row to read.
    /// </summary>
    private readonly int _keyForNoMainPet = 999999;
    /// <summary>
    /// Material pets picked in the stage selection panel. They are cleared whenever the main pet
    /// changes or an evolution completes, and OnShow replaces this list with freshly fetched
    /// copies.
    /// </summary>
    private List<PetPropertyData> _listMaterialPets = new List<PetPropertyData>();

    public override void OnInitUIMid()
    {
        // Wraps the component in `view`; must run before OnCreate, which wires handlers onto these
        // widgets.
        _uiMid = new MidPetEvolveView(view);
    }

    public override void OnCreate(object obj = null)
    {
        // onClick.Set replaces any existing callback rather than adding one, so calling OnCreate
        // again does not stack handlers.
        _uiMid.btnUpStar.onClick.Set(OnClickBtnUpStar);
        _uiMid.btnPetItem_1.onClick.Set(OnClickBtnPetItem_1);
        _uiMid.btnPetItem_2.onClick.Set(OnClickBtnPetItem_2);
        _uiMid.btnPetItem_3.onClick.Set(OnClickBtnPetItem_3);
        _uiMid.btnSkill_1.onClick.Set(OnClickBtnSkill_1);
        _uiMid.btnSkill_2.onClick.Set(OnClickBtnSkill_2);
        // The conditions list pulls its rows lazily through this renderer whenever numItems is
        // set.
        _uiMid.listConditions.itemRenderer = OnListConditionsRenderer;
    }

    public override void OnShow(object obj = null)
    {
        // Re-fetches the main pet by object id so the panel uses current model data. A pet that no
        // longer exists, or is now fighting or in a formation or assist formation, is dropped.
        if (_mainPet != null)
        {
            // 重新拉取
            if (Singleton<PetModel>.Instance.GetPetByObjID(_mainPet.ObjId) == null)
            {
                _mainPet = null;
            }
            else
            {
                _mainPet = Singleton<PetModel>.Instance.GetPetByObjID(_mainPet.ObjId);
            }

            if (_mainPet != null)
            {
                if (_mainPet.IsFight() || _mainPet.IsFormation() || _mainPet.IsAssistFormation())
                {
                    _mainPet = null;
                }
            }
        }

        // Without a main pet the secondary slot has no meaning, so it is cleared. Otherwise the
        // secondary pet gets the same re-fetch and busy-state filtering as the main pet.
        if (_mainPet == null)
        {
            _secondaryPet = null;
        }
        else
        {
            if (_secondaryPet != null)
            {
                // 重新拉取
                if (Singleton<PetModel>.Instance.GetPetByObjID(_secondaryPet.ObjId) == null)
                {
                    _secondaryPet = null;
                }
                else
                {
                    _secondaryPet = Singleton<PetModel>.Instance.GetPetByObjID(_secondaryPet.ObjId);
                }

                if (_secondaryPet != null)
                {
                    if (_secondaryPet.IsFight() || _secondaryPet.IsFormation() || _secondaryPet.IsAssistFormation())
                    {
                        _secondaryPet = null;
                    }
                }
            }
        }




        // Rebuilds the material list from current model data and keeps only pets that still exist
        // and are not fighting or in any formation. With no main pet the result is empty.
        List<PetPropertyData> listNew = new List<PetPropertyData>();
        if (_mainPet != null && _listMaterialPets != null)
        {
            for (int i = 0; i < _listMaterialPets.Count; i++)
            {
                if (Singleton<PetModel>.Instance.GetPetByObjID(_listMaterialPets[i].ObjId) != null)
                {
                    PetPropertyData data = Singleton<PetModel>.Instance.GetPetByObjID(_listMaterialPets[i].ObjId);
                    // 检查数据合法性
                    if (data != null && !data.IsFight() && !data.IsFormation() && !data.IsAssistFormation())
                    {
                        listNew.Add(data);
                    }
                }
            }
        }

        // Replacing the list here also swaps the reference: a selection panel that was handed the
        // old list no longer shares it with this view.
        _listMaterialPets = listNew;

        // Full redraw after validation, so every widget reflects the filtered selection.
        InitView();
    }

    public override void OnHide()
    {

    }

    public override void OnAddUIListener()
    {
        // The selection panels fire these events. Registration is paired one to one with
        // OnRemoveUIListener below; adding an event to one method without the other leaves a
        // handler attached to a hidden panel.
        AddListener(UIEventType.OnPetSelectionMainOK, OnPetSelectionMainOK);
        AddListener(UIEventType.OnPetSelectionSecondaryOK, OnPetSelectionSecondaryOK);
        AddListener(UIEventType.PetSelStepCost, OnPetSelStepCost);
        // Both formation events go to one handler, since either can change how the pet slots are
        // drawn.
        AddListener(UIEventType.PetFormation, OnPetFormationUpdate);
        AddListener(UIEventType.PetAssistFormation, OnPetFormationUpdate);
        AddListener(UIEventType.OnPetEvolution, OnPetEvolution);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnPetSelectionMainOK, OnPetSelectionMainOK);
        RemoveListener(UIEventType.OnPetSelectionSecondaryOK, OnPetSelectionSecondaryOK);
        RemoveListener(UIEventType.PetSelStepCost, OnPetSelStepCost);
        RemoveListener(UIEventType.PetFormation, OnPetFormationUpdate);
        RemoveListener(UIEventType.PetAssistFormation, OnPetFormationUpdate);
        RemoveListener(UIEventType.OnPetEvolution, OnPetEvolution);
    }

    /// <summary>
    /// Handles a main-pet pick. A non-PetPropertyData payload is ignored.
    /// </summary>
    private void OnPetSelectionMainOK(object obj)
    {
        if (obj is PetPropertyData)
        {
            PetPropertyData data = obj as PetPropertyData;
            if (data == null)
            {
                return;
            }

            bool isChanged = false;
            if (_mainPet != null)
            {
                // Compares by GetPetId rather than by object id, so picking a different pet that
                // returns the same id leaves the selection and the view unchanged.
                if (_mainPet.GetPetId() != data.GetPetId())
                {
                    _mainPet = data;
                    isChanged = true;
                }
            }
            else
            {
                _mainPet = data;
                isChanged = true;
            }

            // A new main pet changes which PetEvolveDB row applies, so the secondary and material
            // picks are discarded and the whole view is redrawn.
            if (isChanged)
            {
                _secondaryPet = null;
                _listMaterialPets.Clear();
                UpdateView();
            }
        }
    }

    /// <summary>
    /// Handles a secondary-pet pick; ignored when no main pet is set, because the slot only becomes
    /// active after a main pet is chosen.
    /// </summary>
    private void OnPetSelectionSecondaryOK(object obj)
    {
        if (obj is PetPropertyData)
        {
            PetPropertyData data = obj as PetPropertyData;
            if (data == null)
            {
                return;
            }

            if (_mainPet == null)
            {
                return;
            }

            bool isChanged = false;
            if (_secondaryPet != null)
            {
                // Same GetPetId comparison as for the main pet: a pick with an equal id causes no
                // redraw.
                if (_secondaryPet.GetPetId() != data.GetPetId())
                {
                    _secondaryPet = data;
                    isChanged = true;
                }
            }
            else
            {
                _secondaryPet = data;
                isChanged = true;
            }

            if (isChanged)
            {
                // Only the secondary slot depends on this pick, so only that slot is refreshed.
                UpdateSecondaryPet();
            }
        }
    }

    private void OnPetSelStepCost(object obj)
    {
        (List<uint>, bool) tuple = ((List<uint>, bool))obj;
        // When Item2 is false the list is kept and only the material slot is redrawn. When it is
        // true the list is rebuilt from the given ids, in the order they arrive.
        if (tuple.Item2 == true)
        {
            _listMaterialPets.Clear();
            for (int i = 0; i < tuple.Item1.Count; i++)
            {
                _listMaterialPets.Add(Singleton<PetModel>.Instance.GetPetByObjID(tuple.Item1[i]));
            }
        }

        // Runs in both branches, so the material count text is refreshed even when the selection
        // is kept.
        UpdateMaterialPets();
    }

    private void OnPetEvolution(object obj)
    {
        // After a completed evolution all picks are cleared, so the next attempt starts from an
        // empty panel.
        _mainPet = null;
        _secondaryPet = null;
        _listMaterialPets.Clear();
        UpdateView();
    }

    /// <summary>
    /// Validates the evolution in a fixed order: main pet chosen, item cost, the main pet's level,
    /// stage, own-skill level and step-skill sum, then a secondary pet chosen and its four matching
    /// thresholds, then the material count. The first failure returns after showing its own tip, so
    /// the player sees only one unmet requirement at a time.
    /// </summary>
    private void OnClickBtnUpStar(EventContext context)
    {
        // 判断是否选择
        if (_mainPet == null)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PetEvolveText_7"));
            return;
        }

        // 判断物品
        if (stepCost != null)
        {
            // The item check passes false as its last argument; this method then returns silently,
            // and any message depends on CheckItemCount.
            if (!Singleton<ItemModel>.Instance.CheckItemCount(stepCost.itemId, stepCost.itemCount, false))
            {
                return;
            }
        }

        // 判断培养台突破花费
        PetEvolveMeta petEvolveDB = Singleton<DaoManager>.Instance.Query(DBName.PetEvolveDB, _mainPet.GetPetCfgId()) as PetEvolveMeta;

        // 判断培养台突破花费 - 等级
        int mLv = petEvolveDB.MainLv;
        // Requirement values come from the main pet's PetEvolveDB row. The same row and thresholds
        // are used by UpdateMianPetConditions to color the condition list, so the two must stay in
        // step.
        if (_mainPet.GetPetLevel() < mLv)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("PetEvolveText_10", string.Format("[color=#ff0000]{0}[/color]", mLv)));
            return;
        }

        // 判断培养台突破花费 - 星级
        int mStage = petEvolveDB.MainStage;
        int mGrade = _mainPet.GetGrade();
        // GetPetQuaStar splits a stage into [quality, star]; quality is shifted by one to form the
        // font key, so a quality of 2 reads "PetColorFont_3".
        int[] mQS = Singleton<PetModel>.Instance.GetPetQuaStar(mStage);
        int mColor = mQS[0];
        int mStar = mQS[1];
        string mColorStr = LanguageManager.Get(string.Format("PetColorFont_{0}", mColor + 1));
        string mStarStr = LanguageManager.GetFormat("PetEvolveText_6", mStar);
        // Compares raw stage numbers; the quality-and-star text only formats the tip.
        if (mGrade < mStage)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("PetEvolveText_11", string.Format("[color=#ff0000]{0}[/color]", mColorStr + mStarStr)));
            return;
        }

        // 判断培养台突破花费 - 专属技能
        int mOwnSkill = petEvolveDB.MainOwnSkill;
        if (_mainPet.GetOwnSkillLevel() < mOwnSkill)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("PetEvolveText_12", string.Format("[color=#ff0000]{0}[/color]", mOwnSkill)));
            return;
        }

        // 判断培养台突破花费 - 通用技能和
        int stepSkillSum = petEvolveDB.MainStepSkillSum;
        if (_mainPet.GetSetpSkillLevelSum() < stepSkillSum)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("PetEvolveText_13", string.Format("[color=#ff0000]{0}[/color]", stepSkillSum)));
            return;
        }


        // 判断副精灵
        if (_secondaryPet == null)
        {
            // The secondary pet is checked only after every main-pet requirement passes.
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PetEvolveText_5"));
            return;
        }

        // 判断副精灵 - 等级
        int fLv = petEvolveDB.MinorLv;
        // Secondary thresholds use the Minor fields of the same main-pet row; nothing is looked up
        // by the secondary pet's own config.
        if (_secondaryPet.GetPetLevel() < fLv)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("PetEvolveText_14", string.Format("[color=#ff0000]{0}[/color]", fLv)));
            return;
        }

        // 判断副精灵 - 星级
        int fStage = petEvolveDB.MinorStage;
        int fGrade = _secondaryPet.GetGrade();
        int[] fQS = Singleton<PetModel>.Instance.GetPetQuaStar(fStage);
        int fColor = fQS[0];
        int fStar = fQS[1];
        // Reuses the main-pet text variables to hold the secondary pet's quality and star text.
        mColorStr = LanguageManager.Get(string.Format("PetColorFont_{0}", fColor + 1));
        mStarStr = LanguageManager.GetFormat("PetEvolveText_6", fStar);
        if (fGrade < fStage)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("PetEvolveText_15", string.Format("[color=#ff0000]{0}[/color]", mColorStr + mStarStr)));
            return;
        }

        // 判断副精灵花费 - 专属技能
        int fOwnSkill = petEvolveDB.MinorOwnSkill;
        if (_secondaryPet.GetOwnSkillLevel() < fOwnSkill)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("PetEvolveText_16", string.Format("[color=#ff0000]{0}[/color]", fOwnSkill)));
            return;
        }

        // 判断副精灵花费 - 通用技能和
        int fStepSkillSum = petEvolveDB.MinorStepSkillSum;
        if (_secondaryPet.GetSetpSkillLevelSum() < fStepSkillSum)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("PetEvolveText_17", string.Format("[color=#ff0000]{0}[/color]", fStepSkillSum)));
            return;
        }

        // 判断材料精灵
        int costCount = petEvolveDB.Consume[2];
        // Consume[2] is the required material count; having more materials than that passes as
        // well.
        if (_listMaterialPets.Count < costCount)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PetEvolveText_21"));
            return;
        }

        // Sends every listed material object id, including any beyond Consume[2].
        List<uint> listObjIds = new List<uint>();
        for (int i = 0; i < _listMaterialPets.Count; i++)
        {
            listObjIds.Add(_listMaterialPets[i].ObjId);
        }

        // The view's state is not changed here; it is reset when the OnPetEvolution event arrives.
        Singleton<PetModule>.Instance.SendPetEvolution(_mainPet.ObjId, _secondaryPet.ObjId, listObjIds);
    }

    private void OnClickBtnPetItem_1(EventContext context)
    {
        // The selection panel gets the current main, secondary and material picks so it can show
        // them. The material list is passed by reference, not copied.
        GameData data = new GameData();
        data["type"] = PetSelectionViewType.MainPet;
        // The key is spelled "mianPet", and the selection panel reads it under that spelling.
        data["mianPet"] = _mainPet;
        data["secondaryPet"] = _secondaryPet;
        data["listMaterialPets"] = _listMaterialPets;
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.PetSelectionView, 0, false, data, true);
    }


    private void OnClickBtnPetItem_2(EventContext context)
    {
        // The secondary picker opens only once a main pet exists, matching the guard in
        // OnPetSelectionSecondaryOK.
        if (_mainPet == null)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PetEvolveText_7"));
            return;
        }

        GameData data = new GameData();
        data["type"] = PetSelectionViewType.SecondaryPet;
        data["mianPet"] = _mainPet;
        data["secondaryPet"] = _secondaryPet;
        data["listMaterialPets"] = _listMaterialPets;
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.PetSelectionView, 0, false, data, true);
    }

    private void OnClickBtnPetItem_3(EventContext context)
    {
        if (_mainPet == null)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PetEvolveText_7"));
            return;
        }

        // 有主精灵
        PetEvolveMeta petEvolveDB = Singleton<DaoManager>.Instance.Query(DBName.PetEvolveDB, _mainPet.GetPetCfgId()) as PetEvolveMeta;

        // The secondary pet is put in an exclude list so the material picker cannot offer it.
        List<uint> listExcludeIds = new List<uint>();
        if (_secondaryPet != null)
        {
            listExcludeIds.Add(_secondaryPet.ObjId);
        }

        List<uint> list = new List<uint>();

        for (int i = 0; i < _listMaterialPets.Count; i++)
        {
            list.Add(_listMaterialPets[i].ObjId);
        }

        // The stage picker receives a tuple of (main pet, 0, Consume array, excluded ids,
        // currently chosen ids), and it is expected to answer with the PetSelStepCost event.
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.PetStageSelView, 0, false, (_mainPet, 0, petEvolveDB.Consume, listExcludeIds, list), true);
    }

    private void OnClickBtnSkill_1(EventContext context)
    {
        if (_mainPet == null)
        {
            return;
        }

        // EvolveSkill is a comma-separated pair of skill ids; index 0 belongs to the first skill
        // button and index 1 to the second. A value with fewer than two parts makes the parse
        // throw.
        string evolveSkill = (Singleton<DaoManager>.Instance.Query(DBName.PetEvolveDB, _mainPet.GetPetCfgId()) as PetEvolveMeta).EvolveSkill;
        int skillId = int.Parse(evolveSkill.Split(",")[0]);
        int skillId2 = int.Parse(evolveSkill.Split(",")[1]);

        // 等阶进化专属技能
        int level = _mainPet.GetOwnSkillLevel();
        GameData gameData_1 = new GameData();
        gameData_1["skillId"] = skillId;
        gameData_1["level"] = level;
        // SkillDB is queried by a skill id plus level pair, and the level is the main pet's
        // own-skill level, so the description matches what UpdateInfo shows on the button.
        SkillMeta skillDB_1 = Singleton<DaoManager>.Instance.Query(DBName.SkillDB, gameData_1) as SkillMeta;
        // The description is anchored to the clicked button, at a width of 500.
        Singleton<ToolManager>.Instance.ShowDescription(LanguageManager.Get("ToolManager_1"), skillDB_1.SkillText, _uiMid.btnSkill_1, 500);
    }

    private void OnClickBtnSkill_2(EventContext context)
    {
        if (_mainPet == null)
        {
            return;
        }

        string evolveSkill = (Singleton<DaoManager>.Instance.Query(DBName.PetEvolveDB, _mainPet.GetPetCfgId()) as PetEvolveMeta).EvolveSkill;
        int skillId = int.Parse(evolveSkill.Split(",")[0]);
        int skillId2 = int.Parse(evolveSkill.Split(",")[1]);

        // 等阶进化专属技能
        int level = _mainPet.GetOwnSkillLevel();
        GameData gameData_1 = new GameData();
        // Same as the first skill button, except it takes the second id of the EvolveSkill pair.
        gameData_1["skillId"] = skillId2;
        gameData_1["level"] = level;
        SkillMeta skillDB_1 = Singleton<DaoManager>.Instance.Query(DBName.SkillDB, gameData_1) as SkillMeta;
        Singleton<ToolManager>.Instance.ShowDescription(LanguageManager.Get("ToolManager_1"), skillDB_1.SkillText, _uiMid.btnSkill_2, 500);
    }

    /// <summary>
    /// Runs the same refresh sequence as UpdateView; called from OnShow after the selections have
    /// been re-validated.
    /// </summary>
    private void InitView()
    {
        UpdateMainPet();
        UpdateInfo();
        UpdateSecondaryPet();
        UpdateMaterialPets();
        UpdateMianPetConditions();
        UpdateCost();
    }

    /// <summary>
    /// Redraws only the two pet slots; the info, conditions, materials and cost are left as they
    /// are.
    /// </summary>
    private void OnPetFormationUpdate(object obj)
    {
        UpdateMainPet();
        UpdateSecondaryPet();
    }

    /// <summary>
    /// Redraws every area of the panel; called after any change to the main pet.
    /// </summary>
    private void UpdateView()
    {
        UpdateMainPet();
        UpdateInfo();
        UpdateSecondaryPet();
        UpdateMaterialPets();
        UpdateMianPetConditions();
        UpdateCost();
    }

    private void UpdateMainPet()
    {
        // The slot's pet child is cleared first so that no stale pet stays visible when the slot
        // becomes empty.
        CommonPetCom com = _uiMid.btnPetItem_1.GetChild("pet") as CommonPetCom;
        com.Clear();
        if (_mainPet == null)
        {
            // ctStyle index 2 is used for an empty slot that can be picked, and index 0 for a
            // filled slot.
            _uiMid.btnPetItem_1.GetController("ctStyle").selectedIndex = 2;
            return;
        }

        _uiMid.btnPetItem_1.GetController("ctStyle").selectedIndex = 0;
        com.SetData(_mainPet);
    }


    private void UpdateSecondaryPet()
    {
        CommonPetCom com = _uiMid.btnPetItem_2.GetChild("pet") as CommonPetCom;
        com.Clear();
        // ctStyle index 1 is used while no main pet is chosen, and it differs from index 2, the
        // empty but pickable state.
        if (_mainPet == null)
        {
            _uiMid.btnPetItem_2.GetController("ctStyle").selectedIndex = 1;
            return;
        }

        if (_secondaryPet == null)
        {
            _uiMid.btnPetItem_2.GetController("ctStyle").selectedIndex = 2;
            com.SetData(null);
            return;
        }

        _uiMid.btnPetItem_2.GetController("ctStyle").selectedIndex = 0;
        // Fetches the same child again before SetData.
        com = _uiMid.btnPetItem_2.GetChild("pet") as CommonPetCom;
        com.SetData(_secondaryPet);
    }

    private void UpdateMaterialPets()
    {
        CommonPetCom com = _uiMid.btnPetItem_3.GetChild("pet") as CommonPetCom;
        com.Clear();
        if (_mainPet == null)
        {
            _uiMid.btnPetItem_3.GetController("ctStyle").selectedIndex = 1;
            _uiMid.textPetImte_3.text = "";
            return;
        }

        // Read before the empty check because both branches show the required count.
        int costCount = (Singleton<DaoManager>.Instance.Query(DBName.PetEvolveDB, _mainPet.GetPetCfgId()) as PetEvolveMeta).Consume[2];

        // Without materials the slot shows "0 / required" with the 0 in red.
        if (_listMaterialPets == null || _listMaterialPets.Count <= 0)
        {
            _uiMid.btnPetItem_3.GetController("ctStyle").selectedIndex = 2;
            _uiMid.textPetImte_3.text = LanguageManager.GetFormat("PetUI_13", string.Format("[color=#ff0000]{0}[/color]", 0), costCount);
            return;
        }

        // Only the first material pet is drawn in the slot; the text carries the total count.
        _uiMid.btnPetItem_3.GetController("ctStyle").selectedIndex = 0;
        com.SetData(_listMaterialPets[0]);
        // The count is green once it reaches Consume[2]: with 3 required, 3 or 4 shows green and 2
        // shows red.
        if (_listMaterialPets.Count >= costCount)
        {
            _uiMid.textPetImte_3.text = LanguageManager.GetFormat("PetUI_13", string.Format("[color=#529049]{0}[/color]", _listMaterialPets.Count), costCount);
        }
        else
        {
            _uiMid.textPetImte_3.text = LanguageManager.GetFormat("PetUI_13", string.Format("[color=#ff0000]{0}[/color]", _listMaterialPets.Count), costCount);
        }
    }

    private void UpdateMianPetConditions()
    {
        // The list is created on first use and cleared after that, so the renderer never reads a
        // null list.
        if (_ListMainPetConditions == null)
        {
            _ListMainPetConditions = new List<string>();
        }
        else
        {
            _ListMainPetConditions.Clear();
        }

        string str;
        if (_mainPet == null)
        {
            // Without a main pet the conditions come from the fixed-key row and are all drawn in
            // red, because there is no pet to test them against.
            PetEvolveMeta petEvolveDB = Singleton<DaoManager>.Instance.Query(DBName.PetEvolveDB, _keyForNoMainPet) as PetEvolveMeta;

            // 判断培养台突破花费 - 等级
            string condition;
            int mLv = petEvolveDB.MainLv;
            // 等级判断提示
            condition = LanguageManager.GetFormat("PetEvolveText_1", string.Format("[color=#ff0000]{0}[/color]", mLv));
            _ListMainPetConditions.Add(condition);

            // 判断培养台突破花费 - 星级
            int mStage = petEvolveDB.MainStage;
            int[] mQS = Singleton<PetModel>.Instance.GetPetQuaStar(mStage);
            int mColor = mQS[0];
            int mStar = mQS[1];
            string mColorStr = LanguageManager.Get(string.Format("PetColorFont_{0}", mColor + 1));
            string mStarStr = LanguageManager.GetFormat("PetEvolveText_6", mStar);
            // 星级判断提示
            condition = LanguageManager.GetFormat("PetEvolveText_2", string.Format("[color=#ff0000]{0}[/color]", mColorStr + mStarStr));
            _ListMainPetConditions.Add(condition);

            // 判断培养台突破花费 - 专属技能
            int mOwnSkill = petEvolveDB.MainOwnSkill;
            // 专属技能条件判断
            condition = LanguageManager.GetFormat("PetEvolveText_3", string.Format("[color=#ff0000]{0}[/color]", mOwnSkill));
            _ListMainPetConditions.Add(condition);

            // 判断培养台突破花费 - 通用技能和
            int stepSkillSum = petEvolveDB.MainStepSkillSum;
            // 通用技能条件判断
            condition = LanguageManager.GetFormat("PetEvolveText_4", string.Format("[color=#ff0000]{0}[/color]", stepSkillSum));
            _ListMainPetConditions.Add(condition);
            // 刷新列表
            _uiMid.listConditions.numItems = _ListMainPetConditions.Count;
            // Returns early so the main-pet branch below does not append a second set of lines.
            return;
        }

        // 有主精灵
        PetEvolveMeta petEvolveDB_Main = Singleton<DaoManager>.Instance.Query(DBName.PetEvolveDB, _mainPet.GetPetCfgId()) as PetEvolveMeta;

        // 判断培养台突破花费 - 等级
        str = "";
        int mLv_Main = petEvolveDB_Main.MainLv;
        // Inclusive: a level equal to MainLv counts as met.
        if (_mainPet.GetPetLevel() >= mLv_Main)
        {
            str = LanguageManager.GetFormat("PetEvolveText_1", string.Format("[color=#529049]{0}[/color]", mLv_Main));
        }
        else
        {
            str = LanguageManager.GetFormat("PetEvolveText_1", string.Format("[color=#ff0000]{0}[/color]", mLv_Main));
        }

        _ListMainPetConditions.Add(str);

        // 判断培养台突破花费 - 星级
        int mStage_Main = petEvolveDB_Main.MainStage;
        int mGrade_Main = _mainPet.GetGrade();
        int[] mQS_Main = Singleton<PetModel>.Instance.GetPetQuaStar(mStage_Main);
        int mColor_Main = mQS_Main[0];
        int mStar_Main = mQS_Main[1];
        string mColorStr_Main = LanguageManager.Get(string.Format("PetColorFont_{0}", mColor_Main + 1));
        string mStarStr_Main = LanguageManager.GetFormat("PetEvolveText_6", mStar_Main);
        if (mGrade_Main >= mStage_Main)
        {
            str = LanguageManager.GetFormat("PetEvolveText_2", string.Format("[color=#529049]{0}[/color]", mColorStr_Main + mStarStr_Main));
        }
        else
        {
            str = LanguageManager.GetFormat("PetEvolveText_2", string.Format("[color=#ff0000]{0}[/color]", mColorStr_Main + mStarStr_Main));
        }

        _ListMainPetConditions.Add(str);

        // 判断培养台突破花费 - 专属技能
        int mOwnSkill_Main = petEvolveDB_Main.MainOwnSkill;
        if (_mainPet.GetOwnSkillLevel() >= mOwnSkill_Main)
        {
            str = LanguageManager.GetFormat("PetEvolveText_3", string.Format("[color=#529049]{0}[/color]", mOwnSkill_Main));
        }
        else
        {
            str = LanguageManager.GetFormat("PetEvolveText_3", string.Format("[color=#ff0000]{0}[/color]", mOwnSkill_Main));
        }

        _ListMainPetConditions.Add(str);

        // 判断培养台突破花费 - 通用技能和
        int stepSkillSum_Main = petEvolveDB_Main.MainStepSkillSum;
        if (_mainPet.GetSetpSkillLevelSum() >= stepSkillSum_Main)
        {
            str = LanguageManager.GetFormat("PetEvolveText_4", string.Format("[color=#529049]{0}[/color]", stepSkillSum_Main));
        }
        else
        {
            str = LanguageManager.GetFormat("PetEvolveText_4", string.Format("[color=#ff0000]{0}[/color]", stepSkillSum_Main));
        }
        _ListMainPetConditions.Add(str);
        // Setting numItems makes the list call OnListConditionsRenderer once for each index from 0
        // to Count - 1.
        _uiMid.listConditions.numItems = _ListMainPetConditions.Count;
    }

    private void OnListConditionsRenderer(int index, GObject item)
    {
        GComponent cell = item as GComponent;
        GImage image = cell.GetChild("imageBg").asImage;
        GTextField textDes = cell.GetChild("textDes").asTextField;
        // Integer division means only indexes 2 and 3 show the background image: indexes 0 and 1
        // give 0, and index 4 and higher give 2 or more.
        image.visible = (index / 2) == 1;
        textDes.text = _ListMainPetConditions[index];
    }

    /// <summary>
    /// Fills the current-to-next stage preview. With no main pet it uses the fixed-key row and
    /// hides the skill buttons and the description, since those need a pet's skill level.
    /// </summary>
    private void UpdateInfo()
    {
        if (_mainPet == null)
        {
            int mEvolveKey = _keyForNoMainPet;
            PetEvolveMeta petEvolveDB_0 = Singleton<DaoManager>.Instance.Query(DBName.PetEvolveDB, mEvolveKey) as PetEvolveMeta;
            int mStage_V = petEvolveDB_0.MainStage;
            // The next stage is simply MainStage + 1: a row with MainStage 5 previews stage 5
            // going to 6.
            int nStage_V = mStage_V + 1;

            int mColor_V = Singleton<PetModel>.Instance.GetQuaStarByStep(mStage_V);
            int nColor_V = Singleton<PetModel>.Instance.GetQuaStarByStep(nStage_V);

            // GetQuaStarByStep returns a quality value that is shifted by one before it is used as
            // the font URL index, matching the "PetColorFont_" offset used elsewhere.
            _uiMid.loaderQuality_1.url = Singleton<UIHelper>.Instance.GetPetQualityFontUrl(mColor_V + 1);
            _uiMid.loaderQuality_2.url = Singleton<UIHelper>.Instance.GetPetQualityFontUrl(nColor_V + 1);
            _uiMid.textStar_1.text = Singleton<PetModel>.Instance.GetPetQuaStarText(mStage_V);
            _uiMid.textStar_2.text = Singleton<PetModel>.Instance.GetPetQuaStarText(nStage_V);

            _uiMid.loaderQuality_1.visible = true;
            _uiMid.loaderQuality_2.visible = true;

            _uiMid.btnSkill_1.visible = false;
            _uiMid.btnSkill_2.visible = false;
            _uiMid.textDes_2.visible = false;

            return;
        }

        // With a main pet the preview is taken from the row for its config id.
        int key = _mainPet.GetPetCfgId();
        PetEvolveMeta petEvolveDB = Singleton<DaoManager>.Instance.Query(DBName.PetEvolveDB, key) as PetEvolveMeta;
        int mStage = petEvolveDB.MainStage;
        int nStage = mStage + 1;

        int mColor = Singleton<PetModel>.Instance.GetQuaStarByStep(mStage);
        int nColor = Singleton<PetModel>.Instance.GetQuaStarByStep(nStage);

        _uiMid.loaderQuality_1.url = Singleton<UIHelper>.Instance.GetPetQualityFontUrl(mColor + 1);
        _uiMid.loaderQuality_2.url = Singleton<UIHelper>.Instance.GetPetQualityFontUrl(nColor + 1);
        _uiMid.textStar_1.text = Singleton<PetModel>.Instance.GetPetQuaStarText(mStage);
        _uiMid.textStar_2.text = Singleton<PetModel>.Instance.GetPetQuaStarText(nStage);

        _uiMid.loaderQuality_1.visible = true;
        _uiMid.loaderQuality_2.visible = true;

        // 等阶进化专属技能
        string evolveSkill = petEvolveDB.EvolveSkill;
        // Both evolve skills are shown at the main pet's current own-skill level, the same level
        // the skill tooltips use.
        int skillId = int.Parse(evolveSkill.Split(",")[0]);
        int skillId2 = int.Parse(evolveSkill.Split(",")[1]);
        int level = _mainPet.GetOwnSkillLevel();
        GameData gameData_1 = new GameData();
        gameData_1["skillId"] = skillId;
        gameData_1["level"] = level;
        SkillMeta skillDB_1 = Singleton<DaoManager>.Instance.Query(DBName.SkillDB, gameData_1) as SkillMeta;
        _uiMid.btnSkill_1.icon = Singleton<PetModel>.Instance.GetSkillUrl(skillId, level);
        // The cQue controller is set to the current stage's quality + 1 for the first skill and
        // the next stage's quality + 1 for the second.
        _uiMid.btnSkill_1.GetController("cQue").selectedIndex = mColor + 1;
        _uiMid.btnSkill_1.GetChild("lv").asTextField.text = LanguageManager.GetFormat("ChallengerText_1", level);
        _uiMid.btnSkill_1.GetChild("name").asTextField.text = skillDB_1.Name;

        GameData gameData_2 = new GameData();
        gameData_2["skillId"] = skillId2;
        gameData_2["level"] = level;
        SkillMeta skillDB_2 = Singleton<DaoManager>.Instance.Query(DBName.SkillDB, gameData_2) as SkillMeta;
        _uiMid.btnSkill_2.icon = Singleton<PetModel>.Instance.GetSkillUrl(skillId2, level);
        _uiMid.btnSkill_2.GetController("cQue").selectedIndex = nColor + 1;
        _uiMid.btnSkill_2.GetChild("lv").asTextField.text = LanguageManager.GetFormat("ChallengerText_1", level);
        _uiMid.btnSkill_2.GetChild("name").asTextField.text = skillDB_2.Name;

        _uiMid.btnSkill_1.visible = true;
        _uiMid.btnSkill_2.visible = true;

        // 描述
        _uiMid.textDes_2.text = petEvolveDB.EvolveTips;
        _uiMid.textDes_2.visible = true;
    }

    /// <summary>
    /// Hides the cost group when there is no main pet. Otherwise it parses the row's
    /// comma-separated StepCost into stepCost and shows the item icon and cost text for it.
    /// </summary>
    private void UpdateCost()
    {
        if (_mainPet == null)
        {
            _uiMid.groupCost.visible = false;
            return;
        }

        int key = _mainPet.GetPetCfgId();
        PetEvolveMeta petEvolveDB = Singleton<DaoManager>.Instance.Query(DBName.PetEvolveDB, key) as PetEvolveMeta;
        // The parsed stepCost is stored in the field so OnClickBtnUpStar can check the item count
        // without parsing again.
        stepCost = Singleton<ToolManager>.Instance.ConvertStringToItemInfo(petEvolveDB.StepCost, ",");
        ItemMeta itemDB = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, stepCost.itemId) as ItemMeta;
        _uiMid.loaderCostItem.url = itemDB.IconId;
        // The cost text is built by ToolManager from the item id and the required count.
        string costStr = Singleton<ToolManager>.Instance.GetCostStrByItemId(stepCost.itemId, stepCost.itemCount);
        _uiMid.textCostItem.text = costStr;

        _uiMid.groupCost.visible = true;
    }
}
