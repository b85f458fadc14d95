/*
 * Describes the visuals and sounds of one skill. It has eight numbered default effect slots, each
 * with a prefab, a transform name, a transform and a fixed-position flag, plus eight element
 * arrays, eight sound groups with volumes, and eight begin frames. The three CreateEffectPool
 * overloads register every non-null prefab with an EffectPool_PerPlayer. They differ only in the
 * extra key passed along: a root weapon type, a string prefix, or nothing. Default effects are
 * pooled under their prefab name. Element effects get their element index appended, so one prefab
 * placed in several element slots is pooled under distinct names.
 */
using UnityEngine;

public class SkillEffectData
{
	/// <summary>
	/// Max is a count sentinel equal to 3 that sizes each element array, so these arrays are
	/// indexed 0 Fire, 1 Ice, 2 Lightning.
	/// </summary>
	public enum EffectType
	{
		Fire=0,
		Ice=1,
		Lightning=2,
		Max=3
	}

	public int SkillInfoID;
	public GameObject EffDefault1;
	public string      EffTransName1;
	public Transform   EffTransDefault1;
	public bool  FixedPosition1;
	
	public GameObject EffDefault2;
	public string      EffTransName2;
	public Transform   EffTransDefault2;
	public bool  FixedPosition2;
	
	public GameObject EffDefault3;
	public string      EffTransName3;
	public Transform   EffTransDefault3;
	public bool  FixedPosition3;
	
	public GameObject EffDefault4;
	public string      EffTransName4;
	public Transform   EffTransDefault4;
	public bool  FixedPosition4;
	
	public GameObject EffDefault5;
	public string      EffTransName5;
	public Transform   EffTransDefault5;
	public bool  FixedPosition5;
	
	public GameObject EffDefault6;
	public string      EffTransName6;
	public Transform   EffTransDefault6;
	public bool  FixedPosition6;
		
	public GameObject EffDefault7;
	public string      EffTransName7;
	public Transform   EffTransDefault7;
	public bool  FixedPosition7;
	
	public GameObject EffDefault8;
	public string      EffTransName8;
	public Transform   EffTransDefault8;
	public bool  FixedPosition8;	
	
	//속성
	public GameObject[] EffAbility1 = new GameObject[(int)EffectType.Max];
	/// <summary>
	/// Like EffAbility1, each array is created with three entries indexed by EffectType, and any
	/// entry may stay null.
	/// </summary>
	public GameObject[] EffAbility2 = new GameObject[(int)EffectType.Max];
	public GameObject[] EffAbility3 = new GameObject[(int)EffectType.Max];
	public GameObject[] EffAbility4 = new GameObject[(int)EffectType.Max];
	public GameObject[] EffAbility5 = new GameObject[(int)EffectType.Max];
	public GameObject[] EffAbility6 = new GameObject[(int)EffectType.Max];
	public GameObject[] EffAbility7 = new GameObject[(int)EffectType.Max];
	public GameObject[] EffAbility8 = new GameObject[(int)EffectType.Max];
		
	/// <summary>
	/// Each clip array sits beside a volume array with the same number.
	/// </summary>
	public AudioClip[]  SndDefault1;
	public float[]      SndDefaultVol1;
	
	public AudioClip[]  SndDefault2;
	public float[]      SndDefaultVol2;
	
	public AudioClip[]  SndDefault3;
	public float[]      SndDefaultVol3;
	
	public AudioClip[]  SndDefault4;
	public float[]      SndDefaultVol4;
	
	public AudioClip[]  SndDefault5;
	public float[]      SndDefaultVol5;
	
	public AudioClip[]  SndDefault6;
	public float[]      SndDefaultVol6;
	
	public AudioClip[]  SndDefault7;
	public float[]      SndDefaultVol7;
	
	public AudioClip[] SndDefault8;
	public float[] SndDefaultVol8;
	
	public float BeginFrame1;
	public float BeginFrame2;
	public float BeginFrame3;
	public float BeginFrame4;
	public float BeginFrame5;
	public float BeginFrame6;
	public float BeginFrame7;
	public float BeginFrame8;
		
	/// <summary>
	/// Does nothing when the pool is null. Otherwise it registers every non-null default prefab,
	/// then every non-null element prefab, each tagged with the given root weapon type.
	/// </summary>
	public void CreateEffectPool(EffectPool_PerPlayer _effectPool_player, eRootWeaponType _rootWType)
	{
		if( _effectPool_player == null)
			return;
		
		// The lambda captures the pool and weapon type, so each call supplies only a prefab and
		// its pool name. It skips null prefabs itself.
		System.Action<GameObject, string> CreatePool = (_effect_ref, name)=>
		{
			if( _effect_ref != null )
				_effectPool_player.CreateEffectPool(name, _rootWType, _effect_ref);
		};	
		
		//디폴트
		if(EffDefault1 != null)
			CreatePool(EffDefault1, EffDefault1.name);
		
		// This guard is needed because EffDefault2.name is read while building the argument,
		// before the lambda's own null check could run.
		if(EffDefault2 != null)
			CreatePool(EffDefault2, EffDefault2.name);
		
		if(EffDefault3 != null)
			CreatePool(EffDefault3, EffDefault3.name);
		
		if(EffDefault4 != null)
			CreatePool(EffDefault4, EffDefault4.name);
		
		if(EffDefault5 != null)
			CreatePool(EffDefault5, EffDefault5.name);
		
		if(EffDefault6 != null)
			CreatePool(EffDefault6, EffDefault6.name);
		
		if(EffDefault7 != null)
			CreatePool(EffDefault7, EffDefault7.name);
		
		if(EffDefault8 != null)
			CreatePool(EffDefault8, EffDefault8.name);
		
		{
			// The loop bound of 3 matches EffectType.Max, so every EffAbility array must be
			// non-null and hold at least three entries, or indexing throws.
			System.Action<GameObject[]> CreatePoolByType = (effects)=>
			{
				for(int nEleType = 0; nEleType < 3; nEleType++)
				{
					if(effects[nEleType] == null)
						continue;
					
					// Appending the element index keeps names distinct: a prefab named Spark in
					// slot 2 is pooled as Spark2, and in slot 0 as Spark0.
					CreatePool(effects[nEleType], effects[nEleType].name+nEleType);
				}
			};
			
			CreatePoolByType(EffAbility1);
			CreatePoolByType(EffAbility2);
			CreatePoolByType(EffAbility3);
			CreatePoolByType(EffAbility4);
			CreatePoolByType(EffAbility5);
			CreatePoolByType(EffAbility6);
			CreatePoolByType(EffAbility7);
			CreatePoolByType(EffAbility8);
		}
	}
	
