/*
 * Drives the in-battle skill pad: eight skill slots, a pet skill button, and the attack, jump,
 * target, ride/wing and pick-up buttons. OnCreate binds the widgets and starts a timer whose
 * OnTimer callback refreshes cooldown overlays, duration bars and graying on every tick. OnShow
 * and the listeners registered in OnAddUIListener rebuild slot contents when skills, pets, riding
 * state or unlocks change. Each slot's widgets and data live in a BtnSkillInfo and the pet
 * button's in a BtnSkillPetInfo, while the touch handlers share _curTouchSkillBtn between touch
 * begin and touch end. The target button cycles through nearby enemies, remembering chosen ids in
 * _listSelectedObjId until none are left.
 */
using DG.Tweening;
using FairyGUI;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// OnCreate must run before any other member, because every other method uses the widgets it looks
/// up.
/// </summary>
public class SkillPadView : UIViewBase
{
	/// <summary>
	/// Bundles one skill slot's button, its child widgets and controllers, and the SkillData
	/// currently shown in it. The child lookups by name happen once, in the constructor.
	/// </summary>
	class BtnSkillInfo
	{
		public SkillData skillData;
		public GButton btnSkill;
		public GImage imgCD;
		public GImage bg;
		public GImage lastSlider;
		
		public GTextField txtTip;
		public GTextField txtSkillType;
		public GTextField lockLv;
		public Controller cIcon;
		public Controller cReserve;
		public Controller ctLock;
		public Controller ctBg;
		public Controller cNumber;
		public GGraph effEncircle;
		/// <summary>
		/// Set on the first ShowEncircle(true), so the ring effect prefab is requested only once
		/// per slot, even while the asynchronous load is still pending.
		/// </summary>
		public bool isLoadEncircle;
		public BtnSkillInfo(GButton _btnSkill)
		{
			btnSkill = _btnSkill;
			imgCD = btnSkill.GetChild("imgCD").asImage;
			bg = btnSkill.GetChild("bg").asImage;
			lastSlider=btnSkill.GetChild("lastSlider").asImage;
			 txtTip= btnSkill.GetChild("txtTip").asTextField;
			txtSkillType = btnSkill.GetChild("txtSkillType").asTextField;
			lockLv = btnSkill.GetChild("lockLv").asTextField;
			cIcon = btnSkill.GetController("cIcon");
			cReserve = btnSkill.GetController("cReserve");
			ctLock = btnSkill.GetController("ctLock");
			ctBg = btnSkill.GetController("ctBg");
			cNumber = btnSkill.GetController("cNumber");
			effEncircle =btnSkill.GetChild("effEncircle").asGraph;
			lastSlider.visible = true;
		}
		/// <summary>
		/// Fills the slot from a skill, or clears it for null, and resets the reserve, background
		/// and number controller pages. ctLock is not touched here; SetSkillInfos sets it after
		/// this call.
		/// </summary>
		public void SetSkillInfo(SkillData skill)
		{
			skillData = skill;
			// cIcon falls back to page 0 unless the derivant branch below picks another page.
			cIcon.selectedIndex = 0;
			if (skillData != null)
			{
				// The meta is cast to SkillPlayerMeta without a check, so pad skills are expected
				// to carry player skill metas.
				SkillPlayerMeta info = skillData.Meta as SkillPlayerMeta;
				btnSkill.icon = Singleton<SkillModule>.Instance.GetSkillIconPath(info.Icon);
				imgCD.fillAmount = 0;
				imgCD.visible = false;
				lastSlider.fillAmount = 0;
				lastSlider.visible = false;
				bg.visible = true;

				txtSkillType.text = info.SkillPos;
				btnSkill.alpha = 1;
				// The slot is grayed when the current weapon type is not among the skill's weapon
				// types, or when the skill scheme can't be used now. OnTimer re-evaluates the
				// graying on every tick.
				btnSkill.grayed = !info.WeaponType.Contains(Singleton<SkillModule>.Instance.CurWeaponType) || !Singleton<SkillModule>.Instance.IsCanUseSkillScheme();
				ReserveSkill();
				ctBg.selectedIndex = 0;
				cNumber.selectedIndex = 0;
                // For derivant skills the first SpecialTypeArg is a cIcon page index. An arg of
                // "3" selects cIcon page 3 and cNumber page 2; a non-numeric arg logs an error and
                // leaves both controllers at page 0.
                if (info.SpecialType== EnumSkillSpecialType.Derivant)
                {
                    if (info.SpecialTypeArg.Length!= 0)
                    {
						int index;
						if (int.TryParse(info.SpecialTypeArg[0], out index))
						{
							cNumber.selectedIndex = 2;
							cIcon.selectedIndex = index;

						}
						else
						{
							Logger.LogError("参数无法转换为int，请检查配置");
						}

					}
                }
			}
			else
			{
				// An empty slot gets its icon and texts cleared and its overlays hidden, is faded
				// to 0.8 alpha, and is switched to background page 1.
				btnSkill.icon = "";
				imgCD.fillAmount = 0;
				imgCD.visible = false;
				lastSlider.fillAmount = 0;
				lastSlider.visible = false;
				bg.visible = false;

				txtSkillType.text = "";
				btnSkill.alpha = 0.8f;
				btnSkill.grayed = false;
				cReserve.selectedIndex = 0;
				ctBg.selectedIndex = 1;
				cNumber.selectedIndex = 0;
			}
			txtTip.text = "";
		}
		/// <summary>
		/// Shows the reserve marker (cReserve page 1) only while auto fighting, and only on the
		/// slot whose skill id equals the AI manager's cached skill. Every other case, including an
		/// empty slot, shows page 0.
		/// </summary>
		public void ReserveSkill()
		{
			SkillData cache = MonoSingleton<AIManager>.Instance.skillDataCache;
			if (skillData == null || cache == null || !MonoSingleton<AIManager>.Instance.IsAutoFighting())
			{
				cReserve.selectedIndex = 0;
				return;
			}
			cReserve.selectedIndex = skillData.SkillId == cache.SkillId ? 1 : 0;
		}
		/// <summary>
		/// Toggles the ring effect holder. On the first show the effect prefab is loaded
		/// asynchronously and wrapped into the graph, so later shows only flip visibility. A null
		/// load result leaves the holder empty, and because the flag stays set the load is not
		/// retried.
		/// </summary>
		public void ShowEncircle(bool isShow)
		{
			effEncircle.visible = isShow;
			if (isShow && !isLoadEncircle)
			{
				isLoadEncircle = true;
				MonoSingleton<GameObjectMgr>.Instance.LoadGameObjectAsync("Prefab/Effect/UI/fx_Button.prefab", delegate (GameObject go, object info)
				{
					if (go != null)
					{
						go.SetActive(true);
						go.transform.localPosition = new Vector3(58, -5, 0);
						go.transform.localScale = new Vector3(100, 100, 100);
						GoWrapper goWrapper = new GoWrapper();
						goWrapper.SetWrapTarget(go, false);
						effEncircle.SetNativeObject(goWrapper);
					}
				});
			}
		}
	}

