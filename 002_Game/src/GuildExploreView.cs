/*
 * Two plain data holders with public integer fields: a guild buff entry and a used buff with its
 * time.
 */
using FairyGUI;
using Google.Protobuf.Collections;
using UnityEngine;

public class GuildBUffData
{
    public int buffID;
    public int badge;
    public int taskID;
}

public class UsedBuffData
{
    public int buffId;
    public int buffTime;
}
