/*
 * Dispatches the server's two logon replies to assignable delegates: a success reply with no
 * payload and a failure reply carrying a reason read with RavenMarshaler. For either matched ID,
 * ProcessReceivedMessage builds an RmiContext, reads any argument, runs the parse check, and wraps
 * the handler call in the optional notification and profiling hooks. It then returns true. Other
 * IDs rewind the message offset and return false. Inside this namespace, ErrorCode is aliased to
 * Raven.Net.ErrorCode, which takes precedence over any same-named type from the outer using
 * directives.
 */
using Nettention.Proud;
using UnityEngine;
using CTC;
using Raven.Net;

namespace STSS2C
{
	using ErrorCode = Raven.Net.ErrorCode;
	/// <summary>
	/// Handles the server's logon result. ID 3101 is success with no payload, and 3102 is failure
	/// carrying a RalranorLogonResult reason.
	/// </summary>
	internal sealed class Stub : RmiStub
	{
		const string RmiName_LogonSuccess = "STSS2C::LogonSuccess";
		public delegate bool LogonSuccessDelegate(HostID remote, RmiContext rmiContext);
		const string RmiName_LogonFailed = "STSS2C::LogonFailed";
		/// <summary>
		/// The reason is the only payload carried by either reply.
		/// </summary>
		public delegate bool LogonFailedDelegate(HostID remote, RmiContext rmiContext, ErrorCode.RalranorLogonResult reason);

		const string RmiName_First = "";
		/// <summary>
		/// Both default handlers return false, so a reply that arrives before assignment logs a
		/// not-implemented warning but is still consumed.
		/// </summary>
		public LogonSuccessDelegate LogonSuccess = (remote, rmiContext) => false;
		public LogonFailedDelegate LogonFailed = (remote, rmiContext, reason) => false;

