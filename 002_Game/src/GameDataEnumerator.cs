/*
 * Enumerates a string-keyed dictionary by position. MoveNext advances an index that starts at -1,
 * and Current returns the pair at that index. Each read of Current walks the dictionary from its
 * start, so a full pass takes quadratic time.
 */
#region
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
#endregion

public class GameDataEnumerator : IEnumerator<KeyValuePair<string, object>>
{
    private Dictionary<string, object> dockers;
    private int enumeratorIndex;

    public KeyValuePair<string, object> Current => ElementAt(enumeratorIndex);

    object IEnumerator.Current => Current;

    private GameDataEnumerator() {}
    public GameDataEnumerator(Dictionary<string, object> _dockers)
    {
        enumeratorIndex = -1;
        dockers = _dockers;
    }

    /// <summary>
    /// Past the end it logs and returns default. For -1 it also returns default, because no
    /// position matches.
    /// </summary>
    private KeyValuePair<string, object> ElementAt(int index)
    {
        if (index >= dockers.Count)
        {
            Logger.LogError("index out of range");
            return default;
        }

        var i = 0;
        foreach (var kv in dockers)
        {
            if (i == index) return kv;
            ++i;
        }

        return default;
    }

    public bool MoveNext()
    {
        ++enumeratorIndex;
        return enumeratorIndex < dockers.Count;
    }

    public void Reset()
    {
        enumeratorIndex = -1;
    }

    public void Dispose()
    {}
}
