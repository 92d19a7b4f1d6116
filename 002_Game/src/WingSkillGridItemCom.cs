/*
 * Shows one cell of a wing skill grid as a FairyGUI button. Construction binds two name/level text
 * pairs, an icon wrapper and seven controllers by child name. SetData fills the text and icon from
 * a skill id, and the state methods drive the controllers. SetNull, SetMain and SetBase each write
 * all seven controllers, so SetLock and the directional setters must run after them or their
 * values are overwritten. Clicks go through OnClickItem to whatever onClickAction the owner
 * assigned.
 */
using FairyGUI;

public class WingSkillGridItemCom : GButton {
    public const string URL = "ui://Wing/WingSkillGridItemCom";

  
    private GTextField _name1;
    private GTextField _level1;
    private GTextField _name2;
    private GTextField _level2;

    private WingSkillPackgeObjCom.WingSkillBtn _objSkillBtn;
    
    private Controller _cRight;
    private Controller _cDowm;
    private Controller _cLDowm;
    private Controller _cRDowm;
    private Controller _cNull;//这个格子啥都没有设置
    private Controller _cMain;//主技能格子
    private Controller _cLock;//是否解锁
  
    
   /// <summary>
   /// Invoked on every click of this cell. SetNull clears it so an empty cell does nothing when
   /// pressed, while SetMain and SetBase leave it as it was.
   /// </summary>
   public System.Action onClickAction;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml){
        _name1 = GetChild("name1").asTextField;
        _level1 = GetChild("level1").asTextField;
        _name2 = GetChild("name2").asTextField;
        _level2 = GetChild("level2").asTextField;
        _objSkillBtn = new WingSkillPackgeObjCom.WingSkillBtn(GetChild("objSkillBtn").asCom);
        _cRight = GetController("cRight");
        _cDowm = GetController("cDowm");
        _cLDowm = GetController("cLDowm");
        _cRDowm = GetController("cRDowm");
        _cNull = GetController("cNull");
        _cMain = GetController("cMain");
        _cLock = GetController("cLock");
        onClick.Add(OnClickItem);
    }

    /// <summary>
    /// The level shown is the player's current level from SkillModule, but the name and icon come
    /// from the level-1 row of SkillDB whatever that level is. Both name/level pairs receive
    /// identical text.
    /// </summary>
    public void SetData(int skillId){
        int skillLevel = Singleton<SkillModule>.Instance.GetSkillDataLevel(skillId);
        GameData find = new GameData();
        find["skillId"] = skillId;
        find["level"] = 1;
        
        var skilMeta = Singleton<DaoManager>.Instance.Query(DBName.SkillDB, find) as SkillMeta;
        _name1.text = skilMeta.Name;
        _name2.text = skilMeta.Name;
        
        _level1.text = LanguageManager.GetFormat("Guild_Ui_9", skillLevel);
        _level2.text = LanguageManager.GetFormat("Guild_Ui_9", skillLevel);

        _objSkillBtn.icon.url = Singleton<SkillModule>.Instance.GetSkillIconPath(skilMeta.Icon);
    }
    
    //空白
    public void SetNull(){
        _cMain.selectedIndex = 0;
        _cNull.selectedIndex = 1;
        _cRight.selectedIndex = 0;
        _cDowm.selectedIndex = 0;
        _cLDowm.selectedIndex = 0;
        _cRDowm.selectedIndex = 0;
        _cLock.selectedIndex = 0;
        onClickAction = null;
    }

    //主技能
    public void SetMain(){
        _cMain.selectedIndex = 1;
        _cNull.selectedIndex = 0;
        _cRight.selectedIndex = 0;
        _cDowm.selectedIndex = 0;
        _cLDowm.selectedIndex = 0;
        _cRDowm.selectedIndex = 0;
        _cLock.selectedIndex = 0;
    }

    public void SetBase(){
        _cMain.selectedIndex = 0;
        _cNull.selectedIndex = 0;
        _cRight.selectedIndex = 0;
        _cDowm.selectedIndex = 0;
        _cLDowm.selectedIndex = 0;
        _cRDowm.selectedIndex = 0;
        _cLock.selectedIndex = 0;
    }

    /// <summary>
    /// Touches only the lock controller and leaves the layout set by SetNull, SetMain or SetBase in
    /// place.
    /// </summary>
    public void SetLock(){
        _cLock.selectedIndex = 1;
    }

    /// <summary>
    /// The index goes straight to the controller, so it must be a valid page of cRight. The same
    /// holds for the three setters below.
    /// </summary>
    public void SetRight(int idx){
        _cRight.selectedIndex = idx;
    }

    public void SetDown(int idx){
        _cDowm.selectedIndex = idx;
    }
    
    public void SetLDown(int idx){
        _cLDowm.selectedIndex = idx;
    }
    
    public void SetRDown(int idx){
        _cRDowm.selectedIndex = idx;
    }


    public void OnClickItem(){
        onClickAction?.Invoke();
    }
}
