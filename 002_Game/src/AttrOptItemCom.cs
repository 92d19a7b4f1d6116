/*
 * List item for one skill attribute-point scheme: it shows the scheme's name, its point count, and
 * its per-faction and base-attribute totals, and lets the player rename, select or unlock it.
 * SetData looks the scheme up by id and fills the fields through SetSchemeData, or through SetNull
 * when no data exists, which shows zeroed values and an unlock offer. The cOpt controller holds
 * the item's state: 0 for the scheme in use, 1 for another scheme or a locked one with no unlock
 * route, 2 for unlock by item cost, 3 for unlock tied to a recharge level. The focus and click
 * handlers all read _itemSchemeId, so SetData must run before the player can interact.
 */
using System.Collections.Generic;
using System.Text;
using System;
using FairyGUI;

public class AttrOptItemCom : GComponent
{
	public const string URL = "ui://Skill/AttrOptItemCom";

	private GComponent _nameCom;
	private GTextInput _name;
	private GRichTextField _reName;
	private GTextField _pointNum;
	private GTextField _title;
	private GTextField _count;
	private GTextField _count2;
	private GButton _btnUse;
	private GButton _btnUnLock;
	private GLoader _icon;
	private Controller _cOpt;

	private int _itemSchemeId = Int32.MinValue;

	/// <summary>
	/// Base attributes shown in this order on the second title line; SetSchemeData and SetNull both
	/// walk this array.
	/// </summary>
	private static PropCode[] _attrPropCodes =
	{
		PropCode.Attr_StrBase,
		PropCode.Attr_VitBase,
		PropCode.Attr_IntBase,
		PropCode.Attr_SpiBase,
		PropCode.Attr_AgiBase
	};
	public override void ConstructFromXML(FairyGUI.Utils.XML xml)
	{
		_nameCom = GetChild("name").asCom;
		_name = _nameCom.GetChild("name").asTextInput;
		_reName = _nameCom.GetChild("reName").asRichTextField;
		_pointNum = GetChild("pointNum").asTextField;
		_title = GetChild("title").asTextField;
		_count = GetChild("count").asTextField;
		_count2 = GetChild("count2").asTextField;
		_btnUse = GetChild("btnUse").asButton;
		_btnUnLock = GetChild("btnUnLock").asButton;
		_icon = GetChild("icon").asLoader;
		_cOpt = GetController("cOpt");
		_reName.onClick.Add(OnClickReName);
		// On focus loss, text that has a sensitive word, equals the default name (what
		// GetSchemeName returns for an empty name) or is empty is reverted to the stored name. Any
		// other text is sent as a rename, except for scheme 4, which only shows a tip.
		_name.onFocusOut.Set(delegate()
		{
			if (Singleton<ToolManager>.Instance.IsContainsSensitiveWord(_name.text) || _name.text ==Singleton<SkillModule>.Instance.GetSchemeName(string.Empty,_itemSchemeId) ||string.IsNullOrEmpty( _name.text))
			{
				_name.text = Singleton<SkillModule>.Instance.GetSchemeName(Singleton<SkillModule>.Instance.GetSchemeNameBySchemeId(_itemSchemeId), _itemSchemeId);
			}
			else
			{
				if (_itemSchemeId == 4)
				{
					Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Skill_37"));
				}
				else
				{
					Singleton<SkillModule>.Instance.ReqReNameSkillSchemeOpt(_itemSchemeId, _name.text);
				}
               
			}
		});
		_btnUse.onClick.Add(OnClickUse);
		_btnUnLock.onClick.Add(OnClickUnLock);
	}

	/// <summary>
	/// index is the scheme id, not a list position; an id with no scheme data is shown as locked.
	/// </summary>
	public void SetData(int index)
	{
		_itemSchemeId = index;
		SkillSchemeData scheme = Singleton<SkillModule>.Instance.GetSchemeById(_itemSchemeId);
		if (scheme == null)
		{
			SetNull();
			return;
		}

		SetSchemeData(scheme);
	}

