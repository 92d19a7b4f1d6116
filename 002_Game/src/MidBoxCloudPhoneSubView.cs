using Proto;
using System.Timers;

using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using DG.Tweening;



/// <summary>
/// Resolves the GList child named infos from the given root and keeps it in a public field.
/// </summary>
public class MidBoxCloudPhoneSubView
{
	public FairyGUI.GList infos;
	public MidBoxCloudPhoneSubView(FairyGUI.GComponent root)
	{
		infos = root.GetChild("infos").asList;
	}
}
