/*
 * Holds a queue of inactive copies of one seed effect prefab, parented under this object.
 * Initialize must run first to set the seed and its PushEffectToPool component, because PushEffect
 * reads both. CreateEffects fills the queue. PopEffect hands out a copy, detached and activated,
 * and makes a new copy when the queue is empty. PushEffect reparents, deactivates and re-queues a
 * copy. A link count that callers raise and lower records how many users share the pool, and
 * Remove destroys the queued copies.
 */
using UnityEngine;
// generic queue.
using System.Collections.Generic;

public class EffectPool : MonoBehaviour
{
	#region Variables

	/// <summary>
	/// Pairs a pooled instance with its PushEffectToPool component; the pool hands out or takes
	/// back an entry only when both are set.
	/// </summary>
	public struct EffectInfo
	{
		public GameObject Effect;
		public PushEffectToPool Component_ForPusingEffect;
	}

	private GameObject	      f_Effect_Seed			   = null;
	private PushEffectToPool  f_PushComponent_Seed		   = null;
	private Effect_Man		  f_EffectMan_Seed			   = null;
	private Queue<EffectInfo> f_Effect_Set				   = new Queue<EffectInfo>();
	/// <summary>
	/// The pool itself never changes this count; EffectPool_PerPlayer raises it and
	/// EffectPool_Man.CutLink lowers it.
	/// </summary>
	private int				  f_PoolLink_Count			   = 0;

	public GameObject EffectSeed
	{
		get { return f_Effect_Seed; }
	}

	public Effect_Man EffectMan_Seed
	{
		get { return f_EffectMan_Seed; }
	}

	public float ActiveTime
	{
		get { return ( f_PushComponent_Seed == null ) ? 0 : f_PushComponent_Seed.ActiveTime; }
	}

	public Queue<EffectInfo> Effect_Set
	{
		get { return f_Effect_Set; }
	}

	public int PoolLink_Count
	{
		get { return f_PoolLink_Count; }
	}

	public void IncreaseCount_OfPoolLink()
	{
		++f_PoolLink_Count;
	}

	public void DecreaseCount_OfPoolLink()
	{
		--f_PoolLink_Count;
	}

	#endregion Variables

	#region Member Functions

	public void Initialize( GameObject _effectForSeed )
	{
		f_Effect_Seed		= _effectForSeed;
		f_PushComponent_Seed = SetPushComponent( _effectForSeed );
		// When SetPushComponent has just added the component, this runs a second time on it.
		f_PushComponent_Seed.Remove_DestoryComponents_N_SetActiveTime();
        f_EffectMan_Seed    = _effectForSeed.GetComponent<Effect_Man>();
	}

	public void Remove()
	{
		if( f_Effect_Set.Count == 0 ) return;

		while( f_Effect_Set.Count > 0 )
		{
			var effectInfo = f_Effect_Set.Dequeue();

			if( effectInfo.Effect == null ) break;

			GameObject.Destroy( effectInfo.Effect );
			effectInfo.Effect = null;
			effectInfo.Component_ForPusingEffect = null;
		}
	}

	/// 이펙트를 새로 생성한다.
	EffectInfo CreateEffect()
	{
		EffectInfo newEffect = new EffectInfo();

		// Without a seed the empty EffectInfo is returned, and CreateEffects and PopEffect treat
		// its null Effect as failure.
		if( f_Effect_Seed == null ) return newEffect;

		GameObject newEffect_GO = GameObject.Instantiate( f_Effect_Seed ) as GameObject;

		// New copies sit under the pool object at its local origin until popped.
		newEffect_GO.transform.parent = transform;

		newEffect_GO.transform.localPosition	= Vector3.zero;
		newEffect_GO.transform.localRotation	= Quaternion.identity;
		
		PushEffectToPool effectComponent = SetPushComponent( newEffect_GO );

		newEffect.Effect					= newEffect_GO;
		newEffect.Component_ForPusingEffect = effectComponent;

		return newEffect;
	}

	/// <summary>
	/// An existing PushEffectToPool is returned untouched. Only when one is added does it also get
	/// set up, get an Effect_Man if none exists, and that new Effect_Man runs CollectTopPSystems.
	/// </summary>
	private PushEffectToPool SetPushComponent( GameObject _effect )
	{
		PushEffectToPool effectComponent = _effect.GetComponent<PushEffectToPool>();

		if( effectComponent == null )
		{
			effectComponent = _effect.AddComponent<PushEffectToPool>();
			effectComponent.Remove_DestoryComponents_N_SetActiveTime();

			Effect_Man man = _effect.GetComponent<Effect_Man>();

			if( man == null )
			{
				man = _effect.AddComponent<Effect_Man>();
				man.CollectTopPSystems();
			}
		}

		return effectComponent;
	}	

	/// 지정한 숫자 만큼 이펙트를 새로 생성하여 이펙트 풀에 저장한다.
	public void CreateEffects( uint _NumOfEffect = 1 )
	{
		// The loop stops at the first failed creation; for example, asking for 3 when the second
		// fails leaves 1 queued.
		for( uint i = 0; i < _NumOfEffect; ++ i )
		{
			EffectInfo newEffectInfo = CreateEffect();

			if( newEffectInfo.Effect == null || newEffectInfo.Component_ForPusingEffect == null )
				return;

			f_Effect_Set.Enqueue( newEffectInfo );
		}
	}

	/// 풀링되어 있는 이펙트를 팝 한다.
	public EffectInfo PopEffect()
	{
		EffectInfo effectInfo = new EffectInfo();

		// An empty queue grows the pool by one. That copy is not queued now and joins the queue
		// only when it is pushed back.
		if( f_Effect_Set.Count <= 0 )
		{
			effectInfo = CreateEffect();
		}
		else
		{
			effectInfo = f_Effect_Set.Dequeue();
		}

		if( effectInfo.Effect == null || effectInfo.Component_ForPusingEffect == null )
			return effectInfo;

		// With no parent, the local position and rotation become world origin and identity.
		effectInfo.Effect.transform.parent = null;
		effectInfo.Effect.transform.localPosition = Vector3.zero;
		effectInfo.Effect.transform.localRotation = Quaternion.identity;
		effectInfo.Effect.SetActive( true );

		return effectInfo;
	}

	/// 사용이 완료된 이펙트를 푸시한다.
	public void PushEffect( EffectInfo _effectInfo )
	{
		if( _effectInfo.Effect == null || _effectInfo.Component_ForPusingEffect == null )
			return;

		_effectInfo.Effect.transform.parent = gameObject.transform;
		_effectInfo.Effect.transform.localPosition = Vector3.zero;
		_effectInfo.Effect.transform.localRotation = Quaternion.identity;

		if( _effectInfo.Effect.audio != null )
		{
			// Restores mute and playOnAwake from the seed, but only when both the copy and the
			// seed have an AudioSource.
			if( f_Effect_Seed.audio != null )
			{
				_effectInfo.Effect.audio.mute = f_Effect_Seed.audio.mute;
				_effectInfo.Effect.audio.playOnAwake = f_Effect_Seed.audio.playOnAwake;
			}
		}

		// Needs f_PushComponent_Seed, so Initialize must have run before any push.
		_effectInfo.Component_ForPusingEffect.ResetProjectile( f_PushComponent_Seed.Projectile );
		_effectInfo.Effect.SetActive( false );
		f_Effect_Set.Enqueue( _effectInfo );
	}

	#endregion Memeber Functions
}
