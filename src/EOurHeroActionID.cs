/// <summary>
/// Action button ids passed to PlayerActor.OnActionBtnHandler.
/// </summary>
public enum EOurHeroActionID
{
	ATTACKnMOVE = 0,
	RECALL,
	SKILL,
	SKILL1,
	SKILL2,
	SKILL3,
	HEALTH,
	AUTO,
}
