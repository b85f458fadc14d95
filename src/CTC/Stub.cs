/*
 * Dispatches three incoming broadcast calls (channel chat, item acquisition and guild chat) by
 * reading a numeric RMI ID from a received message and routing it to one of three public delegate
 * fields. ProcessReceivedMessage saves the read offset and reads the ID. For a matched case it
 * deserializes the arguments in a fixed order, runs the parse check, optionally reports the call
 * and profiling summaries, and invokes the delegate. Callers supply behaviour by assigning the
 * delegate fields; an unassigned field returns false, which only raises a not-implemented warning.
 * An unmatched ID rewinds the read offset and returns false so the message can be offered to
 * another stub.
 */
using Nettention.Proud;
using Raven.Net;

namespace CTC
{
	/// <summary>
	/// The base RmiStub supplies core, the two enable flags and the notify, profiling and warning
	/// hooks used below, since none of them is declared in this class.
	/// </summary>
	internal sealed class Stub : RmiStub
	{
		/// <summary>
		/// Each RMI name is fetched from StaticHolders.StringLookup once, when the type is
		/// initialized. It is used only as a label for the parse check, call notification,
		/// profiling summaries and not-implemented warning.
		/// </summary>
		static readonly string RmiName_CtoC_BroadcastChannelChatMessage = StaticHolders.StringLookup.GetString2(139357);
		/// <summary>
		/// Handlers should return true when they handled the call, since a false result triggers
		/// the not-implemented warning.
		/// </summary>
		public delegate bool CtoC_BroadcastChannelChatMessageDelegate(HostID remote, RmiContext rmiContext, MessageTypes type, TcpChatPacket.PacketChstMassage param, PACKET_POSITION position);
		static readonly string RmiName_CtoC_BroadcastItemAcquireMessage = StaticHolders.StringLookup.GetString2(139422);
		/// <summary>
		/// Unlike the channel chat handler, the item acquisition and guild chat handlers also
		/// receive guildSN, which is read ahead of every other argument.
		/// </summary>
		public delegate bool CtoC_BroadcastItemAcquireMessageDelegate(HostID remote, RmiContext rmiContext, long guildSN, MessageTypes type, TcpChatPacket.PacketItemAcquire param, PACKET_POSITION position);
		static readonly string RmiName_CtoC_BroadcastGuildChatMessage = StaticHolders.StringLookup.GetString2(139487);
		public delegate bool CtoC_BroadcastGuildChatMessageDelegate(HostID remote, RmiContext rmiContext, long guildSN, MessageTypes type, TcpChatPacket.PacketChstMassage param, PACKET_POSITION position);

		/// <summary>
		/// The default handlers return false. A message that arrives before a handler is assigned
		/// is still consumed (the method returns true) but logs a not-implemented warning.
		/// </summary>
		public CtoC_BroadcastChannelChatMessageDelegate CtoC_BroadcastChannelChatMessage = (remote, rmiContext, type, param, position) => false;
		public CtoC_BroadcastItemAcquireMessageDelegate CtoC_BroadcastItemAcquireMessage = (remote, rmiContext, guildSN, type, param, position) => false;
		public CtoC_BroadcastGuildChatMessageDelegate CtoC_BroadcastGuildChatMessage = (remote, rmiContext, guildSN, type, param, position) => false;

