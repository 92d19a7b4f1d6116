/*
 * Loads the attribute score table keyed by a combined attribute-and-level id. For each attribute
 * it also records the list of level thresholds at which a row starts. FindRang uses those
 * thresholds to map any level to the start of its bracket, which a caller can pass through
 * ConvertId to build a Query key. Duplicate attribute/level pairs are collected into one message
 * and logged once after loading.
 */
using System;
using System.Collections.Generic;
using LitJson;
/************************************************************************************/
// 类型：属性计算规则数据库访问对象类
// 内容：
/************************************************************************************/
public class AttributeScoreDao : DaoBase
{
    //属性计算规则数据库，以类型为key存储数据
    public Dictionary<int, AttributeScoreMeta> _dictData = new Dictionary<int, AttributeScoreMeta>();
    //属性配置的等级区间
    public static Dictionary<int, List<int>> _attrRang;
    /// <summary>
    /// _attrRang is static and is reassigned here, so each new instance discards any thresholds
    /// left by an earlier one.
    /// </summary>
    public AttributeScoreDao()
    {
        //属性配置的等级区间
        _attrRang = new Dictionary<int, List<int>>();
        JsonData jd = DaoManager.Instance.GetDB(DBName.AttributeScoreDB);
        string err = "";
        if (jd != null)
        {
            int count = jd.Count;
            for (int i = 0; i < count; i++)
            {
                AttributeScoreMeta meta = new AttributeScoreMeta();
                meta.Init(jd[i]);

                //保存属性等级配置
                int convertId = ConvertId(meta.Attribute, meta.NeedLevel);
                // On a repeated pair the first row is kept and the repeat is only noted in err.
                // This also keeps the threshold list free of duplicate entries.
                if (_dictData.ContainsKey(convertId))
                    err += $"配置|AttributeScore 中属性Id{meta.Attribute}的等级区间{meta.NeedLevel}存在重复，请策划修改\n";
                else
                {
                    _dictData.Add(convertId, meta);
                    if (_attrRang.TryGetValue(meta.Attribute, out var levels))
                    {
                        levels.Add(meta.NeedLevel);
                    }
                    else
                    {
                        _attrRang.Add(meta.Attribute, new List<int>() { meta.NeedLevel });
                    }
                }
            }
        }

        if (!string.IsNullOrEmpty(err))
        {
            UnityEngine.Debug.LogError(err);
        }
    }

    /// <summary>
    /// Packs the two values as attribute * 1000 + needLevel. For example, attribute 12 at level 50
    /// gives 12050. needLevel must stay below 1000, or ids of different attributes collide.
    /// </summary>
    public static int ConvertId(int attribute, int needLevel)
    {
        return attribute * 1000 + needLevel;
    }

    /// <summary>
    /// Reverses ConvertId for readable output. For example, 12050 yields
    /// {attribute:12,needLevel:50}.
    /// </summary>
    private string ParseId(int id)
    {
        int attribute = id / 1000;
        id -= attribute * 1000;

        int needLevel = id;

        return $"{{attribute:{attribute},needLevel:{needLevel}}}";
    }

    /// <summary>
    /// 从数据库里查询某个属性等级对应的分数
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public override IMeta Query(int key)
    {
        AttributeScoreMeta ret = null;
        // key is expected to be a ConvertId result, and a pair with no row returns null.
        _dictData.TryGetValue(key, out ret);
        return ret;
    }

    /// <summary>
    /// 查询该数据库所有信息
    /// </summary>
    /// <returns></returns>
    public override List<IMeta> QueryAll()
    {
        List<IMeta> ret = new List<IMeta>();
        foreach (var value in _dictData.Values)
        {
            ret.Add(value);
        }

        return ret;
    }

    /// <summary>
    /// 根据属性Id和等级查找其所在的属性区间，返回该属性区间的起始等级
    /// </summary>
    /// <param name="attr">属性Id</param>
    /// <param name="level">等级</param>
    /// <returns>属性区间的起始等级，未找到时返回0</returns>
    public static int FindRang(int attr, int level)
    {
        //如果该表未初始化，提前获取
        if (_attrRang == null)
            DaoManager.Instance.CreateDaoInstance(DBName.AttributeScoreDB);

        // Only the constructor assigns _attrRang, which is why the null check above creates the
        // DAO through DaoManager first. The loop picks the largest threshold not above level: with
        // thresholds 1, 50 and 100 and level 70, it ends on 50. If every threshold is above level,
        // or the attribute is unknown, the result is 0.
        int minLevel = 0;
        if (_attrRang.TryGetValue(attr, out var levels))
        {
            //查找不超过该等级的最大起始等级
            foreach (var item in levels)
            {
                if (item <= level && item >= minLevel)
                    minLevel = item;
            }
            return minLevel;
        }
        return 0;
    }
}
