/*
 * Stores an id and a position on a Unity object, both shown in the inspector.
 */
using UnityEngine;

public class CharInfo : MonoBehaviour
{
    [SerializeField] uint _objId = 0;
    public void SetObjId(uint objId) { _objId = objId; }
    public uint GetObjId() { return _objId; }

    [SerializeField] Vector3 _serverPos = Vector3.zero;
    /// <summary>
    /// Write-only property: callers can set this position but not read it back.
    /// </summary>
    public Vector3 serverPos { set { _serverPos = value; } }
}
