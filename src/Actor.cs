/*
 * Actor is the shared base component for characters. Its HP, origin HP, dead flag, dash and attack
 * ranges, combo count and divine shield value live in SecureValues wrappers and are reached only
 * through the matching properties. On Awake it registers its GameObject with EntityManager. Combat
 * stats come as virtual Basic_ values with fixed defaults, and each Get_Total_ method returns its
 * Basic_ value, so subclasses change stats by overriding either layer. Helpers find the main
 * capsule collider lazily, clone the visible model, remember when enemy projectiles last hit, tint
 * skinned materials and pick the damage number font by language.
 */
using UnityEngine;
using System.Collections.Generic;

using HutongGames.PlayMaker.Actions;

public partial class Actor : MonoBehaviour
{
	public	HutongGames.PlayMaker.FsmStateAction	HPCheckTriggerFsm;

	// 무기속성
	[HideInInspector]
	public int WeaponAbilityProperty = 0;
	// 방어구 속성
	[HideInInspector]
	public int ArmorAbilityProperty = 0;

	/// <summary>
	/// Lazy cache: the first read runs GetCollider and stores the result. If that search finds
	/// nothing, the field stays null, so every later read searches the children again.
	/// </summary>
	public CapsuleCollider MainCollider { get { if (mainCollider == null) mainCollider = GetCollider(); return mainCollider; } }
	[HideInInspector]
	public string Name;
	[HideInInspector]
	public string ModelName;
	[HideInInspector]
	public string RootName;
	[HideInInspector]
	public GameObject ModelPref;
	public ActorProperty Property;

	[HideInInspector]
	protected Transform rootNode = null;
	[HideInInspector]
	protected Vector3 pLocalPosition = Vector3.zero, cachedPosition;

	[HideInInspector]
	protected Vector3 pelvisRightAxis = Vector3.right;
	[HideInInspector]
	protected Vector3 dPosition = Vector3.zero;
	[HideInInspector]
	protected Quaternion dRotation = Quaternion.identity;

	[HideInInspector]
	protected bool isFirstFrame = true;

	[HideInInspector]
	protected Dictionary<AnimationState, AnimInfo> animInfoTable = null;
	[HideInInspector]
	protected AnimInfo info;
	[HideInInspector]
	protected int highestLayer, lowestLayer;

	[HideInInspector]
	public Transform pelvis = null;
	[HideInInspector]
	public bool bFocedMoving = false;

	//begin MonsterData
	//스킬범위
	[HideInInspector]
	public List<float> m_listSkillRange;
	
	// 캐릭터 그림자
	[HideInInspector]
	public GameObject ShadowPlane;	

	/// <summary>
	/// Backing field of MainCollider; it is written only by that property's getter.
	/// </summary>
	CapsuleCollider mainCollider;
	//end MonsterData

	[HideInInspector]
	SecureValues.SecureInt		_TORRALOR_HP = new SecureValues.SecureInt(0);
	[HideInInspector]
	SecureValues.SecureInt		_TORRALOR_OriginHP = new SecureValues.SecureInt(0);
	[HideInInspector]
	SecureValues.SecureInt		_TORRALOR_IsDead = new SecureValues.SecureInt(0); // 0:false, 1:true
	[HideInInspector]
	SecureValues.TorraLorFloat		_TORRALOR_dashRange = new SecureValues.TorraLorFloat(35.0f);	
	[HideInInspector]
	SecureValues.TorraLorFloat		_TORRALOR_continuousAttackRange = new SecureValues.TorraLorFloat(3.2f);
	[HideInInspector]
	SecureValues.TorraLorFloat		_TORRALOR_fActiveSkillDivineShield = new SecureValues.TorraLorFloat(0.0f);
	[HideInInspector]
	SecureValues.SecureInt		_TORRALOR_nComboCount = new SecureValues.SecureInt(0);

