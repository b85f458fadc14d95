/*
 * Spawns the enemies for a set of EnemyZone points that belong to one trigger. PreLoadEnemy loads
 * each zone's enemy asset asynchronously. For each asset it builds a root object with a
 * NavMeshAgent, the model, an actor and an AI state machine chosen by the asset's AI type, and
 * registers the result under this trigger's wave number. Activation comes from OnEnter for
 * ordinary triggers or from OnStart for wave triggers; both mark the trigger and its zones as
 * used. Update accumulates Delay once activation sets StartDelayTime. The timing coroutines count
 * frame time per zone and stop early when the zone's isEnableRespawn turns false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemySpawnTrigger : UserTrigger {
	
	public bool playerSearchShare = true;
	public bool respawnPermit = true;
    public bool UseWaveTrigger; 
    
	/// <summary>
	/// Template for the temporary copies built by CoPreLoadEnemyLoadComplate; it is looked up in
	/// the scene first and loaded from Resources only if not found, then cached.
	/// </summary>
	GameObject enemyRoot;
	
	/// <summary>
	/// Seconds accumulated by Update since activation; it resets to 0 on every frame that
	/// StartDelayTime is false, and CoSpawnEnemy compares it with each zone's SpawnStartTime.
	/// </summary>
	float Delay;
	float EffectDelay;
	bool StartDelayTime = false;
	bool bEffect = false;
	
	public Color ArrowColor = new Color (1f, 1f, 1f, 0.7f);
	public float ArrowSize = 5f;
	
	SerializableDictionary<long, CFriendInfo>	DicBuddy;

	EnemyTotalSet totalset = null;
	
	public bool killGroup = false;
	
	/// <summary>
	/// Every loop, count and completion check in this class is driven by the length of this array.
	/// </summary>
	public EnemyZone[] EnemyZonePoints; 

	[HideInInspector] 
	public int GroupID;
	[HideInInspector] 
	public int Difficulty;
	/// <summary>
	/// Parsed from the object name in Start and passed to EnemyManager.InsertEnemyActor, so
	/// registered enemies are grouped by wave.
	/// </summary>
	public int WaveNumber { get; set; }

	void Start()
	{
		Delay = 0;
		EffectDelay = 0;
        // The name must be "ZST_Wave" followed by an integer, e.g. "ZST_Wave3" gives 3; any other
        // remainder makes int.Parse throw, leaving WaveNumber at 0.
        string numberStr = name.Replace("ZST_Wave", string.Empty);
        this.WaveNumber = int.Parse(numberStr);
	}
	
	public override void OnEnter()
	{
		// Wave triggers ignore collisions and are activated only through OnStart; isUsed makes
		// entry fire once.
		if (isUsed || UseWaveTrigger)
			return;

		if(IsStay == false) 
		{
			// With no zones the trigger stays unused, so a later entry checks again.
			if(EnemyZonePoints.Length == 0)
				return;
			
			// From here Update starts accumulating Delay, which CoSpawnEnemy waits on.
			StartDelayTime = true;
			isUsed = true;

			foreach(EnemyZone enemyZonePoints in EnemyZonePoints)
				enemyZonePoints.isUsed = true;
		}
	}
	
	public override void OnStay()
	{
		if (isUsed)
			return;
	}
	
	public override void OnExit()
	{
		if (isUsed)
			return;		
	}
	
	void Update()
	{
		// Plain frame-time sum, so Delay pauses and resets whenever StartDelayTime is cleared.
		if(StartDelayTime == true) 	
			Delay += Time.deltaTime;
		else
			Delay = 0; 
	}

    void OnTriggerBoss()
    {
        // Only a PlayMakerFSM on this same GameObject receives the event; without one the call
        // does nothing.
        PlayMakerFSM _playmaker = GetComponent<PlayMakerFSM>();
        if (_playmaker)
        {
            _playmaker.SendEvent("OnTriggerBoss");
        }
    }

    public void OnStart()
    {   
        // Only wave triggers are activated here; ordinary triggers go through OnEnter.
        if (false == this.UseWaveTrigger)
        {
            return;
        }

        StartDelayTime = true;
        OnTriggerBoss();

        isUsed = true;

        // Zones with an effect start their AI after SpawnStartTime via CoShowEnemy, and show the
        // effect only when PreLoading is set. Zones without an effect start their AI at once. Both
        // paths look the actor up by zone.enemyName, which PreLoadEnemyComplete assigns.
        foreach (EnemyZone zoneData in EnemyZonePoints)
        {
            if (null != zoneData.Effect)
            {
                if (true == zoneData.PreLoading)
                {
                    StartCoroutine(this.CoSpawnEffect(zoneData));
                }
                StartCoroutine(this.CoShowEnemy(zoneData));
            }
            else
            {
                EnemyManager.Instance.StartAIEnemyActor(zoneData.enemyName, zoneData);
            }

            // Runs for every zone, whichever branch above was taken.
            EnemyManager.Instance.SetZoneMonsterLevel(zoneData.enemyName, zoneData);

            zoneData.isUsed = true;
        }
    }

    IEnumerator CoPreLoadEnemy()
    {
        // Each load is awaited before the next starts, so assets load one after another, unlike
        // PreLoadEnemy.
        foreach (EnemyZone zoneTemp in EnemyZonePoints)
        {
            yield return StartCoroutine(AssetBundleManager.Instance.GetEnemyAsync(zoneTemp.EnemyPath, (GameObject inLoadObject) => {
                StartCoroutine(this.CoPreLoadEnemyLoadComplate(zoneTemp, inLoadObject));
            }));
        }
    }

    /// <summary>
    /// Builds a throwaway copy of an enemy in the same way as PreLoadEnemyComplete, but does not
    /// register it anywhere. It destroys the whole root 0.3 seconds later.
    /// </summary>
    public IEnumerator CoPreLoadEnemyLoadComplate(EnemyZone zone, GameObject LoadObject)
    {
        if (null == enemyRoot)
        {
            enemyRoot = GameObject.Find("EnemyRoot_1");
        }
        if (null == enemyRoot)
        {
            enemyRoot = Resources.Load("EnemyRoot_1") as GameObject;
        }

        GameObject enemyRootObject = Instantiate(enemyRoot) as GameObject;
        enemyRootObject.transform.position = zone.gameObject.transform.position;

        Vector3 pos = enemyRootObject.transform.position;
        enemyRootObject.transform.position = pos;
        NavMeshAgent agent = enemyRootObject.AddComponent<NavMeshAgent>();

        GameObject enemyObject = Instantiate(LoadObject) as GameObject;
        CameraDistanceFov cameraFov = enemyObject.GetComponent<CameraDistanceFov>();
        if (cameraFov != null)
        {
            cameraFov.bPreLoad = true;
        }
        enemyObject.transform.parent = enemyRootObject.transform;
        enemyObject.transform.localPosition = Vector3.zero;
        enemyObject.GetComponent<EnemyTotalSet>().Model.GetComponent<EnemyModelInfo>().RootObject = enemyRootObject.transform;

        EnemyActor enemyActor;
        // GoldBox enemies use the ItemActor already on the root and others use EnemyActor; the
        // other component is disabled. Assigning ItemActor to an EnemyActor variable means it
        // derives from EnemyActor.
        if (enemyObject.GetComponent<EnemyTotalSet>().AISet.AIFSMType != EnemyAISet.AIType.GoldBox)
        {
            enemyActor = enemyRootObject.GetComponent<EnemyActor>();
            enemyRootObject.GetComponent<ItemActor>().enabled = false;
        }
        else
        {
            enemyActor = enemyRootObject.GetComponent<ItemActor>();
            enemyRootObject.GetComponent<EnemyActor>().enabled = false;
        }
        enemyActor.ModelPref = enemyObject.GetComponent<EnemyTotalSet>().Model;
        enemyActor.GroupID = this.GroupID;

        if (zone.IsBoss)
        {
            enemyActor.IsBossAI = true;
        }

        // Each AI type adds its matching state machine; Boss and BossRaid both add EnemyAIFSMBoss.
        // A type not listed adds none and leaves enemyZone unset.
        switch (enemyObject.GetComponent<EnemyTotalSet>().AISet.AIFSMType)
        {
        case EnemyAISet.AIType.General:
            {
                EnemyAIFSMGeneral EnemyAIFSMGeneralInstance = enemyRootObject.AddComponent<EnemyAIFSMGeneral>();
                enemyActor.enemyZone = zone;
            }
            break;
        case EnemyAISet.AIType.Alliance:
            {
                enemyRootObject.tag = "AllianceMain";
                AllianceAIFSMGeneral AllianceAIFSMGeneralinstance = enemyRootObject.AddComponent<AllianceAIFSMGeneral>();
                enemyActor.enemyZone = zone;
            }
            break;
        case EnemyAISet.AIType.Boss:
            {
                EnemyAIFSMBoss EnemyAIFSMBossinstance = enemyRootObject.AddComponent<EnemyAIFSMBoss>();
                enemyActor.enemyZone = zone;
            }
            break;
        case EnemyAISet.AIType.EnemyMove:
            {
                EnemyAIFSMMove EnemyAIFSMMoveinstance = enemyRootObject.AddComponent<EnemyAIFSMMove>();
                enemyActor.enemyZone = zone;
            }
            break;
        case EnemyAISet.AIType.AllianceMove:
            {
                AllianceAIFSMMove AllianceAIFSMMoveInstance = enemyRootObject.AddComponent<AllianceAIFSMMove>();
                enemyActor.enemyZone = zone;
            }
            break;
        case EnemyAISet.AIType.BossRaid:
            {
                EnemyAIFSMBoss boss = enemyRootObject.AddComponent<EnemyAIFSMBoss>();
                enemyActor.enemyZone = zone;
            }
            break;
        case EnemyAISet.AIType.GoldBox:
            {
                GoldBoxAIFSMGeneral GoldBoxGeneralinstance = enemyRootObject.AddComponent<GoldBoxAIFSMGeneral>();
                enemyActor.enemyZone = zone;
                enemyActor.enemyZone.isEnemy = false;
            }
            break;
        }

        FadingEnemyRecur fadingEnemyRecurInstance = enemyRootObject.AddComponent<FadingEnemyRecur>();

        yield return new WaitForSeconds(0.3f);

        Destroy(enemyRootObject);
    }

    /// ///////////////////////////////////////////////////////////////////////////////////////////////
    
	public void PreLoadEnemy()
	{
        // Captured by every callback closure below, so it counts completions across all zones
        // rather than per zone.
        int loadedCount = 0;
        foreach (EnemyZone zoneTemp in EnemyZonePoints)
        {
            // Each callback counts the loads finished so far against countMax. The loading flags
            // are set only when the last callback to finish runs, whichever zone it belongs to.
            // With an empty array they are never set.
            int countMax = EnemyZonePoints.Length;
            StartCoroutine(AssetBundleManager.Instance.GetEnemyAsync(zoneTemp.EnemyPath, (inLoadObject) =>
            {
                this.PreLoadEnemyComplete(zoneTemp, inLoadObject);
                if (++loadedCount == countMax)
                {
                    InGameInitializer.Instance.isAllLoadEnd = true;
                    InGameInitializer.Instance.isLoadEnemy = true;
                }
            }));
        }
	}
	
	public void PreLoadEnemyComplete(EnemyZone zone, GameObject inLoadObject)
	{
        // A failed load returns before building anything, but the callback in PreLoadEnemy still
        // counts it toward completion.
        if (inLoadObject == null)
        {
            return;
        }
        
        
        GameObject enemyRootObject = Instantiate(Resources.Load("EnemyRoot_1")) as GameObject;
        enemyRootObject.transform.position = zone.gameObject.transform.position;
        
        Vector3 pos = enemyRootObject.transform.position;
        
        enemyRootObject.transform.position = pos;
        NavMeshAgent agent = enemyRootObject.AddComponent<NavMeshAgent>();

        GameObject enemyObject = Instantiate(inLoadObject) as GameObject;
        if (enemyObject == null)
        {
            return;
        }
        enemyObject.transform.parent = enemyRootObject.transform;
        enemyObject.transform.localPosition = Vector3.zero;
        enemyObject.GetComponent<EnemyTotalSet>().Model.GetComponent<EnemyModelInfo>().RootObject = enemyRootObject.transform;

        EnemyActor enemyActor;
        if (enemyObject.GetComponent<EnemyTotalSet>().AISet.AIFSMType != EnemyAISet.AIType.GoldBox)
        {
            // Unlike the throwaway copy, the actor component is added fresh rather than taken from
            // the root prefab.
            enemyActor = enemyRootObject.AddComponent<EnemyActor>();
        }
        else
        {
            enemyActor = enemyRootObject.AddComponent<ItemActor>();
        }
        enemyActor.ModelPref = enemyObject.GetComponent<EnemyTotalSet>().Model;
        enemyActor.GroupID = this.GroupID;

        if (zone.IsBoss)
        {
            enemyActor.IsBossAI = true;
        }

        EnemyAISet.AIType enemyAIType = enemyObject.GetComponent<EnemyTotalSet>().AISet.AIFSMType;
        // Same type-to-state-machine mapping as in CoPreLoadEnemyLoadComplate; GoldBox
        // additionally marks its zone as not an enemy.
        switch (enemyAIType)
        {
        case EnemyAISet.AIType.General:
            {
                EnemyAIFSMGeneral EnemyAIFSMGeneralInstance = enemyRootObject.AddComponent<EnemyAIFSMGeneral>();
                enemyActor.enemyZone = zone;
            }
            break;
        case EnemyAISet.AIType.Alliance:
            {
                enemyRootObject.tag = "AllianceMain";
                AllianceAIFSMGeneral AllianceAIFSMGeneralinstance = enemyRootObject.AddComponent<AllianceAIFSMGeneral>();
                enemyActor.enemyZone = zone;
            }
            break;
        case EnemyAISet.AIType.Boss:
            {
                EnemyAIFSMBoss EnemyAIFSMBossinstance = enemyRootObject.AddComponent<EnemyAIFSMBoss>();
                enemyActor.enemyZone = zone;
            }
            break;
        case EnemyAISet.AIType.EnemyMove:
            {
                EnemyAIFSMMove EnemyAIFSMMoveinstance = enemyRootObject.AddComponent<EnemyAIFSMMove>();
                enemyActor.enemyZone = zone;
            }
            break;
        case EnemyAISet.AIType.AllianceMove:
            {
                AllianceAIFSMMove AllianceAIFSMMoveInstance = enemyRootObject.AddComponent<AllianceAIFSMMove>();
                enemyActor.enemyZone = zone;
            }
            break;
        case EnemyAISet.AIType.BossRaid:
            {
                EnemyAIFSMBoss boss = enemyRootObject.AddComponent<EnemyAIFSMBoss>();
                enemyActor.enemyZone = zone;
            }
            break;
        case EnemyAISet.AIType.GoldBox:
            {
                GoldBoxAIFSMGeneral GoldBoxGeneralinstance = enemyRootObject.AddComponent<GoldBoxAIFSMGeneral>();
                enemyActor.enemyZone = zone;
                enemyActor.enemyZone.isEnemy = false;
            }
            break;
        }

        // A zone's spawn animation replaces the model's default clip.
        if (null != zone.SpawnAnimation)
        {
            enemyActor.ModelPref.animation.clip = zone.SpawnAnimation;
            enemyActor.transform.rotation = zone.transform.rotation;
        }

        FadingEnemyRecur fadingEnemyRecurInstance = enemyRootObject.AddComponent<FadingEnemyRecur>();
        enemyActor.transform.rotation = zone.transform.rotation;

        // GoldBox actors are kept out of EnemyManager's list, but every actor built here is
        // registered with PathObjectManager.
        if (enemyObject.GetComponent<EnemyTotalSet>().AISet.AIFSMType != EnemyAISet.AIType.GoldBox)
		    EnemyManager.Instance.InsertEnemyActor(enemyActor, zone, this.WaveNumber); // EnemyManager.cs

        PathObjectManager.Instance.InsertPathObjects(enemyActor.gameObject);

        // OnStart, CoShowEnemy and CoSpawnEnemy find this actor again through this name.
        zone.enemyName = enemyActor.name;
		//등장 타입에 따라서 
		//boss, wait 몬스터는 시작하지 않는다.
		if( zone.PreLoading == false && zone.IsBoss == false )
		{
			// InitProperty runs before StartAI, and isStartAI prevents a second start; actors
			// without an EnemyAIFSM are left idle.
			EnemyAIFSM enemyAIFSM = enemyActor.GetComponent<EnemyAIFSM>();
			if( enemyAIFSM != null )
			{
				enemyActor.InitProperty();
				if (enemyAIFSM.isStartAI == false)
					enemyAIFSM.StartAI();
			}
		}
	}

	/// <summary>
	/// Polls once per frame until Delay reaches SpawnStartTime, then spawns once and ends. On the
	/// effect path CoShowEnemy waits SpawnStartTime again from that point. With SpawnStartTime 2,
	/// Delay reaches 2 and the AI starts about 4 seconds after activation.
	/// </summary>
	IEnumerator CoSpawnEnemy(EnemyZone _zone)
	{
		while(true)
		{
			if(Delay >= _zone.SpawnStartTime)
			{
				if (null != _zone.Effect)
				{
					StartCoroutine(CoSpawnEffect(_zone));
					StartCoroutine(CoShowEnemy(_zone));
				}
				else
				{
					EnemyManager.Instance.ShowEnemyActor(_zone.enemyName);       
				}

                //sound
                if ( _zone.SpawnAudioClip != null)
                {
                    StartCoroutine(CoSpawnAudio(_zone));           
                }
				yield break;
			}
			else
			{
				yield return 0;
			}
		}
	}
	
	/// <summary>
	/// Starts CoSpawnEnemy only for boss zones, one zone per frame.
	/// </summary>
	IEnumerator CoSpawnEnemies()
	{
		int nCount = EnemyZonePoints.Length;
		for(int i = 0; i < nCount; i = i +1) 
		{
			if( EnemyZonePoints[i].IsBoss  )
				StartCoroutine(CoSpawnEnemy(EnemyZonePoints[i]));

			yield return 0;
		}
	}

	IEnumerator CoSpawnEffect(EnemyZone _zone)
	{
		// Starting at minus the frame delta makes the first pass add that same delta back and read
		// about 0, so an EffectStartTime of 0 fires on the first frame.
		float elapsed = -Time.deltaTime;
		while(_zone.isEnableRespawn == true)
		{
			// While the player is dead, each pass yields one extra frame before adding a single
			// frame's delta, so elapsed grows at about half speed.
			if (null != InGameInitializer.Instance.PlayerActorInst)
			{
				if (true == InGameInitializer.Instance.PlayerActorInst.IsDead)
				{
					yield return null;
				}
			}

			elapsed += Time.deltaTime;
			// Turns the effect on and hands off to CoSpawnEffectInActive to switch it off later.
			if(elapsed >= _zone.EffectStartTime)
			{
				_zone.OnActiveSpawnEffect(true);
				StartCoroutine(CoSpawnEffectInActive(_zone));    
				yield break;
			}
			else
			{
				yield return 0;
			}
		}
	}
	
	/// <summary>
	/// Same timing scheme as CoSpawnEffect, measured against SpawnStartTime instead of
	/// EffectStartTime.
	/// </summary>
	IEnumerator CoShowEnemy(EnemyZone _zone)
	{
		float elapsed = -Time.deltaTime;
		while(_zone.isEnableRespawn == true)
		{
			if (null != InGameInitializer.Instance.PlayerActorInst)
			{
				if (true == InGameInitializer.Instance.PlayerActorInst.IsDead)
				{
					yield return null;
				}
			}

			elapsed += Time.deltaTime;
			if(elapsed >= _zone.SpawnStartTime)
			{
				// EnemyManager starts the actor's AI, finding it by the name recorded during
				// preloading.
				EnemyManager.Instance.StartAIEnemyActor(_zone.enemyName,_zone);
				yield break;
			}
			else
			{
				yield return 0;
			}
		}
	}
	
	void SpawnEffect(EnemyZone _zone)
	{
		// Turns the zone effect on only if EffectDelay has already reached the zone's
		// EffectStartTime.
		if(EffectDelay >= _zone.EffectStartTime)
		{
			_zone.OnActiveSpawnEffect(true);
		}
	}

	/// <summary>
	/// Fires the zone's spawn audio once after SpawnAudioStartTime; unlike the effect coroutines,
	/// it ignores isEnableRespawn and player death.
	/// </summary>
	IEnumerator CoSpawnAudio( EnemyZone _zone )
	{
		float elapsed = -Time.deltaTime;
		while(true)
		{
			elapsed += Time.deltaTime;
			if(elapsed >= _zone.SpawnAudioStartTime)
			{
				_zone.OnActiveSpawnAudio(true);
                yield break;
			}
			else
			{
				yield return 0;
			}
		}
	}

	IEnumerator CoSpawnSound(EnemyZone _zone)
	{		
		while(true) 
		{
			if(Delay >= _zone.SpawnAudioStartTime)
			{
				_zone.OnActiveSpawnAudio(true);
			}
		}
	}
	
	/// <summary>
	/// Switches the effect off 5 seconds after it was turned on; if respawn is disabled first, the
	/// loop ends and the effect stays on.
	/// </summary>
	IEnumerator CoSpawnEffectInActive(EnemyZone _zone)
	{
		float elapsed = -Time.deltaTime;
		while(_zone.isEnableRespawn == true) 
		{
			if (null != InGameInitializer.Instance.PlayerActorInst)
			{
				if (true == InGameInitializer.Instance.PlayerActorInst.IsDead)
				{
					yield return null;
				}
			}

			elapsed += Time.deltaTime;    
			if(elapsed >= 5) {
				_zone.OnActiveSpawnEffect(false);
				yield break;
			} else {
				yield return null;
			}
		}
	}
	
	/// <summary>
	/// Destroys the given object 5 seconds after the coroutine starts.
	/// </summary>
	IEnumerator CoSpawnEffectDestroy(GameObject _go)
	{
		float elapsed = -Time.deltaTime;
		while(true)
		{
			elapsed += Time.deltaTime;
			if(elapsed >= 5)
			{
				Destroy(_go);
				yield break;
			}
			else
			{
				yield return 0;
			}
		}
	}
}
