/*
 * Spins the loading image 120 degrees a second on unscaled time, so a zero time scale won't stop
 * it.
 */
using UnityEngine;

public class UIActivityIndicator : MonoBehaviour
{
	Transform loadingImg;

    float rotatePerSec = -120.0f;

    void Awake()
    {
		loadingImg = transform.FindChild("ActivityLoadingImg");
    }

    void Update()
    {
        this.loadingImg.Rotate(0, 0, rotatePerSec * Time.unscaledDeltaTime);
    }
}
