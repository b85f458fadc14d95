/// <summary>
/// The check after the user data is reloaded.
/// </summary>
public partial class TutorialManager
{
	/// <summary>
	/// When the tutorial in progress is complete, its completion is no longer waited on.
	/// </summary>
	public void CompleteTutorial()
	{
		if (IsCompleteTutorial(currentProcessingTutorialCode))
			requestCompleteFlag = true;
	}
}
