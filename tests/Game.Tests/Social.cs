/*
 * Drives the friends, guild, guild-war, ranking and chat features from a booted lobby against a
 * GameServer and its chat server. Lobby boots the host, and Tap sends OnClick to an object found
 * by path. Chat answers come from other threads, so Wait polls real time as well as frames, and
 * Settle gives unwanted answers a chance to arrive before a negative check. Ok dismisses whatever
 * MessageBox is showing. Tests read both the UI and the server's logged requests (server.Received,
 * server.Chat.Received).
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using GameServerStandIn;

namespace Game.Tests
{
	// Friends, the guild, rankings and chat, from the lobby as the host boots it, against the game
	// server stand-in on a free loopback port.
	public class Social : EngineTest
	{
		/// <summary>
		/// A field initializer starts a server per test instance; tests that need another seed
		/// replace it, and Dispose stops the current one.
		/// </summary>
		GameServer server = GameServer.Start(0);
		/// <summary>
		/// A unique temp folder per test instance keeps persistent data apart.
		/// </summary>
		readonly string persistent = Path.Combine(Path.GetTempPath(), "game-social-" + Guid.NewGuid().ToString("N"));

		void Lobby()
		{
			GameHost.Boot(persistent, GameHost.PrepareData(Path.Combine(AppContext.BaseDirectory, "Data"), server.Port, persistent));
			// The lobby counts as ready once a UIMainButton exists, within 900 frames of 1/30 s.
			Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType(typeof(UIMainButton)) != null, 900, 1f / 30f));
		}

		static void Tap(string path)
		{
			// GameObject.Find only finds active objects, so the asserts below that use it double
			// as checks that the object is shown.
			GameObject.Find(path).SendMessage("OnClick");
		}

		// Runs frames until done, for at most 5 s: the chat server answers on its own threads.
		static bool Wait(Func<bool> done)
		{
			// Each pass runs up to 30 frames (1 s of simulated time) and then sleeps 5 ms of real
			// time so the network threads can deliver, up to 5 s of real time in all.
			System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
			while (clock.ElapsedMilliseconds < 5000)
			{
				if (Engine.RunUntil(done, 30, 1f / 30f))
					return true;
				System.Threading.Thread.Sleep(5);
			}
			return false;
		}

		// A few frames over a tenth of a second, for answers that must not come.
		static void Settle()
		{
			// Ten frames with 10 ms sleeps: about a tenth of a second of real time and a third of
			// a second of game time.
			for (int i = 0; i < 10; ++i)
			{
				Engine.RunFrame(1f / 30f);
				System.Threading.Thread.Sleep(10);
			}
		}

		static void Ok()
		{
			MessageBox box = UnityEngine.Object.FindObjectOfType<MessageBox>();
			// Fails the test when no box is showing, so every Ok call is also an assertion that a
			// box was shown.
			Assert.NotNull(box);
			box.OnOK();
			// One frame lets the box's OK action take effect before the next step.
			Engine.RunFrame(1f / 30f);
		}

		[Fact]
		public void TheFriendListShowsTheFriendsWhoGetAPointEachOneIsDeletedAndOneVisited()
		{
			Lobby();
			// the lobby asks for the buddy list once it opens
			Assert.True(Wait(() => DummyDataManager.Instance.GetBuddy.Count == 2));
			Tap("MainButton/Btn_Friend");
			Assert.True(Wait(() => GameObject.Find("Friend/FriendList/FriendList_BG/Grid/2000001") != null));
			Assert.Equal("2", GameObject.Find("Friend/FriendList/Friendlist_Info/Friend_Number_Label").GetComponent<UILabel>().text);

			Tap("Friend/FriendList/FriendList_BG/Grid/2000001/BuddyGiveFriendship");
			// One point to 2000001 raises the player's friendship to 1, and the row switches to
			// its sent state.
			Assert.True(Wait(() => DummyDataManager.Instance.GameUser.m_nFriendShip == 1));
			Assert.True(GameObject.Find("Friend/FriendList/FriendList_BG/Grid/2000001/BuddyGiveFriendship/SendUI") != null);

			// the other friend only: the first one waits his 24 hours
			Tap("Friend/FriendList/Friendlist_Menus/SendFriendship_All_Btn");
			Assert.True(Wait(() => DummyDataManager.Instance.GameUser.m_nFriendShip == 2));
			// The send-to-all request lists only 2000002, because 2000001 was already given a
			// point.
			Assert.Contains("GiveFriendShipAll {\"usnList\":[2000002]}", server.Received);
			Ok();

			// On 2000002's row this button, once confirmed, deletes the friend: the row goes away
			// and the count drops to 1.
			Tap("Friend/FriendList/FriendList_BG/Grid/2000002/SendFriendShip");
			Ok();
			Assert.True(Wait(() => GameObject.Find("Friend/FriendList/FriendList_BG/Grid/2000002") == null));
			Assert.Equal("1", GameObject.Find("Friend/FriendList/Friendlist_Info/Friend_Number_Label").GetComponent<UILabel>().text);
			Assert.False(DummyDataManager.Instance.GetBuddy.ContainsKey(2000002));

			Tap("Friend/FriendList/FriendList_BG/Grid/2000001/Visit_Btn");
			// Visiting 2000001 opens that player's page, showing the nickname Rival.
			Assert.Equal("Rival", GameObject.Find("PlayerVisit/Label_NickName").GetComponent<UILabel>().text);

			// the helpers offered before a stage, as the stage map asks for them
			bool filled = false;
			// The callback fires when the recommend list has arrived.
			GameClient.HelperManager.RequestRecommendFriendList(FenretoRanking.GameCode_Init, FenretoRanking.RankModePCI, 2, 20, () => filled = true);
			Assert.True(Wait(() => filled));
			// the friend deleted above is no longer offered
			Assert.Equal(new[] { "Rival" }, GameClient.HelperManager.HelperInfoList.ConvertAll(h => h.nickName).ToArray());
		}

		[Fact]
		public void TheGuildSearchListsTheGuildsTakesARequestAndTheCreatedGuildShowsItsPage()
		{
			Lobby();
			Tap("Main/Btn_Guild");
			// Knights, guild 3000001, appears in the search list.
			Assert.True(Wait(() => GameObject.Find("Guild_Search/Contents_SearchGuild/sub_pannel/ListpannelScrollview/Grid/3000001") != null));
			Assert.Equal("Knights", GameObject.Find("Guild_Search/Contents_SearchGuild/sub_pannel/ListpannelScrollview/Grid/3000001/Rank_NotFull/GuildName_Text").GetComponent<UILabel>().text);

			Tap("Guild_Search/Contents_SearchGuild/sub_pannel/ListpannelScrollview/Grid/3000001/Join_Btn");
			// A join request adds the guild to the applied list, and after one frame the row shows
			// its Joinclear button.
			Assert.True(Wait(() => GameClient.MyGuildManager.MyApplicatedList.Contains(3000001)));
			Engine.RunFrame(1f / 30f);
			Assert.True(GameObject.Find("Guild_Search/Contents_SearchGuild/sub_pannel/ListpannelScrollview/Grid/3000001/Joinclear_Btn").activeInHierarchy);

			Tap("Guild_Search/Contents_SearchGuild/CreateBtn");
			Engine.RunFrame(1f / 30f);
			// the name as the input leaves it in its label
			GameObject.Find("MakeGuild/SelectedCrestText").GetComponent<UILabel>().text = "Lions";
			// Crest 4 is chosen, and it later reads back as the guild's emblem.
			Tap("MakeGuild/Grid/4");
			Tap("MakeGuild/OkBtn");
			Assert.True(Wait(() => GameClient.MyGuildManager.IsJoinGuild()));
			// Dismisses the box that follows the creation.
			Ok();
			Assert.True(Wait(() => GameObject.Find("Guild_Info/Members/MemberList/Grid/Guild_Member_Information_Line0") != null));
			// The creator is the guild's first member, Guest, with the chairman grade.
			Assert.Equal("Guest", GameObject.Find("Guild_Info/Members/MemberList/Grid/Guild_Member_Information_Line0/Profile/Name/Name_Text").GetComponent<UILabel>().text);
			Assert.Equal(4, GameClient.MyGuildManager.MyGuildInfo.guildEmblem);
			Assert.Equal(Guild.GuildMemberClass.CHAIRMAN, GameClient.MyGuildManager.MyMemberGrade);

			// a guild searched by name
			Tap("Guild_Setting/TapGroup/Tab_Search");
			Engine.RunFrame(1f / 30f);
			// The partial name "Kni" is enough to find Knights.
			GameObject.Find("Guild_Info/Search/InputLabel").GetComponent<UIInput>().value = "Kni";
			Tap("Guild_Info/Search/SearchBtn");
			Assert.True(Wait(() => GameObject.Find("Guild_Info/Search/MemberList/Grid/3000001") != null));
			Assert.Equal("Knights", GameObject.Find("Guild_Info/Search/MemberList/Grid/3000001/Guild_Name").GetComponent<UILabel>().text);

			// management: the request accepted, the note changed, the new member kicked, the guild disbanded
			Tap("Guild_Setting/TapGroup/Tab_Management");
			Assert.True(Wait(() => GameObject.Find("Guild_Management/GuildManagementScrollView/Management_List/Grid/Guild_Applicants_Information_Line0") != null));
			Tap("Guild_Management/GuildManagementScrollView/Management_List/Grid/Guild_Applicants_Information_Line0/AcceptBtn");
			// Accepting the only applicant brings the guild to 2 members.
			Assert.True(Wait(() => GameClient.MyGuildManager.MyGuildInfo.guildPerson == 2));
			GameObject.Find("Guild_Management/GuildInEditBox").GetComponent<UILabel>().text = "Welcome";
			Tap("Guild_Management/NoteOkBtn");
			// The note typed as "Welcome" comes back stored as "welcome".
			Assert.True(Wait(() => GameClient.MyGuildManager.MyGuildInfo.guildNote == "welcome"));

			Tap("Guild_Management/MenegeTab1");
			Assert.True(Wait(() => GameObject.Find("Guild_Management/GuildManagementScrollView/Management_List/Grid/Guild_Member_Info_View1") != null));
			// The member row is chosen by the name Newcomer rather than by its position in the
			// list.
			GameObject newcomer = Array.Find(GameObject.Find("Guild_Management/GuildManagementScrollView/Management_List/Grid").GetComponentsInChildren<UIMemberPrefapData>(), m => m.Name.text == "Newcomer").gameObject;
			newcomer.transform.FindChild("DeportBtn").SendMessage("OnClick");
			// The first Ok confirms the kick; the second, after the count drops to 1, dismisses
			// the result.
			Ok();
			Assert.True(Wait(() => GameClient.MyGuildManager.MyGuildInfo.Members.Count == 1));
			Ok();

			Tap("Guild_Management/GuildBreakUpBtn");
			// The first Ok confirms disbanding the guild; after it is gone the second dismisses
			// the result, and the search screen returns.
			Ok();
			Assert.True(Wait(() => !GameClient.MyGuildManager.IsJoinGuild()));
			Ok();
			Assert.True(Wait(() => UIManager.Instance.Guild_Search.obj != null && UIManager.Instance.Guild_Search.obj.activeInHierarchy));
		}

		[Fact]
		public void TheGuildWarShowsTheRankingsAndTheRewardsAndTheEntryOpensTheReadyScreen()
		{
			Lobby();
			Tap("Main/Btn_Guild");
			// Wanderers takes members at once
			Assert.True(Wait(() => GameObject.Find("Guild_Search/Contents_SearchGuild/sub_pannel/ListpannelScrollview/Grid/3000002") != null));
			// Joining Wanderers makes the player a member straight away, bringing up the guild
			// screen with its war button.
			Tap("Guild_Search/Contents_SearchGuild/sub_pannel/ListpannelScrollview/Grid/3000002/Join_Btn");
			Assert.True(Wait(() => GameObject.Find("Guild_Setting/BtnGroup/OnGuildBattle") != null));
			Assert.Equal(Guild.GuildMemberClass.MEMBER, GameClient.MyGuildManager.MyMemberGrade);
			// A plain member gets no management tab.
			Assert.False(GameObject.Find("Guild_Setting/TapGroup/Tab_Management") != null);

			Tap("Guild_Setting/BtnGroup/OnGuildBattle");
			Assert.True(Wait(() => GameObject.Find("GuildWar_Search/GuildRankList/Management_List/Grid/S2_932591") != null));
			Tap("GuildWar_Search/GuildWarRank_Tab");
			Assert.True(Wait(() => GameObject.Find("GuildWar_Search/GuildRankList/Management_List/Grid/S2_932861") != null));
			Assert.Equal("Wanderers", GameObject.Find("GuildWar_Search/GuildRankList/Management_List/Grid/S2_932861/GuildName_Text").GetComponent<UILabel>().text);

			Tap("GuildWar_Search/RankReward_Btn");
			// The rank reward panel lists 3 rows.
			Assert.Equal(3, GameObject.Find("GuildWar_Search/RewardPanel/RankReward/Grid").transform.childCount);
			Tap("GuildWar_Search/ReceiveReward_Btn");
			Tap("GuildWar_Search/ReceiveDailyReward_Btn");
			// The two reward buttons each send one RankReward request; one of them is for GUILD
			// rank 1.
			Assert.True(Wait(() => server.Received.FindAll(r => r.StartsWith("RankReward ")).Count == 2));
			Assert.Contains("RankReward {\"rankMode\":\"GUILD\",\"rank\":1}", server.Received);

			// the war is closed on Monday's break (UTC)
			if (!BreakTime_Function.GetRemainTime_IsPlay())
				return;
			Tap("GuildWar_Search/GuildWarStart_Btn");
			Assert.True(Wait(() => GameClient.Instance.CurrentStage == UIStats.e_UIGUILDWAR_READY));
			// The ready screen's user team holds a single entry.
			Assert.Single(GameClient.GuildWar_OutGameManager.UserTeam);
		}

		[Fact]
		public void ARankRewardClaimedAgainIsRefused()
		{
			Lobby();
			HttpGameServer.RequestRankReward(FenretoRanking.RankModeGuild, 1);
			// Two identical claims are sent back to back; the second is answered with a message
			// box.
			HttpGameServer.RequestRankReward(FenretoRanking.RankModeGuild, 1);
			Assert.True(Wait(() => UnityEngine.Object.FindObjectOfType<MessageBox>() != null));
			// The server keeps only one reward for the repeated claim.
			Assert.Single(server.GetPlayer(DummyDataManager.Instance.DefalutUserInfo.PlayerID).rankRewards);
		}

		[Fact]
		public void TheRankingListsThePlayersByScoreAndARowVisitsThePlayer()
		{
			Lobby();
			Tap("Main/Btn_Arcade");
			// Waiting for row 2 makes sure all three rows are built; one more frame fills in their
			// labels.
			Assert.True(Wait(() => GameObject.Find("Ranking/DraggablePanel/Grid/RankRow2") != null));
			Engine.RunFrame(1f / 30f);
			// Rival, with 1200, heads the list.
			Assert.Equal("Rival", GameObject.Find("Ranking/DraggablePanel/Grid/RankRow0/LbName").GetComponent<UILabel>().text);
			Assert.Equal("1200", GameObject.Find("Ranking/DraggablePanel/Grid/RankRow0/Label").GetComponent<UILabel>().text);
			Assert.Equal("2000001", GameObject.Find("Ranking/DraggablePanel/Grid/RankRow0/LbNum").GetComponent<UILabel>().text);
			Assert.Equal("Guest", GameObject.Find("Ranking/DraggablePanel/Grid/RankRow2/LbName").GetComponent<UILabel>().text);

			Tap("Ranking/DraggablePanel/Grid/RankRow1");
			Assert.True(Wait(() => UIManager.Instance.PlayerVisit.obj != null));
			Assert.Equal("Helper", GameObject.Find("PlayerVisit/Label_NickName").GetComponent<UILabel>().text);
			// Tapping row 1 visits Helper, usn 2000002.
			Assert.Equal(2000002, UIManager.Instance.PlayerVisit.obj.GetComponent<PlayerVisit>().VisitUSN);
		}

		[Theory]
		[InlineData(100, 6)]
		[InlineData(1000, 5)]
		[InlineData(3000, 4)]
		[InlineData(5000, 3)]
		[InlineData(20000, 2)]
		[InlineData(20001, 1)]
		public void TheRankSpriteFollowsTheRanksBand(long rank, int sprite)
		{
			Assert.Equal(sprite, UIRankPopupItem.GetRankIconNum(rank));
		}

		[Fact]
		public void TheChatLogsOnAtTheLobbyAndShowsTheRelayedChatItemsAndNotices()
		{
			Lobby();
			Assert.True(Wait(() => GameClient.TcpChatGameServer.IsLogon));
			Tap("MainButton/Btn_Chat");
			Engine.RunFrame(1f / 30f);
			// The chat opens on channel 1.
			Assert.Equal("1", GameObject.Find("Chat/Channel").GetComponent<UILabel>().text);

			GameObject.Find("Chat/Input").GetComponent<UIInput>().value = "hello";
			Tap("Chat/SendChannel_Btn");
			// The sent line comes back through the server as "Guest: hello".
			Assert.True(Wait(() => GameObject.Find("Chat/ChannelChat").GetComponent<UILabel>().text == "Guest: hello"));

			CItem item = new CItem();
			item.ItemCode = 2030100;
			GameClient.TcpChatGameServer.ReqItemAcquireMessage(item, Chat_Funtor.EItemFromType._Adventure);
			// An item-acquire message is shown as the item's icon sprite name, icon_wpn_ followed
			// by the code.
			Assert.True(Wait(() => GameObject.Find("Chat/Items").GetComponent<UILabel>().text == "Guest: icon_wpn_2030100"));

			server.Chat.Notice("Maintenance at noon");
			// A notice pushed by the server ends up at the end of the notices label.
			Assert.True(Wait(() => GameObject.Find("Chat/Notices").GetComponent<UILabel>().text.EndsWith("Maintenance at noon")));

			Tap("Chat/NextChannel_Btn");
			// The next-channel button moves to channel 2 once the server answers.
			Assert.True(Wait(() => GameObject.Find("Chat/Channel").GetComponent<UILabel>().text == "2"));
			Tap("Chat/Close_Btn");
			Assert.False(UIBackButton.Instance.isChatActive);
		}

		[Fact]
		public void TheChatRefusesAnUnknownSessionAndRelaysGuildChatToTheGuildOnly()
		{
			Lobby();
			Assert.True(Wait(() => GameClient.TcpChatGameServer.IsLogon));

			// guild chat outside a guild is not said
			GameClient.TcpChatGameServer.SendGuildChat("anyone?");
			Settle();
			// Settle gives the chat server time to receive anything; no message with this prefix
			// may arrive.
			Assert.DoesNotContain(server.Chat.Received, r => r.StartsWith("4003 "));

			// a member's guild chat comes back to him
			bool joined = false;
			// Joins Wanderers, which accepts members at once.
			GameClient.MyGuildManager.JoinGuild(3000002, res => joined = true);
			Assert.True(Wait(() => joined && GameClient.MyGuildManager.IsJoinGuild()));
			GameClient.TcpChatGameServer.SendGuildChat("hi guild");
			Assert.True(Wait(() => GameClient.TcpChatGameServer.GuildMessages.Count == 1));
			Assert.Equal("hi guild", GameClient.TcpChatGameServer.GuildMessages[0].message);
			// The guild line comes back in the guild list only, never in the channel list.
			Assert.Empty(GameClient.TcpChatGameServer.ChannelMessages);

			GameClient.TcpChatGameServer.Disconnect();
			// An unknown session id is sent on reconnect.
			HttpGameServer.SessionID = "unknown";
			GameClient.TcpChatGameServer.Connect(NetManager.block_ChannelChat);
			// Waits until the chat server has received two messages of this form, then Settle lets
			// any late logon answer arrive before IsLogon is checked.
			Assert.True(Wait(() => server.Chat.Received.FindAll(r => r == "2001 ").Count == 2));
			Settle();
			Assert.False(GameClient.TcpChatGameServer.IsLogon);
		}

		[Fact]
		public void APointSentAtTheFriendshipCapIsConfirmedFirstAndAddsNothing()
		{
			Lobby();
			Assert.True(Wait(() => DummyDataManager.Instance.GetBuddy.Count == 2));
			// Friendship is set one below the cap.
			DummyDataManager.Instance.GameUser.m_nFriendShip = GlobalVar.LimitFriendShop - 1;
			Tap("MainButton/Btn_Friend");
			Assert.True(Wait(() => GameObject.Find("Friend/FriendList/FriendList_BG/Grid/2000001") != null));

			Tap("Friend/FriendList/FriendList_BG/Grid/2000001/BuddyGiveFriendship");
			// At the cap the tap asks for confirmation first, so nothing has been sent yet.
			Assert.DoesNotContain(server.Received, r => r.StartsWith("GiveFriendShipAll "));
			Ok();
			// The request goes out only after OK, and the row then shows its sent state.
			Assert.True(Wait(() => server.Received.Exists(r => r.StartsWith("GiveFriendShipAll "))));
			Assert.True(Wait(() => GameObject.Find("Friend/FriendList/FriendList_BG/Grid/2000001/BuddyGiveFriendship/SendUI") != null));
			// The confirmed point does not raise the player's friendship above where it was set.
			Assert.Equal(GlobalVar.LimitFriendShop - 1, DummyDataManager.Instance.GameUser.m_nFriendShip);
		}

		[Fact]
		public void AGuildNameTooShortIsRefusedAtOnceAndATakenOneByTheServer()
		{
			Lobby();
			Tap("Main/Btn_Guild");
			Assert.True(Wait(() => GameObject.Find("Guild_Search/Contents_SearchGuild/CreateBtn") != null));
			Tap("Guild_Search/Contents_SearchGuild/CreateBtn");
			Engine.RunFrame(1f / 30f);

			GameObject.Find("MakeGuild/SelectedCrestText").GetComponent<UILabel>().text = "K";
			Tap("MakeGuild/OkBtn");
			// A one-letter name is refused by the client with a box, and no create request is
			// sent.
			Ok();
			Assert.DoesNotContain(server.Received, r => r.StartsWith("Guild_Create "));

			GameObject.Find("MakeGuild/SelectedCrestText").GetComponent<UILabel>().text = "Knights";
			// "Knights" is already taken: the request reaches the server, but its answer is a box
			// and no guild is joined.
			Tap("MakeGuild/OkBtn");
			Assert.True(Wait(() => UnityEngine.Object.FindObjectOfType<MessageBox>() != null));
			Assert.Contains(server.Received, r => r.StartsWith("Guild_Create "));
			Assert.False(GameClient.MyGuildManager.IsJoinGuild());
		}

		[Fact]
		public void AViceMasterManagesTheGuildButNeitherHandsItOverNorDisbandsIt()
		{
			// a player who is the vice master of Knights
			PlayerRecord seed = PlayerRecord.Load(Path.Combine(AppContext.BaseDirectory, "GameServer", "player.json"));
			seed.guildSN = 3000001;
			seed.guilds[0].members.Add(new GuildMemberRecord { usn = seed.usn, nickName = seed.nickName, guildMemberGrade = 2 });
			string file = Path.Combine(Path.GetTempPath(), "social-" + Guid.NewGuid().ToString("N") + ".json");
			// IncludeFields makes the serializer write the record's public fields as well.
			File.WriteAllText(file, System.Text.Json.JsonSerializer.Serialize(seed, new System.Text.Json.JsonSerializerOptions { IncludeFields = true }));
			server.Dispose();
			// Replaces the default server with one seeded from the edited file.
			server = GameServer.Start(0, file);

			Lobby();
			Assert.True(Wait(() => GameClient.MyGuildManager.IsJoinGuild()));
			Tap("Main/Btn_Guild");
			Assert.True(Wait(() => GameObject.Find("Guild_Info/Members/MemberList/Grid/Guild_Member_Information_Line1") != null));
			Assert.Equal(Guild.GuildMemberClass.VICE_CHAIRMAN, GameClient.MyGuildManager.MyMemberGrade);
			// The vice master gets no shop tab.
			Assert.Null(GameObject.Find("Guild_Setting/TapGroup/Tab_Shop"));

			Tap("Guild_Setting/TapGroup/Tab_Management");
			Assert.True(Wait(() => UIManager.Instance.Guild_Management.obj != null));
			Engine.RunFrame(1f / 30f);
			// The management page offers neither the master change nor disbanding, but it does
			// show its state tab.
			Assert.Null(GameObject.Find("Guild_Management/GuildMasterChange"));
			Assert.Null(GameObject.Find("Guild_Management/GuildBreakUpBtn"));
			Assert.NotNull(GameObject.Find("Guild_Management/StateTab1"));
		}

		public override void Dispose()
		{
			// The server is stopped before the base cleanup runs.
			server.Dispose();
			base.Dispose();
		}
	}
}
