/*
 * Draws a head bar over a world entity with a name label and an HP bar, and places it above the
 * entity on every OnUpdate call. OnCreate finds the child widgets and hides every list item except
 * the name. SetOwner then binds the entity and its property data, refreshes the name and HP, and
 * sets the scale. Visibility of the whole bar and of the HP bar each uses a list of string
 * reasons, and a part stays hidden while any reason is held. Recycle clears both lists before
 * giving the bar back to HeadBarManager.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using UnityEngine;

public class HeadBarBase : UIViewBase
{
	public GList listObj;
	public GLabel objName;
	public GProgressBar barHp;

	/// <summary>
	/// Set by SetOwner; OnNameUpdate, OnUpdate and DeBugMsg dereference it, so SetOwner must run
	/// before them.
	/// </summary>
	public Entity agent;
	public CharPropertyData charPropertyData;

	/// <summary>
	/// Reasons that currently hide the whole view. _isCustomHide is true while a reason is held,
	/// and OnUpdate skips positioning while it is.
	/// </summary>
	private List<string> _listHideReason = new List<string>();
	/// <summary>
	/// Reasons that currently hide only barHp, handled by SetHpHide and UpdataHpHide.
	/// </summary>
	private List<string> _listHpHideReason = new List<string>();
	private bool _isCustomHide = false;

	public override void OnCreate(object obj = null)
	{
		view.touchable = false;
		barHp = view.GetChild("barHp")?.asProgress;

		listObj = view.GetChild("listObj")?.asList;
		if (listObj != null)
		{
			objName = listObj.GetChild("objName")?.asLabel;
			// Every list item starts hidden so that subclasses choose what to reveal; only the
			// name is shown again below.
			for (var i = 0; i < listObj.numItems; i++)
			{
				var item = listObj.GetChildAt(i);
				if (item != null)
					item.visible = false;
			}

			objName.visible = true;
		}

		if (barHp != null)
		{
			// With max 1, a value of 0.5 written by OnHpUpdate fills half the bar.
			barHp.max = 1;
			barHp.visible = false;
		}
	}

	public virtual void SetOwner(Entity owner)
	{
		agent = owner;
		charPropertyData = owner.GetComponent<ComProperty>(true).propertyData;
		// Null prop and objId 0 match the property-listener signature, so both refreshes run at
		// once without a property change.
		OnNameUpdate(null, 0);
		OnHpUpdate(null, 0);
		// A positive Attr_CharOnUIClient hides the name list but leaves the HP bar alone.
		if (charPropertyData.GetIntValue(PropCode.Attr_CharOnUIClient) > 0)
		{
			listObj.visible = false;
		}
		else
		{
			listObj.visible = true;
		}

		// Items draw at 0.8 of the UI scale; for example, a UI scale of 1.25 gives 1.0.
		if (agent.objType == ObjType.Item)
		{
			view.scale = MonoSingleton<UIMgr>.Instance.GetUIScale() * 0.8f;
		}
		else
		{
			view.scale = MonoSingleton<UIMgr>.Instance.GetUIScale();
		}
	}

	/// <summary>
	/// A duplicate reason is ignored when hiding. Showing removes one matching reason, and the view
	/// returns only when no reason is left: hide "A", hide "B", show "A" stays hidden, and show "B"
	/// makes it visible. Showing with an unknown reason while the list is empty also sets it
	/// visible.
	/// </summary>
	public virtual void SetHide(bool isHide, string reason)
	{
		if (isHide)
		{
			var isFind = false;
			for (int i = 0, count = _listHideReason.Count; i < count; i++)
			{
				if (_listHideReason[i] == reason)
				{
					isFind = true;
					break;
				}
			}

			if (!isFind)
			{
				_listHideReason.Add(reason);
				_isCustomHide = true;
				view.visible = false;
			}
		}
		else
		{
			for (int i = 0, count = _listHideReason.Count; i < count; i++)
			{
				if (_listHideReason[i] == reason)
				{
					_listHideReason.RemoveAt(i);
					break;
				}
			}

			if (_listHideReason.Count == 0)
			{
				_isCustomHide = false;
				view.visible = true;
			}
		}
	}

	/// <summary>
	/// Resets the reason state but leaves view.visible as it is.
	/// </summary>
	protected void ClearHideReason()
	{
		_isCustomHide = false;
		_listHideReason.Clear();
	}

	/// <summary>
	/// Picks the name in priority order: debug text, then empty for a derivant with no master, then
	/// the trajectory-landing name, then the entity name. An empty result hides the label.
	/// </summary>
	public virtual void OnNameUpdate(PropertyData.Property prop, UInt32 objId)
	{
		string paramName;
		if (Singleton<GlobalModel>.Instance.isTestShowCharPos)
		{
			paramName = DeBugMsg();
		}
		else if (agent.isDerivant && agent.GetComponent<ComMonster>(true).GetMaster() == null)
		{
			paramName = string.Empty;
		}
		else if (agent.GetComponent<ComMapTrajectoryLanding>(false) != null)
		{
			paramName = agent.GetComponent<ComMapTrajectoryLanding>(true).GetName();
		}
		else
		{
			paramName = agent.GetName();
		}

		if (string.IsNullOrEmpty(paramName))
		{
			objName.visible = false;
		}
		else
		{
			objName.visible = true;
			objName.title = paramName;
			objName.titleColor = Singleton<ToolManager>.Instance.GetColorByCode("aa957d");
		}
	}

	/// <summary>
	/// With ownName false the text omits the name and starts with a newline, so it can follow a
	/// name already written, as HeadBarPet does.
	/// </summary>
	public string DeBugMsg(bool ownName = true)
	{
		if (ownName)
		{
			return string.Format("{0}\nClientPos({1})\nServerPos({2})\nobjId({3})", agent.GetName(), agent.GetPos(), agent.GetServerPos(), agent.objId);
		}
		else
		{
			return string.Format("\nClientPos({0})\nServerPos({1})\nobjId({2})", agent.GetPos(), agent.GetServerPos(), agent.objId);
		}
	}

	public virtual void OnHpUpdate(PropertyData.Property prop, UInt32 objId)
	{
		if (barHp != null && charPropertyData != null)
		{
			barHp.value = charPropertyData.GetHpPercent();
		}
	}

	/// <summary>
	/// Height offset above the entity: 0.4 for items, 2 for trajectory landings, otherwise model
	/// height plus Y offset; for example, 1.8 + 0.2 places the bar 2.0 above GetPos.
	/// </summary>
	public void OnUpdate()
	{
		if (!_isCustomHide)
		{
			float posHeight = 0;
			if (agent.objType == ObjType.Item)
			{
				posHeight = 0.4f;
			}
			else if(agent.objType == ObjType.TrajectoryLanding)
			{
				posHeight = 2f;
			}
			else
			{
				posHeight = agent.GetModelSize().y + agent.GetModelYOff();
			}
			Singleton<ToolManager>.Instance.SetUIPositionByTarget(view, agent.GetPos(), new Vector3(0, posHeight, 0),
				agent);
		}

		// In debug mode the name holds live positions, so it is rebuilt on each call.
		if (Singleton<GlobalModel>.Instance.isTestShowCharPos)
		{
			OnNameUpdate(null, 0);
		}
	}

	/// <summary>
	/// Clears both reason lists so a reused bar starts with no stale hides; ClearHpHideReason also
	/// leaves the HP bar hidden.
	/// </summary>
	public virtual void Recycle()
	{
		ClearHideReason();
		ClearHpHideReason();
		Singleton<HeadBarManager>.Instance.RecycleHeadBar(this);
	}


	/// <summary>
	/// Empty hooks here; HeadBarChar and its subclasses override the ones they need.
	/// </summary>
	public virtual void PlayFxWarning()
	{
	}

	public void SetSortingOrder(int sortingOrder)
	{
		view.sortingOrder = sortingOrder;
	}

	public virtual void ShowTalkMsg(bool isShow, string msg)
	{
	}


	/// <summary>
	/// Same reason scheme as SetHide, applied to barHp; on show it defers to UpdataHpHide.
	/// </summary>
	public void SetHpHide(bool isHide, string reason)
	{
		if (isHide)
		{
			var isFind = false;
			for (int i = 0, count = _listHpHideReason.Count; i < count; i++)
			{
				if (_listHpHideReason[i] == reason)
				{
					isFind = true;
					break;
				}
			}

			if (!isFind)
			{
				_listHpHideReason.Add(reason);
				barHp.visible = false;
			}
		}
		else
		{
			for (int i = 0, count = _listHpHideReason.Count; i < count; i++)
			{
				if (_listHpHideReason[i] == reason)
				{
					_listHpHideReason.RemoveAt(i);
					break;
				}
			}

			UpdataHpHide();
		}
	}

	/// <summary>
	/// Only ever shows the bar, and only when no HP-hide reason is held; it never hides it.
	/// </summary>
	public void UpdataHpHide()
	{
		if (_listHpHideReason.Count == 0)
		{
			barHp.visible = true;
		}
	}

	protected void ClearHpHideReason()
	{
		_listHpHideReason.Clear();
		barHp.visible = false;
	}

	public virtual void SetHpBarType(int index)
	{
	}

	public virtual void OnModelVisibleChange()
	{
	}
}
