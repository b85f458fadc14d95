// Stand-in for the Unity engine (not the engine): see README.md.
namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}
}
