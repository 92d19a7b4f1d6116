/*
 * Pairs an audio path with a float delay value.
 */
using UnityEngine;

public struct ReleaseAudioInfo
{
    public float delay;
    public string path;
}
