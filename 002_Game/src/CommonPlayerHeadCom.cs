/*
 * A round player head. SetData loads the portrait for a job and sex and sets what a click does.
 * The click does nothing when the name matches the local hero's name. Otherwise it opens either
 * the chat player-options panel or the player tips. The monster overload loads a monster portrait
 * and removes click handling.
 */
using FairyGUI;
using FairyGUI.Utils;
using Proto;
using UnityEngine;

public class CommonPlayerHeadCom : GComponent
{
    public const string URL = "ui://Common/CommonPlayerHeadCom";
    
    private GLoader _loaderIcon;

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);
        _loaderIcon = GetChild("icon").asLoader;
    }

    public void SetData(EnumJob job, EnumSex sex, bool isAllowClick = false, string playerName = "", int level = 0,
        bool checkKF = false, string playerId = "", bool localBlack = false)
    {
        _loaderIcon.url = Singleton<ToolManager>.Instance.GetRoleHead(job, sex);
        if (isAllowClick)
        {
            // The local player is recognised by name alone.
            if (playerName == Singleton<HeroModel>.Instance.GetHeroName())
            {
                onClick.Clear();
            }
            else
            {
                // Set replaces any earlier handler, and the lambda captures this call's arguments,
                // so a reused head always acts on its latest data.
                onClick.Set(() =>
                {
                    // The options panel opens when the cross-server check is requested and the
                    // current map is not a cross-server one, or when localBlack is set. Every
                    // other case shows the player tips, which also receive the level.
                    if ((checkKF && !Singleton<MapModel>.Instance.IsKFMap()) ||
                        localBlack)
                    {
                        UIMgr.Instance.ShowPanel(UIDefine.ChatTipPlayerOptView, 0, false,
                            new PlayerInfo()
                            {
                                playerId = playerId,
                                playerName = playerName,
                                sex = sex,
                                job = job
                            });
                    }
                    else
                    {
                        Singleton<ToolManager>.Instance.ShowPlayerTips(job, sex, playerName, level, playerId);
                    }
                });
            }
        }
        else
        {
            onClick.Clear();
        }
    }

    public void SetData(int monsterId)
    {
        _loaderIcon.url = Singleton<ToolManager>.Instance.GetMonsterHead(monsterId);
        // Clears the handler so a click left over from an earlier player SetData cannot fire.
        onClick.Clear();
    }
}
