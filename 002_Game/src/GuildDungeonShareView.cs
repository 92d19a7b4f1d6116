/*
 * Renders a shared dungeon result from a ParmGuildDungeonShare: the win or loss state, a result
 * sentence with guild name, date and dungeon name, and a score line with player name, damage and
 * rank. Clicking the mask hides the panel.
 */
using FairyGUI;

public class GuildDungeonShareView : UIPanelBase
{
    private MidGuildDungeonShareView _uiMid;
    private ParmGuildDungeonShare _parm;

    public override void OnInitUIMid()
    {
        _uiMid = new MidGuildDungeonShareView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
    }

    public override void OnShow(object obj = null)
    {
        // The argument must be a ParmGuildDungeonShare; the cast throws for any other type.
        _parm = (ParmGuildDungeonShare) obj;
        UpdateUI();
    }

    private void UpdateUI()
    {
        bool isWin = _parm.isWin == 1;
        _uiMid.ctResult.selectedIndex = isWin ? 0 : 1;
        // On a win, showFirstKill 1 takes precedence over isGuildDup 1, and each flag picks its
        // own text; a loss uses one text whatever the flags. Dates use the yyyy-M-d pattern, so
        // month and day have no leading zeros.
        if (isWin)
        {
            if (_parm.showFirstKill == 1)
            {
                _uiMid.txtResult.text = LanguageManager.GetFormat("GuildDungeon_43", _parm.guildName,
                    Singleton<TimeManager>.Instance.ConvertToLocolDateTime(_parm.time, "yyyy-M-d"),
                    _parm.dupName);
            }else if (_parm.isGuildDup == 1)
            {
                _uiMid.txtResult.text = LanguageManager.GetFormat("GuildDungeon_42", _parm.guildName,
                    Singleton<TimeManager>.Instance.ConvertToLocolDateTime(_parm.time, "yyyy-M-d"),
                    _parm.dupName);
            }
            else
            {
                _uiMid.txtResult.text = LanguageManager.GetFormat("GuildDungeon_46", _parm.guildName,
                    Singleton<TimeManager>.Instance.ConvertToLocolDateTime(_parm.time, "yyyy-M-d"),
                    _parm.dupName);
            }
        }
        else
        {
            _uiMid.txtResult.text = LanguageManager.GetFormat("GuildDungeon_41", _parm.guildName,
                Singleton<TimeManager>.Instance.ConvertToLocolDateTime(_parm.time, "yyyy-M-d"),
                _parm.dupName);
        }

        _uiMid.txtScore.text = LanguageManager.GetFormat("GuildDungeon_44", _parm.playerName,
            _parm.myHurt, _parm.myRank);
    }

    public override void OnClickMask()
    {
        Hide();
    }
}
