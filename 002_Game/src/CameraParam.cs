/*
 * Holds camera distance and speed values as public fields on a Unity component, with no logic.
 */
using UnityEngine;
using DG.Tweening;

public class CameraParam : MonoBehaviour
{
    public float minDis = 2.0f;
    public float minFlyDis = 4.0f;
    public float minBattleDis = 5.0f;
    public float zoomOutSpeed = 5.0f;
    public float rotationSpeed = 30.0f;
}
