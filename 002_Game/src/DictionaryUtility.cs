/*
 * Two helpers for dictionaries: finding the first entry that matches a predicate, and taking a
 * key-sorted copy.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 字典工具
/// </summary>
public static class DictionaryUtility
{
    /// <summary>
    /// 第一个满足条件的键值对，没有时为 null
    /// </summary>
    public static KeyValuePair<TKey, TValue>? FilterFirst<TKey, TValue>(Dictionary<TKey, TValue> dict, Func<TKey, TValue, bool> predicate)
    {
        // The order follows the dictionary's enumeration, so "first" depends on how the dictionary
        // orders its entries.
        foreach (KeyValuePair<TKey, TValue> pair in dict)
        {
            if (predicate(pair.Key, pair.Value))
            {
                return pair;
            }
        }
        // An empty dictionary, or one with no match, returns an empty nullable; callers check
        // HasValue.
        return null;
    }

    /// <summary>
    /// 按键排序的副本
    /// </summary>
    public static SortedDictionary<TKey, TValue> ToSortedView<TKey, TValue>(Dictionary<TKey, TValue> dict)
    {
        // Sorted by TKey's default comparer; later changes to the source dictionary do not show in
        // the copy.
        return new SortedDictionary<TKey, TValue>(dict);
    }
}
