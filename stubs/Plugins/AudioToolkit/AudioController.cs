// Stand-in for the audio toolkit plug-in (not the plug-in): keeps items and the current music, plays no sound; see README.md.
using UnityEngine;

public class AudioController : SingletonMonoBehaviour<AudioController>
{
	// Filled by the game's data code (inspector data in the engine).
	public AudioCategory[] AudioCategories = new AudioCategory[0];

	private static AudioObject currentMusic;

	public int GetAudioItemCount()
	{
		int count = 0;
		foreach (AudioCategory category in AudioCategories)
		{
			count += category.AudioItems.Length;
		}
		return count;
	}

	// Items are numbered across the categories in order.
	public string GetAudioItemName(int index)
	{
		foreach (AudioCategory category in AudioCategories)
		{
			if (index < category.AudioItems.Length)
			{
				return category.AudioItems[index].Name;
			}
			index -= category.AudioItems.Length;
		}
		return null;
	}

	private AudioItem FindItem(string audioID)
	{
		foreach (AudioCategory category in AudioCategories)
		{
			foreach (AudioItem item in category.AudioItems)
			{
				if (item.Name == audioID)
				{
					return item;
				}
			}
		}
		return null;
	}

	public static AudioObject PlayMusic(string audioID)
	{
		return PlayMusic(audioID, null, 1f, 0f, 0f);
	}

	// Stops the current music and makes an AudioObject for the item; null when there is no
	// controller or no item of that name.
	public static AudioObject PlayMusic(string audioID, Transform parentObj, float volume, float delay, float startTime)
	{
		AudioController controller = Instance;
		if (controller == null)
		{
			Debug.LogWarning("No AudioController to play " + audioID);
			return null;
		}
		AudioItem item = controller.FindItem(audioID);
		if (item == null)
		{
			Debug.LogWarning("Audio item not found: " + audioID);
			return null;
		}
		if (currentMusic != null)
		{
			Destroy(currentMusic.gameObject);
		}
		GameObject go = new GameObject("AudioObject:" + audioID);
		go.transform.parent = parentObj != null ? parentObj : controller.transform;
		currentMusic = go.AddComponent<AudioObject>();
		currentMusic.audioItem = item;
		return currentMusic;
	}

	public static AudioObject GetCurrentMusic()
	{
		return currentMusic;
	}
}
