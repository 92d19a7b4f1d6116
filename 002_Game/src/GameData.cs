/*
 * Wraps a string-keyed dictionary of object values. Reads through the indexer never throw on a
 * missing key. Writes replace any earlier value. The Add method and IEnumerable together allow
 * collection-initializer syntax.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 以字符串为键的参数表：配置表按多个字段查询时的组合键，也用作界面参数。
/// 取不存在的键得到null，同一个键再次赋值会覆盖旧值。
/// </summary>
public class GameData : IEnumerable<KeyValuePair<string, object>>
{
    private Dictionary<string, object> _dockers = new Dictionary<string, object>();

    public object this[string key]
    {
        get
        {
            object value;
            // On a missing key, TryGetValue leaves value null, so the indexer cannot tell a
            // missing key from a stored null; HaveKey can.
            _dockers.TryGetValue(key, out value);
            return value;
        }
        set
        {
            _dockers[key] = value;
        }
    }

    public void Add(string key, object value)
    {
        // Unlike Dictionary.Add, this does not throw on a duplicate key; it overwrites.
        _dockers[key] = value;
    }

    public bool HaveKey(string key)
    {
        return _dockers.ContainsKey(key);
    }

    /// <summary>
    /// 键存在且值不为null
    /// </summary>
    public bool HaveValue(string key)
    {
        // A key that exists but holds null returns false.
        return this[key] != null;
    }

    public void Clear()
    {
        _dockers.Clear();
    }

    /// <summary>
    /// 参数表的 JSON 文本，空表为 "{}"
    /// </summary>
    public override string ToString()
    {
        // Serialized with Newtonsoft.Json, so values appear in their JSON form.
        return Newtonsoft.Json.JsonConvert.SerializeObject(_dockers);
    }

    public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
    {
        return new GameDataEnumerator(_dockers);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
