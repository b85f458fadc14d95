using UnityEngine;

/// <summary>
/// The screen that visits another player: it keeps whom the user is visiting and shows the
/// visited player's nickname. A friend visited from the friend list is also kept in
/// InGameData.Visit_FriendInfo, so coming back to the screen visits the same friend again.
/// </summary>
public class PlayerVisit : MonoBehaviour
{
	// nickname label of the screen
	public UILabel lbNickName;

	[HideInInspector]
	public long VisitUSN;
	[HideInInspector]
	public string VisitNickName = string.Empty;

	public void PlayerVisitStart(CFriendInfo _info)
	{
		InGameData.Visit_FriendInfo = _info;
		PlayerVisitStart(_info.usn, _info.nickName);
	}

	public void PlayerVisitStart(HttpGameServer.GuildMemberEntity _member)
	{
		PlayerVisitStart(_member.usn, _member.nickName);
	}

	public void PlayerVisitStart(FenretoRanking.ExtraInfo.WeaponSet _weaponSet)
	{
		PlayerVisitStart(_weaponSet.usn, _weaponSet.n);
	}

	public void PlayerVisitStart(long _usn, string _nickName)
	{
		VisitUSN = _usn;
		VisitNickName = _nickName;

		if (null != lbNickName)
			lbNickName.text = _nickName;
	}
}
