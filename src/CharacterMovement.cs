/// <summary>
/// Kinds of character movement.
/// </summary>
public class CharacterMovement
{
	/// <summary>
	/// The band of a move: none, or a step to the side (the run sideways while facing the target).
	/// </summary>
	public enum eMoveBand
	{
		None = 0,
		SideStep,
	}
}
