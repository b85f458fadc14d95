/*
 * Holds a camera angle's view duration and its position and look-at move speeds, and switches off
 * the camera on the same object at Start.
 */
using UnityEngine;
using StaticHolders;

[RequireComponent(typeof(Camera))]
/// <summary> 카메라 앵글 정보 </summary>
public class CameraAngleInfo : MonoBehaviour
{
    Camera cameraForEditor;
    public Camera cachedCamera
    {
        get {
            // The camera component is fetched only while the cache still equals
            // UnityObjectHolder.UnityObject.
            if (cameraForEditor == UnityObjectHolder.UnityObject)
                cameraForEditor = camera;

            return cameraForEditor;
        }
    }

    /// <summary> View Duration Time </summary>
    public float viewDurationTime;
    public float positionMoveSpeed;
    public float lookAtMoveSpeed;

    void Start()
    {
        cachedCamera.enabled = false;
    }

    void Update()
    {
    }
}
