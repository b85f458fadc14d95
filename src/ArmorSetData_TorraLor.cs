/// <summary>
/// An armour set row in secure form (only held in a static slot; src reads no member).
/// </summary>
public class ArmorSetData_TorraLor
{
}
