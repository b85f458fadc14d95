/*
 * Sends the chat server's replies and notices to clients through the Proud RMI layer. Every call
 * comes in two overloads that build the same Message: the RmiID from Common goes first, then the
 * arguments in parameter order. Only the target list differs: a single HostID is wrapped in a
 * one-element array, while the HostID[] form goes to RmiSend as given. Built-in numbers are
 * written with Marshaler and enum or packet types with RavenMarshaler, and each method returns the
 * bool from RmiSend.
 */
using Nettention.Proud;
using Raven.Net;
using static TcpChatPacket;
namespace ChatS2C
{
	using ErrorCode = Raven.Net.ErrorCode;
	internal sealed class Proxy : RmiProxy
	{


		// rmi id -> rmi name map
		private static string RmiName_ResponseChatLogonSuccess = "ResponseChatLogonSuccess";
		private static string RmiName_First = "RMI000_First";
		private static string RmiName_ResponseChatLogonFailed = "ResponseChatLogonFailed";

		private static string RmiName_ResponseMoveChannelsSuccess = "ResponseMoveChannelsSuccess";

		private static string RmiName_ResponseMoveChannelFailed = "ResponseMoveChannelFailed";

		private static string RmiName_ResponseMoveChannelsSuccess_Login = "ResponseMoveChannelsSuccess_Login";

		private static string RmiName_ResponseMoveChannelFailed_Login = "ResponseMoveChannelFailed_Login";

		private static string RmiName_NotifyBroadcastNoticeMessage = "NotifyBroadcastNoticeMessage";

		private static string RmiName_NotifyChatBlockState = "NotifyChatBlockState";
		private static string RmiName_NotifyOverlapLogon = "NotifyOverlapLogon";

		public Proxy()
		{
		}

		/// <summary>
		/// This is the single-target form of the logon success reply; its only argument is the
		/// channel number, written as a uint.
		/// </summary>
		public bool ResponseChatLogonSuccess( HostID remote, RmiContext rmiContext, uint channelNum)
		{
			Message __msg=new Message();
			// The ID is written before any argument so the receiver can select the handler first;
			// the argument is read back after it in sequence, so inserting or reordering fields
			// here would break decoding on the other side.
			RmiID __rmiID = Common.ResponseChatLogonSuccess;
			__msg.Write( __rmiID );
					
			Marshaler.Write(__msg,channelNum);


			// Wrapping the one host lets both overloads share RmiSend's array-based signature.
			HostID[] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,__msg,RmiName_ResponseChatLogonSuccess,__rmiID);
		}

		/// <summary>
		/// In the multi-target form, the caller's array goes to RmiSend as is, so one built Message
		/// serves every listed host.
		/// </summary>
		public bool ResponseChatLogonSuccess( HostID[] remotes, RmiContext rmiContext, uint channelNum)
		{
			Message __msg=new Message();
			RmiID __rmiID = Common.ResponseChatLogonSuccess;
			__msg.Write( __rmiID );
					
			Marshaler.Write(__msg,channelNum);


			return RmiSend(remotes,rmiContext,__msg,RmiName_ResponseChatLogonSuccess,__rmiID);
		}

