/*
 * Converts chat, item, date, notice, hero, buddy and battle data and several result enums to and
 * from Proud Message streams, and declares RMI ID tables plus a proxy that sends chat requests.
 * Each Write overload has a matching Read that consumes the same fields in the same order, so the
 * two sides must be changed together. Enums are sent as a uint, and arrays as a scalar count
 * followed by their elements. Composite types call the overloads for their nested values. Proxy
 * methods write the RMI ID first, then the arguments, and pass the message to RmiSend.
 */
using System;
using Nettention.Proud;
using Raven.Net.ErrorCode;

#pragma warning disable 1591

namespace Raven.Net
{
	/// <summary>
	/// Extends the library Marshaler with static overloads. Overload resolution picks the right
	/// reader or writer by the type of the out argument or the value, which is how the nested Read
	/// and Write calls below reach each other.
	/// </summary>
	public class RavenMarshaler : Nettention.Proud.Marshaler
	{
		
		// 새로운 enum을 사용할 때는 아래에 추가해 주세요.
		
		public static bool Write(Message __msg, TcpChatPacket.PacketChstMassage param)
		{
			// Fields go out as usn, nickName, ten option slots, then message, which is the order
			// Read consumes them; reordering one side alone shifts every later field.
			__msg.Write(param.usn);
			__msg.Write(param.nickName);
			// Exactly ten options are written with no count prefix, and the reader reads the same
			// fixed ten. An option array shorter than ten throws IndexOutOfRangeException.
			for(int i = 0 ; i < 10 ; i++)
			{
				__msg.Write(param.option[i]);
			}
			__msg.Write(param.message);
			// The result is always true; none of the individual writes is checked.
			return true;
		}

		public static bool Read(Nettention.Proud.Message msg, out TcpChatPacket.PacketChstMassage outparam)
		{
			// The instance is handed back through outparam even when some reads fail, so callers
			// must test the returned bool rather than the fields.
			TcpChatPacket.PacketChstMassage param = new TcpChatPacket.PacketChstMassage();
			bool success1 = msg.Read(out param.usn);
			bool success2 = msg.Read(out param.nickName);
			// success3 starts true and is ANDed with each option result, so one failed slot makes
			// it false for good.
			bool success3 = true;
			for(int i = 0 ; i < 10 ; i++)
			{
				// The Read call sits on the left of && so it runs for every slot even after an
				// earlier failure; with success3 on the left, short-circuiting would skip the
				// remaining reads.
				success3 = msg.Read(out param.option[i]) && success3;
			}
			bool success4 = msg.Read(out param.message);
			outparam = param;
			return success1 && success2 && success3 && success4;
		}

		public static bool Write(Message __msg, TcpChatPacket.PacketItemAcquire param)
		{
			// Same layout as the chat message without the trailing message string; Read below
			// stops after the ten options to match.
			__msg.Write(param.usn);
			__msg.Write(param.nickName);
			for(int i = 0 ; i < 10 ; i++)
			{
				__msg.Write(param.option[i]);
			}
			return true;
		}

		public static bool Read(Nettention.Proud.Message msg, out TcpChatPacket.PacketItemAcquire outparam)
		{
			TcpChatPacket.PacketItemAcquire param = new TcpChatPacket.PacketItemAcquire();
			bool success1 = msg.Read(out param.usn);
			bool success2 = msg.Read(out param.nickName);
			bool success3 = true;
			for(int i = 0 ; i < 10 ; i++)
			{
				success3 = msg.Read(out param.option[i]) && success3;
			}
			outparam = param;
			return success1 && success2 && success3;
		}
		//PacketDateTime
		public static bool Write(Message __msg, TcpChatPacket.PacketDateTime param)
		{
			// Six fields from Year down to Second, in the order Read below expects.
			__msg.Write(param.Year);
			__msg.Write(param.Month);
			__msg.Write(param.Day);
			__msg.Write(param.Hour);
			__msg.Write(param.Minute);
			__msg.Write(param.Second);
			return true;
		}

		public static bool Read(Nettention.Proud.Message msg, out TcpChatPacket.PacketDateTime outparam)
		{
			TcpChatPacket.PacketDateTime param = new TcpChatPacket.PacketDateTime();
			// Every read is its own statement, so all six run even if one fails; the && at the end
			// only combines the results.
			bool success1 = msg.Read(out param.Year);
			bool success2 = msg.Read(out param.Month);
			bool success3 = msg.Read(out param.Day);
			bool success4 = msg.Read(out param.Hour);
			bool success5 = msg.Read(out param.Minute);
			bool success6 = msg.Read(out param.Second);
			outparam = param;
			return success1 && success2 && success3 && success4 && success5 && success6;
		}
		
