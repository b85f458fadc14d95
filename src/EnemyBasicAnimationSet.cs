using UnityEngine;

/// <summary>
/// The basic animation slots of one enemy prefab, indexed by EnemyBasicAnimationSetData.Type.
/// </summary>
public class EnemyBasicAnimationSet : MonoBehaviour
{
	public EnemyBasicAnimationSetData[] AnimSetData;
}
