/*
 * Shows a popup list of pets to choose the main or the secondary pet of an evolution, and reports
 * the choice to other panels through a UIMgr broadcast. OnShow reads the caller's GameData, builds
 * _listPets from owned pets that fit the chosen mode, sorts them, then appends placeholder entries
 * with ObjId 0 for evolution config ids the player has no pet for. The list renderer, item clicks
 * and the OK button all index _listPets by the list's position, so the list's numItems must be set
 * from the same list after it is rebuilt. A chosen pet that sits in a formation is first taken out
 * of it after a confirmation, and then broadcast.
 */
using System.Collections.Generic;
using FairyGUI;
using NetCmd;
using System.Linq;

public class PetSelectionView : UIPanelBase
{
    private MidPetSelectionView _uiMid;
    /// <summary>
    /// Set on each OnShow and decides the filter, which evolution requirements the rows show, and
    /// which event BroadcastSelPet raises.
    /// </summary>
    private PetSelectionViewType _petSelectionViewType;
    private PetPropertyData _mainPet;
    private PetPropertyData _secondaryPet;
    private List<PetPropertyData> _listPets;
    /// <summary>
    /// Pets already used as materials; their ObjIds are kept out of the secondary-pet list.
    /// </summary>
    private List<PetPropertyData> _listMaterialPets = new List<PetPropertyData>();
    
    public override void OnInitUIMid()
    {
        _uiMid = new MidPetSelectionView(view);
        _uiMid.btnOk.onClick.Set(OnClickBtnOk);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBtnClose(_uiMid.comBg.GetChild("btnClose").asButton);
        _uiMid.listItem.itemRenderer = onListItemRenderer;
        _uiMid.listItem.onClick.Set(OnClickItem);
    }

    private void OnClickItem(EventContext context)
    {
        var petInfo = _listPets[_uiMid.listItem.selectedIndex];
        // Placeholder rows have ObjId 0 and only show a pet the player lacks, so OK is disabled
        // for them and enabled for real pets.
        _uiMid.btnOk.grayed = petInfo.ObjId == 0;
        _uiMid.btnOk.enabled = petInfo.ObjId != 0;
    }

