/*
 * Maintains a monster's target panel with two ranked lists: an aggro list of at most three
 * HateData entries and a damage list of HurtData entries, each drawn by a FairyGUI item renderer.
 * SetMonsterMeta binds the panel to one monster after clearing old state, and both refresh methods
 * do nothing while no MonsterMeta is bound. Updates arrive either as single entries merged into
 * the caches or as whole replacement lists. Damage redraws are throttled against server time and
 * also polled by a timer. Along the way a shared HurtLineData is filled and broadcast as
 * UpdataHurtLine to report the current drop line.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using Proto;

public class MainRankListCom : GComponent {

	public const string URL = "ui://Main/MainRankListCom";

	GList _listAggro;
	GList _listDamage;
	GGroup _aggro;
	GGroup _damage;
	
	/// <summary>
	/// The caches are null until the first update or after Clear, and the renderers index into them
	/// directly, so the list item counts are set from their Count.
	/// </summary>
	MonsterMeta _cacheMonsterMeta;
	List<HurtData> _cacheDamage;
	List<HateData> _cacheHate;
	uint _objId;
	long _sumHurt;
	/// <summary>
	/// These are throttle pairs in server seconds. A full damage pass runs once more than 1.5 s has
	/// passed since _lastUpdataDamageTime; otherwise only countdown texts are redrawn, once more
	/// than 0.5 s has passed since _lastUpdataDamageTime2. Zeroing a timestamp makes its pass due
	/// on the next call.
	/// </summary>
	double _intervalDamageTime = 1.5f;
	double _lastUpdataDamageTime;
	double _intervalDamageTime2 = 0.5f;
	double _lastUpdataDamageTime2;
	/// <summary>
	/// One instance is reused for every broadcast: SetData overwrites its fields and returns it.
	/// </summary>
	HurtLineData _hurtLineData = new HurtLineData();

	public override void ConstructFromXML(FairyGUI.Utils.XML xml) {

		_listAggro = GetChild("listAggro").asList;
		_listDamage = GetChild("listDamage").asList;
		_aggro = GetChild("aggro").asGroup;
		_damage = GetChild("damage").asGroup;

		_listAggro.itemRenderer = OnAggroRenderer;		
		_listDamage.itemRenderer = OnDamageRenderer;
		// Registers Updata with TimeManager so RefashionDamage is also polled periodically,
		// letting countdowns advance and expired damage entries drop out without new server data.
		TimeManager.Instance.StartTimer(0.0f, 1f, Updata);
	}
	
	void Updata(float time, bool isStop) {
		RefashionDamage();
	}

	/// <summary>
	/// Resets everything through Clear, then broadcasts the starting drop line. Multi shows the
	/// HurtUI_2 text. LastHit sends an empty line and hides the damage group. Other types send an
	/// empty line until the top damage row is rendered.
	/// </summary>
	public void SetMonsterMeta(MonsterMeta meta, uint objId) {
		Clear();
		_cacheMonsterMeta = meta;
		_objId = objId;
		_damage.visible = true;
		switch (_cacheMonsterMeta.DropBelongType) {
			case EnumDropBelongType.Multi:
				UIMgr.Instance.Broadcast(UIEventType.UpdataHurtLine, _hurtLineData.SetData(LanguageManager.Get("HurtUI_2"), "", 0, _objId, 0, "#E6DFD0"));
				break;
			case EnumDropBelongType.LastHit:
				UIMgr.Instance.Broadcast(UIEventType.UpdataHurtLine, _hurtLineData.SetData("", "", 0, _objId, 0, "#E6DFD0"));
				_damage.visible = false;
				break;
			default:
				UIMgr.Instance.Broadcast(UIEventType.UpdataHurtLine, _hurtLineData.SetData("", "", 0, _objId, 0, "#E6DFD0"));
				break;
					
		}
	}

	void OnAggroRenderer(int index, GObject item) {
		GComponent btn = item as GComponent;
		GTextField title = btn.GetChild("title").asTextField;
		GImage bar = btn.GetChild("bar").asImage;
		GTextField idx = btn.GetChild("idx").asTextField;
		Controller cSelf = btn.GetController("cSelf");
		HateData data = _cacheHate[index];

		// The bar is relative to entry 0, so this relies on the list being ordered by descending
		// hate: a top hate of 200 and an entry of 50 give a fill of 0.25.
		bar.fillAmount = data.hate / (float)_cacheHate[0].hate;
		title.text = data.showName;
		idx.visible = false;
		// Selects the row's self style when the entry's playerid equals the local player's id.
		cSelf.selectedIndex = ulong.Parse(HeroModel.Instance.GetPlayerId()) == data.playerid ? 1 : 0;
	}

	void OnDamageRenderer(int index, GObject item) {
		GComponent btn = item as GComponent;
		GTextField title = btn.GetChild("title").asTextField;
		GImage bar = btn.GetChild("bar").asImage;
		GTextField idx = btn.GetChild("idx").asTextField;
		Controller cSelf = btn.GetController("cSelf");
		HurtData data = _cacheDamage[index];

		// The bar is this entry's share of the hurt summed in the last full pass: hurts of 600,
		// 300 and 100 give fills of 0.6, 0.3 and 0.1.
		bar.fillAmount = data.hurt / (float)_sumHurt;
		title.text = data.playerName;
		idx.text = (index + 1) +  ".";
		cSelf.selectedIndex = ulong.Parse(HeroModel.Instance.GetPlayerId()) == data.playerid ? 1 : 0;
		OnDamageTimeRenderer(index, item);

	}

	void OnDamageTimeRenderer(int index, GObject item) {
		GComponent btn = item as GComponent;
		GTextField time = btn.GetChild("time").asTextField;
		GImage mask = btn.GetChild("mask").asImage;
		HurtData data = _cacheDamage[index];

		// Seconds left until the entry's time. At 30 or fewer the countdown and mask are shown;
		// for example, a time of 1030 at server second 1010 shows 20.
		int sec = data.time - TimeManager.Instance.ServerTimeSecInt;
		if (sec <= 30) {
			time.visible = true;
			mask.visible = true;
			time.text = sec.ToString();
		} else {
			time.visible = false;
			mask.visible = false;
		}

		// Only the leading row, and only under Single drop ownership, updates the drop line. A
		// name equal to the hero's name is coloured differently, and a teammate other than the
		// local player gets the formatted HurtUI_1 text instead of the bare name.
		if (index == 0) {
			if (_cacheMonsterMeta.DropBelongType == EnumDropBelongType.Single) {
				string strName = data.playerName;
				ulong playerId = data.playerid;
				bool isSelf = data.playerName == HeroModel.Instance.GetHeroName();
				string color = "#E6DFD0";
				if (isSelf) {
					color = "#87CFF5";
				}
				if (data.playerid.ToString() != HeroModel.Instance.GetPlayerId() && TeamModel.Instance.IsMyTeamMeb(playerId.ToString())) {
					UIMgr.Instance.Broadcast(UIEventType.UpdataHurtLine, _hurtLineData.SetData(LanguageManager.GetFormat("HurtUI_1", strName), strName, playerId, _objId, sec, color));
					return;
				}
				UIMgr.Instance.Broadcast(UIEventType.UpdataHurtLine, _hurtLineData.SetData(strName, strName, playerId, _objId, sec, color));
			}
		}
	}
	///---仇恨
	public void UpdataHate(HateData hate) {
		// Merges one entry. An entry matching by a non-zero playerid or a non-zero objID is
		// replaced in place, and the list is then re-sorted by descending hate. Otherwise the new
		// entry goes before the first entry with lower hate, and the list is cut to three.
		// Example: hates 90, 50, 20 and a new 60 give insert index 1, leaving 90, 60, 50 after the
		// trim.
		if (_cacheHate == null) {
			_cacheHate = new List<HateData>();
		}
		bool isAdd = true;
		var insertIndex = _cacheHate.Count;
		//替换
		for (int i = 0; i < _cacheHate.Count; i++) {
			HateData entry = _cacheHate[i];
			if (entry.playerid != 0 && entry.playerid == hate.playerid) { 
				_cacheHate[i] = hate;
				isAdd = false;
			} else if (entry.objID != 0 && entry.objID == hate.objID) {
				_cacheHate[i] = hate;
				isAdd = false;
			} else if (hate.hate > entry.hate) { //记录下比他仇恨低的第一个
				if (i < insertIndex) {
					insertIndex = i;
				}
			}
		}
		//插入
		if (isAdd) {
			_cacheHate.Insert(insertIndex, hate);
			while (_cacheHate.Count > 3) {
				_cacheHate.RemoveAt(_cacheHate.Count - 1);
			}
			RefashionHate();
		} else {
			_cacheHate.Sort((a, b)=>{
				return -a.hate.CompareTo(b.hate);
			});
			RefashionHate();
		}
	}
	///---仇恨
	public void UpdataHates(List<HateData> hates) {
		// Keeps a reference to the caller's list without sorting it, so the aggro bars expect it
		// already ordered by hate.
		_cacheHate = hates;
		RefashionHate();
	}

	public void RemoveHate(uint objId) {
		if (_cacheHate == null ||_cacheHate.Count == 0) {
			return;
		}
		// For a player, hate entries of monsters whose GetMaster is that player are removed first,
		// then the player's own entry. An objId with no entity leaves the cache unchanged.
		Entity entity = CharManager.Instance.GetAgentByObjId(objId);
		if (entity?.GetComponent<ComPlayer>() != null) {
			List<Entity> listMonster = CharManager.Instance.GetAllMonster();
			for (int i = 0; i < listMonster.Count; i++) {
				Entity monster = listMonster[i]?.GetComponent<ComMonster>()?.GetMaster();
				if (monster != null && monster.objId == entity.objId) {
					RemoveHateObj(listMonster[i]);
				}
			}
		}
		RemoveHateObj(entity);
	}

	void RemoveHateObj(Entity entity) {
		if (entity == null) {
			return;
		}
		// Monsters match by objID, and players match by playerid compared as a string; only the
		// first match is removed.
		for (int i = 0; i < _cacheHate.Count; i++) {
			HateData entry = _cacheHate[i];
			if ((entity.objType == ObjType.Monster && entry.objID == entity.objId)
			|| (entity.objType == ObjType.Player && entry.playerid.ToString() == entity.GetComponent<ComPlayer>().GetPlayerId())) {
				_cacheHate.Remove(entry);
				break;
			}
		}
	}

	/// <summary>
	/// 更新仇恨UI
	/// </summary>
	public void RefashionHate() {
		// Only the boss-like types show the aggro group. Every other type hides it and returns
		// before touching the list.
		if (_cacheMonsterMeta == null) {
			return;
		}
		switch (_cacheMonsterMeta.MonsterType) {
			case EnumMonsterType.Boss:
			case EnumMonsterType.EliteBoss:
			case EnumMonsterType.Lucky:
			case EnumMonsterType.WorldBoss:
				_aggro.visible = true;
				break;
			case EnumMonsterType.Building:
			case EnumMonsterType.None:
			default:
				_aggro.visible = false;
				return;
		}
		if (_cacheHate == null) {
			if (_listAggro.numItems > 0) {
				_listAggro.numItems = 0;
			}
		} else {
			_listAggro.numItems = _cacheHate.Count;
		}
	}
	///---伤害
	public void UpdataDamage(HurtData hurt) {
		// Replaces the entry with the same playerid or appends a new one, then refreshes. Sorting,
		// expiry and trimming happen only in the full pass of RefashionDamage.
		if (_cacheDamage == null) {
			_cacheDamage = new List<HurtData>();
		}
		bool isAdd = true;
		for (int i = 0; i < _cacheDamage.Count; i++) {
			if (_cacheDamage[i].playerid == hurt.playerid) {
				_cacheDamage[i] = hurt;
				isAdd = false;
			}
		}
		if (isAdd) {
			_cacheDamage.Add(hurt);
			RefashionDamage();
		} else {
			if (!isAdd) {
				RefashionDamage();
			}
		}
	}

	public void UpdataDamages(List<HurtData> hurts) {
		// With both timestamps at zero, the next RefashionDamage runs a full pass instead of
		// waiting out the throttle.
		_lastUpdataDamageTime = 0;
		_lastUpdataDamageTime2 = 0;
		_cacheDamage = hurts;
		RefashionDamage();
	}
	
	void RefashionDamage() {
		
		var isFullPassDue = _lastUpdataDamageTime + _intervalDamageTime < TimeManager.Instance.ServerTimeSecDouble;
		var isTimerRedrawDue = _lastUpdataDamageTime2 + _intervalDamageTime2 < TimeManager.Instance.ServerTimeSecDouble;
		if (_cacheMonsterMeta == null) {
			return;
		}
		switch (_cacheMonsterMeta.MonsterType) {
			case EnumMonsterType.Boss:
			case EnumMonsterType.EliteBoss:
			case EnumMonsterType.Lucky:
			case EnumMonsterType.WorldBoss:
				_damage.visible = true;
				break;
			case EnumMonsterType.Building:
			case EnumMonsterType.None:
			default:
				UIMgr.Instance.Broadcast(UIEventType.UpdataHurtLine, _hurtLineData.SetData("", "", 0, _objId, 0, "#E6DFD0"));
				_damage.visible = false;
				return;
		}

		// LastHit ownership shows no damage ranking, and the drop line is blanked on every call.
		if (_cacheMonsterMeta.DropBelongType == EnumDropBelongType.LastHit) {
			UIMgr.Instance.Broadcast(UIEventType.UpdataHurtLine, _hurtLineData.SetData("", "", 0, _objId, 0, "#E6DFD0"));
			_damage.visible = false;
			return;
		}

		if (_cacheDamage == null) {
			if (_listDamage.numItems > 0) {
				_listDamage.numItems = 0;
			}
			return;
		}
		if (isFullPassDue) {
			GlobalMeta meta = Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0, true) as GlobalMeta;
			_lastUpdataDamageTime = TimeManager.Instance.ServerTimeSecDouble;
			_damage.visible = true;
			_sumHurt = 0;
			// The full pass keeps entries whose time is still after the current server second,
			// sorts them by descending hurt, trims them to HurtRankNum from the global table, and
			// sums hurt for the bar fractions.
			_cacheDamage = _cacheDamage.FindAll(x => x.time > TimeManager.Instance.ServerTimeSecInt);
			//批量更新的话得手动排序
			_cacheDamage.Sort((a, b)=>{
				return -a.hurt.CompareTo(b.hurt);
			});
			if (_cacheDamage.Count > meta.HurtRankNum) {
				_cacheDamage.RemoveRange(meta.HurtRankNum, _cacheDamage.Count - meta.HurtRankNum);
			} 
			if (_cacheDamage.Count > 0) {
                for (int i = 0; i < _cacheDamage.Count; i++) {
					_sumHurt += _cacheDamage[i].hurt;
				}
			} else {
				// With no live entries left, the drop line returns to the same text SetMonsterMeta
				// sends for this ownership type.
				if (_cacheMonsterMeta.DropBelongType == EnumDropBelongType.Multi) {
					UIMgr.Instance.Broadcast(UIEventType.UpdataHurtLine, _hurtLineData.SetData(LanguageManager.Get("HurtUI_2"), "", 0, _objId, 0, "#E6DFD0"));
				} else {
					UIMgr.Instance.Broadcast(UIEventType.UpdataHurtLine, _hurtLineData.SetData("", "", 0, _objId, 0, "#E6DFD0"));
				}
			}
			_listDamage.numItems = _cacheDamage.Count;
		} else {
			if (isTimerRedrawDue) {
				_lastUpdataDamageTime2 = TimeManager.Instance.ServerTimeSecDouble;
				// Between full passes only the countdowns and the drop line are refreshed, walking
				// the rows already in the list rather than the cache.
				for (int i = 0; i < _listDamage.numChildren; i++) {
					OnDamageTimeRenderer(i, _listDamage.GetChildAt(i));
				}
			}
		}
		
	}

	/// <summary>
	/// Empties both lists and drops the caches and meta so later refreshes return early. It then
	/// broadcasts an empty line with objId 0.
	/// </summary>
	public void Clear() {
		_listAggro.numItems = 0;
		_listDamage.numItems = 0;
		_cacheDamage = null;
		_cacheHate = null;
		_lastUpdataDamageTime = 0;
		_objId = 0;
		_cacheMonsterMeta = null;
		UIMgr.Instance.Broadcast(UIEventType.UpdataHurtLine, _hurtLineData.SetData("", "", 0, _objId, 0, "#E6DFD0"));
	}
}

/// <summary>
/// Payload of the UpdataHurtLine broadcast. SetData returns the same instance so it can be passed
/// inline.
/// </summary>
public class HurtLineData {
	public string strLine;
	public string name;
	public ulong playerId;
	public uint objId;
	public int endtime;
	public string color;
	public HurtLineData SetData(string strLine, string name, ulong playerId, uint objId, int endtime, string color) {
		this.strLine = strLine;
		this.name = name;
		this.playerId = playerId;
		this.objId = objId;
		this.endtime = endtime;
		this.color = color;
		return this;
	}
}
