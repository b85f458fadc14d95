/// <summary>
/// Crowd control kinds a hit can put on a player (the index given to SetCloudControl).
/// </summary>
public class CloudControl
{
	public enum State
	{
		Stun = 1,
		Fear = 2,
	}
}