	/// <summary>
	/// Does the same as the weapon-type overload but keys each entry with a string prefix. It also
	/// returns early when the prefix is null.
	/// </summary>
	public void CreateEffectPool(EffectPool_PerPlayer _effectPool_player, string _prefix)
	{
		if( _effectPool_player == null || _prefix == null)
			return;
		
		System.Action<GameObject, string> CreatePool = (_effect_ref, name)=>
		{
			if( _effect_ref != null )
				_effectPool_player.CreateEffectPool(name, _prefix, _effect_ref);
		};	
		
		//디폴트
		if(EffDefault1 != null)
			CreatePool(EffDefault1, EffDefault1.name);
		
		if(EffDefault2 != null)
			CreatePool(EffDefault2, EffDefault2.name);
		
		if(EffDefault3 != null)
			CreatePool(EffDefault3, EffDefault3.name);
		
		if(EffDefault4 != null)
			CreatePool(EffDefault4, EffDefault4.name);
		
		if(EffDefault5 != null)
			CreatePool(EffDefault5, EffDefault5.name);
		
		if(EffDefault6 != null)
			CreatePool(EffDefault6, EffDefault6.name);
		
		if(EffDefault7 != null)
			CreatePool(EffDefault7, EffDefault7.name);
		
		if(EffDefault8 != null)
			CreatePool(EffDefault8, EffDefault8.name);
		
		{
			// Applies the same three-entry, index-suffixed naming as the weapon-type overload.
			System.Action<GameObject[]> CreatePoolByType = (effects)=>
			{
				for(int nEleType = 0; nEleType < 3; nEleType++)
				{
					if(effects[nEleType] == null)
						continue;
					
					CreatePool(effects[nEleType], effects[nEleType].name+nEleType);
				}
			};
			
			CreatePoolByType(EffAbility1);
			CreatePoolByType(EffAbility2);
			CreatePoolByType(EffAbility3);
			CreatePoolByType(EffAbility4);
			CreatePoolByType(EffAbility5);
			CreatePoolByType(EffAbility6);
			CreatePoolByType(EffAbility7);
			CreatePoolByType(EffAbility8);
		}
	}
	
	/// <summary>
	/// Registers the same prefabs under the same names, with no extra key passed to the pool.
	/// </summary>
	public void CreateEffectPool(EffectPool_PerPlayer _effectPool_player)
	{
		if( _effectPool_player == null)
			return;
		
		System.Action<GameObject, string> CreatePool = (_effect_ref, name)=>
			{
				if( _effect_ref != null )
					_effectPool_player.CreateEffectPool(name, _effect_ref);
			};	
		
		//디폴트
		if(EffDefault1 != null)
			CreatePool(EffDefault1, EffDefault1.name);
		
		if(EffDefault2 != null)
			CreatePool(EffDefault2, EffDefault2.name);
		
		if(EffDefault3 != null)
			CreatePool(EffDefault3, EffDefault3.name);
		
		if(EffDefault4 != null)
			CreatePool(EffDefault4, EffDefault4.name);
		
		if(EffDefault5 != null)
			CreatePool(EffDefault5, EffDefault5.name);
		
		if(EffDefault6 != null)
			CreatePool(EffDefault6, EffDefault6.name);
		
		if(EffDefault7 != null)
			CreatePool(EffDefault7, EffDefault7.name);
		
		if(EffDefault8 != null)
			CreatePool(EffDefault8, EffDefault8.name);
		
		{
			// Each array here must also hold at least three entries.
			System.Action<GameObject[]> CreatePoolByType = (effects)=>
			{
				for(int nEleType = 0; nEleType < 3; nEleType++)
				{
					if(effects[nEleType] == null)
						continue;
					
					CreatePool(effects[nEleType], effects[nEleType].name+nEleType);
				}
			};

			CreatePoolByType(EffAbility1);
			CreatePoolByType(EffAbility2);
			CreatePoolByType(EffAbility3);
			CreatePoolByType(EffAbility4);
			CreatePoolByType(EffAbility5);
			CreatePoolByType(EffAbility6);
			CreatePoolByType(EffAbility7);
			CreatePoolByType(EffAbility8);
		}
	}
}
