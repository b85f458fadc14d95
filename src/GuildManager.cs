/*
 * Every request builds a fresh Req with NewReq, fills only the fields its page reads and posts it
 * through GameServerPost.Send. The answer callback treats a null response as result -1 and changes
 * the manager's fields only when the result is GuildResultSuccess. Only then does it call the
 * caller's callback. MyGuildInfo is replaced whole by SetMyGuildInfo and GuildBreakup, and the
 * other requests edit it in place. Requests that send MyGuildInfo.guildSN use whatever is loaded
 * when they start, so before GetMyGuildInfo or CreateGuild succeeds they send 0. JoinGuild, on an
 * instant join, chains straight into GetMyGuildInfo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using GuildMemberEntity = HttpGameServer.GuildMemberEntity;

/// <summary>
/// The player's guild: the own guild and its members, the player's grade, the guild lists
/// (ranking, last season, recommended), the applicants and the guilds the player applied to.
/// Every request goes to the game server's Guild_* pages and ends in a callback; most hand back
/// the server's result code (1 is success) after the state here has been updated.
/// Server grades: 1 guild master, 2 vice master, others member.
/// </summary>
public class GuildManager
{
	/// <summary>
	/// Compared with every answer's resultCode; a missing answer is turned into -1, so it can never
	/// pass as success.
	/// </summary>
	public const int GuildResultSuccess = 1;

	/// <summary>
	/// GradeOf maps 1 and 2 to the two leading grades and any other number, including 0 and 3, to
	/// MEMBER. ServerGradeOf sends 3 for a member.
	/// </summary>
	public const int ServerGradeMaster = 1;
	public const int ServerGradeViceMaster = 2;
	public const int ServerGradeMember = 3;

	/// <summary>
	/// Inclusive bounds used by AllowedLengthName: 2 and 10 characters pass, 1 or 11 fail, and a
	/// null name fails.
	/// </summary>
	public const int MinNameLength = 2;
	public const int MaxNameLength = 10;

	// Store rows that price a guild name or emblem change.
	public const int ChangeGuildNameItemCode = 9100001;
	/// <summary>
	/// The price and sale-type getters index storeItemData_lookUp directly with these codes, so a
	/// store table without these rows makes them throw KeyNotFoundException.
	/// </summary>
	public const int ChangeGuildEmblemItemCode = 9100002;

	/// <summary>
	/// Starts as an empty GuildInfo with guildSN 0, so IsJoinGuild is false until the server's
	/// guild is loaded.
	/// </summary>
	public GuildInfo MyGuildInfo = new GuildInfo();
	/// <summary>
	/// Written by SetMyGuildInfo, RequestMyMemberList, EntrustGuildMaster and GuildBreakup.
	/// </summary>
	public Guild.GuildMemberClass MyMemberGrade = Guild.GuildMemberClass.MEMBER;

	/// <summary>
	/// Replaced whole by RequestRankList; RankedList has already set each entry's zero-based Rank.
	/// </summary>
	public List<GuildInfo> GuildList = new List<GuildInfo>();
	public List<GuildInfo> LastSeasonGuildList = new List<GuildInfo>();
	/// <summary>
	/// Keyed by guildSN, so a guild sent twice keeps its last entry.
	/// </summary>
	public Dictionary<long, RecommendGuildInfo> RecommendGuildList = new Dictionary<long, RecommendGuildInfo>();
	/// <summary>
	/// Keyed by the applicant's UserSN and reloaded only on a successful UpdateApplicantList.
	/// </summary>
	public Dictionary<long, GuildApplicant> Applicants = new Dictionary<long, GuildApplicant>();
	/// <summary>
	/// Guild numbers of pending applications. A successful GetMyGuildInfo or CreateGuild clears it,
	/// and IsMaxJoinGuildCount compares its count.
	/// </summary>
	public List<long> MyApplicatedList = new List<long>();

	#region Protocol data

	/// <summary>
	/// One request shape for every Guild_* page; fields a page does not use stay at 0, false or
	/// null.
	/// </summary>
	public class Req
	{
		public long guildSN;
		public long usn;
		public int value;
		public bool flag;
		public string text;
	}

	/// <summary>
	/// Answer of pages that return only a result. resultMessage is read only by SendBuddyPoint.
	/// </summary>
	public class ResultRes
	{
		public int resultCode;
		public string resultMessage;
	}

	/// <summary>
	/// memberGrade uses the server numbering and is converted by GradeOf.
	/// </summary>
	public class GuildRes
	{
		public int resultCode;
		public GuildInfo guildInfo;
		public int memberGrade;
	}

	public class MemberListRes
	{
		public int resultCode;
		public GuildMemberEntity[] members;
	}

	public class GuildListRes
	{
		public int resultCode;
		public GuildInfo[] list;
	}

	public class RecommendListRes
	{
		public int resultCode;
		public RecommendGuildInfo[] list;
	}

	public class ApplicantListRes
	{
		public int resultCode;
		public GuildApplicant[] list;
	}

	/// <summary>
	/// GetMyGuildRank copies these fields into MyGuildInfo, while GetGuildRank hands the whole
	/// answer to its caller.
	/// </summary>
	public class GuildRank
	{
		public int resultCode;
		public long rank;
		public long score;
		public int dayScore;
		public float rankRate;
	}

	/// <summary>
	/// maxPerson is the guild's new member cap after an extension.
	/// </summary>
	public class ExtPersonRes
	{
		public int resultCode;
		public int maxPerson;
	}

	#endregion

	/// <summary>
	/// A new instance per request, so no field set for an earlier page is carried into the next
	/// one.
	/// </summary>
	private static Req NewReq()
	{
		return new Req();
	}

	/// <summary>
	/// Null becomes -1, which never equals GuildResultSuccess.
	/// </summary>
	private static int ResultOf(ResultRes res)
	{
		return res == null ? -1 : res.resultCode;
	}

	#region State

	/// <summary>
	/// A guild number above 0 means membership; the empty GuildInfo that SetMyGuildInfo(null, 0)
	/// and GuildBreakup install has 0.
	/// </summary>
	public bool IsJoinGuild()
	{
		return MyGuildInfo != null && MyGuildInfo.guildSN > 0;
	}

	/// <summary>
	/// Once the pending applications reach GuildSearchList.MaxRequestCount, this returns true.
	/// </summary>
	public bool IsMaxJoinGuildCount()
	{
		return MyApplicatedList.Count >= GuildSearchList.MaxRequestCount;
	}

	public bool AllowedLengthName(string name)
	{
		return name != null && MinNameLength <= name.Length && name.Length <= MaxNameLength;
	}

	/// <summary>
	/// The share of the current level's experience the guild has, from 0 to 1.
	/// </summary>
	public float GetGuildExpPercent(int guildLv, int guildExp)
	{
		// Example: need 200 and exp 50 gives 0.25, and exp 300 is clamped to 1. A need of 0 or
		// less returns 0 before any division.
		int need = DataManager.Instance.GetGuildRequireExp(guildLv);
		if (need <= 0)
			return 0.0f;
		return Mathf.Clamp01((float)guildExp / (float)need);
	}

	public int GetChangeGuildNamePrice()
	{
		return DataManager.Instance.storeItemData_lookUp[ChangeGuildNameItemCode].Price;
	}

	public eSaleType GetChangeGuildNameSaleType()
	{
		return DataManager.Instance.storeItemData_lookUp[ChangeGuildNameItemCode].SaleType;
	}

	public int GetChangeGuildEmblemPrice()
	{
		return DataManager.Instance.storeItemData_lookUp[ChangeGuildEmblemItemCode].Price;
	}

	public eSaleType GetChangeGuildEmblemSaleType()
	{
		return DataManager.Instance.storeItemData_lookUp[ChangeGuildEmblemItemCode].SaleType;
	}

	/// <summary>
	/// Shows a member's face: the icon of the character the member plays.
	/// </summary>
	public void SetFaceIcon(UISprite photo, int characterCode, int helmetCode)
	{
		if (photo == null)
			return;

		// Character codes other than these three leave spriteName as it was.
		switch (characterCode)
		{
		case 1000100: photo.spriteName = "CharacterIcon_001"; break;
		case 1000200: photo.spriteName = "CharacterIcon_002"; break;
		case 1000300: photo.spriteName = "CharacterIcon_003"; break;
		}
	}

	private static Guild.GuildMemberClass GradeOf(int serverGrade)
	{
		switch (serverGrade)
		{
		case ServerGradeMaster: return Guild.GuildMemberClass.CHAIRMAN;
		case ServerGradeViceMaster: return Guild.GuildMemberClass.VICE_CHAIRMAN;
		default: return Guild.GuildMemberClass.MEMBER;
		}
	}

	private static int ServerGradeOf(Guild.GuildMemberClass grade)
	{
		switch (grade)
		{
		case Guild.GuildMemberClass.CHAIRMAN: return ServerGradeMaster;
		case Guild.GuildMemberClass.VICE_CHAIRMAN: return ServerGradeViceMaster;
		default: return ServerGradeMember;
		}
	}

	/// <summary>
	/// A null array gives an empty map; a usn sent twice keeps the later entity.
	/// </summary>
	private static Dictionary<long, GuildMemberEntity> ToMemberMap(GuildMemberEntity[] members)
	{
		Dictionary<long, GuildMemberEntity> map = new Dictionary<long, GuildMemberEntity>();
		if (members != null)
		{
			foreach (GuildMemberEntity member in members)
				map[member.usn] = member;
		}
		return map;
	}

	// Keeps the members already known when the server sends the guild without them.
	private void SetMyGuildInfo(GuildInfo info, int serverGrade)
	{
		// The old member map is taken before MyGuildInfo is replaced, so it can be carried over
		// below.
		Dictionary<long, GuildMemberEntity> members = MyGuildInfo != null ? MyGuildInfo.Members : null;
		MyGuildInfo = info != null ? info : new GuildInfo();
		// IsJoinGuild here already reads the new info. Example: an answer with guildSN 55 and no
		// members keeps the old map, while a null info (guildSN 0) gets an empty map.
		if (MyGuildInfo.Members == null || MyGuildInfo.Members.Count == 0)
			MyGuildInfo.Members = (members != null && IsJoinGuild()) ? members : new Dictionary<long, GuildMemberEntity>();
		// Only the string "1" means auto consent; any other value gives false.
		MyGuildInfo.bAutoConsent = MyGuildInfo.guildAutoConsentFlag == "1";
		MyMemberGrade = GradeOf(serverGrade);
	}

	#endregion

	#region Own guild

	public void GetMyGuildInfo(Action<int> callback)
	{
		GameServerPost.Send<Req, GuildRes>("Guild_MyGuildInfo", NewReq(), (res) =>
		{
			// A null answer changes nothing. Any other non-success answer installs an empty guild,
			// so the player counts as being in no guild.
			int result = res == null ? -1 : res.resultCode;
			if (result == GuildResultSuccess)
			{
				SetMyGuildInfo(res.guildInfo, res.memberGrade);
				// A success clears the pending applications, whether or not the answer holds a
				// guild.
				MyApplicatedList.Clear();
			}
			else if (res != null)
			{
				SetMyGuildInfo(null, 0);
			}
			if (callback != null)
				callback(result);
		});
	}

	/// <summary>
	/// Fetches the own guild again; 1 means the player is in a guild (an application may have been
	/// accepted meanwhile).
	/// </summary>
	public void CheckMyGuildInfo(Action<int> callback)
	{
		GetMyGuildInfo((result) =>
		{
			// A success that left guildSN at 0 or below is reported as 0. Example: 1 with guildSN
			// 55 gives 1, 1 with guildSN 0 gives 0, and failures pass through unchanged.
			if (callback != null)
				callback(result == GuildResultSuccess && !IsJoinGuild() ? 0 : result);
		});
	}

	public void GetMyGuildRank(Action<int> callback, bool enableIndicator)
	{
		Req req = NewReq();
		req.guildSN = MyGuildInfo.guildSN;
		GameServerPost.Send<Req, GuildRank>("Guild_MyGuildRank", req, (res) =>
		{
			int result = res == null ? -1 : res.resultCode;
			if (result == GuildResultSuccess)
			{
				// Copies the ranking fields into the loaded own guild in place.
				MyGuildInfo.Rank = res.rank;
				MyGuildInfo.Score = res.score;
				MyGuildInfo.dayScore = res.dayScore;
				MyGuildInfo.rankRate = res.rankRate;
			}
			if (callback != null)
				callback(result);
		});
	}

	public void RequestMyMemberList(Action<int> callback)
	{
		Req req = NewReq();
		req.guildSN = MyGuildInfo.guildSN;
		GameServerPost.Send<Req, MemberListRes>("Guild_MemberList", req, (res) =>
		{
			int result = res == null ? -1 : res.resultCode;
			if (result == GuildResultSuccess)
			{
				// The map is replaced and guildPerson recounted from it, so both agree after this
				// call.
				MyGuildInfo.Members = ToMemberMap(res.members);
				MyGuildInfo.guildPerson = MyGuildInfo.Members.Count;

				GuildMemberEntity me;
				// The player's own entry, found by account number, sets MyMemberGrade; with no
				// such entry the grade stays as it was.
				if (MyGuildInfo.Members.TryGetValue(DummyDataManager.Instance.GameUser.m_GameUsn, out me))
					MyMemberGrade = GradeOf(me.guildMemberGrade);
			}
			if (callback != null)
				callback(result);
		});
	}

	/// <summary>
	/// Refreshes the guild war points of the own members.
	/// </summary>
	public void UpdateMembersGuildWarPoint(Action<int> callback)
	{
		Req req = NewReq();
		req.guildSN = MyGuildInfo.guildSN;
		GameServerPost.Send<Req, MemberListRes>("Guild_MemberWarPoint", req, (res) =>
		{
			int result = res == null ? -1 : res.resultCode;
			// Only war points are taken. Entries whose usn is not already in Members are ignored,
			// and known entities are changed in place.
			if (result == GuildResultSuccess && res.members != null)
			{
				foreach (GuildMemberEntity point in res.members)
				{
					GuildMemberEntity member;
					if (MyGuildInfo.Members.TryGetValue(point.usn, out member))
						member.guildWarPoint = point.guildWarPoint;
				}
			}
			if (callback != null)
				callback(result);
		});
	}

	public void UpdateApplicantList(Action<int> callback)
	{
		Req req = NewReq();
		req.guildSN = MyGuildInfo.guildSN;
		GameServerPost.Send<Req, ApplicantListRes>("Guild_ApplicantList", req, (res) =>
		{
			int result = res == null ? -1 : res.resultCode;
			if (result == GuildResultSuccess)
			{
				// The old applicants are dropped only on success; a failed request leaves them as
				// they were.
				Applicants.Clear();
				if (res.list != null)
				{
					foreach (GuildApplicant applicant in res.list)
						Applicants[applicant.UserSN] = applicant;
				}
			}
			if (callback != null)
				callback(result);
		});
	}

	#endregion

	#region Guild lists

	/// <summary>
	/// ret gets the members of another guild, or null when the request fails.
	/// </summary>
	public void RequestMemberList(long guildSN, Action<Dictionary<long, GuildMemberEntity>> ret)
	{
		Req req = NewReq();
		req.guildSN = guildSN;
		GameServerPost.Send<Req, MemberListRes>("Guild_MemberList", req, (res) =>
		{
			// A null ret drops the answer; the manager's own state is never changed here.
			if (ret == null)
				return;
			if (res == null || res.resultCode != GuildResultSuccess)
				ret(null);
			else
				ret(ToMemberMap(res.members));
		});
	}

	/// <summary>
	/// The guild ranking, best first; each guild's Rank is its zero-based place. The own guild's
	/// rankRate becomes its place as a percentage of the list.
	/// </summary>
	public void RequestRankList(Action<int> callback)
	{
		GameServerPost.Send<Req, GuildListRes>("Guild_RankList", NewReq(), (res) =>
		{
			int result = res == null ? -1 : res.resultCode;
			if (result == GuildResultSuccess)
			{
				// Example: 40 guilds with the own guild at index 3 give rankRate (3 + 1) * 100 /
				// 40 = 10. If the own guild is not listed, rankRate stays as it was.
				GuildList = RankedList(res.list);
				for (int i = 0; i < GuildList.Count; ++i)
				{
					if (IsJoinGuild() && GuildList[i].guildSN == MyGuildInfo.guildSN)
						MyGuildInfo.rankRate = (float)(i + 1) * 100.0f / (float)GuildList.Count;
				}
			}
			if (callback != null)
				callback(result);
		});
	}

	public void RequestLastSeasonRankList(Action<int> callback)
	{
		GameServerPost.Send<Req, GuildListRes>("Guild_LastSeasonRankList", NewReq(), (res) =>
		{
			int result = res == null ? -1 : res.resultCode;
			if (result == GuildResultSuccess)
				LastSeasonGuildList = RankedList(res.list);
			if (callback != null)
				callback(result);
		});
	}

	/// <summary>
	/// Keeps the server's order and writes Rank and bAutoConsent onto the received objects
	/// themselves, not onto copies.
	/// </summary>
	private static List<GuildInfo> RankedList(GuildInfo[] list)
	{
		List<GuildInfo> ranked = new List<GuildInfo>();
		if (list != null)
		{
			for (int i = 0; i < list.Length; ++i)
			{
				list[i].Rank = i;
				list[i].bAutoConsent = list[i].guildAutoConsentFlag == "1";
				ranked.Add(list[i]);
			}
		}
		return ranked;
	}

	public void RequestRecommendGuildList(Action<int> callback)
	{
		GameServerPost.Send<Req, RecommendListRes>("Guild_RecommendList", NewReq(), (res) =>
		{
			int result = res == null ? -1 : res.resultCode;
			if (result == GuildResultSuccess)
			{
				// The old list is dropped only on success and then refilled by guildSN.
				RecommendGuildList.Clear();
				if (res.list != null)
				{
					foreach (RecommendGuildInfo info in res.list)
						RecommendGuildList[info.guildSN] = info;
				}
			}
			if (callback != null)
				callback(result);
		});
	}

	/// <summary>
	/// ret gets the guilds whose name matches (exactly, or containing the text), or null when the
	/// request fails.
	/// </summary>
	public void SearchGuildByName(string name, bool exactMatch, Action<List<GuildInfo>> ret)
	{
		Req req = NewReq();
		req.text = name;
		req.flag = exactMatch;
		GameServerPost.Send<Req, GuildListRes>("Guild_SearchByName", req, (res) =>
		{
			if (ret == null)
				return;
			if (res == null || res.resultCode != GuildResultSuccess)
			{
				ret(null);
				return;
			}
			// A success without a list gives an empty list, so null reaches ret only on failure.
			List<GuildInfo> found = new List<GuildInfo>();
			if (res.list != null)
				found.AddRange(res.list);
			ret(found);
		});
	}

	/// <summary>
	/// ret gets the guild's ranking entry (rank counted from 1).
	/// </summary>
	public void GetGuildRank(long guildSN, Action<GuildRank> ret)
	{
		Req req = NewReq();
		req.guildSN = guildSN;
		GameServerPost.Send<Req, GuildRank>("Guild_GuildRank", req, (res) =>
		{
			// A null answer never calls ret. resultCode is not checked, so ret receives failures
			// too and must test it.
			if (res == null)
				return;
			if (ret != null)
				ret(res);
		});
	}

	#endregion

	#region Joining

	/// <summary>
	/// Reloads the guilds the player applied to.
	/// </summary>
	public void RequestMyConsentList(Action callback, bool enableIndicator)
	{
		// Goes through HttpGameServer's own protocol. The list is reloaded only on success, but
		// callback runs for every answer, including null.
		HttpGameServer.RequestCurrentRequestConsentList((res) =>
		{
			if (res != null && res.resultCode == GuildResultSuccess)
			{
				MyApplicatedList.Clear();
				if (res.consentList != null)
				{
					foreach (HttpGameServer.ProtocolGuild_RequestConsentList.GuildConsentInfo info in res.consentList)
						MyApplicatedList.Add(info.guildSN);
				}
			}
			if (callback != null)
				callback();
		});
	}

	/// <summary>
	/// Asks to join the guild; a guild taking members at once answers
	/// GUILD_ADD_MEMBER_AUTO_SUCCESS and the own guild is then loaded before callback runs.
	/// </summary>
	public void JoinGuild(long guildSN, Action<int> callback)
	{
		Req req = NewReq();
		req.guildSN = guildSN;
		GameServerPost.Send<Req, ResultRes>("Guild_Join", req, (res) =>
		{
			int result = ResultOf(res);
			// On an instant join, callback receives GetMyGuildInfo's result, 1 on success, rather
			// than the auto-success code.
			if (result == (int)GameServerErrorCode.GUILD_ADD_MEMBER_AUTO_SUCCESS)
			{
				GetMyGuildInfo(callback);
				return;
			}
			// A pending application is listed once; a second successful Join of the same guild
			// does not add it again.
			if (result == GuildResultSuccess && !MyApplicatedList.Contains(guildSN))
				MyApplicatedList.Add(guildSN);
			if (callback != null)
				callback(result);
		});
	}

	public void CancelJoinGuild(long guildSN, Action<int> callback)
	{
		Req req = NewReq();
		req.guildSN = guildSN;
		GameServerPost.Send<Req, ResultRes>("Guild_CancelJoin", req, (res) =>
		{
			int result = ResultOf(res);
			if (result == GuildResultSuccess)
				MyApplicatedList.Remove(guildSN);
			if (callback != null)
				callback(result);
		});
	}

	public void CreateGuild(string name, int emblem, Action<int> callback)
	{
		Req req = NewReq();
		req.text = name;
		req.value = emblem;
		GameServerPost.Send<Req, GuildRes>("Guild_Create", req, (res) =>
		{
			int result = res == null ? -1 : res.resultCode;
			if (result == GuildResultSuccess)
			{
				// The creator is always set as master, whatever memberGrade the answer carries.
				SetMyGuildInfo(res.guildInfo, ServerGradeMaster);
				MyApplicatedList.Clear();
			}
			if (callback != null)
				callback(result);
		});
	}

	#endregion

	#region Management

	public void ChangeEmblem(int emblem, Action<int> callback)
	{
		Req req = NewReq();
		req.guildSN = MyGuildInfo.guildSN;
		req.value = emblem;
		GameServerPost.Send<Req, ResultRes>("Guild_ChangeEmblem", req, (res) =>
		{
			int result = ResultOf(res);
			// The local value is the one sent, written only after the server accepted it.
			if (result == GuildResultSuccess)
				MyGuildInfo.guildEmblem = emblem;
			if (callback != null)
				callback(result);
		});
	}

	public void ChangeName(string name, Action<int> callback)
	{
		Req req = NewReq();
		req.guildSN = MyGuildInfo.guildSN;
		req.text = name;
		GameServerPost.Send<Req, ResultRes>("Guild_ChangeName", req, (res) =>
		{
			int result = ResultOf(res);
			if (result == GuildResultSuccess)
				MyGuildInfo.guildName = name;
			if (callback != null)
				callback(result);
		});
	}

	public void ChangeNote(string note, Action<int> callback)
	{
		Req req = NewReq();
		req.guildSN = MyGuildInfo.guildSN;
		req.text = note;
		GameServerPost.Send<Req, ResultRes>("Guild_ChangeNote", req, (res) =>
		{
			int result = ResultOf(res);
			if (result == GuildResultSuccess)
				MyGuildInfo.guildNote = note;
			if (callback != null)
				callback(result);
		});
	}

	/// <summary>
	/// Expands the member cap of the guild.
	/// </summary>
	public void ChangeExtPerson(Action<int> callback)
	{
		Req req = NewReq();
		req.guildSN = MyGuildInfo.guildSN;
		GameServerPost.Send<Req, ExtPersonRes>("Guild_ExtendPerson", req, (res) =>
		{
			int result = res == null ? -1 : res.resultCode;
			// The cap comes from the answer, not from a local increment.
			if (result == GuildResultSuccess)
				MyGuildInfo.MaxNum_OfMember = res.maxPerson;
			if (callback != null)
				callback(result);
		});
	}

	public void ChangeAutoConsentFlag(bool autoConsent, Action<int> callback)
	{
		Req req = NewReq();
		req.guildSN = MyGuildInfo.guildSN;
		req.flag = autoConsent;
		GameServerPost.Send<Req, ResultRes>("Guild_ChangeAutoConsent", req, (res) =>
		{
			int result = ResultOf(res);
			if (result == GuildResultSuccess)
			{
				// The bool and its "1"/"0" string are kept in step, matching the encoding that
				// SetMyGuildInfo and RankedList read.
				MyGuildInfo.bAutoConsent = autoConsent;
				MyGuildInfo.guildAutoConsentFlag = autoConsent ? "1" : "0";
			}
			if (callback != null)
				callback(result);
		});
	}

	public void ChangeMemberClass(long usn, Guild.GuildMemberClass grade, Action<int> callback)
	{
		Req req = NewReq();
		req.guildSN = MyGuildInfo.guildSN;
		req.usn = usn;
		req.value = ServerGradeOf(grade);
		GameServerPost.Send<Req, ResultRes>("Guild_ChangeMemberGrade", req, (res) =>
		{
			int result = ResultOf(res);
			GuildMemberEntity member;
			if (result == GuildResultSuccess && MyGuildInfo.Members.TryGetValue(usn, out member))
				member.guildMemberGrade = req.value;
			if (callback != null)
				callback(result);
		});
	}

	/// <summary>
	/// Hands the master role to the member usn; the player becomes a plain member.
	/// </summary>
	public void EntrustGuildMaster(long usn, Action<int> callback)
	{
		Req req = NewReq();
		req.guildSN = MyGuildInfo.guildSN;
		req.usn = usn;
		GameServerPost.Send<Req, ResultRes>("Guild_EntrustMaster", req, (res) =>
		{
			int result = ResultOf(res);
			if (result == GuildResultSuccess)
			{
				GuildMemberEntity member;
				if (MyGuildInfo.Members.TryGetValue(usn, out member))
				{
					// The new master's entry and the guild's master name change only when that
					// member is in the local map.
					member.guildMemberGrade = ServerGradeMaster;
					MyGuildInfo.guildMasterName = member.nickName;
				}
				if (MyGuildInfo.Members.TryGetValue(DummyDataManager.Instance.GameUser.m_GameUsn, out member))
					member.guildMemberGrade = ServerGradeMember;
				// Set even when the player's own entry is missing from Members.
				MyMemberGrade = Guild.GuildMemberClass.MEMBER;
			}
			if (callback != null)
				callback(result);
		});
	}

	/// <summary>
	/// Disbands the guild; the player is then in no guild.
	/// </summary>
	public void GuildBreakup(Action<int> callback)
	{
		Req req = NewReq();
		req.guildSN = MyGuildInfo.guildSN;
		GameServerPost.Send<Req, ResultRes>("Guild_Breakup", req, (res) =>
		{
			int result = ResultOf(res);
			if (result == GuildResultSuccess)
			{
				// A fresh GuildInfo has guildSN 0, so IsJoinGuild turns false. MyApplicatedList is
				// left as it was.
				MyGuildInfo = new GuildInfo();
				MyMemberGrade = Guild.GuildMemberClass.MEMBER;
				Applicants.Clear();
			}
			if (callback != null)
				callback(result);
		});
	}

	public void AcceptApplicant(long usn, Action<HttpGameServer.ProtocolGuild_AcceptApplicant.Res> callback)
	{
		HttpGameServer.ProtocolGuild_AcceptApplicant.Req req = new HttpGameServer.ProtocolGuild_AcceptApplicant.Req();
		req.usn = usn;
		HttpGameServer.ProtocolGuild_AcceptApplicant.Request(req, (res) =>
		{
			// A null answer never reaches callback.
			if (res == null)
				return;
			if (res.resultCode == GuildResultSuccess)
			{
				Applicants.Remove(usn);
				// guildPerson is incremented without adding to Members; RequestMyMemberList later
				// reloads the map and recounts.
				MyGuildInfo.guildPerson++;
			}
			if (callback != null)
				callback(res);
		});
	}

	public void RejectApplicant(long usn, Action<int> callback)
	{
		Req req = NewReq();
		req.guildSN = MyGuildInfo.guildSN;
		req.usn = usn;
		GameServerPost.Send<Req, ResultRes>("Guild_RejectApplicant", req, (res) =>
		{
			int result = ResultOf(res);
			if (result == GuildResultSuccess)
				Applicants.Remove(usn);
			if (callback != null)
				callback(result);
		});
	}

	public void KickGuildMember(long usn, Action<int> callback)
	{
		Req req = NewReq();
		req.guildSN = MyGuildInfo.guildSN;
		req.usn = usn;
		GameServerPost.Send<Req, ResultRes>("Guild_KickMember", req, (res) =>
		{
			int result = ResultOf(res);
			// Remove returns false for a usn not in the map, and guildPerson is then left
			// unchanged.
			if (result == GuildResultSuccess && MyGuildInfo.Members.Remove(usn))
				MyGuildInfo.guildPerson = MyGuildInfo.Members.Count;
			if (callback != null)
				callback(result);
		});
	}

	/// <summary>
	/// Gives a friendship point to a guild member; ret gets success and the server's message.
	/// </summary>
	public void SendBuddyPoint(long usn, Action<bool, string> ret)
	{
		Req req = NewReq();
		req.usn = usn;
		GameServerPost.Send<Req, ResultRes>("Guild_SendBuddyPoint", req, (res) =>
		{
			// A null answer never calls ret; any other answer reports success as resultCode == 1,
			// along with the server's message.
			if (res == null)
				return;
			if (ret != null)
				ret(res.resultCode == GuildResultSuccess, res.resultMessage);
		});
	}

	#endregion
}
