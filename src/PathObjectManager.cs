/*
 * Keeps a registry of scene objects under increasing integer keys and answers nearest-target
 * queries over it. Objects enter through InsertPathObjects and leave by reference through
 * RemovePathObject. Each query scans every entry and measures horizontal distance, with y zeroed,
 * as a squared magnitude. It returns the closest match, or null if nothing qualifies. The
 * component publishes itself through the static Instance field in Awake, and ResetPathObject
 * empties the registry without restarting the key counter.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PathObjectManager : MonoBehaviour
{
    [HideInInspector]
    public static PathObjectManager Instance = null;

    //오브젝트 저장 딕셔너리
    Dictionary<int, GameObject> dicPathObj;
    //pathObj 인덱스
    int pathindex = 0;

    /// <summary>
    /// Holds the last result of GetDistance, which sets it back to null at the start of each call.
    /// </summary>
    GameObject goTargetObj;

	private void Awake()
	{
        Instance = this;
        // Key numbering restarts here only; ResetPathObject leaves the counter as it is.
        pathindex = 0;
	}
    void Start()
    {
        // InsertPathObjects also creates the dictionary lazily, so whichever runs first creates it
        // and the other keeps the existing one.
        if (dicPathObj == null)
        {
            dicPathObj = new Dictionary<int, GameObject>();
        }
    }
    public void InsertPathObjects(GameObject _goTargetObj)
    {
        if(dicPathObj == null)
        {
            dicPathObj = new Dictionary<int, GameObject>();
        }

        // An object whose first child's name contains "EnemyVisualEffect" is never registered and
        // gets no key.
        if (_goTargetObj.transform.childCount > 0 && _goTargetObj.transform.GetChild(0).name.Contains("EnemyVisualEffect"))
            return;


        // Keys come only from this ever-increasing counter, so each insert gets a new key.
        // Inserting the same object twice stores it under two keys, and RemovePathObject drops
        // only the first one it meets.
        dicPathObj.Add(pathindex, _goTargetObj);
        pathindex += 1;
    }

    public void RemovePathObject(GameObject goDeleteTargetObj)
    {
        foreach (var item in dicPathObj)
        {
            if(item.Value == goDeleteTargetObj)
            {
                // Removing during the foreach is only tolerated because the break leaves the loop
                // before the enumerator advances again.
                dicPathObj.Remove(item.Key);
                break;
            }
        }
    }

    public bool isGroupTarget(int _groupID)
    {
        foreach (KeyValuePair<int, GameObject> go in dicPathObj)
        {
            // Entries without an EnemyActor are ignored.
            EnemyActor m_EnemyActorRef = go.Value.GetComponent<EnemyActor>();
            if( m_EnemyActorRef)
            {
                if(_groupID == m_EnemyActorRef.GroupID)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public GameObject FindGameObject(GameObject _go)
    {
        GameObject cGo = null;

        foreach(KeyValuePair<int, GameObject> go in dicPathObj)
        {
            // Acts as a membership test: it returns the argument when it is registered and null
            // otherwise.
            if(go.Value == _go)
            {
                cGo = _go;
                break;
            }
        }

        return cGo;
    }

    /// <summary>
    /// 제일 가까운 그룹 몬스터를 리턴한다.
    /// </summary>
    public GameObject GetClosestGroupTarget(Vector3 _vPlayerPos, int _groupID)
    {
        // Unlike GetClosestActiveEnemy, this has no null-entry or AI-started check; only the
        // GroupID must match.
        Dictionary<int, GameObject>.Enumerator enter = dicPathObj.GetEnumerator();
        GameObject rTargetObj = null;

        // The strict comparison below keeps the earlier-enumerated object when two distances tie.
        float existingShortestDistance = Mathf.Infinity;

        while (enter.MoveNext())
        {
            EnemyActor m_EnemyActorRef = enter.Current.Value.GetComponent<EnemyActor>();
            if (m_EnemyActorRef)
            {
                if (m_EnemyActorRef.GroupID == _groupID)
                {
                    Vector3 vEnemyPos = enter.Current.Value.transform.position - _vPlayerPos;
                    // Height is ignored: an enemy at (3,10,4) seen from the origin gives a squared
                    // distance of 25.
                    vEnemyPos.y = 0;

                    float distance = vEnemyPos.sqrMagnitude;
                    if (existingShortestDistance > distance)
                    {
                        existingShortestDistance = distance;
                        rTargetObj = enter.Current.Value;
                    }
                }
            }
        }
        return rTargetObj;
    }

    public GameObject GetClosestActiveEnemy(Vector3 _vPlayerPos)
    {
        GameObject rTargetObj = null;
        float existingShortestDistance = Mathf.Infinity;

        foreach (var temp in dicPathObj.Values)
        {
            // 액터가 있으면
            if (temp == null)
            {
                continue;
            }

            EnemyActor m_EnemyActorRef = temp.GetComponent<EnemyActor>();

            if (m_EnemyActorRef == null || m_EnemyActorRef.AIFSM == null)
                continue;

            // Only enemies whose AIFSM reports isStartAI are candidates.
            if (!m_EnemyActorRef.AIFSM.isStartAI)
                continue;

            Vector3 vEnemyPos = temp.transform.position - _vPlayerPos;
            vEnemyPos.y = 0;

            float distance = vEnemyPos.sqrMagnitude;
            if (existingShortestDistance > distance)
            {
                existingShortestDistance = distance;
                rTargetObj = temp;
            }
        }

        return rTargetObj;
    }

    
    public GameObject GetClosestActiveEnemyByAngle(Vector3 _vPlayerPos, Vector3 _vDirection, float _Max, float _fAngle)
    {
        Vector3 vDirection = _vDirection;
        GameObject rTargetObj = null;
        float existingShortestDistance = Mathf.Infinity;

        foreach (var temp in dicPathObj.Values)
        {
            // 액터가 있으면
            if (temp == null)
            {
                continue;
            }

            EnemyActor m_EnemyActorRef = temp.GetComponent<EnemyActor>();

            if (m_EnemyActorRef == null || m_EnemyActorRef.AIFSM == null)
                continue;

            if (!m_EnemyActorRef.AIFSM.isStartAI)
                continue;

            Vector3 vEnemyPos = temp.transform.position - _vPlayerPos;
            vEnemyPos.y = 0;

            // The angle is in degrees between the given direction and the flattened offset; the
            // direction's own y is not zeroed. _Max is compared with the real length, not the
            // squared one. With _fAngle 45 and _Max 10, an enemy 30 degrees off and 5 units away
            // passes.
            if (Mathf.Abs(Vector3.Angle(vDirection, vEnemyPos)) >= _fAngle || vEnemyPos.magnitude >= _Max)
                continue;

            float distance = vEnemyPos.sqrMagnitude;
            if (existingShortestDistance > distance)
            {
                existingShortestDistance = distance;
                rTargetObj = temp;
            }
        }

        return rTargetObj;
    }
    
    public GameObject GetClosestWithTag(Vector3 _vPos, string _tag)
    {
        Dictionary<int, GameObject>.Enumerator enter = dicPathObj.GetEnumerator();

        GameObject rTargetObj = null;

        float existingShortestDistance = Mathf.Infinity;

        while (enter.MoveNext())
        {
            // Only the tag is checked; entries are not tested for null or for an EnemyActor.
            if (enter.Current.Value.tag == _tag)
            {
                Vector3 vEnemyPos = enter.Current.Value.transform.position - _vPos;
                vEnemyPos.y = 0;

                float distance = vEnemyPos.sqrMagnitude;

                if (existingShortestDistance > distance)
                {
                    existingShortestDistance = distance;
                    rTargetObj = enter.Current.Value;
                }
            }
        }

        return rTargetObj;
    }


    public GameObject GetClosestWaveWithTag(Vector3 _vPos, string _tag)
    {
        GameObject rTargetObj = null;

        float existingShortestDistance = Mathf.Infinity;
        // Tracks the wave of the current best target and starts high, so the first qualifying
        // enemy is always accepted.
        int fWaveNum = 99999;

        foreach (var temp in dicPathObj.Values)
        {
            // 액터가 있으면
            if (temp == null)
            {
                continue;
            }

            EnemyActor m_EnemyActorRef = temp.GetComponent<EnemyActor>();

            if (m_EnemyActorRef == null || m_EnemyActorRef.AIFSM == null)
                continue;

            if (!m_EnemyActorRef.AIFSM.isStartAI)
                continue;

            if (temp.tag != _tag)
                continue;

            // A lower wave beats any distance. For example, A in wave 2 at squared distance 4 is
            // chosen, and B in wave 3 is skipped here. C in wave 1 then resets the shortest
            // distance to infinity and wins even if it is farther away. Within one wave, the
            // nearest enemy wins.
            if (fWaveNum < m_EnemyActorRef.m_nWaveNum)
                continue;

            if(fWaveNum != m_EnemyActorRef.m_nWaveNum)
            {
                existingShortestDistance = Mathf.Infinity;
            }

            Vector3 vEnemyPos = temp.transform.position - _vPos;
            vEnemyPos.y = 0;

            float distance = vEnemyPos.sqrMagnitude;

            if (existingShortestDistance > distance)
            {
                existingShortestDistance = distance;
                rTargetObj = temp;
                // The wave is recorded only when a candidate is accepted.
                fWaveNum = m_EnemyActorRef.m_nWaveNum;
            }
        }

        return rTargetObj;
    }

    //가장 가까이 있는 하나 가져온다.
    public GameObject GetDistance(Vector3 vPlayerPos, bool Infinity = true)
    {
        goTargetObj = null;
        float HypotenuseOfShortestRatio = Mathf.Infinity;
        if (Infinity == false)
        {
            // The limit is compared with squared distance, so it allows about 14.14 units
            // horizontally.
            HypotenuseOfShortestRatio = 200f;
        }

        foreach (var temp in dicPathObj.Values)
        {
            if (temp == null)
            {
                continue;
            }

            if(temp.activeInHierarchy == false)
            {
                continue;
            }
            // Objects tagged "Seller" are skipped unless InGameData.AutoPlay is true.
            if (!InGameData.AutoPlay)
            {
                if (temp.CompareTag("Seller") == true)
                {
                    continue;
                }
            }

            Vector3 vDir = temp.transform.position - vPlayerPos;
            vDir.y = 0;

            float RatioSquare = vDir.sqrMagnitude;

            // Inactive objects were skipped above. When two objects tie, the first one enumerated
            // is kept.
            if (RatioSquare < HypotenuseOfShortestRatio)
            {
                HypotenuseOfShortestRatio = RatioSquare;
                goTargetObj = temp;
            }

        }

        return goTargetObj;
    }

    public void ResetPathObject()
    {
        // pathindex is not reset, so keys for later inserts continue from the previous count.
        dicPathObj.Clear();
    }
}
