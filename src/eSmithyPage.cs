/// <summary>
/// Smithy tabs.
/// </summary>
public enum eSmithyPage
{
	eNone = 0,
	eLevelUp,
	eEnhance,
	eUpgrade,
	eMix,
	eTranscendence,
}
