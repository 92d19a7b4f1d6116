using UnityEngine;
using LGame;

/// <summary>
/// Emoji is the only member; a zeroed value matches none.
/// </summary>
public enum ChatInsertType
{
    /// <summary>
    /// 表情
    /// </summary>
    Emoji = 1,
}
