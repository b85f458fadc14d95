/*
 * Each frame, matches this object's rotation to the main camera's.
 */
using UnityEngine;



public class AudListnerRevisioner : MonoBehaviour
{
    void Update()
    {
        transform.rotation = Camera.mainCamera.transform.rotation;
    }
}
