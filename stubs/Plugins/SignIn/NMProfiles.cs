// Stand-in for the platform sign-in SDK (social profiles and small types): see README.md.
using System.Collections.Generic;

/// <summary>The callbacks of the SDK's Facebook calls.</summary>
public static class NMFacebook
{
	public delegate void RequestMyProfileDelegate(NMResult result, NMFacebookProfile facebookProfile);
	public delegate void RequestFriendsDelegate(NMResult result, List<NMFacebookProfile> facebookProfileList);
	public delegate void InviteFriendsDelegate(NMResult result, List<string> channelIDList);
	public delegate void RequestInvitersDelegate(NMResult result, List<NMFacebookProfile> facebookProfileList);
	public delegate void DeleteInvitersDelegate(NMResult result);
	public delegate void PostStatusUpdateDelegate(NMResult result);
	public delegate void PostPhotoDelegate(NMResult result);
}

public class NMFacebookProfile
{
	string playerID;
	string facebookID;
	string name;

	public NMFacebookProfile(string playerID, string facebookID, string name)
	{
		this.playerID = playerID;
		this.facebookID = facebookID;
		this.name = name;
	}

	public string FacebookID { get { return facebookID; } }
}

public class NMKakaoProfile
{
}

public class NMAppleGameCenterProfile
{
}

public class NMCipher
{
}

public enum NMCipherType
{
}

public enum NMGender
{
}

public enum NMLanguage
{
	None,
	Korean,
	Japanese,
	English,
	Thai,
	SimplifiedChinese,
	TraditionalChinese,
	Turkish,
	Arabic
}
