using UnityEngine;

/// <summary>
/// Root component of an enemy prefab: the model and the sets that describe it.
/// </summary>
public class EnemyTotalSet : MonoBehaviour
{
	public enum ElementKind
	{
		NONE,
		WIND,
	}

	public GameObject Model;
	public ElementKind Element = ElementKind.NONE;
	public EnemyAISet AISet;
	public EnemyBasicAnimationSet AnimationSet;
	public bool m_bDontDBSet;
	public float RegdollForce;
	public GameObject HPBar;
}
