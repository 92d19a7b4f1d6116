/*
 * Edits pet skill combo schemes: the ctpage controller picks a scheme and cskill picks one of
 * slots 1 to 5. Clicking an unlocked slot shows its pet on the stage component. Clicking a locked
 * slot reverts the selection and offers to unlock a slot after a level check and a cost
 * confirmation. The OK button sends a scheme selection to the server. While the server-side
 * switching cooldown runs, a one-second timer keeps the OK button grayed and shows the remaining
 * time.
 */
using FairyGUI;
using Proto;
using System.Collections.Generic;
public class PetContinuousAttackView : UISubViewBase
{

	private MidPetContinuousAttackView _uiMid;

	private PetAttackStageCom _stageCom;
	private PetSelAttackCom _selView;

	private List<PetAttackSkillBtnCom> _skills;
	
	public override void OnInitUIMid()
	{
		_uiMid = new MidPetContinuousAttackView(view);
		_stageCom = _uiMid.stageCom as PetAttackStageCom;
		_selView = _uiMid.selView as PetSelAttackCom;
		_uiMid.ctpage.selectedIndex = Singleton<PetModel>.Instance.GetPetSkillComboSchemeID();
		// Index 0 holds null so list indices match slot numbers 1 to 5. Every loop over _skills
		// starts at 1.
		_skills = new List<PetAttackSkillBtnCom>() { null };
		for (int i = 1; i < 6; i++)
		{
			var btn = view.GetChild($"btnSkill{i}") as PetAttackSkillBtnCom;
			btn.onClick.Add(OnClickBtnSkill);
			_skills.Add(btn);
		}
		_uiMid.ctpage.onChanged.Add(OnPageChange);
		_uiMid.btnOk.onClick.Add(OnClickOk);
	}
	

