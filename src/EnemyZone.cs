/*
 * Spawns enemies, or gold-box item actors, at this object's position on a respawn schedule and
 * wires each spawned instance into the game's managers. Update drives a timer. Once isUsed is set
 * and the parent EnemySpawnTrigger, if any, permits respawning, Update accumulates frame time and
 * calls _Create when ReSpawnDelay is reached. _Create requests the prefab asynchronously from
 * AssetBundleManager. CreateComplate then builds the root object, attaches the actor and AI
 * components, and registers the actor with EnemyManager and PathObjectManager. OnDeath counts
 * deaths and sets isDead, which in AfterDeath mode re-arms the timer.
 */
using UnityEngine;
using System.Collections;

public class EnemyZone : MonoBehaviour
{
	/// <summary>
	/// Signature of mDeathCallback, which is invoked with no arguments at the end of every OnDeath
	/// call.
	/// </summary>
	public delegate void DeathCallback();

	public string EnemyName;
	public string EnemyPath;
	/// <summary>
	/// Seconds of accumulated frame time between spawns; the timer stops advancing while the player
	/// actor is dead.
	/// </summary>
	public float ReSpawnDelay;
	/// <summary>
	/// In AfterDeath mode a negative value means unlimited respawns. In interval mode a value of
	/// zero or less means Update never spawns, because nCreateCount starts at zero.
	/// </summary>
	public int ReSpawnCount = 0;
	/// <summary>
	/// Selects the spawn mode. False spawns on a fixed interval up to ReSpawnCount regardless of
	/// deaths; true spawns only after OnDeath has marked the previous enemy dead.
	/// </summary>
	public bool AfterDeath;

	// 순찰 포인트 & 이동 방식
	public WayPointMoveZone[] WayPoints;
	public int LoopMove;

	[HideInInspector]
	public bool isDead = false;
	[HideInInspector]
	public bool isEnd = false;
	[HideInInspector]
	public bool isUsed = false;
	[HideInInspector]
	public string enemyName;

	public float SpawnStartTime;		// 적 스폰이 시작되는 시간
	public enum SpawnType
	{
		None,
		Spawn,
		SpawnAnimation,
	}
	public SpawnType spawnType;			// spawnType
	public AnimationClip SpawnAnimation;// 적 스폰 이펙트 애니메이션

	public GameObject Effect;			// 적 스폰 이펙트
	public float EffectStartTime;		// 적 스폰 이펙트 발동 시간
	private bool IsEffectShow;
	public Color SphereColor = new Color (1F, 0.2F, 0.2F, 0.3F);
	public float SphereRadius = 0.7F;		// ReSpawn의 range가 같게 설정해야한다.

	[HideInInspector]
	public AudioSource SpawnAudio;			// 적 스폰 SFX
	public AudioClip[] SpawnAudioClip;
	public float SpawnAudioStartTime;		// 적 스폰 SFX 발동 시간
	[HideInInspector]
	public bool isEnemy;				// 적인가 ? 
	private GameObject enemyRoot;
	private GameObject MovePoint;
	public float MoveStartTime;

	public bool IsBoss;

	/// <summary>
	/// When true, Update counts one spawn as already made, so interval mode creates one fewer timed
	/// spawn; for example, ReSpawnCount 3 yields two timed spawns (nCreateCount goes 1 to 2 to 3).
	/// </summary>
	public bool PreLoading;

	[HideInInspector]
	public bool isEnableRespawn = true;

	private GameObject goSpawnEffect;

	private EnemySpawnTrigger ownerSpawnTrigger;

	public DeathCallback mDeathCallback;

	/// <summary>
	/// Reads as false when Start found no parent EnemySpawnTrigger, and setting it then has no
	/// effect, whereas Update treats a missing trigger as permission to spawn.
	/// </summary>
	public bool RespawnPermit { get
	    { return ((null != ownerSpawnTrigger) && (ownerSpawnTrigger.respawnPermit)); }
        set { if (null != ownerSpawnTrigger) { ownerSpawnTrigger.respawnPermit = value; } }
    }
	
