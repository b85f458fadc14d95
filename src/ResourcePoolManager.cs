/*
 * Keeps reusable pools of spawn effects, hit effects, floating HUD texts and gauge bars, so
 * objects are recycled instead of created and destroyed each time. Awake publishes the component
 * through the static Instance. Start resolves the HUD text templates, fills spawn-effect pools per
 * monster grade and hit-effect pools per prefab name, and finds the gauge bar template. Each Pop
 * takes an object from the stack chosen by a grade, type or name, creating one only for HUD texts
 * and gauge bars. The matching Push must get the same key for the object to return to its own
 * pool.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class ResourcePoolManager : MonoBehaviour
{
	/// <summary>
	/// Numbering starts at 1 and EHUD_MAX follows as 5. Only the four named kinds have stacks, and
	/// PushHUDTextObject does nothing for any other value.
	/// </summary>
	public enum eHUDTextType
	{
		EHUD_CRITICAL		=		1,
		EHUD_DAMAGE			=		2,
		EHUD_GOLD			=		3,
		EHUD_PLAYERDAMAGE	=		4,
		EHUD_MAX,
		
	}

	public static ResourcePoolManager Instance;

	public GameObject spawnEffectMonsterGradeD;
	public GameObject spawnEffectMonsterGradeC;
	public GameObject spawnEffectMonsterGradeB;
	public GameObject spawnEffectMonsterGradeA;
	public GameObject spawnEffectMonsterGradeS;

	/// <summary>
	/// Start creates this many spawn effects per grade, for example 5 for grade A and 3 for grade
	/// S. PopEffectObject never creates more, so popping more than the stack holds throws
	/// InvalidOperationException from Stack.Pop.
	/// </summary>
	static int nSpawnEffectDCount	= 10;
	static int nSpawnEffectCCount	= 10;
	static int nSpawnEffectBCount	= 10;
	static int nSpawnEffectACount	= 5;
	static int nSpawnEffectSCount	= 3;

	Stack<GameObject> sSpawnEffectDStack	= new Stack<GameObject>();
	Stack<GameObject> sSpawnEffectCStack	= new Stack<GameObject>();
	Stack<GameObject> sSpawnEffectBStack	= new Stack<GameObject>();
	Stack<GameObject> sSpawnEffectAStack	= new Stack<GameObject>();
	Stack<GameObject> sSpawnEffectSStack	= new Stack<GameObject>();

	public GameObject hitEffect1;
	public GameObject hitEffect2;
	public GameObject hitEffect3;
	public GameObject hitEffect4;
	public GameObject hitEffect5;
	public GameObject hitEffect6;
	public GameObject hitEffect7;
	public GameObject hitEffect8;
	public GameObject hitEffect9;
	public GameObject hitEffect10;

	/// <summary>
	/// Start creates ten clones of each assigned hit effect prefab. As with spawn effects, Pop
	/// never adds clones, so an empty stack makes Stack.Pop throw.
	/// </summary>
	static int nHitEffect1Count	= 10;
	static int nHitEffect2Count = 10;
	static int nHitEffect3Count = 10;
	static int nHitEffect4Count = 10;
	static int nHitEffect5Count = 10;
	static int nHitEffect6Count = 10;
	static int nHitEffect7Count = 10;
	static int nHitEffect8Count = 10;
	static int nHitEffect9Count = 10;
	static int nHitEffect10Count = 10;

	/// <summary>
	/// At runtime these stacks are reached by comparing a string with the matching hitEffect
	/// prefab's name, not by field.
	/// </summary>
	Stack<GameObject> hitEffect1Stack	= new Stack<GameObject>();
	Stack<GameObject> hitEffect2Stack	= new Stack<GameObject>();
	Stack<GameObject> hitEffect3Stack	= new Stack<GameObject>();
	Stack<GameObject> hitEffect4Stack	= new Stack<GameObject>();
	Stack<GameObject> hitEffect5Stack	= new Stack<GameObject>();
	Stack<GameObject> hitEffect6Stack	= new Stack<GameObject>();
	Stack<GameObject> hitEffect7Stack	= new Stack<GameObject>();
	Stack<GameObject> hitEffect8Stack	= new Stack<GameObject>();
	Stack<GameObject> hitEffect9Stack	= new Stack<GameObject>();
	Stack<GameObject> hitEffect10Stack	= new Stack<GameObject>();


	/// <summary>
	/// HUD text templates, resolved in Start from children of "HUDTexts". PopHUDTextObject clones
	/// one when its stack is empty.
	/// </summary>
	HUDText DamageHUDText;
	HUDText CriDamageHUDText;
	HUDText GoldHUDText;
	HUDText BuffHUDText;
	HUDText DebuffHUDText;

	HUDText m_hudPlayerDamageAmount;
	static int						m_nPlayerDamageHUDCount = 5;


	Stack<HUDText> m_sPlayerDamageAmount	= new Stack<HUDText>();


	// damage
	static int nCriHUDTextPoolCount		= 5;
	static int nDamageHUDTextCount		= 10;
	// gold
	static int nGoldHUDTextCount		= 5;

	Stack<HUDText> sDamageHUDTextStack	= new Stack<HUDText>();
	Stack<HUDText> sCriDamageHUDTextStack	= new Stack<HUDText>();
	Stack<HUDText> sGoldHUDTextStack	= new Stack<HUDText>();

	/// <summary>
	/// Template that PopGaugeBarObject clones when the pool is empty. It is found in Start from the
	/// child "GaugeBar".
	/// </summary>
	GaugeBar gaugeBarRoot;
	Stack<GaugeBar> sGaugeBarStack 		= new Stack<GaugeBar>();


	#region GaugeBarObject
	static int nGaugeBarCount = 10;

	/// <summary>
	/// Pops _num bars before pushing any back, so existing pooled bars are used first and the rest
	/// are created. The pool ends with max(existing, _num) bars. For example, 3 pooled and _num 5
	/// gives 3 reused, 2 created and 5 pushed back. With 7 pooled and _num 5, all 5 return and the
	/// pool stays at 7.
	/// </summary>
	public void PreLoadGaugeBar(int _num)
	{
		List<GaugeBar> _list = new List<GaugeBar>();
		
		for(int i = 0; i < _num; ++i)
		{
			GaugeBar _bar = PopGaugeBarObject();
			_list.Add(_bar);
		}
		
		foreach (GaugeBar _temp in _list)
		{
			PushGaugeBarObject(_temp);
		}
	}
	
	/// <summary>
	/// Parks the bar inactive at gaugeOutPosition before it is stored.
	/// </summary>
	public void PushGaugeBarObject(GaugeBar bar)
	{
		bar.SetActive(false);
		bar.transform.localPosition = gaugeOutPosition;
		sGaugeBarStack.Push(bar);
	}
	
	/// <summary>
	/// A reused bar is Reset and moved back to gaugeInPosition. A new bar is Init-ed and keeps its
	/// own position. Both paths end active. Needs gaugeBarRoot, which is set only in Start.
	/// </summary>
	public  GaugeBar PopGaugeBarObject()
	{
		GaugeBar _gb = null;
		
		if( sGaugeBarStack.Count > 0 )
		{
			_gb = sGaugeBarStack.Pop();
			_gb.Reset();
			_gb.transform.localPosition = gaugeInPosition;
		}
		else
		{
			_gb = UnityEngine.Object.Instantiate(gaugeBarRoot) as GaugeBar;
			_gb.Init();
			// Each new instance overwrites gaugeInPosition with its local position after Init.
			// Later reused bars are therefore placed where the most recently created bar was.
			gaugeInPosition = _gb.transform.localPosition;
		}
		
		_gb.SetActive(true);
		
		return _gb;
	}
	
	/// <summary>
	/// Only resets the bar. It stays active, stays with the caller and is not returned to the pool.
	/// </summary>
	public void CollectionGaugeBar(GaugeBar bar)
	{
		bar.Reset();
	}
	
	/// <summary>
	/// Toggles only the template object, not any clones already handed out.
	/// </summary>
	public void ActiveGaugeBarRoot(bool _active)
	{
		if(gaugeBarRoot != null)
			gaugeBarRoot.gameObject.SetActive(_active);
	}

	/// <summary>
	/// gaugeInPosition starts at zero until the first bar is instantiated. gaugeOutPosition is a
	/// fixed Vector3.up used for parked bars.
	/// </summary>
	Vector3 gaugeInPosition = Vector3.zero;
	Vector3 gaugeOutPosition = Vector3.up;
	#endregion

	#region HUDTextObject
	Vector3 damageInPosition = Vector3.zero;
	Vector3 damageOutPosition = Vector3.up;

	
	/// <summary>
	/// Warms the damage, critical and player-damage pools the same way PreLoadGaugeBar does. All of
	/// each kind are popped first, then pushed back, so the call creates only what the stack lacks.
	/// Gold texts are not preloaded.
	/// </summary>
	public void PreLoadHUDText(int _num_damage, int _num_critical, int _num_playerdamage)
	{

		Action<eHUDTextType, int> _action = 
		(_type, _num) => 
		{
			List<HUDText> _temp_list = new List<HUDText>();
			
			for(int i = 0; i < _num; ++i)
			{
				// Each instance gets one white "HIT!" entry with zero delay and is disabled before
				// it returns to the pool. A preloaded text has therefore already been through Add
				// once.
				HUDText _text = PopHUDTextObject(_type);
				_text.NonActiveOnOff = true;
				_text.Add("HIT!", Color.white, 0.0f);
				_text.Disable();
				_temp_list.Add(_text);
			}
			
			foreach (HUDText _temp in _temp_list)
			{
				PushHUDTextObject(_temp, _type);
			}
		};

		_action(eHUDTextType.EHUD_DAMAGE, _num_damage);
		_action(eHUDTextType.EHUD_CRITICAL, _num_critical);
		_action(eHUDTextType.EHUD_PLAYERDAMAGE, _num_playerdamage);

	}
	
	/// <summary>
	/// Pops from the stack for eType, or clones that type's template when the stack is empty. In
	/// either case the object is then activated.
	/// </summary>
	public HUDText PopHUDTextObject(eHUDTextType eType)
	{
		HUDText _hudText = null;
		
		if(eType == eHUDTextType.EHUD_CRITICAL)
		{
			if(sCriDamageHUDTextStack.Count > 0)
				_hudText = sCriDamageHUDTextStack.Pop();
			else
				_hudText = UnityEngine.Object.Instantiate( CriDamageHUDText ) as HUDText;
		}
		else if(eType == eHUDTextType.EHUD_DAMAGE)
		{
			if(sDamageHUDTextStack.Count > 0)
				_hudText = sDamageHUDTextStack.Pop();
			else
				_hudText = UnityEngine.Object.Instantiate( DamageHUDText ) as HUDText;
		}
		else if(eType == eHUDTextType.EHUD_GOLD)
		{
			// In quest mode, gold text returns null before touching the pool or creating anything,
			// so callers must handle null here.
			if (GlobalVar.GameMode == EGameMode.E_GM_QUEST)
				return null;

			if(sGoldHUDTextStack.Count > 0)
				_hudText = sGoldHUDTextStack.Pop();
			else
				_hudText = UnityEngine.Object.Instantiate( GoldHUDText ) as HUDText;
		}
		else if(eType == eHUDTextType.EHUD_PLAYERDAMAGE)
		{
			if(m_sPlayerDamageAmount.Count > 0)
				_hudText = m_sPlayerDamageAmount.Pop();
			else
				_hudText = UnityEngine.Object.Instantiate( m_hudPlayerDamageAmount ) as HUDText;
		}
		
		_hudText.gameObject.SetActive( true );
		
		return _hudText;
	}
	
	/// <summary>
	/// Does not deactivate the text. Callers must disable it themselves, as PreLoadHUDText does,
	/// before or after pushing.
	/// </summary>
	public void PushHUDTextObject(HUDText htArgHUDText, eHUDTextType type)
	{
		if(type == eHUDTextType.EHUD_CRITICAL)
			sCriDamageHUDTextStack.Push(htArgHUDText);
		else if(type == eHUDTextType.EHUD_DAMAGE)
			sDamageHUDTextStack.Push(htArgHUDText);
		else if(type == eHUDTextType.EHUD_GOLD)
			sGoldHUDTextStack.Push(htArgHUDText);
		else if(type == eHUDTextType.EHUD_PLAYERDAMAGE)
			m_sPlayerDamageAmount.Push(htArgHUDText);
	}
	
	/// <summary>
	/// Any grade outside D to S uses the D stack, matching PushEffectObject, so objects pushed
	/// under an unknown grade come back the same way. There is no creation path: the stack must
	/// hold an object or Stack.Pop throws.
	/// </summary>
	public GameObject PopEffectObject(eMonsterGrade _eType)
	{
		GameObject _go = null;

		switch(_eType)
		{
		case eMonsterGrade.EGRADE_D:
			_go = sSpawnEffectDStack.Pop();
			break;
		case eMonsterGrade.EGRADE_C:
			_go = sSpawnEffectCStack.Pop();
			break;
		case eMonsterGrade.EGRADE_B:
			_go = sSpawnEffectBStack.Pop();
			break;
		case eMonsterGrade.EGRADE_A:
			_go = sSpawnEffectAStack.Pop();
			break;
		case eMonsterGrade.EGRADE_S:
			_go = sSpawnEffectSStack.Pop();
			break;
		default:
			_go = sSpawnEffectDStack.Pop();
			break;
		}

		if(null == _go)
			return null;
		
		_go.SetActive(true);
		
		return _go;
	}
	
	/// <summary>
	/// Deactivates before storing, so every pooled spawn effect is inactive until popped.
	/// </summary>
	public void PushEffectObject(GameObject goArgEffect, eMonsterGrade _eType)
	{
		goArgEffect.SetActive( false );

		switch(_eType)
		{
		case eMonsterGrade.EGRADE_D:
			sSpawnEffectDStack.Push(goArgEffect);
			break;
		case eMonsterGrade.EGRADE_C:
			sSpawnEffectCStack.Push(goArgEffect);
			break;
		case eMonsterGrade.EGRADE_B:
			sSpawnEffectBStack.Push(goArgEffect);
			break;
		case eMonsterGrade.EGRADE_A:
			sSpawnEffectAStack.Push(goArgEffect);
			break;
		case eMonsterGrade.EGRADE_S:
			sSpawnEffectSStack.Push(goArgEffect);
			break;
		default:
			sSpawnEffectDStack.Push(goArgEffect);
			break;
		}
	}
	//------------------------------------------------------------
	// hit effect
	
	public GameObject PopHitEffectObject(string _str)
	{
		// _str must equal the prefab's own name. Clones made by Instantiate get a "(Clone)"
		// suffix, so passing an instance's name finds no pool. When no prefab name matches, _go
		// stays null.
		GameObject _go = null;
		
		if( null != hitEffect1 && hitEffect1.name == _str )
		{
			_go = hitEffect1Stack.Pop();
		}

		if( null != hitEffect2 && hitEffect2.name == _str )
		{
			_go = hitEffect2Stack.Pop();
		}

		if( null != hitEffect3 && hitEffect3.name == _str )
		{
			_go = hitEffect3Stack.Pop();
		}

		if( null != hitEffect4 && hitEffect4.name == _str )
		{
			_go = hitEffect4Stack.Pop();
		}

		if( null != hitEffect5 && hitEffect5.name == _str )
		{
			_go = hitEffect5Stack.Pop();
		}

		if( null != hitEffect6 && hitEffect6.name == _str )
		{
			_go = hitEffect6Stack.Pop();
		}

		if( null != hitEffect7 && hitEffect7.name == _str )
		{
			_go = hitEffect7Stack.Pop();
		}

		if( null != hitEffect8 && hitEffect8.name == _str )
		{
			_go = hitEffect8Stack.Pop();
		}

		if( null != hitEffect9 && hitEffect9.name == _str )
		{
			_go = hitEffect9Stack.Pop();
		}

		if( null != hitEffect10 && hitEffect10.name == _str )
		{
			_go = hitEffect10Stack.Pop();
		}

		// Reached with null when _str matches no assigned hitEffect prefab.
		if(null == _go)
			return null;
		
		_go.SetActive(true);
		
		return _go;
	}
	
	/// <summary>
	/// The object is deactivated first. If _str matches no prefab name, it is left inactive and in
	/// no pool.
	/// </summary>
	public void PushHitEffectObject(GameObject goArgEffect, string _str)
	{
		goArgEffect.SetActive(false);
		
		if(null != hitEffect1 && hitEffect1.name == _str)
		{
			hitEffect1Stack.Push(goArgEffect);
		}

		if(null != hitEffect2 && hitEffect2.name == _str)
		{
			hitEffect2Stack.Push(goArgEffect);
		}

		if(null != hitEffect3 && hitEffect3.name == _str)
		{
			hitEffect3Stack.Push(goArgEffect);
		}

		if(null != hitEffect4 && hitEffect4.name == _str)
		{
			hitEffect4Stack.Push(goArgEffect);
		}

		if(null != hitEffect5 && hitEffect5.name == _str)
		{
			hitEffect5Stack.Push(goArgEffect);
		}

		if(null != hitEffect6 && hitEffect6.name == _str)
		{
			hitEffect6Stack.Push(goArgEffect);
		}
		
		if(null != hitEffect7 && hitEffect7.name == _str)
		{
			hitEffect7Stack.Push(goArgEffect);
		}

		if(null != hitEffect8 && hitEffect8.name == _str)
		{
			hitEffect8Stack.Push(goArgEffect);
		}
		
		if(null != hitEffect9 && hitEffect9.name == _str)
		{
			hitEffect9Stack.Push(goArgEffect);
		}

		if(null != hitEffect10 && hitEffect10.name == _str)
		{
			hitEffect10Stack.Push(goArgEffect);
		}
	}
	
	/// <summary>
	/// Instance is set in Awake so other scripts can reach the pools. The pools stay empty until
	/// Start has run.
	/// </summary>
	void Awake()
	{
		Instance = this;
	}
	
	/// <summary>
	/// Until this runs, every stack is empty and gaugeBarRoot is null.
	/// </summary>
	void Start()
	{
		// Each template is looked up only when not already set. The lookup depends on these exact
		// child names.
		if( null == DamageHUDText )
			DamageHUDText = base.transform.FindChild("HUDTexts").transform.FindChild("DamageHUDText").GetComponent<HUDText>();
		
		if( null == CriDamageHUDText )
			CriDamageHUDText = base.transform.FindChild("HUDTexts").transform.FindChild("CriDamageHUDText").GetComponent<HUDText>();
		
		if( null == GoldHUDText )
			GoldHUDText = base.transform.FindChild("HUDTexts").transform.FindChild("GoldHUDText").GetComponent<HUDText>();

		if( null == m_hudPlayerDamageAmount )
		{
			m_hudPlayerDamageAmount = base.transform.FindChild("HUDTexts").transform.FindChild("m_hudPlayerDefenseDamageHUDText").GetComponent<HUDText>();
		}

		// spawn
		if( null != spawnEffectMonsterGradeD )
		{
			// A grade's pool is filled only if its prefab is assigned. Otherwise that stack stays
			// empty and popping that grade throws.
			for( int i = 0; i < nSpawnEffectDCount; ++i )
				PushEffectObject( UnityEngine.Object.Instantiate( spawnEffectMonsterGradeD ) as GameObject, eMonsterGrade.EGRADE_D );
		}
		
		if( null != spawnEffectMonsterGradeC )
		{
			for( int i = 0; i < nSpawnEffectCCount; ++i )
				PushEffectObject( UnityEngine.Object.Instantiate( spawnEffectMonsterGradeC ) as GameObject, eMonsterGrade.EGRADE_C );
		}
		
		if( null != spawnEffectMonsterGradeB )
		{
			for( int i = 0; i < nSpawnEffectBCount; ++i )
				PushEffectObject( UnityEngine.Object.Instantiate( spawnEffectMonsterGradeB ) as GameObject, eMonsterGrade.EGRADE_B );
		}
		
		if( null != spawnEffectMonsterGradeA )
		{
			for( int i = 0; i < nSpawnEffectACount; ++i )
				PushEffectObject( UnityEngine.Object.Instantiate( spawnEffectMonsterGradeA ) as GameObject, eMonsterGrade.EGRADE_A );
		}
		
		if( null != spawnEffectMonsterGradeS )
		{
			for( int i = 0; i < nSpawnEffectSCount; ++i )
				PushEffectObject( UnityEngine.Object.Instantiate( spawnEffectMonsterGradeS ) as GameObject, eMonsterGrade.EGRADE_S );
		}
		// hit
		if( null != hitEffect1 )
		{
			// Uses hitEffect1.name as the key, the same string PopHitEffectObject and
			// PushHitEffectObject compare, so all clones land in hitEffect1Stack.
			for( int i = 0; i < nHitEffect1Count; ++i )
				PushHitEffectObject( UnityEngine.Object.Instantiate( hitEffect1 ) as GameObject, hitEffect1.name );
		}

		if( null != hitEffect2 )
		{
			for( int i = 0; i < nHitEffect2Count; ++i )
				PushHitEffectObject( UnityEngine.Object.Instantiate( hitEffect2 ) as GameObject, hitEffect2.name );
		}

		if( null != hitEffect3 )
		{
			for( int i = 0; i < nHitEffect3Count; ++i )
				PushHitEffectObject( UnityEngine.Object.Instantiate( hitEffect3 ) as GameObject, hitEffect3.name );
		}

		if( null != hitEffect4 )
		{
			for( int i = 0; i < nHitEffect4Count; ++i )
				PushHitEffectObject( UnityEngine.Object.Instantiate( hitEffect4 ) as GameObject, hitEffect4.name );
		}

		if( null != hitEffect5 )
		{
			for( int i = 0; i < nHitEffect5Count; ++i )
				PushHitEffectObject( UnityEngine.Object.Instantiate( hitEffect5 ) as GameObject, hitEffect5.name );
		}

		if( null != hitEffect6 )
		{
			for( int i = 0; i < nHitEffect6Count; ++i )
				PushHitEffectObject( UnityEngine.Object.Instantiate( hitEffect6 ) as GameObject, hitEffect6.name );
		}

		if( null != hitEffect7 )
		{
			for( int i = 0; i < nHitEffect7Count; ++i )
				PushHitEffectObject( UnityEngine.Object.Instantiate( hitEffect7 ) as GameObject, hitEffect7.name );
		}

		if( null != hitEffect8 )
		{
			for( int i = 0; i < nHitEffect8Count; ++i )
				PushHitEffectObject( UnityEngine.Object.Instantiate( hitEffect8 ) as GameObject, hitEffect8.name );
		}

		if( null != hitEffect9 )
		{
			for( int i = 0; i < nHitEffect9Count; ++i )
				PushHitEffectObject( UnityEngine.Object.Instantiate( hitEffect9 ) as GameObject, hitEffect9.name );
		}

		if( null != hitEffect10 )
		{
			for( int i = 0; i < nHitEffect10Count; ++i )
				PushHitEffectObject( UnityEngine.Object.Instantiate( hitEffect10 ) as GameObject, hitEffect10.name );
		}

		// Found last. Until this line runs, PopGaugeBarObject cannot create bars.
		gaugeBarRoot = base.transform.FindChild("GaugeBar").GetComponent<GaugeBar>();
	}
	#endregion

}
