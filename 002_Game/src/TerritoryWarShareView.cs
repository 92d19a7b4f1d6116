/*
 * Shared territory war result panel. OnShow takes a ParmTerriWarShare, and UpdateUI writes its
 * fields straight to the labels, choosing the result text and ctResult page by whether result
 * equals 1. Clicking the mask hides the panel.
 */
using FairyGUI;

/// <summary>
/// 领地战分享界面
/// </summary>
public class TerritoryWarShareView : UIPanelBase
{
    public override void OnInitUIMid()
    {
        _uiMid = new MidTerritoryWarShareView(view);
    }


    public override void OnCreate(object obj=null)
    {
        InitMaskLayer();
    }

    private MidTerritoryWarShareView _uiMid;
    private ParmTerriWarShare _parm;

    public override void OnShow(object obj=null)
    {
        // This is a direct cast, so the argument must be a ParmTerriWarShare, and UpdateUI also
        // needs it to be non-null.
        _parm = (ParmTerriWarShare)obj;
        UpdateUI();
    }

    private void UpdateUI()
    {
        // The territory key is built from the current season and the carried territory id.
        long terrId = TerritoryDao.ConvertKey(Singleton<SeasonModel>.Instance.GetCurSeason(), (int)_parm.terriId);
        TerritoryMeta terriMeta = Singleton<DaoManager>.Instance.Query(DBName.TerritoryDB, terrId) as TerritoryMeta;
        // Result 1 uses the first message key and page 0, and any other value uses the second key
        // and page 1. Both messages are formatted with the guild, territory and player names.
        if (_parm.result == 1)
        {
            _uiMid.txtResult.text = LanguageManager.GetFormat("TerriTory_72", _parm.guildName, terriMeta.TerritoryName, _parm.playerName);
            _uiMid.ctResult.selectedIndex = 0;
        }
        else
        {
            _uiMid.txtResult.text = LanguageManager.GetFormat("TerriTory_73", _parm.guildName, terriMeta.TerritoryName, _parm.playerName);
            _uiMid.ctResult.selectedIndex = 1;
        }
        _uiMid.labKillNum.text = _parm.killNum.ToString();
        _uiMid.labAssist.text = _parm.assistNum.ToString();
        _uiMid.labContinuousKill.text = _parm.serialKill.ToString();
        _uiMid.labPvPScore.text = _parm.pvpScore.ToString();

        _uiMid.labScoreKill.text = _parm.killScore.ToString();
        _uiMid.labScoreDoor.text = _parm.doorScore.ToString();
        _uiMid.labScoreAssit.text = _parm.assistScore.ToString();
        _uiMid.labScoreCrystal.text = _parm.crystalScore.ToString();
        _uiMid.labScoreCollect.text = _parm.collectScore.ToString();
    }

    public override void OnClickMask()
    {
        Hide();
    }
}

/// <summary>
/// Plain data carrier for the share panel. It holds the names, territory id, result, and the counts
/// and scores shown as text.
/// </summary>
public class ParmTerriWarShare
{
    public string guildName;
    public string playerName;
    public uint terriId;
    public uint result;
    public uint killNum;
    public uint assistNum;
    public uint serialKill;
    public uint pvpScore;
    public uint killScore;
    public uint doorScore;
    public uint assistScore;
    public uint crystalScore;
    public uint collectScore;
}
