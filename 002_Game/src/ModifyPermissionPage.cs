/*
 * Guild duty-permission grid. Each row of PermissionList is one permission, and its BtnList holds
 * one button per duty level, with the column at duty level minus 1. OnShow enables columns up to
 * each duty's maximum and selects the buttons whose bit is set in that duty's authority, checking
 * row j as index j+1. OnDisable packs each duty's column back into a bitmask with bit j for row j.
 * It sends the result only if the player holds MOD_DUTY_AUTHORITY.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

public class ModifyPermissionPage : UIViewBase
{
	private GList _permissionList;
	private int _nowPermissionCount;
	private List<GObject> _permissionItemList = new List<GObject>();
	private List<GList> _permissionBtnsList = new List<GList>();

	public override void OnCreate(object obj = null)
	{
		_permissionList = view.GetChild("PermissionList").asList;
		_nowPermissionCount = _permissionList.numItems;
		for (var i = 0; i < _nowPermissionCount; i++)
		{
			var item = _permissionList.GetChildAt(i);
			// Rows 0 and 4 are hidden but still kept in both lists, so their selections are still
			// packed in OnDisable.
			if (i == 0 || i == 4)
			{
				item.visible = false;
			}

			_permissionItemList.Add(item);
		}

		foreach (var permissionItem in _permissionItemList)
		{
			_permissionBtnsList.Add(permissionItem.asCom.GetChild("BtnList").asList);
		}

		// In row 6, the buttons for duty levels 3 and 4 (children 2 and 3) are disabled; OnShow
		// keeps the same rule when it enables buttons.
		for (var i = 3; i <= 4; i++)
		{
			var child = _permissionBtnsList[6].GetChildAt(i - 1);
			if (child != null)
			{
				child.enabled = false;
			}
		}
	}

	/// <summary>
	/// Re-enables every row's button list.
	/// </summary>
	public void Reset()
	{
		foreach (var btnList in _permissionBtnsList)
		{
			btnList.enabled = true;
		}
	}
	public override void OnShow(object obj = null)
	{
		// With the right, old selections are cleared before repopulating; without it, every row is
		// disabled.
		var authorityId = Singleton<GuildModel>.Instance.GetMyAuthority();
		if (Singleton<GuildModel>.Instance.IsHaveAuthorityByIndex(authorityId, (int)EmGuildAuthority.MOD_DUTY_AUTHORITY))
		{
			foreach (var btnList in _permissionBtnsList)
				btnList.ClearSelection();
		}
		else
		{
			foreach (var btnList in _permissionBtnsList)
				btnList.enabled = false;
		}
		
		for (var paramId = 1; paramId <= (int)EmDutyLevel.COMMANDER; paramId++)
		{
			var canCheckMaxIndex = Singleton<GuildModel>.Instance.GetMaxAuthorityByDuty(paramId);
			var nowAuthority = Singleton<GuildModel>.Instance.GetAuthorityByDuty(paramId);
			for (var j = 0; j < _permissionBtnsList.Count; j++)
			{
				var paramBtn = _permissionBtnsList[j].GetChildAt(paramId - 1).asButton;
				var ctCanCheck = paramBtn.GetController("ctCanCheck");
				// The max is the number of rows open to that duty: max 3 enables rows 0 to 2, and
				// max 0 disables them all.
				if (canCheckMaxIndex == 0 || canCheckMaxIndex < j + 1)
				{
					paramBtn.enabled = false;
					ctCanCheck.selectedIndex = 1;
				}
				else
				{
					paramBtn.enabled = !(j == 6 && (paramId == 3 || paramId == 4));
					ctCanCheck.selectedIndex = 0;
				}

				if (Singleton<GuildModel>.Instance.IsHaveAuthorityByIndex(nowAuthority, j + 1))
				{
					// Selects the button without scrolling the list to it.
					_permissionBtnsList[j].AddSelection(paramId - 1, false);
				}
			}
		}
	}

	public override void OnDisable()
	{
		// For each duty level, bit i is set when row i has that duty's column selected; rows 1 and
		// 3 give 2 + 8 = 10. Every level is sent, changed or not.
		void Send2Server()
		{
			var paramModifyAuthorityDictionary = new Dictionary<int, int>();
			for (var paramGuildLevel = 1; paramGuildLevel <= (int)EmDutyLevel.COMMANDER; paramGuildLevel++)
			{
				var paramGuildAuthority = 0;
				var oldGuildAuthority = Singleton<GuildModel>.Instance.GetAuthorityByDuty(paramGuildLevel);
				for (var i = 0; i < _permissionBtnsList.Count; i++)
				{
					if (_permissionBtnsList[i].GetSelection().Contains(paramGuildLevel - 1))
					{
						paramGuildAuthority |= (1 << i);
					}
				}
				paramModifyAuthorityDictionary.Add(paramGuildLevel, paramGuildAuthority);
			}

			Singleton<GuildModel>.Instance.SendSetDutyAuthority(paramModifyAuthorityDictionary);
		}


		base.OnDisable();
		var authorityId = Singleton<GuildModel>.Instance.GetMyAuthority();
		if (Singleton<GuildModel>.Instance.IsHaveAuthorityByIndex(authorityId, (int)EmGuildAuthority.MOD_DUTY_AUTHORITY))
		{
			Send2Server();
		}
	}
}
