using System.Collections;
using UnityEngine;

/// <summary>
/// Runs a guild war battle on the in-game initializer object: collects the fighters, waits for
/// the player's team to report ready before the fight begins, and pauses it. Instance is the one
/// of the running battle.
/// </summary>
public class GuildWar_Manager : MonoBehaviour
{
	public enum TeamType
	{
		_USER_TEAM = 0,
		_OPPONENT_TEAM,
	}

	public static GuildWar_Manager Instance;

	public bool fightBegin;
	public bool isPaused;
	public CombatPowerFullData_TorraLor User_CombatData;

	private bool[] m_ready = new bool[2];

	private void Awake()
	{
		Instance = this;
	}

	private void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	/// <summary>
	/// Keeps GameClient.LoadingProgress on the progress of the guild war scene load.
	/// </summary>
	public static IEnumerator UpdateProgress(AsyncOperation operation)
	{
		while (!operation.isDone)
		{
			GameClient.LoadingProgress = operation.progress;
			yield return null;
		}
		GameClient.LoadingProgress = 1.0f;
	}

	public void Start_GuildWar()
	{
		fightBegin = false;
		isPaused = false;
		m_ready[(int)TeamType._USER_TEAM] = false;
		m_ready[(int)TeamType._OPPONENT_TEAM] = false;
		GuildWar.GuildWarInfo_InGame.Instance.CollectPlayerActors();
	}

	/// <summary>
	/// A team reports ready; the fight begins when the player's team is ready.
	/// </summary>
	public void Check_Ready(TeamType team)
	{
		m_ready[(int)team] = true;
		if (m_ready[(int)TeamType._USER_TEAM] && !isPaused)
			fightBegin = true;
	}

	/// <summary>
	/// The pause menu opened: the fighters stop until the war is started again.
	/// </summary>
	public void Pause_GuildWar()
	{
		isPaused = true;
		fightBegin = false;
	}
}
