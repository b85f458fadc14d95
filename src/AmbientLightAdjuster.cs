/*
 * Sets the scene's ambient light to the chosen colour every frame, even in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AmbientLightAdjuster : MonoBehaviour
{
    public Color ambientLightColor = Color.red;

    void Update()
    {
        RenderSettings.ambientLight = ambientLightColor;
    }
}
