using HutongGames.PlayMaker;

/// <summary>
/// PlayMaker action put in the stage's "Cinematic" FSM to say how the stage is cleared.
/// InGameInitializer reads condition from it; the action itself only finishes.
/// </summary>
[ActionCategory("Raven FSM")]
public class ClearStage : FsmStateAction
{
	public enum eClearCondition
	{
		E_CLEAR_KILL,
		E_MONSTER_CLEAR,
		E_ZONE_MOVE,
	}

	public eClearCondition condition = eClearCondition.E_CLEAR_KILL;

	public override void OnEnter()
	{
		Finish();
	}
}
