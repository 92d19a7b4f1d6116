/*
 * Shows a brief territory popup. OnShow takes a TerritoryInfo, fills in the owner name and flag
 * images, looks up the territory name for the current season, and hides the panel three seconds
 * later.
 */
using FairyGUI;
using NetCmd;
using UnityEngine;

public class TipsTerriMapView : UIPanelBase
{
    private MidTipsTerriMapView _uiMid;

    public override void OnInitUIMid()
    {
        _uiMid = new MidTipsTerriMapView(view);
        view.Center();
    }

    public override void OnCreate(object obj = null)
    {
    }

    public override void OnShow(object obj = null)
    {
        if (obj == null)
        {
            Hide();
            return;
        }
        var item = obj as NetCmd.TerritoryInfo;
        _uiMid.txtGuildName.text = item.OwnerName;
        _uiMid.imgFlagColor.url = Singleton<GuildModel>.Instance.GetFlagBgUrl(item.FlagColor);
        _uiMid.imgFlag.url = Singleton<GuildModel>.Instance.GetCompleteFlagIconUrl(item.Flag);
        // Territory metadata is keyed by current season and territory id; when no row matches, the
        // name text keeps its previous value.
        long key = TerritoryDao.ConvertKey(Singleton<SeasonModel>.Instance.GetCurSeason(), item.Id);
        var itemMeta = Singleton<DaoManager>.Instance.Query(DBName.TerritoryDB, key) as TerritoryMeta;
        if (itemMeta != null)
        {
            _uiMid.txtContent.text = itemMeta.TerritoryName;
        }

        Singleton<TimeManager>.Instance.DelayDoByTime(3f, () => { Hide(); });
    }
}
