using UnityEngine;

/// <summary>
/// The quest complete popup: which quest was completed and whether it is the first completion
/// of the quest the player is progressing.
/// </summary>
public class QuestComplete : MonoBehaviour
{
	[HideInInspector] public int nClickQuestCode;
	[HideInInspector] public bool bFirstComplete;
}
