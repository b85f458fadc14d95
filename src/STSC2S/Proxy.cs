/*
 * Sends the Logon remote call through the Proud RMI layer. Both overloads write only the
 * Common.Logon RmiID into a Message, so the call carries no arguments, and pass it to RmiSend with
 * its name string; the single-host form first wraps the host in a one-element array.
 */
using Nettention.Proud;
namespace STSC2S
{
	internal sealed class Proxy : RmiProxy
	{


		// rmi id -> rmi name map
		private static string RmiName_Logon = "Logon";

		private static string RmiName_First = "RMI000_First";

		public Proxy()
		{
		}

		public bool Logon( HostID remote, RmiContext rmiContext)
		{
			Message __msg=new Message();
			RmiID __rmiID = Common.Logon;
			__msg.Write( __rmiID );
		


			HostID[] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,__msg,RmiName_Logon,__rmiID);
		}

		public bool Logon( HostID[] remotes, RmiContext rmiContext)
		{
			Message __msg=new Message();
			RmiID __rmiID = Common.Logon;
			__msg.Write( __rmiID );
		


			return RmiSend(remotes,rmiContext,__msg,RmiName_Logon,__rmiID);
		}


		public override RmiID[] GetRmiIDList() { return Common.RmiIDList; }


	

	}
}
