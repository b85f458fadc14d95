/*
 * Decodes chat messages received from a server and dispatches each one to a replaceable handler
 * delegate. ProcessReceivedMessage reads an RmiID from the message, picks the case for IDs 2101 to
 * 2109, and unmarshals that message's arguments in a fixed order. It then builds an RmiContext,
 * optionally logs and profiles the call, and invokes the matching public delegate field. The
 * constructor fills every delegate with a default that returns false, so an unassigned handler
 * still runs and only raises a not-implemented warning. Callers plug in behaviour by assigning
 * these fields before messages arrive.
 */
using System;
using Nettention.Proud;

namespace ChatS2C
{
	internal sealed class Stub : RmiStub
	{
		private static string RmiName_ResponseChatLogonSuccess;
		private static string RmiName_First;
		private static string RmiName_ResponseChatLogonFailed;
		private static string RmiName_ResponseMoveChannelsSuccess;
		private static string RmiName_ResponseMoveChannelFailed;
		private static string RmiName_ResponseMoveChannelsSuccess_Login;
		private static string RmiName_ResponseMoveChannelFailed_Login;
		private static string RmiName_NotifyBroadcastNoticeMessage;
		private static string RmiName_NotifyChatBlockState;
		private static string RmiName_NotifyOverlapLogon;

		/// <summary>
		/// Every handler gets the sender's HostID and an RmiContext, followed by the decoded
		/// arguments in wire order. Returning false makes the dispatcher raise a not-implemented
		/// warning, while returning true suppresses it.
		/// </summary>
		public delegate bool ResponseChatLogonSuccessDelegate(HostID remote, RmiContext rmiContext, uint channelNum);
		public ResponseChatLogonSuccessDelegate ResponseChatLogonSuccess;

		/// <summary>
		/// The reason value is decoded through Raven.Net.RavenMarshaler rather than the library's
		/// own Marshaler, because it is a project-defined error enum.
		/// </summary>
		public delegate bool ResponseChatLogonFailedDelegate(HostID remote, RmiContext rmiContext, Raven.Net.ErrorCode.ChatLogonFailedReason reason);
		public ResponseChatLogonFailedDelegate ResponseChatLogonFailed;

		public delegate bool ResponseMoveChannelsSuccessDelegate(HostID remote, RmiContext rmiContext, uint channelNumber);
		public ResponseMoveChannelsSuccessDelegate ResponseMoveChannelsSuccess;

		public delegate bool ResponseMoveChannelFailedDelegate(HostID remote, RmiContext rmiContext, Raven.Net.ErrorCode.ChatMoveChannelResult result);
		public ResponseMoveChannelFailedDelegate ResponseMoveChannelFailed;

		/// <summary>
		/// The arguments arrive in this order: type first, then param. Any handler assigned here
		/// sees them in that same order.
		/// </summary>
		public delegate bool NotifyBroadcastNoticeMessageDelegate(HostID remote, RmiContext rmiContext, Raven.Net.MessageTypes type, TcpChatPacket.PacketGameNotice param);
		public NotifyBroadcastNoticeMessageDelegate NotifyBroadcastNoticeMessage;

		public delegate bool NotifyChatBlockStateDelegate(HostID remote, RmiContext rmiContext, Raven.Net.MessageTypes type, TcpChatPacket.PacketDateTime BlockLimitDate);
		public NotifyChatBlockStateDelegate NotifyChatBlockState;

		public delegate bool NotifyOverlapLogonDelegate(HostID remote, RmiContext rmiContext, Raven.Net.MessageTypes type);
		public NotifyOverlapLogonDelegate NotifyOverlapLogon;

		/// <summary>
		/// The _Login success and failure handlers have the same shape as their non-_Login
		/// counterparts, but they are bound to their own IDs, 2105 and 2106.
		/// </summary>
		public delegate bool ResponseMoveChannelsSuccess_LoginDelegate(HostID remote, RmiContext rmiContext, uint channelNumber);
		public ResponseMoveChannelsSuccess_LoginDelegate ResponseMoveChannelsSuccess_Login;

