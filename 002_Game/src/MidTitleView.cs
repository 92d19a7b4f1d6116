/*
 * Resolves seventeen named direct children of the given root in one constructor pass and keeps
 * each in a public field, so callers need no further lookups.
 */
using UnityEngine;
using FairyGUI;
using LGame;
public class MidTitleView
{
	public GLabel bgCom;
	public GComponent comTitleList;
	public GComponent comTitle;
	public GButton opBtn;
	public GButton btnTotalAttr;
	public GButton btnHelp;
	public GButton toggle;
	public GButton maskBtn;
	public GComponent attrPanel;
	public GComponent tips;
	public GGroup groupTime;
	public GGroup path;
	public GList typeList;
	public GList collectAttrList;
	public GList wearAttrList;
	public GList pathList;
	public GTextField time;
	public MidTitleView( GComponent root)
	{
		// GetChild searches only the root's direct children, so each name here must sit at the top
		// level of the root component.
		bgCom = root.GetChild("bgCom").asLabel;
		comTitleList = root.GetChild("comTitleList").asCom;
		comTitle = root.GetChild("comTitle").asCom;
		opBtn = root.GetChild("opBtn").asButton;
		btnTotalAttr = root.GetChild("btnTotalAttr").asButton;
		btnHelp = root.GetChild("btnHelp").asButton;
		toggle = root.GetChild("toggle").asButton;
		maskBtn = root.GetChild("maskBtn").asButton;
		attrPanel = root.GetChild("attrPanel").asCom;
		tips = root.GetChild("tips").asCom;
		// groupTime and path are cast to GGroup, so they expose group-level settings such as
		// visibility rather than content.
		groupTime = root.GetChild("groupTime").asGroup;
		path = root.GetChild("path").asGroup;
		typeList = root.GetChild("typeList").asList;
		collectAttrList = root.GetChild("collectAttrList").asList;
		wearAttrList = root.GetChild("wearAttrList").asList;
		pathList = root.GetChild("pathList").asList;
		time = root.GetChild("time").asTextField;
	}
}
