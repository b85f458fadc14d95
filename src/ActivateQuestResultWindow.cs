using UnityEngine;

/// <summary>
/// On the quest result window: Instance is the window while it exists, so a quest that already
/// shows its result is not ended again.
/// </summary>
public class ActivateQuestResultWindow : MonoBehaviour
{
	public static ActivateQuestResultWindow Instance = null;

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}
}
