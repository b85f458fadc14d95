/// <summary>
/// The signed-in platform user, as the platform SDK reports it field by field.
/// </summary>
public class Kakao_LocalUserInfo
{
	public string UserKey;
	public string nickname;
	public string profileImageURL;
	public string ThumnailImageURL;
	public string AboutMe;
	public string PinId;
	public string hashedUserKey;
	public string messageBlocked;
	public string messageUserKey;
}
