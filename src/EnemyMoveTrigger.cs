/*
 * On entering, starts CoStraightWayPointMove, which waits one frame and ends; staying and leaving
 * do nothing.
 */
using UnityEngine;
using System.Collections;

public class EnemyMoveTrigger : UserTrigger    
{
    public static EnemyMoveTrigger Instance;

    public WayPointMoveZone[] WayPoints;

    private GameObject MovePoint;

    public bool IsMoveIgnore;

    public Color ArrowColor = new Color(1f, 1f, 1f, 1f);
    public float ArrowSize = 5f;

    public override void OnEnter()
    {
        Coroutine coroutine = StartCoroutine(CoStraightWayPointMove());
    }

    public override void OnStay()
    {
       
    }

    public override void OnExit()
    {
        
    }

    IEnumerator CoStraightWayPointMove()
    {
        yield return 0;
    }
}
