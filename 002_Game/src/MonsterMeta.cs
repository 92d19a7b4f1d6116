/*
 * Holds one monster row from JSON: name, model id, skill, speeds, type, level and drop data. Init
 * converts scaled integers to floats and splits ElementShow on ";". It expands CommonDropGroup
 * into a flat list of item ids through the drop-common DAO. Unlike most metas here, every property
 * has a public setter, so other code can overwrite values after Init.
 */
using LitJson;
using System.Collections.Generic;

public class MonsterMeta : IMeta
{
    /// <summary>
    /// 怪物Id
    /// </summary>
    public int MonsterIdx { get; set; }

    /// <summary>
    /// 怪物名字
    /// </summary>
    public string MonsterName { get; set; }

    /// <summary>
    /// 模型id
    /// </summary>
    public int Appr { get; set; }

    public float ApprScale { get; set; }

    /// <summary>
    /// 怪物的技能
    /// </summary>
    public int BaseSkill { get; set; }

    /// <summary>
    /// 怪物头像
    /// </summary>
    public string MonsterHead { get; set; }

    /// <summary>
    /// 怪物的五行显示，正0|金1|木2|水3|火4|土5|无6
    /// </summary>
    public List<int> ElementShow { get; set; }

    /// <summary>
    /// 移动速度
    /// </summary>
    public float WalkSpeed { get; set; }
    public float RunSpeed { get; set; }

    /// <summary>
    /// 是不是跟随者
    /// </summary>
    public EnumisFollowerType FollowerType { get; set; }

    /// <summary>
    /// 攻击类型
    /// </summary>
    public int AttackType { get; set; }

    /// <summary>
    /// 怪物类型
    /// </summary>
    public EnumMonsterType MonsterType { get; set; }

    /// <summary>
    /// 怪物等级
    /// </summary>
    public int Level { get; set; }

    public List<int> DropItems { get; set; }

    /// <summary>
    /// 掉落归属
    /// </summary>
    public EnumDropBelongType DropBelongType { get; set; }

    /// <summary>
    /// 事件掉落库
    /// </summary>
    public string EventDropGroup { get; set; }

    public void Init(JsonData jsonData)
    {
        MonsterIdx = (int)jsonData["MonsterIdx"];
        MonsterName = (string)jsonData["MonsterName"];
        Appr = (int)jsonData["Appr"];
        BaseSkill = (int)jsonData["BaseSkill"];
        // ApprScale is stored in hundredths, e.g. 120 gives 1.2.
        ApprScale = (int)jsonData["ApprScale"] * 0.01f;
        MonsterHead = (string)jsonData["MonsterHead"];
        MonsterType = (EnumMonsterType)(int)jsonData["MonsterType"];
        FollowerType = (EnumisFollowerType)(int)jsonData["FollowerType"];
        // Speeds are stored in ten-thousandths, e.g. 35000 gives 3.5. RunSpeed uses the same
        // scale.
        WalkSpeed = (int)jsonData["WalkSpeed"] * 0.0001f;
        RunSpeed = (int)jsonData["RunSpeed"] * 0.0001f;
        AttackType = (int)jsonData["AttackType"];
        Level = (int)jsonData["Level"];
        DropBelongType = (EnumDropBelongType)(int)jsonData["DropBelongType"];
        ElementShow = Singleton<ToolManager>.Instance.ConvertStringToListInt((string)jsonData["ElementShow"], ";");

        DropItems = new List<int>();
        string commDrop=(string)jsonData["CommonDropGroup"];
        // The DAO is fetched before the empty check, so it is looked up even when the monster has
        // no common drops. If the DAO is not a DropCommonDao, the as-cast yields null and the loop
        // below throws.
        var commDropDao = Singleton<DaoManager>.Instance.GetDao(DBName.DropCommonDB) as DropCommonDao;
        if (!string.IsNullOrEmpty(commDrop))
        {
            // CommonDropGroup is comma-separated "groupId:weight" pairs, and only the group id is
            // used. Each group's item ids are appended in order, and duplicates across groups are
            // kept. An empty string leaves DropItems empty.
            var commDrops=commDrop.Split(',');
            foreach (var item in commDrops)
            {
                var itemStrs = item.Split(":");   //组ID,掉落权重
                var DropItemMetas= commDropDao.GetMetasByGroupId(int.Parse(itemStrs[0]));
                for (int i  = 0; i < DropItemMetas.Count; i++)
                {
                    DropItems.Add(DropItemMetas[i].ItemId);
                }
            }
        }

        EventDropGroup = (string)jsonData["EventDropGroup"];
    }
}
