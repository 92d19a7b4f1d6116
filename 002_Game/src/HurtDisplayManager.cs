/*
 * Shows floating combat numbers over entities, using pooled labels on the SceneTop UI layer.
 * AddHurt filters out values that are not shown for the hit entity. It then plays the number at
 * once, or queues it if the hero is the attacker and a hero number was shown within the last 0.15
 * s of server time. A callback registered with TimeManager in Awake drains that queue one entry at
 * a time under the same 0.15 s spacing. PlayHurt picks text, font and colour by hurt type and by
 * who is involved, places the label near the target, and returns it to the pool when its
 * transition ends.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

public class HurtDisplayManager : MonoSingleton<HurtDisplayManager>
{
    //伤害文本管理类
    private GComponent view;

    /// <summary>
    /// Hidden labels ready for reuse; Put hides a label before pushing it and Get shows it after
    /// popping.
    /// </summary>
    private Stack<HurtObj> hurtPool = new Stack<HurtObj>();
    private void Awake()
    {
        view = MonoSingleton<UIMgr>.Instance.GetLayerComponent(UILayerType.SceneTop);
        // This callback and AddHurt both read and write _heroHurtTime, so queued and direct hero
        // numbers share one spacing. Example: with the last hero number shown at 10.00, a run at
        // 10.10 returns because 0.10 is not above 0.15. A run at 10.20 dequeues one entry, plays
        // it and sets the time to 10.20.
        Singleton<TimeManager>.Instance.StartTimer(0, 0.05f, (float t, bool b) =>
            {
                if (Singleton<TimeManager>.Instance.ServerTimeSecDouble - _heroHurtTime <= 0.15f) return;
                if (hurtDatas.Count == 0)
                {
                    return;
                }
                _heroHurtTime = Singleton<TimeManager>.Instance.ServerTimeSecDouble;
                HurtData dt = hurtDatas.Dequeue();
                PlayHurt(dt.beHiter, dt.attacker, dt.type, dt.value, dt.skillID, dt.ele);
            }, true);


    }

    /// <summary>
    /// Numbers with the hero as attacker that the spacing rule held back; they are played in
    /// arrival order.
    /// </summary>
    private Queue<HurtData> hurtDatas = new Queue<HurtData>();
    /// <summary>
    /// Server time in seconds of the last hero number shown, whether it came from the queue or
    /// directly from AddHurt.
    /// </summary>
    private double _heroHurtTime;

    HurtObj Get()
    {
        HurtObj hurtObj;
        if (hurtPool.Count > 0)
        {
            hurtObj = hurtPool.Pop();
        }
        else
        {
            GLabel gLabel = UIPackage.CreateObject("Common", "objHurt") as GLabel;
            // Not touchable, so floating numbers do not intercept input on the layer.
            gLabel.touchable = false;
            // Added to the layer only once at creation; reuse just toggles visibility.
            view.AddChild(gLabel);
            hurtObj = new HurtObj(gLabel);
        }
        hurtObj.gLable.visible = true;
        return hurtObj;
    }

    void Put(HurtObj obj)
    {
        obj.gLable.visible = false;
        hurtPool.Push(obj);
    }

    public void AddHurt(Entity beHiter, Entity attacker, EnumHurtType type, long value, int skillID, EnumElementProperty ele = EnumElementProperty.None)
    {
        // In photo mode nothing is shown or queued.
        if (Singleton<GlobalModel>.Instance.isOpenPhotoMode) return; //拍照模式直接返回

        // Null or destroyed targets are dropped before any other filtering.
        if (beHiter == null || beHiter.isDestroy)
        {
            return;
        }

        //怪物只显示部分类型的数值
        if (beHiter.objType == ObjType.Monster)
        {
            // Numbers on monsters are limited to HP, Miss, Critical and Rebound, so MP and Shield
            // values on monsters are dropped.
            if (type != EnumHurtType.HP && type != EnumHurtType.Miss && type != EnumHurtType.Critical && type != EnumHurtType.Rebound)
            {
                return;
            }
        }
        //不是主角的数值，一律抛弃
        else if (!beHiter.isHero)
        {
            // Non-hero targets that are not players, such as pets or NPCs, get no numbers.
            if (beHiter.objType != ObjType.Player)
            {
                return;
            }
            else
            {
                // For other players, a null attacker lets every value through, and a monster or
                // pet attacker is kept only if its master is the hero. A non-hero attacker without
                // a pet component is dropped for negative values; this also applies to a
                // hero-owned monster that has no pet component. Positive and zero values pass.
                if (attacker != null)
                {
                    ComMonster monsterCom = attacker.GetComponent<ComMonster>(false);
                    ComPet petCom = attacker.GetComponent<ComPet>(false);
                    if (monsterCom != null)
                    {
                        Entity master = monsterCom.GetMaster();
                        if (master == null || !master.isHero)
                        {
                            return;
                        }
                    }

                    //宠物主人是英雄，显示伤害
                    if (petCom != null)
                    {
                        Entity master = petCom.GetMaster();
                        if (master == null || !master.isHero)
                        {
                            return;
                        }
                    }
                    else if (!attacker.isHero && value < 0)
                    {
                        return;
                    }
                }
            }
        }

        // Only numbers caused directly by the hero are spaced; hero-summoned attackers and all
        // other attackers play immediately.
        if (attacker != null && attacker.isHero)
        {
            if (Singleton<TimeManager>.Instance.ServerTimeSecDouble - _heroHurtTime <= 0.15f)
            {
                hurtDatas.Enqueue(new HurtData(beHiter, attacker, type, value, skillID, ele));
                return;
            }
            // The number plays now, and this starts a new 0.15 s window.
            _heroHurtTime = Singleton<TimeManager>.Instance.ServerTimeSecDouble;
        }

        PlayHurt(beHiter, attacker, type, value, skillID, ele);
    }

    /// <summary>
    /// 播放飘字
    /// </summary>
    void PlayHurt(Entity beHiter, Entity attacker, EnumHurtType type, long value, int skillID, EnumElementProperty ele)
    {
        // The label is taken before the switch, so every early return must hand it back through
        // Put.
        HurtObj hurtObj = Get();
        bool isHeroSummon = false;//是否是英雄所召唤的怪物或者宠物
        ComMonster attackerMonsterCom = attacker?.GetComponent<ComMonster>(false);
        ComPet attackerPetCom = attacker?.GetComponent<ComPet>(false);
        Entity Lord = null;
        if (attackerMonsterCom != null)
        {
            Lord = attackerMonsterCom.GetMaster();
        }
        else if (attackerPetCom != null)
        {
            Lord = attackerPetCom.GetMaster();
        }
        // isHeroSummon makes numbers from the hero's monsters or pets use the hero's fonts instead
        // of grey.
        if (Lord != null && Lord.isHero)
        {
            isHeroSummon = true;
        }

        switch (type)
        {
            case EnumHurtType.HP:
                {
                    // Positive HP values show in green whoever is involved; zero and negative
                    // values take the branch below.
                    if (value > 0)
                    {
                        //display text green
                        hurtObj.SetText(value.ToString(), Color.green);
                    }
                    else
                    {
                        //主角受到或者受击者是主角
                        if (beHiter.isHero || ((attacker != null && attacker.isHero) || isHeroSummon))
                        {
                            //有属性时用属性字体，否则用普通字体
                            if (ele != EnumElementProperty.None)
                            {
                                // The element font also passes ele, so the element controller
                                // switches to that element's page.
                                hurtObj.SetText(value.ToString(), EnumHurtFont.Ele, ele);
                            }
                            else
                            {
                                hurtObj.SetText(value.ToString(), EnumHurtFont.Com, ele);
                            }
                        }
                        //主角打或者受主角打怪物受击
                        else
                        {
                            hurtObj.SetText(value.ToString(), Color.gray);
                        }
                    }
                }
                break;
            case EnumHurtType.MP:
                hurtObj.SetText(value.ToString(), Color.blue);
                break;
            case EnumHurtType.Miss:
                hurtObj.SetText(value.ToString(), EnumHurtFont.Miss, EnumElementProperty.None);
                break;
            case EnumHurtType.Critical:
                // Critical follows the same colour rules as HP, but uses the critical font in
                // place of the common or element fonts.
                if (value > 0)
                {
                    hurtObj.SetText(value.ToString(), Color.green);
                }
                else
                {
                    if (beHiter.isHero || ((attacker != null && attacker.isHero) || isHeroSummon))
                    {
                        hurtObj.SetText(value.ToString(), EnumHurtFont.Critical, EnumElementProperty.None);
                    }
                    else
                    {
                        hurtObj.SetText(value.ToString(), Color.gray);
                    }
                }
                break;
            case EnumHurtType.Rebound:
                hurtObj.SetText(LanguageManager.GetFormat("Battle_Rebound", value.ToString()), Color.yellow);
                break;
            case EnumHurtType.Shield:
                {
                    // On the hero, shield gains and losses use different text keys. On other
                    // targets gains are not shown, and the label goes straight back to the pool.
                    if (beHiter.isHero)
                    {
                        if (value > 0)
                            hurtObj.SetText(LanguageManager.GetFormat("Battle_Shield_3", Mathf.Abs(value)), EnumHurtFont.shield, EnumElementProperty.None);
                        else
                            hurtObj.SetText(LanguageManager.GetFormat("Battle_Shield_1", Mathf.Abs(value)), EnumHurtFont.shield, EnumElementProperty.None);
                    }
                    else
                    {
                        if (value > 0)
                        {
                            Put(hurtObj);
                            return;
                        }

                        hurtObj.SetText(LanguageManager.GetFormat("Battle_Shield_2", Mathf.Abs(value)), EnumHurtFont.shield, EnumElementProperty.None);
                    }
                    break;
                }

            default:
                Logger.LogError(string.Format("未处理的伤害类型:{0}", type));
                break;
        }

        // A random horizontal offset between -0.5 and 0.5 world units spreads out numbers that
        // land at the same moment. The UI offset raises the label to three quarters of the model
        // height, for example 1.5 for a model 2 units tall.
        Vector3 tempP = new Vector3(beHiter.GetPos().x + Random.Range(-0.5f, 0.5f), beHiter.GetPos().y, beHiter.GetPos().z);
        Singleton<ToolManager>.Instance.SetUIPositionByTarget(hurtObj.gLable, tempP, new Vector3(0, beHiter.GetModelSize().y * 0.75f, 0));

        Transition transition = null;
        if (type == EnumHurtType.Critical)
        {
            // Transitions whose names start with ts are used when the hero is hit, those starting
            // with to for every other target; each label carries both sets.
            transition = beHiter.isHero ? hurtObj.tsBaoJi : hurtObj.toBaoJi;
        }
        else if (type == EnumHurtType.Shield)
        {
            transition = beHiter.isHero ? hurtObj.tsShield : hurtObj.toShield;
        }
        else
        {
            transition = beHiter.isHero ? hurtObj.tsShow : hurtObj.toShow;
        }
        // Put runs when the transition completes, so a label stays out of the pool for the whole
        // animation.
        transition.Play(() =>
        {
            Put(hurtObj);
        });
    }

    /// <summary>
    /// Snapshot of the AddHurt arguments, kept while a hero number waits in the queue.
    /// </summary>
    class HurtData
    {
        public Entity beHiter;
        public Entity attacker;
        public EnumHurtType type;
        public long value;
        public int skillID;
        public EnumElementProperty ele;

        public HurtData(Entity beHiter, Entity attacker, EnumHurtType type, long value, int skillID, EnumElementProperty ele)
        {
            this.beHiter = beHiter;
            this.attacker = attacker;
            this.type = type;
            this.value = value;
            this.skillID = skillID;
            this.ele = ele;
        }
    }

    /// <summary>
    /// Wraps one pooled label, together with the text fields, controllers and transitions looked up
    /// once from its package component.
    /// </summary>
    class HurtObj
    {
        public GLabel gLable { get; set; }
        public GTextField com { get; set; }
        public GTextField skill { get; set; }
        public GTextField critical { get; set; }
        public GTextField pro { get; set; }
        public GTextField shield { get; set; }
        public Controller cFont { get; set; }
        public Controller cEle { get; set; }
        public Transition tsShow { get; set; }
        public Transition tsBaoJi { get; set; }
        public Transition tsEle { get; set; }
        public Transition toShow { get; set; }
        public Transition toBaoJi { get; set; }
        public Transition toEle { get; set; }
        public Transition tsShield { get; set; }
        public Transition toShield { get; set; }

        public HurtObj(GLabel _gLabel)
        {
            gLable = _gLabel;
            // Each text field is found inside the label's title child, and cFont and cEle are read
            // from that same child.
            com = gLable.GetChild("title").asLabel.GetChild("com").asRichTextField;
            skill = gLable.GetChild("title").asLabel.GetChild("skill").asRichTextField;
            critical = gLable.GetChild("title").asLabel.GetChild("critical").asRichTextField;
            pro = gLable.GetChild("title").asLabel.GetChild("pro").asRichTextField;
            shield = gLable.GetChild("title").asLabel.GetChild("shield").asRichTextField;
            cFont = gLable.GetChild("title").asLabel.GetController("cFont");
            cEle = gLable.GetChild("title").asLabel.GetController("cEle");
            tsShow = gLable.GetTransition("tsShow");
            tsBaoJi = gLable.GetTransition("tsBaoJi");
            tsEle = gLable.GetTransition("tsEle");
            toShow = gLable.GetTransition("toShow");
            toBaoJi = gLable.GetTransition("toBaoJi");
            toEle = gLable.GetTransition("toEle");
            tsShield = gLable.GetTransition("tsShield");
            toShield = gLable.GetTransition("toShield");
        }

        public void SetText(string text, Color color)
        {
            cFont.selectedIndex = 0;
            gLable.title = text;
            gLable.titleColor = color;
        }

        public void SetText(string text, EnumHurtFont enumHurtFont = EnumHurtFont.None, EnumElementProperty ele = EnumElementProperty.None)
        {
            // Writes the text into the field for the chosen font, then sets both controllers from
            // the enum values. EnumHurtFont and EnumElementProperty values must therefore match
            // the page order of cFont and cEle.
            if (enumHurtFont == EnumHurtFont.None)
            {
                gLable.title = text;
            }
            else if (enumHurtFont == EnumHurtFont.Com)
            {
                com.text = text;
            }
            else if (enumHurtFont == EnumHurtFont.Skill)
            {
                skill.text = text;
            }
            else if (enumHurtFont == EnumHurtFont.Critical)
            {
                critical.text = text;
            }
            else if (enumHurtFont == EnumHurtFont.Ele)
            {
                pro.text = text;
            }
            else if (enumHurtFont == EnumHurtFont.shield)
            {
                shield.text = text;
            }

            cEle.selectedIndex = (int)ele;
            cFont.selectedIndex = (int)enumHurtFont;
        }

    }

}
