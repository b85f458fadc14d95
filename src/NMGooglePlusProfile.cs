/// <summary>
/// Holds one player's Google+ profile as read-only values: the constructor sets every field once,
/// the properties return them, and ToString joins them into one line of text.
/// </summary>
public class NMGooglePlusProfile
{
	private string playerID;
	private string googlePlusID;
	private string nickname;
	private string profileImageURL;
	private NMGender gender;
	
	public NMGooglePlusProfile(string playerID, string googlePlusID, string nickname, 
	                       string profileImageURL, int gender)
	{
		this.playerID = playerID;
		this.googlePlusID = googlePlusID;
		this.nickname = nickname;
		this.profileImageURL = profileImageURL;
		// The cast accepts any int, so a value with no named NMGender member is kept and prints as
		// its number.
		this.gender = (NMGender)gender;
	}
	
	public override string ToString()
	{
		// A null field adds empty text here, so a null nickname gives "nickname=, ".
		return "{" + 
			"playerID=" + playerID + ", " +
			"googlePlusID=" + googlePlusID + ", " +
			"nickname=" + nickname + ", " +
			"profileImageURL=" + profileImageURL + ", " +
			"gender=" + gender + 
			"}";
	}
	//--------------------------------------------------------------------------	
	// Properties.
	//--------------------------------------------------------------------------	
	/** 플레이어 ID */
	public	string	PlayerID			{ get { return playerID;		} }
	/** 구글플러스 ID */
	public	string	GooglePlusID		{ get { return googlePlusID;	} }
	/** 닉네임 */
	public	string	Nickname			{ get { return nickname;		} }
	/** 프로필 이미지 URL */
	public	string	ProfileImageURL		{ get { return profileImageURL;	} }
	/** 성별 */
	public	NMGender	Gender				{ get { return gender;		} }
}