		/// <summary>
		/// Returns true when the ID is 4001, 4002 or 4003 and the call was dispatched, whatever the
		/// handler returned. Returns false when the ID cannot be read or matches none of these.
		/// </summary>
		public override bool ProcessReceivedMessage(ReceivedMessage pa, object hostTag)
		{
			HostID remote = pa.RemoteHostID;

			// A missing remote host ID only produces a warning; dispatch still continues with
			// HostID_None as the remote.
			if (remote == HostID.HostID_None)
				ShowUnknownHostIDWarning(remote);

			// 현재 읽은 메시지 위치를 얻고, RMI ID를 교환하여 들어온 RMI 호출을 구분한다. 
			// 단, 읽기를 시도하기 전에 이 작업을 한다.
			Message __msg = pa.ReadOnlyMessage;
			// The offset is saved before the ID is read so it can be rewound when no case matches.
			int messageReadOffset = __msg.ReadOffset;

			RmiID RmiID;
			// When the ID cannot be read, the method returns false here, before the offset restore
			// at the end.
			if (!__msg.Read(out RmiID)) // 메시지에서 어떤 RMI 패킷이 들어왔는지 파악하기 위해서 RMI ID를 읽는다.
				return false;

			switch (RmiID)
			{
				case (RmiID)4001: // CallType.Global CtoC_BroadcastChannelChatMessage
					{
						// A fresh context for each call gives the handler the sender, whether the
						// message was relayed, and the caller-supplied hostTag.
						RmiContext rmiContext = new RmiContext();
						rmiContext.sentFrom = pa.RemoteHostID;
						rmiContext.relayed = pa.IsRelayed;
						rmiContext.hostTag = hostTag;
						MessageTypes type;
						// The arguments are read in the sender's serialization order: type, then
						// param, then position. The individual Read results are not checked; the
						// PostCheckReadMessage call below is the only parse check in this case.
						RavenMarshaler.Read(__msg, out type);
						TcpChatPacket.PacketChstMassage param;
						RavenMarshaler.Read(__msg, out param);
						PACKET_POSITION position;
						RavenMarshaler.Read(__msg, out position);

						core.PostCheckReadMessage(__msg, RmiName_CtoC_BroadcastChannelChatMessage); // 메시지를 잘 파싱했는지 체크한다.

						if (enableNotifyCallFromStub)
						{
							// Each argument is appended as its value followed by ", ", so three
							// values A, B and C give "A, B, C, " with a trailing separator.
							string arguments = string.Empty;
							arguments += type.ToString() + ", ";
							arguments += param.ToString() + ", ";
							arguments += position.ToString() + ", ";
							NotifyCallFromStub((RmiID)4001, RmiName_CtoC_BroadcastChannelChatMessage, arguments);
						}

						if (enableStubProfiling)
						{
							BeforeRmiSummary __stubProfilingTag = new BeforeRmiSummary();
							__stubProfilingTag.rmiID = (RmiID)4001;
							__stubProfilingTag.rmiName = RmiName_CtoC_BroadcastChannelChatMessage;
							__stubProfilingTag.hostID = remote;
							__stubProfilingTag.hostTag = hostTag;
							BeforeRmiInvocation(__stubProfilingTag);
						}

						// The start time is taken whether or not profiling is on. elapsedTime is
						// the difference of two GetTimeMs readings; for example, a start of 1000
						// and an end of 1012 give 12.
						long __stubProfile_startTime = PreciseCurrentTime.GetTimeMs(); // 시간 측정 시작

						bool __fired = CtoC_BroadcastChannelChatMessage(remote, rmiContext, type, param, position);
						// A false result still falls through to profiling and a return of true, so
						// the message counts as consumed.
						if (!__fired) // RMI를 처리하는 함수가 없으면 RMI 호출을 무시한다.
							core.ShowNotImplementedRmiWarning(RmiName_CtoC_BroadcastChannelChatMessage);

						if (enableStubProfiling)
						{
							AfterRmiSummary __stubProfilingEndTag = new AfterRmiSummary();
							__stubProfilingEndTag.rmiID = (RmiID)4001;
							__stubProfilingEndTag.rmiName = RmiName_CtoC_BroadcastChannelChatMessage;
							__stubProfilingEndTag.hostID = remote;
							__stubProfilingEndTag.hostTag = hostTag;
							__stubProfilingEndTag.elapsedTime = (PreciseCurrentTime.GetTimeMs() - __stubProfile_startTime);
							AfterRmiInvocation(__stubProfilingEndTag);
						}
						return true;
					}
				case (RmiID)4002: // CallType.Global CtoC_BroadcastItemAcquireMessage
					{
						RmiContext rmiContext = new RmiContext();
						rmiContext.sentFrom = pa.RemoteHostID;
						rmiContext.relayed = pa.IsRelayed;
						rmiContext.hostTag = hostTag;
						long guildSN;
						// guildSN is read with Marshaler rather than RavenMarshaler and comes
						// before type, param and position; changing this order would misread every
						// later field.
						Marshaler.Read(__msg, out guildSN);
						MessageTypes type;
						RavenMarshaler.Read(__msg, out type);
						TcpChatPacket.PacketItemAcquire param;
						// Here param is a PacketItemAcquire, which has no message text field,
						// unlike the PacketChstMassage used by the two chat cases.
						RavenMarshaler.Read(__msg, out param);
						PACKET_POSITION position;
						RavenMarshaler.Read(__msg, out position);

						core.PostCheckReadMessage(__msg, RmiName_CtoC_BroadcastItemAcquireMessage); // 메시지를 잘 파싱했는지 체크한다.

						if (enableNotifyCallFromStub)
						{
							string arguments = string.Empty;
							arguments += guildSN.ToString() + ", ";
							arguments += type.ToString() + ", ";
							arguments += param.ToString() + ", ";
							arguments += position.ToString() + ", ";
							NotifyCallFromStub((RmiID)4002, RmiName_CtoC_BroadcastItemAcquireMessage, arguments);
						}

						if (enableStubProfiling)
						{
							BeforeRmiSummary __stubProfilingTag = new BeforeRmiSummary();
							__stubProfilingTag.rmiID = (RmiID)4002;
							__stubProfilingTag.rmiName = RmiName_CtoC_BroadcastItemAcquireMessage;
							__stubProfilingTag.hostID = remote;
							__stubProfilingTag.hostTag = hostTag;
							BeforeRmiInvocation(__stubProfilingTag);
						}

						long __stubProfile_startTime = PreciseCurrentTime.GetTimeMs(); // 시간 측정 시작

						bool __fired = CtoC_BroadcastItemAcquireMessage(remote, rmiContext, guildSN, type, param, position);
						if (!__fired) // RMI를 처리하는 함수가 없으면 RMI 호출을 무시한다.
							core.ShowNotImplementedRmiWarning(RmiName_CtoC_BroadcastItemAcquireMessage);

						if (enableStubProfiling)
						{
							AfterRmiSummary __stubProfilingEndTag = new AfterRmiSummary();
							__stubProfilingEndTag.rmiID = (RmiID)4002;
							__stubProfilingEndTag.rmiName = RmiName_CtoC_BroadcastItemAcquireMessage;
							__stubProfilingEndTag.hostID = remote;
							__stubProfilingEndTag.hostTag = hostTag;
							__stubProfilingEndTag.elapsedTime = (PreciseCurrentTime.GetTimeMs() - __stubProfile_startTime);
							AfterRmiInvocation(__stubProfilingEndTag);
						}
						return true;
					}
				case (RmiID)4003: // CallType.Global CtoC_BroadcastGuildChatMessage
					{
						RmiContext rmiContext = new RmiContext();
						rmiContext.sentFrom = pa.RemoteHostID;
						rmiContext.relayed = pa.IsRelayed;
						rmiContext.hostTag = hostTag;
						long guildSN;
						// This case has the same read layout as 4002, but param is a
						// PacketChstMassage, as in 4001.
						Marshaler.Read(__msg, out guildSN);
						MessageTypes type;
						RavenMarshaler.Read(__msg, out type);
						TcpChatPacket.PacketChstMassage param;
						RavenMarshaler.Read(__msg, out param);
						PACKET_POSITION position;
						RavenMarshaler.Read(__msg, out position);

						core.PostCheckReadMessage(__msg, RmiName_CtoC_BroadcastGuildChatMessage); // 메시지를 잘 파싱했는지 체크한다.

						if (enableNotifyCallFromStub)
						{
							string arguments = string.Empty;
							arguments += guildSN.ToString() + ", ";
							arguments += type.ToString() + ", ";
							arguments += param.ToString() + ", ";
							arguments += position.ToString() + ", ";
							NotifyCallFromStub((RmiID)4003, RmiName_CtoC_BroadcastGuildChatMessage, arguments);
						}

						if (enableStubProfiling)
						{
							BeforeRmiSummary __stubProfilingTag = new BeforeRmiSummary();
							__stubProfilingTag.rmiID = (RmiID)4003;
							__stubProfilingTag.rmiName = RmiName_CtoC_BroadcastGuildChatMessage;
							__stubProfilingTag.hostID = remote;
							__stubProfilingTag.hostTag = hostTag;
							BeforeRmiInvocation(__stubProfilingTag);
						}

						long __stubProfile_startTime = PreciseCurrentTime.GetTimeMs(); // 시간 측정 시작

						bool __fired = CtoC_BroadcastGuildChatMessage(remote, rmiContext, guildSN, type, param, position);
						if (!__fired) // RMI를 처리하는 함수가 없으면 RMI 호출을 무시한다.
							core.ShowNotImplementedRmiWarning(RmiName_CtoC_BroadcastGuildChatMessage);

						if (enableStubProfiling)
						{
							AfterRmiSummary __stubProfilingEndTag = new AfterRmiSummary();
							__stubProfilingEndTag.rmiID = (RmiID)4003;
							__stubProfilingEndTag.rmiName = RmiName_CtoC_BroadcastGuildChatMessage;
							__stubProfilingEndTag.hostID = remote;
							__stubProfilingEndTag.hostTag = hostTag;
							__stubProfilingEndTag.elapsedTime = (PreciseCurrentTime.GetTimeMs() - __stubProfile_startTime);
							AfterRmiInvocation(__stubProfilingEndTag);
						}
						return true;
					}
			}

			// For example, an ID of 3001 reaches this line and leaves the offset as it was before
			// the ID was read.
			__msg.ReadOffset = messageReadOffset; // 메시지를 처리할 수 있는 stub을 못찾으면 offset을 원래대로 회귀해준다.
			return false;
		}

		public override RmiID[] GetRmiIDList
		{
			// The list comes from Common, not from the cases in this switch, so adding a case here
			// does not change what is returned.
			get { return Common.RmiIDList; }
		}
	}
}
