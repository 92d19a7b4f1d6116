/*
 * Plain data holder for a label, map id, world position, click callback and a Y angle.
 */
using Google.Protobuf.Collections;
using NetCmd;
using UnityEngine;

public class PickEventInfo
{
    public string txt;
    public int mapId;
    public Vector3 pos;
    public System.Action ClickFun;
    public float angleY;//位于视野边界的角度
}
