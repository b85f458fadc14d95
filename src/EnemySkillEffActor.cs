using UnityEngine;

/// <summary>
/// Effect timing shared by the enemy AIs: skill and animation frames are authored at 30 per
/// second, so frame n happens n * kFrameTime seconds after the start.
/// </summary>
public class EnemySkillEffActor : MonoBehaviour
{
	public const float kFrameTime = 1.0f / 30.0f;
}
