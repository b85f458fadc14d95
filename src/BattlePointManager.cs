using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 보스 몬스터와의 전투 지점을 정의한다
/// </summary>
public class BattlePoint : MonoBehaviour
{
	/// <summary>
	///  이 포인트를 사용하고 있는 PC 숫자.
	///  0 에만 배틀 포인트를 이용할 수 있다
	/// </summary>
	public int count;
	/// <summary>보스에 닿아있는 위치 인지 판별하여, 보스루팅을 관리한다.</summary>
	public bool isHead;
	/// <summary>배틀 포인트는 하나의 보스에 대응한다</summary>
	[HideInInspector]
	public EnemyActor owner;
	/// <summary>
	/// 배틀포인트의 충돌체 반경.
	/// </summary>
	[HideInInspector]
	public float radius;

	void Awake()
	{
		gameObject.tag = AppConst.TAG_FRIEND_BATTLE_POINT;
		// The point needs a SphereCollider on the same object, or reading its radius fails.
		var collider	= GetComponent<SphereCollider>();
		radius			= collider.radius;
	}
}


/// <summary>
/// 보스 주위 원형 궤도의 전투 위치를 명시하고, 
/// 각 친구들이 그 위치로 가기 위한 판단을 제공한다
/// 사실상 전략적인 부분은 거의 없고, 기계적인 처리를 수행한다
/// </summary>
public class BattlePointManager
{
	/// <summary>전투 지점의 소유자. 즉 보스</summary>
	EnemyActor owner;
	/// <summary>전투 지점</summary>
	BattlePoint[] battlePoints;
	/// <summary>현재 머리 쪽에 해당하는 전투 지점</summary>
	BattlePoint battlePointInHead;
	/// <summary>현재 보스의 머리 위치에 있는 친구</summary>
	PlayerActor friendInHead;
	/// <summary>보스를 공격 중인 친구들의 리스트</summary>
	List<PlayerActor> friendList	  = new List<PlayerActor>();
	/// <summary>보스를 공격 중인 친구들이 죽을경우를 대비해서 Dead 유저만 따로 댐음</summary>
	List<PlayerActor> deadFriendList = new List<PlayerActor>();
	/// <summary>현재 보스의 머리 위치에 있는 친구</summary>
	public PlayerActor FriendInHead
	{
		// With no friends AssignHead leaves this null, so every read runs the selection again and
		// returns null.
		get
		{
			// 아직 옮겨가지 않았다면 머리 위치로 친구를 이동시킨다
			if (friendInHead == null)
				AssignHead();
			return friendInHead;
		}
	}


	/// <summary>
	/// 하나의 보스만 초기화한다
	/// 보스가 재생성될 때 재구성용
	/// </summary>
	public void Initialize(EnemyActor owner)
	{
		this.owner		= owner;
		battlePoints	= owner.GetComponentsInChildren<BattlePoint>();
		// null 이거나 개수가 0이면 문제가 있는 것이다
		if (battlePoints.Length == 0)
			return;

		// 보스나 전투 지점은 한번 쓰이고 소멸되는 것이 아니다
		// 이미 씌였다고 해도 그 상태를 이어서 써 나간다 (소멸하지 않고 재사용함)
		// 보스중 몇몇은 도발 같은 이유로 죽었는데 리셋되지 않을 수 있다
		// 보스 컨트롤 시나리오가 적당치 않다면
		//  리셋되지 않고 이동해버릴 수 있으니 하나하나 모든 자리는 초기화시켜 준다
		bool hasHead	= false;
		// Counts go back to 0 on every Initialize, so a reused boss starts with every point free.
		foreach (BattlePoint point in battlePoints)
		{
			point.owner	= owner;
			point.count	= 0;
			if (point.isHead)
			{
				hasHead				= true;
				battlePointInHead	= point;
			}
		}

		friendList.Clear();
		// Only FriendActor entries in dicPvpList join the head selection.
		foreach (PlayerActor player in EnemyManager.Instance.dicPvpList.Values)
		{
			if (!(player is FriendActor))
				continue;
			friendList.Add(player);
		}
		AssignHead();
	}
	
