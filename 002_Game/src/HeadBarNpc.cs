/*
 * NPC head bar that adds a title label above the name and a door icon for territory-war
 * door-switch NPCs. Each name refresh also refreshes the door icon. Its listener overrides
 * register only door-state and photo-mode events and do not call the base.
 */
using FairyGUI;
using LGame;
using System;
using UnityEngine;

public class HeadBarNpc : HeadBarChar
{
	public GLabel objNpcTop;
	GLabel objDoor;
	Controller ctIcon;
	public override void OnCreate(object obj = null)
	{
		base.OnCreate(obj);
		objNpcTop = view.GetChild("objNpcTop")?.asLabel;
		objDoor = listObj.GetChild("objDoor").asLabel;
		ctIcon = objDoor.GetController("ctIcon");
		objDoor.visible = false;
	}

	public override void SetOwner(Entity owner)
	{
		base.SetOwner(owner);
		OnNpcTopUpdate();
	}

	public override void OnAddUIListener()
	{
		MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.TerriWarDoorStateChange, OnTerriWarDoorStateUpdate);
		MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.GlobalUpdatePhotoMode, OnUpdatePhotoMode);
	}

	public override void OnRemoveUIListener()
	{
		MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.TerriWarDoorStateChange, OnTerriWarDoorStateUpdate);
		MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.GlobalUpdatePhotoMode, OnUpdatePhotoMode);
	}

	/// <summary>
	/// The title shows only for NPC-type agents with a non-empty title; in every other case it is
	/// hidden.
	/// </summary>
	public void OnNpcTopUpdate()
	{
		if (objNpcTop == null)
		{
			return;
		}

		if (agent.objType != ObjType.NPC)
		{
			objNpcTop.visible = false;
			return;
		}

		var npcTop = agent.GetComponent<ComNpc>(true)?.GetNpcTop();
		if (string.IsNullOrEmpty(npcTop))
		{
			objNpcTop.visible = false;
			return;
		}

		objNpcTop.visible = true;
		objNpcTop.title = npcTop;
	}

	public override void OnNameUpdate(PropertyData.Property prop, UInt32 objId)
	{
		if (Singleton<GlobalModel>.Instance.isOpenPhotoMode)
		{
			objName.visible = false;
			return;
		}

		objName.visible = true;
		var paramName = string.Empty;
		if (Singleton<GlobalModel>.Instance.isTestShowCharPos)
		{
			paramName = DeBugMsg();
		}
		else
		{
			paramName = agent.GetName();
		}

		// Developer mode appends the NPC id, so "Guard" with id 1001 becomes "Guard(1001)".
		if (DeveloperMode.isEnable)
			paramName += "(" + agent.GetComponent<ComProperty>().propertyData.GetStrValue(PropCode.Attr_NpcId) + ")";
		objName.title = paramName;

		objName.titleColor = Singleton<ToolManager>.Instance.GetColorByCode("aa957d");
		OnTerriWarDoorStateUpdate(null);
	}

	private void OnTerriWarDoorStateUpdate(object obj)
	{
		if (agent.GetComponent<ComNpc>(true)?.GetNpcType() == EnumNpcType.TerriWarDoorSwitch)
		{
			objDoor.visible = true;
			if (Singleton<TerritoryModel>.Instance.TerriWarInfo == null)
			{
				// Controller index 3 is used when there is no war info or when doorState is 0; any
				// other doorState uses 2.
				ctIcon.selectedIndex = 3;
			}
			else
			{
				ctIcon.selectedIndex = (Singleton<TerritoryModel>.Instance.TerriWarInfo.doorState == 0) ? 3 : 2;
			}
		}
		else
		{
			objDoor.visible = false;
		}
	}

	private void OnUpdatePhotoMode(object obj)
	{
		OnNameUpdate(null, 0);
	}
}