	/// <summary>
	/// Wraps the pet skill button: the list of combo pets, the pet whose main skill is currently
	/// shown, and the hide reasons that decide the button's visibility.
	/// </summary>
	class BtnSkillPetInfo
	{
		public List<PetPropertyData> pets;
		public PetPropertyData nowPet;
		public GButton btnSkill;
		public GImage imgCD;
		public GTextField txtTip;
		public GTextField count;
		public Controller ctLock;
		public Controller cCount;
		/// <summary>
		/// Server time in seconds after which UpdataSkill may re-pick nowPet, which throttles that
		/// refresh to once per second.
		/// </summary>
		private double _lastUpdateNowPet;
		/// <summary>
		/// The set of reasons to hide the button; the button is visible only while no reason is
		/// held.
		/// </summary>
		private Dictionary<string, bool> _hideDic = new Dictionary<string, bool>();

		public BtnSkillPetInfo(GButton _btnSkill)
		{
			btnSkill = _btnSkill;
			imgCD = btnSkill.GetChild("imgCD").asImage;
			txtTip = btnSkill.GetChild("txtTip").asTextField;
			count = btnSkill.GetChild("count").asTextField;
			ctLock = btnSkill.GetController("ctLock");
			cCount = btnSkill.GetController("cCount");
		}
		/// <summary>
		/// Shows a locked, fully covered state when there are no pets or the fighting pet has no
		/// main skill; otherwise it picks the current main skill pet. The tip and count texts are
		/// always cleared, so UpdataPetFood has to run afterwards to refill the count.
		/// </summary>
		public void SetSkillInfo(List<PetPropertyData> petList)
		{
			PetPropertyData fightPet = Singleton<PetModel>.Instance.GetFight();
			pets = petList;
			if (pets == null || pets.Count == 0 || fightPet == null || fightPet.mainSkill == null)
			{
				btnSkill.icon = "";
				imgCD.fillAmount = 1;
				imgCD.visible = true;
				btnSkill.alpha = 0.8f;
				btnSkill.grayed = false;
				ctLock.selectedIndex = 1;
				cCount.selectedIndex = 0;
			}
			else
			{
				UpdataSkillInfo();
			}
			txtTip.text = "";
			count.text = "";
		}
		/// <summary>
		/// Asks PetModel to recompute the combo pet and shows that pet's main skill icon. If there
		/// is no such pet, nowPet becomes null and the button's widgets keep their previous state.
		/// </summary>
		private void UpdataSkillInfo()
		{
			Singleton<PetModel>.Instance.UpdataComboPet();
			nowPet = Singleton<PetModel>.Instance.NowMainSkillPet;
            if (nowPet == null)
            {
				return;
            }
			PetSkillData skillData = nowPet.mainSkill;
			btnSkill.icon = Singleton<PetModel>.Instance.GetSkillUrl(skillData.SkillId, skillData.SkillLevel);

			imgCD.fillAmount = 0;
			imgCD.visible = false;
			btnSkill.alpha = 1;
			ctLock.selectedIndex = 0;
			cCount.selectedIndex = 1;
		}
		/// <summary>
		/// Grays the button when the main skill's hunger cost exceeds the fighting pet's current
		/// food, and writes both numbers through the Global_UI_1 format. With no nowPet the cost
		/// counts as 0. fightPet is dereferenced without a check; SetPetSkillInfos calls this only
		/// after confirming it is non-null.
		/// </summary>
		public void UpdataPetFood()
		{
			PetPropertyData fightPet = Singleton<PetModel>.Instance.GetFight();
			PetSkillData petSkillData = nowPet?.mainSkill;
			int needFood = 0;
			if (petSkillData != null)
			{
				needFood = (petSkillData.Meta as SkillPetMeta).NeedHunger;
			}
			btnSkill.grayed = needFood > fightPet.GetCurFood();
			count.text = LanguageManager.GetFormat("Global_UI_1", needFood, fightPet.GetCurFood()); ;
		}
		/// <summary>
		/// Adds or removes one hide reason. After SetHide("funOpen", true) and SetHide("nullData",
		/// true), both keys must be cleared before the button shows again. Repeating a call with
		/// the same key and flag changes nothing.
		/// </summary>
		public void SetHide(String key, bool isHide)
		{
			if (!isHide && _hideDic.ContainsKey(key))
			{
				_hideDic.Remove(key);
			}
			if (isHide && !_hideDic.ContainsKey(key))
			{
				_hideDic.Add(key, true);
			}
			btnSkill.visible = _hideDic.Count == 0;
		}
		/// <summary>
		/// Shows a tip when no main skill pet is set. Otherwise it casts the skill only if PetModel
		/// allows it, passing the same two true flags to both the check and the cast.
		/// </summary>
		public void UseSkill()
		{
			if (nowPet == null || nowPet.mainSkill == null)
			{
				Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PetUI_36"));
				return;
			}
			if (Singleton<PetModel>.Instance.CanAutoReleasePetSkill(nowPet, true, true))
			{
				Singleton<PetModel>.Instance.PetUseSkill(nowPet, true, true);
			}
		}
		/// <summary>
		/// Runs on every OnTimer tick. With more than one combo pet it re-picks nowPet at most once
		/// per server second. While the shared pet combo cooldown timestamp is in the future, the
		/// overlay is full and the tip shows the rounded-up seconds left, capped at the skill's
		/// ComboCD. Otherwise the skill's own cooldown is shown.
		/// </summary>
		public void UpdataSkill()
		{
			if (pets == null || pets.Count == 0)
			{
				return;
			}
			if (pets.Count > 1 && _lastUpdateNowPet < Singleton<TimeManager>.Instance.ServerTimeSecDouble)
			{
				_lastUpdateNowPet = Singleton<TimeManager>.Instance.ServerTimeSecDouble + 1;
				UpdataSkillInfo();
			}
			if (nowPet == null || nowPet.mainSkill == null)
			{
				return;
			}
			// Example: the combo cooldown ends at 100.4 and server time is 98.0, so comboCd is
			// 2.4, which is shown as 3 unless ComboCD is smaller.
			float comboCd = (float)(Singleton<HeroModel>.Instance.GetPetComboCd() - Singleton<TimeManager>.Instance.ServerTimeSecDouble);
			if (Singleton<HeroModel>.Instance.GetPetComboCd() > Singleton<TimeManager>.Instance.ServerTimeSecDouble)
			{
				imgCD.fillAmount = 1;
				imgCD.visible = true;
				if (comboCd > 0f)
				{
					txtTip.text = ((int)Math.Clamp(Mathf.Ceil(comboCd), 0, (nowPet.mainSkill.Meta as SkillPetMeta).ComboCD)).ToString();
				}
				else
				{
					txtTip.text = "";
				}
			}
			else
			{
				UpdataSkillCD();
			}
		}
		/// <summary>
		/// The fill follows the remaining cooldown fraction. The number is the remaining seconds
		/// rounded up, so 1.2 s shows 2, and it appears only for a fraction in (0, 1]. nowPet must
		/// be non-null here.
		/// </summary>
		public void UpdataSkillCD()
		{
			PetSkillData skill = nowPet.mainSkill;
			float skillCD = skill.GetRemainCDPercent();
			imgCD.fillAmount = skillCD;
			imgCD.visible = skillCD > 0;
			if (skillCD > 0 && skillCD <= 1)
			{
				txtTip.text = ((int)Mathf.Ceil(skill.GetRemainCD())).ToString();
			}
			else
			{
				txtTip.text = "";
			}
		}
	}