	/// <summary>
	/// The parent's EnemySpawnTrigger is looked up once here, so reparenting the zone later does
	/// not change which trigger gates it.
	/// </summary>
	public void Start()
	{
		isEnemy = true;
		isDead = false;
		fSpawntime = 0.0F;
		nDeathCount = 0;
		nCreateCount = 0;

		SpawnAudio = GetComponent<AudioSource>();

		if( WayPoints.Length != 0 )
		{
			int nCount = 0;
			// A scene object named EnemyMovePoint is copied if one exists; otherwise the Resources
			// prefab is used, and one copy is placed at each way point.
			MovePoint = GameObject.Find("EnemyMovePoint");
			if( null == MovePoint )
			{
				MovePoint = Resources.Load("EnemyMovePoint") as GameObject;
			}
			for( ; nCount < WayPoints.Length; ++nCount )
			{
				GameObject go = Instantiate( MovePoint ) as GameObject;
				go.transform.position = WayPoints[nCount].transform.position;
			}		
		}	

		// The spawn effect is instantiated once and left inactive so later spawns reuse the same
		// object instead of creating new ones.
		if( null != Effect )
		{
			goSpawnEffect = Instantiate( Effect ) as GameObject;
			goSpawnEffect.SetActive( false );
		}

		if( null != transform.parent )
		{
			ownerSpawnTrigger = transform.parent.gameObject.GetComponent<EnemySpawnTrigger>();
		}
	}
	
	/// <summary>
	/// fSpawntime accumulates seconds toward ReSpawnDelay, nCreateCount counts interval-mode
	/// spawns, and nDeathCount counts OnDeath calls to bound AfterDeath respawns.
	/// </summary>
	private float fSpawntime = 0.0F;
	private int nDeathCount = 0;
	private int nCreateCount = 0;
	void Update()
	{
		// Nothing spawns until isUsed is set to true, which this class never does itself.
		if( isUsed == false )
			return;

		if( null != ownerSpawnTrigger )
		{
			if( false == ownerSpawnTrigger.respawnPermit )
			{
				return;
			}
		}

		// In story mode spawning stops once the stage is cleared.
		if( GlobalVar.GameMode == EGameMode.E_GM_STORY )
		{
			if( InGamePause.Instance.IsStageClear == true )
				return;
		}

		// While the player actor is dead the timer is frozen rather than reset, so spawning
		// resumes with the remaining delay.
		bool is_object_move = true;
		if( null != InGameInitializer.Instance.PlayerActorInst )
		{
			if( InGameInitializer.Instance.PlayerActorInst.IsDead == true )
			{
				is_object_move = false;
			}
		}
		
		if( AfterDeath == false )
		{
			if( ( PreLoading == true ) && ( nCreateCount == 0 ) )
			{
				nCreateCount = 1;
			}

			if( nCreateCount < ReSpawnCount )
			{
				if( is_object_move == true )
				{
					fSpawntime += Time.deltaTime;
				}
				
				// Example: ReSpawnDelay 3 at 60 frames per second spawns about every 180 unfrozen
				// frames; the timer resets to zero, so any overshoot past the delay is dropped.
				if( ReSpawnDelay <= fSpawntime )
				{
					fSpawntime = 0.0F;

					isDead = false;
					nCreateCount ++;

					_Create();
				}
			}
		}
		else
		{
			// nCreateCount is not advanced in this branch, so the count test only checks that
			// ReSpawnCount is nonzero. The real limit comes from OnDeath, which stops setting
			// isDead once deaths exceed ReSpawnCount.
			if( isDead == true )
			{
				// 리스폰 카운트를 넘지 않았다면
				if( ( nCreateCount < ReSpawnCount ) || ( 0 > ReSpawnCount ) )
				{
					if( is_object_move == true )
					{
						fSpawntime += Time.deltaTime;
					}
					
					if( ReSpawnDelay <= fSpawntime )
					{
						// isDead is cleared before creating, so the same death cannot schedule a
						// second spawn while the asynchronous load is still pending.
						isDead = false;
						fSpawntime = 0.0F;
						_Create();
					}
					
				}
			}
		}
	}

	/// <summary>
	/// Example with ReSpawnCount 2: the first and second deaths set isDead and restart the timer,
	/// and the third sets isEnd instead. A negative ReSpawnCount never reaches isEnd. The spawn
	/// total decrement and the callback run on every call.
	/// </summary>
	public void OnDeath()
	{
		nDeathCount++;

		if( ( nDeathCount <= ReSpawnCount ) || ( 0 > ReSpawnCount ) )
		{
			isDead = true;
			fSpawntime = 0.0F;
		}
		else
		{
			isEnd = true;
		}

		InGameData.EnemySpawnTotalCount--;
		if( null != mDeathCallback )
		{
			mDeathCallback();
		}
	}

