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

			h["BuddyRequest"] = (p, req, res) =>
			{
				long usn = Long(req, "usn");
				if (!p.requestedBuddies.Contains(usn))
					p.requestedBuddies.Add(usn);
			};
		}
	}
}
