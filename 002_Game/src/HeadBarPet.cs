/*
 * Pet name bar: with a master, the pet's name shows only if the hero owns it, unless debug mode
 * adds the name and position text. The label is hidden whenever the built text is empty, including
 * when the pet has no master.
 */
using FairyGUI;
using LGame;
using System;
using System.Text;
using UnityEngine;

public class HeadBarPet : HeadBarChar
{
	public override void OnNameUpdate(PropertyData.Property prop, UInt32 objId)
	{
		StringBuilder stringBuilder = new StringBuilder();
		var master = agent.GetComponent<ComPet>(true).GetMaster();
		if (master == null)
		{
			objName.titleColor = Singleton<ToolManager>.Instance.GetColorByCode("FFF8EA");
		}
		else
		{
			if (master.isHero)
			{
				stringBuilder.Append(agent.GetName());
			}

			if (Singleton<GlobalModel>.Instance.isTestShowCharPos)
			{
				if (!master.isHero)
				{
					stringBuilder.Append(agent.GetName());
				}
				stringBuilder.Append(DeBugMsg(false));
			}
			objName.titleColor = Singleton<ToolManager>.Instance.GetColorByCode("FFF8EA");
		}
		objName.title = stringBuilder.ToString();
		objName.visible = !string.IsNullOrEmpty(objName.title);
	}
}
