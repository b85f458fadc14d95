using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the enemies of the current stage by name (and the PvP / boss-raid actors), shows them
/// and starts their AI when their spawn zone says so, and answers the questions the AIs and the
/// player ask about them: the group of an enemy, the closest one, the boss. It also holds the
/// tuning values of counter-attack stuns, slow motion and after-images.
/// </summary>
public class EnemyManager
{
	private static EnemyManager instance;
	public static EnemyManager Instance
	{
		get
		{
			if (null == instance)
				instance = new EnemyManager();
			return instance;
		}
	}

	public Dictionary<string, EnemyActor> dicEnemyList = new Dictionary<string, EnemyActor>();
	public Dictionary<int, PlayerActor> dicPvpList = new Dictionary<int, PlayerActor>();

	public GameObject bossEnemy;

	// Counter attack: stun animation and time, damage multiplier on a counter hit.
	public EnemyBasicAnimationSetData.Type stunAnimation = EnemyBasicAnimationSetData.Type.Condition_Stun;
	public float stunTime = 2.0f;
	public float multipleDamage = 1.5f;

	// Counter attack: slow motion and after-image of the attacker.
	public float slowMotionScale = 0.3f;
	public float slowMotionDuration = 0.3f;
	public float afterImageDisappearTime = 0.5f;

	private EnemySpawnTrigger[] spawnTriggers = new EnemySpawnTrigger[0];
	private int enemySerial = 0;
	private int pvpSerial = 0;

	/// <summary>
	/// Starts a stage: forgets the enemies of the last one and keeps the stage's spawn triggers,
	/// whose GroupID (set by InGameInitializer) names the group of the enemies they spawn.
	/// </summary>
	public void SetEnemySpawnTrigger(EnemySpawnTrigger[] triggers)
	{
		dicEnemyList.Clear();
		dicPvpList.Clear();
		bossEnemy = null;
		enemySerial = 0;
		pvpSerial = 0;

		spawnTriggers = (null != triggers) ? triggers : new EnemySpawnTrigger[0];
	}

	/// <summary>
	/// Registers a spawned enemy under a name of its own (the zone's EnemyName when it is free),
	/// which the zone then keeps. Boss zones and zones that wait for their start time keep the
	/// enemy hidden until ShowEnemyActor or StartAIEnemyActor.
	/// </summary>
	public void InsertEnemyActor(EnemyActor actor, EnemyZone zone, int waveNumber = 0)
	{
		if (null == actor)
			return;

		string actorName = (null != zone && !string.IsNullOrEmpty(zone.EnemyName)) ? zone.EnemyName : "Enemy";
		if (dicEnemyList.ContainsKey(actorName))
		{
			do
			{
				++enemySerial;
			}
			while (dicEnemyList.ContainsKey(actorName + "_" + enemySerial));
			actorName = actorName + "_" + enemySerial;
		}
		actor.name = actorName;
		actor.m_nWaveNum = waveNumber;
		dicEnemyList[actorName] = actor;

		if (null != zone)
		{
			if (zone.IsBoss)
				bossEnemy = actor.gameObject;

			if (zone.IsBoss || zone.PreLoading)
				actor.gameObject.SetActive(false);
		}
	}

	public EnemyActor GetEnemyActor(string actorName)
	{
		if (null == actorName)
			return null;

		EnemyActor actor;
		if (dicEnemyList.TryGetValue(actorName, out actor) && null != actor)
			return actor;

		return null;
	}

	public void DeleteEnemyActor(string actorName)
	{
		if (null == actorName)
			return;

		EnemyActor actor;
		if (dicEnemyList.TryGetValue(actorName, out actor))
		{
			if (null != actor && bossEnemy == actor.gameObject)
				bossEnemy = null;
			dicEnemyList.Remove(actorName);
		}
	}

	/// <summary>
	/// Removes the enemies of one spawn group and destroys them.
	/// </summary>
	public void DeleateGroupID(int groupID)
	{
		List<string> names = new List<string>();
		foreach (KeyValuePair<string, EnemyActor> pair in dicEnemyList)
		{
			if (null == pair.Value || pair.Value.GroupID == groupID)
				names.Add(pair.Key);
		}

		foreach (string actorName in names)
		{
			EnemyActor actor = dicEnemyList[actorName];
			DeleteEnemyActor(actorName);
			if (null != actor)
				Object.Destroy(actor.gameObject);
		}
	}

	public void ShowEnemyActor(string actorName)
	{
		EnemyActor actor = GetEnemyActor(actorName);
		if (null == actor)
			return;

		actor.gameObject.SetActive(true);
	}

	/// <summary>
	/// Shows the zone's enemy, readies its properties and starts its AI once.
	/// </summary>
	public void StartAIEnemyActor(string actorName, EnemyZone zone)
	{
		EnemyActor actor = GetEnemyActor(actorName);
		if (null == actor)
			return;

		actor.gameObject.SetActive(true);

		EnemyAIFSM ai = actor.GetComponent<EnemyAIFSM>();
		if (null == ai || ai.isStartAI)
			return;

		actor.InitProperty();
		ai.StartAI();
	}

	/// <summary>
	/// Applies the zone's monster level (daily adventure tables) to the zone's enemy.
	/// </summary>
	public void SetZoneMonsterLevel(string actorName, EnemyZone zone)
	{
		EnemyActor actor = GetEnemyActor(actorName);
		if (null == actor)
			return;

		actor.SetZoneMonsterLevel();
	}

