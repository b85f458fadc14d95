using System.Collections.Generic;
using UnityEngine;

namespace GuildWar
{
	/// <summary>
	/// The fighters of a running guild war: team A (the player's side) and team B (the opposing
	/// guild, the PVPEnemyActors), and the nearest opposing fighter for the AI.
	/// </summary>
	public class GuildWarInfo_InGame
	{
		private static GuildWarInfo_InGame _Instance;

		public static GuildWarInfo_InGame Instance
		{
			get
			{
				if (_Instance == null)
					_Instance = new GuildWarInfo_InGame();
				return _Instance;
			}
		}

		public List<PlayerActor> ATeamActors = new List<PlayerActor>();
		public List<PlayerActor> BTeamActors = new List<PlayerActor>();

		/// <summary>
		/// Fills both teams from the active PlayerActors of the scene.
		/// </summary>
		public void CollectPlayerActors()
		{
			ATeamActors.Clear();
			BTeamActors.Clear();
			PlayerActor[] actors = (PlayerActor[])GameObject.FindSceneObjectsOfType(typeof(PlayerActor));
			foreach (PlayerActor actor in actors)
			{
				if (actor.gameObject.activeSelf == false)
					continue;
				if (actor is PVPEnemyActor)
					BTeamActors.Add(actor);
				else
					ATeamActors.Add(actor);
			}
		}

		public GameObject GetBTeamClosestTarget(Vector3 pos)
		{
			GameObject result = null;
			float minimum = Mathf.Infinity;
			for (int i = 0; i < BTeamActors.Count; ++i)
			{
				float distance = (BTeamActors[i].transform.position - pos).sqrMagnitude;
				if (minimum > distance)
				{
					minimum = distance;
					result = BTeamActors[i].gameObject;
				}
			}
			return result;
		}

		public void RemovePlayerActor(PlayerActor actor)
		{
			ATeamActors.Remove(actor);
			BTeamActors.Remove(actor);
		}
	}
}
