/*
 * Drives one button of a pet's attack-skill slot, showing a lock state, an empty state, or the
 * icon and level of the skill under key 0, plus the formation mark. ConstructFromXML caches the
 * child fields and controllers, so it has to run before SetData.
 */
using FairyGUI;
using FairyGUI.Utils;
using NetCmd;

class PetAttackSkillBtnCom : GButton
{
    public const string URL = "ui://Pet/PetAttackSkillBtnCom";
    private PetPropertyData _pet;
    private int _idx;
    private GTextField _num1;
    private GTextField _num2;
    private GTextField _title;
    private GLoader _icon;
    private Controller _cFormation;
    private Controller _cLock;
    private Controller _cNull;

    public override void ConstructFromXML(XML xml)
    {
        _num1=GetChild("num1").asTextField;
        _num2=GetChild("num2").asTextField;
        _title=GetChild("title").asTextField;
        _icon=GetChild("icon").asLoader;
        _cFormation=GetController("cFormation");
        _cLock=GetController("cLock");
        _cNull = GetController("cNull");
    }

    public void SetData(PetPropertyData pet, int idx, bool isUnLock)
    {
        _pet = pet;
        _idx = idx;
        // When locked, only cLock changes, so the icon, texts and other controllers keep whatever
        // values they had before.
        if (isUnLock)
        {
            _cLock.selectedIndex = 0;
            if (pet == null)
            {
                _cNull.selectedIndex = 1;
                _cFormation.selectedIndex = 0;
            }
            else
            {
                PetSkillData data;
                // Only the skill under key 0 is shown; a pet without it gets the empty page, like
                // a missing pet.
                if (_pet.GetSkill().TryGetValue(0, out data))
                {
                    _icon.url = Singleton<PetModel>.Instance.GetSkillUrl(data.Meta.SkillID, 1);
                    _title.text = LanguageManager.GetFormat("Global_Lv",data.SkillLevel);
                    _cNull.selectedIndex = 0;
                }
                else
                {
                    _cNull.selectedIndex = 1;
                }
                _cFormation.selectedIndex = _pet.IsFormation() ? 1 : 0;
           
            }
            // Both index labels get the slot index, and only on the unlocked path.
            string str = idx.ToString();
            _num1.text =str;
            _num2.text = str;

            return;
        }

        _cLock.selectedIndex = 1;
    }
}
