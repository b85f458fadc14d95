/// <summary>
/// Events sent to the state machines.
/// </summary>
public enum FSMEvent
{
	NEXT = 0,
	FINISH,
	EXIT,
}
