using UnityEngine;

/// <summary>
/// The quest actions of one character and weapon type, loaded from the quest animation bundle.
/// </summary>
public class QuestAnimationSet : MonoBehaviour
{
	public QuestAnimationSetData[] AnimSetData;

	/// <summary>
	/// The entry of quest action _id, or null when the set has none.
	/// </summary>
	public QuestAnimationSetData FindAnimationforID(int _id)
	{
		if (null == AnimSetData)
			return null;

		foreach (QuestAnimationSetData data in AnimSetData)
		{
			if (null != data && data.ID == _id)
				return data;
		}

		return null;
	}
}
