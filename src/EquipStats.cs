/*
 * Stats flow one way: each item's set is zeroed by Init and filled in its fields, AddStats folds
 * other sets into an accumulator through their InGame properties, and the screens read the
 * accumulator through OutGame and OutGame_String. Because AddStats reads the virtual properties
 * and writes plain fields, anything an override adds on the summed set becomes an ordinary field
 * value in the accumulator. The accumulator's own properties then apply only its own class's
 * overrides. No step here caps a value; LimitStatValue is there for overrides that want one.
 */
using UnityEngine;

/// <summary>
/// The stats an item (or a sum of items) gives. Each stat is kept once, in game units, in the
/// public field of its name; InGame_X reads it for the battle, OutGame_X for the screens, where
/// rates show as percents (0.05 shows as 5) and the seconds and whole numbers stay as they are.
/// Subclasses add other stats on top by overriding the properties.
/// </summary>
public class EquipStats
{
	/// <summary>
	/// The integer stats. For all of them but Attack_Min and Attack_Max, both properties return the
	/// field unchanged. Those two have only InGame properties and no screen text.
	/// </summary>
	public int		AttackDamage;
	public int		Defense;
	public int		HP;
	public int		HpRegen;
	public int		PenetrateDefence;
	public int		Ability_Fire;
	public int		Ability_Ice;
	public int		Ability_Lightning;
	public int		Ability_All;
	public int		Res_Fire;
	public int		Res_Ice;
	public int		Res_Lightning;
	public int		Resistance_All;
	public int		Attack_Min;
	public int		Attack_Max;
	/// <summary>
	/// The float stats. Rates are kept as fractions, such as 0.05 for 5%, and OutGame multiplies
	/// them by 100. AttackSpeed_Sec and MoveSpeed_Sec are the exceptions: they pass through
	/// unscaled.
	/// </summary>
	public float	CriticalRate;
	public float	Cri_Damage;
	public float	AttackSpeed_Plus;
	public float	AttackSpeed_Sec;
	public float	MoveSpeed_Plus;
	public float	MoveSpeed_Sec;
	public float	HpSteal;
	public float	HitRate;
	public float	DodgeRate;
	public float	StunRate;
	public float	SkillDamage;
	public float	SkillCooltimeDecrese;
	public float	DefenceDecreasesRate;
	public float	DecreaseDamage;
	public float	ComboDamage;
	public float	Rage;

	/// <summary>
	/// Sets every stat to 0.
	/// </summary>
	public virtual void Init()
	{
		// Only the fields declared here are reset, so an override that skips base.Init leaves them
		// holding old sums. Call it before reusing a set as an accumulator, since AddStats only
		// ever adds.
		AttackDamage = 0;
		Defense = 0;
		HP = 0;
		HpRegen = 0;
		PenetrateDefence = 0;
		Ability_Fire = 0;
		Ability_Ice = 0;
		Ability_Lightning = 0;
		Ability_All = 0;
		Res_Fire = 0;
		Res_Ice = 0;
		Res_Lightning = 0;
		Resistance_All = 0;
		Attack_Min = 0;
		Attack_Max = 0;
		CriticalRate = 0.0f;
		Cri_Damage = 0.0f;
		AttackSpeed_Plus = 0.0f;
		AttackSpeed_Sec = 0.0f;
		MoveSpeed_Plus = 0.0f;
		MoveSpeed_Sec = 0.0f;
		HpSteal = 0.0f;
		HitRate = 0.0f;
		DodgeRate = 0.0f;
		StunRate = 0.0f;
		SkillDamage = 0.0f;
		SkillCooltimeDecrese = 0.0f;
		DefenceDecreasesRate = 0.0f;
		DecreaseDamage = 0.0f;
		ComboDamage = 0.0f;
		Rage = 0.0f;
	}

	/// <summary>
	/// value, but no more than limit.
	/// </summary>
	protected float LimitStatValue( float limit, float value )
	{
		// Caps from above only. With limit 0.5, a value of 0.7 gives 0.5 and 0.3 stays 0.3. A
		// negative value passes through.
		return Mathf.Min( limit, value );
	}

