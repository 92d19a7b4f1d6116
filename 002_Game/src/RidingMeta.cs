/*
 * Holds one mount definition. It covers the mount's ids and name, its model indexes, attribute
 * strings, effects, quality, flight settings, and position and size vectors for both riding and
 * flying. Init copies the scalar fields directly. It turns the effect list into integers and each
 * offset or size string into a Unity Vector3 through ToolManager, so ToolManager must be available
 * before Init runs. The attribute lists stay raw strings.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class RidingMeta : IMeta
{
    public int RidingIdx { get; private set; }
    public string RidingName { get; private set; }
    public int ModelIdx { get; private set; }
    public int HeadModelIdx { get; private set; }
    public int BodyModelIdx { get; private set; }
    /// <summary>
    /// RidingAttrList and FlyingAttrList are kept as unparsed strings, unlike the vector and effect
    /// fields, which are converted during Init.
    /// </summary>
    public string RidingAttrList { get; private set; }
    public int RoleRidingAnim { get; private set; }
    public int CallEffect { get; private set; }
    public List<int> FollowEffects { get; private set; }
    public int Quality { get; private set; }
    public string Apprname { get; private set; }
    public string RidingBookname { get; private set; }
    /// <summary>
    /// FlyRide is an int flag read as given. CanFlyLevel is read separately and is not checked
    /// against it.
    /// </summary>
    public int FlyRide { get; private set; }
    public int CanFlyLevel { get; private set; }
    public string FlyingAttrList { get; private set; }
    public Vector3 Offset { get; private set; }
    public Vector3 RideFlyOffset { get; private set; }
    public Vector3 RideingSize { get; private set; }
    public Vector3 RideingFlySize { get; private set; }

    public void Init(JsonData jsonData)
    {
        RidingIdx = (int)jsonData["RidingIdx"];
        RidingName = (string)jsonData["RidingName"];
        ModelIdx = (int)jsonData["ModelIdx"];
        HeadModelIdx = (int)jsonData["HeadModelIdx"];
        BodyModelIdx = (int)jsonData["BodyModelIdx"];
        RidingAttrList = (string)jsonData["RidingAttrList"];
        RoleRidingAnim = (int)jsonData["RoleRidingAnim"];
        CallEffect = (int)jsonData["CallEffect"];
        Quality = (int)jsonData["Quality"];
        Apprname = (string)jsonData["Apprname"];
        RidingBookname = (string)jsonData["RidingBookname"];
        // FollowEffects is a comma-separated list converted to List<int>. For example, "3,7"
        // becomes the integers 3 and 7.
        FollowEffects = Singleton<ToolManager>.Instance.ConvertStringToListInt((string)jsonData["FollowEffects"], ",");
        FlyRide = (int)jsonData["FlyRide"];
        CanFlyLevel = (int)jsonData["CanFlyLevel"];
        FlyingAttrList = (string)jsonData["FlyingAttrList"];
        // Each of the four vector fields is a comma-separated string turned into a Vector3. Offset
        // and size exist separately for normal riding and for flying.
        Offset = Singleton<ToolManager>.Instance.ConvertStringToVector3((string)jsonData["Offset"], ",");
        RideFlyOffset = Singleton<ToolManager>.Instance.ConvertStringToVector3((string)jsonData["RideFlyOffset"], ",");
        RideingSize = Singleton<ToolManager>.Instance.ConvertStringToVector3((string)jsonData["RideingSize"], ",");
        RideingFlySize = Singleton<ToolManager>.Instance.ConvertStringToVector3((string)jsonData["RideingFlySize"], ",");
    }
}
