/*
 * Tracks which shared pools one player uses, building keys of the form "prefix:effectName" from a
 * weapon type name, a given prefix, or none. Each CreateEffectPool call reuses or creates the
 * pool, records the key and raises that pool's link count. Clear releases every recorded key
 * through CutLink, so a pool shared with other players survives until the last of them clears.
 * Initialize must supply the manager first; the create, pop, push and clear methods do nothing
 * without it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EffectPool_PerPlayer
{
	private EffectPool_Man 	f_PoolManager 			= null;
	private List<string>	f_EffectPoolKey_List	= null;

	System.Func<string, eRootWeaponType,	string> GetEffectPoolKey_RWT = ( _effectName, _rootWType ) =>
	{
		// For example, effect "Hit" with a root weapon type whose name is "Sword" gives the key
		// "Sword:Hit".
		return string.Format( "{0}:{1}", EWeapon.GetRootWeaponTypeName( _rootWType ), _effectName );
	};
	
	System.Func<string, eSubWeaponType,		string>	GetEffectPoolKey_SWT = ( _effectName, _subWType ) =>
	{
		return string.Format( "{0}:{1}", EWeapon.GetSubWeaponTypeName( _subWType ), _effectName );
	};

	System.Func<string, eWeaponType,		string>	GetEffectPoolKey_WT = ( _effectName, _weaponType ) =>
	{
		return string.Format( "{0}:{1}", _weaponType.ToString(), _effectName );
	};

	public EffectPool_PerPlayer()
	{
		f_EffectPoolKey_List	= new List<string>();
	}

	public void Initialize( EffectPool_Man _poolManager )
	{
		f_PoolManager = _poolManager;
	}

	static public string GetActorKey( string effectName, string modelName )
	{
		//  "Male:xxx" 등의 형태를 생성하여 리턴한다.
		return string.Format("{0}:{1}", modelName, effectName);
	}

	public bool Contains( string _effectPool_Key )
	{
		if( f_PoolManager.DoThePoolExist( _effectPool_Key ) == false )
		{
			return false;
		}

		return true;
	}

	public void CreateEffectPool_Unit( string _effectPool_Key, GameObject _effectRef )
	{
		EffectPool weaponPool = null;

		// An existing pool is reused as is; a new one starts with one copy unless a saved count is
		// positive.
		if( f_PoolManager.DoThePoolExist( _effectPool_Key ) == true )
		{
			weaponPool = f_PoolManager.GetEffectPool( _effectPool_Key );
		}
		else
		{
			weaponPool = f_PoolManager.CreateEffectPool( _effectPool_Key, _effectRef, 1 );
		}

		// The key is recorded on every call, even for a repeat, so each call is matched by one
		// CutLink in Clear; two calls for the same key give a link count of 2 and two cuts.
		f_EffectPoolKey_List.Add( _effectPool_Key );

		weaponPool.IncreaseCount_OfPoolLink();
	}

	public void CreateEffectPool( string _effectName, eRootWeaponType _rootWType, GameObject _effectRef )
	{
		if( f_PoolManager == null ) return;
		if( _effectName == null || _effectRef == null ) return;

		var _effectPool_Key = GetEffectPoolKey_RWT( _effectName, _rootWType );

		CreateEffectPool_Unit( _effectPool_Key, _effectRef );
	}

	public void CreateEffectPool( string _effectName, GameObject _effectRef )
	{
		if( f_PoolManager == null ) return;
		if( _effectName == null || _effectRef == null ) return;

		CreateEffectPool_Unit( _effectName, _effectRef );
	}

	public void CreateEffectPool( string _effectName, string _prefix, GameObject _effectRef )
	{
		if( f_PoolManager == null ) return;
		if( _effectName == null || _prefix == null || _effectRef == null ) return;

		var _effectPool_Key = string.Format( "{0}:{1}", _prefix, _effectName );

		CreateEffectPool_Unit( _effectPool_Key, _effectRef );
	}

	public void Clear()
	{
		if( f_PoolManager == null ) return;

		foreach( var effectPoolKey in f_EffectPoolKey_List )
		{
			if( effectPoolKey == null ) continue;

			// Each cut lowers the pool's link count, and the pool is destroyed when that count
			// reaches zero.
			f_PoolManager.CutLink( effectPoolKey );
		}

		f_EffectPoolKey_List.Clear();
	}

	public GameObject PopEffect( string _effectName, eRootWeaponType _rootWType )
	{
		if( f_PoolManager == null ) return null;

		if( _effectName == null ) return null;

		// The effect name and weapon type must match those given to CreateEffectPool to rebuild
		// the same key; an unknown key yields null.
		var _effectPool_Key = GetEffectPoolKey_RWT( _effectName, _rootWType );

		return f_PoolManager.PopEffect( _effectPool_Key );
	}

	public GameObject PopEffect( string _effectName )
	{
		if( f_PoolManager == null ) return null;

		if( _effectName == null ) return null;

		// Uses the bare name, which matches pools made by CreateEffectPool( _effectName,
		// _effectRef ).
		return f_PoolManager.PopEffect( _effectName );
	}

	/// <summary>
	/// Gives an effect popped with PopEffect( _effectName ) back to that pool.
	/// </summary>
	public void PushEffect( GameObject _effect, string _effectName )
	{
		if( f_PoolManager == null ) return;

		if( _effect == null || _effectName == null ) return;

		EffectPool.EffectInfo effectInfo = new EffectPool.EffectInfo();
		effectInfo.Effect = _effect;
		// The component is looked up on the object; if it is missing, the manager ignores the
		// push.
		effectInfo.Component_ForPusingEffect = _effect.GetComponent<PushEffectToPool>();

		f_PoolManager.PushEffect( _effectName, effectInfo );
	}

	public GameObject PopEffect( string _effectName, string _prefix, bool active = true )
	{
		if( f_PoolManager == null ) return null;

		if( _effectName == null || _prefix == null ) return null;

		// Same "prefix:effectName" format as CreateEffectPool( _effectName, _prefix, _effectRef ),
		// so both reach the same pool.
		var _effectPool_Key = string.Format( "{0}:{1}", _prefix, _effectName );

		return f_PoolManager.PopEffect( _effectPool_Key, active );
	}
}