	/// <summary>
	/// Adds the stats of another set (as its properties report them, in game units) to this one.
	/// </summary>
	public void AddStats( EquipStats _other )
	{
		// A null set adds nothing, so an empty slot can be passed without a check.
		if( _other == null )
			return;
		// Each field takes the other set's InGame value, so bonuses from an override on _other are
		// summed too. For example, 100 plus an InGame_AttackDamage of 30 gives 130. Integer sums
		// are unchecked and wrap on overflow.
		AttackDamage += _other.InGame_AttackDamage;
		Defense += _other.InGame_Defense;
		HP += _other.InGame_HP;
		HpRegen += _other.InGame_HpRegen;
		PenetrateDefence += _other.InGame_PenetrateDefence;
		Ability_Fire += _other.InGame_Ability_Fire;
		Ability_Ice += _other.InGame_Ability_Ice;
		Ability_Lightning += _other.InGame_Ability_Lightning;
		Ability_All += _other.InGame_Ability_All;
		Res_Fire += _other.InGame_Res_Fire;
		Res_Ice += _other.InGame_Res_Ice;
		Res_Lightning += _other.InGame_Res_Lightning;
		Resistance_All += _other.InGame_Resistance_All;
		Attack_Min += _other.InGame_Attack_Min;
		Attack_Max += _other.InGame_Attack_Max;
		// Rates add as fractions: 0.05 plus 0.10 gives 0.15, which shows as 15%. Nothing clamps
		// the total, so summed rates can pass 1.0.
		CriticalRate += _other.InGame_CriticalRate;
		Cri_Damage += _other.InGame_Cri_Damage;
		AttackSpeed_Plus += _other.InGame_AttackSpeed_Plus;
		AttackSpeed_Sec += _other.InGame_AttackSpeed_Sec;
		MoveSpeed_Plus += _other.InGame_MoveSpeed_Plus;
		MoveSpeed_Sec += _other.InGame_MoveSpeed_Sec;
		HpSteal += _other.InGame_HpSteal;
		HitRate += _other.InGame_HitRate;
		DodgeRate += _other.InGame_DodgeRate;
		StunRate += _other.InGame_StunRate;
		SkillDamage += _other.InGame_SkillDamage;
		SkillCooltimeDecrese += _other.InGame_SkillCooltimeDecrese;
		DefenceDecreasesRate += _other.InGame_DefenceDecreasesRate;
		DecreaseDamage += _other.InGame_DecreaseDamage;
		ComboDamage += _other.InGame_ComboDamage;
		Rage += _other.InGame_Rage;
	}

