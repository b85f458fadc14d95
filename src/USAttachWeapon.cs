/*
 * A sequencer event that, when fired, equips the weapon whose code is set in weaponCode, then
 * refreshes the skill buttons and calls the player actor's OnReLoad; it loads no asset bundles
 * itself.
 */
using UnityEngine;

[USequencerEvent("Attach/Attach Weapon To Character")]
[USequencerFriendlyName("Attach Weapon To Character")]
public class USAttachWeapon : USEventBase
{
    public int weaponCode = 0;
    PlayerActor player;
    
    public USAttachWeapon()
    {
        
    }

    public override void FireEvent()
    {
        // 현재 무기 변경
        InGameInitializer.Instance.ChangeWeapon(weaponCode);
        InGameInitializer.Instance.UpdateSkillBtns();
        InGameInitializer.Instance.PlayerActorInst.OnReLoad();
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
