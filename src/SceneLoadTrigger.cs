using UnityEngine;

/// <summary>
/// An area trigger that, when the player first enters it, adds the next parts of the level
/// (LoadingSceneIndex, loaded additively in order). Triggers with scenes to load are also path
/// targets for auto play.
/// </summary>
public class SceneLoadTrigger : UserTrigger
{
	public int[] LoadingSceneIndex = new int[0];

	public override void OnEnter()
	{
		if (isUsed)
			return;

		isUsed = true;
		foreach (int sceneIndex in LoadingSceneIndex)
		{
			Application.LoadLevelAdditive(sceneIndex);
		}
	}
}
