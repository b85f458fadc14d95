/// <summary>
/// The kind of actor a PVP spawn point makes.
/// </summary>
public enum eActorType
{
	eFRIEND = 0,
	ePVP,
	MAX_,
}