		public delegate bool ResponseMoveChannelFailed_LoginDelegate(HostID remote, RmiContext rmiContext, Raven.Net.ErrorCode.ChatMoveChannelResult_Login result);
		public ResponseMoveChannelFailed_LoginDelegate ResponseMoveChannelFailed_Login;

		#region Constructor
		/// <summary>
		/// Assigns a default to each of the nine handler fields, so dispatch never invokes a null
		/// delegate unless a caller later sets one to null. Each default ignores its arguments and
		/// returns false, so an unhandled message is reported through
		/// core.ShowNotImplementedRmiWarning instead of being dropped silently.
		/// </summary>
		public Stub()
		{
			
			ResponseChatLogonSuccess = new ResponseChatLogonSuccessDelegate(delegate (HostID remote, RmiContext rmiContext, uint channelNum) { return false; });
			ResponseChatLogonFailed = new ResponseChatLogonFailedDelegate(delegate(HostID remote, RmiContext rmiContext, Raven.Net.ErrorCode.ChatLogonFailedReason reason) { return false; });
			ResponseMoveChannelsSuccess = new ResponseMoveChannelsSuccessDelegate(delegate(HostID remote, RmiContext rmiContext, uint channelNumber) { return false; });
			ResponseMoveChannelFailed = new ResponseMoveChannelFailedDelegate(delegate(HostID remote, RmiContext rmiContext, Raven.Net.ErrorCode.ChatMoveChannelResult result) { return false; });
			NotifyBroadcastNoticeMessage = new NotifyBroadcastNoticeMessageDelegate(delegate(HostID remote, RmiContext rmiContext, Raven.Net.MessageTypes type, TcpChatPacket.PacketGameNotice param) { return false; });
			NotifyChatBlockState = new NotifyChatBlockStateDelegate(delegate(HostID remote, RmiContext rmiContext, Raven.Net.MessageTypes type, TcpChatPacket.PacketDateTime BlockLimitDate) { return false; });
			NotifyOverlapLogon = new NotifyOverlapLogonDelegate(delegate(HostID remote, RmiContext rmiContext, Raven.Net.MessageTypes type) { return false; });
			ResponseMoveChannelsSuccess_Login = new ResponseMoveChannelsSuccess_LoginDelegate(delegate(HostID remote, RmiContext rmiContext, uint channelNumber) { return false; });
			ResponseMoveChannelFailed_Login = new ResponseMoveChannelFailed_LoginDelegate(delegate(HostID remote, RmiContext rmiContext, Raven.Net.ErrorCode.ChatMoveChannelResult_Login result) { return false; });
											  
		}
		#endregion