	private void OnClickBtnSkill(EventContext context)
	{
		var scheme = Singleton<PetModel>.Instance.GetOnePetSkillComboBySchemeId(_uiMid.ctpage.selectedIndex);
		var idx = _uiMid.cskill.selectedIndex;
		var isunlock = Singleton<PetModel>.Instance.GetSoltIsUnLock(idx);
		scheme.slotMap.TryGetValue(idx, out var solt);
		if (isunlock)
		{
			_stageCom.SetData(solt.pet,idx, _uiMid.ctpage.selectedIndex);
		}
		else
		{
			// The page and slot are captured before the selection is reverted below, so the
			// confirm callback still sends the slot the player clicked.
			int pageIdx = _uiMid.ctpage.selectedIndex;
			int skillIdx = _uiMid.cskill.selectedIndex;
			
			var allslot = Singleton<PetModel>.Instance.GetAttackPets().slotUnlockMap;
			// Scans lower slots in order and retargets the unlock to the first one whose map value
			// is false. With lower slots 0 and 1 both true, the clicked slot itself is kept.
			for (int i = 0; i < skillIdx; i++)
			{
				if (allslot.TryGetValue(i,out bool islock) && !islock)
				{
					skillIdx = i;
					break;
				}
			}
			
			// A locked slot cannot stay selected, so the controller goes back to the slot that was
			// selected before.
			_uiMid.cskill.SetSelectedIndex(_uiMid.cskill.previousIndex);
			var meta = Singleton<DaoManager>.Instance.Query(DBName.PetSkillDeploymentDB, skillIdx, true) as PetSkillDeploymentMeta;
			if (meta == null)
			{
				return;
			}

			if (meta.NeedLevel > Singleton<HeroModel>.Instance.GetLevel())
			{
				Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("PetUI_54",skillIdx,meta.NeedLevel));
				return;
			}
			// Confirm dialog showing the cost item. On OK the item count is checked first, and the
			// unlock request is sent only if that check passes.
			Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.GetFormat("PetUI_55", skillIdx), () =>
			{
				if (!Singleton<ItemModel>.Instance.CheckItemCount(meta.Cost.itemId,meta.Cost.itemCount,true))
				{
					return;
				}
				
				Singleton<PetModule>.Instance.SendPetSkillSchemeOpt(EnumPetSchemeOpt.UnLockSolt, pageIdx,skillIdx);
			},null,UIParamTipCheck.CtType.OkAndCancel,"","",0,UIParamTipCheck.KeepType.Cancel,"",0,"",new List<ItemInfo>{meta.Cost});
    	}
		
	}
	private void SetInitSelSkill()
	{
		// Falls back to slot 1 when the scan finds no empty unlocked slot.
		int maxIdx = 1;
		var allslot = Singleton<PetModel>.Instance.GetAttackPets();
		var scheme = Singleton<PetModel>.Instance.GetOnePetSkillComboBySchemeId(_uiMid.ctpage.selectedIndex);
		if (scheme == null)
		{
			return;
		}
		// Walks the scheme's slots in dictionary order. It stops at the first slot whose unlock
		// value is false, keeping 1, or at the first empty slot, selecting it. With slots 1 and 2
		// filled and slot 3 unlocked but empty, slot 3 is selected.
		foreach (var unlockkv in scheme.slotMap)
		{
			// A missing key leaves islock false, which ends the scan.
			allslot.slotUnlockMap.TryGetValue(unlockkv.Key, out var islock);
			if (!islock)
			{
				break;
			}
			if (unlockkv.Value.pet == null)
			{
				maxIdx = unlockkv.Key;
				break;
			}
		}

		_uiMid.cskill.selectedIndex = maxIdx;
	}
	private void OnPageChange(EventContext context)
	{
		SetInitSelSkill();
		UpdataUI();
		OnChangeUpdata();
	}
	private void OnClickOk(EventContext context)
	{
		Singleton<PetModule>.Instance.SendPetSkillSchemeOpt(EnumPetSchemeOpt.SelScheme, _uiMid.ctpage.selectedIndex,0);
	}
	public override void OnShow(object obj = null)
	{
		SetInitSelSkill();
		UpdataUI();
	}

	public void UpdataUI(object obj = null)
	{
		var scheme = Singleton<PetModel>.Instance.GetOnePetSkillComboBySchemeId(_uiMid.ctpage.selectedIndex);
		// Locked slots get a null pet. Only the currently selected slot is mirrored into the stage
		// component.
		for (int i = 1; i < _skills.Count; i++)
		{
			bool isSel = _uiMid.cskill.selectedIndex == i;
			var isunlock = Singleton<PetModel>.Instance.GetSoltIsUnLock(i);
			scheme.slotMap.TryGetValue(i, out var solt);
			if (isunlock)
			{
				_skills[i].SetData(solt.pet,i,isunlock);
				if (isSel)
				{
					_stageCom.SetData(solt.pet,i, _uiMid.ctpage.selectedIndex);
				}
			}
			else
			{
				_skills[i].SetData(null,i, isunlock);
				if (isSel)
				{
					_stageCom.SetData(null, i, _uiMid.ctpage.selectedIndex);
				}
			}
		}
		// Restarts the cooldown display, since a scheme change can also change the cooldown.
		StartTextTime();
	}

	public override void OnHide()
	{
	    // Stops the countdown timer so it does not tick while the view is hidden.
	    CancelTextTime();
    }

    public override void OnAddUIListener()
    {
	    AddListener(UIEventType.OnPetSelAttack, OnPetSelAttack);
	    AddListener(UIEventType.OnPetAttackChange,UpdataUI);
	    
	    // A change to the cooldown property restarts the countdown.
	    Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_PetSwitchingSchemeCD, OnSwitchingSchemeCD);
    }

    public override void OnRemoveUIListener()
    {
	    RemoveListener(UIEventType.OnPetSelAttack, OnPetSelAttack);
	    RemoveListener(UIEventType.OnPetAttackChange, UpdataUI);
	    Singleton<PropertyObserverManager>.Instance.RemoveMineListener(PropCode.Attr_PetSwitchingSchemeCD, OnSwitchingSchemeCD);

    }

    private void OnPetSelAttack(object obj)
    {
	    // The event carries an int page index; page 1 opens the pet selection view for the current
	    // scheme and slot.
	    _uiMid.cSel.selectedIndex = (int) obj;
	    if (_uiMid.cSel.selectedIndex == 1)
	    {
		    _selView.SetData(_uiMid.ctpage.selectedIndex,_uiMid.cskill.selectedIndex);
	    }
    }

    private void OnSwitchingSchemeCD(object obj = null)
    {
	    StartTextTime();
    }
    private void StartTextTime()
    {
	    // Remaining seconds equal the cooldown end time minus server time. An end of 1000 with
	    // server time 940 gives 60 ticks, one per second.
	    var endtime = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_PetSwitchingSchemeCD) - Singleton<TimeManager>.Instance.ServerTimeSecInt;
	    // The old timer is removed first so repeated calls never stack timers. The label is
	    // refreshed at once instead of waiting one second.
	    CancelTextTime();
	    OnTextTime();
	    if (endtime > 0)
	    {
		    Timers.inst.Add(1, endtime, OnTextTime, endtime);
	    }
    }

    private void OnChangeUpdata()
    {
	    var sel = _uiMid.btnOk.GetChild("sel");
	    // While the cooldown grays the button, the marker stays hidden. Otherwise it shows only
	    // when the viewed page is not the active scheme.
	    if (_uiMid.btnOk.grayed)
	    {
		    sel.visible = false;
		    return;
	    }
	    
	    sel.visible = _uiMid.ctpage.selectedIndex != Singleton<PetModel>.Instance.GetPetSkillComboSchemeID();
    }
    private void OnTextTime(object obj = null)
    {
	    OnTextUpdata();
    }
    private void OnTextUpdata()
    {
	    var endtime = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_PetSwitchingSchemeCD) - Singleton<TimeManager>.Instance.ServerTimeSecInt;
	    if (endtime > 0)
	    {
		    _uiMid.btnOk.grayed = true;
		    _uiMid.cdTime.visible = true;
		    // Formats the remaining seconds for the cooldown label.
		    _uiMid.cdTime.text = Singleton<TimeManager>.Instance.ConvertSecToTimeStr(endtime, false, "HH:mm:ss", "mm:ss", "mm:ss");
		    _uiMid.btnOk.GetChild("sel").visible = false;
	    }
	    else
	    {
		    _uiMid.btnOk.grayed = false;
		    _uiMid.cdTime.visible = false;
		    _uiMid.btnOk.GetChild("sel").visible = _uiMid.ctpage.selectedIndex != Singleton<PetModel>.Instance.GetPetSkillComboSchemeID();
	    }
    }
    private void CancelTextTime()
    {
	    // Removes the timer by its callback, which matches the one added in StartTextTime.
	    Timers.inst.Remove(OnTextTime);
    }
}
