// Stand-in for the ProudNet plug-in: see README.md.
using System;
using System.Diagnostics;

namespace Nettention.Proud
{
	public enum HostID
	{
		HostID_None = 0,
		HostID_Server = 1,
	}

	public enum RmiID : ushort
	{
		RmiID_None = 0,
	}

	public class RmiContext
	{
		public static readonly RmiContext ReliableSend = new RmiContext(true);
		public static readonly RmiContext UnreliableSend = new RmiContext(false);

		public bool reliable = true;
		public HostID sentFrom;
		public bool relayed;
		public object hostTag;

		public RmiContext()
		{
		}

		public RmiContext(bool reliable)
		{
			this.reliable = reliable;
		}
	}

	public class ReceivedMessage
	{
		public HostID RemoteHostID;
		public bool IsRelayed;
		public Message ReadOnlyMessage;
	}

	public class BeforeRmiSummary
	{
		public RmiID rmiID;
		public string rmiName;
		public HostID hostID;
		public object hostTag;
	}

	public class AfterRmiSummary : BeforeRmiSummary
	{
		public long elapsedTime;
	}

	public static class PreciseCurrentTime
	{
		static readonly Stopwatch clock = Stopwatch.StartNew();

		public static long GetTimeMs()
		{
			return clock.ElapsedMilliseconds;
		}
	}

	public delegate void ErrorInfoDelegate(ErrorInfo info);

	// What proxies send through and stubs report to; NetClient is the working one. A proxy or stub not
	// attached to a client has a bare core: sends fail, warnings go to WarningHandler if set.
	public class NetCore
	{
		public ErrorInfoDelegate WarningHandler;

		public virtual bool Send(HostID[] remotes, RmiContext rmiContext, Message msg)
		{
			return false;
		}

		public void PostCheckReadMessage(Message msg, string rmiName)
		{
			if (msg.ReadOffset != msg.Length)
				Warn(ErrorType.InvalidPacketFormat, rmiName + ": " + (msg.Length - msg.ReadOffset) + " bytes left unread");
		}

		public void ShowNotImplementedRmiWarning(string rmiName)
		{
			Warn(ErrorType.RmiNotImplemented, rmiName + ": no handler");
		}

		protected void Warn(ErrorType type, string comment)
		{
			if (WarningHandler != null)
				WarningHandler(new ErrorInfo(type, comment));
		}
	}

	public abstract class RmiProxy
	{
		public NetCore core = new NetCore();

		public abstract RmiID[] GetRmiIDList();

		protected bool RmiSend(HostID[] remotes, RmiContext rmiContext, Message msg, string rmiName, RmiID rmiID)
		{
			return core.Send(remotes, rmiContext, msg);
		}
	}

	public abstract class RmiStub
	{
		public NetCore core = new NetCore();
		public bool enableNotifyCallFromStub;
		public bool enableStubProfiling;

		public abstract RmiID[] GetRmiIDList { get; }

		// Returns true when the message was one of this stub's RMIs.
		public abstract bool ProcessReceivedMessage(ReceivedMessage pa, object hostTag);

		// Called with the arguments as text when enableNotifyCallFromStub is set; override to see them.
		public virtual void NotifyCallFromStub(RmiID rmiID, string rmiName, string arguments)
		{
		}

		// Called around a handler when enableStubProfiling is set; override to see the summaries.
		public virtual void BeforeRmiInvocation(BeforeRmiSummary summary)
		{
		}

		public virtual void AfterRmiInvocation(AfterRmiSummary summary)
		{
		}

		protected void ShowUnknownHostIDWarning(HostID remote)
		{
			core.WarningHandler?.Invoke(new ErrorInfo(ErrorType.InvalidHostID, "message from unknown host " + remote));
		}
	}
}