		/// <summary>
		/// Returns true once 3101 or 3102 has been dispatched, whatever the handler returned.
		/// Returns false for an unreadable or unknown ID.
		/// </summary>
		public override bool ProcessReceivedMessage(ReceivedMessage pa, object hostTag)
		{
			HostID remote = pa.RemoteHostID;

			// HostID_None only triggers a warning; the reply is still dispatched.
			if (remote == HostID.HostID_None)
				ShowUnknownHostIDWarning(remote);

			// 현재 읽은 메시지 위치를 얻고, RMI ID를 교환하여 들어온 RMI 호출을 구분한다. 
			// 단, 읽기를 시도하기 전에 이 작업을 한다.
			Message __msg = pa.ReadOnlyMessage;
			// The offset is saved before the ID is read so an unmatched ID can restore it.
			int messageReadOffset = __msg.ReadOffset;

			RmiID RmiID;
			// When the ID cannot be read, the method returns false before the offset restore at
			// the end.
			if (!__msg.Read(out RmiID)) // 메시지에서 어떤 RMI 패킷이 들어왔는지 파악하기 위해서 RMI ID를 읽는다.
				return false;

			switch (RmiID)
			{
				case (RmiID)3101: // CallType.Global LogonSuccess
					{
						// A fresh context for each call passes the sender, the relayed flag and
						// the caller's hostTag to the handler.
						RmiContext rmiContext = new RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;

						// LogonSuccess has no arguments, so the parse check follows the ID read
						// directly.
						core.PostCheckReadMessage(__msg, RmiName_LogonSuccess); // 메시지를 잘 파싱했는지 체크한다.

                        if (enableNotifyCallFromStub)
                        {
                            string arguments = string.Empty;
                            NotifyCallFromStub((RmiID)3101, RmiName_LogonSuccess, arguments);
                        }

                        BeforeRmiSummary __stubProfilingTag = null;
                        if (enableStubProfiling)
                        {
                            __stubProfilingTag = new BeforeRmiSummary();
                            __stubProfilingTag.rmiID = (RmiID)3101;
                            __stubProfilingTag.rmiName = RmiName_LogonSuccess;
                            __stubProfilingTag.hostID = remote;
                            __stubProfilingTag.hostTag = hostTag;
                            BeforeRmiInvocation(__stubProfilingTag);
                        }

                        // The start time is taken only when profiling is on and stays 0 otherwise.
                        // The elapsed time is computed only under the same flag.
                        long __stubProfile_startTime = 0;
                        if (enableStubProfiling)
                        {
                            __stubProfile_startTime = PreciseCurrentTime.GetTimeMs(); // 시간 측정 시작
                        }

						bool __fired = LogonSuccess(remote, rmiContext);
						// A false result only adds the warning; profiling still runs and the
						// method still returns true.
						if (!__fired) // RMI를 처리하는 함수가 없으면 RMI 호출을 무시한다.
							core.ShowNotImplementedRmiWarning(RmiName_LogonSuccess);

                        if (enableStubProfiling)
                        {
                            AfterRmiSummary __stubProfilingEndTag = new AfterRmiSummary();
                            __stubProfilingEndTag.rmiID = (RmiID)3101;
                            __stubProfilingEndTag.rmiName = RmiName_LogonSuccess;
                            __stubProfilingEndTag.hostID = remote;
                            __stubProfilingEndTag.hostTag = hostTag;
                            __stubProfilingEndTag.elapsedTime = (PreciseCurrentTime.GetTimeMs() - __stubProfile_startTime);
                            AfterRmiInvocation(__stubProfilingEndTag);
                        }
                        return true;
					}
				case (RmiID)3102: // CallType.Global LogonFailed
					{
						RmiContext rmiContext = new RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;
						ErrorCode.RalranorLogonResult reason;
						// The reason is the only field after the ID, and it is read before the
						// parse check, as arguments are in the other cases.
						RavenMarshaler.Read(__msg, out reason);

						core.PostCheckReadMessage(__msg, RmiName_LogonFailed); // 메시지를 잘 파싱했는지 체크한다.

                        if (enableNotifyCallFromStub)
                        {
                            string arguments = string.Empty;
                            // The reason is appended followed by ", ", so a value X becomes "X, ".
                            arguments += reason.ToString() + ", ";
                            NotifyCallFromStub((RmiID)3102, RmiName_LogonFailed, arguments);
                        }

                        BeforeRmiSummary __stubProfilingTag = null;
                        if (enableStubProfiling)
                        {
                            __stubProfilingTag = new BeforeRmiSummary();
                            __stubProfilingTag.rmiID = (RmiID)3102;
                            __stubProfilingTag.rmiName = RmiName_LogonFailed;
                            __stubProfilingTag.hostID = remote;
                            __stubProfilingTag.hostTag = hostTag;
                            BeforeRmiInvocation(__stubProfilingTag);
                        }

                        long __stubProfile_startTime = 0;
                        if (enableStubProfiling)
                        {
                            __stubProfile_startTime = PreciseCurrentTime.GetTimeMs(); // 시간 측정 시작
                        }

						// The reason is passed to the handler unchanged; how it is interpreted is
						// left to whatever is assigned to LogonFailed.
						bool __fired = LogonFailed(remote, rmiContext, reason);
						if (!__fired) // RMI를 처리하는 함수가 없으면 RMI 호출을 무시한다.
							core.ShowNotImplementedRmiWarning(RmiName_LogonFailed);

                        if (enableStubProfiling)
                        {
                            AfterRmiSummary __stubProfilingEndTag = new AfterRmiSummary();
                            __stubProfilingEndTag.rmiID = (RmiID)3102;
                            __stubProfilingEndTag.rmiName = RmiName_LogonFailed;
                            __stubProfilingEndTag.hostID = remote;
                            __stubProfilingEndTag.hostTag = hostTag;
                            // elapsedTime subtracts the start taken above; for example, readings
                            // of 2000 and 2005 give 5.
                            __stubProfilingEndTag.elapsedTime = (PreciseCurrentTime.GetTimeMs() - __stubProfile_startTime);
                            AfterRmiInvocation(__stubProfilingEndTag);
                        }
                        return true;
					}
			}

			// For example, ID 3001 is not handled here and falls through to this rewind.
			__msg.ReadOffset = messageReadOffset; // 메시지를 처리할 수 있는 stub을 못찾으면 offset을 원래대로 회귀해준다.
			return false;
		}

		public override RmiID[] GetRmiIDList
		{
			// The list comes from Common rather than from the cases in this switch.
			get { return Common.RmiIDList; }
		}
	}
}
