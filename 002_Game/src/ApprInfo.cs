/*
 * Manages one appearance slot of a character: it loads a pooled model for a path, fits it to the
 * owner (layer, UI material flags, bone, animator controller), then reports completion to the
 * owning ComChar through OnLoadOneApprAll. Load is asynchronous; _loadingPath and _loadedPath tell
 * a fresh result from a stale one, and _isLoadFinish and _isChanging tell the owner whether the
 * slot is still loading or being replaced. Property listeners added in the constructor call
 * OnStrLvChange and OnCallOutIdChange, which reapply the strengthen and wing material effects or
 * rebuild the star effects on the model already shown. The expected order is construct, Load any
 * number of times, then UnLoad or OnDestroy; OnDestroy removes the listeners, recycles the model
 * and destroys every attached effect.
 */
using FairyGUI;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One instance per appearance slot (_apprType) of one entity; the same instance is reused across
/// Load calls, so every per-model field below is reset or replaced when a new model arrives.
/// </summary>
public class ApprInfo
{
	/// <summary>
	/// Path of the request still in flight; the load callback compares its own path with this value
	/// and recycles its result if they differ. Empty means no request is pending.
	/// </summary>
	private string _loadingPath = string.Empty;
	private string _loadedPath = string.Empty;

	private Entity _agent;
	private ComChar _comChar;
	private ObjType _objType;
	private EnumApprType _apprType;
	private EnumFashionType _fashionType;
	private EnumWeaponType _weaponType;
	/// <summary>
	/// Set through SetCovered. While true, a loaded model is moved far below its parent instead of
	/// being deactivated.
	/// </summary>
	private bool _isCovered;

	private GameObject _gameObject;
	private Transform _transform;
	private Animator _animator;
	/// <summary>
	/// Animation name overrides built by AnimSet.StartSet; only the monster, pet and NPC branch of
	/// Load fills it, so for other slots GetOverrideAnimName returns an empty string.
	/// </summary>
	private Dictionary<string, string> _dictAnimName;
	private MeshRenderer _mr;
	private SkinnedMeshRenderer _smr;

	/// <summary>
	/// Attachment bones handed in from outside. The setters reparent the current model to them, and
	/// Load repeats the weapon placement, so a bone set before a model exists still applies once
	/// one arrives.
	/// </summary>
	private Transform _tfWeaponBone;
	private Transform _tfBackBone;
	private Transform _tfDragonClawBone;
	private Transform _tfRidingBone;
	private Transform _tfFishRodBone;

	/// <summary>
	/// _isLoadFinish is cleared only when Load starts with nothing loaded; when a model is being
	/// replaced _isChanging is set instead, so the old model stays usable until OnLoadFinish clears
	/// the flag.
	/// </summary>
	private bool _isLoadFinish;
	private bool _isChanging;
	// 只播一次的特效是否播过
	public bool isPlayed;
	/// <summary>
	/// Bone lookup cache for FindBone. The cached transforms belong to one model instance, so every
	/// new model, UnLoad and OnDestroy clears it.
	/// </summary>
	private Dictionary<string, Transform> _dictBone = new Dictionary<string, Transform>();

	/// <summary>
	/// Per-slot tuning string read by ShowStrLvFx: groups separated by '-' (texture speed,
	/// iridescence strength, main color, brightness, metallic, material priority, color intensity),
	/// each group holding comma-separated values indexed by the 1-based material slot.
	/// </summary>
	private string _equipStrLvFxScale = "";
	private int _fashionEffectId;
	private int _type;
	private int _grade;

	/// <summary>
	/// Effects attached to this appearance. Each Create method destroys the live entries of its own
	/// list before adding new ones, and OnDestroy destroys all four.
	/// </summary>
	private List<EffectOnAppr> _listDragonClawEffect = new List<EffectOnAppr>();
	private List<EffectOnAppr> _listStarEffect = new List<EffectOnAppr>();
	private List<EffectOnAppr> _listRidingEffect = new List<EffectOnAppr>();
	private List<EffectOnAppr> _listWingLusterEffect = new List<EffectOnAppr>();
	public EnumApprType apprType { get { return _apprType; } }

	public EnumWeaponType weaponType { get { return _weaponType; } }
	public bool isCovered { get { return _isCovered; } }

	public GameObject gameObject { get { return _gameObject; } }
	public Transform transform { get { return _transform; } }

	public Animator animator { get { return _animator; } }

	/// <summary>
	/// Returns an empty string rather than null when there is no map or no entry, so callers can
	/// test with string.IsNullOrEmpty.
	/// </summary>
	public string GetOverrideAnimName(string name)
	{
		return _dictAnimName != null && _dictAnimName.ContainsKey(name) ? _dictAnimName[name] : "";
	}

	public SkinnedMeshRenderer smr { get { return _smr; } }

