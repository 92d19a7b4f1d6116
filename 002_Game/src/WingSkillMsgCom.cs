/*
 * Shows the detail panel for one wing skill and lets the player upgrade it. SetData stores the
 * skill id and queries up to three SkillDB rows: level 1 for the icon and name, the current level
 * for its description, and the next level for its description and costs. It then keeps the
 * next-level row in _nextSkillMeta. That row drives the rest: CheckPrecondition tests unlock rules
 * against it, SetPreMsg explains unmet rules, and OnClickBtnUse validates again with tips before
 * sending the upgrade request. ReSetData repeats SetData with the stored id.
 */
using System.Collections.Generic;
using FairyGUI;
using System.Text;


public class WingSkillMsgCom : GComponent{
    public const string URL = "ui://Wing/WingSkillMsgCom";
    
    WingSkillPackgeObjCom.WingSkillBtn _objSkillBtn;
    GTextField _name;
    GTextField _level;
    GTextField _txtUnlock;
    GLabel _msg;
    GList _costList;
    
    GButton _btnUse;
   
    /// <summary>
    /// SetData uses three pages: 0 when an upgrade is possible, 1 when there is no next level, and
    /// 2 when unlock conditions are not met.
    /// </summary>
    Controller _cLvUp;

    /// <summary>
    /// Null when the skill has no next level. It is set at the end of SetData and read by
    /// CheckPrecondition, SetPreMsg and OnClickBtnUse.
    /// </summary>
    SkillPlayerMeta _nextSkillMeta;
    int _skillId;
  
    public override void ConstructFromXML(FairyGUI.Utils.XML xml){
        _objSkillBtn = new WingSkillPackgeObjCom.WingSkillBtn(GetChild("objSkillBtn").asCom);
        _name = GetChild("name").asTextField;
        _level = GetChild("level").asTextField;
        _txtUnlock = GetChild("txtUnlock").asTextField;
        _msg = GetChild("msg").asLabel;
        _costList = GetChild("costList").asList;
        _btnUse = GetChild("btnUse").asButton;
        _cLvUp = GetController("cLvUp");
        
        _btnUse.onClick.Add(OnClickBtnUse);
    }

    public void ReSetData(){
        SetData(_skillId);
    }
    
    public void SetData(int skillId){
        _skillId = skillId;

        int skillLevel = Singleton<SkillModule>.Instance.GetSkillDataLevel(skillId); 
        int nextLevel = skillLevel + 1; 

        SkillPlayerMeta curSkillMeta = null;
        SkillPlayerMeta hadSkillMeta = null;
        SkillPlayerMeta nextSkillMeta = null;

        //base
        GameData find = new GameData();
        find["skillId"] = skillId;
        find["level"] = 1;
        curSkillMeta = Singleton<DaoManager>.Instance.Query(DBName.SkillDB, find) as SkillPlayerMeta;

        //had
        if(skillLevel != 0){
            find["level"] = skillLevel;
            hadSkillMeta = Singleton<DaoManager>.Instance.Query(DBName.SkillDB, find) as SkillPlayerMeta;
        }
        
        //next
        if(hadSkillMeta == null || nextLevel <= hadSkillMeta.MaxLevel){
            find["level"] = nextLevel;
            nextSkillMeta = Singleton<DaoManager>.Instance.Query(DBName.SkillDB, find) as SkillPlayerMeta;
        }
        
        // The message holds the current level's text, then two blank lines, then the next level's
        // text. Either part is skipped when its row is null.
        StringBuilder sb = new StringBuilder();
        if(hadSkillMeta != null){
            sb.AppendLine(LanguageManager.GetFormat("Skill_18", skillLevel));
            sb.AppendLine(hadSkillMeta.SkillText);
            sb.AppendLine();
            sb.AppendLine();
        }
        if(nextSkillMeta != null){
            sb.AppendLine(LanguageManager.GetFormat("Skill_19", nextLevel));
            sb.AppendLine(nextSkillMeta.SkillText);
          
           Singleton<UIHelper>.Instance.SetItemList(_costList, nextSkillMeta.WingSkillMeta.UpgradeConsume);
        }
        
        _objSkillBtn.icon.url = Singleton<SkillModule>.Instance.GetSkillIconPath(curSkillMeta.Icon);
        _name.text = curSkillMeta.Name;
        _level.text = LanguageManager.GetFormat("Guild_Ui_9", skillLevel);
        _msg.title = sb.ToString();

        _nextSkillMeta = nextSkillMeta;

        // CheckPrecondition returns false only when _nextSkillMeta is non-null, so SetPreMsg in
        // the else branch has a row to read. With no next level the check passes and page 1 is
        // shown.
        if(CheckPrecondition(false)){
            _cLvUp.selectedIndex = nextSkillMeta != null ? 0 : 1;
        }else{
            _cLvUp.selectedIndex = 2; //不满足解锁条件
            SetPreMsg();
        }
    }

