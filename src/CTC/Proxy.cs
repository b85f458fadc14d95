/*
 * Builds and sends three chat remote calls over the Proud RMI layer. Each public method creates a
 * Message, writes its RmiID first, then writes its arguments in parameter order, and hands the
 * single target host to RmiSend together with the call's name string. Built-in numbers go through
 * Marshaler and the game's own types through RavenMarshaler. GetRmiIDList gives the RMI base class
 * the ID list kept in Common.
 */
using Nettention.Proud;
using Raven.Net;
namespace CTC
{
	internal sealed class Proxy : RmiProxy
	{
		// rmi id -> rmi name map
		private static string RmiName_CtoC_BroadcastChannelChatMessage = "CtoC_BroadcastChannelChatMessage";

		private static string RmiName_First = "RMI000_First";

		private static string RmiName_CtoC_BroadcastItemAcquireMessage = "CtoC_BroadcastItemAcquireMessage";

		private static string RmiName_CtoC_BroadcastGuildChatMessage = "CtoC_BroadcastGuildChatMessage";

		public Proxy()
		{
		}

		public bool CtoC_BroadcastChannelChatMessage( HostID remote, RmiContext rmiContext, MessageTypes type, TcpChatPacket.PacketChstMassage param, PACKET_POSITION position )
		{
			Message __msg=new Message();
			// The ID is written before any argument so the receiver can pick the handler first;
			// the fields after it are read back in sequence, so their order here must not change.
			RmiID __rmiID = Common.CtoC_BroadcastChannelChatMessage;
			__msg.Write( __rmiID );
			
			RavenMarshaler.Write(__msg,type);

		
			RavenMarshaler.Write(__msg,param);

		
			RavenMarshaler.Write(__msg,position);

		
			
			


			// RmiSend takes an array of targets, so the one host is wrapped in a one-element
			// array; the method returns RmiSend's result unchanged.
			HostID[] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,__msg,RmiName_CtoC_BroadcastChannelChatMessage,__rmiID);
		}

		public bool CtoC_BroadcastItemAcquireMessage( HostID remote, RmiContext rmiContext, long guildSN, MessageTypes type, TcpChatPacket.PacketItemAcquire param, PACKET_POSITION position )
		{
			Message __msg=new Message();
			RmiID __rmiID = Common.CtoC_BroadcastItemAcquireMessage;
			__msg.Write( __rmiID );
					
			// guildSN is a plain long, so the library Marshaler writes it, ahead of the three
			// RavenMarshaler fields.
			Marshaler.Write(__msg,guildSN);

		
			RavenMarshaler.Write(__msg,type);

		
			RavenMarshaler.Write(__msg,param);

		
			RavenMarshaler.Write(__msg,position);

		
			
			


			HostID[] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,__msg,RmiName_CtoC_BroadcastItemAcquireMessage,__rmiID);
		}

		public bool CtoC_BroadcastGuildChatMessage( HostID remote, RmiContext rmiContext, long guildSN, MessageTypes type, TcpChatPacket.PacketChstMassage param, PACKET_POSITION position )
		{
			Message __msg=new Message();
			RmiID __rmiID = Common.CtoC_BroadcastGuildChatMessage;
			__msg.Write( __rmiID );
					
			Marshaler.Write(__msg,guildSN);

		
			RavenMarshaler.Write(__msg,type);

		
			RavenMarshaler.Write(__msg,param);

		
			RavenMarshaler.Write(__msg,position);

		
			
			


			HostID[] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,__msg,RmiName_CtoC_BroadcastGuildChatMessage,__rmiID);
		}


		public override RmiID[] GetRmiIDList() { return Common.RmiIDList; }


	

	}
}
