using UnityEngine;

namespace Util.TypeOperation
{
	/// <summary>
	/// Operations added to the navigation agent.
	/// </summary>
	public static class NavMeshAgentOperation
	{
		/// <summary>
		/// false stops the agent on the path it follows; true lets it go on.
		/// </summary>
		public static void EnablePath(this NavMeshAgent _agent, bool _enable)
		{
			if (_enable)
				_agent.Resume();
			else
				_agent.Stop();
		}
	}
}