	/// <summary>
	/// Only Weapon and LeftWeapon slots react to a bone change, and assigning the same bone again
	/// does nothing. The model is parented with worldPositionStays false, so its local offset is
	/// measured from the bone.
	/// </summary>
	public Transform tfWeaponBone
	{
		set
		{
			if (_tfWeaponBone == value) return;
			_tfWeaponBone = value;
			if (_apprType == EnumApprType.Weapon || _apprType == EnumApprType.LeftWeapon)
			{
				if (_tfWeaponBone != null)
				{
					_transform.SetParent(_tfWeaponBone, false);
					// Placement while riding: a right-hand Ether weapon sits at the bone origin
					// tilted -30 degrees around X; Stick and Orb get the offset below; every other
					// case uses the bone's own pose. Load applies the same three cases.
					if (_apprType == EnumApprType.Weapon && _weaponType == EnumWeaponType.Ether &&
						_agent.objType == ObjType.Player &&
						_agent.GetComponent<ComPlayer>().IsRiding())
					{
						_transform.localPosition = Vector3.zero;
						_transform.localRotation = Quaternion.Euler(-30f, 0f, 0f);
					}
					else
					{
						if (_apprType == EnumApprType.Weapon && (_weaponType == EnumWeaponType.Stick || _weaponType == EnumWeaponType.Orb) &&
						_agent.objType == ObjType.Player &&
						_agent.GetComponent<ComPlayer>().IsRiding())
						{
							_transform.localPosition = new Vector3(0.2f, 0.05f, 0.1f);
							// Speed_Star (-90) is used here as the Y angle, giving Euler(-45, -90,
							// 45).
							_transform.localRotation = Quaternion.Euler(-45, Speed_Star, 45);
						}
						else
						{
							_transform.localPosition = Vector3.zero;
							_transform.localRotation = Quaternion.identity;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Back, riding and fishing-rod bones reparent unconditionally with worldPositionStays false;
	/// assigning null moves the model to the scene root.
	/// </summary>
	public Transform tfBackBone
	{
		set
		{
			_tfBackBone = value;
			_transform.SetParent(_tfBackBone, false);
		}
	}

	/// <summary>
	/// The dragon claw is not parented: its world pose is copied from the bone once here, and
	/// UpdateDragonClawPos has to be called again for it to follow the bone.
	/// </summary>
	public Transform tfDragonClawBone
	{
		set
		{
			_tfDragonClawBone = value;
			UpdateDragonClawPos();
		}
	}

	public Transform tfRidingBone
	{
		get { return _tfRidingBone; }
		set
		{
			_tfRidingBone = value;
			_transform.SetParent(_tfRidingBone, false);
		}
	}

	public Transform tfFishRodBone
	{
		set
		{
			_tfFishRodBone = value;
			_transform.SetParent(_tfFishRodBone, false);
		}
	}

	public bool isLoadFinish { get { return _isLoadFinish; } }

	public bool isChanging { get { return _isChanging; } }

	/// <summary>
	/// True only after a load has completed with a real path; an UnLoad leaves _isLoadFinish true
	/// but _loadedPath empty, so the slot counts as finished yet not usable.
	/// </summary>
	public bool isUseable { get { return _isLoadFinish && !string.IsNullOrEmpty(_loadedPath); } }

	#region 对外方法
	public ApprInfo(Entity agent, ComChar comChar, EnumApprType apprType, ObjType objType)
	{
		// _comChar must be non-null: its agent's objId is the key for every listener below, and
		// OnDestroy removes them with the same key.
		_agent = agent;
		_comChar = comChar;
		_apprType = apprType;
		_objType = objType;
		// Each strengthen-level property of the agent triggers OnStrLvChange, which ignores which
		// one changed and reapplies the effects for this slot.
		Singleton<PropertyObserverManager>.Instance.AddListener(_comChar.GetAgent().objId, (int)PropCode.Attr_HelmStrengthenLevel, OnStrLvChange);
		Singleton<PropertyObserverManager>.Instance.AddListener(_comChar.GetAgent().objId, (int)PropCode.Attr_ChestStrengthenLevel, OnStrLvChange);
		Singleton<PropertyObserverManager>.Instance.AddListener(_comChar.GetAgent().objId, (int)PropCode.Attr_WeaponStrengthenLevel, OnStrLvChange);
		Singleton<PropertyObserverManager>.Instance.AddListener(_comChar.GetAgent().objId, (int)PropCode.Attr_HandStrengthenLevel, OnStrLvChange);
		Singleton<PropertyObserverManager>.Instance.AddListener(_comChar.GetAgent().objId, (int)PropCode.Attr_PantsStrengthenLevel, OnStrLvChange);
		Singleton<PropertyObserverManager>.Instance.AddListener(_comChar.GetAgent().objId, (int)PropCode.Attr_BootsStrengthenLevel, OnStrLvChange);
		Singleton<PropertyObserverManager>.Instance.AddListener(_comChar.GetAgent().objId, (int)PropCode.Attr_DragonClawStrengthenLevel, OnStrLvChange);

		Singleton<PropertyObserverManager>.Instance.AddListener(_comChar.GetAgent().objId, (int)PropCode.Attr_GoldEquipHelmetStrengthenLevel, OnStrLvChange);
		Singleton<PropertyObserverManager>.Instance.AddListener(_comChar.GetAgent().objId, (int)PropCode.Attr_GoldEquipArmorStrengthenLevel, OnStrLvChange);
		Singleton<PropertyObserverManager>.Instance.AddListener(_comChar.GetAgent().objId, (int)PropCode.Attr_GoldEquipWeaponStrengthenLevel, OnStrLvChange);
		Singleton<PropertyObserverManager>.Instance.AddListener(_comChar.GetAgent().objId, (int)PropCode.Attr_GoldEquipGlovesStrengthenLevel, OnStrLvChange);
		Singleton<PropertyObserverManager>.Instance.AddListener(_comChar.GetAgent().objId, (int)PropCode.Attr_GoldEquipLeggingsStrengthenLevel, OnStrLvChange);
		Singleton<PropertyObserverManager>.Instance.AddListener(_comChar.GetAgent().objId, (int)PropCode.Attr_GoldEquipBootsStrengthenLevel, OnStrLvChange);

		//竞技场外观
		Singleton<PropertyObserverManager>.Instance.AddListener(_comChar.GetAgent().objId, (int)PropCode.Attr_ChallengerEquipHelmetStrengthenLevel, OnStrLvChange);


		Singleton<PropertyObserverManager>.Instance.AddListener(_comChar.GetAgent().objId, (int)PropCode.Attr_ConstellationCallOutID, OnCallOutIdChange);//鞭炮
	}

	/// <summary>
	/// 鞭炮变化监听
	/// </summary>
	/// <param name="property"></param>
	/// <param name="arg2"></param>
	void OnCallOutIdChange(PropertyData.Property property, uint arg2)
	{
		// Only the Star slot reacts. It is marked finished without loading a model, the spin timer
		// restarts from the current time and the star effects are rebuilt for the new id.
		if (_apprType == EnumApprType.Star)
		{
			_isLoadFinish = true;
			_isChanging = false;
			isPlayed = false;
			_comChar.OnLoadOneApprAll(_apprType);
			_timeStartTimerStar = Time.time;
			CreateStarEffect();
		}
	}

	void OnBadgeLevelChange(PropertyData.Property property, uint arg2)
	{

	}

	/// <summary>
	/// Does nothing until a model exists, because both effect methods act on the renderers of the
	/// current model.
	/// </summary>
	void OnStrLvChange(PropertyData.Property prop, uint objId)
	{
		if (_gameObject)
		{
			ShowStrLvFx(_gameObject);
			ShowWingFx(_gameObject);
		}
	}

	/// <summary>
	/// 获得新外观强化等级
	/// </summary>
	public int ApprTypeToNew(EnumApprType apprType)
	{
		// Helm is the default, so any slot not listed, such as Back, reads the helm level.
		// LeftWeapon shares the right weapon's property. The PropCode is returned as an int and
		// cast back by ShowStrLvFx.
		PropCode prop_type = PropCode.Attr_HelmStrengthenLevel;
		switch (apprType)
		{
			case EnumApprType.Helm:
				prop_type = PropCode.Attr_HelmStrengthenLevel;
				break;
			case EnumApprType.Chest:
				prop_type = PropCode.Attr_ChestStrengthenLevel;
				break;
			case EnumApprType.Weapon:
				prop_type = PropCode.Attr_WeaponStrengthenLevel;
				break;
			case EnumApprType.LeftWeapon:
				prop_type = PropCode.Attr_WeaponStrengthenLevel;
				break;
			case EnumApprType.Hand:
				prop_type = PropCode.Attr_HandStrengthenLevel;
				break;
			case EnumApprType.Pants:
				prop_type = PropCode.Attr_PantsStrengthenLevel;
				break;
			case EnumApprType.Boots:
				prop_type = PropCode.Attr_BootsStrengthenLevel;
				break;
			case EnumApprType.DragonClaw:
				prop_type = PropCode.Attr_DragonClawStrengthenLevel;
				break;
		}
		return (int)prop_type;
	}

	/// <summary>
	/// 获得金装外观强化等级
	/// </summary>
	public int ApprTypeToGold(EnumApprType apprType)
	{
		// Same mapping for gold equipment; DragonClaw has no case here and so falls back to the
		// helmet property.
		PropCode prop_type = PropCode.Attr_GoldEquipHelmetStrengthenLevel;
		switch (apprType)
		{
			case EnumApprType.Helm:
				prop_type = PropCode.Attr_GoldEquipHelmetStrengthenLevel;
				break;
			case EnumApprType.Chest:
				prop_type = PropCode.Attr_GoldEquipArmorStrengthenLevel;
				break;
			case EnumApprType.Weapon:
				prop_type = PropCode.Attr_GoldEquipWeaponStrengthenLevel;
				break;
			case EnumApprType.LeftWeapon:
				prop_type = PropCode.Attr_GoldEquipWeaponStrengthenLevel;
				break;
			case EnumApprType.Hand:
				prop_type = PropCode.Attr_GoldEquipGlovesStrengthenLevel;
				break;
			case EnumApprType.Pants:
				prop_type = PropCode.Attr_GoldEquipLeggingsStrengthenLevel;
				break;
			case EnumApprType.Boots:
				prop_type = PropCode.Attr_GoldEquipBootsStrengthenLevel;
				break;
		}
		return (int)prop_type;
	}

	/// <summary>
	/// 获得竞技场外观强化等级
	/// </summary>
	public int ApprTypeToChallenger(EnumApprType apprType)
	{
		// Same mapping for challenger equipment, again falling back to the helmet property for
		// slots not listed.
		PropCode prop_type = PropCode.Attr_ChallengerEquipHelmetStrengthenLevel;
		switch (apprType)
		{
			case EnumApprType.Helm:
				prop_type = PropCode.Attr_ChallengerEquipHelmetStrengthenLevel;
				break;
			case EnumApprType.Chest:
				prop_type = PropCode.Attr_ChallengerEquipArmorStrengthenLevel;
				break;
			case EnumApprType.Weapon:
				prop_type = PropCode.Attr_ChallengerEquipWeaponStrengthenLevel;
				break;
			case EnumApprType.LeftWeapon:
				prop_type = PropCode.Attr_ChallengerEquipWeaponStrengthenLevel;
				break;
			case EnumApprType.Hand:
				prop_type = PropCode.Attr_ChallengerEquipGlovesStrengthenLevel;
				break;
			case EnumApprType.Pants:
				prop_type = PropCode.Attr_ChallengerEquipLeggingsStrengthenLevel;
				break;
			case EnumApprType.Boots:
				prop_type = PropCode.Attr_ChallengerEquipBootsStrengthenLevel;
				break;
		}
		return (int)prop_type;
	}

	/// <summary>
	/// True for the right and left weapon, the seven effect slots, the dragon claw, the star and
	/// the fishing rod.
	/// </summary>
	public bool IsNoAction()
	{
		return IsRightWeapon() || IsLeftWeapon() || IsEffect() || IsDragonClaw() || IsStar() || IsFishingRod();
	}

	public bool IsWeaponExHand()
	{
		return _apprType == EnumApprType.WeaponExHand;
	}

	public bool IsRightWeapon()
	{
		return _apprType == EnumApprType.Weapon;
	}

	public bool IsLeftWeapon()
	{
		return _apprType == EnumApprType.LeftWeapon;
	}

	/// <summary>
	/// These seven types match the branch in Load that calls BindEffect2OtherAppr.
	/// </summary>
	public bool IsEffect()
	{
		return _apprType == EnumApprType.TotalEffect || _apprType == EnumApprType.HelmEffect ||
			_apprType == EnumApprType.ChestEffect || _apprType == EnumApprType.RightHandEffect ||
			_apprType == EnumApprType.LeftHandEffect || _apprType == EnumApprType.RightBootsEffect ||
			_apprType == EnumApprType.LeftBootsEffect;
	}

	public bool IsDragonClaw()
	{
		return _apprType == EnumApprType.DragonClaw;
	}

	public bool IsStar()
	{
		return _apprType == EnumApprType.Star;
	}

	public bool IsFishingRod()
	{
		return _apprType == EnumApprType.FishingRod;
	}

	/// <summary>
	/// Must be called repeatedly, for example once per frame, for the claw to follow its bone,
	/// since the setter copies the pose only once.
	/// </summary>
	public void UpdateDragonClawPos()
	{
		if (_apprType == EnumApprType.DragonClaw && _tfDragonClawBone != null && _transform != null)
		{
			_transform.SetPositionAndRotation(_tfDragonClawBone.position, _tfDragonClawBone.rotation);
		}
	}

	/// <summary>
	/// Time.time at which the star spin was last restarted; Load and OnCallOutIdChange reset it.
	/// </summary>
	float _timeStartTimerStar = 0f;
	const float Speed_Star = -90f;
	/// <summary>
	/// Sets world rotation to delta * -90 degrees about Y, so the angle depends only on elapsed
	/// time. Example: 2 seconds after the restart the rotation is Euler(0, -180, 0).
	/// </summary>
	public void UpdateStarPos()
	{
		if (_apprType != EnumApprType.Star || _transform == null)
		{
			return;
		}
		var delta = Time.time - _timeStartTimerStar;
		_transform.rotation = Quaternion.Euler(0, delta * Speed_Star, 0);
	}

	/// <summary>
	/// A repeated value returns early. If the model is not loaded yet, only the flag changes;
	/// Load's callback applies it later through SetVisibleByCover(!_isCovered).
	/// </summary>
	public void SetCovered(bool isCovered)
	{
		if (_isCovered == isCovered)
		{
			return;
		}
		_isCovered = isCovered;
		if (_isCovered)
		{
			if (_isLoadFinish)
			{
				SetVisibleByCover(false);
			}
		}
		else
		{
			if (_isLoadFinish)
			{
				SetVisibleByCover(true);
			}
		}
	}

	/// <summary>
	/// Hiding moves the model to local Y -10000 rather than deactivating it, so animators and
	/// effects keep running. Showing overwrites localPosition: the star returns to one unit above
	/// its parent, anything else to the parent origin.
	/// </summary>
	void SetVisibleByCover(bool isVisible)
	{
		if (_transform == null)
		{
			return;
		}
		if (isVisible)
		{
			if (_apprType == EnumApprType.Star)
			{
				_transform.localPosition = Vector3.up;
			}
			else
			{
				_transform.localPosition = Vector3.zero;
			}
		}
		else
		{
			_transform.localPosition = new Vector3(0f, -10000f, 0f);
		}
	}

	/// <summary>
	/// Empties the slot. When a model is loaded, OnDestroy recycles it and nulls _gameObject, so
	/// the lighting block below only runs when _gameObject is still set while _loadedPath is empty.
	/// </summary>
	public void UnLoad()
	{
		if (!string.IsNullOrEmpty(_loadedPath))
		{
			OnDestroy();
		}
		if (_gameObject != null)
		{
			if (_apprType == EnumApprType.Weapon || _apprType == EnumApprType.LeftWeapon)
			{
				_mr = _gameObject.GetComponentInChildren<MeshRenderer>(true);
			}
			else
			{
				if (_smr != null)
				{
					if (_agent.isInUI)
					{
						_smr.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.Off;
						int matCnt = _smr.materials.Length;
						for (int j = 0; j < matCnt; j++)
						{
							var mat = _smr.materials[j];
							mat.SetFloat(ShaderProps.ReceiveGI, 0);
						}
					}
					else
					{
						_smr.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.BlendProbes;
					}
				}
			}
		}
		// Clearing _loadingPath makes any pending load callback recycle its result, because its
		// path no longer matches.
		_loadingPath = string.Empty;
		_loadedPath = string.Empty;
		// An empty slot counts as finished, so the owner can treat the character as fully loaded.
		_isLoadFinish = true;
		_isChanging = false;
		isPlayed = false;
		_dictBone.Clear();
		_comChar.OnLoadOneApprAll(_apprType);
	}

	/// <summary>
	/// Starts an asynchronous model load; every optional argument is stored before the request so
	/// the callback and the effect methods read the values of the latest call.
	/// </summary>
	public void Load(string path, EnumWeaponType weaponType = EnumWeaponType.None, EnumFashionType fashionType = EnumFashionType.No, string equipStrLvFxScale = "", int fashionEffectId = 0, int type = 0, int grade = 0)
	{
		// Asking again for the path already shown is ignored, except for the dragon claw, which
		// always reloads so its model and effects are rebuilt.
		if (_loadedPath == path && _apprType != EnumApprType.DragonClaw)
		{
			return;
		}

		// Outside the editor the path has to map to an asset bundle entry; if it does not, the
		// slot is emptied with UnLoad instead of waiting on a load that cannot succeed.
		if (!Application.isEditor)
		{
			if (!MonoSingleton<AssetBundles.AssetBundleManager>.Instance.MapAssetPath(path,out var abName,out var assetName))
            {
				if (DeveloperMode.isEnable)
				{
					Logger.LogError("外观资源不存在，请检查配置" + " path:" + path);
				}
				UnLoad();
				return;
			}
		}
		// First load: the slot reports unfinished. Replacement: the old model stays and
		// _isChanging is set until OnLoadFinish runs.
		if (string.IsNullOrEmpty(_loadedPath))
		{
			_isLoadFinish = false;
		}
		else
		{
			_isChanging = true;
		}
		_weaponType = weaponType;
		_fashionType = fashionType;
		_equipStrLvFxScale = equipStrLvFxScale;
		_fashionEffectId = fashionEffectId;

		_type = type;
		_grade = grade;

		_loadingPath = path;
		// The path is passed as the callback's user data (info) so the callback can tell which
		// request produced go.
		MonoSingleton<GameObjectMgr>.Instance.LoadGameObjectAsync(_loadingPath, (GameObject go, object info) =>
		{
			string curPath = info as string;
			// A result for a destroyed owner, or for a path that is no longer the latest request,
			// goes back to the pool. Example: Load("a") then Load("b") before "a" arrives; the "a"
			// callback sees curPath "a" against _loadingPath "b" and recycles it.
			if (_comChar == null || _comChar.isDestroy || curPath != _loadingPath)
			{
				MonoSingleton<GameObjectMgr>.Instance.RecycleGameObject(go, curPath);
				return;
			}
			// The previous model is returned to the pool under the path it was loaded from before
			// the new one takes its place.
			if (_gameObject != null)
			{
				MonoSingleton<GameObjectMgr>.Instance.RecycleGameObject(_gameObject, _loadedPath);
			}
			_loadedPath = _loadingPath;
			_loadingPath = string.Empty;
			isPlayed = false;
			_dictBone.Clear();
			// The renderers are found before ShowStrLvFx and ShowWingFx, which read _mr and _smr;
			// go is passed because _gameObject still refers to the old model at this point.
			_mr = go.GetComponentInChildren<MeshRenderer>(true);
			_smr = go.GetComponentInChildren<SkinnedMeshRenderer>(true);
			ShowStrLvFx(go);
			ShowWingFx(go);
			// The owner is told about the new model before _gameObject and _transform are
			// assigned.
			_comChar.OnLoadApprModel(_apprType, go);
			_gameObject = go;
			_transform = _gameObject.transform;
			// Applied before any bone placement below, because it overwrites localPosition and
			// would otherwise reset the riding weapon offset.
			SetVisibleByCover(!_isCovered);
			// Models shown in UI go on the UIModel layer, with light probes off and the UI shader
			// keyword on each material. Renderer.materials returns per-renderer material
			// instances, so the shared materials are not changed.
			if (_agent.isInUI)
			{
				Singleton<ToolManager>.Instance.SetLayerRecursively(_transform, LayerMask.NameToLayer("UIModel"));
				if (_smr != null)
				{
					if (_agent.isInUI)
					{
						_smr.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.Off;
						int matCnt = _smr.materials.Length;
						for (int j = 0; j < matCnt; j++)
						{
							var mat = _smr.materials[j];
							mat.SetFloat("_UseUIModel", 1);
							mat.EnableKeyword("_UIModel_ON");
						}
					}
					else
					{
						_smr.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.BlendProbes;
					}
				}
				if (_mr != null)
				{
					if (_agent.isInUI)
					{
						_mr.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.Off;
						int matCnt = _mr.materials.Length;
						for (int j = 0; j < matCnt; j++)
						{
							var mat = _mr.materials[j];
							mat.SetFloat("_UseUIModel", 1);
							mat.EnableKeyword("_UIModel_ON");
						}
					}
					else
					{
						_mr.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.BlendProbes;
					}
				}
			}
			else
			{
				// Outside UI, the hero's models and other characters' models go on separate
				// layers.
				if (_agent.isHero)
				{
					Singleton<ToolManager>.Instance.SetLayerRecursively(_transform, UnityEngine.LayerMask.NameToLayer("Hero"));
				}
				else
				{
					Singleton<ToolManager>.Instance.SetLayerRecursively(_transform, UnityEngine.LayerMask.NameToLayer("Char"));
				}
			}

			// The claw's "Character" child is expected to exist. Scale comes from
			// Constant.DragonClawSize indexed by job, with Vector3.one for a job past the end.
			// Example: job 3 with two entries uses Vector3.one.
			if (_apprType == EnumApprType.DragonClaw)
			{
				_transform.Find("Character").localRotation = Quaternion.identity;
				int job = (int)_comChar.GetJob();
				if (Constant.DragonClawSize.Length > job)
				{
					_transform.localScale = Constant.DragonClawSize[job];
				}
				else
				{
					_transform.localScale = Vector3.one;
				}
			}

			// Weapons finish at once, then get the same bone placement as the tfWeaponBone setter.
			if (_apprType == EnumApprType.Weapon || _apprType == EnumApprType.LeftWeapon)
			{
				OnLoadFinish();
				if (_tfWeaponBone != null)
				{
					_transform.SetParent(_tfWeaponBone, false);
					if (_apprType == EnumApprType.Weapon && _weaponType == EnumWeaponType.Ether && _agent.objType == ObjType.Player
						&& _agent.GetComponent<ComPlayer>().IsRiding())
					{
						_transform.localPosition = Vector3.zero;
						_transform.localRotation = Quaternion.Euler(-30f, 0f, 0f);
					}
					else
					{
						if (_apprType == EnumApprType.Weapon && (_weaponType == EnumWeaponType.Stick || _weaponType == EnumWeaponType.Orb) && _agent.objType == ObjType.Player
						&& _agent.GetComponent<ComPlayer>().IsRiding())
						{
							_transform.localPosition = new Vector3(0.2f, 0.05f, 0.1f);
							_transform.localRotation = Quaternion.Euler(-45, Speed_Star, 45);
						}
						else
						{
							_transform.localPosition = Vector3.zero;
							_transform.localRotation = Quaternion.identity;
						}
					}
				}
			}
			else if (_apprType == EnumApprType.TotalEffect || _apprType == EnumApprType.HelmEffect ||
			_apprType == EnumApprType.ChestEffect || _apprType == EnumApprType.RightHandEffect ||
			_apprType == EnumApprType.LeftHandEffect || _apprType == EnumApprType.RightBootsEffect ||
			_apprType == EnumApprType.LeftBootsEffect)
			{
				// Effect slots finish first and are then parented to a bone of the WeaponExHand
				// appearance.
				OnLoadFinish();
				BindEffect2OtherAppr();
			}
			else if (_apprType == EnumApprType.Back)
			{
				OnLoadFinish();
			}
			else if (_apprType == EnumApprType.DragonClaw)
			{
				OnLoadFinish();
				CreateDragonClawEffect();
			}
			else if (_apprType == EnumApprType.Star)
			{
				OnLoadFinish();
				_timeStartTimerStar = Time.time;
				CreateStarEffect();
			}
			else if (_objType == ObjType.Player || (_objType == ObjType.NPC && ((ComNpc)_comChar).isPlayerAppr) || _objType == ObjType.Riding || _apprType == EnumApprType.Wing)
			{
				// Animated appearances: an Animator is added if the prefab lacks one, and the
				// controller state is kept across disable. The slot finishes only once a
				// controller is assigned, so until then the owner sees it as unfinished or
				// changing.
				_animator = go.GetComponent<Animator>();
				if (_animator == null)
				{
					_animator = go.AddComponentWithLog<Animator>();
				}
				_animator.keepAnimatorControllerStateOnDisable = true;
				//判断是否是坐骑外观
				if (_apprType == EnumApprType.Riding || _apprType == EnumApprType.RidingHead || _apprType == EnumApprType.RidingBody)
				{
					// Riding models take their controller name from the shown riding model meta of
					// a player or riding entity; without a meta an error is logged and
					// OnLoadFinish is not called.
					RidingModelMeta RidingModelMeta = null;
					if (_objType == ObjType.Player)
					{
						RidingModelMeta = _agent.GetComponent<ComPlayer>().GetShowRidingModelMeta();
					}
					else if (_objType == ObjType.Riding)
					{
						RidingModelMeta = _agent.GetComponent<ComRiding>().GetShowRidingModelMeta();
					}
					if (RidingModelMeta == null)
					{
						Logger.LogError("RidingModelMeta == null");
						return;
					}
					// A null controller, or an animator cleared by OnDestroy meanwhile, returns
					// without finishing the slot.
					AnimatorControllerManager.LoadRidingAnimatorController(RidingModelMeta.ControllerName, (ac) =>
					{
						if (ac == null)
							return;
						if (_animator == null)
							return;
						_animator.runtimeAnimatorController = ac;
						OnLoadFinish();
					});
				}
				else if (_apprType == EnumApprType.Wing)
				{
					// Wing controllers come from the player's shown wing meta; after the
					// controller is set the slot finishes and the wing luster effects are created.
					WingModelMeta wingModelMeta = _agent.GetComponent<ComPlayer>(true).GetShowWingModelMeta();
					AnimatorControllerManager.LoadWingAnimatorController(wingModelMeta.ControllerName, (ac) =>
					{
						if (ac == null)
							return;
						if (_animator == null)
							return;
						_animator.runtimeAnimatorController = ac;
						OnLoadFinish();
						CreateWingLusterEffect();

					});
				}
				else
				{
					// A pooled model may already carry a controller, in which case the job
					// controller is not loaded again.
					if (_animator.runtimeAnimatorController == null)
					{
						AnimatorControllerManager.LoadAnimatorController(_comChar.GetJob(), (ac) =>
						{
							if (ac == null)
								return;
							if (_animator == null)
								return;
							_animator.runtimeAnimatorController = ac;
							OnLoadFinish();
						});
					}
					else
					{
						OnLoadFinish();
					}
				}
			}
			else if (_objType == ObjType.Monster || _objType == ObjType.Pet || (_objType == ObjType.NPC && !((ComNpc)_comChar).isPlayerAppr && _apprType != EnumApprType.NPCObstacle))
			{
				// Monsters, pets and NPCs without player looks, excluding NPC obstacles, share one
				// NPC controller, remapped per model by its AnimSet.
				_animator = go.GetComponent<Animator>();
				if (_animator == null)
				{
					_animator = go.AddComponentWithLog<Animator>();
				}
				_animator.keepAnimatorControllerStateOnDisable = true;
				// The model meta is found from the main appearance id in the owner's properties;
				// its Prefab is used in the error message below.
				int mainAppr = _comChar.comProp.propertyData.GetAppr();
				ModelMeta modelMeta = Singleton<DaoManager>.Instance.Query(DBName.ModelDB, mainAppr) as ModelMeta;
				string petModelName = modelMeta.Prefab.Substring(modelMeta.Prefab.LastIndexOf('/') + 1).Replace(".prefab", "");

				AnimatorControllerManager.LoadNpcAnimatorController((ac) =>
				{
					if (ac == null)
						return;
					if (_animator == null)
						return;
					var animSet = _animator.GetComponent<AnimSet>();
					if (animSet == null)
                    {
						Logger.LogError(modelMeta.Prefab + "未挂载AnimSet脚本");
						return;
                    }
					// The map returned by StartSet becomes the source for GetOverrideAnimName. If
					// the model lacks AnimSet, an error is logged and the slot does not finish.
					_dictAnimName = animSet.StartSet(ac);
					OnLoadFinish();
				});
			}
			else
			{
				// Every other slot and object type has nothing else to wait for and finishes at
				// once.
				OnLoadFinish();
			}
		}, _loadingPath, false);
	}

	/// <summary>
	/// Marks the slot ready, resets the one-shot effect flag and notifies the owner; every
	/// successful branch of Load ends here.
	/// </summary>
	private void OnLoadFinish()
	{
		_isLoadFinish = true;
		_isChanging = false;
		isPlayed = false;
		_comChar.OnLoadOneApprAll(_apprType);
		// Riding effects are created only after the riding controller has been assigned.
		if (_apprType == EnumApprType.Riding)
		{
			CreateRidingEffect();
		}
	}

	/// <summary>
	/// Results are cached by name, including null results, so a missing bone is searched for only
	/// once per model.
	/// </summary>
	public Transform FindBone(string boneName)
	{
		if (_dictBone.TryGetValue(boneName, out var cached))
		{
			return cached;
		}

		Transform bone;
		// "root" maps to the model's own transform instead of a deep search.
		if (boneName == "root")
		{
			bone = _transform;
		}
		else
		{
			bone = Singleton<ToolManager>.Instance.FindDeepChild(_transform, boneName);
		}
		_dictBone.Add(boneName, bone);
		return bone;
	}

	/// <summary>
	/// Needs _comChar to be a ComPlayer and a positive fashion effect id; with no WeaponExHand
	/// appearance the effect model keeps its current parent.
	/// </summary>
	public void BindEffect2OtherAppr()
	{
		if (_fashionEffectId <= 0)
			return;
		var wexh = (_comChar as ComPlayer).GetApprInfo(EnumApprType.WeaponExHand);
		if (wexh == null)
			return;
		var effectMeta = Singleton<DaoManager>.Instance.Query(DBName.EffectDB, _fashionEffectId) as EffectMeta;
		// The effect's Bone field is split on '|' and its second part names the bone on the
		// WeaponExHand model. Example: "a|b" looks up "b". A value without '|' has no second part.
		var wexhBoneLeft = effectMeta.Bone.Split('|')[1];
		var wexhBone = wexh.FindBone(wexhBoneLeft);
		if (wexhBone == null)
		{
			Logger.LogError($"[特效] {effectMeta.Path} 在 {_agent.GetGameObjectName()} 身上未找到跟随骨骼 {effectMeta.Bone}");
			return;
		}
		_transform.SetParent(wexhBone, false);
	}

	public void CreateDragonClawEffect(object obj = null)
	{
		//限制逻辑
		if (Singleton<SettingModel>.Instance.IsSameModelBan(_agent))
		{
			// The ban check runs before the old effects are destroyed, so a banned agent keeps
			// whatever claw effects it already had.
			if (Singleton<SettingModel>.Instance.GetNumberApp(SystemType.Effect) <= 1)
			{
				return;
			}
		}
		for (int i = 0, length = _listDragonClawEffect.Count; i < length; i++)
		{
			if (_listDragonClawEffect[i] != null)
			{
				_listDragonClawEffect[i].OnDestroy();
				_listDragonClawEffect[i] = null;
			}
		}
		// This reads the hero's transformation property, not this agent's; a non-zero value leaves
		// the old effects cleared and creates none.
		if (Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_Transformation) != 0)
		{
			return;
		}
		int dragonClawId;
		int strengthenLevel;
		// Id and strengthen level are combined by DragonClawDao.ConvertId into a single key for
		// the claw table.
		dragonClawId = (int)_comChar.comProp.propertyData.GetIntValue(PropCode.Attr_DragonClawID);
		strengthenLevel = (int)_comChar.comProp.propertyData.GetIntValue(PropCode.Attr_DragonClawStrengthenLevel);
		if (dragonClawId > 0)
		{
			long Id = DragonClawDao.ConvertId(dragonClawId, strengthenLevel);
			var dragonClawMeta = Singleton<DaoManager>.Instance.Query(DBName.DragonClawDB, Id) as DragonClawMeta;
			if (!string.IsNullOrEmpty(dragonClawMeta.SpecialEffect))
			{
				// SpecialEffect is a comma-separated list of effect ids; each is parsed with
				// int.Parse and played on this appearance.
				string[] effectArray = dragonClawMeta.SpecialEffect.Split(",");
				foreach (var effect in effectArray)
				{
					int effectId = int.Parse(effect);
					var effectMeta = Singleton<DaoManager>.Instance.Query(DBName.EffectDB, effectId) as EffectMeta;
					var effectOnAppr = Singleton<EffectManager>.Instance.PlayEffectOnAppr(effectMeta, _agent, this, effectMeta.Color);
					_listDragonClawEffect.Add(effectOnAppr);
				}
			}
		}
	}

	/// <summary>
	/// Unlike the claw, riding and wing versions, star effects have no ban check.
	/// </summary>
	public void CreateStarEffect(object obj = null)
	{
		for (int i = 0, length = _listStarEffect.Count; i < length; i++)
		{
			if (_listStarEffect[i] != null)
			{
				_listStarEffect[i].OnDestroy();
				_listStarEffect[i] = null;
			}
		}
		if (Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_Transformation) != 0)
		{
			return;
		}

		// A call-out id of zero or less leaves the slot without star effects after the old ones
		// are cleared.
		int callOutId = (int)_comChar.comProp.propertyData.GetIntValue(PropCode.Attr_ConstellationCallOutID);
		if (callOutId > 0)
		{
			//1、获取当前的外观数据
			//2、根据ID获得外观数据信息List
			//3、获取特效数据
			var starMetas = (Singleton<DaoManager>.Instance.GetDao(DBName.ConstellationStarDB) as ConstellationStarDao).GetMetasByConstellationId(callOutId);
			// Only the first star meta of the constellation supplies effect ids.
			ConstellationStarMeta constellationStarMeta = starMetas[0];
			for (int i = 0, length = constellationStarMeta.Effect.Count; i < length; i++)
			{
				var effectId = constellationStarMeta.Effect[i];
				var effectMeta = Singleton<DaoManager>.Instance.Query(DBName.EffectDB, effectId) as EffectMeta;
				var effectOnAppr = Singleton<EffectManager>.Instance.PlayEffectOnAppr(effectMeta, _agent, this, effectMeta.Color);
				_listStarEffect.Add(effectOnAppr);
			}
		}
	}

	/// <summary>
	/// Effects come from the shown riding meta's FollowEffects, for player and riding entities
	/// only; any other object type returns after clearing.
	/// </summary>
	public void CreateRidingEffect(object obj = null)
	{
		//限制逻辑
		if (Singleton<SettingModel>.Instance.IsSameModelBan(_agent))
		{
			if (Singleton<SettingModel>.Instance.GetNumberApp(SystemType.Effect) <= 1)
			{
				return;
			}
		}
		for (int i = 0, length = _listRidingEffect.Count; i < length; i++)
		{
			if (_listRidingEffect[i] != null)
			{
				_listRidingEffect[i].OnDestroy();
				_listRidingEffect[i] = null;
			}
		}
		if (Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_Transformation) != 0)
		{
			return;
		}

		List<int> followEffects = new List<int>();

		if (_agent.objType == ObjType.Player)
		{
			followEffects = _agent.GetComponent<ComPlayer>().GetShowRidingMeta().FollowEffects;
		}
		else if (_agent.objType == ObjType.Riding)
		{
			followEffects = _agent.GetComponent<ComRiding>().GetShowRidingMeta().FollowEffects;
		}
		else
		{
			return;
		}

		// 播放特效
		if (followEffects.Count > 0)
		{
			for (int i = 0; i < followEffects.Count; i++)
			{
				int RidingEffectId = followEffects[i];
				var effectMeta = Singleton<DaoManager>.Instance.Query(DBName.EffectDB, RidingEffectId) as EffectMeta;
				var effectOnAppr = Singleton<EffectManager>.Instance.PlayEffectOnAppr(effectMeta, _agent, this, effectMeta.Color);
				_listRidingEffect.Add(effectOnAppr);
			}
		}
	}

	/// <summary>
	/// Runs after the wing controller loads. Effects need a wing id and a luster level both above
	/// zero; WingModel maps the pair to a list of effect ids.
	/// </summary>
	public void CreateWingLusterEffect(object obj = null)
	{
		//限制逻辑
		if (Singleton<SettingModel>.Instance.IsSameModelBan(_agent))
		{
			if (Singleton<SettingModel>.Instance.GetNumberApp(SystemType.Effect) <= 1)
			{
				return;
			}
		}
		for (int i = 0, length = _listWingLusterEffect.Count; i < length; i++)
		{
			if (_listWingLusterEffect[i] != null)
			{
				_listWingLusterEffect[i].OnDestroy();
				_listWingLusterEffect[i] = null;
			}
		}
		int wingId;
		int wingLusterStrengthenLevel;
		wingId = (int)_comChar.comProp.propertyData.GetIntValue(PropCode.Attr_WingID);
		if (wingId == 0)
			return;
		wingLusterStrengthenLevel = (int)_comChar.comProp.propertyData.GetIntValue(PropCode.Attr_WingLusterID);
		if (wingId > 0 && wingLusterStrengthenLevel > 0)
		{
			var wingLusterEffectId = Singleton<WingModel>.Instance.GetWingLusterEffect(wingLusterStrengthenLevel, wingId);
			if (wingLusterEffectId.Count > 0)
			{
				for (int i = 0; i < wingLusterEffectId.Count; i++)
				{
					int effectId = wingLusterEffectId[i];
					var effectMeta = Singleton<DaoManager>.Instance.Query(DBName.EffectDB, effectId) as EffectMeta;
					var effectOnAppr = Singleton<EffectManager>.Instance.PlayEffectOnAppr(effectMeta, _agent, this, effectMeta.Color);
					_listWingLusterEffect.Add(effectOnAppr);
				}
			}
		}
	}

	/// <summary>
	/// 开启翅膀shader闪光
	/// </summary>
	/// <param name="go"></param>
	void ShowWingFx(GameObject go)
	{
		// Applies only to the Wing slot. The shader test uses the MeshRenderer if there is one,
		// else the SkinnedMeshRenderer, and looks at the first material when sharedMaterial is
		// null.
		if (_apprType != EnumApprType.Wing)
			return;
		bool isValidShader = false;
		Renderer renderer = null;
		if (_mr)
		{
			if (_mr.sharedMaterial != null)
			{
				isValidShader = _mr.sharedMaterial.shader.name.Contains("gardeDor/character_fx");
			}
			else
			{
				if (_mr.sharedMaterials != null && _mr.sharedMaterials.Length != 0)
					isValidShader = _mr.sharedMaterials[0].shader.name.Contains("gardeDor/character_fx");
				else
					return;
			}
			renderer = _mr;
		}
		else if (_smr)
		{
			if (_smr.sharedMaterial != null)
			{
				isValidShader = _smr.sharedMaterial.shader.name.Contains("gardeDor/character_fx");
			}
			else
			{
				if (_smr.sharedMaterials != null && _smr.sharedMaterials.Length != 0)
					isValidShader = _smr.sharedMaterials[0].shader.name.Contains("gardeDor/character_fx");
				else
					return;
			}
			renderer = _smr;
		}
		if (isValidShader && renderer)
		{
			if (renderer.sharedMaterial == null)
			{
				if (renderer.sharedMaterials == null || renderer.sharedMaterials.Length == 0)
					return;
			}
			// The resonance choice selects a row whose EffectId becomes lv, the index of the
			// sample material; zero or less means no resonance and every effect keyword is
			// switched off in the else branch.
			int lv = (int)_comChar.comProp.propertyData.GetIntValue(PropCode.Attr_WingEquipChooseResonance);
			int maxWingFxLv = 5;
			if (lv > 0)
			{
				WingEquipResonanceMeta meta = Singleton<DaoManager>.Instance.Query(DBName.WingEquipResonanceDB, lv, false) as WingEquipResonanceMeta;
				lv = meta.EffectId;
				lv = Mathf.Max(lv, 0);
				int appr = (int)_comChar.comProp.propertyData.GetIntValue(PropCode.Attr_WingID);
				WingMeta wingMeta = Singleton<DaoManager>.Instance.Query(DBName.WingDB, appr, false) as WingMeta;
				// The sample prefab is chosen by the wing's WingTypeIdx. Its materials are applied
				// to every SkinnedMeshRenderer under go with a matching shader, not only to the
				// renderer tested above.
				MonoSingleton<ResourcesManager>.Instance.LoadAsync<GameObject>("Prefab/Effect/EquipStrength/WingStrengthFxSample_set" + wingMeta.WingTypeIdx + ".prefab", (prefab) =>
				{
					if (prefab == null)
						return;

					Material sampleMat = null;
					// EffectId picks sample material [lv - 1]; zero falls back to [0]. Example:
					// EffectId 3 uses material [2].
					if (lv > 0)
					{
						sampleMat = prefab.GetComponent<MeshRenderer>().sharedMaterials[lv - 1];
					}
					else
					{
						sampleMat = prefab.GetComponent<MeshRenderer>().sharedMaterials[0];
					}
					var matIndex = Mathf.Min(prefab.GetComponent<MeshRenderer>().sharedMaterials.Length, maxWingFxLv);
					foreach (var skinnedRenderer in go.GetComponentsInChildren<SkinnedMeshRenderer>())
					{
						for (int j = 0; j < skinnedRenderer.materials.Length; j++)
						{
							Material material = skinnedRenderer.materials[j];
							if (material.shader.name.Contains("gardeDor/character_fx"))
							{
								// An effect index of 0 or 1 switches the FX pass off and copies
								// none of the FX values; from 2 upward the sample's FX values are
								// copied.
								material.SetFloat("_UseFx", lv <= 1 ? 0f : 1f);
								if (lv <= 1)
								{
									material.DisableKeyword("_FX_ON");
								}
								else
								{
									material.EnableKeyword("_FX_ON");
									material.SetFloat("_Fx_Add_AphalOFON", sampleMat.GetFloat("_Fx_Add_AphalOFON"));
									material.SetColor("_FxTexColor", sampleMat.GetColor("_FxTexColor"));
									material.SetFloat("_FxTexColorIntensity", sampleMat.GetFloat("_FxTexColorIntensity"));
									material.SetFloat("_FxMainTex2UV1", sampleMat.GetFloat("_FxMainTex2UV1"));
									material.SetFloat("_FxMainTex2UV", sampleMat.GetFloat("_FxMainTex2UV"));

									var speed = sampleMat.GetVector("_MainTexSpeed");
									material.SetVector("_MainTexSpeed", speed);
									material.SetFloat("_FxMaskwitch", sampleMat.GetFloat("_FxMaskwitch"));
									material.SetFloat("_FxMainTex2UV2", sampleMat.GetFloat("_FxMainTex2UV2"));
									material.SetVector("_MaskTexSpeed", sampleMat.GetVector("_MaskTexSpeed"));
									material.SetFloat("_MaskIntensity", sampleMat.GetFloat("_MaskIntensity"));
									material.SetFloat("_FxDissolveOFON", sampleMat.GetFloat("_FxDissolveOFON"));
									material.SetVector("DissolveSpeedUV", sampleMat.GetVector("DissolveSpeedUV"));
									material.SetFloat("_FxDissolveVertex_OFON", sampleMat.GetFloat("_FxDissolveVertex_OFON"));
									material.SetFloat("_Dissolve_Intensity", sampleMat.GetFloat("_Dissolve_Intensity"));
									material.SetFloat("_Dissolve_soft", sampleMat.GetFloat("_Dissolve_soft"));
									material.SetFloat("_FxTexture2OFON", sampleMat.GetFloat("_FxTexture2OFON"));
									material.SetVector("_MainTexSpeed1", sampleMat.GetVector("_MainTexSpeed1"));
									material.SetFloat("_FxTexture2Inten", sampleMat.GetFloat("_FxTexture2Inten"));
									material.SetFloat("_MainTexUV3", sampleMat.GetFloat("_MainTexUV3"));
									material.SetVector("_MaskTexSpeed1", sampleMat.GetVector("_MaskTexSpeed1"));
									material.SetFloat("_MaskIntensity1", sampleMat.GetFloat("_MaskIntensity1"));
									material.SetVector("_FxTexture2_ST", sampleMat.GetVector("_FxTexture2_ST"));
									material.SetVector("_FxTexture_ST", sampleMat.GetVector("_FxTexture_ST"));
									material.SetVector("_FxMaskTexture_ST", sampleMat.GetVector("_FxMaskTexture_ST"));
									material.SetTexture("_FxTexture", sampleMat.GetTexture("_FxTexture"));
								}
								//虹彩控制
								material.SetFloat("_IridPow", lv < 1 ? 0 : 1);
								// Iridescence is on from index 1, but materials whose name
								// contains "body" in any case always keep the metallic gloss map
								// instead.
								if (lv >= 1 && !material.name.Contains("body", System.StringComparison.OrdinalIgnoreCase))
								{
									material.EnableKeyword("_USEIRID_ON");
									material.DisableKeyword("_USEMETALLICGLOSSMAP_ON");
									material.SetFloat("_UseMetallicGlossMap", 0f);
								}
								else
								{
									material.DisableKeyword("_USEIRID_ON");
									material.EnableKeyword("_USEMETALLICGLOSSMAP_ON");
									material.SetFloat("_UseMetallicGlossMap", 1f);
								}
								material.SetFloat("_irad_n1", sampleMat.GetFloat("_irad_n1"));
								material.SetFloat("_irad_n2", sampleMat.GetFloat("_irad_n2"));
								material.SetFloat("irad_kp", sampleMat.GetFloat("irad_kp"));
								material.SetFloat("irad_thick", sampleMat.GetFloat("irad_thick"));
								material.SetFloat("irad_thick_High", sampleMat.GetFloat("irad_thick_High"));
								material.SetFloat("_irad_met", sampleMat.GetFloat("_irad_met"));
								material.SetFloat("_irad_smooth", sampleMat.GetFloat("_irad_smooth"));
								material.SetFloat("_irad_expo", sampleMat.GetFloat("_irad_expo"));
								material.SetFloat("_irad_bumpScale", sampleMat.GetFloat("_irad_bumpScale"));
							}
						}
					}
				});
			}
			else
			{
				// Without a resonance choice the FX pass and iridescence are turned off and the
				// metallic gloss map turned back on.
				foreach (var skinnedRenderer in go.GetComponentsInChildren<SkinnedMeshRenderer>())
				{
					for (int j = 0; j < skinnedRenderer.materials.Length; j++)
					{
						Material material = skinnedRenderer.materials[j];
						if (material.shader.name.Contains("gardeDor/character_fx"))
						{
							material.SetFloat("_UseFx", 0f);
							material.DisableKeyword("_FX_ON");
							material.DisableKeyword("_USEIRID_ON");
							material.EnableKeyword("_USEMETALLICGLOSSMAP_ON");
							material.SetFloat("_UseMetallicGlossMap", 1f);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Applies strengthen-level material effects to the model, reading the level and the tuning
	/// string stored by the latest Load.
	/// </summary>
	private void ShowStrLvFx(GameObject go)
	{
		// Normal fashion types get no strengthen effects, and only the slot types listed below
		// take part.
		if (_fashionType != EnumFashionType.Normal)
		{
			// 只有这几种需要加强化特效
			if (_apprType == EnumApprType.Back || _apprType == EnumApprType.Boots
			|| _apprType == EnumApprType.ChangeToDragon || _apprType == EnumApprType.Chest
			|| _apprType == EnumApprType.ChestEffect || _apprType == EnumApprType.DragonClaw
			|| _apprType == EnumApprType.Hand || _apprType == EnumApprType.Helm
			|| _apprType == EnumApprType.LeftWeapon || _apprType == EnumApprType.Pants
			|| _apprType == EnumApprType.Shoulder || _apprType == EnumApprType.Weapon
			|| _apprType == EnumApprType.WeaponExBack || _apprType == EnumApprType.WeaponExHand)
			{
				// Weapon renderers may sit on a child node, so the MeshRenderer is searched again
				// on go.
				if (_apprType == EnumApprType.Weapon || _apprType == EnumApprType.LeftWeapon)
				{
					//大剑需要检测gameObject的子节点
					if (go != null)
					{
						_mr = go.GetComponentInChildren<MeshRenderer>(true);
					}
				}
				// As in ShowWingFx, the MeshRenderer wins over the SkinnedMeshRenderer, and only a
				// matching shader on the first material goes on.
				bool isValidShader = false;
				Renderer renderer = null;
				//根据mesh还是skinrender两者的取其一
				if (_mr)
				{
					if (_mr.sharedMaterial != null)
					{
						isValidShader = _mr.sharedMaterial.shader.name.Contains("gardeDor/character_fx");
					}
					else
					{
						if (_mr.sharedMaterials != null && _mr.sharedMaterials.Length != 0)
							isValidShader = _mr.sharedMaterials[0].shader.name.Contains("gardeDor/character_fx");
						else
							return;
					}
					renderer = _mr;
				}
				else if (_smr)
				{
					if (_smr.sharedMaterial != null)
					{
						isValidShader = _smr.sharedMaterial.shader.name.Contains("gardeDor/character_fx");
					}
					else
					{
						if (_smr.sharedMaterials != null && _smr.sharedMaterials.Length != 0)
							isValidShader = _smr.sharedMaterials[0].shader.name.Contains("gardeDor/character_fx");
						else
							return;
					}
					renderer = _smr;
				}

				//校验shader是不是ktTA/character_fx,如果不是直接跳过
				if (isValidShader && renderer)
				{
					if (renderer.sharedMaterial == null)
					{
						if (renderer.sharedMaterials == null || renderer.sharedMaterials.Length == 0)
							return;
					}
					//拿到当前强化等级
					int curStrLv = 0;
					// Level source: the hero trying on gold or challenger gear uses the level from
					// the matching model for that grade, with the left weapon using the Weapon
					// grid; everyone else reads the property chosen by ApprTypeToGold,
					// ApprTypeToChallenger or ApprTypeToNew.
					if (_apprType == EnumApprType.Face)
					{
						curStrLv = 0;
					}
					else if (_fashionType == EnumFashionType.GoldEquip && _agent != null && _agent.isHero && _agent.isTry && _type == 1 && _grade > 0)
					{
						//金装试穿使用gm的强化等级
						curStrLv = Singleton<GoldEquipModel>.Instance.GetGridStrengthLv((int)(_apprType == EnumApprType.LeftWeapon ? EnumApprType.Weapon : _apprType), _grade); //武器强化等级来自Weapon
					}
					else if (_fashionType == EnumFashionType.ChallengerEquip && _agent != null && _agent.isHero && _agent.isTry && _type == 2 && _grade > 0)
					{
						// On a challenger map the challenger try-on level is forced to 0.
						if (Singleton<MapModel>.Instance.IsChallengerMap())
						{
							curStrLv = 0;
						}
						else
						{
							curStrLv = Singleton<ChallengerEquipModel>.Instance.GetGridStrengthLv((int)(_apprType == EnumApprType.LeftWeapon ? EnumApprType.Weapon : _apprType), _grade);
						}
					}
					else
					{
						// Without property data the level stays 0, which keeps only rows of level
						// 0 or below.
						if (_comChar != null && _comChar.comProp != null && _comChar.comProp.propertyData != null)
						{
							int propType = 0;
							if (_fashionType == EnumFashionType.GoldEquip)
							{
								propType = ApprTypeToGold(_apprType);
							}
							else if (_fashionType == EnumFashionType.ChallengerEquip)
							{
								if (!Singleton<MapModel>.Instance.IsChallengerMap())
								{
									propType = ApprTypeToChallenger(_apprType);
								}
							}
							else
							{
								propType = ApprTypeToNew(_apprType);
							}

							curStrLv = (int)_comChar.comProp.propertyData.GetIntValue((PropCode)propType);
						}

					}
					//从强化特效配置表找到对应的等级特效
					int fxLevel = 0;
					EquipStrengthenFxMeta curMeta = null;
					int matIndex = 0;
					var metaList = Singleton<DaoManager>.Instance.QueryAll(DBName.EquipStrengthenFxDB);
					// This keeps the row with the highest level not above the current level.
					// matIndex counts the rows accepted on the way, so it equals that row's
					// 1-based material slot only when the rows are sorted by ascending level.
					// Example: rows with levels 0, 5, 10 and a current level of 7 accept 0 and 5,
					// giving fxLevel 5 and matIndex 2, which means prefab material [1].
					for (int i = 0; i < metaList.Count; ++i)
					{
						EquipStrengthenFxMeta strengthenFxMeta = metaList[i] as EquipStrengthenFxMeta;
						if (strengthenFxMeta.level <= curStrLv && strengthenFxMeta.level >= fxLevel)
						{
							fxLevel = strengthenFxMeta.level;
							curMeta = strengthenFxMeta;
							matIndex++;
						}
					}

					// Only when some row qualifies is the sample prefab loaded; otherwise the else
					// branch switches the effect off.
					if (curMeta != null)
					{
						MonoSingleton<ResourcesManager>.Instance.LoadAsync<GameObject>("Prefab/Effect/EquipStrength/EquipStrengthFxSample.prefab", (prefab) =>
						{
							if (prefab == null)
								return;
							// The callback runs later, so the renderer may have been destroyed;
							// Unity's overloaded null check catches that case.
							if (renderer == null || renderer.Equals(null))
								return;

							//先拆分配置文件
							string[] scaleParts = _equipStrLvFxScale.Split("-");
							//贴图速度
							string[] texSpeedArray = null;
							// Missing groups stay null and each property then falls back to the
							// sample material's value.
							if (scaleParts != null && scaleParts.Length > 0)
							{
								texSpeedArray = scaleParts[0].Split(",");
							}
							//虹彩强度
							string[] rainbowIntensity = null;
							if (scaleParts != null && scaleParts.Length > 1)
							{
								rainbowIntensity = scaleParts[1].Split(",");
							}
							//主颜色
							string[] mainColor = null;
							if (scaleParts != null && scaleParts.Length > 2)
							{
								mainColor = scaleParts[2].Split(",");
							}
							//亮度
							string[] brightness = null;
							if (scaleParts != null && scaleParts.Length > 3)
							{
								brightness = scaleParts[3].Split(",");
							}
							//金属度
							string[] glossness = null;
							if (scaleParts != null && scaleParts.Length > 4)
							{
								glossness = scaleParts[4].Split(",");
							}
							//优先级
							string[] priority = null;
							if (scaleParts != null && scaleParts.Length > 5)
							{
								priority = scaleParts[5].Split(",");
							}

							//强度强化
							string[] FxTexColorIntensity = null;
							if (scaleParts != null && scaleParts.Length > 6)
							{
								FxTexColorIntensity = scaleParts[6].Split(",");
							}
							//配置表优先级，有值时重置材质index
							if (priority != null && priority.Length > matIndex - 1)
							{
								// A non-empty priority entry replaces matIndex with a configured
								// 1-based slot, and every later lookup uses the new index.
								// Example: matIndex 2 with priority "1,3" reads entry [1] = "3",
								// so sample material [2] is used.
								if (!string.IsNullOrEmpty(priority[matIndex - 1]))
								{
									matIndex = int.Parse(priority[matIndex - 1]);
								}
							}
							//材质加载完成，开始处理层级
							for (int k = 0; k < renderer.materials.Length; k++)
							{
								Material material = renderer.materials[k];
								// Every renderer material gets the same sample material, chosen by
								// matIndex.
								Material sampleMat = prefab.GetComponent<MeshRenderer>().sharedMaterials[matIndex - 1];
								material.SetFloat("_UseFx", 1f);
								material.EnableKeyword("_FX_ON");
								material.SetFloat("_Fx_Add_AphalOFON", sampleMat.GetFloat("_Fx_Add_AphalOFON"));
								//主颜色
								if (mainColor != null && mainColor.Length > matIndex - 1 && !string.IsNullOrEmpty(mainColor[matIndex - 1]))
								{
									// Colors are written as "r~g~b~a" in 0 to 255. Example:
									// "255~128~0~255" gives (1, 0.502, 0, 1).
									var values = mainColor[matIndex - 1].Split('~');
									material.SetColor("_FxTexColor", new Color(float.Parse(values[0]) / 255f, float.Parse(values[1])
										/ 255f, float.Parse(values[2]) / 255f, float.Parse(values[3]) / 255f));
								}
								else
								{
									material.SetColor("_FxTexColor", sampleMat.GetColor("_FxTexColor"));
								}
								//金属度
								if (glossness != null && glossness.Length > matIndex - 1 && !string.IsNullOrEmpty(glossness[matIndex - 1]))
								{
									// Floats are parsed with GlobalVar.cultureInfoCN, so the
									// decimal separator follows that culture rather than the
									// device's.
									material.SetFloat("_Metallic", float.Parse(glossness[matIndex - 1], GlobalVar.cultureInfoCN));
								}
								//亮度
								if (brightness != null && brightness.Length > matIndex - 1 && !string.IsNullOrEmpty(brightness[matIndex - 1]))
								{
									// Brightness is "r~g~b"; the three-argument Color constructor
									// leaves alpha at 1.
									var values = brightness[matIndex - 1].Split('~');
									material.SetColor("_BaseColor", new Color(float.Parse(values[0]) / 255f, float.Parse(values[1])
										/ 255f, float.Parse(values[2]) / 255f));
								}
								else
								{
									material.SetColor("_BaseColor", sampleMat.GetColor("_BaseColor"));
								}

								//强度强化
								if (FxTexColorIntensity != null && FxTexColorIntensity.Length > matIndex - 1 && !string.IsNullOrEmpty(FxTexColorIntensity[matIndex - 1]))
								{
									var values = FxTexColorIntensity[matIndex - 1].Split(',');
									// The whole entry is parsed as one float.
									float colorIntensity = float.Parse(FxTexColorIntensity[matIndex - 1], GlobalVar.cultureInfoCN);
									material.SetFloat("_FxTexColorIntensity", colorIntensity);
								}
								else
								{
									material.SetFloat("_FxTexColorIntensity", sampleMat.GetFloat("_FxTexColorIntensity"));
								}

								material.SetFloat("_FxMainTex2UV1", sampleMat.GetFloat("_FxMainTex2UV1"));
								material.SetFloat("_FxMainTex2UV", sampleMat.GetFloat("_FxMainTex2UV"));


								//贴图速度
								Vector4 speed = sampleMat.GetVector("_MainTexSpeed");
								// Only the X component of the main texture speed is replaced; Y, Z
								// and W keep the sample's values.
								if (texSpeedArray != null && texSpeedArray.Length > matIndex - 1 && !string.IsNullOrEmpty(texSpeedArray[matIndex - 1]))
								{
									float texSpeed = float.Parse(texSpeedArray[matIndex - 1], GlobalVar.cultureInfoCN);
									material.SetVector("_MainTexSpeed", new Vector4(texSpeed, speed.y, speed.z, speed.w));
								}
								else
								{
									material.SetVector("_MainTexSpeed", speed);
								}

								material.SetFloat("_FxMaskwitch", sampleMat.GetFloat("_FxMaskwitch"));
								material.SetFloat("_FxMainTex2UV2", sampleMat.GetFloat("_FxMainTex2UV2"));
								material.SetVector("_MaskTexSpeed", sampleMat.GetVector("_MaskTexSpeed"));
								material.SetFloat("_MaskIntensity", sampleMat.GetFloat("_MaskIntensity"));
								material.SetFloat("_FxDissolveOFON", sampleMat.GetFloat("_FxDissolveOFON"));
								material.SetVector("DissolveSpeedUV", sampleMat.GetVector("DissolveSpeedUV"));
								material.SetFloat("_FxDissolveVertex_OFON", sampleMat.GetFloat("_FxDissolveVertex_OFON"));
								material.SetFloat("_Dissolve_Intensity", sampleMat.GetFloat("_Dissolve_Intensity"));
								material.SetFloat("_Dissolve_soft", sampleMat.GetFloat("_Dissolve_soft"));
								material.SetFloat("_FxTexture2OFON", sampleMat.GetFloat("_FxTexture2OFON"));
								material.SetVector("_MainTexSpeed1", sampleMat.GetVector("_MainTexSpeed1"));

								material.SetFloat("_FxTexture2Inten", sampleMat.GetFloat("_FxTexture2Inten"));
								var curMetFxTexture2Inten = sampleMat.GetFloat("_FxTexture2Inten");

								// The sample's value is written first and then replaced when a
								// configured value exists.
								if (rainbowIntensity != null && rainbowIntensity.Length > matIndex - 1 && !string.IsNullOrEmpty(rainbowIntensity[matIndex - 1]))
								{
									float rainbowInten = float.Parse(rainbowIntensity[matIndex - 1], GlobalVar.cultureInfoCN);
									material.SetFloat("_FxTexture2Inten", rainbowInten);
								}
								else
								{
									material.SetFloat("_FxTexture2Inten", curMetFxTexture2Inten);
								}
								material.SetFloat("_MainTexUV3", sampleMat.GetFloat("_MainTexUV3"));
								material.SetVector("_MaskTexSpeed1", sampleMat.GetVector("_MaskTexSpeed1"));
								material.SetFloat("_MaskIntensity1", sampleMat.GetFloat("_MaskIntensity1"));

								material.SetVector("_FxTexture2_ST", sampleMat.GetVector("_FxTexture2_ST"));
								material.SetVector("_FxTexture_ST", sampleMat.GetVector("_FxTexture_ST"));
								material.SetVector("_FxMaskTexture_ST", sampleMat.GetVector("_FxMaskTexture_ST"));

								material.SetTexture("_FxTexture", sampleMat.GetTexture("_FxTexture"));
							}
						});
					}
					else
					{
						// When no level row qualifies, the effect pass is switched off on every
						// material instance of the renderer.
						if (renderer) //欲找打空的设置 防止删除对象异步执行报空
						{
							if (renderer.materials.Length > 0)
							{
								for (int k = 0; k < renderer.materials.Length; k++)
								{
									Material material = renderer.materials[k];
									material.SetFloat("_UseFx", 0f);
									material.DisableKeyword("_FX_ON");
								}
							}
						}
					}
				}
			}
		}
	}

	//外部调用可以调用这个函数显示隐藏武器
	public void SetModelShowOrHide(bool isShowModel)
	{
		// Only the renderer component is toggled, so the object stays active and its animator and
		// attached effects keep running.
		if (_apprType == EnumApprType.Weapon || _apprType == EnumApprType.LeftWeapon)
		{
			if (_mr != null)
			{
				_mr.enabled = isShowModel;
			}
		}
		else
		{
			if (_smr != null)
			{
				_smr.enabled = isShowModel;
			}
		}
	}

	#endregion

	/// <summary>
	/// Full teardown, also reached through UnLoad. It unsubscribes the same properties the
	/// constructor subscribed, so _comChar must still be set.
	/// </summary>
	public void OnDestroy()
	{
		Singleton<PropertyObserverManager>.Instance.RemoveListener(_comChar.GetAgent().objId, (int)PropCode.Attr_HelmStrengthenLevel, OnStrLvChange);
		Singleton<PropertyObserverManager>.Instance.RemoveListener(_comChar.GetAgent().objId, (int)PropCode.Attr_ChestStrengthenLevel, OnStrLvChange);
		Singleton<PropertyObserverManager>.Instance.RemoveListener(_comChar.GetAgent().objId, (int)PropCode.Attr_WeaponStrengthenLevel, OnStrLvChange);
		Singleton<PropertyObserverManager>.Instance.RemoveListener(_comChar.GetAgent().objId, (int)PropCode.Attr_HandStrengthenLevel, OnStrLvChange);
		Singleton<PropertyObserverManager>.Instance.RemoveListener(_comChar.GetAgent().objId, (int)PropCode.Attr_PantsStrengthenLevel, OnStrLvChange);
		Singleton<PropertyObserverManager>.Instance.RemoveListener(_comChar.GetAgent().objId, (int)PropCode.Attr_BootsStrengthenLevel, OnStrLvChange);
		Singleton<PropertyObserverManager>.Instance.RemoveListener(_comChar.GetAgent().objId, (int)PropCode.Attr_DragonClawStrengthenLevel, OnStrLvChange);

		Singleton<PropertyObserverManager>.Instance.RemoveListener(_comChar.GetAgent().objId, (int)PropCode.Attr_GoldEquipHelmetStrengthenLevel, OnStrLvChange);
		Singleton<PropertyObserverManager>.Instance.RemoveListener(_comChar.GetAgent().objId, (int)PropCode.Attr_GoldEquipArmorStrengthenLevel, OnStrLvChange);
		Singleton<PropertyObserverManager>.Instance.RemoveListener(_comChar.GetAgent().objId, (int)PropCode.Attr_GoldEquipWeaponStrengthenLevel, OnStrLvChange);
		Singleton<PropertyObserverManager>.Instance.RemoveListener(_comChar.GetAgent().objId, (int)PropCode.Attr_GoldEquipGlovesStrengthenLevel, OnStrLvChange);
		Singleton<PropertyObserverManager>.Instance.RemoveListener(_comChar.GetAgent().objId, (int)PropCode.Attr_GoldEquipLeggingsStrengthenLevel, OnStrLvChange);
		Singleton<PropertyObserverManager>.Instance.RemoveListener(_comChar.GetAgent().objId, (int)PropCode.Attr_GoldEquipBootsStrengthenLevel, OnStrLvChange);

		Singleton<PropertyObserverManager>.Instance.RemoveListener(_comChar.GetAgent().objId, (int)PropCode.Attr_ChallengerEquipHelmetStrengthenLevel, OnStrLvChange);


		Singleton<PropertyObserverManager>.Instance.RemoveListener(_comChar.GetAgent().objId, (int)PropCode.Attr_ConstellationCallOutID, OnCallOutIdChange);//鞭炮
		// The model is returned to the pool under the path it was loaded from, before the paths
		// are cleared below.
		if (_gameObject != null)
		{
			MonoSingleton<GameObjectMgr>.Instance.RecycleGameObject(_gameObject, _loadedPath);
		}
		_gameObject = null;
		_transform = null;
		_animator = null;
		_mr = null;
		_smr = null;
		_loadingPath = string.Empty;
		_loadedPath = string.Empty;
		// Unlike UnLoad, this leaves the slot marked unfinished and does not notify the owner.
		_isLoadFinish = false;
		_dictBone.Clear();
		// All four effect lists are torn down here, whatever the slot type.
		for (int i = 0, length = _listDragonClawEffect.Count; i < length; i++)
		{
			if (_listDragonClawEffect[i] != null)
			{
				_listDragonClawEffect[i].OnDestroy();
				_listDragonClawEffect[i] = null;
			}
		}
		for (int i = 0, length = _listStarEffect.Count; i < length; i++)
		{
			if (_listStarEffect[i] != null)
			{
				_listStarEffect[i].OnDestroy();
				_listStarEffect[i] = null;
			}
		}
		for (int i = 0, length = _listRidingEffect.Count; i < length; i++)
		{
			if (_listRidingEffect[i] != null)
			{
				_listRidingEffect[i].OnDestroy();
				_listRidingEffect[i] = null;
			}
		}

		for (int i = 0, length = _listWingLusterEffect.Count; i < length; i++)
		{
			if (_listWingLusterEffect[i] != null)
			{
				_listWingLusterEffect[i].OnDestroy();
				_listWingLusterEffect[i] = null;
			}
		}
	}
}