	/// <summary>
	/// Virtual so a subclass can change how HP is read or written; the base version passes straight
	/// through to the wrapper.
	/// </summary>
	public virtual int HP
	{
		get{
			return _TORRALOR_HP.get();
		}
		set{
			_TORRALOR_HP.set( value );
		}
	}
	public int OriginHP
	{
		get{
			return _TORRALOR_OriginHP.get();
		}
		set{
			_TORRALOR_OriginHP.set( value );
		}
	}
	/// <summary>
	/// Stored as an int: true writes 1 and false writes 0. Any stored value other than 1 reads back
	/// as false.
	/// </summary>
	public bool IsDead
	{
		get{
			return ((1 == _TORRALOR_IsDead.get()) ? true : false );
		}
		set{
			_TORRALOR_IsDead.set( ((true == value) ? 1 : 0) );;
		}
	}
	public float dashRange
	{
		get{
			return _TORRALOR_dashRange.get();
		}
		set{
			_TORRALOR_dashRange.set( value );
		}
		
	}
	public float continuousAttackRange
	{
		get{
			return _TORRALOR_continuousAttackRange.get();
		}
		set{
			_TORRALOR_continuousAttackRange.set( value );
		}
	}
	public int nComboCount
	{
		get{
			return _TORRALOR_nComboCount.get();
		}
		set{
			_TORRALOR_nComboCount.set( value );
		}
	}
	public float fActiveSkillDivineShield
	{
		get{
			return _TORRALOR_fActiveSkillDivineShield.get();
		}
		set{
			_TORRALOR_fActiveSkillDivineShield.set( value );
		}
	}
	
	
	
	


	/// <summary>
	/// Registers this GameObject with EntityManager and starts an empty skill range list.
	/// Subclasses that override Awake need to call this to keep both, or m_listSkillRange stays
	/// null.
	/// </summary>
	protected virtual void Awake()
	{
		EntityManager.Instance.Add( this.gameObject );
		
		m_listSkillRange = new List<float>();
	}

	/// <summary>
	/// Returns false while OptionManager has no instance, so sounds stay off before options exist.
	/// </summary>
	public bool IsEnableSound()
	{
		if( null == OptionManager.Instance )
		    return false;

		return OptionManager.Instance.IsEnableEffectSound;
	}

	public virtual void SetProjectileType( GameObject _gameObj ){}

	// 공격력
	public virtual int Basic_AttackDamage { get{ return 0; } }
	// 공격력 최대
	public virtual int Basic_AttackDamage_Max { get{ return 0; } }
	// 방어력
	public virtual int Basic_Defence { get{ return 0; } }
	// 치명타 확률
	public virtual float Basic_CriticalRate { get{ return 0; } }
	// 공격 속도
	public virtual float Basic_AttackSpeed { get{ return 1; } }
	// 이동 속도
	public virtual float Basic_MoveSpeed { get{ return 11; } }
	// HP
	public virtual int Basic_HP { get{ return 0; } }
	// HP회복
	public virtual int Basic_HpRegen { get{ return 1; } }
	// Special흡수
	public virtual float Basic_HpSteal { get{ return 0; } }
	// 치명타 공격력 증가
	public virtual float Basic_CriticalDamageRate { get{ return 0; } }
	// 회피율
	public virtual float Basic_DodgeRate { get{ return 0; } }
	// 명중률
	public virtual float Basic_HitRate { get{ return 0; } }
	// 레벨
	public virtual int My_Level { get{ return 1; } }
	// 포스 공격력
	public virtual int Basic_FireAttack { get{ return 0; } }
	// 포스 방어력
	public virtual int Basic_FireDefence { get{ return 0; } }
	// 아이스 공격력
	public virtual int Basic_IceAttack { get{ return 0; } }
	// 아이스 방어력
	public virtual int Basic_IceDefence { get{ return 0; } }
	// 라이트 공격력
	public virtual int Basic_LightAttack { get{ return 0; } }
	// 라이트 방어력
	public virtual int Basic_LightDefence { get{ return 0; } }
	// Special 연비 
	public virtual float Basic_SkillCoolTimeDecreases { get{ return 0; } }
	// 데미지 감소
	public virtual float Basic_DecreaseDamage { get{ return 0; } }
	// 방어력 관통 수치.
	public virtual int Basic_PenetrateDefence { get{ return 0; } }
	// 콤보타수 공격력 증가
	public virtual float Basic_ComboDamage { get{ return 0; } }
	// 스킬 공격력 증가
	public virtual float Basic_SkillDamage { get{ return 0; } }		
	
	
	/// <summary>
	/// Each Get_Total_ method returns its Basic_ value unchanged. With no overrides,
	/// Get_Total_MoveSpeed returns 11 and Get_Total_HpRegen returns 1, while the rest return 0.
	/// </summary>
	public virtual int Get_Total_AttackDamage() 
	{
		int  total = Basic_AttackDamage;
		return total; 
	}
	public virtual int Get_Total_Defence()
	{
		int total = Basic_Defence;
		return total;	
	}
	public virtual int Get_Total_HP()
	{
		int total = Basic_HP;
		return total;			
	}
	public virtual int Get_Total_HpRegen()
	{
		int total = Basic_HpRegen;
		return total;			
	} 
	public virtual float Get_Total_HpSteal()
	{
		float total = Basic_HpSteal;
		return total;			
	}
	public virtual float Get_Total_MoveSpeed()
	{
		float total = Basic_MoveSpeed;
		return total;			
	}
	public virtual float Get_Total_SkillCooltimeDecrese()
	{
		float total = Basic_SkillCoolTimeDecreases;
		return total;			
	}
	public virtual float Get_Total_CriticalRate()
	{
		float total = Basic_CriticalRate;
		return total;			
	}	
	public virtual float Get_Total_DecreaseDamage()
	{
		float total = Basic_DecreaseDamage;
		return total;	
	}
	
