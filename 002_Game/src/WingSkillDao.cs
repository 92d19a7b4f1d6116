/*
 * Loads wing skill rows under a key packed from skill id and level. In the same pass it groups
 * rows that have a nonzero MainSkillGroup, so a whole group can be read from _dictGroup in table
 * order.
 */
#region
using System.Collections.Generic;
using LitJson;
#endregion

//翅膀主技能Meta
public class WingSkillDao : DaoBase
{
    public Dictionary<int, WingSkillMeta> _dictData = new();
    public Dictionary<int, List<WingSkillMeta>> _dictGroup = new();
    public WingSkillDao()
    {
        var jsonData = DaoManager.Instance.GetDB(DBName.WingSkillDB);
        if (jsonData != null)
        {
            for (var i = 0; i < jsonData.Count; ++i)
            {
                var meta = new WingSkillMeta();
                meta.Init(jsonData[i]);
                _dictData.Add(ConvertId(meta.SkillID, meta.Level), meta);
                // Rows with group 0 are kept out of _dictGroup.
                if (meta.MainSkillGroup != 0)
                {
                    if (_dictGroup.ContainsKey(meta.MainSkillGroup))
                    {
                        _dictGroup[meta.MainSkillGroup].Add(meta);
                    }
                    else
                    {
                        _dictGroup.Add(meta.MainSkillGroup, new List<WingSkillMeta> {meta});
                    }
                }
            }
        }
    }
    /// <summary>
    /// Example: skill 1203 at level 5 gives 120305. Levels must stay below 100, or they spill into
    /// the skill id.
    /// </summary>
    public static int ConvertId(int skillId, int level)
    {
        return skillId * 100 + level;
    }

    /// <summary>
    /// Reverses ConvertId into readable text: 120305 becomes {skillId:1203,level:5}.
    /// </summary>
    private string ParseId(int id)
    {
        var skillId = id / 100;
        id -= skillId * 100;
        return string.Format("{{skillId:{0},level:{1}}}", skillId, id);
    }

    public override IMeta Query(int key)
    {
        _dictData.TryGetValue(key, out var data);
        return data;
    }

    public override List<IMeta> QueryAll()
    {
        var metas = new List<IMeta>();
        foreach (var item in _dictData.Values) metas.Add(item);
        return metas;
    }
}