	private void SetSchemeData(SkillSchemeData schemeData)
	{
		EnumJob job = Singleton<HeroModel>.Instance.GetJob(true);
		// Scheme 4's rename label is untouchable, and the focus-out handler never sends a rename
		// for it either.
		_reName.touchable = schemeData.schemeId!=4;
		_name.text = Singleton<SkillModule>.Instance.GetSchemeName(schemeData.schemeName,_itemSchemeId);
		_pointNum.text = Singleton<SkillModule>.Instance.GetOptPoint(schemeData).ToString();

		StringBuilder attrSb = new StringBuilder();
		attrSb.Append(LanguageManager.Get("Skill_43"));
		attrSb.Append(Singleton<SkillModule>.Instance.GetSkillFactionMeta(job, SkillFactionType.One).FactionName).Append(": ");
		// Each value comes from dictAttr by property code, is 0 when the key is absent, and is
		// wrapped in color tags for the rich-text title.
		attrSb.Append("[color=#30E94A]").Append(schemeData.dictAttr.GetValueOrDefault((int) PropCode.Attr_ForwardDamageAdd, 0).ToString()).Append(
			"[/color]").Append("   ");;
		attrSb.Append(Singleton<SkillModule>.Instance.GetSkillFactionMeta(job, SkillFactionType.Two).FactionName).Append(": ");
		attrSb.Append("[color=#30E94A]").Append(schemeData.dictAttr.GetValueOrDefault((int) PropCode.Attr_HitDamageAdd, 0).ToString()).Append(
			"[/color]").Append("   ");
		attrSb.AppendLine();
		for (int i = 0; i < _attrPropCodes.Length; i++)
		{
			AttributeDisplayMeta meta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB,
				(int) _attrPropCodes[i]) as AttributeDisplayMeta;
			// meta is used without a null check, so every code in _attrPropCodes needs a row in
			// AttributeDisplayDB.
			attrSb.Append(meta.Display).Append(": ");
			attrSb.Append("[color=#30E94A]").Append(schemeData.dictAttr.GetValueOrDefault((int)_attrPropCodes[i], 0).ToString()).Append("[/color]")
				.Append("   ");
		}

		_title.text = attrSb.ToString();