	// 클론 모델 얻기
	public GameObject GetClonedModel()
	{
		// GetComponentInChildren also checks this object itself. Without a ModelInfo there is
		// nothing to copy, and null is returned.
		ModelInfo modelInfo = transform.GetComponentInChildren<ModelInfo>();
		if(modelInfo == null) return null;
		
		GameObject model;
		// The copy is a new root object, not parented to the actor; the caller owns it and must
		// destroy it.
		model = (GameObject)Object.Instantiate(modelInfo.gameObject);
		model.animation.Stop();
		Collider[] cols = model.GetComponentsInChildren<Collider>();
		// Every collider on the copy is disabled, so it cannot block movement or register hits.
		foreach(Collider col in cols) col.enabled = false;
		
		// The copy is placed at the actor root's world position and rotation.
		model.transform.rotation = transform.rotation;
		model.transform.position = transform.position;

		return model;
	}

	//MainCollider 얻기
	CapsuleCollider GetCollider()
	{
		System.Func<string> getModelName = delegate()
		{
			string missingModelName = string.Empty;
			ModelInfo[] modelInfos = GetComponentsInChildren<ModelInfo>(true);
			if(modelInfos.Length > 0)
			{
				missingModelName = modelInfos[0].name;
			}
			
			return missingModelName;
		};
		
		// Inactive children are included, so a disabled capsule can still be chosen.
		Collider[] colliders = GetComponentsInChildren<Collider>(true);
		// Only solid colliders whose exact type is CapsuleCollider qualify; trigger volumes are
		// left out.
		Collider[] mainColliders = System.Array.FindAll(colliders, data => data.isTrigger == false && data.GetType() == typeof(CapsuleCollider));
			
		// With no candidate the result is null, and MainCollider will search again on its next
		// read.
		if(mainColliders.Length == 0)
		{
			string modelName = getModelName();
			return null;
		}
		if (mainColliders.Length == 1)
		{
			return (CapsuleCollider)mainColliders[0];
		}
		
		// Several candidates are sorted by radius, largest first, so the widest capsule wins:
		// radii 0.3, 0.8 and 0.5 give the 0.8 one. Radius is the collider's own value, before
		// transform scale.
		System.Array.Sort(mainColliders, delegate(Collider collider1, Collider collider2) {

			CapsuleCollider cCollider1 = (CapsuleCollider)collider1;
			CapsuleCollider cCollider2 = (CapsuleCollider)collider2;

			return cCollider2.radius.CompareTo(cCollider1.radius);
		});

		return (CapsuleCollider)mainColliders[0];
	}