	/// <summary>
	/// The eight slots, in the order created in OnCreate; each button's data holds its index into
	/// this list.
	/// </summary>
	private List<BtnSkillInfo> _listSkills = new List<BtnSkillInfo>();
	private BtnSkillPetInfo _petSkillBtn;

	/// <summary>
	/// The slot pressed between OnSkillTouchBegin and OnSkillTouchEnd; it is reset to null on every
	/// touch end.
	/// </summary>
	private BtnSkillInfo _curTouchSkillBtn;
	private Vector2 _touchBeginPos;
	/// <summary>
	/// Object ids already chosen by the target button in the current cycle. OnClickTarget skips
	/// them and clears the list once every candidate has been used, and OnCharUpdate drops the ids
	/// of deleted objects.
	/// </summary>
	private List<uint> _listSelectedObjId = new List<uint>();

	private GComponent _gObjSkillJoyStick;
	private GObject _gSkillPoint;

	private GButton _btnChangeSkill;

	private GButton _btnRide;
	private GImage _btnRideimgCD;
	private GTextField _btnRidetxtTip;

	private GButton _btnWind;
	private GButton _btnPickUp;
	private LongPressGesture _gestureBtnTarget;

	/// <summary>
	/// The radius in UI units that the joystick knob may move from its centre. It is also the
	/// divisor that scales the reported direction into the -1..1 range.
	/// </summary>
	private const float MAX_DIS = 80f;
	/// <summary>
	/// Multiplier from finger offset to knob offset, applied before clamping.
	/// </summary>
	private const float JOY_SPEED = 1.2f;

	/// <summary>
	/// Looks up and binds every pad widget. The skill buttons get touch begin and touch end
	/// handlers instead of a click handler, so a press and its release are handled separately.
	/// </summary>
	public override void OnCreate(System.Object obj = null)
	{
		_gObjSkillJoyStick = view.GetChild("objSkillJoyStick").asCom;
		_gSkillPoint = _gObjSkillJoyStick.GetChild("point");
		_gObjSkillJoyStick.visible = false;
		_btnChangeSkill = view.GetChild("btnChangeSkill").asButton;
		_btnChangeSkill.onClick.Set(OnClickBtnChangeSkill);
		_petSkillBtn = new BtnSkillPetInfo(view.GetChild("btnPet").asButton);
		_petSkillBtn.btnSkill.onClick.Set(OnClickPetSkill);
		view.GetChild("btnAttack").onClick.Set(OnClickAttack);

		//初始化8个技能栏
		for (int i = 1; i <= 8; i++)
		{
			// The buttons are named btnSkill1 to btnSkill8, while data stores the zero-based list
			// index that OnSkillTouchBegin reads.
			GButton btnSkill = view.GetChild("btnSkill" + i).asButton;
			btnSkill.onTouchBegin.Set(OnSkillTouchBegin);
			btnSkill.onTouchEnd.Set(OnSkillTouchEnd);
			btnSkill.data = i - 1;
			_listSkills.Add(new BtnSkillInfo(btnSkill));
		}
		view.GetChild("btnJump").onClick.Set(OnClickJump);
		GButton btnTarget = view.GetChild("btnTarget").asButton;
		btnTarget.onClick.Set(OnClickTarget);
		// Holding the target button for 0.2 seconds fires OnGestureAction; a plain tap runs
		// OnClickTarget.
		_gestureBtnTarget = new LongPressGesture(btnTarget);
		_gestureBtnTarget.trigger = 0.2f;
		_gestureBtnTarget.onAction.Add(OnGestureAction);

		_btnRide = view.GetChild("btnRide").asButton;
        _btnRideimgCD = _btnRide.GetChild("imgCD").asImage;
        _btnRidetxtTip = _btnRide.GetChild("txtTip").asTextField;
		_btnRide.onClick.Add(OnClickBtnRide);


		_btnWind = view.GetChild("btnWind").asButton;
		_btnWind.onClick.Add(OnClickBtnWind);

		_btnPickUp = view.GetChild("btnPickUp").asButton;
		view.GetChild("btnPickUp").onClick.Set(OnClickPickUp);
		// Starts the timer, named after this view, that drives OnTimer.
		Singleton<TimeManager>.Instance.StartTimer(0, 0.05f, OnTimer, true, "SkillPadView");
	}

