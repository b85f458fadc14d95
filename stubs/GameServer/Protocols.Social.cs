// Stand-in for the game's HTTP game server (not the server): friends, the guild and rankings.
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	/// <summary>
	/// The player's friends (the buddy list and the requests waiting for his answer) as the buddy
	/// list sends them; a new player starts with the seed's two friends and one request.
	/// </summary>
	public partial class PlayerRecord
	{
		public List<BuddyRecord> buddies = new List<BuddyRecord>
		{
			new BuddyRecord { usn = 2000001, nickName = "Rival", characterItemCode = 1000200, characterLv = 12, weaponItemCode = 2030100, weaponLv = 5, combatPower = 1200 },
			new BuddyRecord { usn = 2000002, nickName = "Helper", characterItemCode = 1000100, characterLv = 8, weaponItemCode = 2014800, weaponLv = 3, combatPower = 800 },
		};
		public List<BuddyRecord> waitBuddies = new List<BuddyRecord>
		{
			new BuddyRecord { usn = 2000003, nickName = "Newcomer", characterItemCode = 1000300, characterLv = 2 },
		};
		public List<long> requestedBuddies = new List<long>();

		/// <summary>
		/// The player's number as the other players see it (guild members, rankings).
		/// </summary>
		public long usn = 1000001;
		/// <summary>
		/// The guilds of the world as this player sees them: the seed's two guilds, then any he
		/// makes; his own guild (0: none) and the guilds he asked to join.
		/// </summary>
		public List<GuildRecord> guilds = new List<GuildRecord>
		{
			new GuildRecord { guildSN = 3000001, guildName = "Knights", guildMasterName = "Rival", guildEmblem = 3, guildLv = 2, score = 500,
				members = new List<GuildMemberRecord> { new GuildMemberRecord { usn = 2000001, nickName = "Rival", guildMemberGrade = 1, characterItemCode = 1000200, characterLv = 12 } } },
			new GuildRecord { guildSN = 3000002, guildName = "Wanderers", guildMasterName = "Helper", guildEmblem = 7, guildLv = 1, score = 200, guildAutoConsentFlag = "1",
				members = new List<GuildMemberRecord> { new GuildMemberRecord { usn = 2000002, nickName = "Helper", guildMemberGrade = 1, characterItemCode = 1000100, characterLv = 8 } } },
		};
		public long guildSN;
		public List<long> appliedGuilds = new List<long>();
		/// <summary>
		/// The rank rewards claimed, "mode rank".
		/// </summary>
		public List<string> rankRewards = new List<string>();

		public GuildRecord FindGuild(long sn)
		{
			return guilds.Find(g => g.guildSN == sn);
		}
	}

	/// <summary>
	/// A guild: its GuildInfo fields, its war score, its members and the players waiting for its
	/// answer.
	/// </summary>
	public class GuildRecord
	{
		public long guildSN;
		public string guildName = "";
		public string guildMasterName = "";
		public string guildNote = "";
		public int guildEmblem;
		public int guildLv = 1;
		public int guildExp;
		public int MaxNum_OfMember = 20;
		public string guildAutoConsentFlag = "0";
		public long score;
		public List<GuildMemberRecord> members = new List<GuildMemberRecord>();
		public List<GuildMemberRecord> applicants = new List<GuildMemberRecord>
		{
			new GuildMemberRecord { usn = 2000003, nickName = "Newcomer", characterItemCode = 1000300, characterLv = 2 },
		};

		public GuildMemberRecord FindMember(long usn)
		{
			return members.Find(m => m.usn == usn);
		}
	}

	/// <summary>
	/// A guild member as GuildMemberEntity reads him (grade 1 master, 2 vice master, 3 member).
	/// </summary>
	public class GuildMemberRecord
	{
		public long usn;
		public string nickName = "";
		public int characterItemCode;
		public int characterLv = 1;
		public int guildMemberGrade = 3;
		public int guildContributionPoint;
		public int guildWarPoint;
		public long loginDate;
	}

	/// <summary>
	/// A friend as the client's CFriendInfo reads him (dates in UTC milliseconds).
	/// </summary>
	public class BuddyRecord
	{
		public long usn;
		public string nickName = "";
		public string imageUrl = "";
		public int combatPower;
		public long friendShipExpiredDate;
		public long adventureBuddyDate;
		public long loginDate;
		public int characterItemCode;
		public int characterLv;
		public int weaponItemCode;
		public int weaponLv;
	}

	static partial class Protocols
	{
		const int FriendShipCoolHours = 24;

		// Guild result codes the client knows (GameServerErrorCode).
		const int GuildNameDuplicate = -12101;
		const int GuildNotEnoughCrystal = -12200;
		const int GuildAlreadyJoined = -15601;
		const int GuildNotMaster = -200206;
		const int GuildJoinRequestFull = -16101;
		const int GuildAddMemberAutoSuccess = 16106;
		const int GuildFoundingStoreCode = 7003600;
		const int GradeMaster = 1;
		const int GradeViceMaster = 2;
		const int GradeMember = 3;
		const int MaxGuildRequests = 5;

		static partial void AddSocial(Dictionary<string, Action<PlayerRecord, JsonObject, JsonObject>> h, GameServer server)
		{
			h["BuddyList"] = (p, req, res) =>
			{
				res["buddyList"] = JsonSerializer.SerializeToNode(p.buddies, PlayerRecord.Options);
				res["waitList"] = JsonSerializer.SerializeToNode(p.waitBuddies, PlayerRecord.Options);
			};

			// A point to each friend out of his 24 hours' wait; the sender gets one point a friend.
			h["GiveFriendShipAll"] = (p, req, res) =>
			{
				long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
				JsonArray sent = new JsonArray();
				foreach (long usn in Longs(req, "usnList"))
				{
					BuddyRecord buddy = p.buddies.Find(b => b.usn == usn);
					if (buddy == null || buddy.friendShipExpiredDate > now)
						continue;
					buddy.friendShipExpiredDate = DateTimeOffset.UtcNow.AddHours(FriendShipCoolHours).ToUnixTimeMilliseconds();
					p.friendshipPoint++;
					sent.Add(usn);
				}
				res["resultMessage"] = "";
				res["sentUSNList"] = sent;
			};

			h["BuddyRemove"] = (p, req, res) =>
			{
				long usn = Long(req, "usn");
				if (p.buddies.RemoveAll(b => b.usn == usn) == 0)
					res["resultCode"] = CommonContentError;
			};

			// A player visited: his hero and weapon (RankDataInfoOutput).
			h["BuddyVisit"] = (p, req, res) =>
			{
				BuddyRecord b = Ranked(p).Find(r => r.usn == Long(req, "usn"));
				if (b == null)
				{
					res["resultCode"] = CommonContentError;
					return;
				}
				JsonObject o = new JsonObject();
				o["usn"] = b.usn;
				o["userId"] = UserId(b.usn);
				o["nickName"] = b.nickName;
				o["combatPower"] = b.combatPower;
				o["characterItemCode"] = b.characterItemCode;
				o["characterLv"] = b.characterLv;
				o["weaponItemCode"] = b.weaponItemCode;
				o["weaponLv"] = b.weaponLv;
				res["userBuddyEquip"] = o;
			};

			h["BuddyRequest"] = (p, req, res) =>
			{
				long usn = Long(req, "usn");
				if (!p.requestedBuddies.Contains(usn))
					p.requestedBuddies.Add(usn);
			};

			// The guilds the player asked to join (read through the first commit's protocol).
			h["Guild_RequestConsentList"] = (p, req, res) =>
			{
				JsonArray list = new JsonArray();
				foreach (long sn in p.appliedGuilds)
				{
					GuildRecord g = p.FindGuild(sn);
					if (g == null)
						continue;
					JsonObject o = new JsonObject();
					o["guildSN"] = g.guildSN;
					o["guildEmblem"] = g.guildEmblem;
					o["guildLv"] = g.guildLv;
					o["guildName"] = g.guildName;
					o["guildMasterName"] = g.guildMasterName;
					o["consentFlag"] = "0";
					list.Add(o);
				}
				res["consentList"] = list;
			};

			h["Guild_RecommendList"] = (p, req, res) =>
			{
				JsonArray list = new JsonArray();
				foreach (GuildRecord g in p.guilds)
				{
					if (g.guildSN != p.guildSN)
						list.Add(GuildJson(p, g));
				}
				res["list"] = list;
			};

			h["Guild_RankList"] = (p, req, res) => res["list"] = RankedGuilds(p);
			h["Guild_LastSeasonRankList"] = (p, req, res) => res["list"] = RankedGuilds(p);

			h["Guild_SearchByName"] = (p, req, res) =>
			{
				string text = Str(req, "text");
				bool exact = req["flag"] != null && req["flag"].GetValue<bool>();
				JsonArray list = new JsonArray();
				foreach (GuildRecord g in p.guilds)
				{
					if (exact ? g.guildName == text : g.guildName.Contains(text))
						list.Add(GuildJson(p, g));
				}
				res["list"] = list;
			};

			h["Guild_GuildRank"] = (p, req, res) => GuildRank(p, p.FindGuild(Long(req, "guildSN")), res);
			h["Guild_MyGuildRank"] = (p, req, res) => GuildRank(p, p.FindGuild(p.guildSN), res);

			// The own guild; a player in no guild gets none.
			h["Guild_MyGuildInfo"] = (p, req, res) =>
			{
				GuildRecord g = p.FindGuild(p.guildSN);
				if (g == null)
					return;
				res["guildInfo"] = GuildJson(p, g);
				res["memberGrade"] = g.FindMember(p.usn).guildMemberGrade;
			};

			// A request to join: a guild that takes members at once makes the player a member.
			h["Guild_Join"] = (p, req, res) =>
			{
				GuildRecord g = p.FindGuild(Long(req, "guildSN"));
				if (g == null)
				{
					res["resultCode"] = CommonContentError;
					return;
				}
				if (p.guildSN != 0)
				{
					res["resultCode"] = GuildAlreadyJoined;
					return;
				}
				if (g.guildAutoConsentFlag == "1")
				{
					AddMember(p, g, GradeMember);
					p.appliedGuilds.Clear();
					res["resultCode"] = GuildAddMemberAutoSuccess;
					return;
				}
				if (p.appliedGuilds.Count >= MaxGuildRequests)
				{
					res["resultCode"] = GuildJoinRequestFull;
					return;
				}
				if (!p.appliedGuilds.Contains(g.guildSN))
					p.appliedGuilds.Add(g.guildSN);
			};

			h["Guild_CancelJoin"] = (p, req, res) => p.appliedGuilds.Remove(Long(req, "guildSN"));
			h["Guild_ConsentDelete"] = (p, req, res) => p.appliedGuilds.Remove(Long(req, "guildSN"));

			// A new guild: its name unique, the founding price (Store.csv) charged in crystals.
			h["Guild_Create"] = (p, req, res) =>
			{
				string name = Str(req, "text");
				if (p.guildSN != 0)
				{
					res["resultCode"] = GuildAlreadyJoined;
					return;
				}
				if (p.guilds.Exists(g => g.guildName == name))
				{
					res["resultCode"] = GuildNameDuplicate;
					return;
				}
				int price = int.Parse(Table("Store").Find(r => r["Code"] == GuildFoundingStoreCode.ToString())["Price"]);
				if (p.crystal < price)
				{
					res["resultCode"] = GuildNotEnoughCrystal;
					return;
				}
				p.crystal -= price;
				GuildRecord made = new GuildRecord();
				made.guildSN = 3000001 + p.guilds.Count;
				made.guildName = name;
				made.guildMasterName = p.nickName;
				made.guildEmblem = Int(req, "value");
				p.guilds.Add(made);
				AddMember(p, made, GradeMaster);
				p.appliedGuilds.Clear();
				res["guildInfo"] = GuildJson(p, made);
			};

			h["Guild_MemberList"] = (p, req, res) =>
			{
				GuildRecord g = p.FindGuild(Long(req, "guildSN"));
				res["members"] = JsonSerializer.SerializeToNode(g != null ? g.members : new List<GuildMemberRecord>(), PlayerRecord.Options);
			};
			h["Guild_MemberWarPoint"] = h["Guild_MemberList"];

			h["Guild_ApplicantList"] = (p, req, res) =>
			{
				JsonArray list = new JsonArray();
				GuildRecord g = p.FindGuild(p.guildSN);
				if (g != null)
				{
					foreach (GuildMemberRecord a in g.applicants)
					{
						JsonObject o = new JsonObject();
						o["UserSN"] = a.usn;
						o["Name"] = a.nickName;
						o["level"] = a.characterLv;
						o["characterCode"] = a.characterItemCode;
						o["loginDate"] = a.loginDate;
						list.Add(o);
					}
				}
				res["list"] = list;
			};

			// The management pages: the master (or his vice master) of the own guild only.
			h["Guild_AcceptApplicant"] = (p, req, res) => Manage(p, res, GradeViceMaster, g =>
			{
				GuildMemberRecord a = g.applicants.Find(m => m.usn == Long(req, "usn"));
				if (a == null)
					return CommonContentError;
				g.applicants.Remove(a);
				a.guildMemberGrade = GradeMember;
				g.members.Add(a);
				return 1;
			});
			h["Guild_RejectApplicant"] = (p, req, res) => Manage(p, res, GradeViceMaster, g => g.applicants.RemoveAll(m => m.usn == Long(req, "usn")) > 0 ? 1 : CommonContentError);
			h["Guild_KickMember"] = (p, req, res) => Manage(p, res, GradeViceMaster, g =>
			{
				GuildMemberRecord m = g.FindMember(Long(req, "usn"));
				if (m == null || m.guildMemberGrade <= g.FindMember(p.usn).guildMemberGrade)
					return GuildNotMaster;
				g.members.Remove(m);
				return 1;
			});
			h["Guild_ChangeMemberGrade"] = (p, req, res) => Manage(p, res, GradeMaster, g =>
			{
				GuildMemberRecord m = g.FindMember(Long(req, "usn"));
				int grade = Int(req, "value");
				if (m == null || m.usn == p.usn || (grade != GradeViceMaster && grade != GradeMember))
					return CommonContentError;
				m.guildMemberGrade = grade;
				return 1;
			});
			h["Guild_EntrustMaster"] = (p, req, res) => Manage(p, res, GradeMaster, g =>
			{
				GuildMemberRecord m = g.FindMember(Long(req, "usn"));
				if (m == null || m.usn == p.usn)
					return CommonContentError;
				m.guildMemberGrade = GradeMaster;
				g.FindMember(p.usn).guildMemberGrade = GradeMember;
				g.guildMasterName = m.nickName;
				return 1;
			});
			h["Guild_ChangeNote"] = (p, req, res) => Manage(p, res, GradeViceMaster, g => { g.guildNote = Str(req, "text"); return 1; });
			h["Guild_ChangeName"] = (p, req, res) => Manage(p, res, GradeMaster, g => { g.guildName = Str(req, "text"); return 1; });
			h["Guild_ChangeEmblem"] = (p, req, res) => Manage(p, res, GradeMaster, g => { g.guildEmblem = Int(req, "value"); return 1; });
			h["Guild_ChangeAutoConsent"] = (p, req, res) => Manage(p, res, GradeViceMaster, g =>
			{
				g.guildAutoConsentFlag = req["flag"] != null && req["flag"].GetValue<bool>() ? "1" : "0";
				return 1;
			});
			// The guild war team: the player alone, his hero as the login has it.
			h["GuildWar_UserTeamInfo"] = (p, req, res) =>
			{
				JsonObject me = new JsonObject();
				me["USN"] = p.usn;
				me["NickName"] = p.nickName;
				me["Level"] = p.FindCharacter(p.currentCharacter) != null ? p.FindCharacter(p.currentCharacter).level : 1;
				res["userTeam"] = new JsonArray(me);
			};

			// A rank or daily reward claimed: the server would send it by mail; the stand-in keeps
			// the claims only and refuses a second claim of the same mode and rank (it has no
			// seasons or days: its plain choice).
			h["RankReward"] = (p, req, res) =>
			{
				string claim = Str(req, "rankMode") + " " + Long(req, "rank");
				if (p.rankRewards.Contains(claim))
					res["resultCode"] = CommonContentError;
				else
					p.rankRewards.Add(claim);
			};

			// The rankings: the stand-in ranks the player and his friends by their combat power (the
			// player's own counts as 0), in every mode alike.
			h["Ranking_GlobalScores"] = (p, req, res) =>
			{
				JsonArray list = new JsonArray();
				List<BuddyRecord> ranked = Ranked(p);
				for (int i = 0; i < ranked.Count; ++i)
				{
					if (i + 1 < Long(req, "rankFrom") || i + 1 > Long(req, "rankTo"))
						continue;
					JsonObject o = new JsonObject();
					o["userId"] = UserId(ranked[i].usn);
					o["nickName"] = ranked[i].nickName;
					o["imageUrl"] = "";
					o["rank"] = i + 1;
					o["score"] = ranked[i].combatPower;
					o["extraInfo"] = ExtraInfo(ranked[i]).ToJsonString();
					list.Add(o);
				}
				res["list"] = list;
			};

			h["Ranking_MyScore"] = (p, req, res) =>
			{
				List<BuddyRecord> ranked = Ranked(p);
				int i = ranked.FindIndex(b => UserId(b.usn) == Str(req, "userId"));
				if (i < 0)
				{
					res["resultCode"] = CommonContentError;
					return;
				}
				res["rank"] = i + 1;
				res["score"] = ranked[i].combatPower;
				res["extraInfo"] = ExtraInfo(ranked[i]).ToJsonString();
			};

			// The helpers offered before a stage: the player's friends, ranked as above.
			h["Ranking_RecommendFriendList"] = (p, req, res) =>
			{
				JsonArray list = new JsonArray();
				List<BuddyRecord> ranked = Ranked(p);
				for (int i = 0; i < ranked.Count && list.Count < Int(req, "count"); ++i)
				{
					if (ranked[i].usn == p.usn)
						continue;
					JsonObject o = new JsonObject();
					o["userId"] = UserId(ranked[i].usn);
					o["rank"] = i + 1;
					o["score"] = ranked[i].combatPower;
					o["extraInfo"] = ExtraInfo(ranked[i]);
					list.Add(o);
				}
				res["list"] = list;
			};

			h["Guild_Breakup"] = (p, req, res) => Manage(p, res, GradeMaster, g =>
			{
				p.guilds.Remove(g);
				p.guildSN = 0;
				return 1;
			});
		}

		// The ranking's user id of a player.
		static string UserId(long usn)
		{
			return "user-" + usn;
		}

		// The player and his friends by combat power, best first.
		static List<BuddyRecord> Ranked(PlayerRecord p)
		{
			List<BuddyRecord> ranked = new List<BuddyRecord>(p.buddies);
			CharacterRecord hero = p.FindCharacter(p.currentCharacter);
			ranked.Add(new BuddyRecord { usn = p.usn, nickName = p.nickName, characterItemCode = p.currentCharacter, characterLv = hero != null ? hero.level : 1 });
			ranked.Sort((a, b) => b.combatPower.CompareTo(a.combatPower));
			return ranked;
		}

		// The extra info kept with a score: the player's hero and weapon (FenretoRanking.ExtraInfo).
		static JsonObject ExtraInfo(BuddyRecord b)
		{
			JsonObject user = new JsonObject();
			user["usn"] = b.usn;
			user["n"] = b.nickName;
			user["bp"] = b.combatPower;
			user["cI"] = b.characterItemCode;
			user["cL"] = b.characterLv;
			user["wI"] = b.weaponItemCode;
			user["wL"] = b.weaponLv;
			JsonObject info = new JsonObject();
			info["user"] = user;
			return info;
		}

		static void AddMember(PlayerRecord p, GuildRecord g, int grade)
		{
			GuildMemberRecord me = new GuildMemberRecord();
			me.usn = p.usn;
			me.nickName = p.nickName;
			me.characterItemCode = p.currentCharacter;
			me.guildMemberGrade = grade;
			me.loginDate = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
			g.members.Add(me);
			p.guildSN = g.guildSN;
		}

		// A page of the own guild's management, for a member of at least the given grade (1 is
		// the highest); change answers its result code.
		static void Manage(PlayerRecord p, JsonObject res, int grade, Func<GuildRecord, int> change)
		{
			GuildRecord g = p.FindGuild(p.guildSN);
			if (g == null || g.FindMember(p.usn).guildMemberGrade > grade)
			{
				res["resultCode"] = GuildNotMaster;
				return;
			}
			res["resultCode"] = change(g);
			res["resultMessage"] = "";
		}

		static JsonObject GuildJson(PlayerRecord p, GuildRecord g)
		{
			JsonObject o = new JsonObject();
			o["guildSN"] = g.guildSN;
			o["guildName"] = g.guildName;
			o["guildMasterName"] = g.guildMasterName;
			o["guildNote"] = g.guildNote;
			o["guildEmblem"] = g.guildEmblem;
			o["guildLv"] = g.guildLv;
			o["guildExp"] = g.guildExp;
			o["guildPerson"] = g.members.Count;
			o["MaxNum_OfMember"] = g.MaxNum_OfMember;
			o["guildAutoConsentFlag"] = g.guildAutoConsentFlag;
			o["Rank"] = RankOf(p, g) - 1;
			o["Score"] = g.score;
			return o;
		}

		// The guilds by their war score, best first.
		static List<GuildRecord> ByScore(PlayerRecord p)
		{
			List<GuildRecord> ranked = new List<GuildRecord>(p.guilds);
			ranked.Sort((a, b) => b.score.CompareTo(a.score));
			return ranked;
		}

		static int RankOf(PlayerRecord p, GuildRecord g)
		{
			return ByScore(p).IndexOf(g) + 1;
		}

		static JsonArray RankedGuilds(PlayerRecord p)
		{
			JsonArray list = new JsonArray();
			foreach (GuildRecord g in ByScore(p))
				list.Add(GuildJson(p, g));
			return list;
		}

		static void GuildRank(PlayerRecord p, GuildRecord g, JsonObject res)
		{
			if (g == null)
			{
				res["resultCode"] = CommonContentError;
				return;
			}
			res["rank"] = RankOf(p, g);
			res["score"] = g.score;
			res["dayScore"] = 0;
			res["rankRate"] = RankOf(p, g) * 100f / p.guilds.Count;
		}
	}
}
