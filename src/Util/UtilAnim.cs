using UnityEngine;

namespace Util
{
	/// <summary>
	/// Checks on what an Animation is playing.
	/// </summary>
	public static class UtilAnim
	{
		/// <summary>
		/// True while clip _animName is playing on _anim.
		/// </summary>
		public static bool IsSameCurrentAnim(Animation _anim, string _animName)
		{
			return _anim.IsPlaying(_animName);
		}
	}
}
