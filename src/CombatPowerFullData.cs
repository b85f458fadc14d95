using UnityEngine;

/// <summary>
/// A full stat sheet (a character with his gear, or one item) with the combat power worked out
/// from it: CombatPower_ATK from the attack stats, CombatPower_DEF from the defence stats, and
/// their sum. Call Calculate after changing the stats.
/// </summary>
public class CombatPowerFullData : EquipStats
{
	public float	CombatPower_ATK;
	public float	CombatPower_DEF;
	/// <summary>
	/// The character's rage loss rate, from the character table.
	/// </summary>
	public int		RageTake;
	public int		Skill_Level;

	public override void Init()
	{
		base.Init();
		CombatPower_ATK = 0.0f;
		CombatPower_DEF = 0.0f;
		RageTake = 0;
		Skill_Level = 0;
	}

	/// <summary>
	/// The top of the damage range; the attack itself when no range is given.
	/// </summary>
	public override int InGame_Attack_Max
	{
		get { return ( Attack_Max > 0 ) ? Attack_Max : InGame_AttackDamage; }
	}

	/// <summary>
	/// The character's attack speed raised by the gear's attack speed bonus.
	/// </summary>
	public override float InGame_AttackSpeed_Sec
	{
		get { return AttackSpeed_Sec * ( 1.0f + InGame_AttackSpeed_Plus ); }
	}

	public override float OutGame_AttackSpeed_Sec
	{
		get { return InGame_AttackSpeed_Sec; }
	}

	/// <summary>
	/// The character's move speed raised by the gear's move speed bonus.
	/// </summary>
	public override float InGame_MoveSpeed_Sec
	{
		get { return MoveSpeed_Sec * ( 1.0f + InGame_MoveSpeed_Plus ); }
	}

	public override float OutGame_MoveSpeed_Sec
	{
		get { return InGame_MoveSpeed_Sec; }
	}

	public float CombatPower
	{
		get { return CombatPower_ATK + CombatPower_DEF; }
	}

	public string OutGame_String_CombatPower_ATK
	{
		get { return ( (int)CombatPower_ATK ).ToString(); }
	}

	public string OutGame_String_CombatPower_DEF
	{
		get { return ( (int)CombatPower_DEF ).ToString(); }
	}

	/// <summary>
	/// Attack power: the damage raised by critical hits (rate times extra critical damage), the
	/// attack speed bonus and skill damage. Defence power: defence plus a tenth of the HP, raised by dodge and
	/// damage reduction.
	/// </summary>
	public void Calculate()
	{
		float critical = Mathf.Clamp01( InGame_CriticalRate ) * ( 1.0f + InGame_Cri_Damage );
		CombatPower_ATK = InGame_AttackDamage * ( 1.0f + critical ) * ( 1.0f + InGame_AttackSpeed_Plus ) * ( 1.0f + InGame_SkillDamage );
		CombatPower_DEF = ( InGame_Defense + InGame_HP * 0.1f ) * ( 1.0f + Mathf.Clamp01( InGame_DodgeRate ) ) * ( 1.0f + Mathf.Clamp01( InGame_DecreaseDamage ) );
	}

	/// <summary>
	/// Adds the buffs bought for the coming battle (InGameData.Buff_TypeCode / Buff_ItemValue) when
	/// _usn is the signed-in player; a helper's sheet stays as it is. Recalculates the power.
	/// </summary>
	public void Calculate_BuffItem( long _usn )
	{
		if( DummyDataManager.Instance == null || _usn != DummyDataManager.Instance.GameUser.m_GameUsn )
			return;

		int count = Mathf.Min( InGameData.Buff_TypeCode.Length, InGameData.Buff_ItemValue.Length );
		for( int i = 0; i < count; i++ )
		{
			if( InGameData.Buff_TypeCode[ i ] == null || InGameData.Buff_ItemValue[ i ] == null )
				continue;
			int typeCode = InGameData.Buff_TypeCode[ i ].get();
			if( 0 >= typeCode )
				continue;
			BuffData_TorraLor buff = DataManager.Instance.GetBuffItem( typeCode );
			if( buff == null )
				continue;
			int value = InGameData.Buff_ItemValue[ i ].get();
			switch( (eBuffType)buff.BuffType )
			{
			case eBuffType.IncreasAttack:		AttackDamage += AttackDamage * value / 100; break;
			case eBuffType.IncreasDefence:		Defense += Defense * value / 100; break;
			case eBuffType.IncreaseHP_Persent:	HP += HP * value / 100; break;
			case eBuffType.IncreaseHP_Absolute:	HP += value; break;
			}
		}
		Calculate();
	}

	/// <summary>
	/// The screen value of the stat an option type raises: whole-number stats in _int, rates in
	/// _float (as percents). Types with no stat give 0 and 0.
	/// </summary>
	public void GetOutGameItemOption_Value( OptionType _type, out int _int, out float _float )
	{
		_int = 0;
		_float = 0.0f;
		switch( _type )
		{
		case OptionType.Attack:		_int = OutGame_AttackDamage; break;
		case OptionType.Defence:	_int = OutGame_Defense; break;
		case OptionType.DodgeRate:	_float = OutGame_DodgeRate; break;
		}
	}

	/// <summary>
	/// The screen text of the stat an option type raises, with a leading "+" when _bPlus is set.
	/// </summary>
	public string GetOutGameItemOption_String( OptionType _type, bool _bPlus )
	{
		string text = string.Empty;
		switch( _type )
		{
		case OptionType.Attack:		text = OutGame_String_AttackDamage; break;
		case OptionType.Defence:	text = OutGame_String_Defense; break;
		case OptionType.DodgeRate:	text = OutGame_String_DodgeRate; break;
		}
		if( _bPlus && text.Length > 0 )
			text = "+" + text;
		return text;
	}
}
