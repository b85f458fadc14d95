/// <summary>
/// Build indices of the scenes loaded by number.
/// </summary>
public enum SCENE
{
	Login = 0,
	VideoLogo = 1,
	PlatFormUnSupport = 2,
}
