/// <summary>
/// Holds one player's profile as six strings that are set once by the constructor, read through
/// get-only properties and never changed afterwards.
/// </summary>
public class NMEveryFenretoProfile {
	private string playerID;
	private string everyFenretoID;
	private string nickname;
	private string profileImageURL;
	private string profileThumbnailImageURL;
	private string statusMessage;
	
	/// <summary>
	/// Stores each argument exactly as given, without validation, so null or empty values are kept
	/// and later returned by the properties.
	/// </summary>
	public NMEveryFenretoProfile(string playerID, string everyFenretoID, string nickname, string profileImageURL, string profileThumbnailImageURL, string statusMessage) {
		this.playerID = playerID;
		this.everyFenretoID = everyFenretoID;
		this.nickname = nickname;
		this.profileImageURL = profileImageURL;
		this.profileThumbnailImageURL = profileThumbnailImageURL;
		this.statusMessage = statusMessage;
	}
	
	public override string ToString () {
		// Builds a single tab-separated "label : value" line for logging; string concatenation
		// turns a null field into empty text rather than throwing.
		return "EveryFenretoProfile :: playerID : " +  this.playerID + "\t everyFenretoID : " + this.everyFenretoID + "\t nickname : " + this.nickname 
				+ "\t profileImageURL : " + this.profileImageURL + "\t profileThumbnailImageURL : " + this.profileThumbnailImageURL + "\t statusMessage : " + this.statusMessage;
	}
	
	/// <summary>
	/// None of these properties has a setter.
	/// </summary>
	public string PlayerID {
		get { return playerID; } 
	}
	
	public string EveryFenretoID {
		get { return everyFenretoID; } 
	} 
	
	public string Nickname {
		get { return nickname; } 
	} 
	
	public string ProfileImageURL {
		get { return profileImageURL; } 
	}
	
	public string ProfileThumbnailImageURL {
		get { return profileThumbnailImageURL; } 
	}
	
	public string StatusMessage {
		get { return statusMessage; } 
	}
}