		//Notice
		public static bool Write(Message __msg, TcpChatPacket.PacketGameNotice param)
		{
			// Ten notice fields from Idx through CurrentTime; the Read below must keep this exact
			// order.
			__msg.Write(param.Idx);
			__msg.Write(param.StartTime);
			__msg.Write(param.EndTime);
			__msg.Write(param.NoticeType);
			__msg.Write(param.Expose);
			__msg.Write(param.Interval);
			__msg.Write(param.NoticeColor);
			__msg.Write(param.Notice);
			__msg.Write(param.LastUpDate);
			__msg.Write(param.CurrentTime);
			return true;
		}
		
		public static bool Read(Nettention.Proud.Message msg, out TcpChatPacket.PacketGameNotice outparam)
		{
			TcpChatPacket.PacketGameNotice param = new TcpChatPacket.PacketGameNotice();
			// As with the date reader, all ten reads are attempted and the result is true only
			// when every one succeeded.
			bool success1 = msg.Read(out param.Idx);
			bool success2 = msg.Read(out param.StartTime);
			bool success3 = msg.Read(out param.EndTime);
			bool success4 = msg.Read(out param.NoticeType);
			bool success5 = msg.Read(out param.Expose);
			bool success6 = msg.Read(out param.Interval);
			bool success7 = msg.Read(out param.NoticeColor);
			bool success8 = msg.Read(out param.Notice);
			bool success9 = msg.Read(out param.LastUpDate);
			bool success10 = msg.Read(out param.CurrentTime);
			
			outparam = param;
			return success1 && success2 && success3 && success4 && success5
				&& success6 && success7 && success8 && success9 && success10;
		}
		
		public static bool Read(Nettention.Proud.Message msg, out ChatLogonFailedReason reason)
		{
			// Starts from a default so the out parameter is assigned on failure. The uint is cast
			// through int to the enum: a wire value of 3 becomes (ChatLogonFailedReason)3 whether
			// or not a member has that value.
			reason = ChatLogonFailedReason.ChatLogonFailed_NotExists;
			uint val;
			if (msg.Read(out val) == true)
			{
				reason = (ChatLogonFailedReason)(int)val;
				return true;
			}
			
			return false;
		}

		public static bool Read(Nettention.Proud.Message msg, out ChatMoveChannelResult reason)
		{
			// Same uint-to-enum pattern; on a failed read the result stays at None and false is
			// returned.
			reason = ChatMoveChannelResult.ChatMoveChannelResult_None;
			uint val;
			if (msg.Read(out val) == true)
			{
				reason = (ChatMoveChannelResult)(int)val;
				return true;
			}
			
			return false;
		}

		public static bool Read(Nettention.Proud.Message msg, out ChatMoveChannelResult_Login reason)
		{
			// Same pattern for the login variant, defaulting to its None member.
			reason = ChatMoveChannelResult_Login.ChatMoveChannelResult_Login_None;
			uint val;
			if (msg.Read(out val) == true)
			{
				reason = (ChatMoveChannelResult_Login)(int)val;
				return true;
			}
			
			return false;
		}

		public static bool Read(Nettention.Proud.Message msg, out RalranorLogonResult reason)
		{
			// Same pattern, defaulting to RalranorLogonResult_None.
			reason = RalranorLogonResult.RalranorLogonResult_None;
			uint val;
			if (msg.Read(out val) == true)
			{
				reason = (RalranorLogonResult)(int)val;
				return true;
			}
			
			return false;
		}

		public static bool Read(Nettention.Proud.Message msg, out BattleLogonResult result)
		{
			// Here the default on failure is the Ok member, so a failed read still leaves result
			// at Ok; only the returned false shows the failure.
			result = BattleLogonResult.BattleLogonResult_Ok;
			uint val;
			if (msg.Read(out val) == true)
			{
				result = (BattleLogonResult)(int)val;
				return true;
			}
			
			return false;
		}

		public static bool Read(Nettention.Proud.Message msg, out BattleJoinResult result)
		{
			// Same as above: Ok remains in result when the read fails.
			result = BattleJoinResult.BattleJoinResult_Ok;
			uint val;
			if (msg.Read(out val) == true)
			{
				result = (BattleJoinResult)(int)val;
				return true;
			}
			
			return false;
		}

