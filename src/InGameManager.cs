/// <summary>
/// Names shared by the in-game objects.
/// </summary>
public static class InGameManager
{
	/// <summary>
	/// Part of the name of an actor's skinned body mesh (the renderers that get the dissolve map).
	/// </summary>
	public const string SKINNED_RENDERER_MESH_NAME = "Mesh";
}
