/*
 * Dispatches the single Logon call, ID 3001, which carries nothing after the RMI ID.
 * ProcessReceivedMessage reads the ID, builds a context from the received message, and runs the
 * parse check and the optional notification and profiling hooks. It then calls the assignable
 * Logon delegate. Any other ID rewinds the read offset and returns false.
 */
using Nettention.Proud;
using UnityEngine;
using CTC;
using Raven.Net;

namespace STSC2S
{
	internal sealed class Stub : RmiStub
	{
		const string RmiName_Logon = "STSC2S::Logon";
		public delegate bool LogonDelegate(HostID remote, RmiContext rmiContext);

		const string RmiName_First = "";
		/// <summary>
		/// Assign a handler here. The default returns false, which logs a not-implemented warning,
		/// although the message is still reported as handled.
		/// </summary>
		public LogonDelegate Logon = (remote, rmiContext) => false;

		public override bool ProcessReceivedMessage(ReceivedMessage pa, object hostTag)
		{
			// When the remote is HostID_None, only a warning is shown and the call is still
			// dispatched.
			HostID remote = pa.RemoteHostID;

			if (remote == HostID.HostID_None)
				ShowUnknownHostIDWarning(remote);

			// 현재 읽은 메시지 위치를 얻고, RMI ID를 교환하여 들어온 RMI 호출을 구분한다. 
			// 단, 읽기를 시도하기 전에 이 작업을 한다.
			Message __msg = pa.ReadOnlyMessage;
			// The offset is saved before the ID is read so that an unmatched ID can restore it.
			int messageReadOffset = __msg.ReadOffset;

			RmiID RmiID;
			// When the ID cannot be read, the method returns false before reaching the offset
			// restore.
			if (!__msg.Read(out RmiID)) // 메시지에서 어떤 RMI 패킷이 들어왔는지 파악하기 위해서 RMI ID를 읽는다.
				return false;

			switch (RmiID)
			{
				case (RmiID)3001: // CallType.Global Logon
					{
                        RmiContext rmiContext = new RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;

						// With no arguments to read, the parse check comes straight after the ID.
						core.PostCheckReadMessage(__msg, RmiName_Logon); // 메시지를 잘 파싱했는지 체크한다.

                        if (enableNotifyCallFromStub)
                        {
                            string arguments = string.Empty;
                            NotifyCallFromStub((RmiID)3001, RmiName_Logon, arguments);
                        }

                        BeforeRmiSummary __stubProfilingTag = null;
                        if (enableStubProfiling)
                        {
                            __stubProfilingTag = new BeforeRmiSummary();
                            __stubProfilingTag.rmiID = (RmiID)3001;
                            __stubProfilingTag.rmiName = RmiName_Logon;
                            __stubProfilingTag.hostID = remote;
                            __stubProfilingTag.hostTag = hostTag;
                            BeforeRmiInvocation(__stubProfilingTag);
                        }

                        // The start time is taken only when profiling is enabled and stays 0
                        // otherwise. The elapsed time is also computed only under the same flag.
                        long __stubProfile_startTime = 0;
                        if (enableStubProfiling)
                        {
                            __stubProfile_startTime = PreciseCurrentTime.GetTimeMs(); // 시간 측정 시작
                        }

						// The result is only used to choose whether to warn; the method returns
						// true either way.
						bool __fired = Logon(remote, rmiContext);
						if (!__fired) // RMI를 처리하는 함수가 없으면 RMI 호출을 무시한다.
							core.ShowNotImplementedRmiWarning(RmiName_Logon);

                        if (enableStubProfiling)
                        {
                            AfterRmiSummary __stubProfilingEndTag = new AfterRmiSummary();
                            __stubProfilingEndTag.rmiID = (RmiID)3001;
                            __stubProfilingEndTag.rmiName = RmiName_Logon;
                            __stubProfilingEndTag.hostID = remote;
                            __stubProfilingEndTag.hostTag = hostTag;
                            __stubProfilingEndTag.elapsedTime = (PreciseCurrentTime.GetTimeMs() - __stubProfile_startTime);
                            AfterRmiInvocation(__stubProfilingEndTag);
                        }
                        return true;
					}
			}

			// An unmatched ID, for example 3101, rewinds the offset to its value before the ID was
			// read so another stub can try the message.
			__msg.ReadOffset = messageReadOffset; // 메시지를 처리할 수 있는 stub을 못찾으면 offset을 원래대로 회귀해준다.
			return false;
		}

		public override RmiID[] GetRmiIDList
		{
			// The list comes from Common rather than from this switch, so adding a case here does
			// not change it.
			get { return Common.RmiIDList; }
		}
	}
}
