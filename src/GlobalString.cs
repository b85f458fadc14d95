/// <summary>
/// Shared keys: the PlayerPrefs key of the guest player id and the login step that marks a
/// finished login.
/// </summary>
public static class GlobalString
{
	public const string GuestPID = "GuestPID";
	public const string LoginStepDone = "Idle";
}
