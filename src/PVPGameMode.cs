/*
 * Base type for a PVP match: it holds the two team actor lists, the weapon sets of the player,
 * friends and enemies, and the match flags, and gives the shared team queries. Subclasses can
 * override StartGame, End, the result check and the info-set getters. In this base they only set
 * the Start flag, do nothing or return null. Callers fill and trim the team lists, and IsEnd and
 * PlayResultSucces read them at call time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PVPGameMode
{
    public enum PVPMode
    {
        Mode1vs1,
        Mode3vs3,
        ModeFriendly,
    }

    static private PVPGameMode _Instance;
    /// <summary>
    /// Because the constructor already assigns _Instance, this creates a plain PVPGameMode only
    /// when no match of any kind has been built yet.
    /// </summary>
    public static PVPGameMode Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new PVPGameMode();
            }
            return _Instance;
        }
    }
    
    public bool RealTime = false;
    public bool Start = false;
    public long Gsn;
    public int Team;
    public int PlayTime;
    public List<PlayerActor> ATeamActors = new List<PlayerActor>();
    public List<PlayerActor> BTeamActors = new List<PlayerActor>();
    public int Result;

    public int WinCount = 0;
    public PVPMode Mode;

    public FenretoRanking.ExtraInfo.WeaponSet MyInfo;
    public FenretoRanking.ExtraInfo.WeaponSet FriendInfo1;
    public FenretoRanking.ExtraInfo.WeaponSet FriendInfo2;

    public string MatchKakaoUSN = null;
    public FenretoRanking.ExtraInfo.WeaponSet EnemyInfo1;
    public FenretoRanking.ExtraInfo.WeaponSet EnemyInfo2;
    public FenretoRanking.ExtraInfo.WeaponSet EnemyInfo3;

    /// <summary>
    /// The match made last is the one PVPGameMode.Instance gives (the spawn triggers read it).
    /// </summary>
    public PVPGameMode()
    {
        _Instance = this;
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
    /// Squared distances keep the same order as true distances; an empty team returns null, and a
    /// tie keeps the earlier entry because the test is strictly greater.
    /// </summary>
    public GameObject GetTeamClosestTarget(List<PlayerActor> team, Vector3 pos)
    {
        GameObject result = null;
        float minimum_distance = Mathf.Infinity;
        for (int i = 0; i < team.Count; ++i)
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
    /// True only when team A has members and team B has none: A with 2 and B with 0 succeeds, while
    /// both at 0 does not.
    /// </summary>
    public virtual bool PlayResultSucces()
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

    public virtual void StartGame()
    {
        Start = true;
    }

    /// <summary>
    /// A match ends once either list is empty, which includes both lists being empty.
    /// </summary>
    public virtual bool IsEnd()
    {
        return ATeamActors.Count == 0 || BTeamActors.Count == 0;
    }

    public virtual void End(bool giveUP = false)
    {
    }

    /// <summary>
    /// Reads the weapon set through GameClient's static helper, the same call PVPModeEnter uses to
    /// fill its enemy info.
    /// </summary>
    public void SetPVPMyInfo()
    {
        MyInfo = GameClient.GetMyWeaponSet();
    }

    public virtual FenretoRanking.ExtraInfo.WeaponSet[] GetFriends_InfoSet()
    {
        return null;
    }

    public virtual FenretoRanking.ExtraInfo.WeaponSet[] GetEnemys_InfoSet()
    {
        return null;
    }
}