	/// <summary>
	/// Dead friends are collected first and removed in a second loop, because removing from
	/// friendList inside its own foreach throws InvalidOperationException.
	/// </summary>
	public void ReassignHead()
	{
		foreach (PlayerActor player in friendList)
		{
			if (player.HP <= 0)
				deadFriendList.Add(player);
		}
		
		foreach (PlayerActor player in deadFriendList)
		{
		 	friendList.Remove(player);
		}
		
		deadFriendList.Clear();
		AssignHead();
	}
	

	/// <summary>
	/// 친구에게 맞는 전투 지점을 찾는다
	/// </summary>
	public BattlePoint FindBattlePoint(FriendActor friend)
	{
		BattlePoint point	= null;

		// 원래 있던 위치를 사용하지 않음을 알려야 한다
		if (friend.battlePoint != null)
			friend.battlePoint.count--;

		// 머리부분에 있는 친구에서는 머리 위치로
		if (friend == friendInHead)
			point	= battlePointInHead;

		// 나머지는 현재 위치에서 가장 가까운 포인트를 찾는다
		else
		{
			// Squared distances keep the same order as real ones, so no square root is needed. The
			// strict compare lets the earlier point in battlePoints win a tie.
			float nearestDist	= float.MaxValue;
			foreach (BattlePoint p in battlePoints)
			{
				// 머리는 몸체에서 택해지지 않는다
				if (p == battlePointInHead)
					continue;
				// 이미 사용하고 있는 자리라면 그곳을 차지할 수 없다
				if (p.count != 0)
					continue;
				// 거리를 계산한다
				float dist	= (friend.transform.position - p.transform.position).sqrMagnitude;
				if (dist < nearestDist)
				{
					nearestDist	= dist;
					point		= p;
				}
			}
		}

		// The old point was released above before the search, so a friend asking again can pick
		// its own point back and the count goes 1, 0, 1 instead of climbing to 2.
		if (point != null)
			point.count++;
		friend.battlePoint = point;
		return point;
	}

	/// <summary>
	/// 친구중에 누가 머리에 있어야 할지 선택한다
	/// </summary>
	void AssignHead()
	{
		friendInHead	= null;
		if (friendList.Count == 0)
			return;
		// With two friends only HP decides, and equal HP gives the head to friendList[1].
		if (friendList.Count == 1)
			friendInHead	= friendList[0];
		else if (friendList.Count == 2)
		{
			// 현재 체력이 더 큰 쪽
			if (friendList[0].HP > friendList[1].HP)
				friendInHead	= friendList[0];
			else
				friendInHead	= friendList[1];
		}
		else
		{
			// 현재 체력을 기준으로 소팅한다
			SortFriendActorList();
			PlayerActor first	= friendList[0];
			PlayerActor second	= friendList[1];

			// 상위 두 명 중 방어력이 더 큰 쪽
			{
				int firstDef	= first.Get_Total_Defence();
				int secondDef	= second.Get_Total_Defence();
				// Only the top two by HP are compared. Equal defence, say 30 and 30, gives the
				// head to second.
				if (firstDef > secondDef)
					friendInHead	= first;
				else
					friendInHead	= second;
			}
		}
	}

	/// <summary>
	/// 친구리스트를 체력이 높은 순으로 정렬한다
	///   체력이 같다면 방어력이 높은 순
	/// </summary>
	void SortFriendActorList()
	{
		friendList.Sort(
			delegate(PlayerActor friend1, PlayerActor friend2)
			{
				// Higher HP sorts first, and equal HP falls back to higher defence. For HP 100/def
				// 20 and HP 100/def 40, the def 40 friend comes first.
				if (friend1.HP > friend2.HP)
					return -1;
				else if (friend1.HP == friend2.HP)
				{
					// 방어력은 나중에 구함
					int def1	= friend1.Get_Total_Defence();
					// 방어력이 1이면, 1.CompareTo(1) 하면 0이 나온다
					return friend2.Get_Total_Defence().CompareTo(def1);
				}
				else
					return 1;
			}
		);
	}
}
