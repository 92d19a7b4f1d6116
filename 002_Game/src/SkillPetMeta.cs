/*
 * Represents one level of a pet skill. Init reads the per-level columns (cooldown, required level,
 * passive properties, text parameters, combat value and item lists) and looks up the shared
 * PetSkillBaseMeta by SkillID. Most display and combat getters just forward to that base meta.
 * Init therefore has to run before any forwarding getter is read, because until then the base
 * reference is null. SkillText combines both sources and caches its result.
 */
using System.Collections.Generic;
using LitJson;

public class SkillPetMeta : SkillMeta
{
    private PetSkillBaseMeta _petSkillBaseMeta;
        
    public override string Name {
        get
        {
            return _petSkillBaseMeta.Name;
        }
    }

    public override string Icon
    {
        get { return _petSkillBaseMeta.Icon; }
    }

    public override SkillTriggerType TriggerType {
        get { return _petSkillBaseMeta.TriggerType; }
    }

    public override  EnumElementProperty ElementType {
        get { return _petSkillBaseMeta.ElementType; }
    }

    public override  SkillSelectType SelectType {
        get { return _petSkillBaseMeta.SelectType; }
    }

    public override EnumSkillTargetType TargetType
    {
        get { return _petSkillBaseMeta.TargetType; }
    }
    public override  float SkillDistance {
        get { return _petSkillBaseMeta.SkillDistance; }
    }

    public override  float BulletSpeed {
        get { return _petSkillBaseMeta.BulletSpeed; }
    }

    public override  List<ReleaseAudioInfo> ListReleaseAudioInfo {
        get { return _petSkillBaseMeta.ListReleaseAudioInfo; }
    }

    public override  List<int> ReleaseEffs {
        get { return _petSkillBaseMeta.ReleaseEffs; }
    }

    public override  List<int> BulletEff {
        get { return _petSkillBaseMeta.BulletEff; }
    }

    public override  int BeHitEff {
        get { return _petSkillBaseMeta.BeHitEff; }
    }

    /// <summary>
    /// Not forwarded, so a pet skill always reports zero shake.
    /// </summary>
    public override  float Shake {
        get { return 0; }
    }
    
    public override string AnimationName
    {
        get { return _petSkillBaseMeta.AnimationName; }
    }

    public override float AnimationSpeed
    {
        get { return _petSkillBaseMeta.AnimationSpeed; }
    }
    
    public EnumSkillEffectType EffectType
    {
        get { return _petSkillBaseMeta.EffectType; }
    }

    /// <summary>
    /// 综合影响范围 米
    /// </summary>
    public float CommandRange
    {
        get { return _petSkillBaseMeta.CommandRange; }
    }
    
    /// <summary>
    /// 宠物技能UI品质
    /// </summary>
    public int Quality
    {
        get
        {
            return _petSkillBaseMeta.Quality;
        }
    }
    
    public float ComboCD
    {
        get { return _petSkillBaseMeta.ComboCD; }
    }

    /// <summary>
    /// 能量消耗
    /// </summary>
    public int NeedHunger
    {
        get { return _petSkillBaseMeta.NeedHunger; }
    }

    /// <summary>
    /// 需要宠物等级
    /// </summary>
    public int NeedLv
    {
        get;
        private set;
    }

    /// <summary>
    /// 宠物天赋属性
    /// </summary>
    public Dictionary<int, int> PassiveProperty
    {
        get;
        private set;
    }

    /// <summary>
    /// 技能说明
    /// </summary>
    public override string SkillText
    {
        get
        {
            // The text is built once and cached in _skillText, but while the result is empty it is
            // rebuilt on every read.
            if (string.IsNullOrEmpty(_skillText))
            {
                if (!string.IsNullOrEmpty(SkillTextParam))
                {
                    // Parameters fill the base text's placeholders in order, so "10,20" puts 10 in
                    // {0} and 20 in {1}.
                    _skillText = string.Format(_petSkillBaseMeta.SkillText, SkillTextParam.Split(','));
                }
                else if (TriggerType == SkillTriggerType.Passive)
                {
                    // The break means only the first dictionary entry is used. Its key selects the
                    // attribute display name for {0}, and the key with its value gives the
                    // formatted amount for {1}. An empty dictionary leaves the text empty.
                    foreach (var kv in PassiveProperty)
                    {
                        AttributeDisplayMeta meta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, kv.Key, true) as AttributeDisplayMeta;
                        _skillText = string.Format(_petSkillBaseMeta.SkillText, meta.Display,
                            Singleton<ToolManager>.Instance.GetPropValueById((PropCode) kv.Key, kv.Value));
                    
                        break;
                    }
                }
                else
                {
                    // Neither parameters nor a passive property apply, so the base text is used as
                    // is.
                    _skillText = _petSkillBaseMeta.SkillText;
                }
            }

            return _skillText;
        }
    }

    public override string SkillTextParam
    {
        get;protected set;
    }

    /// <summary>
    /// 技能额外定制战力
    /// </summary>
    public int FixCombat
    {
        get;
        private set;
    }

    /// <summary>
    /// 升级所需材料
    /// </summary>
    public List<ItemInfo> NeedMaterials
    {
        get;
        private set;
    }
    
    /// <summary>
    /// 状态技能不可升级需要的返回道具
    /// </summary>
    public List<ItemInfo> ReturnItem
    {
        get; protected set;
    }
    
    /// <summary>
    /// An empty string marks the text as not yet built.
    /// </summary>
    private string _skillText = string.Empty;

    public override void Init(JsonData jsonData)
    {
        Type = EnumSkillType.Pet;
        SkillID = (int) jsonData["SkillID"];
        Lv = (int) jsonData["Lv"];

        // Looked up outside the try block, so a failure in the query itself is not caught here.
        // The 'as' cast yields null if the result is not a PetSkillBaseMeta.
        _petSkillBaseMeta = Singleton<DaoManager>.Instance.Query(DBName.PetSkillBaseDB, SkillID, true) as PetSkillBaseMeta;
        try
        {
            // Cd is in milliseconds, so 2000 becomes 2 seconds.
            Cd = (int) jsonData["Cd"] * 0.001f;
            NeedLv = (int) jsonData["NeedLv"];
            // The passive property string is split into an int-to-int dictionary, with ';' and ':'
            // as its two separators.
            PassiveProperty =
                Singleton<ToolManager>.Instance.ConverStringToDicInt((string) jsonData["PassiveProperty"], ";", ":");
            SkillTextParam = (string) jsonData["SkillTextParam"];
            FixCombat = (int) jsonData["FixCombat"];
            NeedMaterials =
                Singleton<ToolManager>.Instance.ConvertStringToItemInfoList((string) jsonData["NeedMaterials"], ":", ",", false);
            // Uses ',' and ':' as separators, passed in the reverse order from NeedMaterials
            // above.
            ReturnItem =
                Singleton<ToolManager>.Instance.ConvertStringToItemInfoList((string) jsonData["ReturnItem"], ",", ":", false);
        }
        catch (System.Exception e)
        {
            Logger.LogError(string.Format("宠物技能表解析错误,请策划修改 id{0} lv{1} \n{2}",SkillID,Lv,e.Message));
        }
    }
}
