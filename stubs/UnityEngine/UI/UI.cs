// Stand-in for the Unity engine (not the engine): see README.md.
namespace UnityEngine.UI
{
	// src names this namespace (a using) but uses none of its types; this keeps the namespace present.
	internal static class NamespaceMarker
	{
	}
}
