using UnityEngine;

/// <summary>
/// The basic animation slots of one character and weapon family, indexed by
/// PlayerBasicAnimationSetData.Type, and the action the set last played.
/// </summary>
public class PlayerBasicAnimationSet : MonoBehaviour
{
	public PlayerBasicAnimationSetData[] AnimSetData;

	[HideInInspector]
	public eActionType CurType;

	/// <summary>
	/// Plays the death clip on the model of the player prefab the set belongs to, and records
	/// the die action.
	/// </summary>
	public void Act_Die()
	{
		CurType = eActionType.Die;

		PlayerTotalSet totalSet = GetComponentInParent<PlayerTotalSet>();
		if (null == totalSet || null == totalSet.Model)
			return;

		// The clips of every slot were registered on the model by PlayerActor.SetAnimationByWeaponType.
		AnimationClip clip = AnimSetData[(int)PlayerBasicAnimationSetData.Type.Death].animation[0];
		totalSet.Model.animation.Play(clip.name);
	}
}
