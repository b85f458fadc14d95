// Stand-in for the Unity engine (not the engine): see README.md.
namespace UnityEngine
{
	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
	}

	public sealed class NavMeshPath
	{
		public Vector3[] corners { get; internal set; } = new Vector3[0];
	}

	// No baked level geometry here: the walkable surface is taken as open everywhere, so every point
	// is on it, nothing blocks a straight line and there is no edge.
	public static class NavMesh
	{
		public const int AllAreas = -1;

		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit();
			hit.position = sourcePosition;
			hit.normal = Vector3.up;
			return true;
		}
		public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
		{
			hit = new NavMeshHit();
			hit.position = targetPosition;
			hit.normal = Vector3.up;
			hit.distance = Vector3.Distance(sourcePosition, targetPosition);
			return false;
		}
		public static bool FindClosestEdge(Vector3 sourcePosition, out NavMeshHit hit, int areaMask)
		{
			hit = new NavMeshHit();
			hit.position = sourcePosition;
			hit.distance = Mathf.Infinity;
			return false;
		}
	}

	// The path is the straight line to the destination: each frame, after Update, an enabled agent of
	// a live object walks it at its speed until it is within stoppingDistance (Stop pauses it, Resume
	// goes on), turning at its angularSpeed when updateRotation is set.
	public sealed class NavMeshAgent : Behaviour
	{
		Vector3 m_Destination;
		bool m_HasPath;
		bool m_Stopped;

		public float speed { get; set; } = 3.5f;
		public float angularSpeed { get; set; } = 120f;
		public float acceleration { get; set; } = 8f;
		public float stoppingDistance { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public bool updateRotation { get; set; } = true;
		public Vector3 velocity { get; set; }
		public bool pathPending { get { return false; } }
		public Vector3 nextPosition
		{
			get { return transform.position; }
			set { transform.position = value; }
		}
		public float remainingDistance { get { return m_HasPath ? Vector3.Distance(transform.position, m_Destination) : 0f; } }
		public Vector3 destination
		{
			get { return m_HasPath ? m_Destination : transform.position; }
			set { SetDestination(value); }
		}
		public NavMeshPath path
		{
			get
			{
				NavMeshPath p = new NavMeshPath();
				if (m_HasPath) p.corners = new Vector3[] { transform.position, m_Destination };
				return p;
			}
		}

		public bool SetDestination(Vector3 target)
		{
			m_Destination = target;
			m_HasPath = true;
			return true;
		}
		// The surface is open: nothing blocks the line to the target.
		public bool Raycast(Vector3 targetPosition, out NavMeshHit hit)
		{
			return NavMesh.Raycast(transform.position, targetPosition, out hit, NavMesh.AllAreas);
		}
		// The point maxDistance along the path (or its end); no area change is met on the way.
		public bool SamplePathPosition(int areaMask, float maxDistance, out NavMeshHit hit)
		{
			Vector3 from = transform.position;
			Vector3 to = m_HasPath ? m_Destination : from;
			hit = new NavMeshHit();
			hit.position = Vector3.MoveTowards(from, to, Mathf.Max(0f, maxDistance));
			hit.normal = Vector3.up;
			hit.distance = Vector3.Distance(from, hit.position);
			return false;
		}
		public void Stop()
		{
			m_Stopped = true;
			velocity = Vector3.zero;
		}
		public void Stop(bool stopUpdates) { Stop(); }
		public void Resume() { m_Stopped = false; }
		public void Move(Vector3 offset) { transform.position += offset; }

		// Steps every enabled agent of the live objects (Engine.RunFrame, after Update).
		internal static void StepAll(float dt)
		{
			foreach (GameObject go in StandIn.Scene.Objects.ToArray())
			{
				if (!go.IsLive) continue;
				foreach (NavMeshAgent agent in go.GetComponents<NavMeshAgent>())
				{
					if (agent.enabled && !agent.destroyed) agent.Step(dt);
				}
			}
		}

		void Step(float dt)
		{
			Vector3 pos = transform.position;
			float left = m_HasPath && !m_Stopped && dt > 0f ? Vector3.Distance(pos, m_Destination) - stoppingDistance : 0f;
			if (left <= 0f)
			{
				velocity = Vector3.zero;
				return;
			}
			Vector3 dir = (m_Destination - pos).normalized;
			float step = Mathf.Min(speed * dt, left);
			transform.position = pos + dir * step;
			velocity = dir * (step / dt);
			Vector3 flat = new Vector3(dir.x, 0f, dir.z);
			if (updateRotation && flat != Vector3.zero)
				transform.rotation = Quaternion.LookRotation(Vector3.RotateTowards(transform.forward, flat.normalized, angularSpeed * Mathf.Deg2Rad * dt, 0f));
		}
	}
}