	/// <summary>
	/// Holds the last Time.time at which a projectile with a given root name hit this actor, one
	/// entry per name.
	/// </summary>
	protected Dictionary<string, float> EnemyProjectileHitTime_Dic = new Dictionary<string, float>();
	
	protected float fPlayerShaderDurationFrame = 6f;
	protected float fEnemyShaderDurationFrame = 6f;

	/// <summary>
	/// Adds the name on the first hit and overwrites the time on later hits, so only the latest hit
	/// is kept.
	/// </summary>
	public void RecordHitTime_OfEnemyProjectile( string _rootname )
	{
		if( EnemyProjectileHitTime_Dic.ContainsKey( _rootname ) )
		{
			EnemyProjectileHitTime_Dic[ _rootname ] = Time.time;
		}else
		{
			EnemyProjectileHitTime_Dic.Add( _rootname, Time.time );
		}
	}
	
	/// <summary>
	/// Returns 0 for a name never recorded, so Time.time minus the result then equals the time
	/// since the game started.
	/// </summary>
	public float GetHitTime_OfEnemyProjectile( string _rootname )
	{
		if( true == EnemyProjectileHitTime_Dic.ContainsKey( _rootname ) )
		{
			return EnemyProjectileHitTime_Dic[ _rootname ];
		}
		
		return 0f;
	}


	/// <summary>
	/// Filled on the first SetColor_ToSkinnedMShader call from the model passed then. It is reused
	/// afterwards, even if a different model is passed.
	/// </summary>
	protected SkinnedMeshRenderer[] skinned_MeshRenderersSet;
	protected void SetColor_ToSkinnedMShader( GameObject _modelGO, Color _color )
	{
		if( null == _modelGO )
			return;
		
		if( null == skinned_MeshRenderersSet )
		{
			skinned_MeshRenderersSet = _modelGO.GetComponentsInChildren< SkinnedMeshRenderer >( );
			
			if( null == skinned_MeshRenderersSet ) 
				return;
		}
			
		foreach( SkinnedMeshRenderer renderer in skinned_MeshRenderersSet )
		{
			if( null == renderer )
				continue;

			// Reading renderer.materials yields this renderer's own material instances, so the
			// tint does not spread to other objects sharing the material.
			Material[] materials = renderer.materials;
			foreach( Material item in materials )
			{
				// Materials whose shader has no _TintColor property are left unchanged.
				if( true == item.HasProperty( ("_TintColor") ) )
				{
					item.SetColor( "_TintColor", _color );
				}
			}
		}
	}
	
	////// 데미지 폰트   ///
	protected string GetDamageBMFontID()
	{
		// Korean, Taiwanese and Chinese take their font ID from the string table, and the other
		// listed languages use fixed names. Any language not listed falls through to an empty
		// string.
		eLocalLanguage currentLanguage = OptionManager.LocalLanguage;
		
		switch( currentLanguage )
		{			
		case eLocalLanguage.KOREAN:
		{
			return StaticHolders.StringLookup.GetString2(86930);
		}

		case eLocalLanguage.ENGLISH:
		{
			return "inGame_Num-0100";			
		}break;

		case eLocalLanguage.FRENCH:
		{
			return "inGame_Num-0200";
		}break;

		case eLocalLanguage.GERMAN:
		{
			return "inGame_Num-0300";
		}break;

		case eLocalLanguage.ITALIAN:
		{
			return "inGame_Num-0700";
		}break;

		case eLocalLanguage.SPANISH:
		{
			return "inGame_Num-0500";
		}break;

		case eLocalLanguage.PORTUGUESE:
		{
			return "inGame_Num-0800";
		}break;

		case eLocalLanguage.TAIWANESE:
		{
			return StaticHolders.StringLookup.GetString2(10017);
		}

		case eLocalLanguage.CHINESE:
		{
			return StaticHolders.StringLookup.GetString2(118580);
		}

		}

		return string.Empty;
	}

		
}