		public static bool Read(Nettention.Proud.Message msg, out MessageTypes type)
		{
			// Same uint-to-enum pattern, with MessageType_None as the fallback.
			type = MessageTypes.MessageType_None;
			uint val;
			if (msg.Read(out val) == true)
			{
				type = (MessageTypes)(int)val;
				return true;
			}
			return false;
		}

		public static bool Read(Nettention.Proud.Message msg, out PACKET_POSITION type)
		{
			// Falls back to CLIENT_SERVER when the read fails.
			type = PACKET_POSITION.CLIENT_SERVER;
			uint val;
			if (msg.Read(out val) == true)
			{
				type = (PACKET_POSITION)(int)val;
				return true;
			}
			return false;
		}		
		
		public static bool Read(Nettention.Proud.Message __msg, out BattleModeTypes mode)
		{
			// BattleParameter.mode is read through this overload, so its wire form is a uint.
			mode = BattleModeTypes.BattleMode_None;
			uint val;
			if (__msg.Read(out val) == true)
			{
				mode = (BattleModeTypes)(int)val;
				return true;
			}
			return false;
		}

		public static bool Read(Nettention.Proud.Message msg, out HeroPublishInfo info)
		{
			info = new HeroPublishInfo();
			// Each nested if runs only after the previous read succeeded. The chain stops at the
			// first failure and leaves the remaining fields at their defaults. The twelve fields
			// match the order of the HeroPublishInfo Write below.
			if (msg.Read(out info.usn) == true)
			if (msg.Read(out info.nickName) == true)
			if (msg.Read(out info.battlePoint) == true)
			if (msg.Read(out info.charItemCode) == true)
			if (msg.Read(out info.charLev) == true)
			if (msg.Read(out info.weaponItemCode) == true)
			if (msg.Read(out info.weaponLev) == true)
			if (msg.Read(out info.armorItemCode) == true)
			if (msg.Read(out info.armorLev) == true)
			if (msg.Read(out info.accessoryItemCode) == true)
			if (msg.Read(out info.accessoryLev) == true)
			if (msg.Read(out info.petItemCode) == true)
			{
				return true;
			}
			return false;
		}

		public static bool Read(Nettention.Proud.Message msg, out FastArray<HeroPublishInfo> heros)
		{
			heros = new FastArray<HeroPublishInfo>();
			int sizeHeros = 0;
			// The count comes from ReadScalar, which pairs with WriteScalar on the writing side. A
			// count of zero or below skips the loop and returns an empty array with true.
			if (msg.ReadScalar(ref sizeHeros) == true)
			{
				for(int i = 0; i < sizeHeros; ++i)
				{
					HeroPublishInfo info = new HeroPublishInfo();
					// If an element fails, false is returned at once, and heros keeps the elements
					// already added.
					if (Read(msg, out info) != true)
					{
						return false;
					}
					heros.Add(info);
				}
				return true;
			}
			return false;
		}

		public static bool Read(Nettention.Proud.Message msg, out BuddyInfo info)
		{
			info = new BuddyInfo();
			// Buddy layout: buddyUSN, then a full hero record through the HeroPublishInfo
			// overload, then recommend.
			if (msg.Read(out info.buddyUSN) == true)
			if (Read(msg, out info.hero) == true)
			if (msg.Read(out info.recommend) == true)
			{
				return true;
			}
			return false;
		}

		public static bool Read(Nettention.Proud.Message msg, out FastArray<BuddyInfo> buddies)
		{
			buddies = new FastArray<BuddyInfo>();
			int n = 0;
			if (msg.ReadScalar(ref n) == true)
			{
				for (int i = 0; i < n; ++i)
				{
					BuddyInfo buddy = new BuddyInfo();
					if (Read(msg, out buddy) != true)
					{
						return false;
					}
					buddies.Add(buddy);
				}
				return true;
			}
			return false;
		}
		
		public static bool Read(Nettention.Proud.Message msg, out FastArray<uint> arr)
		{
			arr = new FastArray<uint>();
			int size = 0;
			// Same count-then-elements layout for uint values; on an element failure the partly
			// filled array is still handed back.
			if (msg.ReadScalar(ref size) == true)
			{
				for(int i = 0; i < size; ++i)
				{
					uint val = 0;
					if (msg.Read(out val) != true)
					{
						return false;
					}
					arr.Add(val);
				}
				return true;
			}
			return false;
		}