	/// <summary>
	/// The live enemies of one spawn group.
	/// </summary>
	public EnemyActor[] GetEnemys(int groupID)
	{
		List<EnemyActor> enemies = new List<EnemyActor>();
		foreach (EnemyActor actor in dicEnemyList.Values)
		{
			if (null != actor && !actor.IsDead && actor.GroupID == groupID)
				enemies.Add(actor);
		}
		return enemies.ToArray();
	}

	/// <summary>
	/// An enemy that was hit or killed before it noticed the player: it and, when its spawn
	/// trigger shares player search, the rest of its group now hunt the player.
	/// </summary>
	public void WakeUp(EnemyActor actor)
	{
		if (null == actor)
			return;

		SetFoundPlayer(actor);

		EnemySpawnTrigger trigger = GetSpawnTrigger(actor.GroupID);
		if (null == trigger || !trigger.playerSearchShare)
			return;

		foreach (EnemyActor member in GetEnemys(actor.GroupID))
		{
			SetFoundPlayer(member);
		}
	}

	private void SetFoundPlayer(EnemyActor actor)
	{
		EnemyAIFSMGeneral ai = actor.GetComponent<EnemyAIFSMGeneral>();
		if (null != ai)
			ai.foundPlayer = true;
	}

	private EnemySpawnTrigger GetSpawnTrigger(int groupID)
	{
		foreach (EnemySpawnTrigger trigger in spawnTriggers)
		{
			if (null != trigger && trigger.GroupID == groupID)
				return trigger;
		}
		return null;
	}

	/// <summary>
	/// The live, shown enemy closest to position, or null. forward is the asker's facing; only
	/// the distance decides.
	/// </summary>
	public EnemyActor GetClosedEnemy(Vector3 position, Vector3 forward)
	{
		EnemyActor closest = null;
		float closestSqr = float.MaxValue;
		foreach (EnemyActor actor in dicEnemyList.Values)
		{
			if (null == actor || actor.IsDead || !actor.gameObject.activeInHierarchy)
				continue;

			float sqr = (actor.transform.position - position).sqrMagnitude;
			if (sqr < closestSqr)
			{
				closestSqr = sqr;
				closest = actor;
			}
		}
		return closest;
	}

	/// <summary>
	/// The position of the closest enemy, or Vector3.zero when there is none.
	/// </summary>
	public Vector3 GetClosedDistance(Vector3 position, Vector3 forward)
	{
		EnemyActor closest = GetClosedEnemy(position, forward);
		if (null == closest)
			return Vector3.zero;

		return closest.transform.position;
	}

	public GameObject GetBossGameObject()
	{
		return bossEnemy;
	}

	/// <summary>
	/// Every enemy that holds the player lets go.
	/// </summary>
	public void DetachHoldingCollider()
	{
		foreach (EnemyActor actor in dicEnemyList.Values)
		{
			if (null == actor)
				continue;

			actor.IsHolding = false;
			actor.OffsetHold = Vector3.zero;
		}
	}

	/// <summary>
	/// Every general or boss enemy turns to a new target (a friend who joins, or the player again
	/// when the friend leaves).
	/// </summary>
	public void ChangeTargetActor(PlayerActor target)
	{
		foreach (EnemyActor actor in dicEnemyList.Values)
		{
			if (null == actor || actor.IsDead)
				continue;

			if (null != actor.GetComponent<EnemyAIFSMGeneral>())
				actor.ChangeTargetActor(target);
			else if (null != actor.GetComponent<EnemyAIFSMBoss>())
				actor.ChangeBossTargetActor(target);
		}
	}

	/// <summary>
	/// Pushes every live enemy away from center at the given speed for ten frames.
	/// </summary>
	public void PushTest(Vector3 center, float force)
	{
		foreach (EnemyActor actor in dicEnemyList.Values)
		{
			if (null == actor || actor.IsDead || !actor.gameObject.activeInHierarchy)
				continue;

			EnemyAIFSM ai = actor.GetComponent<EnemyAIFSM>();
			if (null == ai)
				continue;

			Vector3 away = actor.transform.position - center;
			away.y = 0f;
			ai.PushTest(away.normalized * force, 0f, 0f, 10f);
		}
	}

	public void ActiveShadowEnemyActor(bool active)
	{
		foreach (EnemyActor actor in dicEnemyList.Values)
		{
			if (null != actor && null != actor.ShadowPlane)
				actor.ShadowPlane.SetActive(active);
		}
	}

	/// <summary>
	/// PvP and boss-raid actors (player, friends, opponents).
	/// </summary>
	public void InsertPvpActor(PlayerActor actor)
	{
		if (null == actor || dicPvpList.ContainsValue(actor))
			return;

		dicPvpList[++pvpSerial] = actor;
	}

	/// <summary>
	/// The boss died: a boss raid is marked clear, any other stage shuts down with the player's
	/// victory.
	/// </summary>
	public void OnStageClear()
	{
		InGameData.bStageClear = true;

		if (GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID)
		{
			GameClient.BossRaidManager.IsBossRaidClear = true;
			return;
		}

		if (null != InGamePause.Instance && !InGamePause.Instance.IsStageClear)
		{
			PlayerActor player = InGameInitializer.Instance.PlayerActorInst;
			InGamePause.Instance.OnShutDown(null != player ? player.playerFSM : null);
		}
	}
}
