using UnityEngine;

/// <summary>
/// The "[AI_SET]" scene object's tuning of the automatic players: the dodge chance bonus per
/// character and per weapon type (percent, added together), how long a forced move lasts, the
/// angle of the evasive turn and the range in which enemies look for the player.
/// </summary>
public class PlayerAISet : MonoBehaviour
{
	// What a forced move does: roll away or just move away.
	public enum ePattern
	{
		EP_MOVE = 0,
		EP_DODGE = 1,
	}

	// dodge chance bonus per character
	public int luke;
	public int bango;
	public int nyel;

	// dodge chance bonus per weapon type
	public int dualSword;
	public int dualAxe;
	public int dualKatar;
	public int shieldSword;
	public int shieldAxe;
	public int shieldKatar;
	public int greatSword;
	public int greatAxe;
	public int greatKatar;

	// forced move
	public float movingTime = 1.0f;
	public float avoidAngle = 90.0f;

	// enemies chasing from behind give up beyond this distance
	public float PlayerSeachRange = 20.0f;
}
