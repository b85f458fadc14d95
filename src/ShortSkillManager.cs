/// <summary>
/// Short skill events (a skill's short cut-scene shown over the game).
/// </summary>
public class ShortSkillManager
{
	private static ShortSkillManager instance;

	public static ShortSkillManager Instance
	{
		get
		{
			if (instance == null)
				instance = new ShortSkillManager();
			return instance;
		}
	}

	private bool eventShowing = false;

	/// <summary>
	/// True while a short skill event is on screen.
	/// </summary>
	public bool CheckEventShowing()
	{
		return eventShowing;
	}
}