		/// <summary>
		/// Returns true when the RmiID belongs to this stub and its handler has run, whatever the
		/// handler returned. Returns false, with the message's read position restored, when the ID
		/// cannot be read or is not one of 2101 to 2109.
		/// </summary>
		public override bool ProcessReceivedMessage(ReceivedMessage pa, Object hostTag)
		{
			HostID remote=pa.RemoteHostID;
			// A missing sender only produces a warning. Processing continues, and remote is still
			// passed to the handler as HostID_None.
			if(remote==HostID.HostID_None)
			{
				ShowUnknownHostIDWarning(remote);
			}

			Message __msg=pa.ReadOnlyMessage;
			// Saves the read position before the RmiID is consumed, so both rejection paths can
			// rewind the message to exactly where it started.
			int _ro = __msg.ReadOffset;

			RmiID rmiID;
#pragma warning disable 168
			// If even the RmiID cannot be read, the offset is rewound and the message is reported
			// as not handled.
			if(!__msg.Read(out rmiID))
			{
				__msg.ReadOffset = _ro;
				return false;
			}
#pragma warning restore 168

			// Each case follows the same sequence. It builds the context, reads the arguments,
			// runs the post-read check, optionally logs, optionally starts profiling, times and
			// invokes the handler, warns if the handler returned false, and optionally finishes
			// profiling.
			switch(rmiID)
			{
			case (RmiID)2101: //S2C_Chat ResponseChatLogonSuccess
				{
					// A fresh context per call carries the sender, whether the message was
					// relayed, and the caller's hostTag into the handler.
					RmiContext __rmiContext = new RmiContext();
					__rmiContext.sentFrom = pa.RemoteHostID;
					__rmiContext.relayed = pa.IsRelayed;
					__rmiContext.hostTag = hostTag;
					// Reads a single uint with the library Marshaler. The read order here must
					// match the order in which the sender wrote the arguments.
					uint channelNum; Nettention.Proud.Marshaler.Read(__msg, out channelNum);
					// Runs once all arguments are read and passes the RMI name as a label, so any
					// report from core names this message.
					core.PostCheckReadMessage(__msg,"S2C_Chat::ResponseChatLogonSuccess");

					// The log text lists each argument followed by a comma. For example,
					// channelNum 7 produces the text "7,".
					if(enableNotifyCallFromStub)
					{
						string __rmiLogText = string.Empty;
						__rmiLogText+=channelNum;
						__rmiLogText+=",";
						NotifyCallFromStub((RmiID)2101,"S2C_Chat::ResponseChatLogonSuccess",__rmiLogText);
					}					
					// Declared outside the if but only filled in when profiling is enabled. It is
					// used only inside that block.
					BeforeRmiSummary __brs;
					if(enableStubProfiling)
					{
						__brs = new BeforeRmiSummary ();
						__brs.rmiID = (RmiID)2101;
						__brs.rmiName = "S2C_Chat::ResponseChatLogonSuccess";
						__brs.hostID = remote;
						__brs.hostTag = hostTag;
						BeforeRmiInvocation(__brs);
					}						
					// The start time in milliseconds is taken whether or not profiling is enabled.
					// Only the after-invocation block reads it.
					long __ttt = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __ret = ResponseChatLogonSuccess(remote,__rmiContext,channelNum);
					// Returning false does not make ProcessReceivedMessage return false. It only
					// triggers the warning, and the message still counts as consumed.
					if(!__ret)
					{
						core.ShowNotImplementedRmiWarning("S2C_Chat::ResponseChatLogonSuccess");
					}
					
					if(enableStubProfiling)
					{
						AfterRmiSummary __ars = new AfterRmiSummary();
						__ars.rmiID = (RmiID)2101; 
						__ars.rmiName = "S2C_Chat::ResponseChatLogonSuccess";												
						__ars.hostID = remote;
						__ars.hostTag = hostTag;
						// The elapsed time is the difference of two GetTimeMs readings. For
						// example, a start of 1000 and an end of 1012 record 12 ms, and this
						// includes the not-implemented warning when it fires.
						__ars.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs()-__ttt;
						AfterRmiInvocation(__ars);
					}					
				}
				// Returns true so the caller treats message 2101 as handled by this stub.
				return true;
			case (RmiID)2102: //S2C_Chat ResponseChatLogonFailed
				{
					RmiContext __rmiContext = new RmiContext();
					__rmiContext.sentFrom = pa.RemoteHostID;
					__rmiContext.relayed = pa.IsRelayed;
					__rmiContext.hostTag = hostTag;
					// This project-defined enum is read with RavenMarshaler and then checked by
					// the same post-read call as the other cases.
					Raven.Net.ErrorCode.ChatLogonFailedReason reason; Raven.Net.RavenMarshaler.Read(__msg, out reason);
					core.PostCheckReadMessage(__msg,"S2C_Chat::ResponseChatLogonFailed");

					if(enableNotifyCallFromStub)
					{
						string __rmiLogText = string.Empty;
						// An enum value is appended through its string conversion, so the log
						// holds the value's name followed by a comma.
						__rmiLogText+=reason+",";
						NotifyCallFromStub((RmiID)2102,"S2C_Chat::ResponseChatLogonFailed",__rmiLogText);
					}					
					BeforeRmiSummary __brs;
					if(enableStubProfiling)
					{
						__brs = new BeforeRmiSummary ();
						__brs.rmiID = (RmiID)2102;
						__brs.rmiName = "S2C_Chat::ResponseChatLogonFailed";
						__brs.hostID = remote;
						__brs.hostTag = hostTag;
						BeforeRmiInvocation(__brs);
					}						
					long __ttt = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __ret = ResponseChatLogonFailed(remote,__rmiContext,reason);
					if(!__ret)
					{
						core.ShowNotImplementedRmiWarning("S2C_Chat::ResponseChatLogonFailed");
					}
					
					if(enableStubProfiling)
					{
						AfterRmiSummary __ars = new AfterRmiSummary();
						__ars.rmiID = (RmiID)2102; 
						__ars.rmiName = "S2C_Chat::ResponseChatLogonFailed";												
						__ars.hostID = remote;
						__ars.hostTag = hostTag;
						__ars.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs()-__ttt;
						AfterRmiInvocation(__ars);
					}					
				}
				return true;
			// Like 2101, this case reads one uint, but it routes the value to
			// ResponseMoveChannelsSuccess under ID 2103.
			case (RmiID)2103: //S2C_Chat ResponseMoveChannelsSuccess
				{
					RmiContext __rmiContext = new RmiContext();
					__rmiContext.sentFrom = pa.RemoteHostID;
					__rmiContext.relayed = pa.IsRelayed;
					__rmiContext.hostTag = hostTag;
					uint channelNumber; Nettention.Proud.Marshaler.Read(__msg, out channelNumber);
					core.PostCheckReadMessage(__msg,"S2C_Chat::ResponseMoveChannelsSuccess");

					if(enableNotifyCallFromStub)
					{
						string __rmiLogText = string.Empty;
						__rmiLogText+=channelNumber;
						__rmiLogText+=",";
						NotifyCallFromStub((RmiID)2103,"S2C_Chat::ResponseMoveChannelsSuccess",__rmiLogText);
					}					
					BeforeRmiSummary __brs;
					if(enableStubProfiling)
					{
						__brs = new BeforeRmiSummary ();
						__brs.rmiID = (RmiID)2103;
						__brs.rmiName = "S2C_Chat::ResponseMoveChannelsSuccess";
						__brs.hostID = remote;
						__brs.hostTag = hostTag;
						BeforeRmiInvocation(__brs);
					}						
					long __ttt = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __ret = ResponseMoveChannelsSuccess(remote,__rmiContext,channelNumber);
					if(!__ret)
					{
						core.ShowNotImplementedRmiWarning("S2C_Chat::ResponseMoveChannelsSuccess");
					}
					
					if(enableStubProfiling)
					{
						AfterRmiSummary __ars = new AfterRmiSummary();
						__ars.rmiID = (RmiID)2103; 
						__ars.rmiName = "S2C_Chat::ResponseMoveChannelsSuccess";												
						__ars.hostID = remote;
						__ars.hostTag = hostTag;
						__ars.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs()-__ttt;
						AfterRmiInvocation(__ars);
					}					
				}
				return true;
			case (RmiID)2104: //S2C_Chat ResponseMoveChannelFailed
				{
					RmiContext __rmiContext = new RmiContext();
					__rmiContext.sentFrom = pa.RemoteHostID;
					__rmiContext.relayed = pa.IsRelayed;
					__rmiContext.hostTag = hostTag;
					// The result is a ChatMoveChannelResult. The _Login variant at 2106 reads the
					// separate ChatMoveChannelResult_Login type, so the two cases are not
					// interchangeable.
					Raven.Net.ErrorCode.ChatMoveChannelResult result; Raven.Net.RavenMarshaler.Read(__msg, out result);
					core.PostCheckReadMessage(__msg,"S2C_Chat::ResponseMoveChannelFailed");

					if(enableNotifyCallFromStub)
					{
						string __rmiLogText = string.Empty;
						__rmiLogText+=result+",";
						NotifyCallFromStub((RmiID)2104,"S2C_Chat::ResponseMoveChannelFailed",__rmiLogText);
					}					
					BeforeRmiSummary __brs;
					if(enableStubProfiling)
					{
						__brs = new BeforeRmiSummary ();
						__brs.rmiID = (RmiID)2104;
						__brs.rmiName = "S2C_Chat::ResponseMoveChannelFailed";
						__brs.hostID = remote;
						__brs.hostTag = hostTag;
						BeforeRmiInvocation(__brs);
					}						
					long __ttt = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __ret = ResponseMoveChannelFailed(remote,__rmiContext,result);
					if(!__ret)
					{
						core.ShowNotImplementedRmiWarning("S2C_Chat::ResponseMoveChannelFailed");
					}
					
					if(enableStubProfiling)
					{
						AfterRmiSummary __ars = new AfterRmiSummary();
						__ars.rmiID = (RmiID)2104; 
						__ars.rmiName = "S2C_Chat::ResponseMoveChannelFailed";												
						__ars.hostID = remote;
						__ars.hostTag = hostTag;
						__ars.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs()-__ttt;
						AfterRmiInvocation(__ars);
					}					
				}
				return true;
			// This case mirrors 2103 in payload and flow, but it is dispatched to the _Login
			// handler field.
			case (RmiID)2105: //S2C_Chat ResponseMoveChannelsSuccess_Login
				{
					RmiContext __rmiContext = new RmiContext();
					__rmiContext.sentFrom = pa.RemoteHostID;
					__rmiContext.relayed = pa.IsRelayed;
					__rmiContext.hostTag = hostTag;
					uint channelNumber; Nettention.Proud.Marshaler.Read(__msg, out channelNumber);
					core.PostCheckReadMessage(__msg,"S2C_Chat::ResponseMoveChannelsSuccess_Login");

					if(enableNotifyCallFromStub)
					{
						string __rmiLogText = string.Empty;
						__rmiLogText+=channelNumber;
						__rmiLogText+=",";
						NotifyCallFromStub((RmiID)2105,"S2C_Chat::ResponseMoveChannelsSuccess_Login",__rmiLogText);
					}					
					BeforeRmiSummary __brs;
					if(enableStubProfiling)
					{
						__brs = new BeforeRmiSummary ();
						__brs.rmiID = (RmiID)2105;
						__brs.rmiName = "S2C_Chat::ResponseMoveChannelsSuccess_Login";
						__brs.hostID = remote;
						__brs.hostTag = hostTag;
						BeforeRmiInvocation(__brs);
					}						
					long __ttt = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __ret = ResponseMoveChannelsSuccess_Login(remote,__rmiContext,channelNumber);
					if(!__ret)
					{
						core.ShowNotImplementedRmiWarning("S2C_Chat::ResponseMoveChannelsSuccess_Login");
					}
					
					if(enableStubProfiling)
					{
						AfterRmiSummary __ars = new AfterRmiSummary();
						__ars.rmiID = (RmiID)2105; 
						__ars.rmiName = "S2C_Chat::ResponseMoveChannelsSuccess_Login";												
						__ars.hostID = remote;
						__ars.hostTag = hostTag;
						__ars.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs()-__ttt;
						AfterRmiInvocation(__ars);
					}					
				}
				return true;
			case (RmiID)2106: //S2C_Chat ResponseMoveChannelFailed_Login
				{
					RmiContext __rmiContext = new RmiContext();
					__rmiContext.sentFrom = pa.RemoteHostID;
					__rmiContext.relayed = pa.IsRelayed;
					__rmiContext.hostTag = hostTag;
					// Reads the _Login-specific result type, which must match what the sender
					// marshaled for ID 2106.
					Raven.Net.ErrorCode.ChatMoveChannelResult_Login result; Raven.Net.RavenMarshaler.Read(__msg, out result);
					core.PostCheckReadMessage(__msg,"S2C_Chat::ResponseMoveChannelFailed_Login");

					if(enableNotifyCallFromStub)
					{
						string __rmiLogText = string.Empty;
						__rmiLogText+=result+",";
						NotifyCallFromStub((RmiID)2106,"S2C_Chat::ResponseMoveChannelFailed_Login",__rmiLogText);
					}					
					BeforeRmiSummary __brs;
					if(enableStubProfiling)
					{
						__brs = new BeforeRmiSummary ();
						__brs.rmiID = (RmiID)2106;
						__brs.rmiName = "S2C_Chat::ResponseMoveChannelFailed_Login";
						__brs.hostID = remote;
						__brs.hostTag = hostTag;
						BeforeRmiInvocation(__brs);
					}						
					long __ttt = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __ret = ResponseMoveChannelFailed_Login(remote,__rmiContext,result);
					if(!__ret)
					{
						core.ShowNotImplementedRmiWarning("S2C_Chat::ResponseMoveChannelFailed_Login");
					}
					
					if(enableStubProfiling)
					{
						AfterRmiSummary __ars = new AfterRmiSummary();
						__ars.rmiID = (RmiID)2106; 
						__ars.rmiName = "S2C_Chat::ResponseMoveChannelFailed_Login";												
						__ars.hostID = remote;
						__ars.hostTag = hostTag;
						__ars.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs()-__ttt;
						AfterRmiInvocation(__ars);
					}					
				}
				return true;
			// This is the first of three cases whose payload begins with a MessageTypes value. The
			// remaining fields differ for each of the three IDs.
			case (RmiID)2107: //S2C_Chat NotifyBroadcastNoticeMessage
				{
					RmiContext __rmiContext = new RmiContext();
					__rmiContext.sentFrom = pa.RemoteHostID;
					__rmiContext.relayed = pa.IsRelayed;
					__rmiContext.hostTag = hostTag;
					Raven.Net.MessageTypes type; Raven.Net.RavenMarshaler.Read(__msg, out type);
					// The notice packet is read after type, so swapping these two reads would
					// misalign the payload.
					TcpChatPacket.PacketGameNotice param; Raven.Net.RavenMarshaler.Read(__msg, out param);
					core.PostCheckReadMessage(__msg,"S2C_Chat::NotifyBroadcastNoticeMessage");

					if(enableNotifyCallFromStub)
					{
						string __rmiLogText = string.Empty;
						__rmiLogText+=type+",";
						// Appends param through its string conversion. What appears in the log
						// depends on how TcpChatPacket.PacketGameNotice converts itself to text.
						__rmiLogText+=param+",";
						NotifyCallFromStub((RmiID)2107,"S2C_Chat::NotifyBroadcastNoticeMessage",__rmiLogText);
					}					
					BeforeRmiSummary __brs;
					if(enableStubProfiling)
					{
						__brs = new BeforeRmiSummary ();
						__brs.rmiID = (RmiID)2107;
						__brs.rmiName = "S2C_Chat::NotifyBroadcastNoticeMessage";
						__brs.hostID = remote;
						__brs.hostTag = hostTag;
						BeforeRmiInvocation(__brs);
					}						
					long __ttt = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __ret = NotifyBroadcastNoticeMessage(remote,__rmiContext,type,param);
					if(!__ret)
					{
						core.ShowNotImplementedRmiWarning("S2C_Chat::NotifyBroadcastNoticeMessage");
					}
					
					if(enableStubProfiling)
					{
						AfterRmiSummary __ars = new AfterRmiSummary();
						__ars.rmiID = (RmiID)2107; 
						__ars.rmiName = "S2C_Chat::NotifyBroadcastNoticeMessage";												
						__ars.hostID = remote;
						__ars.hostTag = hostTag;
						__ars.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs()-__ttt;
						AfterRmiInvocation(__ars);
					}					
				}
				return true;
			// The payload is a MessageTypes value followed by a PacketDateTime. Both are read
			// through RavenMarshaler.
			case (RmiID)2108: //S2C_Chat NotifyChatBlockState
				{
					RmiContext __rmiContext = new RmiContext();
					__rmiContext.sentFrom = pa.RemoteHostID;
					__rmiContext.relayed = pa.IsRelayed;
					__rmiContext.hostTag = hostTag;
					Raven.Net.MessageTypes type; Raven.Net.RavenMarshaler.Read(__msg, out type);
					// The block limit date is read second and passed to the handler under the
					// parameter name BlockLimitDate.
					TcpChatPacket.PacketDateTime BlockLimitDate; Raven.Net.RavenMarshaler.Read(__msg, out BlockLimitDate);
					core.PostCheckReadMessage(__msg,"S2C_Chat::NotifyChatBlockState");

					if(enableNotifyCallFromStub)
					{
						string __rmiLogText = string.Empty;
						__rmiLogText+=type+",";
						__rmiLogText+=BlockLimitDate+",";
						NotifyCallFromStub((RmiID)2108,"S2C_Chat::NotifyChatBlockState",__rmiLogText);
					}					
					BeforeRmiSummary __brs;
					if(enableStubProfiling)
					{
						__brs = new BeforeRmiSummary ();
						__brs.rmiID = (RmiID)2108;
						__brs.rmiName = "S2C_Chat::NotifyChatBlockState";
						__brs.hostID = remote;
						__brs.hostTag = hostTag;
						BeforeRmiInvocation(__brs);
					}						
					long __ttt = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __ret = NotifyChatBlockState(remote,__rmiContext,type,BlockLimitDate);
					if(!__ret)
					{
						core.ShowNotImplementedRmiWarning("S2C_Chat::NotifyChatBlockState");
					}
					
					if(enableStubProfiling)
					{
						AfterRmiSummary __ars = new AfterRmiSummary();
						__ars.rmiID = (RmiID)2108; 
						__ars.rmiName = "S2C_Chat::NotifyChatBlockState";												
						__ars.hostID = remote;
						__ars.hostTag = hostTag;
						__ars.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs()-__ttt;
						AfterRmiInvocation(__ars);
					}					
				}
				return true;
			// This case carries only the MessageTypes value, so it performs a single read before
			// the post-read check.
			case (RmiID)2109: //S2C_Chat NotifyOverlapLogon
				{
					RmiContext __rmiContext = new RmiContext();
					__rmiContext.sentFrom = pa.RemoteHostID;
					__rmiContext.relayed = pa.IsRelayed;
					__rmiContext.hostTag = hostTag;
					Raven.Net.MessageTypes type; Raven.Net.RavenMarshaler.Read(__msg, out type);
					core.PostCheckReadMessage(__msg,"S2C_Chat::NotifyOverlapLogon");

					if(enableNotifyCallFromStub)
					{
						string __rmiLogText = string.Empty;
						__rmiLogText+=type+",";
						NotifyCallFromStub((RmiID)2109,"S2C_Chat::NotifyOverlapLogon",__rmiLogText);
					}					
					BeforeRmiSummary __brs;
					if(enableStubProfiling)
					{
						__brs = new BeforeRmiSummary ();
						__brs.rmiID = (RmiID)2109;
						__brs.rmiName = "S2C_Chat::NotifyOverlapLogon";
						__brs.hostID = remote;
						__brs.hostTag = hostTag;
						BeforeRmiInvocation(__brs);
					}						
					long __ttt = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __ret = NotifyOverlapLogon(remote,__rmiContext,type);
					if(!__ret)
					{
						core.ShowNotImplementedRmiWarning("S2C_Chat::NotifyOverlapLogon");
					}
					
					if(enableStubProfiling)
					{
						AfterRmiSummary __ars = new AfterRmiSummary();
						__ars.rmiID = (RmiID)2109; 
						__ars.rmiName = "S2C_Chat::NotifyOverlapLogon";												
						__ars.hostID = remote;
						__ars.hostTag = hostTag;
						__ars.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs()-__ttt;
						AfterRmiInvocation(__ars);
					}					
				}
				return true;
			}

			// IDs outside 2101 to 2109 fall through to here. The offset is rewound to its value
			// before the RmiID read, and false signals that this stub did not handle the message.
			__msg.ReadOffset = _ro;
			return false;
		}

		/// <summary>
		/// Returns the list held by Common.RmiIDList rather than building one from the cases above.
		/// </summary>
		public override RmiID[] GetRmiIDList
		{
			get 
			{ 
				return Common.RmiIDList; 
			}
		}
	}
}
