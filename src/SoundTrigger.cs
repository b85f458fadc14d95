using UnityEngine;

/// <summary>
/// An area trigger whose entry the sound actions (PlayTriggerSound) are tied to.
/// </summary>
public class SoundTrigger : UserTrigger
{
}
