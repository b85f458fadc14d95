/*
 * Plays pooled effects at this object's position. Awake finds the pool manager, either from the
 * assigned root or from a scene object with a fixed name. Start registers one pool per source
 * prefab, keyed by the prefab's name. PlayEffect pops an effect from the pool under that same name
 * and moves it here.
 */
using UnityEngine;

public class EffectPlay_ForPool : MonoBehaviour 
{
	public GameObject EffectPool_Root = null;
	private EffectPool_Man		EffectPoolManager = null;
	public GameObject[] EffectSource_Set;

	#region Initialize

	void Awake()
	{

		if( EffectPool_Root == null )
		{
			EffectPool_Root = GameObject.Find( W3Const.W3_OBJNAME_EFFECTPOOL );
		}

		if( EffectPool_Root != null )
		{
			EffectPoolManager = EffectPool_Root.GetComponent<EffectPool_Man>();
		}

	}

	void Start()
	{
		CreateEffectPools();
	}

	#endregion Initialzie

	#region EffectPool Auto

	private void CreateEffectPools()
	{
		if( EffectSource_Set == null || EffectPoolManager == null )
			return;

		for( int i = 0; i < EffectSource_Set.Length; ++i )
		{
			if( EffectSource_Set[i] == null ) continue;

			// Each pool starts with one copy, unless EffectPoolInfoSaved holds a positive count
			// for this name; names that already have a pool are left alone.
			EffectPool pPool = EffectPoolManager.CreateEffectPool( EffectSource_Set[i].name, EffectSource_Set[i], 1 );
		}
	}

	#endregion EffectPool Auto

	#region Popping Effect

	public void PlayEffect( GameObject effect )
	{
		if( effect == null || EffectPoolManager == null ) return;

		string effectName = effect.name;

		GameObject effectGO = EffectPoolManager.PopEffect( effectName, true );

		if( effectGO != null )
		{
			// Only the position is set here; rotation stays as EffectPool.PopEffect left it, at
			// identity.
			effectGO.transform.position = transform.position;
		}
	}

	public void PlayEffect( int effect_idx )
	{
		if( effect_idx < 0 || effect_idx >= EffectSource_Set.Length )
			return;

		PlayEffect( EffectSource_Set[ effect_idx ] );
	}

	#endregion Popping Effect
}