		public static bool Read(Nettention.Proud.Message msg, out FastArray<int> arr)
		{
			arr = new FastArray<int>();
			int size = 0;
			// Int counterpart; the FastArray<int> Write below produces this layout.
			if (msg.ReadScalar(ref size) == true)
			{
				for(int i = 0; i < size; ++i)
				{
					int val = 0;
					if (msg.Read(out val) != true)
					{
						return false;
					}
					arr.Add(val);
				}
				return true;
			}
			return false;
		}

		public static bool Read(Nettention.Proud.Message msg, out BattleParameter info)
		{
			info = new BattleParameter();
			// mode goes through the BattleModeTypes overload as a uint, and ItemCode_Golds is read
			// as a count-prefixed array by overload resolution. The chain stops at the first
			// failure.
			if (Read(msg, out info.mode) == true)
			if (msg.Read(out info.winningStreak) == true)
			if (msg.Read(out info.losingStreak) == true)
			if (msg.Read(out info.periodJoinCount) == true)
			if (msg.Read(out info.totalJoinCount) == true)
			if (msg.Read(out info.moneyType) == true)
			if (Read(msg, out info.ItemCode_Golds) == true)
			{
				return true;
			}
			return false;
		}

		public static bool Read(Nettention.Proud.Message msg, out Battle1vs1Parameter info)
		{
			info = new Battle1vs1Parameter();
			// A 1vs1 parameter is a BattleParameter followed by one hero record, matching the
			// Write below.
			if (Read(msg, out info.battleInfo) == true)
			if (Read(msg, out info.hero) == true)
			{
				return true;
			}
			return false;
		}

		public static bool Read(Nettention.Proud.Message msg, out Battle3vs3Parameter info)
		{
			info = new Battle3vs3Parameter();
			// A 3vs3 parameter adds a count-prefixed buddy array after the hero.
			if (Read(msg, out info.battleInfo) == true)
			if (Read(msg, out info.hero) == true)
			if (Read(msg, out info.buddies) == true)
			{
				return true;
			}
			return false;
		}

		#region WRITE

		// enum 사용 시 이 함수가 쓰인다.
		internal static void Write(Message __msg, MessageTypes type)
		{
			// Enums are cast to uint so the Read overloads above can read them back as uint.
			uint val = (uint) type;
			__msg.Write(val);
		}

		internal static void Write(Message __msg, BattleModeTypes result)
		{
			__msg.Write((uint) result);
		}

		internal static void Write(Message __msg, FastArray<int> arr)
		{
			// The count is written first with WriteScalar, then each element in index order.
			__msg.WriteScalar(arr.Count);
			for(int i = 0; i < arr.Count; ++i)
			{
				__msg.Write(arr[i]);
			}
		}

		internal static void Write(Message __msg, HeroPublishInfo hero)
		{
			// These twelve fields must stay in the order used by the HeroPublishInfo Read.
			__msg.Write(hero.usn);
			__msg.Write(hero.nickName);
			__msg.Write(hero.battlePoint);
			__msg.Write(hero.charItemCode);
			__msg.Write(hero.charLev);
			__msg.Write(hero.weaponItemCode);
			__msg.Write(hero.weaponLev);
			__msg.Write(hero.armorItemCode);
			__msg.Write(hero.armorLev);
			__msg.Write(hero.accessoryItemCode);
			__msg.Write(hero.accessoryLev);
			__msg.Write(hero.petItemCode);
		}

		internal static void Write(Message __msg, BuddyInfo buddy)
		{
			__msg.Write(buddy.buddyUSN);			
			// The nested hero is written inline, with no length or marker, so the reader must know
			// the full hero layout.
			Write(__msg, buddy.hero);
			__msg.Write(buddy.recommend);
		}

		internal static void Write(Message __msg, FastArray<HeroPublishInfo> heros)
		{
			// A count and then each hero in index order; an empty array writes only the count.
			__msg.WriteScalar(heros.Count);
			for(int i = 0; i < heros.Count; ++i)
			{
				Write(__msg, heros[i]);
			}
		}

		internal static void Write(Message __msg, FastArray<BuddyInfo> buddies)
		{
			__msg.WriteScalar(buddies.Count);
			for(int i = 0; i < buddies.Count; ++i)
			{
				Write(__msg, buddies[i]);
			}
		}

		internal static void Write(Message __msg, BattleParameter param)
		{
			// The order mirrors the BattleParameter Read: mode as uint, five scalar fields, then
			// the gold item array.
			Write(__msg, param.mode);
			__msg.Write(param.winningStreak);
			__msg.Write(param.losingStreak);
			__msg.Write(param.periodJoinCount);
			__msg.Write(param.totalJoinCount);
			__msg.Write(param.moneyType);
			Write(__msg, param.ItemCode_Golds);
		}