	/// <summary>
	/// On every spawn this places a fresh set of move-point copies at the way points, in addition
	/// to those made in Start. The spawned enemy itself is built only when AssetBundleManager
	/// invokes the callback with the loaded prefab.
	/// </summary>
	void _Create()
	{
		if( WayPoints.Length != 0 )
		{
			int nCount = 0;
			MovePoint = GameObject.Find("EnemyMovePoint");
			if( null == MovePoint )
			{
				MovePoint = Resources.Load("EnemyMovePoint") as GameObject;
			}
			for( ; nCount < WayPoints.Length; ++nCount )
			{
				GameObject go = Instantiate( MovePoint ) as GameObject;
				go.transform.position = WayPoints[nCount].transform.position;
			}		
		}	

		StartCoroutine( AssetBundleManager.Instance.GetEnemyAsync( EnemyPath, ( GameObject inLoadObject ) => {
			CreateComplate( inLoadObject );
		} ) );
	}
	
	/// <summary>
	/// Builds a copy of EnemyRoot at the zone position with a NavMeshAgent and puts the loaded
	/// prefab under it at local zero. GoldBox AI gets an ItemActor and clears isEnemy; every other
	/// type gets an EnemyActor. The other actor type, if already on the root, is disabled.
	/// ItemActor is held in an EnemyActor variable, so it derives from EnemyActor.
	/// </summary>
	public void CreateComplate( GameObject inLoadObject )
	{
		GameObject goEnemyRoot = Instantiate( Resources.Load( "EnemyRoot" ) ) as GameObject;
		goEnemyRoot.transform.position = transform.position;
		goEnemyRoot.AddComponent<NavMeshAgent>();


		GameObject go = Instantiate( inLoadObject ) as GameObject;
		go.transform.parent = goEnemyRoot.transform;
		go.transform.localPosition = Vector3.zero;
		go.GetComponent<EnemyTotalSet>().Model.GetComponent<EnemyModelInfo>().RootObject = goEnemyRoot.transform;

		EnemyActor cs_enemy = null;
		if( go.GetComponent<EnemyTotalSet>().AISet.AIFSMType != EnemyAISet.AIType.GoldBox )
		{
			isEnemy = true;

			cs_enemy = goEnemyRoot.GetComponent<EnemyActor>();

			if( null == cs_enemy )
				cs_enemy = goEnemyRoot.AddComponent<EnemyActor>();


			if( null != goEnemyRoot.GetComponent<ItemActor>() )
			{
				goEnemyRoot.GetComponent<ItemActor>().enabled = false;
			}
		}
		else
		{
			isEnemy = false;

			cs_enemy = goEnemyRoot.GetComponent<ItemActor>();

			if( null == cs_enemy )
				cs_enemy = goEnemyRoot.AddComponent<ItemActor>();

			if( null != goEnemyRoot.GetComponent<EnemyActor>() )
			{
				goEnemyRoot.GetComponent<EnemyActor>().enabled = false;
			}
		}

		EnemyTotalSet total_set = go.GetComponent<EnemyTotalSet>();
		if( null != total_set )
		{
			cs_enemy.ModelPref = total_set.Model;
		}

		if( null != Effect )
		{
			if( null != cs_enemy )
			{
				// The effect is recreated if the cached object has been destroyed since Start.
				if( null == goSpawnEffect )
				{
					goSpawnEffect = Instantiate( Effect ) as GameObject;
					goSpawnEffect.SetActive( false );
				}

				StartCoroutine( CoSpawnEffect( transform.position, goSpawnEffect ) );
			}
		}

		// 웨이브 카운트가 지정되어 있으면, 그룹 아이디는 미리 설정한대로 설정한다
		if( null != ownerSpawnTrigger )
		{
			// A positive WaveNumber registers the actor under that wave and copies the trigger's
			// GroupID; otherwise the actor is registered without a wave.
			if( 0 < ownerSpawnTrigger.WaveNumber )
			{
				cs_enemy.GroupID = ownerSpawnTrigger.GroupID;
				EnemyManager.Instance.InsertEnemyActor(cs_enemy, this, ownerSpawnTrigger.WaveNumber );
			}
			else
			{
				EnemyManager.Instance.InsertEnemyActor(cs_enemy, this);
			}
		}
		else
		{
			EnemyManager.Instance.InsertEnemyActor(cs_enemy, this);
		}

		EnemyManager.Instance.ShowEnemyActor(cs_enemy.name);

		if( true == IsBoss )
			cs_enemy.IsBossAI = true;

		EnemyAIFSMGeneral generalAI = null;
		// Each AI type adds its own FSM component to the root and links the actor back to this
		// zone. Only the General AI is kept in generalAI for the wave check below, and an unlisted
		// type leaves enemyZone unset.
		switch( total_set.AISet.AIFSMType )
		{
		case EnemyAISet.AIType.General:
			generalAI = goEnemyRoot.AddComponent<EnemyAIFSMGeneral>();
			cs_enemy.enemyZone = this;
			break;
		case EnemyAISet.AIType.Alliance:
			goEnemyRoot.tag = "Alliance";
			AllianceAIFSMGeneral aliAI = goEnemyRoot.AddComponent<AllianceAIFSMGeneral>();
			cs_enemy.enemyZone = this;
			break;
		case EnemyAISet.AIType.Boss:
			EnemyAIFSMBoss bossAI = goEnemyRoot.AddComponent<EnemyAIFSMBoss>();
			cs_enemy.enemyZone = this;
			break;
		case EnemyAISet.AIType.EnemyMove:
			EnemyAIFSMMove moveAI = goEnemyRoot.AddComponent<EnemyAIFSMMove>();
			cs_enemy.enemyZone = this;
			break;
		case EnemyAISet.AIType.AllianceMove:
			AllianceAIFSMMove moveAli = goEnemyRoot.AddComponent<AllianceAIFSMMove>();
			cs_enemy.enemyZone = this;
			break;
		case EnemyAISet.AIType.GoldBox:
			GoldBoxAIFSMGeneral goldbox = goEnemyRoot.AddComponent<GoldBoxAIFSMGeneral>();
			cs_enemy.enemyZone = this;
			break;
		}
		
		FadingEnemyRecur fade = goEnemyRoot.AddComponent<FadingEnemyRecur>();
		
		// Carries the zone's isDead into the actor; Update clears isDead before each _Create.
		cs_enemy.IsDead = isDead;
		
		cs_enemy.transform.rotation = transform.rotation;
		
		PathObjectManager.Instance.InsertPathObjects(cs_enemy.gameObject);
		
		enemyName = cs_enemy.name;
		// Bosses skip InitProperty and StartAI here, so this method does not start their AI.
		if(IsBoss == false)
		{
			EnemyAIFSM ai = cs_enemy.GetComponent<EnemyAIFSM>();
			
			if (null != ai) {
				cs_enemy.InitProperty ();
				
				ai.StartAI ();
				
				// 웨이브 카운트가 지정되어 있으면 스폰 이벤트 트리거에 의해 스폰만 되
				// 고 플레이어를 타겟팅하지 않고 있는 상태 EnemyActor 대신에 ai 의 상태를 
				// 변경한다.
				if( null != ownerSpawnTrigger )
				{
					// Wave spawns start with foundPlayer false, so a General AI does not target
					// the player yet; other AI types are left unchanged.
					if( 0 < ownerSpawnTrigger.WaveNumber )
					{
						if( null != generalAI )
							generalAI.foundPlayer = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// Shows the cached effect at the zone at most once. After the first activation IsEffectShow
	/// turns every later request into a hide, and calls with false hide the effect without setting
	/// the flag.
	/// </summary>
	public void OnActiveSpawnEffect(bool _bActive)
	{
		if( isEnableRespawn == false )
			return;

		if( null != Effect )
		{
			if( null != goSpawnEffect )
			{
				// 이펙트의 위치를 등록함
				goSpawnEffect.transform.position = transform.position;

				if( true == IsEffectShow )
				{
					_bActive = false;
				}

				// 스폰 이펙트 활성 ( 딜레이 )
				goSpawnEffect.SetActive( _bActive );
				
				if( true == _bActive )
				{
					IsEffectShow = true;
				}
			}
		}
	}

	/// <summary>
	/// Picks one clip uniformly at random; the integer Range upper bound is exclusive, so every
	/// index stays inside the array.
	/// </summary>
	public void OnActiveSpawnAudio(bool _bActive)
	{
		// 나레이션을 추가할 수 있으니까
		if( 0 < SpawnAudioClip.Length )
		{
			if( null != SpawnAudio )
			{
				int rand = UnityEngine.Random.Range( 0, SpawnAudioClip.Length );
				SpawnAudio.clip = SpawnAudioClip[ rand ];
				SpawnAudio.transform.position = transform.position;
				SpawnAudio.Play();
			}
		}
	}

	/// <summary>
	/// Shows the effect at the given position for about five seconds, then hides it, and exits
	/// early if the object is destroyed meanwhile.
	/// </summary>
	System.Collections.IEnumerator CoSpawnEffect(Vector3 _vecPos, GameObject _go)
	{

		_go.transform.position = _vecPos;

		// 스폰 이펙트 발동
		_go.SetActive( true );

		// Starting at minus one frame makes the first iteration, which runs in the same frame,
		// count as zero elapsed time.
		float fTime = -Time.deltaTime;

		while( true )
		{
			fTime += Time.deltaTime;

			if( null == _go )
				break;

			if( 5.0F <= fTime )
			{
				// 스폰 이펙트 비활성
				_go.SetActive( false );
				break;
			}

			yield return 0;
		}

		yield break;
	}
}
