/*
 * Draws a fixed on-screen help box showing the controller's title and its W and S key hints.
 */
using UnityEngine;

public class BasicCharacterControllerGUI : MonoBehaviour
{
    void OnGUI()
    {
        GUILayout.TextArea("Basic Character Controller");
        GUILayout.Space(10);

        GUILayout.TextArea("W - Forward"); 

        GUILayout.TextArea("S - Backward - Navigate around the sequencer");

    }
}
