/// <summary>
/// A message for a state machine: the event to raise and the object that goes with it (for
/// example a StateAction_RunningToTargetPos), or null.
/// </summary>
public class KeyMessage
{
	public FSMEvent Event;
	public object Param;

	public KeyMessage(FSMEvent fsmEvent, object param)
	{
		Event = fsmEvent;
		Param = param;
	}
}
