using UnityEngine;

/// <summary>
/// The difficulty selection panel of the adventure map. SetBossImg shows the picture of the
/// chosen boss (BossSpriteNames[index]).
/// </summary>
public class SelectDifficulty : MonoBehaviour
{
	public UISprite BossImage;
	public string[] BossSpriteNames = new string[0];

	public void SetBossImg(int index)
	{
		if (null == BossImage || 0 > index || index >= BossSpriteNames.Length)
			return;

		BossImage.spriteName = BossSpriteNames[index];
	}
}
