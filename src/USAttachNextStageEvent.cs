/*
 * A sequencer event that, when fired, advances the game's event item manager to its next event;
 * processing, stopping and undoing do nothing.
 */
using UnityEngine;

[USequencerEvent("Attach/Attach Next Stage Event")]
[USequencerFriendlyName("Attach Next Stage Event")]
public class USAttachNextStageEvent : USEventBase
{
    public USAttachNextStageEvent() 
    {
        
    }

    public override void FireEvent()
    {
        GameClient.MyEventItemMnger.NextEvent();
    }
    
    public override void ProcessEvent(float deltaTime)
    {

    }

    public override void StopEvent()
    {
        
    }

    public override void UndoEvent()
    {
        
    }
}
