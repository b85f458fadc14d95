/// <summary>
/// The state of a heal-over-time: the time left (1/10000 s), the tick length and the heal of
/// each tick (1/10000 HP).
/// </summary>
public class HealDotCalcData
{
	public int totalTime;
	public int tickRate;
	public int remainingTime;
	public int healing;

	public HealDotCalcData( int _TotalTime, int _TickRate, int _Healing )
	{
		totalTime = _TotalTime;
		tickRate = _TickRate;
		remainingTime = _TotalTime;
		healing = _Healing;
	}
}
