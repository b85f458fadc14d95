/*
 * Sends logon results to a client over the Proud RMI layer. Success messages hold only their
 * RmiID, while failure messages add an ErrorCode.RalranorLogonResult written by RavenMarshaler.
 * Each call has a single-host overload, which wraps the host in a one-element array, and a
 * HostID[] overload, and both return RmiSend's bool.
 */
using Nettention.Proud;
using Raven.Net;
namespace STSS2C
{
	using ErrorCode = Raven.Net.ErrorCode;
	internal sealed class Proxy : RmiProxy
	{


		// rmi id -> rmi name map
		private static string RmiName_LogonSuccess = "LogonSuccess";
		private static string RmiName_First = "RMI000_First";
		private static string RmiName_LogonFailed = "LogonFailed";

		public Proxy()
		{
		}

		public bool LogonSuccess( HostID remote, RmiContext rmiContext)
		{
			Message __msg=new Message();
			RmiID __rmiID = Common.LogonSuccess;
			__msg.Write( __rmiID );
		


			HostID[] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,__msg,RmiName_LogonSuccess,__rmiID);
		}

		public bool LogonSuccess( HostID[] remotes, RmiContext rmiContext)
		{
			Message __msg=new Message();
			RmiID __rmiID = Common.LogonSuccess;
			__msg.Write( __rmiID );
		


			return RmiSend(remotes,rmiContext,__msg,RmiName_LogonSuccess,__rmiID);
		}

		/// <summary>
		/// The reason follows the ID directly, so after picking the handler the receiver reads
		/// exactly one enum field.
		/// </summary>
		public bool LogonFailed( HostID remote, RmiContext rmiContext, ErrorCode.RalranorLogonResult reason)
		{
			Message __msg=new Message();
			RmiID __rmiID = Common.LogonFailed;
			__msg.Write( __rmiID );
		
			
			RavenMarshaler.Write(__msg,reason);


			HostID[] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,__msg,RmiName_LogonFailed,__rmiID);
		}

		public bool LogonFailed( HostID[] remotes, RmiContext rmiContext, ErrorCode.RalranorLogonResult reason)
		{
			Message __msg=new Message();
			RmiID __rmiID = Common.LogonFailed;
			__msg.Write( __rmiID );
		
			
			RavenMarshaler.Write(__msg,reason);


			return RmiSend(remotes,rmiContext,__msg,RmiName_LogonFailed,__rmiID);
		}


		public override RmiID[] GetRmiIDList() { return Common.RmiIDList; }


	

	}
}
