/// <summary>
/// App-level actions the game server's error messages ask for; they hand on to the platform
/// handler.
/// </summary>
public static class DraveLioController
{
	/// <summary>
	/// Restarts the app: chat closed, game reset, signed out.
	/// </summary>
	public static void RestartApp()
	{
		IxvaVelDraveLioHandler.Instance.Restart_App();
	}

	/// <summary>
	/// A tampered app was detected: bundles are unloaded and the game goes back to the login scene.
	/// </summary>
	public static void DetectAppFalsification()
	{
		IxvaVelDraveLioHandler.Instance.RavenRestartAction();
	}
}
