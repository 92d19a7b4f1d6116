/*
 * Base FairyGUI label for map points, with click state fields and overridable clear and click
 * hooks.
 */
using UnityEngine.UI;
using UnityEngine;
using FairyGUI;

public class MapPointBaseCom : GLabel
{
    public bool isClick = false;
    public float ClickDis = 100;
    public Vector3 ClickPos = Vector3.zero;
    public virtual void Clear() { }

    public virtual void OnClickCall(EventContext context) { }
}
