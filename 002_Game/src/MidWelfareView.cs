/*
 * Keeps transition bigger and component Welfare from the given root for the caller to use.
 */
using UnityEngine;
using FairyGUI;
using LGame;
public class MidWelfareView
{
	public Transition bigger;
	public GComponent Welfare;
	public MidWelfareView( GComponent root)
	{
		bigger = root.GetTransition("bigger");
		Welfare = root.GetChild("Welfare").asCom;
	}
}
