using UnityEngine;

/// <summary>
/// Talk lines shown at the end of a stage: the current line, its speaker and until when it shows.
/// </summary>
public static class Notice
{
	public static string TalkTitle = string.Empty;
	public static string TalkText = string.Empty;
	public static float TalkEndTime = 0f;

	/// <summary>
	/// Shows the line for duration seconds, replacing the line before it.
	/// </summary>
	public static void EventResultTalk(string title, string text, float duration)
	{
		TalkTitle = title;
		TalkText = text;
		TalkEndTime = Time.time + duration;
		Debug.Log("[ResultTalk] " + title + " : " + text);
	}
}
