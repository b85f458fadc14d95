/// <summary>
/// A platform friend, as the platform SDK reports it field by field.
/// </summary>
public class Kakao_FrendInfo
{
	public string UserKey;
	public string nickname;
	public string profileImageURL;
	public string ThumnailImageURL;
	public string AboutMe;
	public string hashedUserKey;
	public string messageBlocked;
	public string supportedDevice;
	public string messageUserKey;
}
