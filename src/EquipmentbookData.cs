/// <summary>
/// An equipment book row (only held in a static slot list; src reads no member).
/// </summary>
public class EquipmentbookData
{
}