		/// <summary>
		/// The failure reason is an ErrorCode enum, so RavenMarshaler writes it rather than the
		/// library Marshaler.
		/// </summary>
		public bool ResponseChatLogonFailed( HostID remote, RmiContext rmiContext, ErrorCode.ChatLogonFailedReason reason)
		{
			Message __msg=new Message();
			RmiID __rmiID = Common.ResponseChatLogonFailed;
			__msg.Write( __rmiID );
		
			
			RavenMarshaler.Write(__msg,reason);


			HostID[] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,__msg,RmiName_ResponseChatLogonFailed,__rmiID);
		}

		public bool ResponseChatLogonFailed( HostID[] remotes, RmiContext rmiContext, ErrorCode.ChatLogonFailedReason reason)
		{
			Message __msg=new Message();
			RmiID __rmiID = Common.ResponseChatLogonFailed;
			__msg.Write( __rmiID );
		
			
			RavenMarshaler.Write(__msg,reason);


			return RmiSend(remotes,rmiContext,__msg,RmiName_ResponseChatLogonFailed,__rmiID);
		}

		/// <summary>
		/// The channel move replies mirror the logon pair: success carries the channel number as a
		/// uint, and failure carries an ErrorCode.ChatMoveChannelResult.
		/// </summary>
		public bool ResponseMoveChannelsSuccess( HostID remote, RmiContext rmiContext, uint channelNumber)
		{
			Message __msg=new Message();
			RmiID __rmiID = Common.ResponseMoveChannelsSuccess;
			__msg.Write( __rmiID );
					
			Marshaler.Write(__msg,channelNumber);


			HostID[] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,__msg,RmiName_ResponseMoveChannelsSuccess,__rmiID);
		}

		public bool ResponseMoveChannelsSuccess( HostID[] remotes, RmiContext rmiContext, uint channelNumber)
		{
			Message __msg=new Message();
			RmiID __rmiID = Common.ResponseMoveChannelsSuccess;
			__msg.Write( __rmiID );
					
			Marshaler.Write(__msg,channelNumber);


			return RmiSend(remotes,rmiContext,__msg,RmiName_ResponseMoveChannelsSuccess,__rmiID);
		}

		public bool ResponseMoveChannelFailed( HostID remote, RmiContext rmiContext, ErrorCode.ChatMoveChannelResult result)
		{
			Message __msg=new Message();
			RmiID __rmiID = Common.ResponseMoveChannelFailed;
			__msg.Write( __rmiID );
		
			
			RavenMarshaler.Write(__msg,result);


			HostID[] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,__msg,RmiName_ResponseMoveChannelFailed,__rmiID);
		}

		public bool ResponseMoveChannelFailed( HostID[] remotes, RmiContext rmiContext, ErrorCode.ChatMoveChannelResult result)
		{
			Message __msg=new Message();
			RmiID __rmiID = Common.ResponseMoveChannelFailed;
			__msg.Write( __rmiID );
		
			
			RavenMarshaler.Write(__msg,result);


			return RmiSend(remotes,rmiContext,__msg,RmiName_ResponseMoveChannelFailed,__rmiID);
		}

		/// <summary>
		/// The _Login variants have their own RmiIDs and names, and their failure form takes
		/// ErrorCode.ChatMoveChannelResult_Login, so the receiver tells them apart from the plain
		/// move replies by ID alone.
		/// </summary>
		public bool ResponseMoveChannelsSuccess_Login( HostID remote, RmiContext rmiContext, uint channelNumber)
		{
			Message __msg=new Message();
			RmiID __rmiID = Common.ResponseMoveChannelsSuccess_Login;
			__msg.Write( __rmiID );
					
			Marshaler.Write(__msg,channelNumber);


			HostID[] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,__msg,RmiName_ResponseMoveChannelsSuccess_Login,__rmiID);
		}

		public bool ResponseMoveChannelsSuccess_Login( HostID[] remotes, RmiContext rmiContext, uint channelNumber)
		{
			Message __msg=new Message();
			RmiID __rmiID = Common.ResponseMoveChannelsSuccess_Login;
			__msg.Write( __rmiID );
					
			Marshaler.Write(__msg,channelNumber);


			return RmiSend(remotes,rmiContext,__msg,RmiName_ResponseMoveChannelsSuccess_Login,__rmiID);
		}

		public bool ResponseMoveChannelFailed_Login( HostID remote, RmiContext rmiContext, ErrorCode.ChatMoveChannelResult_Login result)
		{
			Message __msg=new Message();
			RmiID __rmiID = Common.ResponseMoveChannelFailed_Login;
			__msg.Write( __rmiID );
		
			
			RavenMarshaler.Write(__msg,result);


			HostID[] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,__msg,RmiName_ResponseMoveChannelFailed_Login,__rmiID);
		}

		public bool ResponseMoveChannelFailed_Login( HostID[] remotes, RmiContext rmiContext, ErrorCode.ChatMoveChannelResult_Login result)
		{
			Message __msg=new Message();
			RmiID __rmiID = Common.ResponseMoveChannelFailed_Login;
			__msg.Write( __rmiID );
		
			
			RavenMarshaler.Write(__msg,result);


			return RmiSend(remotes,rmiContext,__msg,RmiName_ResponseMoveChannelFailed_Login,__rmiID);
		}

		/// <summary>
		/// A notice is written as two fields after the ID, first the MessageTypes value and then
		/// the PacketGameNotice, both through RavenMarshaler.
		/// </summary>
		public bool NotifyBroadcastNoticeMessage( HostID remote, RmiContext rmiContext, MessageTypes type, PacketGameNotice param)
		{
			Message __msg=new Message();
			RmiID __rmiID = Common.NotifyBroadcastNoticeMessage;
			__msg.Write( __rmiID );
		
			
			RavenMarshaler.Write(__msg,type);

		
			RavenMarshaler.Write(__msg,param);

		
				


			HostID[] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,__msg,RmiName_NotifyBroadcastNoticeMessage,__rmiID);
		}

		public bool NotifyBroadcastNoticeMessage( HostID[] remotes, RmiContext rmiContext, MessageTypes type, PacketGameNotice param)
		{
			Message __msg=new Message();
			RmiID __rmiID = Common.NotifyBroadcastNoticeMessage;
			__msg.Write( __rmiID );
		
			
			RavenMarshaler.Write(__msg,type);

		
			RavenMarshaler.Write(__msg,param);

		
				


			return RmiSend(remotes,rmiContext,__msg,RmiName_NotifyBroadcastNoticeMessage,__rmiID);
		}

		/// <summary>
		/// BlockLimitDate is a long, so Marshaler writes it after the RavenMarshaler-written type;
		/// the payload mixes both marshalers in that fixed order.
		/// </summary>
		public bool NotifyChatBlockState( HostID remote, RmiContext rmiContext, MessageTypes type, long BlockLimitDate)
		{
			Message __msg=new Message();
			RmiID __rmiID = Common.NotifyChatBlockState;
			__msg.Write( __rmiID );
		
			
			RavenMarshaler.Write(__msg,type);

					
			Marshaler.Write(__msg,BlockLimitDate);


			HostID[] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,__msg,RmiName_NotifyChatBlockState,__rmiID);
		}

		public bool NotifyChatBlockState( HostID[] remotes, RmiContext rmiContext, MessageTypes type, long BlockLimitDate)
		{
			Message __msg=new Message();
			RmiID __rmiID = Common.NotifyChatBlockState;
			__msg.Write( __rmiID );
		
			
			RavenMarshaler.Write(__msg,type);

					
			Marshaler.Write(__msg,BlockLimitDate);


			return RmiSend(remotes,rmiContext,__msg,RmiName_NotifyChatBlockState,__rmiID);
		}

		/// <summary>
		/// This call carries only the MessageTypes value after the ID.
		/// </summary>
		public bool NotifyOverlapLogon( HostID remote, RmiContext rmiContext, MessageTypes type)
		{
			Message __msg=new Message();
			RmiID __rmiID = Common.NotifyOverlapLogon;
			__msg.Write( __rmiID );
		
			
			RavenMarshaler.Write(__msg,type);


			HostID[] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,__msg,RmiName_NotifyOverlapLogon,__rmiID);
		}

		public bool NotifyOverlapLogon( HostID[] remotes, RmiContext rmiContext, MessageTypes type)
		{
			Message __msg=new Message();
			RmiID __rmiID = Common.NotifyOverlapLogon;
			__msg.Write( __rmiID );
		
			
			RavenMarshaler.Write(__msg,type);


			return RmiSend(remotes,rmiContext,__msg,RmiName_NotifyOverlapLogon,__rmiID);
		}

		/// <summary>
		/// This reports to the RMI base class the ID list kept in Common, the same class that
		/// supplies each method's RmiID.
		/// </summary>
		public override RmiID[] GetRmiIDList() { return Common.RmiIDList; }


	

	}
}
