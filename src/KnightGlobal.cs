using UnityEngine;

/// <summary>
/// Shared helpers of the actors.
/// </summary>
public static class KnightGlobal
{
	/// <summary>
	/// The name under which a clip is played in an Animation component.
	/// </summary>
	public static string GetAnimationName(AnimationClip clip)
	{
		return clip.name;
	}
}
