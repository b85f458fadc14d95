/*
 * Owns the effect pools, each on its own child GameObject, and finds them by a string key.
 * CreateEffectPool builds a pool through CreateEffectPool_Leaf, which also builds pools for the
 * seed's sub-effects keyed by their names. It then fills the pool to the saved count or the
 * requested one. PopEffect marks the handed-out effect's PushEffectToPool with its key and this
 * manager so it can come back through PushEffect. CutLink and both RemoveEffectPool overloads
 * destroy pools together with their queued copies.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectPool_Man : MonoBehaviour 
{
	#region Variables

	/// <summary>
	/// EffectPool에 이펙트 이름으로 구분된다.
	/// 겹치는 이펙트 이름에 대한 구분이 필요하면 Scene에서 따로 실행하는 이펙트풀 매니저를 사용해야한다.
	/// </summary>
	private Dictionary<string, EffectPool> f_EffectPool_Dic = null;

	public Dictionary<string, EffectPool> EffectPool_Dic
	{
		get { return f_EffectPool_Dic; }
	}

	System.Func<string,string> GetEffectPoolGameObjName;

	#endregion Variables
	#region Constructor, Destructor

	/// <summary>
	/// Unity runs this constructor when it creates the component, so it only sets up fields.
	/// </summary>
	public EffectPool_Man()
	{
		f_EffectPool_Dic = new Dictionary<string, EffectPool>();


		GetEffectPoolGameObjName = ( _effectName ) =>
		{
			// For example, the key "Fire" gives a child object named "EffectPool_Fire".
			return string.Format( "EffectPool_{0}", _effectName );
		};
	}

	#endregion Constructor, Destructor

	#region Member Functions

	public bool DoThePoolExist( string _pool_key )
	{
		if( _pool_key == null ) return false;

		return f_EffectPool_Dic.ContainsKey( _pool_key );
	}

	EffectPool CreateEffectPool_Leaf( string _pool_key, GameObject _effect_ref )
	{
		if( _pool_key == null || _effect_ref == null )
			return null;

		// An existing key gives null, not the existing pool; GetOrCreateEffectPool returns
		// existing pools.
		if( f_EffectPool_Dic.ContainsKey( _pool_key ) == true )
		{
			return null;
		}

		GameObject newEffect = new GameObject( GetEffectPoolGameObjName(_pool_key) );

		newEffect.transform.parent = gameObject.transform;

		newEffect.transform.localPosition	= Vector3.zero;
		newEffect.transform.localRotation	= Quaternion.identity;

		EffectPool effectPool = newEffect.AddComponent<EffectPool>();

		// Must run before the sub-effect check below, because it sets EffectMan_Seed.
		effectPool.Initialize( _effect_ref );

		if( effectPool.EffectMan_Seed != null )
		{
			if( effectPool.EffectMan_Seed.SubEffect_Set != null )
			{
				for( int i = 0; i < effectPool.EffectMan_Seed.SubEffect_Set.Length; ++i )
				{
					var subEffect = effectPool.EffectMan_Seed.SubEffect_Set[i];

					if( subEffect == null ) continue;

					// Sub-effects go through CreateEffectPool, so their own sub-effects get pools
					// too. They are keyed by prefab name, start with one copy or the saved count,
					// get no link count, and are skipped if already present.
					EffectPool _SubEffectPool = CreateEffectPool( subEffect.name, subEffect, 1 );
				}
			}
		}	

		// The pool is added only after its sub-effect pools, so a key is never registered half
		// built.
		f_EffectPool_Dic.Add( _pool_key, effectPool );

		return effectPool;
	}

	public EffectPool CreateEffectPool( string _pool_key, GameObject _effect_ref, uint _num_of_effects )
	{
		// A key that is already present returns null, and no copies are added.
		if( f_EffectPool_Dic.ContainsKey( _pool_key ) == false )
		{
			EffectPool effectPool = CreateEffectPool_Leaf( _pool_key, _effect_ref );

			if( effectPool == null ) return null;

			uint effectCount = _num_of_effects;

			if( EffectPoolInfoSaved.Instance != null &&
				EffectPoolInfoSaved.Instance.PoolInfo_Dic != null )
			{
				if( EffectPoolInfoSaved.Instance.PoolInfo_Dic.ContainsKey( _pool_key ) == true )
				{
					int count = EffectPoolInfoSaved.Instance.PoolInfo_Dic[ _pool_key ];

					// A saved count replaces the requested one only when it is positive; for
					// example, requested 1 and saved 4 makes 4 copies, while saved 0 keeps 1.
					if( count > 0 )
					{
						effectCount = (uint) count;
					}
				}
			}

			effectPool.CreateEffects( effectCount );

			return effectPool;
		}

		return null;
	}

	public void RemoveEffectPool()
	{
		foreach( var effectPool in f_EffectPool_Dic )
		{
			if( effectPool.Value == null ) continue;

			// Only queued copies are destroyed here; copies that are popped at this moment are not
			// in the queue.
			effectPool.Value.Remove();
			Destroy( effectPool.Value.gameObject );
		}

		f_EffectPool_Dic.Clear();
	}

	public void RemoveEffectPool( string _pool_key )
	{
		if( _pool_key == null ) return;

		if( f_EffectPool_Dic.ContainsKey( _pool_key ) == true )
		{
			var effectPool = f_EffectPool_Dic[ _pool_key ];

			if( effectPool != null )
			{
				effectPool.Remove();
				Destroy( effectPool.gameObject );
			}

			bool IsThereToRemovedItem = f_EffectPool_Dic.Remove( _pool_key );
		}
	}

	public void CutLink( string _pool_key )
	{
		if( _pool_key == null ) return;

		if( f_EffectPool_Dic.ContainsKey( _pool_key ) == true )
		{
			var effectPool = f_EffectPool_Dic[ _pool_key ];

			// Each registered user added one link; for example, two players give 2, the first
			// CutLink leaves 1 and the second destroys the pool.
			effectPool.DecreaseCount_OfPoolLink();

			if( effectPool.PoolLink_Count <= 0 )
			{
				effectPool.Remove();
				bool IsThereToRemovedItem = f_EffectPool_Dic.Remove( _pool_key );
				Destroy( effectPool.gameObject );
			}

		}
	}

	public EffectPool GetEffectPool( string _pool_key )
	{
		if( f_EffectPool_Dic.ContainsKey( _pool_key ) == true )
			return f_EffectPool_Dic[ _pool_key ];

		return null;
	}

	public EffectPool GetOrCreateEffectPool( string _pool_key, GameObject _effect_ref )
	{
		if( f_EffectPool_Dic.ContainsKey( _pool_key ) == true )
			return f_EffectPool_Dic[ _pool_key ];

		// A pool made here is not filled; its copies are created one at a time by
		// EffectPool.PopEffect.
		return CreateEffectPool_Leaf( _pool_key, _effect_ref );
	}

	public GameObject PopEffect( string _pool_key, bool active = true )
	{
		if( _pool_key == null )
			return null;

		if( f_EffectPool_Dic.ContainsKey( _pool_key ) == true )
		{
			var effectPool = f_EffectPool_Dic[ _pool_key ];

			if( effectPool == null )
				return null;

			var effect = effectPool.PopEffect();

			// The stored key and manager tell the effect's PushEffectToPool which pool to return
			// to.
			effect.Component_ForPusingEffect.EffectPool_Key     = _pool_key;
			effect.Component_ForPusingEffect.EffectPoolManager  = this;

			// With active false, StartActive is skipped, but the object is still active because
			// EffectPool.PopEffect called SetActive(true).
			if( active == true )			
				effect.Component_ForPusingEffect.StartActive();

			return effect.Effect;
		}

		return null;
	}

	public void PushEffect(
		string _pool_key,
		EffectPool.EffectInfo _effect_info
	) {
		if( _pool_key == null ||
			_effect_info.Effect == null ||
			_effect_info.Component_ForPusingEffect == null ) return;

		if( f_EffectPool_Dic.ContainsKey( _pool_key ) == true )
		{
			// For an unknown key the effect is left as it is and not re-queued anywhere.
			f_EffectPool_Dic[ _pool_key ].PushEffect( _effect_info );
		}
		else
		{
			return;
		}
	}


	#endregion Member Functions
	#region Update

	// Update is called once per frame
	void Update () 
	{
	
	}

	#endregion Update
}