		internal static void Write(Message __msg, Battle1vs1Parameter param)
		{
			Write(__msg, param.battleInfo);
			Write(__msg, param.hero);
		}

		internal static void Write(Message __msg, Battle3vs3Parameter param)
		{
			// Layout is battleInfo, hero, then buddies, which is the order the 3vs3 Read follows.
			Write(__msg, param.battleInfo);
			Write(__msg, param.hero);
			Write(__msg, param.buddies);
		}

		#endregion


		#region VECTOR


		public static bool Read(Nettention.Proud.Message msg, out UnityEngine.Vector3 info)
		{			
			info = new UnityEngine.Vector3();
			// Reads the three float components x, y, z in order and stops at the first failure.
			if (msg.Read(out info.x) == true)
			if (msg.Read(out info.y) == true)
			if (msg.Read(out info.z) == true)
			{
				return true;
			}
			return false;
		}


		internal static void Write(Message __msg, UnityEngine.Vector3 param)
		{
			// Writes x, y, z with no prefix, matching the Vector3 Read above.
			__msg.Write(param.x);
			__msg.Write(param.y);
			__msg.Write(param.z);
		}
		#endregion

		internal static void Write(Message __msg, ChatLogonFailedReason type)
		{
			// Result enums are written as uint, the form their Read overloads expect.
			uint val = (uint) type;
			__msg.Write(val);
		}

		internal static void Write(Message __msg, ChatMoveChannelResult type)
		{
			uint val = (uint) type;
			__msg.Write(val);
		}

		internal static void Write(Message __msg, ChatMoveChannelResult_Login type)
		{
			uint val = (uint) type;
			__msg.Write(val);
		}

		internal static void Write(Message __msg, RalranorLogonResult type)
		{
			uint val = (uint) type;
			__msg.Write(val);
		}

		internal static void Write(Message __msg, PACKET_POSITION type)
		{
			uint val = (uint) type;
			__msg.Write(val);
		}
		
	}
}
namespace ChatC2S
{
	// C2S의 RMI ID들.
	internal sealed class Common
	{
		/// <summary>
		/// Client-to-server chat IDs use 2001 to 2003. RmiIDList repeats them as literals, so
		/// adding an ID means updating both the field and the list.
		/// </summary>
		public static Nettention.Proud.RmiID RequestChatLogon = (Nettention.Proud.RmiID)2001;
		public static Nettention.Proud.RmiID RequestMoveChannel = (Nettention.Proud.RmiID)2002;
		public static Nettention.Proud.RmiID RequestMoveChannel_Login = (Nettention.Proud.RmiID)2003;
		public static Nettention.Proud.RmiID[] RmiIDList = new Nettention.Proud.RmiID[] { 
			(Nettention.Proud.RmiID)2001,
			(Nettention.Proud.RmiID)2002,
			(Nettention.Proud.RmiID)2003,
		};
	}
}

namespace ChatS2C
{
	// S2C의 RMI ID들.
	internal sealed class Common
	{
		/// <summary>
		/// Server-to-client chat IDs use 2101 to 2109, and the list below holds all nine.
		/// </summary>
		public static Nettention.Proud.RmiID ResponseChatLogonSuccess = (Nettention.Proud.RmiID)2101;
		public static Nettention.Proud.RmiID ResponseChatLogonFailed = (Nettention.Proud.RmiID)2102;
		public static Nettention.Proud.RmiID ResponseMoveChannelsSuccess = (Nettention.Proud.RmiID)2103;
		public static Nettention.Proud.RmiID ResponseMoveChannelFailed = (Nettention.Proud.RmiID)2104;
		public static Nettention.Proud.RmiID ResponseMoveChannelsSuccess_Login = (Nettention.Proud.RmiID)2105;
		public static Nettention.Proud.RmiID ResponseMoveChannelFailed_Login = (Nettention.Proud.RmiID)2106;
		public static Nettention.Proud.RmiID NotifyBroadcastNoticeMessage = (Nettention.Proud.RmiID)2107;
		public static Nettention.Proud.RmiID NotifyChatBlockState = (Nettention.Proud.RmiID)2108;
		public static Nettention.Proud.RmiID NotifyOverlapLogon = (Nettention.Proud.RmiID)2109;
		public static Nettention.Proud.RmiID[] RmiIDList = new Nettention.Proud.RmiID[] { 
			(Nettention.Proud.RmiID)2101,
			(Nettention.Proud.RmiID)2102,
			(Nettention.Proud.RmiID)2103,
			(Nettention.Proud.RmiID)2104,
			(Nettention.Proud.RmiID)2105,
			(Nettention.Proud.RmiID)2106,
			(Nettention.Proud.RmiID)2107,
			(Nettention.Proud.RmiID)2108,
			(Nettention.Proud.RmiID)2109,
		};
	}
}
namespace STSC2S
{
	// C2S의 RMI ID들.
	internal sealed class Common
	{
		/// <summary>
		/// Logon request ID 3001 is the only entry in this table.
		/// </summary>
		public static Nettention.Proud.RmiID Logon = (Nettention.Proud.RmiID)3001;
		public static Nettention.Proud.RmiID[] RmiIDList = new Nettention.Proud.RmiID[] { 
			(Nettention.Proud.RmiID)3001,
		};
	}
}