	/// <summary>
	/// Cycles the SwitchTarget setting through a confirm dialog: "0" offers a switch to "1", "1"
	/// offers "2", and any other value offers "0". The new value and its tip are written only when
	/// the dialog's confirm callback runs.
	/// </summary>
	private void OnGestureAction()
	{
		string value = Singleton<SettingModel>.Instance.GetValue(SystemType.SwitchTarget);
		if (value == "0" || value == "1")
		{
			if (value == "0")
			{
				Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("Setting_4"), delegate ()
				{
					Singleton<SettingModel>.Instance.SetValue(SystemType.SwitchTarget, "1");
					Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Setting_12"));
				});
				return;
			}
			Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("Setting_11"), delegate ()
			{
				Singleton<SettingModel>.Instance.SetValue(SystemType.SwitchTarget, "2");
				Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Setting_6"));
			});
			return;
		}
		Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("Setting_5"), delegate ()
		{
			Singleton<SettingModel>.Instance.SetValue(SystemType.SwitchTarget, "0");
			Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Setting_7"));
		});
	}
	/// <summary>
	/// The pick-up button is hidden when the hero is within 3 units of the pick event's position on
	/// the same map, tested as a squared distance under 9. Offsets 2, 1, 2 give exactly 9, so the
	/// button still shows. It is also hidden while a gather NPC is set, and shown otherwise.
	/// </summary>
	private bool IsShowPickUpBtn()
	{
		PickEventInfo pick = Singleton<TaskModule>.Instance.pickEventInfo;
		if (pick != null && int.Parse(Singleton<MapModel>.Instance.mapCode) == pick.mapId)
		{
			if (Singleton<HeroModel>.Instance.heroData != null)
			{
				Vector3 point = pick.pos;
				Entity heroAgent = MonoSingleton<CharManager>.Instance.GetHeroAgent();
				if (heroAgent != null)
				{
					Vector3 heroPoint = MonoSingleton<CharManager>.Instance.GetHeroAgent().GetPos();
					var x = point.x - heroPoint.x;
					var y = point.y - heroPoint.y;
					var z = point.z - heroPoint.z;
					if (x * x + y * y + z * z < 3 * 3)
					{
						return false;
					}
				}
			}
		}
		if (Singleton<NpcModule>.Instance.GatherNpc != null) { return false; }
		return true; ;
	}
	/// <summary>
	/// Locks the nearest eligible enemy within 15 units, or within the global SkyFightRang while
	/// battle flying. Repeated taps skip previously picked ids. When every candidate has been
	/// picked, the ignore list is cleared and the search runs again, so taps cycle through the
	/// targets.
	/// </summary>
	private void OnClickTarget(EventContext context)
	{
		GlobalMeta globalMeta = Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0) as GlobalMeta;
		float limit = 15f;
		if (Singleton<HeroModel>.Instance.IsBattleFlying())
		{
			limit = globalMeta.SkyFightRang;
		}
		Entity target = this.GetNearestEnemyTarget(limit, this._listSelectedObjId);
		if (target == null && this._listSelectedObjId.Count > 0)
		{
			this._listSelectedObjId.Clear();
			target = this.GetNearestEnemyTarget(limit, this._listSelectedObjId);
		}
		if (target != null)
		{
			this._listSelectedObjId.Add(target.objId);
			MonoSingleton<AIManager>.Instance.SetLockTarget(target);
		}
	}

	/// <summary>
	/// Returns the best attackable entity within distLimit, compared as squared distances, whose id
	/// is not in listIgnore. A candidate in front of the camera beats one behind it. Players are
	/// searched first only in a PvP context with setting "0" or "1". Monsters come next, and
	/// players are searched again last in a PvP context with any other setting.
	/// </summary>
	private Entity GetNearestEnemyTarget(float distLimit, List<uint> listIgnore)
	{
		// A PvP context means outside safe maps and safe areas, with either a PvP map or the hero
		// in PvP mode.
		bool isPvpOrDrugs = false;
		if (!Singleton<MapModel>.Instance.IsSafeMap() && !Singleton<HeroModel>.Instance.heroData.InSafeArea())
		{
			if (Singleton<MapModel>.Instance.IsPVPMap() || Singleton<HeroModel>.Instance.heroData.InPvPMode())
			{
				isPvpOrDrugs = true;
			}
		}
		string type = Singleton<SettingModel>.Instance.GetValue(SystemType.SwitchTarget);
		bool isPlayer = (type == "0" || type == "1");
		bool isClosePlayer = type == "0";
		Entity nearestTarget = null;
		bool isInScreen = false;
		float nearestDist = float.MaxValue;
		Entity heroAgent = MonoSingleton<CharManager>.Instance.GetHeroAgent();
		if (isPvpOrDrugs && isPlayer)
		{
			List<Entity> players = MonoSingleton<CharManager>.Instance.GetAllPlayers();
			bool hasValidPlayer = false;
			foreach (Entity player in players)
			{
				if (!player.GetComponent<ComPlayer>(true) .CheckAttackAllow())
				{
					continue;
				}
				var dist = Singleton<ToolManager>.Instance.CalcDistanceSquare(heroAgent.GetPos(), player.GetPos());
				if (dist > distLimit * distLimit)
				{
					continue;
				}
				// The flag is set before the ignore check, so an in-range player that was already
				// chosen still counts. If all such players are ignored, the method returns null
				// and OnClickTarget restarts the cycle instead of falling through to monsters.
				hasValidPlayer = true;
				if (listIgnore.Contains(player.objId))
				{
					continue;
				}
				// A positive screen-space z means the position lies in front of the main camera.
				bool playerInScreen = UnityEngine.Camera.main.WorldToScreenPoint(player.GetPos()).z > 0;
				// Setting "0" prefers the shorter distance; setting "1" reverses the comparison,
				// so a larger distance replaces the current choice.
				bool dstValid = isClosePlayer ? dist < nearestDist : dist > nearestDist;
				if (isInScreen && !playerInScreen)
				{
					continue;
				}
				// Operator precedence groups this as (playerInScreen && !isInScreen) || dstValid,
				// so the first in-front candidate replaces any behind-camera pick regardless of
				// distance.
				if (playerInScreen && !isInScreen || dstValid)
				{
					nearestTarget = player;
					isInScreen = playerInScreen;
					nearestDist = dist;
				}
			}
			if (nearestTarget != null)
			{
				return nearestTarget;
			}

			if (hasValidPlayer)
			{
				return null;
			}
		}

		List<Entity> monsters = MonoSingleton<CharManager>.Instance.GetAllMonster();
		bool hasValidMonster = false;
		foreach (Entity monster in monsters)
		{
			if (!monster.GetComponent<ComMonster>(true).CheckAttackAllow())
			{
				continue;
			}
			var dist = Singleton<ToolManager>.Instance.CalcDistanceSquare(heroAgent.GetPos(), monster.GetPos());
			if (dist > distLimit * distLimit)
			{
				continue;
			}
			hasValidMonster = true;
			if (listIgnore.Contains(monster.objId))
			{
				continue;
			}
			bool monsterInScreen = UnityEngine.Camera.main.WorldToScreenPoint(monster.GetPos()).z > 0;
			if (isInScreen && !monsterInScreen)
			{
				continue;
			}
			// With no PvP player pass, the monster pass uses the plain nearest rule; the in-front
			// candidates still win first.
			if (monsterInScreen && !isInScreen || dist < nearestDist)
			{
				nearestTarget = monster;
				isInScreen = monsterInScreen;
				nearestDist = dist;
			}
		}
		if (nearestTarget != null)
		{
			return nearestTarget;
		}

		// Outside PvP, when every in-range monster is ignored the method returns null, and the
		// caller restarts the cycle.
		if (!isPvpOrDrugs && hasValidMonster)
		{
			return null;
		}
		// In a PvP context with a setting other than "0" or "1", players are a fallback after
		// monsters. nearestTarget, nearestDist and isInScreen still hold null, MaxValue and false
		// here, because the monster pass found nothing.
		if (isPvpOrDrugs && !isPlayer)
		{				
			List<Entity> players = MonoSingleton<CharManager>.Instance.GetAllPlayers();
			foreach (Entity player in players)
			{

				// Unlike the first player pass, ignored players are skipped before the range test,
				// and no flag records them.
				if (listIgnore.Contains(player.objId)||!player.GetComponent<ComPlayer>(true).CheckAttackAllow())
				{
					continue;
				}
				var dist = Singleton<ToolManager>.Instance.CalcDistanceSquare(heroAgent.GetPos(), player.GetPos());
				if (dist > distLimit * distLimit)
				{
					continue;
				}
				bool playerInScreen = UnityEngine.Camera.main.WorldToScreenPoint(player.GetPos()).z > 0;
				if (isInScreen && !playerInScreen)
				{
					continue;
				}
				if (playerInScreen && !isInScreen || dist < nearestDist)
				{
					nearestTarget = player;
					isInScreen = playerInScreen;
					nearestDist = dist;
				}
			}
			if (nearestTarget != null)
			{
				return nearestTarget;
			}
		}
		return null;
	}
	//捡取
	private void OnClickPickUp(EventContext context)
	{
		MonoSingleton<AIManager>.Instance.UsePickUpItem(AIData.PickUpSetting.UsePick);
	}
	/// <summary>
	/// Per-tick refresh of every occupied slot's cooldown overlay, countdown text, duration bar and
	/// graying. It then updates the pet button and the ride button's wing-skill cooldown.
	/// </summary>
	private void OnTimer(float leftTime, bool isOver)
	{
		Entity heroAgent = MonoSingleton<CharManager>.Instance.GetHeroAgent();
		//更新技能CD
		for (int i = 0; i < _listSkills.Count; i++)
		{
			BtnSkillInfo info = _listSkills[i];
			if (info.skillData != null)
			{
				// Example: with a quarter of the cooldown left and 2.3 s remaining, a quarter of
				// the overlay is filled and the text shows 3.
				float skillCD = info.skillData.GetRemainCDPercent();
				info.imgCD.fillAmount = skillCD;
				info.imgCD.visible = skillCD > 0;
				if (skillCD > 0 && skillCD <= 1)
				{
					info.txtTip.text = ((int)Mathf.Ceil(info.skillData.GetRemainCD())).ToString();
				}
				else
				{
					info.txtTip.text = "";
				}

				// The duration bar is hidden while the hero is missing, destroyed or has its die
				// component enabled. Otherwise the SkillData is looked up from SkillModule by the
				// slot's skill id, and a failed lookup leaves the bar as it was.
				if (heroAgent == null || heroAgent.isDestroy || heroAgent.GetComponent<ComDie>(true).isEnable)
				{
					info.lastSlider.fillAmount = 0;
					info.lastSlider.visible = false;
				}
				else
				{
					SkillData skillData = Singleton<SkillModule>.Instance.GetSkillData(info.skillData.SkillId);
					if (skillData != null)
					{
						float continueTimePercnet = skillData.GetContinueTimePercent();
						info.lastSlider.fillAmount = continueTimePercnet;
						info.lastSlider.visible = continueTimePercnet > 0;
					}
				}
				// MP below the skill's NeedMp grays the slot. Enough MP with a matching weapon
				// type clears the graying, and enough MP with a non-matching weapon keeps the
				// current state. With no hero data the slot is grayed.
				if (Singleton<HeroModel>.Instance.heroData != null)
				{
					if (Singleton<HeroModel>.Instance.heroData.GetCurMp() < (info.skillData.Meta as SkillPlayerMeta).NeedMp)
					{
						info.btnSkill.grayed = true;
					}
					else if((info.skillData.Meta as SkillPlayerMeta).WeaponType.Contains(Singleton<SkillModule>.Instance.CurWeaponType))
					{
						info.btnSkill.grayed = false;
					}
				}
				else
				{
					info.btnSkill.grayed = true;
				}
			}
		}
		_petSkillBtn.UpdataSkill();
		// The ride button shows the flying skill's cooldown only on maps that use the wing skill,
		// and only while the hero is neither flying nor riding. In every other case its overlay
		// and text are cleared.
		if (Singleton<MapModel>.Instance.IsUseWingSkill())
		{
			SkillData info = Singleton<SkillModule>.Instance.GetSkillFly();
			if (info==null|| IsGetWinging() || IsRiding())
			{
				_btnRideimgCD.visible = false;
				_btnRidetxtTip.text = string.Empty;
				return;
			}
			float skillCD = info.GetRemainCDPercent();
			_btnRideimgCD.fillAmount = skillCD;
			_btnRideimgCD.visible = skillCD > 0;
			if (skillCD > 0 && skillCD <= 1)
			{
				_btnRidetxtTip.text = ((int)Mathf.Ceil(info.GetRemainCD())).ToString();
			}
			else
			{
				_btnRidetxtTip.text = string.Empty;
			}
		}
		else
		{
			_btnRideimgCD.visible = false;
			_btnRidetxtTip.text = string.Empty;
		}
	}

	/// <summary>
	/// Places the skill joystick over the pressed slot and recentres its knob; _curTouchSkillBtn
	/// must already be set.
	/// </summary>
	private void ShowSkillJoyStick()
	{
		_gObjSkillJoyStick.xy = _curTouchSkillBtn.btnSkill.xy;
		_gObjSkillJoyStick.visible = true;
		_gSkillPoint.xy = Vector2.zero;
	}

	/// <summary>
	/// Records the pressed slot and captures the touch, so the matching touch end reaches this
	/// handler. Pressing an unlocked empty slot or a locked slot only shows a tip, and that slot
	/// still stays current until touch end.
	/// </summary>
	private void OnSkillTouchBegin(EventContext context)
	{
		GButton button = context.sender as GButton;
		InputEvent evt = context.data as InputEvent;
		if (button != null && evt != null)
		{
			int index = (int)button.data;
			Singleton<ToolManager>.Instance.SetUITouchState(true);
			context.CaptureTouch();
			this._curTouchSkillBtn = this._listSkills[index];
			if (this._curTouchSkillBtn.ctLock.selectedIndex == 0)
			{
				if (this._curTouchSkillBtn.skillData == null)
				{
					Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Skill_07"));
				}
			}
			else
			{
				Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Skill_09"));
			}
		}
	}
	//按下技能图标事件
	private void OnSkillTouchMove(EventContext context)
	{
		// Moves the joystick knob by the finger's offset from _touchBeginPos and reports a
		// normalised direction to AIModel. Empty and locked slots are ignored.
		if (_curTouchSkillBtn == null || _curTouchSkillBtn.skillData == null)
		{
			return;
		}
		if (_curTouchSkillBtn.ctLock.selectedIndex != 0)
		{
			return;
		}
		InputEvent inputEvent = context.data as InputEvent;
		if (inputEvent != null)
		{
			Vector2 offset = inputEvent.position - _touchBeginPos;
			// arcAngle is the offset angle θ plus 90 degrees, so unitDirX equals |cos θ| and
			// unitDirY equals |sin θ|. The per-axis limits therefore keep the knob inside a circle
			// of radius MAX_DIS.
			double arcAngle = Math.Atan2(offset.y, offset.x) * 180 / Math.PI + 90;
			float unitDirX = (float)Math.Abs(Math.Sin(arcAngle * Math.PI / 180));
			float unitDirY = (float)Math.Abs(Math.Cos(arcAngle * Math.PI / 180));
			float maxDistX = MAX_DIS * unitDirX;
			float maxDistY = MAX_DIS * unitDirY;

			// Example: an offset of (30, 40) gives limits of 48 and 64; scaled to (36, 48) it
			// stays inside and reports 0.45 and -0.6. An offset of (60, 80) scales to (72, 96) and
			// clamps to (48, 64), on the circle's edge.
			float newPosX = Mathf.Clamp(offset.x * JOY_SPEED, -maxDistX, maxDistX);
			float newPosY = Mathf.Clamp(offset.y * JOY_SPEED, -maxDistY, maxDistY);

			_gSkillPoint.xy = new Vector2(newPosX, newPosY);

			Singleton<AIModel>.Instance.OnSkillTouchMove(_curTouchSkillBtn.skillData, newPosX / MAX_DIS, -newPosY / MAX_DIS);
		}
	}

	//松开技能按钮
	private void OnSkillTouchEnd(EventContext context)
	{
		// Releasing a slot hides the joystick and, whichever branch returns, clears
		// _curTouchSkillBtn and the UI touch state.
		_gObjSkillJoyStick.visible = false;
		if (_curTouchSkillBtn != null)
		{
			if (_curTouchSkillBtn.ctLock.selectedIndex != 0)
			{
				_curTouchSkillBtn = null;
				Singleton<ToolManager>.Instance.SetUITouchState(false);
				return;
			}
			// When the skill scheme can't be used, the release does not cast. If a scheme switch
			// cooldown is pending (Attr_SwitchingSchemeCD minus server time, in seconds), it
			// offers to open SkillView page 1; otherwise it requests scheme option 1.
			if (!Singleton<SkillModule>.Instance.IsCanUseSkillScheme())
			{
				int cdSec = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_SwitchingSchemeCD) - Singleton<TimeManager>.Instance.ServerTimeSecInt;
				if (cdSec > 0)
				{
					Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("Skill_34"), () => { MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.SkillView, 1, false); });
				}
				else
				{
					Singleton<SkillModule>.Instance.ReqSelSkillSchemeOpt(1);
				}
				_curTouchSkillBtn = null;
				Singleton<ToolManager>.Instance.SetUITouchState(false);
				return;
			}
			// Only an unlocked slot with a usable scheme reaches this point. skillData is passed
			// as it is and may be null for an empty slot.
			Singleton<AIModel>.Instance.OnSkillTouchEnd(_curTouchSkillBtn.skillData);
			Singleton<AIModel>.Instance.CancelEnterDungeon();
			Singleton<AIModel>.Instance.UpdateIdleTime();
		}
		_curTouchSkillBtn = null;
		Singleton<ToolManager>.Instance.SetUITouchState(false);
	}

	/// <summary>
	/// Rebuilds the slot contents, the pet button and the ride button. It then sets the pick-up
	/// button's visibility and picks its icon and title by whether the autopick privilege is above
	/// 0.
	/// </summary>
	public override void OnShow(int pageIdx, object obj = null)
	{
		SetSkillInfos();
		SetPetSkillInfos();
		OnUpdateBtnRide();
		_btnPickUp.visible = IsShowPickUpBtn();
		if (Singleton<RechargeModule>.Instance.GetPrivilege("autopick") >0)
		{
			_btnPickUp.icon = "ui://25fhxxd7tq93bzb";
			_btnPickUp.title = LanguageManager.Get("PrivilegeView_14");
		}
        else
        {

			_btnPickUp.icon = "ui://25fhxxd7pu04bu5";
			_btnPickUp.title = LanguageManager.Get("PrivilegeView_15");

		}



	}

	/// <summary>
	/// Fills the eight slots from SkillModule's pad skills, keyed by slot index, applies each
	/// slot's unlock state, and preloads each skill's release, bullet and hit effects. The object
	/// parameter lets it serve as an event and property listener.
	/// </summary>
	private void SetSkillInfos(System.Object parm = null)
	{
		Dictionary<int, SkillData> padSkillsDic = Singleton<SkillModule>.Instance.GetPadSkills();
		for (int i = 0; i < 8; i++)
		{
			BtnSkillInfo info = _listSkills[i];
			if (padSkillsDic.ContainsKey(i))
			{
				info.SetSkillInfo(padSkillsDic[i]);
			}
			else
			{
				info.SetSkillInfo(null);
			}

			EnumSkillSlotState state = Singleton<FunOpenManager>.Instance.GetSkillSlotState(i);
			// Slots 4 to 7 are shown or hidden together by slot 4's state, so a locked slot 4
			// hides all four, while slots 0 to 3 stay visible.
			if (i>3)
			{
				if (Singleton<FunOpenManager>.Instance.GetSkillSlotState(4) == EnumSkillSlotState.Lock)
				{
					info.btnSkill.visible = false;
				}
                else
                {
					info.btnSkill.visible = true;
				}
			}
			else
			{
				info.btnSkill.visible = true;
			}
			// The slot state's enum value doubles as the ctLock page index, so the enum order must
			// match the controller's pages.
			info.ctLock.selectedIndex = (int)state;
			// For the next slot to unlock, fills the lockLv text's lv variable from the SkillOpen
			// table of the hero's sex and job. A slot without an entry keeps its previous text.
			if (state == EnumSkillSlotState.NextUnLock)
			{
				int proId = CharacterCreationDao.ConvertId((int)Singleton<HeroModel>.Instance.GetSex(), (int)Singleton<HeroModel>.Instance.GetJob(true));
				CharacterCreationMeta meta = Singleton<DaoManager>.Instance.Query(DBName.CharacterCreationDB, proId) as CharacterCreationMeta;
				if (meta.SkillOpen.TryGetValue(i, out int lv))
				{
					info.lockLv.SetVar("lv", lv.ToString());
					info.lockLv.FlushVars();
				}
			}

			if (info.skillData != null)
			{
				SkillMeta skillMeta = info.skillData.Meta;
				for (int j = 0, max = skillMeta.ReleaseEffs.Count; j < max; j++)
				{
					PreloadEffect(skillMeta.ReleaseEffs[j]);
				}
				for (int j = 0, max = skillMeta.BulletEff.Count; j < max; j++)
				{
					PreloadEffect(skillMeta.BulletEff[j]);
				}
				PreloadEffect(skillMeta.BeHitEff);
			}
		}
	}

	/// <summary>
	/// Refreshes the funOpen hide reason first. It then hides the pet button under the nullData
	/// reason when there is no fighting pet, no main skill, or the hero is battle flying; otherwise
	/// it fills the button and its food count.
	/// </summary>
	private void SetPetSkillInfos(System.Object parm = null)
	{
		OnFunOpenChange(EnumFunctionId.PetSkill); //更新一次功能开启状态

		PetPropertyData fightPet = Singleton<PetModel>.Instance.GetFight();
		List<PetPropertyData> plList = Singleton<PetModel>.Instance.GetFightCombos();
        if (fightPet == null || fightPet.mainSkill == null|| Singleton<HeroModel>.Instance.IsBattleFlying())
        {
			_petSkillBtn.SetSkillInfo(null);
			_petSkillBtn.SetHide("nullData", true);
			return;
        }
		_petSkillBtn.SetSkillInfo(plList);
		_petSkillBtn.UpdataPetFood();
		_petSkillBtn.SetHide("nullData", false);
	}

	/// <summary>
	/// Ids of 0 or below are skipped. Other ids are looked up in EffectDB, and one instance of the
	/// prefab path is preloaded.
	/// </summary>
	private void PreloadEffect(int effectId)
	{
		if (effectId <= 0)
		{
			return;
		}
		EffectMeta meta = Singleton<DaoManager>.Instance.Query(DBName.EffectDB, effectId) as EffectMeta;
		MonoSingleton<GameObjectMgr>.Instance.PreloadGameObject(@meta.Path, 1, true);
	}

	/// <summary>
	/// Re-evaluates the reserve marker on all eight slots when the AI's skill cache changes.
	/// </summary>
	private void SetReserveSkill(System.Object obj = null)
	{
		for (int i = 0; i < 8; i++)
		{
			_listSkills[i].ReserveSkill();
		}
	}

	private void OnClickJump(EventContext context)
	{
		// Cancels a pending pick-up and dungeon entry and resets the idle time before broadcasting
		// ClickJump.
		MonoSingleton<AIManager>.Instance.CancelPickUp();
		Singleton<AIModel>.Instance.CancelEnterDungeon();
		Singleton<AIModel>.Instance.UpdateIdleTime();
		Singleton<EventCenter>.Instance.Broadcast(EventEnum.ClickJump);
	}
	//骑乘mod
	private bool IsRiding()
	{
		// Returns false when there is no hero entity; GetRidingId returns 0 and IsGetWinging
		// returns false in the same case.
		Entity heroEntity = MonoSingleton<CharManager>.Instance.GetHeroAgent();
		if (heroEntity == null)
		{
			return false;
		}
		return heroEntity.GetComponent<ComPlayer>().IsRiding();
	}

	private int GetRidingId()
	{
		Entity heroEntity = MonoSingleton<CharManager>.Instance.GetHeroAgent();
		if (heroEntity == null)
		{
			return 0;
		}
		return heroEntity.GetComponent<ComPlayer>().GetRidingId();
	}

	/// <summary>
	/// Chooses one action in priority order. If flying, it lands, using a battle landing when the
	/// map uses the wing skill and the hero is battle flying. If riding, it dismounts. If a default
	/// wing exists or the map uses the wing skill, it takes off. Otherwise it mounts.
	/// OnUpdateBtnRide shows the label for the same order.
	/// </summary>
	private void OnClickBtnRide(System.Object obj)
	{
		Entity heroEntity = MonoSingleton<CharManager>.Instance.GetHeroAgent();
		if (heroEntity == null)
		{
			return;
		}
		ComAction comAction = heroEntity.GetComponent<ComAction>(true);
		if (IsGetWinging())
		{
			// While the current action is FlyPrep, landing is refused with a tip.
			if (comAction.GetCurActionType() == EnumActionType.FlyPrep)
			{
				Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("BagUI_01");
				return;
			}
            if (Singleton<MapModel>.Instance.IsUseWingSkill() && Singleton<HeroModel>.Instance.IsBattleFlying())
			{
                Singleton<WingModule>.Instance.SendWingBattleUnFly();
            }
			else
			{
				Singleton<WingModule>.Instance.SendWingUnFly();
			}			
		}
		else if (IsRiding())
		{
			Singleton<RidingModule>.Instance.SendRidingUnRide(GetRidingId());
		}
		else if (Singleton<WingModel>.Instance.GetDefWingMeta() != null||Singleton<MapModel>.Instance.IsUseWingSkill())
		{
			// Taking off needs an equipped wing, where id 0 means none, and is refused while the
			// current action is CancelFlyPrep.
			if (Singleton<WingModel>.Instance.GetCurEquipedWingId() == 0)
			{
				Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("WingText_26");
				return;
			}
			if (comAction.GetCurActionType() == EnumActionType.CancelFlyPrep)
			{
				Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("BagUI_01");
				return;
			}
			if (Singleton<MapModel>.Instance.IsUseWingSkill())
			{
                Singleton<WingModule>.Instance.SendWingBattleFly();
			}
			else
			{
				Singleton<WingModule>.Instance.SendWingFly(true);
			}			
		}
		else
		{
			Singleton<RidingModel>.Instance.Ride(true);
		}
	}

	private void OnUpdateBtnRide(System.Object obj=null)
	{
		// Hides the button until the Riding function opens. It then sets the icon and text in the
		// same priority as OnClickBtnRide, with flying and riding both showing the dismount label.
		if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Riding, false))
		{
			_btnRide.visible = false;
			return;
		}
		_btnRide.visible = true;
		if (IsGetWinging())
		{
			_btnRide.icon = "ui://CommonMainIcon/icon_bx";
			_btnRide.text = LanguageManager.Get("Riding_2");
		}
		else if (IsRiding())
		{
			_btnRide.icon = "ui://CommonMainIcon/icon_bx";
			_btnRide.text = LanguageManager.Get("Riding_2");
		}
		else if (Singleton<WingModel>.Instance.GetDefWingMeta() != null||Singleton<MapModel>.Instance.IsUseWingSkill())
		{
			_btnRide.icon = "ui://CommonMainIcon/icon_cb";
			_btnRide.text = LanguageManager.Get("Riding_3");
		}
		else
		{
			_btnRide.icon = "ui://CommonMainIcon/icon_qc";
			_btnRide.text = LanguageManager.Get("Riding_1");
		}
	}	
	private void OnRidingUnRideAckSucess(System.Object obj)
	{
		// The ride and unride acks only write debug logs; the button's look is refreshed through
		// RidingStateChanged.
		Logger.LogDebug("下坐骑成功");
	}

	//上坐骑ack回调
	private void OnRidingRidAckSucess(System.Object obj)
	{
		Logger.LogDebug("上坐骑成功");
	}
	//翅膀mod
	private bool IsGetWinging()
	{
		Entity heroEntity = MonoSingleton<CharManager>.Instance.GetHeroAgent();
		if (heroEntity == null)
		{
			return false;
		}
		return heroEntity.GetComponent<ComPlayer>().IsGetFlying();
	}
	/// <summary>
	/// A wing-only toggle: it lands when flying and takes off otherwise. It refuses with a tip when
	/// the current action type is FlyPrep (for landing) or CancelFlyPrep (for take-off).
	/// </summary>
	private void OnClickBtnWind(System.Object obj)
	{
		Entity heroEntity = MonoSingleton<CharManager>.Instance.GetHeroAgent();
		if (heroEntity == null)
		{
			return;
		}
		ComAction comAction = heroEntity.GetComponent<ComAction>(true);
		if (IsGetWinging())
		{
			if (comAction.GetCurActionType() == EnumActionType.FlyPrep)
			{
				Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("BagUI_01");
				return;
			}
			Singleton<WingModule>.Instance.SendWingUnFly();
		}
		else
		{
			if (comAction.GetCurActionType() == EnumActionType.CancelFlyPrep)
			{
				Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("BagUI_01");
				return;
			}
			Singleton<WingModule>.Instance.SendWingFly(true);
		}
	}
	//普通攻击
	private void OnClickAttack(EventContext context)
	{
		// Cancels dungeon entry and resets the idle time before a normal attack, as a skill
		// release does in OnSkillTouchEnd.
		Singleton<AIModel>.Instance.CancelEnterDungeon();
		Singleton<AIModel>.Instance.UpdateIdleTime();
		MonoSingleton<AIManager>.Instance.ReleaseNormalAttack(true);
	}

	private void OnClickPetSkill(EventContext context)
	{
		_petSkillBtn.UseSkill();
	}

	private void OnClickBtnChangeSkill(EventContext context)
	{
		// Requests the skill group change for the current scheme, with the target group taken from
		// GetChangeDeploymentSub.
		Singleton<SkillModule>.Instance.ReqSchemeSkillGroupChange(Singleton<SkillModule>.Instance.NowSchemeId, Singleton<SkillModule>.Instance.GetChangeDeploymentSub());
	}

	private void OnCharUpdate(System.Object obj)
	{
		UIEventParm.CharUpdate info = (UIEventParm.CharUpdate)obj;
		// Only delete updates with a non-zero id matter. The id is dropped from the target cycle
		// list, so that list holds only ids of objects that still exist.
		if (info.optType != UIEventParm.CharUpdate.OptType.Delete || info.objId == 0)
		{
			return;
		}
		this._listSelectedObjId.Remove(info.objId);
	}

	private void OnFunOpenChange(System.Object obj)
	{
		// Reacts only to the PetSkill function id, holding the funOpen hide reason while that
		// function is closed. The cast expects the event payload to be an EnumFunctionId.
		if ((EnumFunctionId)obj == EnumFunctionId.PetSkill)
		{
			_petSkillBtn.SetHide("funOpen", !Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.PetSkill, false));
		}
	}

	public override void OnAddUIListener()
	{
		// Each registration here has a matching removal in OnRemoveUIListener, so keep the two
		// lists in step. OnFunOpenChange and Attr_Liftoff each get two handlers.
		Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_Transformation, SetSkillInfos);
		AddListener(UIEventType.OnPadSkillChange, SetSkillInfos);
		AddListener(UIEventType.UpdateSkillCache, SetReserveSkill);
		AddListener(UIEventType.OnPadSkillUpdata, SetPetSkillInfos);
		AddListener(UIEventType.OnFunOpenChange, OnFunOpenChange);
		AddListener(UIEventType.REFRESH_MAIN_CAIJI, ShowPickBtn);
		AddListener(UIEventType.REFRESH_MAIN_CAIJITimer, ShowPickBtn);
		AddListener(UIEventType.PrivilgeInfoUpdate, ShowPickBtn);

		AddListener(UIEventType.OnCharUpdate, OnCharUpdate);

		AddListener(UIEventType.RidingStateChanged, OnUpdateBtnRide);
		AddListener(UIEventType.OnRidingRideAckSucess, OnRidingRidAckSucess);
		AddListener(UIEventType.OnRidingUnRideAckSucess, OnRidingUnRideAckSucess);
		AddListener(UIEventType.OnFunOpenChange, OnUpdateBtnRide);
		Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_Liftoff, OnUpdateBtnRide);
		Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_Liftoff, SetPetSkillInfos);
	}

	private void ShowPickBtn(object obj)
	{
		// Repeats OnShow's pick-up visibility, icon and title logic, here for gather and privilege
		// events.
		_btnPickUp.visible = IsShowPickUpBtn();
		if (Singleton<RechargeModule>.Instance.GetPrivilege("autopick") > 0)
		{
			_btnPickUp.icon = "ui://25fhxxd7tq93bzb";
			_btnPickUp.title = LanguageManager.Get("PrivilegeView_14");
		}
		else
		{
			_btnPickUp.icon = "ui://25fhxxd7pu04bu5";
			_btnPickUp.title = LanguageManager.Get("PrivilegeView_15");
		}
	}

	public override void OnRemoveUIListener()
	{
		// Mirrors OnAddUIListener entry for entry.
		Singleton<PropertyObserverManager>.Instance.RemoveMineListener(PropCode.Attr_Transformation, SetSkillInfos);
		RemoveListener(UIEventType.OnPadSkillChange, SetSkillInfos);
		RemoveListener(UIEventType.UpdateSkillCache, SetReserveSkill);
		RemoveListener(UIEventType.OnPadSkillUpdata, SetPetSkillInfos);
		RemoveListener(UIEventType.OnFunOpenChange, OnFunOpenChange);
		RemoveListener(UIEventType.REFRESH_MAIN_CAIJI, ShowPickBtn);
		RemoveListener(UIEventType.REFRESH_MAIN_CAIJITimer, ShowPickBtn);
		RemoveListener(UIEventType.PrivilgeInfoUpdate, ShowPickBtn);
		RemoveListener(UIEventType.OnCharUpdate, OnCharUpdate);
		RemoveListener(UIEventType.RidingStateChanged, OnUpdateBtnRide);
		RemoveListener(UIEventType.OnRidingRideAckSucess, OnRidingRidAckSucess);
		RemoveListener(UIEventType.OnRidingUnRideAckSucess, OnRidingUnRideAckSucess);
		RemoveListener(UIEventType.OnFunOpenChange, OnUpdateBtnRide);
		Singleton<PropertyObserverManager>.Instance.RemoveMineListener(PropCode.Attr_Liftoff, OnUpdateBtnRide);
		Singleton<PropertyObserverManager>.Instance.RemoveMineListener(PropCode.Attr_Liftoff, SetPetSkillInfos);
	}
}
