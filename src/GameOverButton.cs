using UnityEngine;

/// <summary>
/// The revive button of the game-over countdown. A press is kept in isBtnrevive until the
/// countdown (PlayerActor) takes it.
/// </summary>
public class GameOverButton : MonoBehaviour
{
	public static bool isBtnrevive = false;

	void OnClick()
	{
		isBtnrevive = true;
	}
}
