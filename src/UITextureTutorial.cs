/*
 * Forwards a finish event to the out-game tutorial when one exists.
 */
using UnityEngine;

public class UITextureTutorial : MonoBehaviour {
    public void SendEvent() {
        if(OutGameEventTutorial.Instance != null)
            OutGameEventTutorial.Instance.SendFinishEvent();
    }


}
