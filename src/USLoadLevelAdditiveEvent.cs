using UnityEngine;

/// <summary>
/// Load level event.
/// </summary>
[USequencerEvent("Application/Load Level Additive")]
[USequencerFriendlyName("Load Level Additively")]
public class USLoadLevelAdditiveEvent : USEventBase
{
	/// <summary>
	/// Fire this event in the editor, normally won't be used.
	/// </summary>
	public bool 	fireInEditor	= false;
	/// <summary>
	/// The name of the level to load
	/// </summary>
	public string 	levelName		= string.Empty;
	/// <summary>
	/// The index of the level to load
	/// </summary>
	public int 		levelIndex		= -1;

	public override void FireEvent ()
	{
		// -1 for the index and an empty name both mean unused. With neither set, nothing loads.
		if(levelName.Length == 0 && levelIndex < 0)
		{
			return;
		}
		
		if(levelIndex >= Application.levelCount)
		{
			return;
		}
		
		// In edit mode it loads only when fireInEditor is set.
		if(!Application.isPlaying && !fireInEditor)
		{
			return;
		}

		// If both a name and an index are set, two scenes are added, the name first.
		if(levelName.Length != 0)
		{
			Application.LoadLevelAdditive(levelName);
		}
		if(levelIndex != -1)
		{
			Application.LoadLevelAdditive(levelIndex);
		}
	}
	
	public override void ProcessEvent (float deltaTime)
	{
		
	}
}
