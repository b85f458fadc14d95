/// <summary>
/// Languages of the texts.
/// </summary>
public enum eLocalLanguage
{
	KOREAN = 0,
	ENGLISH,
	CHINESE,
	TAIWANESE,
	FRENCH,
	GERMAN,
	ITALIAN,
	SPANISH,
	PORTUGUESE,
}
