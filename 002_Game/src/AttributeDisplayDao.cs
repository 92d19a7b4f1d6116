/*
 * Loads the attribute display table into a dictionary keyed by PropCode. For rows with a nonzero
 * AttrGroup, it also builds a five-slot PropCode array per group, indexed by FunctionType. Rows
 * can be looked up by PropCode, by KEY string, by group id, or by attribute type plus job with the
 * result sorted by display order. Everything is built in the constructor, and GetAttrGroup hands
 * out the cached arrays themselves.
 */
using System;
using System.Collections.Generic;
using LitJson;
/************************************************************************************/
// 类型：属性显示数据库访问对象类
// 内容：
/************************************************************************************/
public class AttributeDisplayDao : DaoBase
{
    //属性显示数据库，以类型为key存储数据
    public Dictionary<PropCode, AttributeDisplayMeta> _dictData = new Dictionary<PropCode, AttributeDisplayMeta>();
    /// <summary>
    /// Maps a group id to five PropCode slots. A slot that no row fills stays at the enum's default
    /// value.
    /// </summary>
    public Dictionary<int, PropCode[]> _dictGroup = new Dictionary<int, PropCode[]>();

    public AttributeDisplayDao()
    {
        JsonData jd = DaoManager.Instance.GetDB(DBName.AttributeDisplayDB);
        if (jd != null)
        {
            int count = jd.Count;
            for (int i = 0; i < count; i++)
            {
                AttributeDisplayMeta meta = new AttributeDisplayMeta();
                meta.Init(jd[i]);
                // A PropCode that appears twice makes Dictionary.Add throw.
                _dictData.Add(meta.Attribute, meta);

                // A group value of 0 means the attribute belongs to no group, so it is left out of
                // _dictGroup.
                if (meta.AttrGroup != 0)
                {
                    if (!_dictGroup.TryGetValue(meta.AttrGroup, out var group))
                    {
                        // FunctionType cast to int is the slot index, so it must lie in 0 to 4.
                        // For example, FunctionType 2 writes meta.Attribute into group[2].
                        group = new PropCode[5];
                        _dictGroup.Add(meta.AttrGroup, group);
                    }
                    group[(int)meta.FunctionType] = meta.Attribute;
                }
            }
        }
    }

    /// <summary>
    /// 从数据库里查询某种信息
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public override IMeta Query(int key)
    {
        AttributeDisplayMeta ret = null;
        // The int key is cast to PropCode, and an unknown code returns null.
        _dictData.TryGetValue((PropCode)key, out ret);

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
    /// 根据职业和属性类型查询属性显示数据
    /// </summary>
    /// <param name="attrType">属性类型</param>
    /// <param name="job">职业类型</param>
    /// <returns>符合条件的属性显示元数据列表</returns>
    public List<AttributeDisplayMeta> QueryByJobAndType(EAttrType attrType, EnumJob job)
    {
        // The List.Sort used below is not stable, so rows that share the same Order value have no
        // guaranteed relative order.
        List<AttributeDisplayMeta> ret = new List<AttributeDisplayMeta>();

        // 遍历所有属性数据
        foreach (var pair in _dictData)
        {
            AttributeDisplayMeta meta = pair.Value;
            if (meta != null && meta.AttrType == attrType)
            {
                // 检查职业匹配：空集合表示所有职业都可用，或者职业在集合中
                if (meta.JobSet.Count == 0 || meta.JobSet.Contains((int)job))
                {
                    ret.Add(meta);
                }
            }
        }
        // 按照显示顺序排序
        ret.Sort((x, y) => x.Order.CompareTo(y.Order));
        return ret;
    }

    /// <summary>
    /// Does a linear scan and returns the first row whose KEY equals key by ordinal string
    /// comparison. Returns null when no row matches.
    /// </summary>
    public AttributeDisplayMeta QueryByAttrKey(string key)
    {
        foreach (var pair in _dictData)
        {
            AttributeDisplayMeta meta = pair.Value;
            if (meta != null && meta.KEY == key)
            {
                return meta;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the cached array itself, so writing into it changes the stored group. Returns null
    /// when the group id is unknown or is 0.
    /// </summary>
    public PropCode[] GetAttrGroup(int attrId)
    {
        if (_dictGroup.TryGetValue(attrId, out PropCode[] group))
        {
            return group;
        }
        return null;
    }
}