namespace STSS2C
{
	// S2C의 RMI ID들.
	internal sealed class Common
	{
		/// <summary>
		/// Logon replies use 3101 and 3102.
		/// </summary>
		public static Nettention.Proud.RmiID LogonSuccess = (Nettention.Proud.RmiID)3101;
		public static Nettention.Proud.RmiID LogonFailed = (Nettention.Proud.RmiID)3102;
		public static Nettention.Proud.RmiID[] RmiIDList = new Nettention.Proud.RmiID[] { 
			(Nettention.Proud.RmiID)3101,
			(Nettention.Proud.RmiID)3102,
		};
	}
}
namespace CTC
{
	// Client to Client의 RMI ID들.
	internal sealed class Common
	{
		/// <summary>
		/// Client-to-client broadcast IDs use 4001 to 4003.
		/// </summary>
		public static Nettention.Proud.RmiID CtoC_BroadcastChannelChatMessage = (Nettention.Proud.RmiID)4001;
		public static Nettention.Proud.RmiID CtoC_BroadcastItemAcquireMessage = (Nettention.Proud.RmiID)4002;
		public static Nettention.Proud.RmiID CtoC_BroadcastGuildChatMessage = (Nettention.Proud.RmiID)4003;
		public static Nettention.Proud.RmiID[] RmiIDList = new Nettention.Proud.RmiID[] { 
			(Nettention.Proud.RmiID)4001,
			(Nettention.Proud.RmiID)4002,
			(Nettention.Proud.RmiID)4003,
		};
	}
}
namespace ChatC2S
{
	/// <summary>
	/// Sends chat requests. Each method builds a new Message, writes its ID and arguments, then
	/// sends it through RmiSend.
	/// </summary>
	internal sealed class Proxy : Nettention.Proud.RmiProxy
	{
		public bool RequestChatLogon(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext ,string sessionID)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			Nettention.Proud.RmiID __msgId = (Nettention.Proud.RmiID)2001;
			// The ID goes first so the receiver can dispatch on it before it reads the arguments.
			__msg.Write(__msgId);
			// The session ID is written with the base Marshaler's string overload.
			Nettention.Proud.Marshaler.Write(__msg, sessionID);
			// The message goes to a single-element host array, with the same ID passed again as a
			// separate argument.
			return RmiSend(new Nettention.Proud.HostID[] { remote }, rmiContext, __msg ,"Chat_82888d95f1e7fd39b093e6e0aa3e8344", (Nettention.Proud.RmiID)2001);
		}

		public bool RequestMoveChannel(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext ,uint channelNumber)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			Nettention.Proud.RmiID __msgId = (Nettention.Proud.RmiID)2002;
			__msg.Write(__msgId);
			// The channel number is written as a uint right after ID 2002.
			Nettention.Proud.Marshaler.Write(__msg, channelNumber);
			return RmiSend(new Nettention.Proud.HostID[] { remote }, rmiContext, __msg ,"Chat_86b223e485ad5116cae26a7534e6002e", (Nettention.Proud.RmiID)2002);
		}

		public Proxy()
		{
		}
		public override Nettention.Proud.RmiID[] GetRmiIDList()
		{
			// Returns ChatC2S.Common.RmiIDList, which holds 2001, 2002 and 2003.
			return Common.RmiIDList;
		}

		#region RmiName

		private static string RmiName_RequestChatLogon;
		private static string RmiName_First;
		private static string RmiName_RequestMoveChannel;
		private static string RmiName_RequestMoveChannel_Login;
		#endregion
	}

}