    public override void OnShow(int pageType, object obj)
    {
        // Without caller data there is nothing to list, so the panel closes at once.
        if (obj == null)
        {
            this.Hide();
            return;
        }
        GameData data = obj as GameData;
        _petSelectionViewType = (PetSelectionViewType)data["type"];
        _mainPet = data["mianPet"] as PetPropertyData;
        _secondaryPet = data["secondaryPet"] as PetPropertyData;
        _listMaterialPets = data["listMaterialPets"] as List<PetPropertyData>;
        // Collects ObjIds that may not be offered: each material pet, plus the main pet in
        // secondary mode so it cannot be picked twice.
        List<uint> excludeId = new List<uint>();
        if (_listMaterialPets!=null)
        {
            for (int i = 0; i < _listMaterialPets.Count; i++)
            {
                excludeId.Add(_listMaterialPets[i].ObjId);
            }
        }
        // Records each config id that at least one owned candidate already covers, used as a set;
        // later such ids get no placeholder entry.
        Dictionary<int, int> evolveIdx = new Dictionary<int, int>();
        if (_petSelectionViewType == PetSelectionViewType.SecondaryPet)
        {
            // Secondary candidates are looked up from the main pet's evolution row, so without a
            // main pet the panel cannot build its list.
            if (_mainPet == null)
            {
                Hide();
                return;
            }
            _uiMid.comBg.title = LanguageManager.Get("PetEvolveText_9");
            excludeId.Add(_mainPet.ObjId);
            PetEvolveMeta petEvolveMeta= DaoManager.Instance.Query(DBName.PetEvolveDB, _mainPet.GetPetCfgId()) as PetEvolveMeta;

            // Keeps owned pets that are not excluded and whose config id appears in the main pet's
            // MinorId list.
            _listPets = Singleton<PetModel>.Instance.GetAllPets().Values.Where(delegate(PetPropertyData a)
            {
                if (excludeId.Contains(a.ObjId))
                {
                    return false;
                }
                else if (petEvolveMeta.MinorId.Contains(a.GetPetCfgId()))
                {
                    if (!evolveIdx.ContainsKey(a.GetPetCfgId()))
                    {
                        evolveIdx.Add(a.GetPetCfgId(),1);
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }).ToList();
        }
        else
        {
            _uiMid.comBg.title = LanguageManager.Get("PetEvolveText_8");
            // Main mode keeps owned pets whose meta has IsEvolve equal to 1 and that also have a
            // row in PetEvolveDB.
            _listPets = Singleton<PetModel>.Instance.GetAllPets().Values.Where(delegate (PetPropertyData a)
            {
                if (a.GetMeta().IsEvolve == 1)
                {
                    if (DaoManager.Instance.Query(DBName.PetEvolveDB, a.GetPetCfgId(), false) is PetEvolveMeta)
                    {
                        if (!evolveIdx.ContainsKey(a.GetPetCfgId()))
                        {
                            evolveIdx.Add(a.GetPetCfgId(), 1);
                        }
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }).ToList();
        }

        // Orders real pets by quality descending, then level descending, then element, PetIdx and
        // pet id ascending. Placeholders are added after this sort, so they always follow the
        // owned pets, in config order.
        _listPets.Sort((a, b) =>
        {
            int result = b.GetQuality().CompareTo(a.GetQuality());
            if (result != 0)
            {
                return (result);
            }

            result = b.GetPetLevel().CompareTo(a.GetPetLevel());
            if (result != 0)
            {
                return (result);
            }

            result = a.GetMeta().ElementProperty.CompareTo(b.GetMeta().ElementProperty);
            if (result != 0)
            {
                return (result);
            }

            result = a.GetMeta().PetIdx.CompareTo(b.GetMeta().PetIdx);
            if (result != 0)
            {
                return (result);
            }

            return (a.GetPetId().CompareTo(b.GetPetId()));
        });
        if (_petSelectionViewType == PetSelectionViewType.MainPet)
        {
            // Adds one placeholder for every evolution row whose PetIdx has no owned candidate,
            // skipping rows whose PetIdx is 999999.
            var petEvolveDBs = DaoManager.Instance.QueryAll(DBName.PetEvolveDB);
            for (int i = 0; i < petEvolveDBs.Count; i++)
            {
                PetEvolveMeta petEvolveMeta = petEvolveDBs[i] as PetEvolveMeta;
                if (petEvolveMeta.PetIdx== 999999)
                {
                    continue;
                }
                if (!evolveIdx.ContainsKey(petEvolveMeta.PetIdx))
                {
                    // Builds an empty pet with ObjId 0 at level 1 and stage 8. DoInitMeta runs
                    // after the ids are set so that GetMeta and the renderer work for it.
                    PetPropertyData petPropertyData = new PetPropertyData(new Google.Protobuf.Collections.RepeatedField<PerProperty>(), 0);
                    petPropertyData.SetIntValue(PropCode.Attr_Pet_Idx, petEvolveMeta.PetIdx);
                    petPropertyData.SetIntValue(PropCode.Attr_Pet_Level, 1);
                    petPropertyData.SetIntValue(PropCode.Attr_Pet_Stage, 8);

                    petPropertyData.DoInitMeta();
                    _listPets.Add(petPropertyData);
                }
            }
        }
        else if(_petSelectionViewType == PetSelectionViewType.SecondaryPet)
        {
            // In secondary mode the placeholders come from the main pet's MinorId list instead of
            // from the whole table.
            PetEvolveMeta petEvolveMeta = DaoManager.Instance.Query(DBName.PetEvolveDB, _mainPet.GetPetCfgId()) as PetEvolveMeta;
            for (int i = 0; i < petEvolveMeta.MinorId.Count; i++)
            {
                int petIdx = petEvolveMeta.MinorId[i];
                if (!evolveIdx.ContainsKey(petIdx))
                {
                    PetPropertyData petPropertyData = new PetPropertyData(new Google.Protobuf.Collections.RepeatedField<PerProperty>(), 0);
                    petPropertyData.SetIntValue(PropCode.Attr_Pet_Idx, petIdx);
                    petPropertyData.SetIntValue(PropCode.Attr_Pet_Level, 1);
                    petPropertyData.SetIntValue(PropCode.Attr_Pet_Stage, 8);
                    petPropertyData.DoInitMeta();
                    _listPets.Add(petPropertyData);
                }
            }
        }
        _uiMid.listItem.numItems = _listPets.Count;
        // Controller page 0 is used for an empty list and page 1 once any entry exists.
        _uiMid.ctrType.selectedIndex = _listPets.Count <= 0 ? 0 : 1;
    }

    public override void OnAddUIListener()
    {
        
    }

    public override void OnRemoveUIListener()
    {
        
    }

    public override void OnHide()
    {
        // Clears the selection so that the next showing starts with none, and an OK press before a
        // pick just closes the panel.
        _uiMid.listItem.ClearSelection();
    }

    public override void OnDisable()
    {
        
    }

    void OnClickBtnOk(EventContext context)
    {
        // No row selected yields -1, which cannot index _listPets.
        if (_uiMid.listItem.selectedIndex < 0)
        {
            Hide();
            return;
        }
        PetPropertyData pet = _listPets[_uiMid.listItem.selectedIndex];
        if (pet!=null)
        {
            string text = string.Empty;
            // A pet in a formation is checked before one in an assist formation. Either case shows
            // a confirmation with its own text key instead of selecting at once.
            if(pet.GetFormationPos()!=0)
            {
                text = "PetUI_48";
            }
            else if (pet.GetAssistFormationPos() != 0)
            {
                text = "PetUI_49";
            }
            if (string.IsNullOrEmpty(text))
            {
                BroadcastSelPet(pet);
            }
            else
            {
                // The callback checks the formation slot again when confirmed. It sends the
                // matching leave request, then broadcasts the pet without waiting for a reply.
                Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get(text),()=>
                {
                    if (pet.GetFormationPos() != 0)
                    {
                        Singleton<PetModule>.Instance.SendPetLeaveFormation(pet.ObjId);
                    }
                    else
                    {
                        Singleton<PetModule>.Instance.SendPetLeaveAssistFormation(pet.ObjId, pet.GetAssistFormationPos());
                    }
                    BroadcastSelPet(pet);
                });
            }
        }
        else
        {
            Hide();
        }
    }
    /// <summary>
    /// Raises the main or secondary selection event with the chosen pet, then closes the panel in
    /// either mode.
    /// </summary>
    void BroadcastSelPet(PetPropertyData pet)
    {
        if (_petSelectionViewType==PetSelectionViewType.MainPet)
        {
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnPetSelectionMainOK, pet);
        }
        else if (_petSelectionViewType == PetSelectionViewType.SecondaryPet)
        {
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnPetSelectionSecondaryOK, pet);
        }
        Hide();
    }
    /// <summary>
    /// Fills one row from _listPets[index]. Because list items are reused, every field and the
    /// btnGo handler are set again on each call.
    /// </summary>
    void onListItemRenderer(int index, GObject item)
    {
        var pet = _listPets[index];
        GButton go = item as GButton;
        CommonPetCom itemPet = go.GetChild("itemPet") as CommonPetCom;
        GButton btnGo = go.GetChild("btnGo") as GButton;
        GLoader loaderQuality = go.GetChild("loaderQuality_1") as GLoader;
        GTextField textStar = go.GetChild("textStar_1") as GTextField;
        GTextField textLv = go.GetChild("textDes_1") as GTextField;
        GTextField textOwnSkill = go.GetChild("textDes_2") as GTextField;
        GTextField textStepSkillSum = go.GetChild("textDes_3") as GTextField;
        itemPet.SetData(pet);
        if (_petSelectionViewType==PetSelectionViewType.MainPet)
        {
            // A main candidate is measured against its own evolution row (the Main* fields). In
            // secondary mode the requirements come from the main pet's row (the Minor* fields).
            PetEvolveMeta petEvolveMeta = DaoManager.Instance.Query(DBName.PetEvolveDB, pet.GetPetCfgId()) as PetEvolveMeta;
            // Controller page 1 marks a placeholder row, page 0 an owned pet.
            go.GetController("cNull").selectedIndex = pet.ObjId == 0 ? 1 : 0;

            loaderQuality.url = Singleton<UIHelper>.Instance.GetPetQualityFontUrl(Singleton<PetModel>.Instance.GetPetQuaStar(petEvolveMeta.MainStage)[0] + 1);
            textStar.text= Singleton<PetModel>.Instance.GetPetQuaStarText(petEvolveMeta.MainStage);
            
            int needLv = petEvolveMeta.MainLv;
            int selfLv = pet.GetPetLevel();
            // Each requirement line formats the pet's own value in one color when it reaches the
            // need and another when it does not. For example, selfLv 25 and needLv 30 gives the
            // second color, passed with 30 into PetEvolveText_18.
            if (selfLv >= needLv)
            {
                textLv.text = LanguageManager.GetFormat("PetEvolveText_18", string.Format("[color=#529049]{0}[/color]", selfLv), needLv);
            }
            else
            {
                textLv.text = LanguageManager.GetFormat("PetEvolveText_18", string.Format("[color=#ff0000]{0}[/color]", selfLv), needLv);
            }
            int needOwnSkillVo = petEvolveMeta.MainOwnSkill;
            int selfOwnSkillVo = pet.GetOwnSkillLevel();
            if (selfOwnSkillVo >= needOwnSkillVo)
            {
                textOwnSkill.text = LanguageManager.GetFormat("PetEvolveText_19", string.Format("[color=#529049]{0}[/color]", selfOwnSkillVo), needOwnSkillVo);
            }
            else
            {
                textOwnSkill.text = LanguageManager.GetFormat("PetEvolveText_19", string.Format("[color=#ff0000]{0}[/color]", selfOwnSkillVo), needOwnSkillVo);
            }
            int needSetpSkillSum = petEvolveMeta.MainStepSkillSum;
            int selfSetpSkillSum = pet.GetSetpSkillLevelSum();
            if (selfSetpSkillSum >= needSetpSkillSum)
            {
                textStepSkillSum.text = LanguageManager.GetFormat("PetEvolveText_20", string.Format("[color=#529049]{0}[/color]", selfSetpSkillSum), needSetpSkillSum);
            }
            else
            {
                textStepSkillSum.text = LanguageManager.GetFormat("PetEvolveText_20", string.Format("[color=#ff0000]{0}[/color]", selfSetpSkillSum), needSetpSkillSum);
            }

        }
        else if(_petSelectionViewType == PetSelectionViewType.SecondaryPet)
        {
            PetEvolveMeta petEvolveMeta = DaoManager.Instance.Query(DBName.PetEvolveDB, _mainPet.GetPetCfgId()) as PetEvolveMeta;
            go.GetController("cNull").selectedIndex = pet.ObjId == 0 ? 1 : 0;

            loaderQuality.url = Singleton<UIHelper>.Instance.GetPetQualityFontUrl(Singleton<PetModel>.Instance.GetPetQuaStar(petEvolveMeta.MinorStage)[0] + 1);
            textStar.text = Singleton<PetModel>.Instance.GetPetQuaStarText(petEvolveMeta.MinorStage);

            int needLv = petEvolveMeta.MinorLv;
            int selfLv = pet.GetPetLevel();
            if (selfLv >= needLv)
            {
                textLv.text = LanguageManager.GetFormat("PetEvolveText_18", string.Format("[color=#529049]{0}[/color]", selfLv), needLv);
            }
            else
            {
                textLv.text = LanguageManager.GetFormat("PetEvolveText_18", string.Format("[color=#ff0000]{0}[/color]", selfLv), needLv);
            }
            int needOwnSkill = petEvolveMeta.MinorOwnSkill;
            int selfOwnSkill = pet.GetOwnSkillLevel();
            if (selfOwnSkill >= needOwnSkill)
            {
                textOwnSkill.text = LanguageManager.GetFormat("PetEvolveText_19", string.Format("[color=#529049]{0}[/color]", selfOwnSkill), needOwnSkill);
            }
            else
            {
                textOwnSkill.text = LanguageManager.GetFormat("PetEvolveText_19", string.Format("[color=#ff0000]{0}[/color]", selfOwnSkill), needOwnSkill);
            }
            int needSetpSkillSum = petEvolveMeta.MinorStepSkillSum;
            int selfSetpSkillSum = pet.GetSetpSkillLevelSum();
            if (selfSetpSkillSum >= needSetpSkillSum)
            {
                textStepSkillSum.text = LanguageManager.GetFormat("PetEvolveText_20", string.Format("[color=#529049]{0}[/color]", selfSetpSkillSum), needSetpSkillSum);
            }
            else
            {
                textStepSkillSum.text = LanguageManager.GetFormat("PetEvolveText_20", string.Format("[color=#ff0000]{0}[/color]", selfSetpSkillSum), needSetpSkillSum);
            }
        }
        // Set replaces any handler left from the row's earlier use. The button opens PetView for
        // this row's pet and closes the selection panel.
        btnGo.onClick.Set(()=>
        {
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.PetView, 0, false, pet);
            Hide();
        });
    }
}