	/// <summary>
	/// Each stat has an InGame and an OutGame getter. The base class returns the same value from
	/// both for ints, so a subclass can change what battle uses without changing what screens show,
	/// or the reverse.
	/// </summary>
	public virtual int InGame_AttackDamage
	{
		get { return AttackDamage; }
	}
	public virtual int OutGame_AttackDamage
	{
		get { return AttackDamage; }
	}
	public virtual int InGame_Defense
	{
		get { return Defense; }
	}
	public virtual int OutGame_Defense
	{
		get { return Defense; }
	}
	public virtual int InGame_HP
	{
		get { return HP; }
	}
	public virtual int OutGame_HP
	{
		get { return HP; }
	}
	public virtual int InGame_HpRegen
	{
		get { return HpRegen; }
	}
	public virtual int OutGame_HpRegen
	{
		get { return HpRegen; }
	}
	public virtual int InGame_PenetrateDefence
	{
		get { return PenetrateDefence; }
	}
	public virtual int OutGame_PenetrateDefence
	{
		get { return PenetrateDefence; }
	}
	public virtual int InGame_Ability_Fire
	{
		get { return Ability_Fire; }
	}
	public virtual int OutGame_Ability_Fire
	{
		get { return Ability_Fire; }
	}
	public virtual int InGame_Ability_Ice
	{
		get { return Ability_Ice; }
	}
	public virtual int OutGame_Ability_Ice
	{
		get { return Ability_Ice; }
	}
	public virtual int InGame_Ability_Lightning
	{
		get { return Ability_Lightning; }
	}
	public virtual int OutGame_Ability_Lightning
	{
		get { return Ability_Lightning; }
	}
	public virtual int InGame_Ability_All
	{
		get { return Ability_All; }
	}
	public virtual int OutGame_Ability_All
	{
		get { return Ability_All; }
	}
	public virtual int InGame_Res_Fire
	{
		get { return Res_Fire; }
	}
	public virtual int OutGame_Res_Fire
	{
		get { return Res_Fire; }
	}
	public virtual int InGame_Res_Ice
	{
		get { return Res_Ice; }
	}
	public virtual int OutGame_Res_Ice
	{
		get { return Res_Ice; }
	}
	public virtual int InGame_Res_Lightning
	{
		get { return Res_Lightning; }
	}
	public virtual int OutGame_Res_Lightning
	{
		get { return Res_Lightning; }
	}
	public virtual int InGame_Resistance_All
	{
		get { return Resistance_All; }
	}
	public virtual int OutGame_Resistance_All
	{
		get { return Resistance_All; }
	}
	/// <summary>
	/// Battle-only: damage range ends with no OutGame or string counterpart.
	/// </summary>
	public virtual int InGame_Attack_Min
	{
		get { return Attack_Min; }
	}
	public virtual int InGame_Attack_Max
	{
		get { return Attack_Max; }
	}
	public virtual float InGame_CriticalRate
	{
		get { return CriticalRate; }
	}
	/// <summary>
	/// Scaled for display: 0.125 becomes 12.5. The stored field and the InGame value stay 0.125.
	/// </summary>
	public virtual float OutGame_CriticalRate
	{
		get { return CriticalRate * 100.0f; }
	}
	public virtual float InGame_Cri_Damage
	{
		get { return Cri_Damage; }
	}
	public virtual float OutGame_Cri_Damage
	{
		get { return Cri_Damage * 100.0f; }
	}
	public virtual float InGame_AttackSpeed_Plus
	{
		get { return AttackSpeed_Plus; }
	}
	public virtual float OutGame_AttackSpeed_Plus
	{
		get { return AttackSpeed_Plus * 100.0f; }
	}
	public virtual float InGame_AttackSpeed_Sec
	{
		get { return AttackSpeed_Sec; }
	}
	/// <summary>
	/// Seconds are not scaled, unlike the _Plus rate beside them, and their text carries no percent
	/// sign.
	/// </summary>
	public virtual float OutGame_AttackSpeed_Sec
	{
		get { return AttackSpeed_Sec; }
	}
	public virtual float InGame_MoveSpeed_Plus
	{
		get { return MoveSpeed_Plus; }
	}
	public virtual float OutGame_MoveSpeed_Plus
	{
		get { return MoveSpeed_Plus * 100.0f; }
	}
	public virtual float InGame_MoveSpeed_Sec
	{
		get { return MoveSpeed_Sec; }
	}
	public virtual float OutGame_MoveSpeed_Sec
	{
		get { return MoveSpeed_Sec; }
	}
	public virtual float InGame_HpSteal
	{
		get { return HpSteal; }
	}
	public virtual float OutGame_HpSteal
	{
		get { return HpSteal * 100.0f; }
	}
	public virtual float InGame_HitRate
	{
		get { return HitRate; }
	}
	public virtual float OutGame_HitRate
	{
		get { return HitRate * 100.0f; }
	}
	public virtual float InGame_DodgeRate
	{
		get { return DodgeRate; }
	}
	public virtual float OutGame_DodgeRate
	{
		get { return DodgeRate * 100.0f; }
	}
	public virtual float InGame_StunRate
	{
		get { return StunRate; }
	}
	public virtual float OutGame_StunRate
	{
		get { return StunRate * 100.0f; }
	}
	public virtual float InGame_SkillDamage
	{
		get { return SkillDamage; }
	}
	public virtual float OutGame_SkillDamage
	{
		get { return SkillDamage * 100.0f; }
	}
	public virtual float InGame_SkillCooltimeDecrese
	{
		get { return SkillCooltimeDecrese; }
	}
	public virtual float OutGame_SkillCooltimeDecrese
	{
		get { return SkillCooltimeDecrese * 100.0f; }
	}
	public virtual float InGame_DefenceDecreasesRate
	{
		get { return DefenceDecreasesRate; }
	}
	public virtual float OutGame_DefenceDecreasesRate
	{
		get { return DefenceDecreasesRate * 100.0f; }
	}
	public virtual float InGame_DecreaseDamage
	{
		get { return DecreaseDamage; }
	}
	public virtual float OutGame_DecreaseDamage
	{
		get { return DecreaseDamage * 100.0f; }
	}
	public virtual float InGame_ComboDamage
	{
		get { return ComboDamage; }
	}
	public virtual float OutGame_ComboDamage
	{
		get { return ComboDamage * 100.0f; }
	}
	public virtual float InGame_Rage
	{
		get { return Rage; }
	}
	public virtual float OutGame_Rage
	{
		get { return Rage * 100.0f; }
	}
	// texts for the screens
	public string OutGame_String_AttackDamage
	{
		// Whole-number stats are shown with int.ToString, plain digits with a leading minus when
		// negative, and no suffix.
		get { return OutGame_AttackDamage.ToString(); }
	}
	public string OutGame_String_Defense
	{
		get { return OutGame_Defense.ToString(); }
	}
	public string OutGame_String_HP
	{
		get { return OutGame_HP.ToString(); }
	}
	public string OutGame_String_HpRegen
	{
		get { return OutGame_HpRegen.ToString(); }
	}
	public string OutGame_String_PenetrateDefence
	{
		get { return OutGame_PenetrateDefence.ToString(); }
	}
	public string OutGame_String_Ability_Fire
	{
		get { return OutGame_Ability_Fire.ToString(); }
	}
	public string OutGame_String_Ability_Ice
	{
		get { return OutGame_Ability_Ice.ToString(); }
	}
	public string OutGame_String_Ability_Lightning
	{
		get { return OutGame_Ability_Lightning.ToString(); }
	}
	public string OutGame_String_Ability_All
	{
		get { return OutGame_Ability_All.ToString(); }
	}
	public string OutGame_String_Res_Fire
	{
		get { return OutGame_Res_Fire.ToString(); }
	}
	public string OutGame_String_Res_Ice
	{
		get { return OutGame_Res_Ice.ToString(); }
	}
	public string OutGame_String_Res_Lightning
	{
		get { return OutGame_Res_Lightning.ToString(); }
	}
	public string OutGame_String_Resistance_All
	{
		get { return OutGame_Resistance_All.ToString(); }
	}
	public string OutGame_String_CriticalRate
	{
		// "0.#" keeps at most one decimal and drops a trailing zero. 0.125 → 12.5 → "12.5%"; 0.05
		// → 5 → "5%"; 0.1234 → 12.34 → "12.3%". Float error such as 5.0000001 rounds away. The
		// decimal mark follows the current culture.
		get { return OutGame_CriticalRate.ToString( "0.#" ) + "%"; }
	}
	public string OutGame_String_Cri_Damage
	{
		get { return OutGame_Cri_Damage.ToString( "0.#" ) + "%"; }
	}
	public string OutGame_String_AttackSpeed_Plus
	{
		get { return OutGame_AttackSpeed_Plus.ToString( "0.#" ) + "%"; }
	}
	public string OutGame_String_AttackSpeed_Sec
	{
		// "0.##" keeps up to two decimals with no percent sign. 1.5 gives "1.5" and 0.333 gives
		// "0.33".
		get { return OutGame_AttackSpeed_Sec.ToString( "0.##" ); }
	}
	public string OutGame_String_MoveSpeed_Plus
	{
		get { return OutGame_MoveSpeed_Plus.ToString( "0.#" ) + "%"; }
	}
	public string OutGame_String_MoveSpeed_Sec
	{
		get { return OutGame_MoveSpeed_Sec.ToString( "0.##" ); }
	}
	public string OutGame_String_HpSteal
	{
		get { return OutGame_HpSteal.ToString( "0.#" ) + "%"; }
	}
	public string OutGame_String_HitRate
	{
		get { return OutGame_HitRate.ToString( "0.#" ) + "%"; }
	}
	public string OutGame_String_DodgeRate
	{
		get { return OutGame_DodgeRate.ToString( "0.#" ) + "%"; }
	}
	public string OutGame_String_StunRate
	{
		get { return OutGame_StunRate.ToString( "0.#" ) + "%"; }
	}
	public string OutGame_String_SkillDamage
	{
		get { return OutGame_SkillDamage.ToString( "0.#" ) + "%"; }
	}
	public string OutGame_String_SkillCooltimeDecrese
	{
		get { return OutGame_SkillCooltimeDecrese.ToString( "0.#" ) + "%"; }
	}
	public string OutGame_String_DefenceDecreasesRate
	{
		get { return OutGame_DefenceDecreasesRate.ToString( "0.#" ) + "%"; }
	}
	public string OutGame_String_DecreaseDamage
	{
		get { return OutGame_DecreaseDamage.ToString( "0.#" ) + "%"; }
	}
	public string OutGame_String_ComboDamage
	{
		get { return OutGame_ComboDamage.ToString( "0.#" ) + "%"; }
	}
	public string OutGame_String_Rage
	{
		// Like the other rate texts, this is built from OutGame_Rage, so a subclass override of
		// that property changes the text as well.
		get { return OutGame_Rage.ToString( "0.#" ) + "%"; }
	}
}
