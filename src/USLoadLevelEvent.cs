using UnityEngine;

/// <summary>
/// Load level event.
/// </summary>
[USequencerEvent("Application/Load Level")]
[USequencerFriendlyName("Load Level")]
public class USLoadLevelEvent : USEventBase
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
		// Nothing loads unless a name or an index of 0 or more is set.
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

		// With both name and index set, both loads are requested, the name first.
		if(levelName.Length != 0)
		{
			Application.LoadLevel(levelName);
		}
		if(levelIndex != -1)
		{
			Application.LoadLevel(levelIndex);
		}
	}
	
	public override void ProcessEvent (float deltaTime)
	{
		
	}
}
