/*
 * Shows the new-season announcement: the season name and a description, plus the cross-server zone
 * and the server groups when this server has a cross-server config. OnCreate caches the child
 * objects from comView. OnShow sets the button caption, fills the texts and plays the show
 * transition. Pressing the button plays the hide transition, and only when it ends does it open
 * the season panel and close this one.
 */
using FairyGUI;
using System.Collections.Generic;

public class SeasonNewSeasonView : UIPanelBase
{
    private GTextField _desNoCross;
    private GTextField _desCross;
    Controller ctCrossServer;
    Transition tsShow;
    Transition tsHide;
    GLabel titleSeasonName;
    GButton btnEnterNewSeason;

    GTextField txtCrossZone;
    GTextField txtCrossServer;
    GComponent desNoCross;
    GComponent desCross;
    GComponent comView;   
    
    public override void OnCreate(object obj = null)
    {
        comView = view.GetChild("comView").asCom;
        ctCrossServer = comView.GetController("ctCrossServer");
        tsShow = comView.GetTransition("tsShow");
        tsHide = comView.GetTransition("tsHide");

        titleSeasonName = comView.GetChild("titleSeasonName").asLabel;

        btnEnterNewSeason = comView.GetChild("btnEnterNewSeason").asButton;
        desNoCross = comView.GetChild("desNoCross").asCom;
        desCross = comView.GetChild("desCross").asCom;

        txtCrossZone = desCross.GetChild("txtCrossZone").asTextField;
        txtCrossServer = desCross.GetChild("txtCrossServer").asTextField;

        btnEnterNewSeason.onClick.Set(OnClickEnter);

        _desNoCross = desNoCross.GetChild("txtDes").asTextField;
        _desCross = desCross.GetChild("txtDes").asTextField;
    }

    public override void OnShow(object obj = null)
    {
        // Any bool argument, true or false, selects the OK caption. Every other argument, null
        // included, selects the Season_67 caption.
        if (obj != null && obj is bool)
        {
            btnEnterNewSeason.title = LanguageManager.Get("Global_OK");
        }
        else
        {
            btnEnterNewSeason.title = LanguageManager.Get("Season_67");
        }

        UpdateUI();
        tsShow.Play();
    }

    void UpdateUI()
    {
        var curSeason = SeasonModel.Instance.GetCurSeason();
        var curSeasonMeta = DaoManager.Instance.Query(DBName.SeasonDB, curSeason) as SeasonMeta;
        // If the season has no config, nothing below is updated, so the name, controller and texts
        // keep their earlier state.
        if (curSeasonMeta == null)
        {
            return;
        }

        titleSeasonName.text = curSeasonMeta.SeasonName;

        var kfDB = DaoManager.Instance.Query(DBName.kfConfigDB, HeroModel.Instance.ServerId, false) as kfConfigMeta;
        // Without a cross-server config for this server ID, the controller shows page 0. Its
        // description is SeasonText2 when a server merge is needed and SeasonText otherwise.
        if (kfDB == null)
        {
            ctCrossServer.selectedIndex = 0;
            if (SeasonModel.Instance.CheckIsNeedMergeServer())
            {
                _desNoCross.text = curSeasonMeta.SeasonText2;
            }
            else
            {
                _desNoCross.text = curSeasonMeta.SeasonText;
            }
            return;
        }

        ctCrossServer.selectedIndex = 1;

        string zoneStr = "";
        // Groups are joined with "," and the server names inside a group with "-". For example,
        // ZoneArea [[1,2],[3]] with names A, B and C gives "A-B,C". A server ID with no name
        // config adds nothing, but its "-" separator is still added.
        for (int i = 0; i < kfDB.ZoneArea.Count; i++)
        {
            if (i > 0)
            {
                zoneStr += ",";
            }

            List<int> kfServerIds = kfDB.ZoneArea[i];
            string kfServerStr = "";
            for (int j = 0; j < kfServerIds.Count; j++)
            {
                int kfSeverId = kfServerIds[j];
                if (j > 0)
                {
                    kfServerStr += "-";
                }

                KfSeverNameMeta meta = DaoManager.Instance.Query(DBName.KfSeverNameDB, kfSeverId) as KfSeverNameMeta;
                if (meta != null)
                {
                    kfServerStr += meta.Display;
                }
            }

            zoneStr += kfServerStr;
        }

        txtCrossServer.text = LanguageManager.GetFormat("Season_71", zoneStr);
        txtCrossZone.text = LanguageManager.GetFormat("Season_72", kfDB.ZoneName);
        if (SeasonModel.Instance.CheckIsNeedMergeServer())
        {
            _desCross.text = curSeasonMeta.SeasonText2;
        }
        else
        {
            _desCross.text = curSeasonMeta.SeasonText;
        }
    }

    private void OnClickEnter()
    {
        // Clicks are ignored while either transition is playing, so the hide sequence cannot start
        // twice or cut into the show.
        if (tsHide.playing || tsShow.playing)
        {
            return;
        }

        // SeasonView is opened and this panel is hidden only in the completion callback, after the
        // hide animation has finished.
        tsHide.Play(() =>
        {
            UIMgr.Instance.ShowPanel(UIDefine.SeasonView);
            Hide();
        });
    }
}
