/*
 * Shows another player or the hero as the current target: head icon, name, level, HP and SD bars,
 * and a combat score. SetTarget stores the entity and fills the widgets. UpdateHpMp applies later
 * HP and SD property changes, and UpdateCurScore chooses where the score comes from. During a
 * challenger battle, players outside the hero's team get no tips on click and have their score
 * hidden.
 */
using FairyGUI;

/// <summary>
/// 目标玩家
/// </summary>
public class ComTargetPlayer : ComTargetBase
{
    public const string URL = "ui://Main/targetPlayer";

    private GLabel objHead_target;
    private GTextField txt_name_target;
    private GTextField txt_level_target;
    private GProgressBar prog_HP_target;
    private GProgressBar prog_SD_target;
    private GGroup groupScore;

    private GList lsitTargetBuff;
    private GButton btnSwich;
    /// <summary>
    /// Set by SetTarget. Click and score handling do nothing until it is non-null.
    /// </summary>
    private Entity playerEntity;
    private GTextField curScore;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        objHead_target = GetChild("objHead_target") as GLabel;
        txt_name_target = GetChild("txt_name_target") as GTextField;
        txt_level_target = GetChild("txt_level_target") as GTextField;
        prog_HP_target = GetChild("prog_HP_target") as GProgressBar;
        prog_SD_target = GetChild("prog_SD_target") as GProgressBar;
        lsitTargetBuff = GetChild("lsitTargetBuff") as GList;
        btnSwich = GetChild("lsitTargetBuff") as GButton;
        groupScore = GetChild("groupScore").asGroup;
        
        // The click handler is bound to the whole component, so a tap anywhere on the panel can
        // open the player tips.
        asCom.onClick.Set(OnClickPlayer);
        prog_HP_target.IsCeiling = true;
        prog_SD_target.IsCeiling = true;
        curScore = GetChild("curScore").asTextField;
    }

    private void OnClickPlayer(EventContext context)
    {
        if (playerEntity == null)
        {
            return;
        }

        // In a challenger battle, a non-hero player whose id is not found in TeamModel gets no
        // tips.
        if (Singleton<ChallengerModel>.Instance.IsBattle() && playerEntity.isHero == false)
        {
            var id = playerEntity.GetComponent<ComProperty>(true).propertyData.GetStrValue(PropCode.Attr_PlayerID);
            var teamMember = Singleton<TeamModel>.Instance.GetTeamMebInfoById(id);
            if (teamMember == null)
            {
                return; //组队挑战禁止
            }
        }

        CharPropertyData propertyData = playerEntity.GetComponent<ComProperty>(true).propertyData;
        Singleton<ToolManager>.Instance.ShowPlayerTips(propertyData.GetJob(true), propertyData.GetSex(), propertyData.GetName(), propertyData.GetLevel(), propertyData.GetStrValue(PropCode.Attr_PlayerID));
    }

    public override void SetTarget(Entity target)
    {
        playerEntity = target;
        objHead_target.icon = target.GetComponent<ComChar>(true).GetHeadPath();
        CharPropertyData charPropertyData = target.GetComponent<ComProperty>(true).propertyData;
        txt_name_target.text = target.GetName();
        txt_level_target.text = LanguageManager.GetFormat("CommonLvShow", charPropertyData.GetLevel());
        prog_HP_target.max = charPropertyData.GetMaxHp();
        prog_HP_target.value = charPropertyData.GetCurHp();

        // The SD bar appears only when the target has a positive max SD; a max of 0 hides it.
        if (charPropertyData.GetMaxSd() > 0)
        {
            prog_SD_target.max = charPropertyData.GetMaxSd();
            prog_SD_target.value = charPropertyData.GetCurSd();
            prog_SD_target.visible = true;
        }
        else
        {
            prog_SD_target.visible = false;
        }

        UpdateCurScore();
    }

    /// <summary>
    /// Max and current HP, and max and current SD, each go to the matching bar. Any other code is
    /// ignored.
    /// </summary>
    public override void UpdateHpMp(PropertyData.Property obj)
    {
        if (obj.propCode == PropCode.Attr_HpMax)
        {
            prog_HP_target.max = obj.intVal;
        }
        else if (obj.propCode == PropCode.Attr_CurHp)
        {
            prog_HP_target.value = obj.intVal;
        }
        else if (obj.propCode == PropCode.Attr_SdMax)
        {
            prog_SD_target.max = obj.intVal;
        }
        else if (obj.propCode == PropCode.Attr_CurSd)
        {
            prog_SD_target.value = obj.intVal;
        }
    }

    public override void UpdateCurScore(PropertyData.Property obj = null)
    {
        if (playerEntity == null)
        {
            return;
        }

        // The hero's score comes from TaskModule's current fight score instead of an entity
        // property.
        if (playerEntity.isHero)
        {
            curScore.text = Singleton<TaskModule>.Instance.GetCurFightScore().ToString();
            groupScore.visible = true;
            return;
        }

        // Same team rule as OnClickPlayer: in a challenger battle, a player who is not a teammate
        // has the score group hidden.
        if (Singleton<ChallengerModel>.Instance.IsBattle() && playerEntity.isHero == false)
        {
            var id = playerEntity.GetComponent<ComProperty>(true).propertyData.GetStrValue(PropCode.Attr_PlayerID);
            var teamMember = Singleton<TeamModel>.Instance.GetTeamMebInfoById(id);
            if (teamMember == null)
            {
                groupScore.visible = false;
                return; //组队挑战禁止
            }
        }


        // Everyone else shows their Attr_FixCombat integer as the score.
        curScore.text = playerEntity.GetComponent<ComProperty>(true).propertyData.GetIntValue(PropCode.Attr_FixCombat)
            .ToString();
        groupScore.visible = true;
    }
}
