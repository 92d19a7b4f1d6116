/*
 * A list row for one world-map destination. SetData looks up the MapMeta for the row's MapCode and
 * fills in the level range and map name. The OK button passes this row's WorldMapMeta to the
 * shared gotoCall.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

/// <summary>
/// 对应 MapGotoItemCom
/// </summary>
public class MapGotoItemCom : GLabel
{
	public const string URL = "ui://Map/MapGotoItemCom";

	GButton _btnOk;
	GTextField _tips;
	GTextField _title;

	WorldGoToData _worldGoToData;
	WorldMapMeta _worldMeta;
	MapMeta _mapMeta;
	public override void ConstructFromXML(XML xml)
	{
		_btnOk = GetChild("btnOk").asButton;
		_tips = GetChild("tips").asTextField;
		_title = GetChild("title").asTextField;
		// Registered once at construction; the target changes only through the fields SetData
		// overwrites.
		_btnOk.onClick.Add(onClickOK);
	}

	public void SetData(WorldMapMeta worldMapMeta, WorldGoToData worldGoToData)
	{
		_worldGoToData = worldGoToData;
		_worldMeta = worldMapMeta;
		_mapMeta = Singleton<DaoManager>.Instance.Query(DBName.MapDB, _worldMeta.MapCode.ToString()) as MapMeta;
		// SetVar only stages the value; FlushVars applies it to the text.
		_tips.SetVar("level", _mapMeta.LevelInterval);
		_tips.FlushVars();
		_title.text = _mapMeta.MapName;
	}

	void onClickOK(EventContext context)
	{
		_worldGoToData.gotoCall(_worldMeta);
	}
}
