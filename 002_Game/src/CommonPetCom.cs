/*
 * A pet slot component. ConstructFromXML binds its child widgets and controllers by name. SetData
 * clears the slot and then fills level, star text, service state, lock state, head, element icon
 * and quality frame from a PetPropertyData. The smaller setters each change a single piece
 * afterwards.
 */
using FairyGUI;
using FairyGUI.Utils;
using Proto;

public class CommonPetCom : GComponent
{
    public const string URL = "ui://Common/CommonPetCom";
    
    private GImage _bg;             //背景
    private GLoader _que;           //品质框  UI + 星级
    private GLoader _icon;          //头像    头像icon
    private GLoader _prop;          //属性    枚举 + 属性icon
    private GTextField _lv;         //等级    20 + 等级等级
    private GTextField _star;       //星级    枚举  星级
    private Controller _ctService;    //侍战    枚举  是否出战 出战/助战
    private Controller _ctLock;    //锁定    枚举 是否锁定
    private Controller _cNone;    //出战助战  枚举 出战 助战
    private Controller _button;    //是否有选中  枚举
    
    public override void ConstructFromXML(XML xml)
    {
        _bg = GetChild("bg").asImage;
        _que = GetChild("que").asLoader;
        _icon = GetChild("icon").asLoader;
        _prop = GetChild("prop").asLoader;
        _lv = GetChild("lv").asTextField;
        _star = GetChild("star").asTextField;
        _ctService = GetController("ctService");
        _ctLock = GetController("ctLock");
        _cNone = GetController("cNone");
        _button = GetController("button");
    }
    
    public void SetData(PetPropertyData petPropertyData)
    {
        // Clearing first means a null argument leaves an empty slot rather than the previous pet's
        // data.
        Clear();
        if (petPropertyData == null)
        {
            return;
        }
        _lv.text = petPropertyData.GetPetLevel().ToString();
        _star.text = Singleton<PetModel>.Instance.GetPetQuaStarText(petPropertyData.GetGrade());

        // Service controller: 1 when the pet is in the formation, 2 when it assists, 0 otherwise.
        if (petPropertyData.IsFormation())
        {
            _ctService.selectedIndex = 1;
        }
        else if (petPropertyData.IsAssistFormation())
        {
            _ctService.selectedIndex = 2;
        }
        else
        {
            _ctService.selectedIndex = 0;
        }

        // Index 0 when IsUnLock returns true, 1 otherwise.
        _ctLock.selectedIndex = petPropertyData.IsUnLock() ? 0 : 1;

        _icon.url = petPropertyData.GetPetHead();
        _prop.url = petPropertyData.GetPetEleIcon();
        _que.url = Singleton<UIHelper>.Instance.GetPetQualityFrameUrl(petPropertyData.GetQuality());
    }
    
    public void SetSel(int index)
    {
        _button.selectedIndex = index;
    }
    
    /// <summary>
    /// Sets frame and star text from a grade value without a pet. The frame quality is the first
    /// entry of GetPetQuaStar plus one.
    /// </summary>
    public void SetQue(int que)
    {
        var queArr = Singleton<PetModel>.Instance.GetPetQuaStar(que);
        _que.url = Singleton<UIHelper>.Instance.GetPetQualityFrameUrl(queArr[0] + 1);
        _star.text = Singleton<PetModel>.Instance.GetPetQuaStarText(que);
    }
    
    public void SetNone(int index)
    {
        _cNone.selectedIndex = index;
    }
    
    public void HideLv(bool isHide)
    {
        _lv.visible = !isHide;
    }

    /// <summary>
    /// Resets the data fields only; the cNone and button controllers and the level's visibility
    /// keep their values.
    /// </summary>
    public void Clear()
    {
        _lv.text = "";
        _star.text = "";
        _ctService.selectedIndex = 0;
        _ctLock.selectedIndex = 0;
        _icon.url = "";
        _prop.url = "";
        _que.url = "";
    }

    internal void SetService(int v)
    {
        _ctService.selectedIndex = v;
    }

    internal void SetLock(int v)
    {
        _ctLock.selectedIndex = v;
    }
}
