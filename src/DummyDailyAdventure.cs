/// <summary>
/// The daily adventure run in progress: the weekly dungeon info the server gave when it was
/// entered, the revivals bought in this run and the crystals spent on a continue waiting for the
/// server's answer.
/// </summary>
public static class DummyDailyAdventure
{
	public static HttpGameServer.ProtocolWeeklyDungeoninfo.Res m_cWeeklyDungeoninfo;
	public static int m_iRetryCount = 0;
	public static int m_iUsedCrystalCount = 0;
}
