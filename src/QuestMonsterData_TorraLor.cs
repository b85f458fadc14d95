/// <summary>
/// A quest monster row in secure form (only held in a static slot; src reads no member).
/// </summary>
public class QuestMonsterData_TorraLor
{
}
