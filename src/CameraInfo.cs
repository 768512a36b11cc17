/*
 * Serializable settings record that the camera editor stores as JSON.
 */
using UnityEngine;

[System.Serializable]
public class CameraInfo
{
    public Vector3 CameraOffset;
    public Vector3 CameraRotation;
    public float CameraFOV;
    public float CameraDistance;
}