		// 0 when this is the scheme in use, 1 for any other unlocked scheme.
		_cOpt.selectedIndex = 
			Singleton<SkillModule>.Instance.NowSchemeId == schemeData.schemeId ? 0 : 1;
	}

	private void SetNull()
	{
		GlobalMeta globalMeta = Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0) as GlobalMeta;
		// The unlock cost is "itemId:count" split on ':', so opts[0] is the item id and opts[1]
		// the count shown.
		string[] opts = globalMeta.SkillSchemeUnlockCost.Split(':');
		EnumJob job = Singleton<HeroModel>.Instance.GetJob(true);
		_reName.touchable = false;
		_name.text = Singleton<SkillModule>.Instance.GetSchemeName(string.Empty,_itemSchemeId);
		// A scheme that does not exist yet asks GetOptPoint for its points with null.
		_pointNum.text = Singleton<SkillModule>.Instance.GetOptPoint(null).ToString();

		StringBuilder attrSb = new StringBuilder();
		attrSb.Append(LanguageManager.Get("Skill_43"));
		attrSb.Append(Singleton<SkillModule>.Instance.GetSkillFactionMeta(job, SkillFactionType.One).FactionName)
			.Append(": [color=#30E94A]0[/color]   ");
		attrSb.Append(Singleton<SkillModule>.Instance.GetSkillFactionMeta(job, SkillFactionType.Two).FactionName)
			.Append(": [color=#30E94A]0[/color]   ");
		attrSb.AppendLine();
		for (int i = 0; i < _attrPropCodes.Length; i++)
		{
			AttributeDisplayMeta meta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB,
				(int) _attrPropCodes[i]) as AttributeDisplayMeta;
			attrSb.Append(meta.Display).Append(": [color=#30E94A]0[/color]   ");
		}

		_title.text = attrSb.ToString();
		
		// UnlockSkillSchemeID[0] lists ids unlocked by spending items and [1] ids tied to a
		// recharge level; an id in neither list stays in state 1.
		if (globalMeta.UnlockSkillSchemeID[0].Contains(_itemSchemeId))
		{
			_icon.url = Singleton<ToolManager>.Instance.GetItemIconById(int.Parse(opts[0]));
			_count.text = opts[1];
			_cOpt.selectedIndex = 2;
			return;
		}
		else if (globalMeta.UnlockSkillSchemeID[1].Contains(_itemSchemeId))
		{
			_count2.text = LanguageManager.GetFormat("Skill_29", Singleton<RechargeModule>.Instance.GetAddattrpointsolutionLvDesc());
			_cOpt.selectedIndex = 3;
			return;
		}
		_cOpt.selectedIndex = 1;
	}

	private void OnClickReName(EventContext context)
	{
		// Focuses and clears the input; the rename itself is sent from the focus-out handler.
		_name.RequestFocus();
		_name.text = "";
	}

	private void OnClickUse(EventContext context)
	{
		// Selection is requested only after the player confirms the dialog.
		Singleton<ToolManager>.Instance.ShowCheck("",LanguageManager.Get("SkillView_SkillFactionResetDesc5"),
			() => { Singleton<SkillModule>.Instance.ReqSelSkillSchemeOpt(_itemSchemeId); });
	}

	private void OnClickUnLock(EventContext context)
	{
		GlobalMeta globalMeta = Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0) as GlobalMeta;
		if (globalMeta.UnlockSkillSchemeID[0].Contains(_itemSchemeId))
		{
			int nextSchemeId =  Singleton<SkillModule>.Instance.DictMySkillSchemeData.Count;
			string[] opts = globalMeta.SkillSchemeUnlockCost.Split(':');
			ItemMeta itemDate =
				Singleton<DaoManager>.Instance.Query(DBName.ItemDB, Convert.ToInt32(opts[0])) as ItemMeta;
			string str = string.Format(LanguageManager.Get("SkillView_SkillUnLocalScheme"),itemDate.Name, opts[1]);
			//解锁
			Singleton<ToolManager>.Instance.ShowCheck("",str,
				() =>
				{
					// The cost is read again when the player confirms, and the unlock is sent only
					// if CheckItemCount reports the item id in opts[0] held at the count in
					// opts[1].
					string[] opts = (Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0) as GlobalMeta)
					               .SkillSchemeUnlockCost.Split(':');
					ItemMeta itemDate =
						Singleton<DaoManager>.Instance.Query(DBName.ItemDB, Convert.ToInt32(opts[0])) as ItemMeta;
					if (Singleton<ItemModel>.Instance.CheckItemCount(int.Parse(opts[0]),int.Parse(opts[1])))
					{
						Singleton<SkillModule>.Instance.ReqUnLockSkillSchemeOpt(_itemSchemeId, 1);
					}
				});
		}
		else if (globalMeta.UnlockSkillSchemeID[1].Contains(_itemSchemeId))
		{
			Logger.Log("提示特权");
			Singleton<ToolManager>.Instance.ShowCheck("",LanguageManager.GetFormat("Skill_30", Singleton<RechargeModule>.Instance.GetAddattrpointsolutionLvDesc()),
				() =>
				{
					// Confirming opens the privilege panel at the required level and hides the
					// scheme panel.
					MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.PrivilegeView,
						0, false, Singleton<RechargeModule>.Instance.GetAddattrpointsolutionLv());
					MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.SkillOptView, false);
				});
		}
	}
	
}
