/*
 * Keeps the two team lists for a boss raid in one shared instance that is created on first access.
 * CollectPlayerActors rebuilds both lists from the scene, and RemovePlayerActor keeps them current
 * afterwards. The closest-target queries and PlayResultSucces read whatever the lists hold at call
 * time, so they see nothing until a collect has run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BossGameMode
{
    public List<PlayerActor> ATeamActors = new List<PlayerActor>();
    public List<PlayerActor> BTeamActors = new List<PlayerActor>();

    static private BossGameMode _Instance;
    public static BossGameMode Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new BossGameMode();
            }
            return _Instance;
        }
    }
    public BossGameMode()
    {
    }
    /// <summary>
    /// Clears both lists first so repeated calls don't add duplicates. Inactive actors are skipped,
    /// PVPEnemyActor instances go to team B and every other PlayerActor goes to team A.
    /// </summary>
    public void CollectPlayerActors()
    {
        ATeamActors.Clear();
        BTeamActors.Clear();
        PlayerActor[] actors = (PlayerActor[])GameObject.FindSceneObjectsOfType(typeof(PlayerActor));
        foreach (PlayerActor actor in actors)
        {
            if ((actor.gameObject.activeSelf) == false)
            {
                continue;
            }
            if ((actor is PVPEnemyActor) == false)
            {
                ATeamActors.Add(actor);
            }
            else
            {
                BTeamActors.Add(actor);
            }
        }
    }
    public GameObject GetATeamClosestTarget(Vector3 pos)
    {
        return GetTeamClosestTarget(ATeamActors, pos);
    }
    public GameObject GetBTeamClosestTarget(Vector3 pos)
    {
        return GetTeamClosestTarget(BTeamActors, pos);
    }
    /// <summary>
    /// Compares squared distances, which keep the same order as real distances without a square
    /// root. An empty team returns null, and on a tie the earlier list entry wins because the test
    /// is strictly greater.
    /// </summary>
    public GameObject GetTeamClosestTarget(List<PlayerActor> team, Vector3 pos)
    {
        GameObject result = null;
        float minimum_distance = Mathf.Infinity;
        for (int i = 0; i < team.Count; i++)
        {
            Vector3 distance_vector = team[i].transform.position - pos;
            float distance = distance_vector.sqrMagnitude;
            if (minimum_distance > distance)
            {
                minimum_distance = distance;
                result = team[i].gameObject;
            }
        }
        return result;
    }
    public void RemovePlayerActor(PlayerActor actor)
    {
        if (ATeamActors.Contains(actor))
        {
            ATeamActors.Remove(actor);
        }
        if (BTeamActors.Contains(actor))
        {
            BTeamActors.Remove(actor);
        }
    }
    /// <summary>
    /// True only when team A still has members and team B is empty; both teams empty counts as not
    /// succeeded.
    /// </summary>
    public bool PlayResultSucces()
    {
        if (ATeamActors.Count == 0 && BTeamActors.Count == 0) // 비김(시간초과?)
        {
            return false;
        }
        else if (ATeamActors.Count == 0) // B팀승리
        {
            return false;
        }
        else if (BTeamActors.Count == 0) // A팀승리
        {
            return true;
        }
        return false;
    }
}