    //设置前置点解锁条件提示
    void SetPreMsg(){
        // A Precondition list is read as follows. Entry 0 is 0 for a rule on the main skill;
        // otherwise entries 0 and 1 are turned into a tree id by ConvertWingSkillTreeId. Entry 2
        // is the required level. An empty list leaves only the hero-level rule, which is shown in
        // red.
        WingSkillMeta meta = _nextSkillMeta.WingSkillMeta;
        List<int> precondition = meta.Precondition;
        int skillId = 0;
        if(precondition.Count == 0){
            _txtUnlock.text = string.Format("[color=#ff0000]{0}[/color]", LanguageManager.GetFormat("Posture_1", _nextSkillMeta.NeedLv));
            return;
        }
        // For a rule on the main skill, a main skill points at itself and any other skill points
        // at its MainSkillGroup.
        if(precondition[0] == 0){
            if(meta.IsMainSkill == true){
                skillId = meta.SkillID;
            }else{
                skillId = meta.MainSkillGroup;
            }
        }else{
            int treeID = Singleton<WingModel>.Instance.ConvertWingSkillTreeId(precondition[0], precondition[1]);
            // If the group or the tree id is missing, skillId stays 0 and the unlock text is not
            // rewritten.
            if(Singleton<WingModel>.Instance.dicWingSkillTree.TryGetValue(meta.MainSkillGroup, out var tempDic)){
                tempDic.TryGetValue(treeID, out skillId);
            }
            
        }

        if(skillId != 0){
            int level = precondition[2]; 
            GameData find = new GameData();
            find["skillId"] = skillId;
            find["level"] = level;
            var skillMeta = Singleton<DaoManager>.Instance.Query(DBName.SkillDB, find) as SkillPlayerMeta;
           
            StringBuilder sb = new StringBuilder();
            // Each line is red when the rule is unmet and #529049 when it is met. The hero-level
            // line is appended only when NeedLv is non-zero.
            if(Singleton<SkillModule>.Instance.GetSkillLevel(skillId) < level){
                sb.Append(string.Format("[color=#ff0000]{0}[/color]", LanguageManager.GetFormat("Posture_2", skillMeta.Name, level)));
            }else{
                sb.Append(string.Format("[color=#529049]{0}[/color]", LanguageManager.GetFormat("Posture_2", skillMeta.Name, level)));
            }
            
            if(_nextSkillMeta.NeedLv != 0){
                sb.AppendLine();
                if(Singleton<HeroModel>.Instance.GetLevel() < _nextSkillMeta.NeedLv){
                    sb.Append(string.Format("[color=#ff0000]{0}[/color]", LanguageManager.GetFormat("Posture_1", _nextSkillMeta.NeedLv)));
                }else{
                    sb.Append(string.Format("[color=#529049]{0}[/color]", LanguageManager.GetFormat("Posture_1", _nextSkillMeta.NeedLv)));
                }
            }
            
            _txtUnlock.text = sb.ToString();
        }
    }
    
    /// <summary>
    /// Returns true when there is no next level. Otherwise each rule is checked against the
    /// player's skill levels from GetSkillDataLevel, and a missing group or tree entry counts as
    /// unmet and logs a configuration error. showTips shows the same tip for each precondition
    /// failure, but the hero-level check at the end sets false without any tip.
    /// </summary>
    bool CheckPrecondition(bool showTips){
        bool result = true;
        if(_nextSkillMeta != null){
            WingSkillMeta meta = _nextSkillMeta.WingSkillMeta;
            List<int> precondition = meta.Precondition;
            if(precondition.Count > 0){
                if(precondition[0] == 0){ //前置为主技能
                    int skillId = -1;
                    if(meta.IsMainSkill == true){
                        skillId = meta.SkillID;
                    }else{
                        skillId = meta.MainSkillGroup;
                    }
                    
                    // Example: with entry 2 equal to 3, a prerequisite at level 2 fails and one at
                    // level 3 passes.
                    int level = Singleton<SkillModule>.Instance.GetSkillDataLevel(skillId);
                    if(level < precondition[2]){
                        result = false;
                        if(showTips)
                            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("WingError_14"));
                    }
                }else{
                    if(Singleton<WingModel>.Instance.dicWingSkillTree.TryGetValue(meta.MainSkillGroup, out var tempDic)){
                        int treeID = Singleton<WingModel>.Instance.ConvertWingSkillTreeId(precondition[0], precondition[1]);
                        if(tempDic.TryGetValue(treeID, out  int skillId) && skillId != 0){
                            int level = Singleton<SkillModule>.Instance.GetSkillDataLevel(skillId);
                            if(level < precondition[2]){
                                result = false;
                                if(showTips)
                                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("WingError_14"));
                            }
                        }else{
                            result = false;
                            if(showTips)
                                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("WingError_14"));
                            Logger.LogError("翅膀技能配置错误，找不到前置技能信息");
                        }
                    }else{
                        result = false;
                        if(showTips)
                            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("WingError_14"));
                        Logger.LogError("翅膀技能配置错误，找不到前置技能信息");
                    }
                }
            }

            if(Singleton<HeroModel>.Instance.GetLevel() < _nextSkillMeta.NeedLv){
                result = false;
            }
        }
        return result;
    }
    
    /// <summary>
    /// Checks run in order. With no next level it shows the max-level tip. Next come the unlock
    /// rules with tips, then each UpgradeConsume item, stopping at the first one CheckItemCount
    /// rejects. Only when all pass is the request sent with the next-level row's SkillID.
    /// </summary>
    void OnClickBtnUse(EventContext context){
        if(_nextSkillMeta == null){
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("SkillView_SkillLevelMax");
            return;
        }

        if(!CheckPrecondition(true))
            return;

        //检查升级消耗是否足够
        WingSkillMeta meta = _nextSkillMeta.WingSkillMeta;
        for(int i =0; i<meta.UpgradeConsume.Count; i++){
            ItemInfo costItem  = meta.UpgradeConsume[i];
            if(!Singleton<ItemModel>.Instance.CheckItemCount(costItem.itemId, costItem.itemCount, true)){
                return;
            }
        }

        Singleton<WingModule>.Instance.SendWingSkillUpgrade(_nextSkillMeta.SkillID);
    }
}
